/*
 * Keeps two groups of GameObjects in opposite activity: listA is on when activateA is true and
 * listB is on otherwise. Update applies a change when activateA differs from wasA, the last
 * applied state. On first enable, objects listed in both groups are moved into listBoth, which
 * only SetAll touches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSwitch : MonoBehaviour {

	public List<GameObject> listA = new List<GameObject>(); //Lado A
	public List<GameObject> listB = new List<GameObject>(); //Lado B
	private List<GameObject> listBoth = new List<GameObject>(); //Lado Both, para quem for nos dois
	public bool activateA = true;

	private bool wasA;

	#region Ações de Ativação/Desativação do Objeto
	private bool startA;

	private bool initialized;

	public bool resetOnEnable;
	public bool unsetOnDisable;

	private void OnEnable()
	{
		if(!initialized){
			Initialize();
			initialized = true;
			startA = activateA;
		}

		if(resetOnEnable){
			// Making wasA differ from startA forces CheckChange to reapply the starting side even
			// if it is already current.
			wasA = !startA;
			activateA = startA;
			CheckChange();
		}
	}

	private void OnDisable()
	{
		if(initialized && unsetOnDisable){
			wasA = startA;
			// This is applied at once, since Update no longer runs after the component is
			// disabled.
			activateA = !startA;
			CheckChange();
		}
	}
	#endregion

	// Update is called once per frame
	void Update () {
		CheckChange();
	}

	protected void CheckChange () {

		if(activateA != wasA){
			Set();
		}
		
	}
	
 	private void Initialize () {
		foreach(GameObject go in listA){
			if(listB.Contains(go)){
				listBoth.Add(go);
			}
		}
		foreach(GameObject go in listBoth){
			listA.Remove(go);
			listB.Remove(go);
		}

	}
	
	private void Set()	{
		foreach(GameObject go in listA){
			if(go != null){
				go.SetActive(activateA);
			}
		}
		foreach(GameObject go in listB){
			if(go != null){
				go.SetActive(!activateA);
			}
		}
		wasA = activateA;
	}

	public virtual void Switch(){
		activateA = !activateA;
	}

	public void SetA(bool a){
		if(a){
			SetA ();
		}else{
			SetB();
		}
	}

	public void SetA(){
		// Setting wasA to the opposite makes the next CheckChange reapply this side even if
		// activateA already held it.
		wasA = false;
		activateA = true;
	}

	public void SetB(){
		wasA = true;
		activateA = false;
	}

	public void SetAllActive(){
		SetAll (true);
	}

	public void SetAllDeactive(){
		SetAll (false);
	}

	private void SetAll(bool set){
		foreach(GameObject go in listA){
			go.SetActive(set);
		}
		foreach(GameObject go in listB){
			go.SetActive(set);
		}
		foreach(GameObject go in listBoth){
			go.SetActive(set);
		}
	}
}
