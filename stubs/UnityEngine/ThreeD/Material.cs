// Plain stand-in for Unity, written here: Material (shader and property tables, kept, not drawn) and Shader.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		internal static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

		Shader() { }

		// The queue a material on this shader draws in unless it sets its own.
		public int renderQueue { get { return 2000; } }

		// One shader object per name.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			// Any name gives a shader here, made on first request and then reused; Unity returns
			// null for a shader it cannot find.
			if (!s_Found.TryGetValue(name, out s) || s == null)
			{
				s = new Shader();
				s.name = name;
				s_Found[name] = s;
			}
			return s;
		}
	}

	public class Material : Object
	{
		Shader m_Shader;
		int m_RenderQueue = -1;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { m_Shader = shader; }

		public Material(Material source)
		{
			m_Name = source.m_Name;
			CopyTables(source, this);
		}

		static void CopyTables(Material from, Material to)
		{
			to.m_Shader = from.m_Shader;
			to.m_RenderQueue = from.m_RenderQueue;
			to.m_Colors = new Dictionary<string, Color>(from.m_Colors);
			to.m_Floats = new Dictionary<string, float>(from.m_Floats);
			to.m_Vectors = new Dictionary<string, Vector4>(from.m_Vectors);
			to.m_Textures = new Dictionary<string, Texture>(from.m_Textures);
			to.m_Offsets = new Dictionary<string, Vector2>(from.m_Offsets);
			to.m_Scales = new Dictionary<string, Vector2>(from.m_Scales);
		}

		internal override Object CloneObject()
		{
			Material m = (Material)base.CloneObject();
			CopyTables(this, m);
			return m;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

		// The shader's queue until one is set (-1 goes back to the shader's).
		public int renderQueue
		{
			get { return m_RenderQueue >= 0 ? m_RenderQueue : m_Shader != null ? m_Shader.renderQueue : 2000; }
			set { m_RenderQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		// True for a property set on the material or one every shader here has ("_Color", "_MainTex").
		public bool HasProperty(string name)
		{
			return name == "_Color" || name == "_MainTex" || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name)
				|| m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
		}

		public void SetColor(string name, Color value) { m_Colors[name] = value; }
		public Color GetColor(string name)
		{
			Color c;
			if (m_Colors.TryGetValue(name, out c)) return c;
			return name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
		}

		public void SetFloat(string name, float value) { m_Floats[name] = value; }
		public float GetFloat(string name) { float f; return m_Floats.TryGetValue(name, out f) ? f : 0f; }

		public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }
		public Vector4 GetVector(string name) { Vector4 v; return m_Vectors.TryGetValue(name, out v) ? v : new Vector4(0f, 0f, 0f, 0f); }

		public void SetTexture(string name, Texture value) { m_Textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }

		public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; return m_Offsets.TryGetValue(name, out v) ? v : Vector2.zero; }

		public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return m_Scales.TryGetValue(name, out v) ? v : Vector2.one; }
	}
}
