/*
 * Offers one menu button per view mode. Choosing a view turns off the objects of every view, turns
 * on its own, and has MCam select its target. Awake shows view 0, so views must not be empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MOViewMode : MOMenuBehaviour {
	public GameObject fatherObject;

	public List<ViewMode> views;

	private Transform myTransform;
	// Use this for initialization
	void Awake () {
		fatherObject.SetActive(true);
		Init ();
		CreateMenuButtons ();
		SetupMenu (StyleManager.GetResource<Sprite> ("ChangeView"), null, true);

		ShowMode (0);
	}
		
	private void CreateMenuButtons(){
		for (int i = 0; i < views.Count; i++) {
			GameObject btn = Instantiate(buttonPrefab) as GameObject;
			btn.name = "Select View";

			Button button = btn.GetComponentInChildren<Button>();
			// Icons are numbered from 1, so view 0 uses ShowView1.
			button.GetComponent<Image>().sprite = StyleManager.GetResource<Sprite>("ShowView" + (i+1));
			button.GetComponent<Image>().color = new Color(0.215f, 0.419f, 0.600f);

			// Copying i gives each listener its own index, because the for-loop variable is shared
			// across iterations.
			int aux = i;
			button.onClick.AddListener(() => ShowMode(aux));

			buttons.Add (btn);
		}
	}

	public void ShowMode(int groupId){
		foreach (ViewMode vm in views) {
			foreach(GameObject go in vm.otherActives){
				go.SetActive(false);
			}
		}

		foreach(GameObject go in views[groupId].otherActives){
			go.SetActive(true);
		}

		MCam.GetInstance().Select(views[groupId].ToSelect);
	}
}
