/*
 * Draws a LineRenderer curve from this object's position through samples of Bezier.Calculate on
 * this position, B and C, rebuilt every frame. Start finds or adds the LineRenderer and prepares a
 * material copy. Update then reapplies width, colors and material before recomputing the triangle
 * and points. Gizmos and debugLine show the control triangle in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DrawArcLine : MonoBehaviour {
	protected UnityEngine.LineRenderer lineDraw;
	protected TrianglePoints triangle;
	
	public Transform B, C;
	
	public bool drawGizmo = true;
	
	/// <summary>
	/// Number of curve segments; 20 gives 21 vertices, with t stepping by 0.05.
	/// </summary>
	protected int pointCount = 20;

	public float tilingFactor = 40f;
	public float lineSize = 0.05f;
	[Header("Line Properties")]
	public Material lineMaterial;
	public float pannerSpeed = 0.02f;
	[Space(20)]
	public Color initialColor = Color.white ;
	public Color endColor = Color.white; 
	public bool stretch = true;
	
	[Space(20)]
	public bool animate;
	
	[Header("Text Anchor")]
	public GameObject textAnchor;
	
	private GameObject myDummy;
	
	protected Material appliedMaterial;
	
	protected float counter;
	
	[ContextMenu("Reload")]
	void Reload(){
		// Reruns the whole setup so inspector changes to the material take effect.
		Start();
	}
	
	void Start () {
		if(B != null && C != null){
			triangle = new TrianglePoints();
			GetLR();
			lineDraw.SetVertexCount(0);
			if(lineDraw.enabled){
				PrepareMaterial();
				TreatMaterial();
				TreatTriangle();
			}
		}else{
			Debug.Log("One of the required points ( B or C) is missing");
		}
	}

	void Update(){
		if(B != null && C != null){
			// Stays idle until Start has found a LineRenderer.
			if(lineDraw == null){
				return;
			}
			if(lineDraw.enabled){
				TreatSize();
				TreatColor();
				TreatMaterial();
				UpdatePoints();
			}
		}
	}
	
	/// <summary>
	/// Draws the triangle edges in the Scene view for one frame: A to B red, B to C green, C to A
	/// blue.
	/// </summary>
	public void debugLine(){
		if(drawGizmo){
			Debug.DrawLine(triangle.A, triangle.B, Color.red);
			Debug.DrawLine(triangle.B, triangle.C, Color.green);
			Debug.DrawLine(triangle.C, triangle.A, Color.blue);
		}
	}
	
	public void UpdatePoints(){
		TreatTriangle();
		TreatPoints();
	}
	
	public void TreatPoints(){
		lineDraw.SetVertexCount(pointCount+1);
		// Vertex 0 is A itself, so the loop starts at t = 1/pointCount and ends at t = 1.
		lineDraw.SetPosition(0, triangle.A);
		for(int i=1; i<=pointCount; i++){
			float t = ((1f/pointCount)*(i));
			Vector3 pNew = Bezier.Calculate(triangle.A, triangle.B, triangle.C, t);
			lineDraw.SetPosition(i, pNew);
		}
	}
	
	public void TreatTriangle(){
		triangle.SetPoints(transform.position, B.position, C.position);
		triangle.CalculateDistances();
	}
	
	protected void TreatColor(){
		lineDraw.SetColors(initialColor, endColor);
	}
	
	protected Vector3 CreateMiddlePoint(Vector3 p1, Vector3 p2){
		return new Vector3((p1.x+p2.x)/2, (p1.y+p2.y)/2, (p1.z+p2.z)/2);
	}
	
	protected Material CopyMaterial(Material original){
		Material res = new Material(original);
		return res; 
	}
	protected void GetLR(){
		if(!GetComponent<UnityEngine.LineRenderer>()){
			lineDraw = gameObject.AddComponent<UnityEngine.LineRenderer>();
			return;
		}
		lineDraw = gameObject.GetComponent<UnityEngine.LineRenderer>();
	}

	protected void PrepareMaterial(){
		// Copying keeps offset and tiling edits off the lineMaterial asset; otherwise an additive
		// particle shader plus the two colors is used.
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
			if(appliedMaterial.mainTexture != null && !stretch){
				// Repeats scale with the B–C distance times tilingFactor, e.g. 0.25 units at 40
				// gives 10.
				appliedMaterial.mainTextureScale = new Vector2((Vector3.Distance(triangle.B, triangle.C)*tilingFactor), 1);
			}
			if(animate){
				appliedMaterial.mainTextureOffset = new Vector2(counter, 0);
				counter -= pannerSpeed;
				if(counter >= 1){
					counter = counter%1;
				}
			}
			lineDraw.material = appliedMaterial;
		}
	}

	protected void TreatSize(){
		lineDraw.SetWidth(lineSize, lineSize);
	}
	
	void OnDrawGizmos(){
		if(drawGizmo){
			DrawGz(Color.green);
		}
	}
	
	private void DrawGz(Color c){
		// Skips drawing until both targets are assigned; the color is green normally and red when
		// selected.
		if(B != null && C != null){
			Gizmos.color = c;
			Gizmos.DrawLine(transform.position, B.position);
			Gizmos.DrawLine(B.position, C.position);
			Gizmos.DrawLine(transform.position, C.position);
			
			Gizmos.DrawWireSphere(transform.position, 0.03f);
			Gizmos.DrawWireSphere(B.position, 0.03f);
			Gizmos.DrawWireSphere(C.position, 0.03f);
		}
	}
	
	void OnDrawGizmosSelected(){
		DrawGz (Color.red);
	}
}
