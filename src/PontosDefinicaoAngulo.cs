/*
 * Draws the angle AOB between three movable points in the XY plane and labels it. Start builds six
 * child LineRenderers once, and LateUpdate rebuilds their points every frame from o, a and b. The
 * angle renderer's transform serves as a cursor: it is placed on a ray and turned around o one
 * degree at a time to lay out arc points. Angles within angleSensibility of 90 get a square
 * right-angle marker instead of an arc, while the reflex complement arc, letters, tick marks and
 * degree text update in either case.
 */
using UnityEngine;
using UnityEngine.UI;

public class PontosDefinicaoAngulo : MonoBehaviour {

	LineRenderer angle1;
	LineRenderer angle2;
	LineRenderer angleR1;
	LineRenderer angleR2;
	LineRenderer arrow1;
	LineRenderer arrow2;

	public float angleDistance = 0.1f;
	public float angleComplementDistance = 0.14f;
	public float letterDist = 1.475f;
	/// <summary>
	/// Tolerance in degrees around 90 within which the angle is drawn as a right-angle square
	/// rather than an arc.
	/// </summary>
	float angleSensibility = 1;

	public float lineWidth = 0.01f;

	public Material lineMaterial;
	public Material arrowMaterial;

	public Transform o;
	public Transform a;
    public Transform b;

    public GameObject LetterA;
    public GameObject LetterB;
    public GameObject LetterO;

	public Text angleText;
	public Text angleTextBottom;
	
	void Start(){
		lineMaterial.shader = Shader.Find(lineMaterial.shader.name);
		arrowMaterial.shader = Shader.Find(arrowMaterial.shader.name);

		// Para o angulo AOB
		GameObject go = new GameObject("angle1");
		go.transform.parent = transform;
		angle1 = go.AddComponent<LineRenderer>();
		angle1.SetWidth(lineWidth, lineWidth);
		// One vertex per whole degree plus the start point, enough for any sweep from 0 to 360.
		angle1.SetVertexCount(360+1);
		angle1.material = lineMaterial;
		// Reading material gives this renderer its own copy, so each color set here stays separate
		// from the others.
		angle1.material.color = Color.blue;

		// para angulo adjacente a AOB
		go = new GameObject("angle2");
		go.transform.parent = transform;
		angle2 = go.AddComponent<LineRenderer>();
		angle2.SetWidth(lineWidth, lineWidth);
		angle2.SetVertexCount(360+1);
		angle2.material = lineMaterial;
		angle2.material.color = Color.red;

		// para o left close
		go = new GameObject("angleR1");
		go.transform.parent = transform;
		angleR1 = go.AddComponent<LineRenderer>();
		angleR1.SetWidth(lineWidth, lineWidth);
		angleR1.SetVertexCount(2);
		angleR1.material = lineMaterial;
		angleR1.material.color = Color.cyan;

		// para o right close
		go = new GameObject("angleR2");
		go.transform.parent = transform;
		angleR2 = go.AddComponent<LineRenderer>();
		angleR2.SetWidth(lineWidth, lineWidth);
		angleR2.SetVertexCount(2);
		angleR2.material = lineMaterial;
		angleR2.material.color = Color.cyan;

		// para a seta 1
		go = new GameObject("arrow1");
		go.transform.parent = transform;
		arrow1 = go.AddComponent<LineRenderer>();
		arrow1.SetWidth(lineWidth*5f, lineWidth*5f);
		arrow1.SetVertexCount(2);
		arrow1.material = arrowMaterial;
		arrow1.material.color = new Color(0.0035f, 0.301f, 0);

		// para a seta 2
		go = new GameObject("arrow2");
		go.transform.parent = transform;
		arrow2 = go.AddComponent<LineRenderer>();
		arrow2.SetWidth(lineWidth*5f, lineWidth*5f);
		arrow2.SetVertexCount(2);
		arrow2.material = arrowMaterial;
		arrow2.material.color = new Color(0.0035f, 0.301f, 0);

		// Collapse both arcs onto the origin until the first LateUpdate fills them.
		for(int i = 0; i <= 360; i ++){
			angle1.SetPosition(i, Vector3.zero);
			angle2.SetPosition(i, Vector3.zero);
		}
	}
	void LateUpdate(){

		Transform t = angle1.gameObject.transform;
		t.position = o.position;
		t.position += (a.position - t.position).normalized*angleDistance;

		float angle = Vector3.Angle(a.position-o.position, b.position-o.position);
		// The sign of the z component of the cross product of OA and OB picks the turning
		// direction, so the arc turns from OA toward OB on either side.
		Vector3 crossSign = Vector3.forward;
		if(Vector3.Cross(a.position-o.position, b.position-o.position).z < 0){
			crossSign = -Vector3.forward;
		}

		if(Mathf.Abs(angle - 90) > angleSensibility){
			for(int i = 0; i <= 360; i ++){
				angle1.SetPosition(i, t.position);
				// Only the first floor(angle) iterations rotate, so for 45.7 degrees vertices 0 to
				// 45 trace the arc and vertices 46 to 360 repeat its end point.
				if(i < Mathf.Floor(angle)){
					t.RotateAround(o.position, crossSign, 1);
				}
			}
			// Hide the right-angle marker by collapsing its segments to the origin.
			angleR1.SetPosition(0, Vector3.zero);
			angleR1.SetPosition(1, Vector3.zero);
			angleR2.SetPosition(0, Vector3.zero);
			angleR2.SetPosition(1, Vector3.zero);
			arrow1.SetPosition(0, Vector3.zero);
			arrow1.SetPosition(1, Vector3.zero);
			arrow2.SetPosition(0, Vector3.zero);
			arrow2.SetPosition(1, Vector3.zero);
		}else{
			Vector3 p = t.position;
			t.position = o.position;
			t.position += (b.position - t.position).normalized*angleDistance;
			// m adds the offset along OB to p, giving the fourth corner of the small square with
			// corners o, p and the point on OB.
			Vector3 m = o.position + (t.position - o.position) + (p - o.position);

			angleR1.SetPosition(0, p);
			angleR1.SetPosition(1, m);
			angleR2.SetPosition(0, m);
			angleR2.SetPosition(1, t.position);

			arrow1.SetPosition(0, o.position - (a.position - o.position).normalized * 0.01f);
			arrow1.SetPosition(1, a.position);
			arrow2.SetPosition(0, o.position - (b.position - o.position).normalized * 0.01f);
			arrow2.SetPosition(1, b.position);

			// Putting every arc vertex on m hides the arc while the square is shown.
			for(int i = 0; i <= 360; i ++){
				angle1.SetPosition(i, m);
			}
		}

		// The complement arc restarts on the ray toward b at its own radius.
		t.position = o.position;
		t.position += (b.position - t.position).normalized*angleComplementDistance;

		for(int i = 0; i <= 360; i ++){
			angle2.SetPosition(i, t.position);
			// Turning 360 minus floor(angle) steps the same way runs from b back round to a, e.g.
			// 315 steps for 45 degrees.
			if(i < 360 - Mathf.Floor(angle)){
				t.RotateAround(o.position, crossSign, 1);
			}
		}
		
		// Letters A and B sit outside their points along the rays, 3.5 times letterDist beyond
		// them.
		LetterA.transform.position = a.position + ((a.position - o.position).normalized*letterDist*3.5f);
		LetterB.transform.position = b.position + ((b.position - o.position).normalized*letterDist*3.5f);

		Vector3 middle = (b.position + a.position)*0.5f;
		// O is pushed away from the midpoint of a and b so its label falls outside the angle.
		LetterO.transform.position = o.position + (o.position - middle).normalized*letterDist;

		// Each tick is a segment 0.12 long centred on its point along the ray direction.
		arrow1.SetPosition(0, a.position - (a.position - o.position).normalized * 0.06f);
		arrow1.SetPosition(1, a.position + (a.position - o.position).normalized * 0.06f);
		arrow2.SetPosition(0, b.position - (b.position - o.position).normalized * 0.06f);
		arrow2.SetPosition(1, b.position + (b.position - o.position).normalized * 0.06f);

		angleText.text = Mathf.FloorToInt(angle) + "º";
		angleTextBottom.text = Mathf.FloorToInt(angle) + "º";

		// crossSign.z is exactly 1 or -1, so exactly one of the two labels is visible.
		angleText.gameObject.SetActive(crossSign.z < 0);
		angleTextBottom.gameObject.SetActive(crossSign.z > 0);


	}
}
