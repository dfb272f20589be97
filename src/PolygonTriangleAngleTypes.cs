/*
 * Classifies the triangle formed by the first three vertexes of the MathPolygonDrawer each frame
 * as right, acute or obtuse. It tints the polygon's mesh to match and sends the corresponding
 * localized term to the lesson manager's text. It also rebuilds a three-submesh mesh of angle
 * markers, one per vertex. Each submesh gets the colour and texture of the rectangle, big or small
 * angle material, chosen by that vertex's angle.
 */
using UnityEngine;

public class PolygonTriangleAngleTypes : MonoBehaviour {
	MathPolygonDrawer mesh;

	GameObject polyAngles;
	Vector2[] myUvs;

	public Material bigAngle;
	public Material smallAngle;
	public Material rectangleAngle;

	PoligonosUniqueManager manager;
	// Use this for initialization
	void Start () {
		bigAngle.shader = Shader.Find (bigAngle.shader.name);
		smallAngle.shader = Shader.Find (smallAngle.shader.name);
		rectangleAngle.shader = Shader.Find (rectangleAngle.shader.name);
		mesh = GetComponent<MathPolygonDrawer> ();

		// build angles

		Mesh m = new Mesh();
		m.name = "Angles";
		// Twelve UVs, four per marker, matching the twelve vertices set each frame.
		Vector2[] uv = new Vector2[] {
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
		};
		myUvs = uv; 


		System.Type[] types = new System.Type[] {
			typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider)
		};
		polyAngles = new GameObject ("InternalAngle", types);
		polyAngles.transform.parent = transform;

		((MeshFilter)polyAngles.GetComponent ("MeshFilter")).mesh = m;
		((MeshCollider)polyAngles.GetComponent ("MeshCollider")).sharedMesh = m;
		// Submesh i uses material slot i; the three slots start as these materials, but later only
		// their colour and texture are changed.
		Material[] m_a = new Material[]{bigAngle,smallAngle,rectangleAngle};

		polyAngles.GetComponent<Renderer> ().materials = m_a;


		// The manager is read from the lesson singleton's GameObject; every frame's SetText call
		// depends on it.
		manager = UniqueLessonManager.Instance.gameObject.GetComponent<PoligonosUniqueManager> ();



	}
	/// <summary>
	/// Tolerance in degrees: an angle within 0.3 of 90 counts as right.
	/// </summary>
	float epslon = 0.3f;
	public float angleDistFromVertex = 0.2f;
	void LateUpdate () {
	
		// Vector3.Angle returns the unsigned angle in degrees, 0–180, here between the two sides
		// at vertex 0; angle1 and angle2 do the same at vertices 1 and 2.
		float angle0 = Vector3.Angle (mesh.vertexes [1].transform.position - mesh.vertexes [0].transform.position, mesh.vertexes [2].transform.position - mesh.vertexes [0].transform.position);
		float angle1 = Vector3.Angle (mesh.vertexes [0].transform.position - mesh.vertexes [1].transform.position, mesh.vertexes [2].transform.position - mesh.vertexes [1].transform.position);
		float angle2 = Vector3.Angle (mesh.vertexes [1].transform.position - mesh.vertexes [2].transform.position, mesh.vertexes [0].transform.position - mesh.vertexes [2].transform.position);
		// check triangle type
		if (Mathf.Abs(angle0 - 90.0f) < epslon || Mathf.Abs(angle1 - 90.0f) < epslon || Mathf.Abs(angle2 - 90.0f) < epslon) {
			
			// Right takes precedence: angles of 90.2, 45 and 44.8 give right since |90.2 − 90| =
			// 0.2 < 0.3; otherwise, all three strictly below 90 means acute and anything else
			// obtuse.
			mesh.GetMesh ().GetComponent<Renderer>().material.color = Color.cyan;
			manager.SetText (LanguageManager.GetMessage ("GeometriaTerms", "triangleRect", "Translation"));
		} else if (angle0 < 90.0f && angle1 < 90.0f && angle2 < 90.0f) {
			mesh.GetMesh ().GetComponent<Renderer> ().material.color = Color.green;
			manager.SetText (LanguageManager.GetMessage ("GeometriaTerms", "triangleAcu", "Translation"));
		} else {
			mesh.GetMesh ().GetComponent<Renderer> ().material.color = Color.yellow;
			manager.SetText (LanguageManager.GetMessage ("GeometriaTerms", "triangleObtu", "Translation"));
		}

		// update angles
		Mesh polyMesh = polyAngles.GetComponent<MeshFilter> ().mesh;

		// Cleared and rebuilt each frame from the current vertex positions.
		polyMesh.Clear ();

		// Marker at vertex 0: p0 and p1 lie angleDistFromVertex along the two sides, but when a
		// side is shorter than twice that, they move to its midpoint instead; with 0.2 and a side
		// of 0.3, the point sits 0.15 out.
		Vector3 c0 = mesh.vertexes [0].transform.position;
		Vector3 p0 = c0 + (mesh.vertexes [1].transform.position - c0).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [1].transform.position, c0) < angleDistFromVertex*2) {
			p0 = c0 + (mesh.vertexes [1].transform.position - c0).normalized * Vector3.Distance(mesh.vertexes [1].transform.position, c0) * 0.5f;
		}
		Vector3 p1 = c0 + (mesh.vertexes [2].transform.position - c0).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [2].transform.position, c0) < angleDistFromVertex*2) {
			p1 = c0 + (mesh.vertexes [2].transform.position - c0).normalized * Vector3.Distance(mesh.vertexes [2].transform.position, c0) * 0.5f;
		}
		// The tip lies on the bisector at angleDistFromVertex. For a right angle it becomes c0 +
		// (p0 − c0) + (p1 − c0), the fourth corner of a parallelogram, which draws the square
		// mark. Otherwise, if the altitude to the opposite side is shorter than
		// angleDistFromVertex, the tip is pulled in to that altitude so it cannot cross that side.
		Vector3 p2 = c0 + (p0 + p1 - c0 - c0).normalized * angleDistFromVertex;
		if (Mathf.Abs(angle0 - 90.0f) < epslon) {			
			p2 = c0 + (p0 + p1 - c0 - c0);
		}else if(Vector3.Distance (c0, ProjectQintoAB (c0, mesh.vertexes [2].transform.position, mesh.vertexes [1].transform.position))< angleDistFromVertex){
			p2 = c0 + (p0 + p1 - c0 - c0).normalized* Vector3.Distance (c0, ProjectQintoAB (c0, mesh.vertexes [2].transform.position, mesh.vertexes [1].transform.position));
		}


		// The markers at vertex 1 and vertex 2 repeat the same construction with their own sides
		// and opposite side.
		Vector3 c1 = mesh.vertexes [1].transform.position; // center
		Vector3 p1_ = c1 + (mesh.vertexes [2].transform.position - c1).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [2].transform.position, c1) < angleDistFromVertex*2) {
			p1_ = c1 + (mesh.vertexes [2].transform.position - c1).normalized * Vector3.Distance(mesh.vertexes [2].transform.position, c1) * 0.5f;
		}
		Vector3 p2_ = c1 + (mesh.vertexes [0].transform.position - c1).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [0].transform.position, c1) < angleDistFromVertex*2) {
			p2_ = c1 + (mesh.vertexes [0].transform.position  - c1).normalized * Vector3.Distance(mesh.vertexes [0].transform.position, c1) * 0.5f;
		}
		Vector3 p3_ = c1 + (p1_ + p2_ - c1 - c1).normalized * angleDistFromVertex;
		if (Mathf.Abs(angle1 - 90.0f) < epslon) {			
			p3_ = c1 + (p1_ + p2_ - c1 - c1);
		}else if(Vector3.Distance (c1, ProjectQintoAB (c1, mesh.vertexes [2].transform.position, mesh.vertexes [0].transform.position))< angleDistFromVertex){
			p3_ = c1 + (p1_ + p2_ - c1 - c1).normalized* Vector3.Distance (c1, ProjectQintoAB (c1, mesh.vertexes [2].transform.position, mesh.vertexes [0].transform.position));
		}



		Vector3 c2 = mesh.vertexes [2].transform.position;
		Vector3 p1__ = c2 + (mesh.vertexes [0].transform.position - c2).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [0].transform.position, c2) < angleDistFromVertex*2) {
			p1__ = c2 + (mesh.vertexes [0].transform.position - c2).normalized * Vector3.Distance (mesh.vertexes [0].transform.position, c2) * 0.5f;
		}
		Vector3 p2__ = c2 + (mesh.vertexes [1].transform.position - c2).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [1].transform.position, c2) < angleDistFromVertex*2) {
			p2__ = c2 + (mesh.vertexes [1].transform.position - c2).normalized * Vector3.Distance (mesh.vertexes [1].transform.position, c2) * 0.5f;
		}
		Vector3 p3__ = c2 + (p1__ + p2__ - c2 - c2).normalized * angleDistFromVertex;
		if (Mathf.Abs(angle2 - 90.0f) < epslon) {			
			p3__ = c2 + (p1__ + p2__ - c2 - c2);
		}else if(Vector3.Distance (c2, ProjectQintoAB (c2, mesh.vertexes [0].transform.position, mesh.vertexes [1].transform.position))< angleDistFromVertex){
			p3__ = c2 + (p1__ + p2__ - c2 - c2).normalized* Vector3.Distance (c2, ProjectQintoAB (c2, mesh.vertexes [1].transform.position, mesh.vertexes [0].transform.position));
		}


		// Four vertices per marker: 0–3, 4–7 and 8–11 each hold the vertex, its two side points
		// and the tip, and each marker's two triangles share the side points.
		Vector3[] vertices = new Vector3[12];
		vertices=new Vector3[]{c0,p0,p1,p2,c1,p1_,p2_,p3_,c2,p1__,p2__,p3__};

		polyMesh.vertices = vertices;

		int[] tri = new int[6];
	
		// angle 0
		tri=new int[]{0,1,2,1,3,2};
		int[] tri2 = new int[6];
		// angle 1
		tri2=new int[]{4,5,6,5,7,6};
		int[] tri3 = new int[6];
		// angle 2
		tri3=new int[]{8,9,10,9,11,10};

		// Three submeshes, one per marker, so each marker can take its own material slot.
		polyMesh.subMeshCount = 3;
		polyMesh.SetTriangles (tri, 0);
		polyMesh.SetTriangles (tri2, 1);
		polyMesh.SetTriangles (tri3, 2);


		// Slot i follows angle i: it takes rectangleAngle's look for a right angle, bigAngle's
		// above 90 and smallAngle's otherwise; a 90.2° angle counts as right, not big, because the
		// tolerance test comes first.
		if (Mathf.Abs(angle0 - 90.0f) < epslon) {
			polyAngles.GetComponent<Renderer> ().materials[0].color = rectangleAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[0].mainTexture = rectangleAngle.mainTexture;
		} else if (angle0 > 90) {
			polyAngles.GetComponent<Renderer> ().materials[0].color = bigAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[0].mainTexture = bigAngle.mainTexture;
		}else{
			polyAngles.GetComponent<Renderer> ().materials[0].color = smallAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[0].mainTexture = smallAngle.mainTexture;
		}
		if (Mathf.Abs(angle1 - 90.0f) < epslon) {
			polyAngles.GetComponent<Renderer> ().materials[1].color =rectangleAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[1].mainTexture = rectangleAngle.mainTexture;
		} else if (angle1 > 90) {
			polyAngles.GetComponent<Renderer> ().materials[1].color = bigAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[1].mainTexture = bigAngle.mainTexture;
		}else{
			polyAngles.GetComponent<Renderer> ().materials[1].color = smallAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[1].mainTexture = smallAngle.mainTexture;
		}
		if (Mathf.Abs(angle2 - 90.0f) < epslon) {
			polyAngles.GetComponent<Renderer> ().materials[2].color =rectangleAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[2].mainTexture = rectangleAngle.mainTexture;
		} else if (angle2 > 90) {
			polyAngles.GetComponent<Renderer> ().materials[2].color = bigAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[2].mainTexture = bigAngle.mainTexture;
		}else{
			polyAngles.GetComponent<Renderer> ().materials[2].color = smallAngle.color;
			polyAngles.GetComponent<Renderer> ().materials[2].mainTexture = smallAngle.mainTexture;
		}

		// Set after the vertices; the twelve UVs must match the twelve vertices.
		polyMesh.uv = myUvs;





	}

	// Proyect a cpoint q over a line 
	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b){
		// Foot of the perpendicular from q to the line through a and b; callers use its distance
		// from a vertex as that vertex's altitude to the opposite side.
		Vector3 AB = (a - b);

		Vector3 v=Vector3.Dot(q-b,AB)/Vector3.Dot(AB,AB)*AB+b;
		return v;
	}
}
