/*
 * Exercises StyleManager from the keyboard. S logs the current style; J, L and K save Default,
 * LightStyle and DarkStyle; H loads a styled prefab and a sprite and logs their names.
 */
using UnityEngine;

public class StyleManagerUserExample : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.S)) {
			Debug.Log("Current style is "+StyleManager.currentStyle);
		}
		if(Input.GetKeyDown(KeyCode.J)) {
			StyleManager.currentStyle = StyleManager.Style.Default;
		}
		if(Input.GetKeyDown(KeyCode.L)) {
			StyleManager.currentStyle = StyleManager.Style.LightStyle;
		}
		if(Input.GetKeyDown(KeyCode.K)) {
			StyleManager.currentStyle = StyleManager.Style.DarkStyle;
		}
		if(Input.GetKeyDown(KeyCode.H)) {
			GameObject prefab = StyleManager.GetResource<GameObject>("ColorPickerPanel");
            Sprite sprite = StyleManager.GetResource<Sprite>("More");
			Debug.Log("Loaded "+prefab.name + " and " + sprite.name);
		}
	}
}
