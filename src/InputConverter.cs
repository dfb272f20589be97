/*
 * Rewrites an InputField's text through RichTextOrganizer.Process using the tag list set in the
 * inspector: SetShow passes true, SetEdit passes false, and UnSetState passes the inverse of its
 * argument.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class InputConverter : MonoBehaviour {
	public List<RichTextOrganizer.TagHolder> tags = new List<RichTextOrganizer.TagHolder>(); 
	public InputField targetInput;
	private RichTextOrganizer organizer;

	// Use this for initialization
	void Start () {
		organizer = new RichTextOrganizer();
		organizer.tags = tags;
		if(targetInput == null) {
			targetInput = GetComponent<InputField>();
		}
		if(targetInput == null) {
			// Without an input field, the component removes itself.
			GameObject.Destroy(this);
			return;
		}
	}

	public void SetEdit () {
		SetState(false);
	}

	public void SetShow () {
		SetState(true);
	}

	public void SetState (bool state) {
		targetInput.text = organizer.Process(targetInput.text, state);
	}

	public void UnSetState (bool state) {
		SetState(!state);
	}
}
