/*
 * Runs the UnityEvents registered under a button name and remembers the index of the last matching
 * entry. ClickNextButton then fires the following entry, wrapping to the first after the end.
 * ClickButton invokes every entry whose name matches.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class SharedButtonBehaviors : MonoBehaviour {

	[System.Serializable]
	public struct Behavior
	{
		public string buttonName;
		public UnityEvent buttonBehaviors;
	}
	public List<Behavior> buttons;

	int index;
	int lastButton;
	public void ClickButton(string buttonName)
	{
		index = -1;
		foreach (Behavior b in buttons) {
			index++;
			if(buttonName.Equals(b.buttonName))
			{
				b.buttonBehaviors.Invoke();
				lastButton = index;
			}
		}
	}

	public void ClickNextButton()
	{
		lastButton++;
		if (lastButton >= buttons.Count)
			lastButton = 0;
		index = -1;
		foreach (Behavior b in buttons) {
			index++;
			if(index == lastButton)
			{
				b.buttonBehaviors.Invoke();
				return;
			}
		}
	}
}
