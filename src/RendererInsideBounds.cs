/*
 * Enables rendererTarget while this object's position is inside any listed object's renderer
 * bounds, or its collider bounds when it has no renderer, and disables it outside;
 * emitInsideBounds false inverts this.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendererInsideBounds : MonoBehaviour {
	public bool emitInsideBounds;
	public List<GameObject> cube;
	public Renderer rendererTarget;

	// Use this for initialization
	void Start () {
		if(rendererTarget == null){
			rendererTarget = GetComponent<Renderer>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		foreach(GameObject obj in cube) {
			bool pos = false;
			if (obj.GetComponent<Renderer>() != null) {
				pos = obj.GetComponent<Renderer> ().bounds.Contains (transform.position);
			} else if (obj.GetComponent<Collider> () != null) {
				pos = obj.GetComponent<Collider> ().bounds.Contains (transform.position);
			}

			if (pos) {
				rendererTarget.enabled = emitInsideBounds;
				// The first containing object decides, and objects with neither component never
				// contain the position.
				return;
			}
		}
		rendererTarget.enabled = !emitInsideBounds;
	}
}
