/*
 * A Mover that sets targetRenderer's material colour by lerping between the material colours on
 * the start and end transforms, using prop as the blend fraction; prop 0.25 gives a quarter of the
 * way.
 */
using UnityEngine;

public class ColorMover : Mover {

	public Renderer targetRenderer = null;
	
	//Override function
	protected override void Initialize () {
		if(targetRenderer == null){
			targetRenderer = GetComponent<Renderer>();
		}
		reverseReset = false;
	}
	
	protected override void SetState (Transform start, Transform end, float prop) {
		// Skips when either end lacks a renderer; the lerp needs both.
		if(start.GetComponent<Renderer>() == null || end.GetComponent<Renderer>() == null){
			Debug.LogWarning("Renderer not found! " + this.name);
			return;
		}
		Color c = Color.Lerp(start.GetComponent<Renderer>().material.color, end.GetComponent<Renderer>().material.color, prop);

		targetRenderer.material.color = c;


	}
}
