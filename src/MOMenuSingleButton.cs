/*
 * A menu with no manager and no buttons to show, which never reports showing.
 */
using UnityEngine;

public class MOMenuSingleButton: MOMenu {
	public override void SetManager(MOMenuManager manager){

	}

	public override void ToggleButtonsShowing(bool showing){
		
	}

	public override bool IsShowing ()
	{
		return false;
	}
}
