/*
 * Draws the angles formed where two lines, each given by two points, cross a transversal through a
 * and b. Start creates eight child arc renderers, red at even indices for the measured angle and
 * blue at odd ones for its supplement. Each LateUpdate finds both intersection points in the XY
 * plane, measures the angle at the first, and reuses that single angle for the four arcs around
 * each intersection. Arc points come from moving one renderer's transform onto a ray and turning
 * it one degree at a time.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PontosDefinicaoTales : MonoBehaviour {

	List<LineRenderer> angles;

	public float lineWidth = 0.01f;
	public float angleDistance = 0.1f;
	public float angleDistance2 = 0.15f;
	public float letterDist = 0.1f; 

	public Material lineMaterial;

	public Transform l1a;
	public Transform l1b;
	public Transform l2a;
	public Transform l2b;
	public Transform a;
	public Transform b;

	public GameObject letterA;
    public GameObject letterB;
    public GameObject letterT;
	
	void Start(){

		lineMaterial.shader = Shader.Find(lineMaterial.shader.name);

		angles = new List<LineRenderer>();

		for(int i = 0; i < 8; i++){
			GameObject go = new GameObject("Angle" + (i+1).ToString());
			go.transform.parent = transform;
			LineRenderer angle = go.AddComponent<LineRenderer>();
			angle.SetWidth(lineWidth, lineWidth);
			// 181 vertices hold a sweep of up to 180 whole degrees plus its start point.
			angle.SetVertexCount(180+1);
			angle.material = lineMaterial;
			angles.Add(angle);
			for(int p = 0; p <= 180; p++){
				angle.SetPosition(p, Vector3.zero);
			}
			switch(i){
				case 0 :
				case 2 :
				case 4 :
				case 6 :
					angle.material.color = Color.red;
					break;
				default:
					angle.material.color = Color.blue;
					break;
			}
		}
	}
	void LateUpdate(){

		letterA.transform.position = a.position + ((a.position - b.position).normalized*letterDist);
        letterB.transform.position = b.position + ((b.position - a.position).normalized*letterDist);

		// Only x and y take part; both intersection points take a's z.
		Vector2 IP = IntersectPoint(new Vector2(l1a.position.x, l1a.position.y), new Vector2(l1b.position.x, l1b.position.y), new Vector2(a.position.x, a.position.y), new Vector2(b.position.x, b.position.y));
		Vector3 pontoMeio = new Vector3(IP.x, IP.y, a.position.z);

		IP = IntersectPoint(new Vector2(l2a.position.x, l2a.position.y), new Vector2(l2b.position.x, l2b.position.y), new Vector2(a.position.x, a.position.y), new Vector2(b.position.x, b.position.y));
		Vector3 pontoMeio2 = new Vector3(IP.x, IP.y, a.position.z);

		Transform t = angles[0].gameObject.transform;

		// Measured only at the first intersection; the arcs at the second intersection reuse it.
		float angle = Vector3.Angle(l1b.position - pontoMeio, a.position - pontoMeio);
		// The turning direction is fixed for all eight arcs.
		Vector3 crossSign = -Vector3.forward;

		float angleDist1 = angleDistance;
		float angleDist2 = angleDistance2;
		// Swapping radii keeps the acute arcs at angleDistance2 and the obtuse ones at
		// angleDistance; at 120 degrees with defaults the red arcs use 0.1 and the blue 0.15.
		if(angle > 90){
			angleDist1 = angleDistance2;
			angleDist2 = angleDistance;
		}

		// acima do angulo
		t.position = pontoMeio;
		t.position += (l1b.position - pontoMeio).normalized*angleDist2;
		for(int i = 0; i <= 180; i ++){
			angles[0].SetPosition(i, t.position);
			// For 60 degrees the red arc turns 60 times and vertices 60 to 180 share its end
			// point.
			if(i < Mathf.Floor(angle)){
				t.RotateAround(pontoMeio, crossSign, 1);
			}
		}
		
		// abaixo do angulo
		t.position = pontoMeio;
		t.position += (a.position - pontoMeio).normalized*angleDist1;
		for(int i = 0; i <= 180; i ++){
			angles[1].SetPosition(i, t.position);
			// The blue arc sweeps the supplement, 120 steps when the angle is 60.
			if(i < 180 - Mathf.Floor(angle)){
				t.RotateAround(pontoMeio, crossSign, 1);
			}
		}
		// Same sweep as angles[0] but starting from the ray toward l1a, giving the vertically
		// opposite angle.
		t.position = pontoMeio;
		t.position += (l1a.position - pontoMeio).normalized*angleDist2;
		for(int i = 0; i <= 180; i ++){
			angles[2].SetPosition(i, t.position);
			if(i < Mathf.Floor(angle)){
				t.RotateAround(pontoMeio, crossSign, 1);
			}
		}
		
		// abaixo do angulo 1
		t.position = pontoMeio;
		t.position += (b.position - pontoMeio).normalized*angleDist1;
		for(int i = 0; i <= 180; i ++){
			angles[3].SetPosition(i, t.position);
			if(i < 180 - Mathf.Floor(angle)){
				t.RotateAround(pontoMeio, crossSign, 1);
			}
		}
		
		// acima do angulo 2
		t.position = pontoMeio2;
		t.position += (l2b.position - pontoMeio2).normalized*angleDist2;
		for(int i = 0; i <= 180; i ++){
			angles[4].SetPosition(i, t.position);
			if(i < Mathf.Floor(angle)){
				t.RotateAround(pontoMeio2, crossSign, 1);
			}
		}
		
		// abaixo do angulo 2
		t.position = pontoMeio2;
		t.position += (a.position - pontoMeio2).normalized*angleDist1;
		for(int i = 0; i <= 180; i ++){
			angles[5].SetPosition(i, t.position);
			if(i < 180 - Mathf.Floor(angle)){
				t.RotateAround(pontoMeio2, crossSign, 1);
			}
		}
		
		// acima do angulo 3
		t.position = pontoMeio2;
		t.position += (l2a.position - pontoMeio2).normalized*angleDist2;
		for(int i = 0; i <= 180; i ++){
			angles[6].SetPosition(i, t.position);
			if(i < Mathf.Floor(angle)){
				t.RotateAround(pontoMeio2, crossSign, 1);
			}
		}
		
		// abaixo do angulo 4
		t.position = pontoMeio2;
		t.position += (b.position - pontoMeio2).normalized*angleDist1;
		for(int i = 0; i <= 180; i ++){
			angles[7].SetPosition(i, t.position);
			if(i < 180 - Mathf.Floor(angle)){
				t.RotateAround(pontoMeio2, crossSign, 1);
			}
		}

		// T sits at the midpoint of AB, offset 0.1 sideways by turning the AB direction 90 degrees
		// about z.
		letterT.transform.position = a.position - (a.position - b.position)/2 + (Quaternion.AngleAxis(90f,Vector3.forward) * (a.position-b.position).normalized*0.1f);
		

	}

	/// <summary>
	/// Intersects the infinite lines AB and CD: t is the parameter along AB from 2D cross products
	/// and is not clamped to the segment; parallel lines give a zero denominator and infinite or
	/// NaN coordinates.
	/// </summary>
	Vector2 IntersectPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d){

		var A = a;
		var B = b;
		var C = c;
		var D = d;
		var AB = B-A;
		var CD = D-C;

		float t = Cross(C-A,CD) / Cross(AB,CD);
		
		return A+AB*t;

	}

	/// <summary>
	/// Projects q onto the line through a and b by scaling the b-to-a vector by the ratio of dot
	/// products; coincident a and b divide by zero.
	/// </summary>
	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b){
		var dir = a-b;
		return b + (Vector3.Dot(q-b,dir)/Vector3.Dot(dir,dir))*dir;
	}

    /// <summary>
    /// True when segments ab and xy properly cross, each one's endpoints lying on opposite sides of
    /// the other; collinear cases give false.
    /// </summary>
    bool Intersect(Vector2 a, Vector2 b, Vector2 x, Vector2 y){
	    return Ccw(a,x,y) != Ccw(b,x,y) && Ccw(a,b,x) != Ccw(a,b,y);
	}

	/// <summary>
	/// Strict counter-clockwise test on the sign of the 2D cross product of ab and ac.
	/// </summary>
	bool Ccw(Vector2 a, Vector2 b, Vector2 c){
		return (c.y-a.y)*(b.x-a.x) > (b.y-a.y)*(c.x-a.x);
	}

	/// <summary>
	/// The z component of the 3D cross product of two vectors in the XY plane.
	/// </summary>
	float Cross(Vector2 a, Vector2 b){
		return ((a.x * b.y) - (a.y * b.x));
	}
}
