/*
 * Draws a regular polygon's teaching overlay on top of a MathPolygonDrawer. Start rearranges the
 * vertexes evenly around a child named Center, then creates four line renderers, a two-submesh
 * angle mesh and two 361-point circles. Each LateUpdate recomputes all of these from the current
 * vertex positions: an extension line and exterior-angle marker at vertex 2, an interior-angle
 * marker at vertex 1, a diagonal from vertex 0, and the inscribed and circumscribed circles. When
 * the a, r and l labels are assigned, it also draws the apothem and radius lines and places their
 * labels. The Toggle methods only flip flags that LateUpdate reads on the following frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolygonRegular : MonoBehaviour {
	/// <summary>
	/// Source of the vertex transforms; every position drawn here is read from mesh.vertexes each
	/// frame.
	/// </summary>
	MathPolygonDrawer mesh;
	public float lineWidth = 0.01f;
	public float lineLength = 0.4f;
	public float angleDistFromVertex = 0.2f;
	/// <summary>
	/// Index 0 is the side extension for the exterior angle, 1 the diagonal, 2 the apothem and 3
	/// the radius; a hidden line is collapsed onto a vertex rather than disabled.
	/// </summary>
	List<LineRenderer> lines;
	public Material lineMaterial;
	public Material diagonalMaterial;
	/// <summary>
	/// Child named Center, used as the pivot both for placing vertexes and for sampling both
	/// circles.
	/// </summary>
	GameObject center;

	public Material internalAngleMaterial;
	public Material externalAngleMaterial;
	GameObject polyAngles;
	/// <summary>
	/// Eight UVs, one per angle-mesh vertex, reapplied every frame because Clear drops them.
	/// </summary>
	Vector2[] myUvs;
	/// <summary>
	/// Visibility flags flipped by the Toggle methods and read in LateUpdate.
	/// </summary>
	bool showDiag = true;
	bool showCircExt = true;
	bool showCircInt = true;
	bool showAngleExt = true;
	bool showAngleInt = true;

	/// <summary>
	/// Inscribed circle; its own transform also serves as a scratch point while its positions are
	/// sampled.
	/// </summary>
	LineRenderer circle;
	public Material circleMaterial;
	public Material circleMaterialExternal;
	/// <summary>
	/// Circumscribed circle, sampled the same way; its transform is also reused to place R.
	/// </summary>
	LineRenderer outCircle;
	public GameObject a;
	public GameObject r;
	public GameObject l;
	/// <summary>
	/// Offset in world units that pushes each label away from the point it marks.
	/// </summary>
	float letterDist = 0.05f;

	// Use this for initialization
	void Start () {
		// Each material's shader is replaced by the shader found under that same name.
		lineMaterial.shader = Shader.Find (lineMaterial.shader.name);
		diagonalMaterial.shader = Shader.Find (diagonalMaterial.shader.name);
		internalAngleMaterial.shader = Shader.Find (internalAngleMaterial.shader.name);
		externalAngleMaterial.shader = Shader.Find (externalAngleMaterial.shader.name);
		circleMaterial.shader = Shader.Find (circleMaterial.shader.name);
		circleMaterialExternal.shader = Shader.Find (circleMaterialExternal.shader.name);
		mesh = GetComponent<MathPolygonDrawer> ();
		// When several children are named Center, the last one visited wins.
		foreach (Transform t in gameObject.GetComponentsInChildren<Transform>()) {
			if (t.gameObject.name == "Center") {
				center = t.gameObject;
			}
		}
		// Vertex 0 stays put; vertex i is copied onto it and turned clockwise about the center by
		// i·360/n degrees, so with n = 6 vertex 2 lands 120° clockwise of vertex 0.
		for (int i = 1; i < mesh.vertexes.Length; i++) {
			mesh.vertexes [i].transform.position = mesh.vertexes [0].transform.position;
			mesh.vertexes [i].transform.RotateAround (center.transform.position, Vector3.forward, -i * 360.0f / mesh.vertexes.Length);
		}


		lines = new List<LineRenderer> ();

		for (int i = 0; i < 4; i++) {
			GameObject myLine = new GameObject ("Line" + (i + 1));
			myLine.transform.parent = transform;
			LineRenderer lr = myLine.AddComponent<LineRenderer> ();
			lr.SetWidth (lineWidth, lineWidth);
			lr.SetVertexCount (2);
			lr.material = lineMaterial;
			lines.Add (lr);
			if (i != 0) {
				lr.material = diagonalMaterial;
			} 
			lr.SetPosition (0, mesh.vertexes[0].transform.position);
			lr.SetPosition (1, mesh.vertexes [0].transform.position);

		}
		lines [2].material.color = Color.blue;
		lines [3].material.color = Color.green;

		// build angles

		Mesh m = new Mesh();
		m.name = "Angles";
		// Two quads of four vertices: UVs 0–3 belong to the interior-angle marker and 4–7 to the
		// exterior one.
		Vector2[] uv = new Vector2[] {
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
		polyAngles = new GameObject ("Angles", types);
		polyAngles.transform.parent = transform;

		((MeshFilter)polyAngles.GetComponent ("MeshFilter")).mesh = m;
		((MeshCollider)polyAngles.GetComponent ("MeshCollider")).sharedMesh = m;


		// Material order matches submesh indices: submesh 0 is the interior angle and 1 the
		// exterior angle.
		Material[] m_a = new Material[]{internalAngleMaterial,externalAngleMaterial};

		polyAngles.GetComponent<Renderer> ().materials = m_a;




		// Build central circle

		GameObject myCircle = new GameObject ("circle");
		myCircle.transform.parent = transform;
		circle = myCircle.AddComponent<LineRenderer> ();
		circle.SetWidth (lineWidth, lineWidth);
		// 361 points cover 0 through 360 degrees, so the last point repeats the first and closes
		// the loop.
		circle.SetVertexCount (361);
		circle.material = circleMaterial;
		for (int i = 0; i <= 360; i++) {
			circle.SetPosition (i, circle.gameObject.transform.position);
		}

		// build circle for external angle
		GameObject outerCircle = new GameObject ("circle");
		outerCircle.transform.parent = transform;
		outCircle = outerCircle.AddComponent<LineRenderer> ();
		outCircle.SetWidth (lineWidth, lineWidth);
		outCircle.SetVertexCount (361);
		outCircle.material = circleMaterialExternal;
		for (int i = 0; i <= 360; i++) {
			outCircle.SetPosition (i, circle.gameObject.transform.position);
		}



	}

	// Update is called once per frame
	void LateUpdate () {
		// Update external angle line
		lines[0].SetPosition (0, mesh.vertexes[2].transform.position+Vector3.forward*0.002f);
		// Continues side vertex1→vertex2 past vertex 2 by lineLength, giving the ray that forms
		// the exterior angle with the next side; drawn points are shifted 0.002 along +z, off the
		// polygon's plane.
		Vector3 lastPos = mesh.vertexes[2].transform.position + (mesh.vertexes [2].transform.position - mesh.vertexes [1].transform.position).normalized*lineLength;
		lines [0].SetPosition (1, lastPos+Vector3.forward*0.002f);

		// Update diagonals
		if (mesh.vertexes.Length > 3) {
			lines [1].SetPosition (0, mesh.vertexes [0].transform.position+Vector3.forward*0.002f);
			lines [1].SetPosition (1, mesh.vertexes [((int)(mesh.vertexes.Length * 0.5f))].transform.position+Vector3.forward*0.002f);
		} else {
			lines [1].SetPosition (0, mesh.vertexes [0].transform.position);
			lines [1].SetPosition (1, mesh.vertexes [0].transform.position);
		}

		// Update Angle mesh
		// Internal angle
		Mesh polyMesh = polyAngles.GetComponent<MeshFilter> ().mesh;

		// The mesh is rebuilt from scratch each frame, so a submesh whose flag is off keeps no
		// triangles and its marker disappears.
		polyMesh.Clear ();


		// Interior-angle marker at vertex 1: p1 and p2 sit angleDistFromVertex along each adjacent
		// side, or on the neighbouring vertex if that side is shorter.
		Vector3 c1 = mesh.vertexes [1].transform.position; // center
		Vector3 p1 = c1 + (mesh.vertexes [2].transform.position - c1).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [2].transform.position, c1) < angleDistFromVertex) {
			p1 = mesh.vertexes [2].transform.position;
		}
		Vector3 p2 = c1 + (mesh.vertexes [0].transform.position - c1).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [0].transform.position, c1) < angleDistFromVertex) {
			p2 = mesh.vertexes [0].transform.position;
		}
		// p1 + p2 − 2·c1 adds the two side offsets, so its direction bisects the angle; p3 is the
		// marker's tip on that bisector at the same distance.
		Vector3 p3 = c1 + (p1 + p2 - c1 - c1).normalized * angleDistFromVertex; // intermediate point



		// Exterior-angle marker at vertex 2, between the extended side and the side to vertex 3,
		// which wraps to vertex 0 for a triangle; p1_ lies on the extension and is not clamped.
		Vector3 c2 = mesh.vertexes [2].transform.position;
		Vector3 p1_ = c2 + (c2 - mesh.vertexes [1].transform.position).normalized * angleDistFromVertex;
		Vector3 p2_ = c2 + (mesh.vertexes [3%mesh.vertexes.Length].transform.position - c2).normalized * angleDistFromVertex;
		if (Vector3.Distance (mesh.vertexes [3%mesh.vertexes.Length].transform.position, c2) < angleDistFromVertex) {
			p2_ = mesh.vertexes [3%mesh.vertexes.Length].transform.position;
		}
		Vector3 p3_ = c2 + (p1_ + p2_ - c2 - c2).normalized * angleDistFromVertex;

		Vector3[] vertices = new Vector3[8];
		vertices=new Vector3[]{c1,p1,p2,p3,c2,p1_,p2_,p3_};
		polyMesh.vertices = vertices;

		// Each marker is the quad vertex, p1, tip, p2 split along p1–p2 into two triangles.
		int[] tri = new int[6];
		// internal angle
		tri=new int[]{0,1,2,1,3,2};
		int[] tri2 = new int[6];
		// external angle
		tri2=new int[]{4,5,6,5,7,6};

		polyMesh.subMeshCount = 2;
		if (showAngleInt) {
			polyMesh.SetTriangles (tri, 0);
		} 
		if (showAngleExt) {
			polyMesh.SetTriangles (tri2, 1);
		} 
		// Assigned after the vertices, since Unity requires the uv array length to match the
		// vertex count.
		polyMesh.uv = myUvs;


		// update circle around angle
		int n = 360;

		// This local center is the foot of the perpendicular from the polygon center to side
		// vertex0–vertex1, the apothem's end, while this.center still names the GameObject.
		Vector3 center = ProjectQintoAB (this.center.transform.position, mesh.vertexes [0].transform.position, mesh.vertexes [1].transform.position);
		// Point i is that foot rotated i degrees about the polygon center, tracing the inscribed
		// circle whose radius is the apothem; when hidden, all 361 points go to the origin.
		for(int i=0; i<=n;i++){
			if (showCircInt) {
				circle.gameObject.transform.position = center;
				circle.gameObject.transform.RotateAround (this.center.transform.position, Vector3.forward, i);

				circle.SetPosition (i, circle.gameObject.transform.position+Vector3.forward*0.002f);
			} else {
				circle.SetPosition (i, Vector3.zero);
			}

		}
		for(int i=0; i<=n;i++){
			if (showCircExt) {
				// Starting from vertex 0 instead traces the circumscribed circle.
				outCircle.gameObject.transform.position = mesh.vertexes [0].transform.position;
				outCircle.gameObject.transform.RotateAround (this.center.transform.position, Vector3.forward, i);

				outCircle.SetPosition (i, outCircle.gameObject.transform.position+Vector3.forward*0.002f);
			} else {
				outCircle.SetPosition (i, Vector3.zero);
			}

		}

		// These overrides come after the positions set above, so they take effect for the current
		// frame.
		if (!showDiag) {
			lines [1].SetPosition (0, mesh.vertexes [0].transform.position);
			lines [1].SetPosition (1, mesh.vertexes [0].transform.position);
		}
		if (!showAngleExt) {
			lines [0].SetPosition (0, mesh.vertexes [0].transform.position);
			lines [0].SetPosition (1, mesh.vertexes [0].transform.position);
		}

		// The apothem and radius lines and their labels are drawn only when all three labels are
		// assigned.
		if (a != null && r != null && l != null) {
			// update angle A
			a.transform.position=center+(this.center.transform.position-center)*0.2f
				+(mesh.vertexes [0].transform.position-mesh.vertexes [1].transform.position).normalized*letterDist;

			// update R
			outCircle.gameObject.transform.position = mesh.vertexes [0].transform.position;
			outCircle.gameObject.transform.RotateAround (this.center.transform.position, Vector3.forward, 103f);

			r.transform.position = outCircle.gameObject.transform.position
				+(this.center.transform.position-outCircle.gameObject.transform.position)*0.4f;
			// Subtracting the normalized r − a direction pulls R toward the A label by twice
			// letterDist.
			r.transform.position -= (r.transform.position - a.transform.position).normalized * letterDist * 2;

			// update L

			l.transform.position = (mesh.vertexes[mesh.vertexes.Length-1].transform.position + mesh.vertexes[mesh.vertexes.Length-2].transform.position)*0.5f;
			// L marks the side between the last two vertexes: starting at their midpoint, it is
			// pushed letterDist outward, away from the center.
			l.transform.position += (l.transform.position - this.center.transform.position).normalized * letterDist;



			// update lines
			lines[2].SetPosition (0, this.center.transform.position+Vector3.forward*0.002f);					
			lines[2].SetPosition (1, center+Vector3.forward*0.002f);

			lines[3].SetPosition (0, this.center.transform.position+Vector3.forward*0.002f);
			lines[3].SetPosition (1, outCircle.gameObject.transform.position+Vector3.forward*0.002f);
		} else {
			// remove geometry lines
			lines [2].SetPosition (0, mesh.vertexes [0].transform.position);
			// Without labels, both geometry lines collapse onto vertex 0.
			lines [2].SetPosition (1, mesh.vertexes [0].transform.position);

			lines [3].SetPosition (0, mesh.vertexes [0].transform.position);
			lines [3].SetPosition (1, mesh.vertexes [0].transform.position);
		}


	}

	// Proyect a cpoint q over a line 
	Vector3 ProjectQintoAB(Vector3 q, Vector3 a, Vector3 b){
		// Orthogonal projection of q onto the infinite line through a and b: b + ((q−b)·AB /
		// AB·AB)·AB. With q = (1,1,0), a = (2,0,0) and b = (0,0,0), AB = (2,0,0), the ratio is 2/4
		// = 0.5 and the result is (1,0,0). a and b must differ, or the division is by zero.
		Vector3 AB = (a - b);

		Vector3 v=Vector3.Dot(q-b,AB)/Vector3.Dot(AB,AB)*AB+b;
		return v;
	}
	/// <summary>
	/// Each toggle only flips its flag; LateUpdate applies the change on the next frame.
	/// </summary>
	public void ToggleDiagonal(){
		showDiag = !showDiag;
	}
	public void ToggleCircExt(){
		showCircExt = !showCircExt;
	}
	public void ToggleCircInt(){
		showCircInt = !showCircInt;
	}
	public void ToggleAngleExt(){
		showAngleExt = !showAngleExt;
	}
	public void ToggleAngleInt(){
		showAngleInt = !showAngleInt;
	}
}
