/*
 * Draws the angle at this object's position, between the directions to B and C, as a LineRenderer
 * arc of the given radius. When squareAtAngle is set and the angle truncates to 90 degrees, it
 * draws a small square instead. Start creates a hidden child dummy and a TrianglePoints with this
 * position as corner A. LateUpdate then reapplies width, colors and material and rebuilds the
 * points each frame. The dummy is rotated around A to sample the arc, and an optional textAnchor
 * is placed on the arc's middle or along the bisector.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AngleArcDrawing : MonoBehaviour {
	protected UnityEngine.LineRenderer lineDraw;
	protected TrianglePoints triangle;

	protected Transform A;
	public Transform B, C;
	
	public float radius = 0.45f;
	public float lineSize = 0.05f;
	[Header("Line Properties")]
	public Material lineMaterial;
	public float pannerSpeed = 0.02f;
	public float tilingFactor = 40f;
	[Space(22)]
	public Color initialColor = Color.white;
	public Color endColor = Color.white;
	public bool stretch = true;
	
	/// <summary>
	/// Arc mode only: the text anchor is deactivated when the angle is at or below this many
	/// degrees.
	/// </summary>
	public float hideAtDegree = 10f;
	
	protected float sphereSize = 0.007f;
	
	[Space(20)]
	public bool squareAtAngle;
	public bool animate;
	
	protected float counter;
	
	[Header("Text Anchor")]
	public GameObject textAnchor;
	
	/// <summary>
	/// Hidden child that CreatePoints moves around corner A to produce each arc vertex; it is
	/// created only in Start.
	/// </summary>
	private GameObject myDummy;
	
	protected Material appliedMaterial;
	
	[ContextMenu("Reload")]
	void Reload(){
		PrepareMaterial();
		TreatMaterial();
		TreatTriangle();
	}
	
	void Start () {
		if(B != null && C != null){
			myDummy = new GameObject("RotationDummy");
			myDummy.transform.parent = transform;
			myDummy.hideFlags = HideFlags.HideInHierarchy;
			triangle = new TrianglePoints();
			GetLR();
			// Clears any old line; points appear from the first LateUpdate.
			lineDraw.SetVertexCount(0);
			if(lineDraw.enabled){
				PrepareMaterial();
				TreatMaterial();
				TreatTriangle();
			}
		}else{
			Debug.Log("One of the required points ( B or C ) is missing");
		}
	}
	
	void LateUpdate () {
		if(B != null && C != null){
			if(lineDraw != null){
				if(lineDraw.enabled){
					TreatSize();
					TreatColor();
					TreatMaterial();
					UpdatePoints();
				}else{
					Debug.Log("LineRenderer Disabled");
				}
			}else{
				Debug.Log("LineRenderer missing");
				GetLR();
			}
		}else{
			Debug.Log("One of the required points ( B or C) is missing");
		}
	}
	
	public void TreatTriangle(){
		triangle.SetPoints(transform.position, B.position, C.position);
		triangle.CalculateDistances();
	}
	
	private void CreatePoints(){
		if(squareAtAngle){
			// The int cast truncates, so only angles from 90 up to just under 91 degrees take the
			// square branch: 90.4 gives 90 and draws the square, while 89.9 gives 89 and draws an
			// arc.
			if((int)triangle.AngleA() > 90 || (int)triangle.AngleA() < 90){
				// One vertex per whole degree plus the two ends. For 45.7 degrees, lastIndex is 47
				// and there are 48 vertices: index 0 on the C side, indices 1 to 46 each rotated
				// one more degree, and index 47 set exactly on the B side.
				int lastIndex = (int)triangle.AngleA()+2;
				lineDraw.SetVertexCount(lastIndex+1);
				myDummy.transform.position = triangle.A + (triangle.C - triangle.A).normalized * radius;
				
				// Normal of the plane through A, B and C; rotating the C-side point about it by
				// positive degrees moves it toward B.
				Vector3 middleAxis = Vector3.Cross((triangle.C - triangle.A).normalized, (triangle.B - triangle.A).normalized);
				lineDraw.SetPosition(0, myDummy.transform.position);
				for(int i=1; i<lastIndex; i++){
					myDummy.transform.RotateAround(triangle.A, middleAxis, 1);
					lineDraw.SetPosition(i, myDummy.transform.position);
					// Middle vertex, e.g. index 23 of 47; in this branch the position is
					// overwritten below by the bisector placement.
					if(i == lastIndex/2 && textAnchor != null){
						textAnchor.transform.position = myDummy.transform.position;
					}
				}
				lineDraw.SetPosition(lastIndex, triangle.A + (triangle.B - triangle.A).normalized * radius);
				if(textAnchor != null){
					Vector3 p1 = triangle.A + (triangle.B - triangle.A).normalized * radius;
					Vector3 p2 = triangle.A + (triangle.C - triangle.A).normalized * radius;
					// Scales the summed side offsets from the corner, so the anchor sits past the
					// arc along the bisector.
					textAnchor.transform.position = triangle.A + (p1 + p2 - triangle.A * 2f) * 1.3f;		
				}
			}else{
				int squarePoints = 5;
				Vector3 p1 = triangle.A + (triangle.B - triangle.A).normalized * radius;
				Vector3 p2 = triangle.A + (triangle.C - triangle.A).normalized * radius;
				// Five vertices trace the outline A, p1, far corner, p2 and back to A.
				lineDraw.SetVertexCount(squarePoints);
				lineDraw.SetPosition(0, triangle.A);
				lineDraw.SetPosition(1, p1);
				// p1+p2 minus the corner gives the square's far corner.
				lineDraw.SetPosition(2, p1+p2-triangle.A);
				lineDraw.SetPosition(3, p2);
				lineDraw.SetPosition(4, triangle.A);

				if(textAnchor != null){
					// With radius 0.45 and a right angle the diagonal is about 0.64, so the anchor
					// lands about 0.83 from A.
					textAnchor.transform.position = triangle.A + (p1 + p2 - triangle.A * 2f) * 1.3f;	
				}
			}
		}else{
			int lastIndex = (int)triangle.AngleA()+2;
			lineDraw.SetVertexCount(lastIndex+1);
			myDummy.transform.position = triangle.A + (triangle.C - triangle.A).normalized * radius;
			
			Vector3 middleAxis = Vector3.Cross((triangle.C - triangle.A).normalized, (triangle.B - triangle.A).normalized);
			lineDraw.SetPosition(0, myDummy.transform.position);
			for(int i=1; i<lastIndex; i++){
				myDummy.transform.RotateAround(triangle.A, middleAxis, 1);
				lineDraw.SetPosition(i, myDummy.transform.position);
				if(i == lastIndex/2 && textAnchor != null){
					textAnchor.transform.position = myDummy.transform.position;
					// Only the arc branch toggles visibility; the square branches leave the
					// anchor's active state as it was.
					if(triangle.AngleA() > hideAtDegree){
						textAnchor.SetActive(true);
					}else{
						textAnchor.SetActive(false);
					}
				}
			}
			lineDraw.SetPosition(lastIndex, triangle.A + (triangle.B - triangle.A).normalized * radius);
		}
	}
	
	/// <summary>
	/// The triangle is refreshed first, so CreatePoints reads this frame's positions.
	/// </summary>
	protected void UpdatePoints(){
		TreatTriangle();
		CreatePoints();
	}

	protected void TreatSize(){
		lineDraw.SetWidth(lineSize, lineSize);
	}
	
	protected void TreatColor(){
		lineDraw.SetColors(initialColor, endColor);
	}
	
	protected void GetLR(){
		// Reuses an existing LineRenderer or adds one, so the component need not be set up by
		// hand.
		if(!GetComponent<UnityEngine.LineRenderer>()){
			lineDraw = gameObject.AddComponent<UnityEngine.LineRenderer>();
			return;
		}
		lineDraw = gameObject.GetComponent<UnityEngine.LineRenderer>();
	}
	
	protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2){
		return new Vector3((p1.x+p2.x)/2, (p1.y+p2.y)/2, (p1.z+p2.z)/2);
	}
	
	protected Material CopyMaterial(Material original){
		Material res = new Material(original);
		return res; 
	}

	/// <summary>
	/// Works on a copy so offset and tiling changes don't alter the lineMaterial asset itself;
	/// without one it falls back to the Particles/Additive shader with the start and end colors.
	/// </summary>
	protected void PrepareMaterial(){
		if(lineMaterial != null){
			appliedMaterial = CopyMaterial(lineMaterial);
		}else{
			lineDraw.material = new Material(Shader.Find("Particles/Additive"));
			lineDraw.SetColors(initialColor, endColor);
		}
	}
	
	protected void TreatMaterial(){
		if(lineMaterial != null){
			if(appliedMaterial == null){
				appliedMaterial = CopyMaterial(lineMaterial);
			}
			// Tiling repeats per B–C distance: 0.5 units at tilingFactor 40 gives 20 repeats. In
			// LateUpdate this runs before UpdatePoints, so it uses the triangle from the previous
			// update.
			if(appliedMaterial.mainTexture != null && !stretch){
				appliedMaterial.mainTextureScale = new Vector2((Vector3.Distance(triangle.B, triangle.C)*tilingFactor), 1);
			}
			if(animate){
				appliedMaterial.mainTextureOffset = new Vector2(counter, 0);
				counter -= pannerSpeed;
				// C# % keeps the sign, so -1.01 wraps to -0.01 and the offset stays inside (-1,
				// 1).
				if(counter >= 1 || counter <= -1){
					counter = counter%1;
				}
			}
			lineDraw.material = appliedMaterial;
		}
	}

	/// <summary>
	/// Cyan edges and corner spheres are always drawn; when selected, the edges are redrawn red and
	/// each corner gets its own sphere color.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.color = new Color(0.3f,0.85f,0.85f);
		Gizmos.DrawLine(transform.position, B.position);
		Gizmos.DrawLine(B.position, C.position);
		Gizmos.DrawLine(transform.position, C.position);
		
		Gizmos.DrawWireSphere(transform.position, sphereSize);
		Gizmos.DrawWireSphere(B.position, sphereSize);
		Gizmos.DrawWireSphere(C.position, sphereSize);
	}
	
	void OnDrawGizmosSelected(){
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position, B.position);
		Gizmos.DrawLine(B.position, C.position);
		Gizmos.DrawLine(transform.position, C.position);

		Gizmos.color = new Color(0.3f,0.85f,0.85f);
		Gizmos.DrawWireSphere(transform.position, sphereSize);
		Gizmos.color = new Color(0.85f,0.3f,0.85f);
		Gizmos.DrawWireSphere(B.position, sphereSize);
		Gizmos.color = new Color(0.85f,0.85f,0.3f);
		Gizmos.DrawWireSphere(C.position, sphereSize);
	}
}
