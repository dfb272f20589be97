/*
 * Whenever highlightObject's hierarchy activity changes, sets meshObject to the opposite state,
 * comparing against the state seen in the previous frame; while the highlight stays inactive from
 * the start, the mesh is left as it is.
 */
using UnityEngine;

public class AutoToggleMeshActivity : MonoBehaviour {
	public GameObject meshObject;
	public GameObject highlightObject;
	
	bool highlightLastState;
	bool highlightChangedState;
	// Use this for initialization
	void Start () {
		highlightLastState = highlightChangedState = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(meshObject == null || highlightObject == null) { print("Atribua uma mesh highlight e uma mesh para este objeto"); return; }
		if(highlightLastState != highlightObject.activeInHierarchy){
			highlightChangedState = true;
		}
		
		if(highlightChangedState){
			// On a change, the old state is the negation of the new one.
			meshObject.SetActive(highlightLastState);
			highlightLastState = highlightObject.activeInHierarchy;
			highlightChangedState = false;
		}
	}
}
