/*
 * Offers a set of view modes as a toggle menu for a step. Awake gives each ViewMode the id "vm"
 * plus its index, fills in the common dictionary where a mode has none, and registers a toggle
 * group whose clicks return through MenuItemClicked. Showing a mode runs ExitStep on the previous
 * mode's otherActives step objects and then EnterStep on the new mode's. It also selects the
 * mode's ToSelect on the default MCam.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SSViewMode : StepSetupObj {

	[HideInInspector]
	public List<ViewMode> views = new List<ViewMode>();

	public int startingMode;
	private ViewMode lastView;

	public string commonDictionary = "";

	[Header("Menu ID")]
	public bool idByName = true;
	public string menuID = "Default";
	public bool hideBottonMenu;



	/// <summary>
	/// Editor helper that overwrites every view's dictionary, unlike Awake, which fills only empty
	/// ones.
	/// </summary>
	[ContextMenu("Apply Dictionary to all")]
	public void SetDictios(){
		foreach (ViewMode view in views) {
			view.dictionaryFileName = commonDictionary;
		}
	}
	private Dictionary<string,ViewMode> viewRefs = new Dictionary<string, ViewMode>();

	private string menuName{ get{ return MenuName (); }}

	private List<ToggleMenuButtonSpec> specs;

	void Awake(){
		specs = new List<ToggleMenuButtonSpec>();
		for (int i = 0; i < views.Count; i++) {
			ViewMode currView = views [i];
			if (currView.dictionaryFileName.Length == 0) {
				currView.dictionaryFileName = commonDictionary;
			}
			string currID = "vm" + i;

			currView.id = currID;
			viewRefs.Add (currID, currView);
			ToggleMenuButtonSpec specs = new ToggleMenuButtonSpec (currID, currView.usingName ());
			this.specs.Add (specs);
		}
		ContextMenuManager.CreateToggleGroup( menuName, specs.ToArray(), MenuItemClicked);
	}


	/// <summary>
	/// An empty menuID and the literal "Default" both fall back to this object's name, so modes on
	/// differently named objects get separate menus.
	/// </summary>
	private string MenuName(){
		if (menuID.Length == 0) {
			return this.gameObject.name;
		} else if (menuID == "Default") {
			return this.gameObject.name;
		} else {
			return menuID;
		}
	}

	public void MenuItemClicked(string btnId){
		
		if (viewRefs.ContainsKey (btnId) == false) {
			Debug.LogWarning ("Key not found on ViewMode " + btnId + " [" + menuName+ "]" );
			return;
		}
		
		ViewMode mode = viewRefs [btnId];

		ShowMode (mode);
	}


	public override void EnterStep () {
		
		if (this.hideBottonMenu == false)
			ContextMenuManager.ShowToggleGroup (menuName, "vm" + startingMode);

		// An out-of-range startingMode still asks the menu to highlight "vm" plus that index, but
		// shows no mode.
		if (startingMode >= 0 && startingMode < views.Count) {
			ShowMode (startingMode);
		}
	}

	public override void ExitStep () {
		ContextMenuManager.HideMenu (menuName);
		if (lastView != null) {
			foreach (GameObject go in lastView.otherActives) {
				foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>()) {
					sso.ExitStep ();
				}
			}	
		}
	}

	/// <summary>
	/// Highlights the menu entry of the first mode whose ToSelect is item, without showing that
	/// mode or running its step objects.
	/// </summary>
	public void SetItem(GameObject item){
		foreach (ViewMode v in views) {
			if (v.ToSelect != null) {
				if (v.ToSelect == item) {
					ContextMenuManager.ResetToggleGroup( menuName, v.id );
					return;
				}
			}
		}
	}
		

	public override void RefreshStep (){
	}

	public override void InterruptStep () {

		ExitStep ();
	}

	/// <summary>
	/// Shows every mode with a matching menuName in list order, so when names repeat the last match
	/// ends up active.
	/// </summary>
	public void ShowMode(string menuName){
		foreach (ViewMode vm in views) {
			if (vm.menuName == menuName){
				ShowMode (vm);
			}
		}
	}

	public void ShowMode(int groupId){
		ShowMode (views [groupId]);
	}


	public void ShowMode(ViewMode vmode){
		ResetLast ();

		ContextMenuManager.ResetToggleGroup(menuName, vmode.id);
		foreach (GameObject go in vmode.otherActives) {
			foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>()) {
				sso.EnterStep ();
			}
		}
		lastView = vmode;
		if (vmode.ToSelect != null) {
			MCam.GetInstance ().Select (vmode.ToSelect);
		}
	}

	void ResetLast(){
		if (lastView != null) {
			foreach (GameObject go in lastView.otherActives) {
				foreach (StepSetupObj sso in go.GetComponents<StepSetupObj>()) {
					sso.ExitStep ();
				}
			}	
		}
	}
		
}
