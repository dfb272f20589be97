/*
 * Sets a Slider's value through one public method, falling back to a Slider on this GameObject
 * when none is assigned by Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderController : MonoBehaviour {
    public Slider targetSlider;
    void Start () {
        if(targetSlider == null) {
            var sliderComponent = gameObject.GetComponent<Slider>();
            if(sliderComponent != null) targetSlider = sliderComponent;
        }
    }
	
    public void UpdateValue(float value) {
        targetSlider.value = value;
    }
}
