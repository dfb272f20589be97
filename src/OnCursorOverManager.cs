/*
 * Keeps at most one registered manager per id in a static dictionary. Each frame, the manager
 * raycasts from the mouse through its camera and sends OnCursorOver to every hit collider, nearest
 * first. GetInstance creates a manager on a new GameObject when none is registered for the id. Any
 * further manager that initializes with an id already taken removes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;//for sorting only

public class OnCursorOverManager : MonoBehaviour {
	public string id = "";//empty means it matters not

	public LayerMask targetLayer = -1;
	public Camera targetCamera;

	bool initialized = false;

	/// <summary>
	/// A targetLayer equal to this value, meaning no layers, makes TryHit use the camera's culling
	/// mask instead.
	/// </summary>
	readonly int nullLayer = 0;

	private void OnEnable() {
		// A non-empty id registers at enable; a manager with the empty id registers in Start.
		if (id != "")
			Initialize(id);
		if (targetCamera == null)
			targetCamera = Camera.main;
	}

	public void Initialize(string id){
		if(initialized)
			return;

		this.id = id;

		OnCursorOverManager manager = Instance(id);
		if(manager == null)
			AddInstance(this);
		else if(manager != this){
			// Another live manager already owns this id, so this duplicate component removes
			// itself.
			Destroy(this);
			return;
		}

		initialized = true;
	}

	private void Start() {
		if(!initialized)
			Initialize(id);
	}
	
	void Update () {
		TryHit();
	}

	static Dictionary<string, OnCursorOverManager> instances = new Dictionary<string, OnCursorOverManager>();	

	public static OnCursorOverManager GetInstance(){		
		return GetInstance("");
	}

	public static OnCursorOverManager GetInstance(string id){
		if(Instance(id) == null){
			string s = "";
			if(id != "")
				s = "_"+id;

			GameObject mO = new GameObject("OnMouseOverManager"+s);
			mO.AddComponent<OnCursorOverManager>().Initialize(id);
		}

		return Instance(id);
	}

		
	static OnCursorOverManager Instance(string id){
		if(instances.ContainsKey(id))
			return instances[id];
		return null;
	}

	static void AddInstance(OnCursorOverManager manager){
		// Also replaces an entry whose manager has been destroyed, since a destroyed Unity object
		// compares equal to null.
		if(!instances.ContainsKey(manager.id) || instances[manager.id] == null)
			instances[manager.id] = manager;
	}	

	public void TryHit(){
		Vector3 mousePosition = Input.mousePosition;
		Ray ray = targetCamera.ScreenPointToRay(mousePosition);
		
		int layerMask = (int)targetLayer;
		if((int)targetLayer == nullLayer)
			layerMask = targetCamera.cullingMask;				

		// Hits are sorted by distance because RaycastAll returns them in no guaranteed order.
		RaycastHit[] hits = Physics.RaycastAll(ray, 1000000f, layerMask).OrderBy(h=>h.distance).ToArray();
		foreach(RaycastHit h in hits){						
			if(id != "")
				h.collider.gameObject.SendMessage("OnCursorOver", id, SendMessageOptions.DontRequireReceiver);
			else
				h.collider.gameObject.SendMessage("OnCursorOver", SendMessageOptions.DontRequireReceiver);
		}			
	}
	
}
