/*
 * Draws a segment from pt1 to pt2, or a long line through them, with one LineRenderer on this
 * object.
 */
using UnityEngine;

public class PontosDefinindoRetas : MonoBehaviour {

	public Transform pt1;
	public Transform pt2;

	LineRenderer line;
	public float lineWidth = 0.01f;

	public Material lineMaterial;

	public bool constantWidthOnCamera;
	public Camera myCamera;
	public float constantMin = 0.003f;
	public float constantMax = 0.05f;

	public bool semiLine = true;
	public float lengthIfNotSemiLine = 500;

	void Start () {
		lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
		if(myCamera == null){
			myCamera = Camera.main;
		}
		GameObject go = new GameObject("Line");
		go.transform.parent = transform;
		line = gameObject.AddComponent<LineRenderer>();
		if(!constantWidthOnCamera){
			line.SetWidth(lineWidth, lineWidth);
		}else{
			Vector3 p = ProjectQintoAB(myCamera.transform.position, pt1.position, pt2.position);
			float wid = Vector3.Distance(myCamera.transform.position, p) * lineWidth;
			line.SetWidth(wid,wid);
		}
		line.SetVertexCount(2);
		line.material = lineMaterial;
		line.SetPosition(0, pt1.position);
		// Both ends start at pt1 until LateUpdate sets them.
		line.SetPosition(1, pt1.position);
	}

	void LateUpdate(){
		if(semiLine){
			line.SetPosition(0, pt1.position);
			line.SetPosition(1, pt2.position);
		}else{
			// A full line extends lengthIfNotSemiLine both ways from pt1, 1000 units long by
			// default.
			line.SetPosition(0, pt1.position + (pt2.position - pt1.position).normalized*lengthIfNotSemiLine);
			line.SetPosition(1, pt1.position + (pt1.position - pt2.position).normalized*lengthIfNotSemiLine);
		}

		if(constantWidthOnCamera){
			// Width scales with the camera's distance to its nearest point on the line, clamped
			// here but not in Start: distance 2 with lineWidth 0.01 gives 0.02, distance 10 gives
			// 0.1, clamped to 0.05.
			Vector3 p = ProjectQintoAB(myCamera.transform.position, pt1.position, pt2.position);
			float wid = Vector3.Distance(myCamera.transform.position, p) * lineWidth;
			if(wid > constantMax){
				wid = constantMax;
			}
			if(wid < constantMin){
				wid = constantMin;
			}
			line.SetWidth(wid,wid);			
		}
	}

	/// <summary>
	/// Projects q onto the line through a and b.
	/// </summary>
	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b){
		var dir = a-b;
		return b + (Vector3.Dot(q-b,dir)/Vector3.Dot(dir,dir))*dir;
	}
}
