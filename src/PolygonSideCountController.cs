/*
 * Switches between child polygons that differ in vertex count. Start indexes every
 * MathPolygonDrawer child, inactive ones included, by its vertex count and records the active one.
 * ShowPolygonWithSides swaps which polygon is visible, optionally copying vertex 0's position to
 * the new polygon and sending it Reconstruct. Increase and Decrease step to the nearest existing
 * count within 3–360.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonSideCountController : MonoBehaviour {
	Dictionary<int,GameObject> polygons;
	int activePoly;
	int minN=3;
	int maxN=360;
	public bool makePolygonsSimilar;
	// Use this for initialization
	void Start () {
		// ShowPolygonWithSides may call Start before Unity does; this guard keeps the dictionary
		// from being built twice.
		if (polygons!=null){
			return;
		}
		polygons = new Dictionary<int, GameObject>();
		foreach (MathPolygonDrawer poly in gameObject.GetComponentsInChildren<MathPolygonDrawer>(true)) {
			// Two children with the same vertex count would make Add throw.
			polygons.Add (poly.vertexes.Length, poly.gameObject);
			if (poly.gameObject.activeSelf) {
				activePoly = poly.vertexes.Length;
			}
		}

	}

	public void ShowPolygonWithSides(int numberOfSides){
		if (polygons == null) {
			Start ();
		}
		if (polygons.ContainsKey (numberOfSides)) {
			// polygons[activePoly] must exist, so one polygon has to start active.
			polygons[activePoly].SetActive (false);
			polygons[numberOfSides].SetActive (true);
			if (makePolygonsSimilar) {
				polygons [numberOfSides].GetComponent<MathPolygonDrawer> ().vertexes [0].transform.position = polygons [activePoly].GetComponent<MathPolygonDrawer> ().vertexes [0].transform.position;
				polygons [numberOfSides].GetComponent<MathPolygonDrawer> ().vertexes [0].gameObject.SendMessage ("Reconstruct");
			}
			activePoly = numberOfSides;
		}
	}
	public void IncreaseSideCount(){
		// Unlike ShowPolygonWithSides, these read polygons directly and rely on Start having run;
		// if no larger count exists, nothing changes.
		for (int i = activePoly + 1; i<=maxN; i++) {
			if (polygons.ContainsKey (i)) {
				ShowPolygonWithSides (i);
				return;
			}
		}
	}
	public void DecreaseSideCount(){
		for (int i = activePoly -1; i>=minN; i--) {
			if (polygons.ContainsKey (i)) {
				ShowPolygonWithSides (i);
				return;
			}
		}
	}

}
