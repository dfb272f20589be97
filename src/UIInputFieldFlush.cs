using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIInputFieldFlush : MonoBehaviour {

	public List<Text> targetTexts = new List<Text>();
	public InputField targetInputField;

// Use this for initialization
void Start ()
{
	// autoassign targets
	if (targetInputField == null)
	{
		targetInputField = this.gameObject.GetComponent<InputField>();
	}

	// destroy component when things are not found
	if (targetInputField == null)
	{
    		// Nothing to read text from, so the component removes itself.
    		Destroy(this);
		return;
	}
		// With no targets set, the input field's own display text is refreshed.
		if(targetTexts.Count == 0)
	{
	targetTexts.Add(targetInputField.textComponent);
	}
}

public void Flush()
{
string str = targetInputField.text;
foreach(Text t in targetTexts)
{
t.text = str;
}
}
}
