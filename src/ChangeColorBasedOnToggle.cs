/*
 * Colors a Text, an Image or both each frame from a Toggle's state. The disabled color applies
 * whenever the toggle is not interactable, whatever its isOn value. Missing references are looked
 * up on the same GameObject in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeColorBasedOnToggle : MonoBehaviour
{
	public Toggle myToggle;

	public Text myText;

	public Image myImage;

	public Color disabled = Color.gray;

	public Color activeColor = Color.blue;

	public Color inactiveColor = Color.black;

	private void Start()
	{
		if (myText == null)
		{
			myText = gameObject.GetComponent<Text>();
		}
		if (myImage == null)
		{
			myImage = gameObject.GetComponent<Image>();
		}
		// Disabling the component here keeps Update from running with no toggle or with nothing to
		// color.
		if (myToggle == null || (myText == null && myImage == null))
		{
			Debug.LogError("Imporperly setup ChangeColorBasedOnToggle, put on a text/image element and inject the toggle");
			enabled = false;
		}
	}

	private void Update()
	{
		if (myText != null)
		{
			if (!myToggle.interactable)
			{
				myText.color = this.disabled;
			}
			else if (this.myToggle.isOn)
			{
				this.myText.color = this.activeColor;
			}
			else
			{
				this.myText.color = this.inactiveColor;
			}
		}
		if (myImage != null)
		{
			if (!myToggle.interactable)
			{
				this.myImage.color = this.disabled;
			}
			else if (this.myToggle.isOn)
			{
				this.myImage.color = this.activeColor;
			}
			else
			{
				this.myImage.color = this.inactiveColor;
			}
		}
	}
}
