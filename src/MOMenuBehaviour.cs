/*
 * Puts a pop-up button menu on its object. A subclass calls Init to load the shared prefabs and
 * start an empty button list, fills that list with its own buttons, then calls SetupMenu.
 * SetupMenu places a menu instance on the overlay canvas, moves the buttons into it and registers
 * the menu with the object's MOMenuManager, adding that manager when it is absent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MOMenuBehaviour : MonoBehaviour {
	/// <summary>
	/// Static, so every subclass instance shares the prefabs; each is loaded from StyleManager only
	/// while it is still null.
	/// </summary>
	protected static GameObject buttonPrefab;
	protected static GameObject menuPrefab;

	protected static RectTransform myMenuTransform;
	/// <summary>
	/// Static, so it holds whichever buttons parent the most recent SetupMenu on any instance
	/// found.
	/// </summary>
	protected static RectTransform myButtonsParent;

	protected List<GameObject> buttons;

	public bool interactable = true;

	private MOMenu myMenu;
	private GameObject myMenuGO;

	protected void Init(){
		if(buttonPrefab == null){
			buttonPrefab = StyleManager.GetResource<GameObject>("MOMenuButton");
		}
		if(menuPrefab == null){
			menuPrefab = StyleManager.GetResource<GameObject>("HorizontaMOMenu");
		}

		buttons = new List<GameObject> ();
	}

	/// <summary>
	/// Init must run first, because the buttons list has to exist and hold the buttons before the
	/// menu is built.
	/// </summary>
	protected void SetupMenu(Sprite openMenuSprite = null, GameObject menuGO = null, bool addMenu = true){
		// A non-interactable object gets no menu and no manager; its already created buttons are
		// destroyed instead.
		if(!interactable){
			foreach(GameObject go in buttons){
				Destroy(go);
			}

			return;
		}

		if(addMenu){
			if(menuGO == null){
				myMenuGO = Instantiate(menuPrefab);
			}
			else{
				myMenuGO = menuGO;
			}
			myMenuGO.name = gameObject.name + " - ObjectMenu";

			RectTransform rt = myMenuGO.GetComponent<RectTransform>();
			rt.SetParent(CanvasManager.GetOverlayCanvasGO().GetComponent<RectTransform>(), false);
			myButtonsParent = rt;

			// Includes inactive children; when no child is named ButtonsHolder the buttons go
			// straight under the menu root.
			foreach(RectTransform lrt in rt.GetComponentsInChildren<RectTransform>(true)){
				if(lrt.gameObject.name == "ButtonsHolder"){
					myButtonsParent = lrt;
				}

				if(lrt.gameObject.name == "MenuIconImg" && openMenuSprite){
					lrt.GetComponent<Image>().sprite = openMenuSprite;
				}
			}

			foreach(GameObject go in buttons){
				go.GetComponent<RectTransform>().SetParent(myButtonsParent, false);
			}
		}

		MOMenuManager mom = gameObject.GetComponent<MOMenuManager>();
		if(mom == null){
			mom = gameObject.AddComponent<MOMenuManager>();
		}

		if(addMenu){
			myMenu = myMenuGO.GetComponent<MOMenu>();
			myMenu.SetManager(mom);
			mom.AddMenu(myMenu);
		}
		else{
			mom.InitializeMenus();
		}
	}
}
