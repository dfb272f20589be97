/*
 * Adjusts a Slider from outside values: SetMax and SetMin clamp it from one side only, and
 * SetRelative applies the offset stored by SetRelativeReference.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderInteraction : MonoBehaviour {
    public Slider targetSlider;
    float diff;
    void Start () {
        if (targetSlider == null) targetSlider = gameObject.GetComponent<Slider>();
    }
	
    public void SetMax(float value) {
        if(targetSlider.value > value) targetSlider.value = value;
    }

    public void SetMin(float value) {
        if(targetSlider.value < value) targetSlider.value = value;
    }

    /// <summary>
    /// With slider 0.7 and reference 0.5 the stored diff is 0.2, so SetRelative(0.6) gives 0.8;
    /// before any reference call diff is 0.
    /// </summary>
    public void SetRelative(float value) {
        targetSlider.value = value + diff;
    }

    public void SetRelativeReference(float value) {
        diff = targetSlider.value - value;
    }
}
