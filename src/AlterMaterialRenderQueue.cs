/*
 * Shifts or overwrites the render queue of material instances on this GameObject, and optionally
 * on its whole hierarchy, taken from its Renderer and UI MaskableGraphic. Start checks the offset
 * and applies once. Update applies again only when a nonzero hardSet differs from lastHardSet, so
 * setting hardSet back to 0 does not reapply.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AlterMaterialRenderQueue : MonoBehaviour {

	[Range(-50, 0)]
	public int pushBackInQueueBy = 0;
	public bool alterAllMaterial;
	public bool applyToHierarchy;
	public int hardSet;

	private int lastHardSet;

	// Use this for initialization
	void Start () {
		// Range only limits the Inspector, so a positive value set from code is clamped here.
		if(pushBackInQueueBy > 0){
			Debug.LogError("PushBack must be negative, otherwise UI will break. Setting to zero.");
			pushBackInQueueBy = 0;
		}
		Apply();
	}

	void Update(){
		if(hardSet != 0 && lastHardSet != hardSet){
			Apply();
		}
		
		if(Application.isEditor && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.A)){
			Debug.Log(gameObject.name + ":" + GetComponent<Renderer>().materials[0].renderQueue);
		}
	}

	void Apply(){
		if(!applyToHierarchy) ApplyToObject(gameObject);
		else ApplyToAll(gameObject);

		lastHardSet = hardSet;
	}

	void ApplyToAll(GameObject go){
		ApplyToObject(go);
		Transform[] trs = go.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in trs){
			GameObject c = t.gameObject;
			// GetComponentsInChildren returns the root itself, already handled above, and includes
			// inactive children.
			if(c!= go){
				ApplyToObject(c);
			}
		}
	}

	void ApplyToObject(GameObject go){
		// Objects that carry their own copy of this component keep their own settings.
		if(go != gameObject){
			Component comp = go.GetComponent<AlterMaterialRenderQueue>();
			if(comp != null){
				return;
			}
		}

		List<Material> materials = new List<Material>();
		Renderer rend = go.GetComponent<Renderer>();
		MaskableGraphic graph = go.GetComponent<MaskableGraphic>();
		if(rend != null){
			if(!alterAllMaterial){
				materials.Add(rend.material);
			}else{
				materials.AddRange(rend.materials);
			}
		}
		if(graph != null){
			materials.Add(graph.material);
		}

		// With hardSet 0 the shift is relative: a queue of 3000 with pushBackInQueueBy -10 becomes
		// 2990.
		foreach(Material mat in materials){
			if(hardSet == 0){
				mat.renderQueue += pushBackInQueueBy;
			}else{
				mat.renderQueue = hardSet;
			}
		}
	}
}
