/*
 * Switches an object between its whole and its cut-away children, using two menu buttons. Awake
 * sorts direct children into the cutted and whole lists by name, then calls Init,
 * CreateMenuButtons and SetupMenu in that order so the buttons exist before the menu takes them.
 * FindEm does the same sort from the Inspector's context menu ahead of play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MOShowCutted : MOMenuBehaviour {
	public List<GameObject> cutted;
	public List<GameObject> whole; 

	[HideInInspector]
	public bool isCutted;

	[Tooltip("Add to the lists any direct children with 'whole' or 'cutted' in the name")]
	public bool addCuttedAutomatically = true;

	[Tooltip("Add to the whole list direct children with 'mesh' in the name")]
	public bool addMeshAsWhole = true;

	private Transform myTransform;
	public bool showingCutted = false;

	[ContextMenu("Find Meshes and Cuts")]
	public void FindEm(){
		if(cutted == null){
			cutted = new List<GameObject>();
		}
		if(whole == null){
			whole = new List<GameObject>();
		}

		myTransform = gameObject.GetComponent<Transform> ();

		if (addCuttedAutomatically) {
			foreach(Transform t in gameObject.GetComponentsInChildren<Transform>(true)){
				// Names are lower-cased, so matching ignores case; the parent test keeps to direct
				// children and leaves out this object itself. A name holding both 'cutted' and
				// 'whole' goes to cutted only.
				if(( t.parent == myTransform ) && ( t.gameObject.name.ToLower ().Contains ("cutted") )){
					cutted.Add (t.gameObject);
				} 
				else if(( t.parent == myTransform )) {
					if(( t.gameObject.name.ToLower ().Contains ("whole")  ) || ( t.gameObject.name.ToLower ().Contains ("mesh") && addMeshAsWhole )){
						whole.Add (t.gameObject);
					}
				}
			}
		}

		if(whole.Count == 0 && cutted.Count == 0){
			Debug.LogWarning("No cutted/whole fond for " + gameObject.name);
			return;
		}

		// Once the lists are filled here, both flags are cleared so Awake does not scan again and
		// add every child a second time; they stay set when nothing was found.
		addMeshAsWhole = false;
		addCuttedAutomatically = false;
	}
		
	// Use this for initialization
	void Awake () {
		myTransform = gameObject.GetComponent<Transform> ();

		if (addCuttedAutomatically) {
			foreach(Transform t in gameObject.GetComponentsInChildren<Transform>(true)){
				if(( t.parent == myTransform ) && ( t.gameObject.name.ToLower ().Contains ("cutted") )){
					cutted.Add (t.gameObject);
				} 
				else if(( t.parent == myTransform )) {
					if(( t.gameObject.name.ToLower ().Contains ("whole")  ) || ( t.gameObject.name.ToLower ().Contains ("mesh") && addMeshAsWhole )){
						whole.Add (t.gameObject);
					}
				}
			}
		}

		if(whole.Count == 0 && cutted.Count == 0){
			Debug.LogWarning("No cutted/whole fond for " + gameObject.name);
		}

		Init ();
		CreateMenuButtons ();
		SetupMenu (StyleManager.GetResource<Sprite> ("Cutted"), null, true);
	}



	private void CreateMenuButtons(){
		// Buttons are only created here; SetupMenu later moves them into the menu's buttons
		// holder.
		GameObject btn = Instantiate(buttonPrefab) as GameObject;
		btn.name = "Show_Cutted";
		Button b1 = btn.GetComponentInChildren<Button>();
		btn.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("ObjectCutted"));
		b1.onClick.AddListener(() => ShowCutted());

		buttons.Add (btn);

		GameObject btn2 = Instantiate(buttonPrefab) as GameObject;
		btn2.name = "Show_Whole";
		Button b2 = btn2.GetComponentInChildren<Button>();
		btn2.GetComponent<MOMenuButton>().SetIconSprite(StyleManager.GetResource<Sprite>("IconObject"));
		b2.onClick.AddListener(() => ShowWhole());

		buttons.Add (btn2);
	}

	public void ShowCutted(){
		showingCutted = true;

		// Hiding before showing means an object in both lists ends up active in either mode.
		foreach(GameObject go in whole){
			go.SetActive (false);
		}

		foreach(GameObject go in cutted){
			go.SetActive (true);
		}

		// isCutted and showingCutted are kept equal; ToggleShowingCutted reads showingCutted.
		isCutted = true;
	}

	public void ShowWhole(){
		showingCutted = false;

		foreach(GameObject go in cutted){
			go.SetActive (false);
		}

		foreach(GameObject go in whole){
			go.SetActive (true);
		}

		isCutted = false;
	}

	public void ToggleShowingCutted(){
		if(showingCutted){
			ShowWhole();
		}
		else{
			ShowCutted();
		}
	}
}
