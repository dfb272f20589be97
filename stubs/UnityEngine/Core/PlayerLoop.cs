// Plain stand-in for Unity, written here: the player loop, a stand-in API (not Unity's) that the start program and the
// tests call to reset the world, run frames and give input for the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static partial class PlayerLoop
	{
		internal static readonly List<KeyValuePair<Object, float>> s_PendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<MonoBehaviour.Invocation> s_Invokes = new List<MonoBehaviour.Invocation>();
		static bool s_FocusSent;

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// What GUI.Label/GUI.Box drew in the last OnGUI pass.
		public static readonly List<string> GuiTexts = new List<string>();

		// Hooks: each owner implements its own in PlayerLoop.<Area>.cs.
		static partial void ResetScene();
		static partial void ResetUI();
		static partial void Reset3D();
		static partial void ResetNetworking();
		static partial void ProcessPointerEvents();
		static partial void ProcessMouseMessages();
		static partial void ProcessPhysicsMessages();
		static partial void AdvanceAnimation();
		static partial void LayoutPass();
		static partial void RenderCameras();
		static partial void ProcessSceneLoad();

		// A new world: every object gone, engine statics and the scripts' statics as at the start of a process.
		public static void Reset(string persistentDataPath = null)
		{
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;

			foreach (GameObject g in GameObject.s_All)
			{
				foreach (Component c in g.m_Components) c.m_Destroyed = true;
				g.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			GameObject.s_CreatingAssets = false;
			Coroutine.s_Running.Clear();
			s_Invokes.Clear();
			s_PendingDestroys.Clear();
			GuiTexts.Clear();
			QuitRequested = false;
			s_FocusSent = false;

			if (persistentDataPath == null)
				persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(persistentDataPath);
			Application.ResetState(persistentDataPath);
			Time.ResetState();
			Input.ResetState();
			Screen.ResetState();
			Random.InitState(0);
			PlayerPrefs.Load();

			ResetScene();
			ResetUI();
			Reset3D();
			ResetNetworking();
			ResetScriptStatics();
		}

		public static void RunFrames(int n = 1, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < n; i++) RunFrame(deltaTime);
		}

		static void RunFrame(float dt)
		{
			Time.BeginFrame(dt);
			Input.BeginFrame();

			RunStarts();
			if (!s_FocusSent) { s_FocusSent = true; Broadcast("OnApplicationFocus", true); }

			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-5f)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				Time.s_InFixedUpdate = true;
				try
				{
					Call("FixedUpdate");
					ProcessPhysicsMessages();
				}
				finally { Time.s_InFixedUpdate = false; }
			}

			ProcessPointerEvents();
			ProcessMouseMessages();
			Call("Update");
			Coroutine.Resume(false);
			MonoBehaviour.RunInvokes();
			AdvanceAnimation();
			LayoutPass();
			Call("LateUpdate");
			RenderCameras();
			GuiTexts.Clear();
			Call("OnGUI");
			Coroutine.Resume(true);
			ProcessDestroys();
			ProcessSceneLoad();
		}

		// Start for every awake, enabled behaviour on an active object that has not started yet.
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in Behaviours())
				{
					if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
					mb.m_Started = true;
					any = true;
					mb.CallMessage("Start");
				}
				if (!any) return;
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var r = new List<MonoBehaviour>();
			foreach (GameObject g in GameObject.s_All.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) r.Add(mb);
				}
			}
			return r;
		}

		// A per-frame message to every started, enabled behaviour on an active object.
		static void Call(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!Messages.Has(mb.GetType(), message)) continue;
				if (!mb.m_Started || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
				mb.CallMessage(message);
			}
		}

		// A message with an argument to every awake behaviour on an active object (OnApplicationQuit/Focus).
		internal static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.m_Awoken && !mb.m_Destroyed && Messages.Has(mb.GetType(), message)) mb.CallMessage(message, value, value != null);
		}

		static void ProcessDestroys()
		{
			var due = new List<Object>();
			s_PendingDestroys.RemoveAll(p => { if (p.Value <= Time.time) { due.Add(p.Key); return true; } return false; });
			foreach (Object o in due) Object.DestroyNow(o);
		}

		public static void SetScreenSize(int width, int height) { Screen.s_Width = width; Screen.s_Height = height; }
		public static void SetMousePosition(float x, float y) { Input.s_NextMouse = new Vector3(x, y, 0f); }
		public static void SetMouseButton(int button, bool pressed) { Input.s_NextButtons[button] = pressed; }
		public static void SetKey(KeyCode key, bool pressed) { if (pressed) Input.s_NextKeys.Add(key); else Input.s_NextKeys.Remove(key); }
		public static void SetScroll(float delta) { Input.s_NextScroll = delta; }
		public static void SetTouches(params Touch[] touches) { Input.s_NextTouches = touches ?? new Touch[0]; }
		// The app gains or loses focus: OnApplicationFocus(focus) to every behaviour.
		public static void SetFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

		// Runs a class's static initializer again (ConstructorInfo.Invoke does not re-run it; a direct call does).
		static readonly Dictionary<Type, Action> s_TypeInitializers = new Dictionary<Type, Action>();

		static void RunTypeInitializer(Type t)
		{
			try
			{
				Action run;
				if (!s_TypeInitializers.TryGetValue(t, out run))
				{
					var dm = new DynamicMethod("rerun_cctor", null, Type.EmptyTypes, t.Module, true);
					ILGenerator il = dm.GetILGenerator();
					il.Emit(OpCodes.Call, t.TypeInitializer);
					il.Emit(OpCodes.Ret);
					s_TypeInitializers[t] = run = (Action)dm.CreateDelegate(typeof(Action));
				}
				run();
			}
			catch (Exception) { }
		}

		// Static fields of the scripts' assemblies back to their defaults, then their static initializers again.
		static void ResetScriptStatics()
		{
			Assembly engine = typeof(Object).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a == engine || a.IsDynamic) continue;
				bool usesEngine = false, isTest = false;
				foreach (AssemblyName r in a.GetReferencedAssemblies())
				{
					if (r.Name == "UnityEngine") usesEngine = true;
					if (r.Name.StartsWith("xunit")) isTest = true;
				}
				if (!usesEngine || isTest) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
				foreach (Type t in types)
				{
					if (t.ContainsGenericParameters || t.IsEnum || t.IsInterface) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral) continue;
						try { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); }
						catch (Exception) { }
					}
					if (t.TypeInitializer != null) RunTypeInitializer(t);
				}
			}
		}
	}
}
