/*
 * Keeps a separate Slider and a ScrollRect's vertical position in step, in both directions.
 */
using UnityEngine;
using UnityEngine.UI;

// attach this to a scrollbar that isnt part of the scrollrect
public class SliderHandlerForScrollRect : MonoBehaviour {

	public ScrollRect myScrollRect;
	private Slider mySlider;

	// Use this for initialization
	void Start () 
	{
		mySlider = gameObject.GetComponent<Slider>();
		if(mySlider == null || myScrollRect == null) {
			Debug.LogError ("Improperly setup SliderHandlerForScrollRect, disabling self");
			enabled = false;
			return;
		}
		mySlider.onValueChanged.AddListener(SliderValueChange);
		myScrollRect.onValueChanged.AddListener(ScrollValueChange);
	}

	private void SliderValueChange(float value) {
		// The opposite listener is removed during the write, so the ScrollRect's change event does
		// not write back into the slider and start a loop.
		myScrollRect.onValueChanged.RemoveListener(ScrollValueChange);
		// The value goes in unscaled, so a 0..1 slider maps 0 to the bottom and 1 to the top.
		myScrollRect.verticalNormalizedPosition = value;
		myScrollRect.onValueChanged.AddListener(ScrollValueChange);
	}
	private void ScrollValueChange(Vector2 value) {
		mySlider.onValueChanged.RemoveListener(SliderValueChange);
		mySlider.value = value.y;
		mySlider.onValueChanged.AddListener(SliderValueChange);
	}
}
