using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Script for deisplaying annotation lines. This script has many highlevel functions
/// related to keeping an unobscured view of the line and allowing dynamic splitting of lines.
/// Also functions relating to the "direct" drawing of lines on a surface such as the camera.
/// </summary>
public class AnnotationLineRenderer : MonoBehaviour {
	private float minLenghtAtSplit=0.02f;

	public List<Vector3> positions;
	private LineRenderer line;
	public float width;
	public float _width;
	public Material material;
	public Vector3 centre;

	/// <summary>
	/// Creates the LineRenderer for this object. This function is alternative to the
	/// ones with three parameters.
	/// </summary>
	/// <param name="width">Width of the line.</param>
	/// <param name="material">Material used.</param>
	public void Init(float width, Material material) 
	{
		_width=width;
		if (Camera.main.orthographic){
			// In orthographic view the width is scaled by the view size so the line looks equally
			// thick on screen; for example 0.01 at size 2 becomes 0.1.
			width=5*width*Camera.main.orthographicSize;
		}
		positions = new List<Vector3>();
		
		line = gameObject.AddComponent< LineRenderer >();
		line.SetWidth(width,width);
		line.SetVertexCount(0);
		line.material = material;
		this.width = width;
		// Pieces produced by a split are thrown away if they are shorter than the line width.
		this.minLenghtAtSplit = width;
		this.material = material;
	}

	/// <summary>
	/// Creates the LineRenderer for this object. This function is alternative to the
	/// one with two parameters. Makes the width depend on whether it should do so or not.
	/// </summary>
	/// <param name="startWidth">Start width.</param>
	/// <param name="endWidth">End width.</param>
	/// <param name="material">Material.</param>
	public void Init(float startWidth, float endWidth, Material material) 
	{
		// This saves the width field's old value, and it is overwritten again with startWidth at
		// the end of the method.
		_width=width;
		if (Camera.main.orthographic){
			width=0.15f;
		}
		positions = new List<Vector3>();
		
		line = gameObject.AddComponent< LineRenderer >();
		line.SetWidth(startWidth,endWidth);
		line.SetVertexCount(0);
		line.material = material;
		width = startWidth;
		this.minLenghtAtSplit = width;
		this.material = material;
		_width=width;

	}

	/// <summary>
	/// Initializes this annotation line renderer.
	/// </summary>
	/// <param name="width">Width.</param>
	/// <param name="material">Material.</param>
	/// <param name="pos">Position.</param>
	public void Init(float width, Material material, List<Vector3> pos){
		_width=width;
		if (Camera.main.orthographic){
			width=5*width*Camera.main.orthographicSize;
		}
		positions = new List<Vector3>();
		
		line = gameObject.AddComponent< LineRenderer >();
		line.SetWidth(width,width);
		line.material = material;
		this.width = width;
		this.minLenghtAtSplit = width;
		this.material = material;

		line.SetVertexCount(pos.Count);
		int i=0;

		foreach (Vector3 p in pos){
			SetPosition (i++, p);
		}

	}

	//sets a single position in the wolrd for this line
	public void SetPosition(int index, Vector3 pos) 
	{
		// Points can only be overwritten or added at the end; an index past the end is logged and
		// ignored.
		if (positions.Count==index){
			
			positions.Add(pos);
			line.SetVertexCount( positions.Count );
			line.SetPosition(index,pos);
		}
		else if (positions.Count>index){
			positions[index]=pos;
			line.SetPosition(index,pos);
		}
		else{
			Debug.Log ("Problem here, count is "+positions.Count+" and index is "+index);
		}
		
		
	}

	/// <summary>
	/// Removes the positions before given index. Used for erasing a line.
	/// </summary>
	/// <param name="index">Index.</param>
	public void RemoveAllPointsBefore(int index) {
		if(positions.Count>0){
			// GetRange throws if index is greater than the number of points.
			positions=positions.GetRange(index,positions.Count-index);
			line.SetVertexCount( positions.Count );
			for (int i=0;i<positions.Count;i++){
				line.SetPosition(i,positions[i]);
			}
		}
	}

	//returns all points of the line
	public List<Vector3> GetPositions(){
		return positions;
	}

	//removes all positions making the line invisible
	public void Reset(){
		line.SetVertexCount (0);
		positions.Clear ();
	}

	public void SetWidth(float width){
		line.SetWidth (width, width);
	}

	/// <summary>
	/// Splits this line at index.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="size">Size.</param>
	public void SplitAt(int index, float size){
		int i=index;
		// This walks back to the first point at least size away from the split point; it ends at
		// -1 if there is none.
		for (;i>=0;i--){
			if (Vector3.Distance(positions[index], positions[i])>=size){
				break;
			}
		}
		int j = index+1;
		for (;j<positions.Count;j++){
			if (Vector3.Distance(positions[index], positions[j])>=size){
				break;
			}
		}
		
		// The part before the gap is kept only when it has more than one point before the gap; it
		// is rebuilt from the first point up to i.
		if (i>0){
			GameObject go = new GameObject ("line");
			go.transform.parent = this.gameObject.transform.parent;
			AnnotationLineRenderer alr = go.AddComponent<AnnotationLineRenderer>();
			alr.Init (_width, this.material);
			float d=0;
			for (int k=0;k<=i;k++){
				if (k>0 && k <= i){
					d+= Vector3.Distance (positions[k], positions[k-1]);
				}
				alr.SetPosition (k,positions[k]);
			}
			if (d < this.minLenghtAtSplit){
				GameObject.Destroy(go);
			}
		}
		if (j<positions.Count-1){
			GameObject go = new GameObject ("line");
			go.transform.parent = this.gameObject.transform.parent;
			AnnotationLineRenderer alr = go.AddComponent<AnnotationLineRenderer>();
			alr.Init (_width, this.material);
			float d=0;
			// The part after the gap is copied in reverse order, so the new line starts at the far
			// end.
			for (int k=positions.Count-1;k>=j;k--){
				if (k > j){
					d+= Vector3.Distance (positions[k], positions[k-1]);
				}
				alr.SetPosition (positions.Count-1-k,positions[k]);
			}
			if (d < this.minLenghtAtSplit){
				GameObject.Destroy(go);
			}
		}


		// The original line is deactivated, not destroyed, and the pieces that remain stand in for
		// it.
		this.gameObject.SetActive(false);
	}

	//sets the centre of the annotation, required for many functions
	public void SetCentre(Vector3 centre){
		this.centre = centre;
	}

	//changes the current material of the line
	public void SetMaterial(Material mat){
		this.material = mat;
		line.material = mat;
	}

	//makes the line visible
	public void Show(){
		if (line != null) {
			line.enabled = true;
		}
	}
	//makes the line invisible
	public void Hide(){
		if (line != null) {
			line.enabled = false;
		}
	}
	//sets the visibility of the line
	public void SetShow(bool show){
		if (line != null) {
			line.enabled = show;
		}
	}


}
