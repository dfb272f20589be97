using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Morphs this object's mesh along the animation: inside a mark, each vertex is blended from the
/// mark's start mesh to its end mesh (indices into meshes) by the deviation; leaving the mark
/// leaves the end mesh. The meshes must have the same vertex count.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class MeshMorpher : Tween
{
	public List<Mesh> meshes = new List<Mesh>();
	public List<MeshMorpherMark> marks = new List<MeshMorpherMark>();

	private Mesh morphedMesh;
	private Vector3[] vertices;

	protected new void Start()
	{
		_marks = marks;
		base.Start();
	}

	public override void Calculate()
	{
		MeshMorpherMark mark = (MeshMorpherMark)currentMark;
		Vector3[] start = meshes[mark.startMesh].vertices;
		Vector3[] end = meshes[mark.endMesh].vertices;
		float dev = GetDeviation();
		if (vertices == null || vertices.Length != start.Length)
		{
			vertices = new Vector3[start.Length];
		}
		// For example, a vertex going from (0,0,0) to (0,2,0) at dev 0.25 is at (0,0.5,0).
		for (int i = 0; i < start.Length; i++)
		{
			vertices[i] = start[i] + (end[i] - start[i]) * dev;
		}
		SetVertices(vertices);
	}

	public override void Idle()
	{
		SetVertices(meshes[((MeshMorpherMark)currentMark).endMesh].vertices);
	}

	void SetVertices(Vector3[] v)
	{
		// MeshFilter.mesh gives this object its own copy, so the meshes in the list stay as they
		// are.
		if (morphedMesh == null)
		{
			morphedMesh = GetComponent<MeshFilter>().mesh;
		}
		morphedMesh.vertices = v;
		morphedMesh.RecalculateNormals();
	}
}
