/*
 * Maps an incoming value linearly onto a Slider, looking up a Slider on this object in Awake if
 * none is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderRelay : MonoBehaviour {
    public Slider targetSlider;
    public float constante;
    public float coeficiente = 1;
    private void Awake() {
        if(targetSlider == null) {
            var sliderComponent = gameObject.GetComponent<Slider>();
            if(sliderComponent != null) targetSlider = sliderComponent;
        }
    }

    /// <summary>
    /// For example coeficiente 2 and constante 0.1 turn 0.3 into 0.7.
    /// </summary>
    public void SetValue(float value) {
        targetSlider.value = (value * coeficiente) + constante;
    }

}
