/*
 * Abstract contract for components that collect an object's menus and open, toggle and close them
 * together.
 */
using UnityEngine;

public abstract class MOMenuHandler : MonoBehaviour
{
	public abstract void Initialize();
	public abstract void AddMenu(MOMenu menu);
	public abstract void MenuBeingOpened(MOMenu menu);
	public abstract void ToggleMenusShowing();
	public abstract void ToggleMenusShowing(bool show);
	public abstract void CloseMenus();
}
