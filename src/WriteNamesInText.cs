/*
 * Editor helper that sets each active Text under this object to show its own GameObject's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class WriteNamesInText : MonoBehaviour {

	[ContextMenu("Write Names")]
	public void NamePlates(){
		foreach (Text t in this.gameObject.GetComponentsInChildren<Text>()) {
			t.text = t.gameObject.name;
		}
	}
}
