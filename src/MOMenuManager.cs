/*
 * Owns the menu handler for its object: menus are added through it, and selection or unselection
 * by MCam shows or hides all of them.
 */
using UnityEngine;

public class MOMenuManager : MCTargetBehaviour {
	public enum MenuType{Vertical, Radial};
	public MenuType type;

	public bool isInfiniteList = true;

	private MOMenuHandler myHandler;
	private RectTransform guideBtn;

	private bool initialized = false;

	#region Build
	/// <summary>
	/// Runs once, on the first AddMenu or InitializeMenus; only the Vertical type adds and
	/// initializes a handler.
	/// </summary>
	private void Init(){
		if(initialized) return;
		initialized = true;

		switch(type){
		case MenuType.Vertical:
			myHandler = gameObject.AddComponent<MOVerticalMenuHandler>();
			myHandler.Initialize();
			break;
		}
	}
	#endregion
	#region Menus
	public void AddMenu(MOMenu menu){
		if(!initialized){Init();}
		myHandler.AddMenu(menu);
	}
	public void InitializeMenus(){
		if(!initialized){Init();}
	}
	/// <summary>
	/// The toggle and opening calls assume Init has already run through AddMenu or InitializeMenus.
	/// </summary>
	public void ToggleMenusShowing(bool show){
		myHandler.ToggleMenusShowing(show);
	}
	public void ToggleMenusShowing(){
		myHandler.ToggleMenusShowing();
	}
	public void MenuBeingOpened(MOMenu menu){
		myHandler.MenuBeingOpened(menu);
	}
	#endregion
	#region MCTargetBehaviour
	public override void Selected(MCam cam){
		myHandler.ToggleMenusShowing(true);
	}

	public override void Unselected(MCam cam){
		myHandler.ToggleMenusShowing(false);
	}

	public override int Priority(){
		return 0;
	}
	#endregion
}
