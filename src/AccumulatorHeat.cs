/*
 * Each frame, reads the linked Accumulator's speed as a fraction of maxSpeed or minSpeed, turns
 * rotationTarget from its starting rotation by that fraction of maxAngle or minAngle, and blends
 * colorTarget from defaultColor toward maxColor or minColor. It also passes the accumulator's
 * amount to every Mover. Zero speed restores the start rotation and color.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// DEPRECATED V1.0
/// used to move objects relative to an accumulator
/// </summary>
public class AccumulatorHeat : MonoBehaviour {

	public float maxSpeed = 10f;
	public float minSpeed = -10f;
	public float maxAngle = 120;
	public float minAngle = -120;
	public Accumulator acc;
	private Quaternion origin;
	public Transform rotationTarget;
	public Color defaultColor;
	public Color maxColor;
	public Color minColor;
	public Transform colorTarget;
	public List<Mover> objectsToMove = new List<Mover>();
	public Vector3 rotationDirection = Vector3.forward;
	[System.Serializable]
	public class StepPosition{
		public Transform position;
		public float amount;
	}



	// Use this for initialization
	void Start () {
		if (acc == null)
		{
			Debug.LogWarning("No Accumulator found!");
			Destroy(this);
		}
		if (rotationTarget != null)
		{
			origin = rotationTarget.rotation;
		}

	}
	
	// Update is called once per frame
	void Update () {
		float f;
		float a;
		Color c;
		if (acc.speed > 0) {
			f = acc.speed/maxSpeed;
			a = f*maxAngle;
			c=maxColor;
		} else if (acc.speed < 0) {
			// Both values are negative, so f stays positive: speed -5 with minSpeed -10 gives f
			// 0.5 and an angle of -60.
			f = acc.speed/minSpeed;
			a = f*minAngle;
			c=minColor;
		} else {
			this.Reset ();
			return;
		}
		if (rotationTarget!=null){
			// Starting from origin each frame makes the angle absolute rather than adding up over
			// frames.
			rotationTarget.rotation = this.origin;
			rotationTarget.Rotate (rotationDirection, a);
		}
		if (colorTarget!=null){
			colorTarget.GetComponent<Renderer> ().material.color = Color.Lerp (defaultColor, c, f);
		}
		foreach (Mover m in objectsToMove){
			m.Move(acc.amount);
		}

	}

	private void Reset(){
		if (rotationTarget!=null){
			rotationTarget.rotation = this.origin;
		}
		if (colorTarget!=null){
			colorTarget.GetComponent<Renderer> ().material.color = defaultColor;
		}
	}
}
