/*
 * Shows a slider or scrollbar value as a whole-number percentage in its Text every frame. When
 * both are set, the scrollbar's value wins.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SetTextToSliderValue : MonoBehaviour {
	private Text myText;
  public Slider mySlider;
  public Scrollbar myScroll;
  public string termination = "%";
	
	// Use this for initialization
	void Start () {
		myText = gameObject.GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
	  if (mySlider != null) {
  		// F0 rounds to a whole number, so 0.456 becomes 46, followed by the termination suffix, as
  		// in 46%.
  		myText.text = (mySlider.value*100).ToString("F0") + termination;
	  }
	  if (myScroll != null) {
  		myText.text = (myScroll.value*100).ToString("F0") + termination;
	  }
	}
	
}
