/*
 * Abstract contract a menu handler uses to ask whether a menu is showing and to collapse its
 * buttons.
 */
using UnityEngine;

public abstract class MOMenu : MonoBehaviour
{
	public abstract bool IsShowing();
	public abstract void SetManager(MOMenuManager manager);
	public abstract void ToggleButtonsShowing(bool showing);
}
