// Plain stand-in for Unity, written here: the object model (Object, Component, Behaviour), Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		static int s_NextId;
		int m_InstanceID;
		internal string m_Name = "";
		internal bool m_Destroyed;

		public HideFlags hideFlags { get; set; }

		/// <summary>
		/// IDs here count up from 1 for every object, while Unity gives objects created at runtime
		/// negative instance IDs, so only their uniqueness carries over.
		/// </summary>
		public Object() { m_InstanceID = ++s_NextId; }

		public string name
		{
			get { Component c = this as Component; return c == null ? m_Name : c.m_GameObject != null ? c.m_GameObject.m_Name : ""; }
			set { Component c = this as Component; if (c == null) m_Name = value; else if (c.m_GameObject != null) c.m_GameObject.m_Name = value; }
		}

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) { return Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, true, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, false, true, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, false, true, position, rotation); }

		// Copy of an object that is not part of a GameObject (Material, Mesh...); owners may override for deep state.
		internal virtual Object CloneObject() { return (Object)MemberwiseClone(); }

		// Map from the source hierarchy to the clone, valid while Instantiate copies fields and calls CopyFrom.
		static Dictionary<Object, Object> s_CloneMap;

		// For Component.CopyFrom overrides: the clone of an object inside the hierarchy being cloned, else the object itself.
		internal static T CloneRemap<T>(T o) where T : Object
		{
			Object r;
			if ((object)o != null && s_CloneMap != null && s_CloneMap.TryGetValue(o, out r)) return (T)r;
			return o;
		}

		static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			Component srcComp = original as Component;
			if (srcComp != null) srcGo = srcComp.gameObject;
			if (srcGo == null)
			{
				// MemberwiseClone makes a shallow copy, so list, array and class fields stay
				// shared with the original unless CloneObject is overridden; Unity's Instantiate
				// gives such a copy its own serialized data.
				Object copy = original.CloneObject();
				copy.m_InstanceID = ++s_NextId;
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcGo, map, pairs);
			root.m_Suspended = true;
			root.name = srcGo.name + "(Clone)";
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, false);

			Dictionary<Object, Object> outer = s_CloneMap;
			s_CloneMap = map;
			try
			{
				foreach (var p in pairs) CopySerializedFields(p.Key, p.Value, map);
				foreach (var p in pairs) p.Value.CopyFrom(p.Key);
			}
			finally { s_CloneMap = outer; }

			if (setPose) { rt.position = position; rt.rotation = rotation; }
			else if (parent == null ? srcGo.transform.parent != null : worldStays) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }

			root.m_Suspended = false;
			if (root.activeInHierarchy) GameObject.Activate(root);
			return srcComp != null ? map[srcComp] : root;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, src.transform.GetType(), true);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.m_Suspended = true;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.hideFlags = src.hideFlags;
			map[src] = dst;
			for (int i = 0; i < src.m_Components.Count; i++)
			{
				Component sc = src.m_Components[i];
				Component dc = i == 0 ? dst.transform : dst.AttachNew(sc.GetType());
				Behaviour sb = sc as Behaviour;
				if (sb != null) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
				map[sc] = dc;
				pairs.Add(new KeyValuePair<Component, Component>(sc, dc));
			}
			Transform st = src.transform;
			for (int i = 0; i < st.childCount; i++)
			{
				GameObject child = CloneTree(st.GetChild(i).gameObject, map, pairs);
				child.transform.SetParent(dst.transform, false);
				child.m_Suspended = false;
			}
			return dst;
		}

		// ---- copying serialized fields (public ones and [SerializeField] private ones), as Unity's serializer does ----

		static readonly Dictionary<Type, List<FieldInfo>> s_SerializedFields = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (s_SerializedFields.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject)) break;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					list.Add(f);
				}
			}
			s_SerializedFields[type] = list;
			return list;
		}

		static void CopySerializedFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				object v;
				if (CopyValue(f.FieldType, f.GetValue(src), map, 0, out v)) f.SetValue(dst, v);
			}
		}

		static bool IsSerializableClass(Type t)
		{
			if (!t.IsClass || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return false;
			string asm = t.Assembly.GetName().Name;
			return !(t.Assembly == typeof(object).Assembly || asm.StartsWith("System") || asm.StartsWith("Microsoft"));
		}

		// The copy of a serialized value (false when Unity would not serialize a field of this type).
		static bool CopyValue(Type type, object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = null;
			if (depth > 7) return false;
			if (type.IsValueType) { result = value; return true; }
			if (type == typeof(string)) { result = value ?? ""; return true; }
			if (typeof(Object).IsAssignableFrom(type))
			{
				Object o = value as Object, r;
				result = (o != null && map.TryGetValue(o, out r)) ? r : value;
				return true;
			}
			Type elem = null;
			if (type.IsArray && type.GetArrayRank() == 1) elem = type.GetElementType();
			else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) elem = type.GetGenericArguments()[0];
			if (elem != null)
			{
				if (elem.IsArray || (elem.IsGenericType && elem.GetGenericTypeDefinition() == typeof(List<>))) return false;
				if (!(elem.IsValueType || elem == typeof(string) || typeof(Object).IsAssignableFrom(elem) || IsSerializableClass(elem))) return false;
				IList srcList = value as IList;
				int n = srcList != null ? srcList.Count : 0;
				IList dstList = type.IsArray ? (IList)Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < n; i++)
				{
					object e;
					CopyValue(elem, srcList[i], map, depth + 1, out e);
					if (type.IsArray) dstList[i] = e; else dstList.Add(e);
				}
				result = dstList;
				return true;
			}
			if (IsSerializableClass(type))
			{
				object copy = NewInstance(type);
				if (value != null)
				{
					foreach (FieldInfo f in SerializedFields(type))
					{
						object v;
						if (CopyValue(f.FieldType, f.GetValue(value), map, depth + 1, out v)) f.SetValue(copy, v);
					}
				}
				result = copy;
				return true;
			}
			return false;
		}

		// Unity's serializer leaves no serialized string, array, list or [Serializable] class null on a new component.
		internal static void FillSerializedDefaults(Component c)
		{
			var none = new Dictionary<Object, Object>();
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				object v;
				if (f.GetValue(c) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && CopyValue(f.FieldType, null, none, 0, out v)) f.SetValue(c, v);
			}
		}

		internal static object NewInstance(Type type)
		{
			try { return Activator.CreateInstance(type, true); }
			catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
		}

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.s_PendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		/// <summary>
		/// allowDestroyingAssets is ignored here and the object is destroyed either way; Unity
		/// refuses to destroy an asset unless that flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyNow(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) GameObject.DestroyTree(go);
			else if (c != null)
			{
				if (c is Transform) { Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead."); return; }
				c.gameObject.DestroyComponent(c);
			}
			else obj.m_Destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (target is Component) go = ((Component)target).gameObject;
			if (IsNull(go)) return;
			// A child object is handled by marking its root; Unity applies DontDestroyOnLoad only
			// to root GameObjects and logs a warning for others. An object outside any GameObject,
			// such as an asset, is skipped here.
			go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		// ---- Find ----

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] r = new T[all.Length];
			for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
			return r;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only GameObjects and their components are searched, so a type such as Material or
			// ScriptableObject yields an empty array in this stub, while Unity also finds loaded
			// objects of those types.
			var r = new List<Object>();
			foreach (GameObject go in GameObject.s_All.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) r.Add(go);
				foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			}
			return r.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		// Engine-side state an owner's component keeps outside serialized fields; Instantiate calls it on the clone
		// after the serialized fields are copied (use CloneRemap for references into the cloned hierarchy).
		internal virtual void CopyFrom(Component src) { }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents<T>(results); }
		public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t); }
		public Component GetComponentInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentInChildren(t, includeInactive); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren<T>(includeInactive, result); }
		public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t); }
		public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
		public Component[] GetComponentsInParent(Type t) { return m_GameObject.GetComponentsInParent(t); }
		public Component[] GetComponentsInParent(Type t, bool includeInactive) { return m_GameObject.GetComponentsInParent(t, includeInactive); }
		public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName) { m_GameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_GameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessageUpwards(methodName, value, options); }
		public void BroadcastMessage(string methodName) { m_GameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { m_GameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy)
					mb.CallMessage(value ? "OnEnable" : "OnDisable");
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}
}
