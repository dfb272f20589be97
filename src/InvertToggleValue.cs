/*
 * Flips the Toggle on its GameObject when called, but only while that toggle is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertToggleValue : MonoBehaviour {
	
	private Toggle myToggle;
	
	// Use this for initialization
	void Start () {
		myToggle = gameObject.GetComponent<Toggle>();
	}
	
	public void InvertToggle () {
    if (myToggle.interactable) {
      myToggle.isOn = !myToggle.isOn;
    }
	}
}
