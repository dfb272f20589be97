/*
 * Lazily created scene singleton that keeps every menu handler that has opened and calls
 * CloseMenus on all the others whenever one opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class MOSceneMenus : MonoBehaviour {
	private static MOSceneMenus _instance;
	private static MOSceneMenus instance{get {return Instance();}}

	private List<MOMenuHandler> menus;

	private static MOSceneMenus Instance()
	{
		if(_instance == null)
		{
			_instance = new GameObject("MOSceneMenus").AddComponent<MOSceneMenus>();
			_instance.Initialize();
		}

		return _instance;
	}

	private void Initialize()
	{
		menus = new List<MOMenuHandler> ();
	}

	public static void OpeningObjectMenu(MOMenuHandler menu)
	{
		// Each handler is stored once, however often it opens.
		if(!instance.menus.Contains(menu))
		{
			instance.menus.Add(menu);
		}

		foreach(MOMenuHandler handler in instance.menus)
		{
			if(handler != menu){
				handler.CloseMenus();
			}
		}
	}
}
