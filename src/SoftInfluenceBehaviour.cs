/*
 * Makes this object follow how far influence has moved since Start, scaled by influenceFactor and
 * negated when mirrored. Only the chosen axes follow; the other axes keep their current values.
 * LateUpdate applies this every frame, and WasDragged applies it at once, ignoring its delta.
 */
using UnityEngine;

public class SoftInfluenceBehaviour : MonoBehaviour {
	[Range(0f,2f)]
	public float influenceFactor = 1;
	public enum Axis{Full, XY, XZ, YZ, X, Y, Z};
	public Axis influenceAxis;
	public bool mirrored;
	
	public Transform influence;
	
	private Vector3 thisStartPos;
	private Vector3 thatStartPos;
	
	void Start(){
		if(influence != null){
			thisStartPos = transform.position;
			thatStartPos = influence.position;
		}
	}
	
	void LateUpdate(){
		if(influence != null){
			UpdatePos();
		}
	}
	
	protected void UpdatePos(){
		Vector3 influenceDif = influence.position - thatStartPos;
		Vector3 thisPos = transform.position;
		float multiplier = 1;
		
		if(mirrored){
			multiplier = -1;
		}

		// Moving influence by (1, 2, 0) with factor 0.5 and mirrored gives start plus (-0.5, -1,
		// 0); with Axis.XZ, only x takes that value.
		Vector3 targetPos= thisStartPos + influenceDif * influenceFactor * multiplier;
		
		if(influenceAxis == Axis.X || influenceAxis == Axis.XY || influenceAxis == Axis.XZ || influenceAxis == Axis.Full){
			thisPos.x = targetPos.x;
		}

		if(influenceAxis == Axis.Y || influenceAxis == Axis.XY || influenceAxis == Axis.YZ || influenceAxis == Axis.Full){
			thisPos.y = targetPos.y;
		}

		if(influenceAxis == Axis.Z || influenceAxis == Axis.XZ || influenceAxis == Axis.YZ || influenceAxis == Axis.Full){
			thisPos.z = targetPos.z;
		}
		transform.position = thisPos;
	}
	
	public void WasDragged(Vector2 delta){
		UpdatePos();
	}
}
