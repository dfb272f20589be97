using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Gives an object an id that is the same each time the scene is built: the active scene's name
/// and the object's path of names from the root, with "[k]" after a name when k earlier siblings
/// share it, e.g. "Solidos:Objects/Cube[1]". Saved states point at objects through it, so a
/// restore after a scene reload finds the same object.
/// </summary>
public class PObjectReference : MonoBehaviour {

	public string IdU {
		get { return SceneManager.GetActiveScene ().name + ":" + PathOf (transform); }
	}

	/// <summary>
	/// The object's reference, added where it has none.
	/// </summary>
	public static PObjectReference GetIdU(GameObject go){
		PObjectReference reference = go.GetComponent<PObjectReference> ();
		if (reference == null) {
			reference = go.AddComponent<PObjectReference> ();
		}
		return reference;
	}

	/// <summary>
	/// Started once the scene around it is built, so callers waiting for this id are answered.
	/// </summary>
	void Start(){
		PersistenceManager.ReferenceAppeared (this);
	}

	private static string PathOf(Transform t){
		string segment = t.name;
		int sameNamed = 0;
		if (t.parent != null) {
			for (int i = 0; i < t.GetSiblingIndex (); i++) {
				if (t.parent.GetChild (i).name == t.name) {
					sameNamed++;
				}
			}
		}
		if (sameNamed > 0) {
			segment += "[" + sameNamed + "]";
		}
		if (t.parent == null) {
			return segment;
		}
		return PathOf (t.parent) + "/" + segment;
	}
}
