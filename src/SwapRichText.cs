/*
 * Switches rich-text parsing on or off for a UI Text, taking the Text on the same object when none
 * is assigned; UnSet applies the opposite state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwapRichText : MonoBehaviour 
{
	public Text targetText;

	// Use this for initialization
	void Start () 
	{
		if(targetText == null)
		{
			targetText = this.gameObject.GetComponent<Text>();
		}
	}

	public void SetOn()
	{
		targetText.supportRichText = true;
	}

	public void SetOff()
	{
		targetText.supportRichText = false;
	}

	public void Set(bool state)
	{
		targetText.supportRichText = state;
	}

	public void UnSet(bool state)
	{
		Set (!state);
	}
}
