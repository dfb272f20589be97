/*
 * Re-raises a Slider's onValueChanged with its current value whenever the component is enabled, so
 * listeners get the value without it changing; it removes itself if no Slider is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderStartRelay : MonoBehaviour {
    public Slider targetSlider;
    private void Awake() {
        if(targetSlider == null) {
            var sliderComponent = gameObject.GetComponent<Slider>();
            if(sliderComponent != null) targetSlider = sliderComponent;
        }
        if(targetSlider == null) {
            Destroy(this);
            return;
        }
        
    }

    void OnEnable() {
        targetSlider.onValueChanged.Invoke(targetSlider.value);
    }
}
