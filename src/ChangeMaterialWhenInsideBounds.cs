/*
 * Each frame, gives this object's Renderer, and optionally its PathTracer, the material of any
 * region whose box colliders contain the object's position. When several regions match, the last
 * one in the array wins.
 */
using System;
using UnityEngine;

[Serializable]
public class Region {
	public BoxCollider[] bounds;
	public Material mat;
}

public class ChangeMaterialWhenInsideBounds : MonoBehaviour {

	public Region[] regions;
	public bool changePathTracerColor;

	void Update () {
		foreach (Region r in regions) {
			foreach (BoxCollider b in r.bounds) {
				if (b.bounds.Contains (gameObject.transform.position)) {
					if (gameObject.GetComponent<Renderer> () != null) {
						gameObject.GetComponent<Renderer> ().material = r.mat;
					}
					if (changePathTracerColor) {
						gameObject.GetComponent<PathTracer> ().SetTraceMaterial (r.mat);
					}
				}
			}
		}
	}
}
