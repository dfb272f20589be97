// Plain stand-in for Unity, written here: Mesh (vertex data kept, not drawn) and MeshFilter.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		Bounds m_Bounds;

		public Mesh() { }

		public int vertexCount { get { return m_Vertices.Length; } }

		// Getters give copies, as Unity's do: a change counts only once assigned back.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				value = value ?? new Vector3[0];
				if (value.Length < ReferencedVertexCount())
				{
					Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array.");
					return;
				}
				m_Vertices = (Vector3[])value.Clone();
				if (m_Normals.Length != m_Vertices.Length) m_Normals = new Vector3[0];
				if (m_Uv.Length != m_Vertices.Length) m_Uv = new Vector2[0];
				if (m_Colors.Length != m_Vertices.Length) m_Colors = new Color[0];
			}
		}

		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { if (SameSize(value, "normals")) m_Normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { if (SameSize(value, "uv")) m_Uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { if (SameSize(value, "colors")) m_Colors = (Color[])value.Clone(); } }

		bool SameSize(Array a, string what)
		{
			if (a == null || a.Length == 0 || a.Length == m_Vertices.Length) return a != null;
			Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return false;
		}

		// All submeshes' triangles one after another; setting them leaves one submesh.
		public int[] triangles
		{
			get
			{
				var all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				value = value ?? new int[0];
				if (!IndicesFit(value)) return;
				m_SubMeshes = new List<int[]> { (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				if (value < 0) value = 0;
				while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
			}
		}

		public int[] GetTriangles(int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count)
			{
				Debug.LogError("Failed getting triangles. Submesh index is out of bounds.");
				return new int[0];
			}
			return (int[])m_SubMeshes[submesh].Clone();
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= m_SubMeshes.Count)
			{
				Debug.LogError("Failed setting triangles. Submesh index is out of bounds.");
				return;
			}
			triangles = triangles ?? new int[0];
			if (!IndicesFit(triangles)) return;
			m_SubMeshes[submesh] = (int[])triangles.Clone();
			RecalculateBounds();
		}

		bool IndicesFit(int[] indices)
		{
			if (indices.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return false; }
			foreach (int i in indices)
				if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return false; }
			return true;
		}

		int ReferencedVertexCount()
		{
			int n = 0;
			foreach (int[] s in m_SubMeshes) foreach (int i in s) n = Math.Max(n, i + 1);
			return n;
		}

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Normals = new Vector3[0];
			m_Uv = new Vector2[0];
			m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] };
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		// Each vertex gets the sum of its triangles' normals (area weighted), normalized; clockwise faces face the viewer.
		public void RecalculateNormals()
		{
			var n = new Vector3[m_Vertices.Length];
			foreach (int[] s in m_SubMeshes)
				for (int i = 0; i + 2 < s.Length; i += 3)
				{
					Vector3 f = Vector3.Cross(m_Vertices[s[i + 1]] - m_Vertices[s[i]], m_Vertices[s[i + 2]] - m_Vertices[s[i]]);
					n[s[i]] += f;
					n[s[i + 1]] += f;
					n[s[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}

		internal override Object CloneObject()
		{
			Mesh m = (Mesh)base.CloneObject();
			m.m_SubMeshes = new List<int[]>();
			foreach (int[] s in m_SubMeshes) m.m_SubMeshes.Add((int[])s.Clone());
			return m;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_SharedMesh;
		bool m_Owned;

		public Mesh sharedMesh { get { return m_SharedMesh; } set { m_SharedMesh = value; m_Owned = false; } }

		// The filter's own mesh: the shared one is copied on the first read, and kept from then on.
		public Mesh mesh
		{
			get
			{
				if (m_SharedMesh == null) { m_SharedMesh = new Mesh(); m_Owned = true; }
				else if (!m_Owned)
				{
					string n = m_SharedMesh.name;
					m_SharedMesh = Instantiate(m_SharedMesh);
					m_SharedMesh.name = n + " Instance";
					m_Owned = true;
				}
				return m_SharedMesh;
			}
			set { m_SharedMesh = value; m_Owned = true; }
		}

		internal override void CopyFrom(Component src)
		{
			MeshFilter f = (MeshFilter)src;
			m_SharedMesh = f.m_SharedMesh;
			m_Owned = false;
		}
	}
}
