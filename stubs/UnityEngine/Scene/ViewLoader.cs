// Plain stand-in for Unity, written here: the view format of Resources/*.prefab (one GameObject per line, two spaces
// per level, "!" inactive, then ": " and its components with simple values or in-view paths).
//     ZoomSlider: RectTransform, Slider(minValue=0, maxValue=1), ZoomSliderHandler(content=SliderHolder/Handle)
// A list is "[a; b]"; an event binds calls as "Path/Component.Method[(argument)]; ..." (no path: the root), and so does
// an EventTrigger's entry: EventTrigger(BeginDrag=Path/Component.Method).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// Turns the lines of a view file into a GameObject tree. Each line's leading spaces give its
	/// depth, and a stack keeps the last transform seen at each depth as the parent for the next
	/// deeper line; a line's components are added at once, but their "name=value" settings are only
	/// queued. The queued settings run after every line is read, so a value or event call may name
	/// an object further down the file. Assign finds each member by reflection up the base classes,
	/// binds event members and EventTrigger entries through AddCalls, and converts other text
	/// through TryConvert, which resolves paths from the root and recurses into bracketed lists.
	/// GameObject.s_CreatingAssets stays set for the whole build and gets its earlier value back
	/// even on an exception, and a bad line, type, member or value is logged with file and line and
	/// skipped.
	/// </summary>
	internal static class ViewLoader
	{
		struct Assignment
		{
			public Component target;
			public string member, value;
			public int line;
		}

		// Builds the view as a prefab asset: outside the scene, no messages, copied by Instantiate.
		internal static GameObject Build(string[] lines, string fileName)
		{
			GameObject root = null;
			var stack = new List<Transform>();
			var assignments = new List<Assignment>();
			bool wasCreatingAssets = GameObject.s_CreatingAssets;
			GameObject.s_CreatingAssets = true;
			try
			{
				for (int n = 0; n < lines.Length; n++)
				{
					string line = lines[n].TrimEnd();
					string body = line.TrimStart(' ');
					if (body.Length == 0 || body.StartsWith("#") || body.StartsWith("//")) continue;
					int depth = (line.Length - body.Length) / 2;
					if (depth > stack.Count || (depth == 0 && root != null))
					{
						Debug.LogError(fileName + ".prefab line " + (n + 1) + ": misplaced line (one root, two spaces per level)");
						continue;
					}
					bool inactive = body.StartsWith("!");
					if (inactive) body = body.Substring(1);
					int colon = body.IndexOf(':');
					string name = (colon < 0 ? body : body.Substring(0, colon)).Trim();
					GameObject go = new GameObject(name);
					if (depth == 0) root = go;
					else go.transform.SetParent(stack[depth - 1], false);
					if (colon >= 0)
						foreach (string spec in Split(body.Substring(colon + 1), false))
							AddComponent(go, spec, n + 1, fileName, assignments);
					if (inactive) go.SetActive(false);
					stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(go.transform);
				}
				foreach (Assignment a in assignments) Assign(a, root, fileName);
			}
			finally { GameObject.s_CreatingAssets = wasCreatingAssets; }
			if (root == null) Debug.LogError(fileName + ".prefab holds no object");
			return root;
		}

		static void AddComponent(GameObject go, string spec, int line, string fileName, List<Assignment> assignments)
		{
			int open = spec.IndexOf('(');
			string typeName = (open < 0 ? spec : spec.Substring(0, open)).Trim();
			if (typeName.Length == 0) return;
			Type type = FindType(typeName);
			if (type == null)
			{
				Debug.LogError(fileName + ".prefab line " + line + ": no component type " + typeName);
				return;
			}
			Component c = go.GetComponent(type);
			if (c == null || c.GetType() != type) c = go.AddComponent(type);
			if (c == null || open < 0) return;
			int close = spec.LastIndexOf(')');
			string args = spec.Substring(open + 1, (close > open ? close : spec.Length) - open - 1);
			foreach (string arg in Split(args, true))
			{
				int eq = arg.IndexOf('=');
				if (eq < 0) continue;
				assignments.Add(new Assignment { target = c, member = arg.Substring(0, eq).Trim(), value = Unquote(arg.Substring(eq + 1).Trim()), line = line });
			}
		}

		// Splits at commas outside quotes and brackets; for values, only at commas that start another "name=".
		static List<string> Split(string s, bool values)
		{
			var parts = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i < s.Length; i++)
			{
				char ch = s[i];
				if (ch == '"') quoted = !quoted;
				else if (quoted) continue;
				else if (ch == '(') depth++;
				else if (ch == ')') depth--;
				else if (ch == ',' && depth <= 0 && (!values || Regex.IsMatch(s.Substring(i + 1), @"^\s*[A-Za-z_][A-Za-z0-9_]*\s*=")))
				{
					parts.Add(s.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			string last = s.Substring(start).Trim();
			if (last.Length > 0) parts.Add(last);
			return parts;
		}

		static string Unquote(string v)
		{
			if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2);
			return v.Replace("\\n", "\n");
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		// A component type by name: the scripts' own (Assembly-CSharp) first, then the engine's, then any other.
		internal static Type FindType(string name)
		{
			Type found;
			if (s_Types.TryGetValue(name, out found)) return found;
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			var assemblies = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			assemblies.Sort((a, b) => Rank(a).CompareTo(Rank(b)));
			foreach (Assembly a in assemblies)
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
					{
						s_Types[name] = t;
						return t;
					}
			}
			return null;
		}

		static int Rank(Assembly a)
		{
			string n = a.GetName().Name;
			return n == "Assembly-CSharp" ? 0 : a == typeof(Object).Assembly ? 1 : 2;
		}

		static void Assign(Assignment a, GameObject root, string fileName)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			EventSystems.EventTriggerType id;
			if (a.target is EventSystems.EventTrigger && Enum.TryParse(a.member, out id))
			{
				var entry = new EventSystems.EventTrigger.Entry { eventID = id };
				if (AddCalls(entry.callback, a.value, root)) ((EventSystems.EventTrigger)a.target).triggers.Add(entry);
				else Debug.LogError(fileName + ".prefab line " + a.line + ": can't bind " + a.member + "=" + a.value);
				return;
			}
			for (Type t = a.target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(a.member, flags | BindingFlags.DeclaredOnly);
				PropertyInfo p = f == null ? t.GetProperty(a.member, flags | BindingFlags.DeclaredOnly) : null;
				Type memberType = f != null ? f.FieldType : p != null ? p.PropertyType : null;
				if (memberType != null && typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(memberType))
				{
					var ev = (UnityEngine.Events.UnityEventBase)(f != null ? f.GetValue(a.target) : p.GetValue(a.target));
					if (ev != null && AddCalls(ev, a.value, root)) return;
					Debug.LogError(fileName + ".prefab line " + a.line + ": can't bind " + a.member + "=" + a.value);
					return;
				}
				if (f == null && (p == null || !p.CanWrite)) continue;
				object value;
				if (!TryConvert(a.value, memberType, root, out value))
				{
					Debug.LogError(fileName + ".prefab line " + a.line + ": can't read " + a.member + "=" + a.value + " as " + memberType.Name);
					return;
				}
				if (f != null) f.SetValue(a.target, value);
				else p.SetValue(a.target, value);
				return;
			}
			Debug.LogError(fileName + ".prefab line " + a.line + ": " + a.target.GetType().Name + " has no member " + a.member);
		}

		// "Path/To/Object/Component.Method[(argument)]; ...": the calls a view binds to an event (path "." or none: the root).
		static bool AddCalls(UnityEngine.Events.UnityEventBase ev, string spec, GameObject root)
		{
			foreach (string part in spec.Split(';'))
			{
				string call = part.Trim();
				var pc = new UnityEngine.Events.PersistentCall();
				int open = call.IndexOf('(');
				if (open >= 0)
				{
					pc.hasArgument = true;
					pc.argument = Unquote(call.Substring(open + 1, call.LastIndexOf(')') - open - 1).Trim());
					call = call.Substring(0, open);
				}
				int slash = call.LastIndexOf('/');
				string path = slash < 0 ? "." : call.Substring(0, slash);
				string[] cm = call.Substring(slash + 1).Split('.');
				Transform t = path == "." ? root.transform : root.transform.Find(path);
				Type type = cm.Length == 2 ? (cm[0] == "GameObject" ? typeof(GameObject) : FindType(cm[0])) : null;
				if (t == null || type == null) return false;
				pc.target = type == typeof(GameObject) ? (Object)t.gameObject : t.GetComponent(type);
				pc.methodName = cm[1];
				if (pc.target == null) return false;
				ev.m_PersistentCalls.Add(pc);
			}
			return true;
		}

		static bool TryConvert(string s, Type type, GameObject root, out object value)
		{
			value = null;
			CultureInfo inv = CultureInfo.InvariantCulture;
			try
			{
				Type elem = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
				if (elem != null && s.StartsWith("[") && s.EndsWith("]"))
				{
					// "[a; b; c]": an array or list of values.
					string inner = s.Substring(1, s.Length - 2).Trim();
					string[] items = inner.Length == 0 ? new string[0] : inner.Split(';');
					var list = (System.Collections.IList)(type.IsArray ? Array.CreateInstance(elem, items.Length) : Activator.CreateInstance(type));
					for (int i = 0; i < items.Length; i++)
					{
						object item;
						if (!TryConvert(Unquote(items[i].Trim()), elem, root, out item)) return false;
						if (type.IsArray) list[i] = item; else list.Add(item);
					}
					value = list;
					return true;
				}
				if (type == typeof(string)) { value = s; return true; }
				if (s == "null" && !type.IsValueType) return true;
				if (type == typeof(bool)) { value = bool.Parse(s); return true; }
				if (type.IsEnum) { value = Enum.Parse(type, s, true); return true; }
				if (type.IsPrimitive || type == typeof(decimal)) { value = Convert.ChangeType(s, type, inv); return true; }
				if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Rect))
				{
					float[] f = Floats(s, 4);
					if (type == typeof(Vector2)) value = new Vector2(f[0], f[1]);
					else if (type == typeof(Vector3)) value = new Vector3(f[0], f[1], f[2]);
					else if (type == typeof(Vector4)) value = new Vector4(f[0], f[1], f[2], f[3]);
					else value = new Rect(f[0], f[1], f[2], f[3]);
					return true;
				}
				if (type == typeof(Color) || type == typeof(Color32))
				{
					Color c;
					if (!ParseColor(s, out c)) return false;
					value = type == typeof(Color) ? (object)c : (Color32)c;
					return true;
				}
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					Transform t = s == "." ? root.transform : root.transform.Find(s);
					if (t == null) return false;
					value = type == typeof(GameObject) ? (object)t.gameObject : t.GetComponent(type);
					return value != null;
				}
				if (type == typeof(Material))
				{
					// A material is given by its shader's name.
					value = new Material(Shader.Find(s));
					return true;
				}
				if (typeof(Object).IsAssignableFrom(type))
				{
					value = Resources.Load(s, type);
					return value != null;
				}
			}
			catch (FormatException) { }
			catch (ArgumentException) { }
			catch (OverflowException) { }
			return false;
		}

		static float[] Floats(string s, int count)
		{
			float[] r = new float[count];
			string[] parts = s.Split(',');
			for (int i = 0; i < parts.Length && i < count; i++) r[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
			return r;
		}

		// "#RRGGBB", "#RRGGBBAA", "r,g,b[,a]" (0..1) or a Color name (white, red...).
		static bool ParseColor(string s, out Color c)
		{
			c = Color.white;
			if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9))
			{
				byte[] b = new byte[4] { 0, 0, 0, 255 };
				for (int i = 0; i < (s.Length - 1) / 2; i++) b[i] = byte.Parse(s.Substring(1 + 2 * i, 2), NumberStyles.HexNumber);
				c = new Color32(b[0], b[1], b[2], b[3]);
				return true;
			}
			if (s.Contains(","))
			{
				float[] f = Floats(s, 4);
				c = new Color(f[0], f[1], f[2], s.Split(',').Length > 3 ? f[3] : 1f);
				return true;
			}
			PropertyInfo named = typeof(Color).GetProperty(s, BindingFlags.Public | BindingFlags.Static);
			if (named == null || named.PropertyType != typeof(Color)) return false;
			c = (Color)named.GetValue(null);
			return true;
		}
	}
}
