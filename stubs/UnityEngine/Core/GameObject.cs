// Plain stand-in for Unity, written here: GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every GameObject alive (scene objects and loaded assets), in creation order.
		internal static readonly List<GameObject> s_All = new List<GameObject>();
		// While true, new GameObjects are assets (Resources' prefabs): no messages reach them, Find does not see them.
		internal static bool s_CreatingAssets;

		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_Suspended;          // being built by Instantiate: counts as inactive
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), false) { }
		public GameObject(string name, params Type[] components) : this(name, TransformType(components), false)
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, Type transformType, bool cloning)
		{
			m_Name = name;
			m_IsAsset = s_CreatingAssets;
			m_Transform = (Transform)NewInstance(transformType);
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			s_All.Add(this);
		}

		static Type TransformType(Type[] components)
		{
			foreach (Type t in components) if (typeof(Transform).IsAssignableFrom(t)) return t;
			return typeof(Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept as the layer in this stub, unlike Unity, which logs an error for a layer
		/// outside 0..31.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag that
		/// is not defined in the project's tag list; CompareTag likewise just compares strings.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parent)
				{
					GameObject g = t.m_GameObject;
					if (!g.m_ActiveSelf || g.m_IsAsset || g.m_Suspended || g.m_Destroyed) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			AfterActiveChange(was);
		}

		// Transform calls this after its parent changed, with activeInHierarchy from before the change.
		internal void OnParentChanged(bool wasActiveInHierarchy) { AfterActiveChange(wasActiveInHierarchy); }

		static bool s_Rebuilding;

		void AfterActiveChange(bool was)
		{
			if (s_Rebuilding) return;
			bool now = activeInHierarchy;
			if (was == now) return;
			if (now) Activate(this);
			else Deactivate(this);
		}

		// Depth-first over the object and its children (inactive ones too).
		internal static void Walk(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			Transform t = go.m_Transform;
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i).m_GameObject, into);
		}

		// The object became active in the hierarchy: Awake (first time) and OnEnable for each active object below.
		internal static void Activate(GameObject root)
		{
			var all = new List<GameObject>();
			Walk(root, all);
			foreach (GameObject g in all)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && g.activeInHierarchy) Wake(mb);
					// A particle system set to play on awake starts again each time its object is activated.
					ParticleSystem ps = c as ParticleSystem;
					if (ps != null && ps.playOnAwake && g.activeInHierarchy) ps.Play(false);
				}
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				mb.CallMessage("Awake");
				if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			}
			if (mb.m_Enabled) mb.CallMessage("OnEnable");
		}

		static void Deactivate(GameObject root)
		{
			var all = new List<GameObject>();
			Walk(root, all);
			foreach (GameObject g in all)
			{
				if (!ActiveBelow(g, root)) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || !mb.m_Awoken) continue;
					Coroutine.StopWhere(r => r.m_Owner == mb);
					if (mb.m_Enabled) mb.CallMessage("OnDisable");
				}
			}
		}

		// Whether g is active as far as the objects between it and root (root excluded) go.
		static bool ActiveBelow(GameObject g, GameObject root)
		{
			for (Transform t = g.m_Transform; t != null && t.m_GameObject != root; t = t.parent)
				if (!t.m_GameObject.m_ActiveSelf) return false;
			return true;
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (!componentType.IsInstanceOfType(m_Transform)) ReplaceTransform(componentType);
				return componentType.IsInstanceOfType(m_Transform) ? m_Transform : null;
			}
			if (componentType.IsAbstract || componentType.IsInterface)
			{
				Debug.LogError("Cannot add component of abstract type " + componentType.Name);
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = AttachNew(componentType);
			FillSerializedDefaults(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Wake(mb);
			return c;
		}

		internal Component AttachNew(Type componentType)
		{
			Component c = (Component)NewInstance(componentType);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		// A RectTransform added to an object that has a plain Transform takes its place in the hierarchy.
		void ReplaceTransform(Type type)
		{
			Transform old = m_Transform;
			Transform parent = old.parent;
			int index = parent != null ? old.GetSiblingIndex() : 0;
			var children = new List<Transform>();
			for (int i = 0; i < old.childCount; i++) children.Add(old.GetChild(i));
			s_Rebuilding = true;
			foreach (Transform ch in children) ch.SetParent(null, false);
			old.RemoveFromParent();
			Transform t = (Transform)NewInstance(type);
			t.m_GameObject = this;
			m_Transform = t;
			m_Components[0] = t;
			if (parent != null) { t.SetParent(parent, false); t.SetSiblingIndex(index); }
			t.CopyFrom(old);
			foreach (Transform ch in children) ch.SetParent(t, false);
			old.m_Destroyed = true;
			s_Rebuilding = false;
		}

		static bool Matches(Component c, Type type) { return !c.m_Destroyed && type.IsInstanceOfType(c); }

		static bool Matches(Component c, string typeName)
		{
			if (c.m_Destroyed) return false;
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == typeName || t.FullName == typeName) return true;
			return false;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (Matches(c, type)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (Matches(c, type)) return c;
			return null;
		}

		public Component[] GetComponents(Type type)
		{
			var r = new List<Component>();
			foreach (Component c in m_Components) if (Matches(c, type)) r.Add(c);
			return r.ToArray();
		}
		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			GetComponents(r);
			return r.ToArray();
		}
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components) if (Matches(c, typeof(T))) results.Add((T)(object)c);
		}

		// Depth-first, self first; inactive objects (and their children) only with includeInactive.
		void CollectInChildren(Type type, bool includeInactive, List<Component> into, bool firstOnly)
		{
			var all = new List<GameObject>();
			Walk(this, all);
			foreach (GameObject g in all)
			{
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
					if (Matches(c, type)) { into.Add(c); if (firstOnly) return; }
			}
		}

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var r = new List<Component>();
			CollectInChildren(type, includeInactive, r, true);
			return r.Count > 0 ? r[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var r = new List<Component>();
			CollectInChildren(type, includeInactive, r, false);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var r = new List<T>();
			GetComponentsInChildren(includeInactive, r);
			return r.ToArray();
		}
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			var r = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, r, false);
			results.Clear();
			foreach (Component c in r) results.Add((T)(object)c);
		}

		public Component[] GetComponentsInParent(Type type) { return GetComponentsInParent(type, false); }
		public Component[] GetComponentsInParent(Type type, bool includeInactive)
		{
			var r = new List<Component>();
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				GameObject g = t.m_GameObject;
				if (!includeInactive && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components) if (Matches(c, type)) r.Add(c);
			}
			return r.ToArray();
		}
		public Component GetComponentInParent(Type type)
		{
			Component[] r = GetComponentsInParent(type, false);
			return r.Length > 0 ? r[0] : null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			Component[] r = GetComponentsInParent(typeof(T), includeInactive);
			T[] a = new T[r.Length];
			for (int i = 0; i < r.Length; i++) a[i] = (T)(object)r[i];
			return a;
		}

		// ---- destruction ----

		internal void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Retire(mb, activeInHierarchy);
			m_Components.Remove(c);
			c.m_Destroyed = true;
		}

		static void Retire(MonoBehaviour mb, bool active)
		{
			if (mb.m_Awoken)
			{
				if (active && mb.m_Enabled) mb.CallMessage("OnDisable");
				Coroutine.StopWhere(r => r.m_Owner == mb);
				mb.CallMessage("OnDestroy");
			}
			Coroutine.StopWhere(r => r.m_Owner == mb);
			PlayerLoop.s_Invokes.RemoveAll(i => i.owner == mb);
		}

		internal static void DestroyTree(GameObject root)
		{
			var all = new List<GameObject>();
			Walk(root, all);
			var active = new List<bool>();
			foreach (GameObject g in all) active.Add(g.activeInHierarchy);
			for (int i = 0; i < all.Count; i++)
				foreach (Component c in all[i].m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed) Retire(mb, active[i]);
				}
			root.m_Transform.RemoveFromParent();
			foreach (GameObject g in all)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
				s_All.Remove(g);
			}
		}

		// Scene load: destroys every scene root that is not DontDestroyOnLoad (for SceneManager).
		internal static void DestroySceneObjects()
		{
			foreach (GameObject g in s_All.ToArray())
				if (!g.m_Destroyed && !g.m_IsAsset && !g.m_DontDestroyOnLoad && g.m_Transform.parent == null) DestroyTree(g);
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 0); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 0); }
		public void SendMessageUpwards(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
		public void SendMessageUpwards(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver, 1); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 1); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options, 1); }
		public void BroadcastMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver, 2); }
		public void BroadcastMessage(string methodName, object parameter) { Send(methodName, parameter, true, SendMessageOptions.RequireReceiver, 2); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options, 2); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Send(methodName, parameter, true, options, 2); }

		// direction: 0 this object, 1 this and its parents, 2 this and its children. Inactive objects get nothing.
		void Send(string methodName, object value, bool hasArg, SendMessageOptions options, int direction)
		{
			var targets = new List<GameObject>();
			if (direction == 2) Walk(this, targets);
			else if (direction == 1) { for (Transform t = m_Transform; t != null; t = t.parent) targets.Add(t.m_GameObject); }
			else targets.Add(this);
			bool received = false;
			if (value == null) hasArg = false;
			foreach (GameObject g in targets)
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && mb.CallMessage(methodName, value, hasArg)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- find ----

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject g in s_All.ToArray())
			{
				if (g.m_Name != first || !g.activeInHierarchy) continue;
				if (fromRoot && g.m_Transform.parent != null) continue;
				if (slash < 0) return g;
				Transform t = g.m_Transform.Find(path.Substring(slash + 1));
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in s_All.ToArray()) if (g.m_Tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var r = new List<GameObject>();
			foreach (GameObject g in s_All.ToArray()) if (g.m_Tag == tag && g.activeInHierarchy) r.Add(g);
			return r.ToArray();
		}
	}
}
