/*
 * Sends configured messages to target GameObjects when keys are held, pressed or released, as
 * chosen by listenTo. Tokens are grouped by key in keyHash, and keys holds the distinct keys, so
 * Update polls each key once and then fires every token bound to it.
 */
using UnityEngine;


using System.Collections.Generic;

public class KeyListener : MonoBehaviour {


	[System.Serializable]
	public class KeyToken{
		public KeyCode key = 0;
		public GameObject target = null;
		public string message;
	}


	public List<KeyToken> tokens = new List<KeyToken>();

	private HashSet<KeyCode> keys = new HashSet<KeyCode>();
	private Dictionary<KeyCode, List<KeyToken> > keyHash = new Dictionary<KeyCode, List<KeyToken> > ();


	public enum keyPressCase {onKey, onKeyDown, onKeyUp};
	public keyPressCase listenTo = keyPressCase.onKeyUp;

	// Use this for initialization
	void Start () {
		foreach(KeyToken t in tokens){
			AddToken (t);
		}
	}
	
	// Update is called once per frame
	void Update () {

		foreach(KeyCode key in keys){
			if (GetInput(key))
				foreach(KeyToken t in keyHash[key]){
					t.target.SendMessage(t.message, SendMessageOptions.DontRequireReceiver);
				}
		}
	}

	bool GetInput(KeyCode key){
		switch (listenTo) {
		case keyPressCase.onKey:
			return Input.GetKey (key);
		case keyPressCase.onKeyDown:
			return Input.GetKeyDown (key);
		case keyPressCase.onKeyUp:
			return Input.GetKeyUp (key);
		}
		return false;
	}

	public void AddToken(KeyToken kt){
		if (!keys.Contains (kt.key)) {
			keys.Add (kt.key);
		}
		if (!keyHash.ContainsKey (kt.key)) {
			keyHash.Add (kt.key, new List<KeyToken>());
		}
		// Duplicates are not filtered: adding the same token twice sends its message twice.
		keyHash [kt.key].Add (kt);
	}

}
