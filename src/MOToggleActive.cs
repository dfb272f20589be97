/*
 * Gathers child objects whose names mark them as mesh, cut or highlight parts and switches them on
 * or off together, applying the startsOn state in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class MOToggleActive : MonoBehaviour {
	public List<GameObject> togglingObjects;
	[Tooltip("if meshes starts turned On")]
	public bool startsOn = true;
	public bool getMeshes = true;
	public bool getCuts = true;
	public bool getHighlights = true;

	public bool ignoreGroups = false;

	private Transform myTransform;

	// Use this for initialization
	void Awake () {
		myTransform = gameObject.GetComponent<Transform> ();

		// GetComponentsInChildren includes this object; with groups respected the parent test
		// leaves it out, but with ignoreGroups every descendant and this object itself are
		// checked.
		foreach(Transform t in gameObject.GetComponentsInChildren<Transform>(true)){
			if(!ignoreGroups){
				if(t.parent == myTransform){
					// Tests run mesh, then cutted, then highlight, so a name like 'MeshCutted' is
					// added once, as a mesh; matching ignores case.
					if((t.gameObject.name.ToLower ().Contains ("mesh")) && getMeshes){
						togglingObjects.Add (t.gameObject);
					}
					else if((t.gameObject.name.ToLower ().Contains ("cutted")) && getCuts){
						togglingObjects.Add (t.gameObject);
					}
					else if((t.gameObject.name.ToLower ().Contains ("highlight")) && getHighlights){
						togglingObjects.Add (t.gameObject);
					}
				}
			}
			else{
				if((t.gameObject.name.ToLower ().Contains ("mesh")) && getMeshes ){
					togglingObjects.Add (t.gameObject);
				}
				else if((t.gameObject.name.ToLower ().Contains ("cutted")) && getCuts){
					togglingObjects.Add (t.gameObject);
				}
				else if((t.gameObject.name.ToLower ().Contains ("highlight")) && getHighlights){
					togglingObjects.Add (t.gameObject);
				}
			}
				
		}

		// Found objects are appended after any assigned in the Inspector.
		foreach(GameObject go in togglingObjects){
			if(startsOn){
				go.SetActive (true);
			}
			else{
				go.SetActive (false);
			}
		}
	}

	public void Show(){
		foreach(GameObject go in togglingObjects){
			go.SetActive(true);
		}
	}

	public void Hide(){
		foreach(GameObject go in togglingObjects){
			go.SetActive (false);
		}
	}
}
