/*
 * Records a Slider's value in Awake and writes it back each time the component is enabled,
 * removing itself when no Slider can be found.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderReset : MonoBehaviour {
    public Slider targetSlider;
    float startPos;
    private void Awake() {
        if(targetSlider == null) {
            var sliderComponent = gameObject.GetComponent<Slider>();
            if(sliderComponent != null) targetSlider = sliderComponent;
        }
        if(targetSlider == null) {
            Destroy(this);
            return;
        }
        startPos = targetSlider.value;
        
    }

    /// <summary>
    /// Awake has already run before the first enable, so startPos is set; each later enable
    /// restores it.
    /// </summary>
    void OnEnable() {
        targetSlider.value = startPos;
    }
}
