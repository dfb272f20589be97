using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mesh that can be dynamically generaded as the user move its vertexes.
/// </summary>
public class MathPolygonDrawer : MonoBehaviour
{
	/// <summary>
	/// The vertexes of the polygon.
	/// </summary>
	public GameObject[] vertexes;
	/// <summary>
	/// Material of the polygon's area.
	/// </summary>
	public Material polyMaterial;
	/// <summary>
	/// Material of the polygon's lines.
	/// </summary>
	public Material lineMaterial;
	/// <summary>
	/// The mesh of the polygon.
	/// </summary>
	private GameObject myMesh;
	/// <summary>
	/// The UVs of the polygon.
	/// </summary>
	private Vector2[] myUvs;
	/// <summary>
	/// The lines of the polygon.
	/// </summary>
	private List<LineRenderer> lines;
	/// <summary>
	/// Width of the polygon lines.
	/// </summary>
	public float lineWidth = 0.01f;

	/// <summary>
	/// A prefab for intersections.
	/// </summary>
	public GameObject intersectionPrefab;
	/// <summary>
	/// Min distance to consider a valid intersection (otherwise it's a vertex position).
	/// </summary>
	float minIntersectDist = 0.01f;
	/// <summary>
	/// A list of intersection instantiations to help update them.
	/// </summary>
	List<GameObject> intersections;

	/// <summary>
	/// Extra value to push the render queue nad avoid polygon being drawn above others.
	/// </summary>
	public int extraPushForRenderQueue;

	// Use this for initialization
	void Start()
	{
		// Re-finds each shader by its name and assigns it back to the material.
		polyMaterial.shader = Shader.Find(polyMaterial.shader.name);
		lineMaterial.shader = Shader.Find(lineMaterial.shader.name);

		// Fewer than three vertexes: no lines, mesh or intersection markers are built, and
		// LateUpdate then skips the polygon update.
		if(vertexes.Length < 3)
		{
			return;
		}

		intersections = new List<GameObject>();
		// One marker is pooled per vertex pair (n*n), which covers every edge pair the crossing
		// loop can report.
		for(int i = 0; i < vertexes.Length * vertexes.Length; i++)
		{
			GameObject clone = Instantiate(intersectionPrefab) as GameObject;
			Renderer[] childs = clone.GetComponentsInChildren<Renderer>(true);
			foreach(Renderer rend in childs)
			{
				rend.material.color = Color.red;
			}
			clone.transform.parent = transform;
			clone.transform.localScale = intersectionPrefab.transform.localScale;
			clone.transform.rotation = intersectionPrefab.transform.rotation;
			clone.transform.localPosition = intersectionPrefab.transform.localPosition;
			clone.SetActive(false);
			intersections.Add(clone);
		}

		Mesh m = new Mesh();
		m.name = "MathPolygon";

		lines = new List<LineRenderer>();
		for(int i = 0; i < vertexes.Length; i++)
		{
			LineRenderer line = vertexes[i].AddComponent<LineRenderer>();
			line.SetWidth(lineWidth, lineWidth);
			line.SetVertexCount(2);
			line.SetPosition(0, vertexes[i].transform.position);
			if(i + 1 < vertexes.Length)
				line.SetPosition(1, vertexes[i + 1].transform.position);
			else
				line.SetPosition(1, vertexes[0].transform.position);
			line.material = lineMaterial;
			// Lowers the render queue so lines draw before later-queued objects; this changes the
			// shared lineMaterial on each pass through the loop.
			line.material.renderQueue -= 150;
			lines.Add(line);
		}

		List<Vector2> uvs = new List<Vector2>();
		for(int i = 0; i < vertexes.Length; i++)
			uvs.Add(Vector2.zero);
		myUvs = uvs.ToArray();

		Type[] componentsType = { typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider) };
		myMesh = new GameObject("DinamicMesh", componentsType);
		myMesh.transform.parent = transform;
		((MeshFilter)myMesh.GetComponent("MeshFilter")).mesh = m;
		((MeshCollider)myMesh.GetComponent("MeshCollider")).sharedMesh = m;
		myMesh.GetComponent<Renderer>().material = polyMaterial;
		// The fill sits 100 plus extraPushForRenderQueue below its base queue, so polygons can be
		// layered by that value.
		myMesh.GetComponent<Renderer>().material.renderQueue -= 100 + extraPushForRenderQueue;
		CalculatePolygon();
	}

	void LateUpdate()
	{
		if(myMesh == null)
			return;
		CalculatePolygon();
	}

	/// <summary>
	/// Resets the mesh.
	/// </summary>
	public void ResetAll()
	{
		Mesh m = new Mesh();
		m.name = "MathPolygon";

		List<Vector2> uvs = new List<Vector2>();
		for(int i = 0; i < vertexes.Length; i++)
			uvs.Add(Vector2.zero);
		myUvs = uvs.ToArray();

		if(myMesh != null)
		{
			Destroy(myMesh.GetComponent<MeshFilter>().sharedMesh);
			Destroy(myMesh);
		}

		Type[] componentsType = { typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider) };
		myMesh = new GameObject("DinamicMesh", componentsType);
		myMesh.transform.parent = transform;
		((MeshFilter)myMesh.GetComponent("MeshFilter")).mesh = m;
		((MeshCollider)myMesh.GetComponent("MeshCollider")).sharedMesh = m;
		myMesh.GetComponent<Renderer>().material = polyMaterial;

		CalculatePolygon();
	}

	/// <summary>
	/// Calculates the polygon area.
	/// </summary>
	private void CalculatePolygon()
	{
		// Runs every LateUpdate, after this frame's drags, so the fill and outline follow the
		// vertexes.
		Mesh m = myMesh.GetComponent<MeshFilter>().mesh;
		m.Clear();
		
		List<PointF> polygon = new List<PointF>();
		List<Vector3> verts = new List<Vector3>();
		
		foreach(GameObject vertex in vertexes)
		{
			verts.Add(vertex.transform.position);
			PointF newP = new PointF();
			newP.X = vertex.transform.position.x;
			newP.Y = vertex.transform.position.y;
			polygon.Add(newP);
		}

		for(int i = 0; i < lines.Count; i++)
		{
			lines[i].SetPosition(0, vertexes[i].transform.position);
			if(i < lines.Count - 1)
				lines[i].SetPosition(1, vertexes[i + 1].transform.position);
			else
				lines[i].SetPosition(1, vertexes[0].transform.position);

		}

		List<int> combinedTriangles = new List<int>();
		
		// Triangulates only a simple polygon; a crossing one keeps last frame's mesh and shows red
		// markers instead.
		if(PolygonTriangulator.SelfIntersection(polygon) == -1)
		{
			foreach(GameObject obj in intersections)
				obj.SetActive(false);

			List<List<PointF>> triangles = PolygonTriangulator.Triangulate(polygon, true);

			combinedTriangles = new List<int>();
			{
				foreach(List<PointF> triangle in triangles)
				{
					foreach(PointF p in triangle)
					{ 
						for(int i = 0; i < vertexes.Length; i++)
						{
							// Triangle corners are mapped back to vertex indices by exact float
							// equality, so if two vertexes share x and y the first one wins.
							if(p.X == vertexes[i].transform.position.x && p.Y == vertexes[i].transform.position.y)
							{
								combinedTriangles.Add(i);
								break;
							}
						}
					}
				}
			}
			m.vertices = verts.ToArray();
			m.uv = myUvs;
			m.triangles = combinedTriangles.ToArray();
			m.RecalculateNormals();
		}
		else
		{
			//SHOW INTERSECTIONS HERE
			int intersectId = 0;
			// Edge i runs from i to i+1 and edge j from j to (j+1)%n; the limit Length - 2 leaves
			// the last edge only as the j side.
			for(int i = 0; i < vertexes.Length - 2; i++)
			{
				for(int j = i + 1; j < vertexes.Length; j++)
				{
					if(Intersect(vertexes[i].transform.position, vertexes[i + 1].transform.position, vertexes[j].transform.position, vertexes[(j + 1) % vertexes.Length].transform.position))
					{
						Vector2 p = vertexes[i].transform.position;
						Vector2 q = (Vector2)vertexes[i + 1].transform.position - p;
						Vector2 r = vertexes[j].transform.position;
						Vector2 s = (Vector2)vertexes[(j + 1) % vertexes.Length].transform.position - r;

						// Line crossing found by cross products: t = (r-p)×s / (q×s), with the
						// point at p + t*q.
						Vector2 intersectionPoint = p + q * (Cross(r - p, s) / Cross(q, s));
						Vector3 intersection = new Vector3(intersectionPoint.x, intersectionPoint.y, vertexes[i].transform.position.z);

						// A crossing within minIntersectDist of any endpoint is a shared vertex
						// between neighbouring edges, so its marker stays hidden.
						if(Vector3.Distance(vertexes[i].transform.position, intersection) > minIntersectDist &&
						   Vector3.Distance(vertexes[i + 1].transform.position, intersection) > minIntersectDist &&
						   Vector3.Distance(vertexes[j].transform.position, intersection) > minIntersectDist &&
						   Vector3.Distance(vertexes[(j + 1) % vertexes.Length].transform.position, intersection) > minIntersectDist)
						{
							intersections[intersectId].SetActive(true);
						}
						else
						{
							intersections[intersectId].SetActive(false);
						}
						intersections[intersectId].transform.position = new Vector3(intersectionPoint.x, intersectionPoint.y, intersections[intersectId].transform.position.z);
						intersectId++;
					}
				}
			}
			// Hides pooled markers left over from earlier frames that had more crossings.
			for(int i = intersectId; i < intersections.Count; i++)
			{
				intersections[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Check if the polygon is convex.
	/// </summary>
	/// <returns><c>true</c>, if convex, <c>false</c> otherwise.</returns>
	public bool IsConvex()
	{
		// A polygon is convex if, for every edge, all other vertexes lie on one side of it. The
		// closing edge from last to first is not tested.
		for(int i = 0; i < vertexes.Length - 1; i++)
		{
			bool left = false;
			bool right = false;
			for(int j = 0; j < vertexes.Length; j++)
			{
				if(j == i || j == i + 1)
					continue;
				if(Ccw(vertexes[i].transform.position, vertexes[i + 1].transform.position, vertexes[j].transform.position))
					right = true;
				else
					left = true;
			}
			// Collinear points count as left, because Ccw is strictly greater-than.
			if(right & left)
				return false;
		}
		return true;
	}

	/// <summary>
	/// Check if the polygon is star.
	/// </summary>
	/// <returns><c>true</c>, if star, <c>false</c> otherwise.</returns>
	public bool IsStar()
	{
		List<PointF> polygon = new List<PointF>();
		
		foreach(GameObject vertex in vertexes)
		{
			PointF newP = new PointF();
			newP.X = vertex.transform.position.x;
			newP.Y = vertex.transform.position.y;
			polygon.Add(newP);
		}
		
		// Any self-intersection counts as a star here.
		if(PolygonTriangulator.SelfIntersection(polygon) == -1)
			return false;
		else
			return true;
	}

	/// <summary>
	/// Return the current mesh.
	/// </summary>
	/// <returns>The mesh.</returns>
	public GameObject GetMesh()
	{
		return myMesh;
	}

	/// <summary>
	/// Check if lines (a,b) and (x,y) has an intersection.
	/// </summary>
	/// <returns><c>true</c>, if the segments intersect, <c>false</c> otherwise.</returns>
	/// <param name="a">Start of the first segment.</param>
	/// <param name="b">End of the first segment.</param>
	/// <param name="x">Start of the second segment.</param>
	/// <param name="y">End of the second segment.</param>
	bool Intersect(Vector3 a, Vector3 b, Vector3 x, Vector3 y)
	{
		// Crossing is proper only when each segment's endpoints fall on opposite sides of the
		// other segment; touching or collinear cases depend on the strict Ccw.
		return (Ccw(a, x, y) != Ccw(b, x, y)) && (Ccw(a, b, x) != Ccw(a, b, y));
	}

	/// <summary>
	/// Counter clock test implementation.
	/// </summary>
	/// <returns><c>true</c>, if the points are in counter clockwise order, <c>false</c> otherwise.</returns>
	/// <param name="a">First point.</param>
	/// <param name="b">Second point.</param>
	/// <param name="c">Third point.</param>
	bool Ccw(Vector3 a, Vector3 b, Vector3 c)
	{
		// Sign of the 2D cross product of (b-a) and (c-a), using x and y only; z is ignored.
		return ((c.y - a.y) * (b.x - a.x) > (b.y - a.y) * (c.x - a.x));
	}

	/// <summary>
	/// Implementation of cross vector product.
	/// </summary>
	/// <returns><c>The cross product result.</c>.</returns>
	/// <param name="a">First vector.</param>
	/// <param name="b">Second vector.</param>
	private float Cross(Vector2 a, Vector2 b)
	{
		return (a.x * b.y - a.y * b.x);
	}
}
