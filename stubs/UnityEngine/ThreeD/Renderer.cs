// Plain stand-in for Unity, written here: Renderer, MeshRenderer, LineRenderer, TrailRenderer (state kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true, m_ReceiveShadows = true;
		Rendering.ShadowCastingMode m_ShadowCastingMode = Rendering.ShadowCastingMode.On;
		Material[] m_Materials = new Material[0];
		// The materials this renderer cloned for itself (what `material`/`materials` hand out).
		HashSet<Material> m_Instances = new HashSet<Material>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public Rendering.ShadowCastingMode shadowCastingMode { get { return m_ShadowCastingMode; } set { m_ShadowCastingMode = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		// The renderer's own copy of the first material, cloned from the shared one on the first read.
		public Material material
		{
			get { return m_Materials.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++) Own(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			Material m = m_Materials[i];
			if (m == null || m_Instances.Contains(m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			m_Instances.Add(copy);
			m_Materials[i] = copy;
			return copy;
		}

		// The world box around what is drawn: the mesh of the MeshFilter, else the object's position.
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			if (f == null || f.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
			Bounds local = f.sharedMesh.bounds;
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 c = local.center, e = local.extents;
			Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
			return b;
		}

		internal override void CopyFrom(Component src)
		{
			Renderer r = (Renderer)src;
			m_Enabled = r.m_Enabled;
			m_ReceiveShadows = r.m_ReceiveShadows;
			m_ShadowCastingMode = r.m_ShadowCastingMode;
			m_Materials = (Material[])r.m_Materials.Clone();
			m_Instances = new HashSet<Material>();
		}
	}

	public class MeshRenderer : Renderer { }

	public sealed class LineRenderer : Renderer
	{
		List<Vector3> m_Positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };
		float m_StartWidth = 1f, m_EndWidth = 1f;
		Color m_StartColor = Color.white, m_EndColor = Color.white;
		bool m_UseWorldSpace = true;

		public int positionCount
		{
			get { return m_Positions.Count; }
			set
			{
				if (value < 0) value = 0;
				while (m_Positions.Count > value) m_Positions.RemoveAt(m_Positions.Count - 1);
				while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
			}
		}
		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
			m_Positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= m_Positions.Count) { Debug.LogError("LineRenderer.GetPosition index out of bounds!"); return Vector3.zero; }
			return m_Positions[index];
		}

		public void SetPositions(Vector3[] positions)
		{
			for (int i = 0; i < positions.Length && i < m_Positions.Count; i++) m_Positions[i] = positions[i];
		}

		public int GetPositions(Vector3[] positions)
		{
			int n = System.Math.Min(positions.Length, m_Positions.Count);
			for (int i = 0; i < n; i++) positions[i] = m_Positions[i];
			return n;
		}

		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }

		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public Color endColor { get { return m_EndColor; } set { m_EndColor = value; } }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }

		public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }

		internal override Bounds WorldBounds()
		{
			if (m_Positions.Count == 0) return new Bounds(transform.position, Vector3.zero);
			Bounds b = new Bounds(World(m_Positions[0]), Vector3.zero);
			foreach (Vector3 p in m_Positions) b.Encapsulate(World(p));
			return b;
		}

		Vector3 World(Vector3 p) { return m_UseWorldSpace ? p : transform.TransformPoint(p); }

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			LineRenderer l = (LineRenderer)src;
			m_Positions = new List<Vector3>(l.m_Positions);
			m_StartWidth = l.m_StartWidth; m_EndWidth = l.m_EndWidth;
			m_StartColor = l.m_StartColor; m_EndColor = l.m_EndColor;
			m_UseWorldSpace = l.m_UseWorldSpace;
		}
	}

	/// <summary>
	/// Bounds come from the inherited Renderer.WorldBounds, which uses a MeshFilter's mesh or else
	/// the object's position. Unity's trail bounds enclose the points the trail has left behind.
	/// </summary>
	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		// Drops the trail drawn so far (none is kept here).
		public void Clear() { }

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			TrailRenderer t = (TrailRenderer)src;
			time = t.time; startWidth = t.startWidth; endWidth = t.endWidth;
		}
	}
}
