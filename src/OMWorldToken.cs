using UnityEngine;

/// <summary>
/// The 3D side of a matching quiz token: uiToken is its button, tokenObj the object that slots
/// move (this object when left empty).
/// </summary>
public class OMWorldToken : MonoBehaviour {
	public OMUIToken uiToken;
	public GameObject tokenObj;

	void Awake () {
		if (tokenObj == null) {
			tokenObj = gameObject;
		}
	}
}
