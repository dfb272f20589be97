// Plain stand-in for Unity, written here: UnityEngine.SceneManagement (scenes by name or build index, loaded at the end of
// the frame; a scene's content comes from SceneManager.sceneBuilders, else it loads empty).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal SceneManager.SceneData m_Data;

		internal Scene(SceneManager.SceneData data) { m_Data = data; }

		public string name => m_Data != null ? m_Data.Name : null;
		public int buildIndex => m_Data != null ? m_Data.BuildIndex : -1;
		public bool isLoaded => m_Data != null && m_Data.loaded;
		public string path => m_Data != null ? "Assets/Scenes/" + m_Data.Name + ".unity" : "";
		public int handle => m_Data != null ? m_Data.handle : 0;
		public bool IsValid() => m_Data != null;

		public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
		public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
		public override bool Equals(object other) => other is Scene s && s.m_Data == m_Data;
		public override int GetHashCode() => handle;
	}

	public static class SceneManager
	{
		internal class SceneData
		{
			public string name;      // null: the first scene of the build list, open from the start
			public int buildIndex;
			public bool loaded = true;
			public int handle;
			public string Name => name ?? (buildScenes.Count > 0 ? buildScenes[0] : "");
			public int BuildIndex => name == null ? (buildScenes.Count > 0 ? 0 : -1) : buildIndex;
		}

		class PendingLoad
		{
			public string name;
			public int buildIndex;
			public LoadSceneMode mode;
			public AsyncOperation op;
			public bool isAsync;
			public int frames;
		}

		// The build settings: scene names by build index. Set by the start program or a test after PlayerLoop.Reset.
		public static List<string> buildScenes = new List<string>();
		// What a scene holds: called when it loads (after the old scene's objects are gone), by scene name.
		public static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		static readonly List<SceneData> s_Loaded = new List<SceneData>();
		static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
		static SceneData s_Active;
		static int s_NextHandle;

		static SceneManager() { ResetState(); }

		internal static void ResetState()
		{
			buildScenes = new List<string>();
			sceneBuilders = new Dictionary<string, Action>();
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
			s_Loaded.Clear();
			s_Pending.Clear();
			s_NextHandle = 0;
			s_Active = new SceneData { handle = ++s_NextHandle };
			s_Loaded.Add(s_Active);
		}

		public static int sceneCount => s_Loaded.Count;
		public static int sceneCountInBuildSettings => buildScenes.Count;
		public static Scene GetActiveScene() => new Scene(s_Active);
		public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);
		public static Scene GetSceneByName(string name)
		{
			foreach (SceneData d in s_Loaded) if (d.Name == name) return new Scene(d);
			return new Scene();
		}
		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			foreach (SceneData d in s_Loaded) if (d.BuildIndex == buildIndex) return new Scene(d);
			return new Scene();
		}
		public static bool SetActiveScene(Scene scene)
		{
			if (scene.m_Data == null || !scene.m_Data.loaded) return false;
			Scene old = GetActiveScene();
			s_Active = scene.m_Data;
			if (old != scene && activeSceneChanged != null) activeSceneChanged(old, scene);
			return true;
		}

		public static void LoadScene(string sceneName) { Request(sceneName, -1, LoadSceneMode.Single, false); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(sceneName, -1, mode, false); }
		public static void LoadScene(int sceneBuildIndex) { Request(null, sceneBuildIndex, LoadSceneMode.Single, false); }
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Request(null, sceneBuildIndex, mode, false); }
		public static AsyncOperation LoadSceneAsync(string sceneName) => Request(sceneName, -1, LoadSceneMode.Single, true);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Request(sceneName, -1, mode, true);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Request(null, sceneBuildIndex, LoadSceneMode.Single, true);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Request(null, sceneBuildIndex, mode, true);

		// A scene is known by the build list, or by a builder alone (build index -1).
		static AsyncOperation Request(string name, int index, LoadSceneMode mode, bool isAsync)
		{
			if (name == null)
			{
				if (index < 0 || index >= buildScenes.Count)
				{
					Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
					return null;
				}
				name = buildScenes[index];
			}
			else
			{
				index = buildScenes.IndexOf(name);
				if (index < 0 && !sceneBuilders.ContainsKey(name))
				{
					Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
					return null;
				}
			}
			var load = new PendingLoad { name = name, buildIndex = index, mode = mode, op = new AsyncOperation(), isAsync = isAsync };
			s_Pending.Add(load);
			return load.op;
		}

		// End of frame (PlayerLoop): a LoadScene asked for this frame loads now; an async load reports progress 0.9 at the
		// end of its first frame and loads at the end of the next one (or once allowSceneActivation is set again).
		internal static void ProcessPendingLoads()
		{
			foreach (PendingLoad load in s_Pending.ToArray())
			{
				if (!s_Pending.Contains(load)) continue;
				if (load.isAsync && (load.frames++ == 0 || !load.op.allowSceneActivation))
				{
					load.op.SetProgress(0.9f);
					continue;
				}
				s_Pending.Remove(load);
				Load(load);
				load.op.Finish();
			}
		}

		static void Load(PendingLoad load)
		{
			Scene oldActive = GetActiveScene();
			var data = new SceneData { name = load.name, buildIndex = load.buildIndex, handle = ++s_NextHandle };
			if (load.mode == LoadSceneMode.Single)
			{
				GameObject.DestroySceneObjects();
				foreach (SceneData d in s_Loaded.ToArray())
				{
					d.loaded = false;
					if (sceneUnloaded != null) sceneUnloaded(new Scene(d));
				}
				s_Loaded.Clear();
				s_Active = data;
			}
			s_Loaded.Add(data);
			Action build;
			if (sceneBuilders.TryGetValue(load.name, out build) && build != null) build();
			else Debug.Log("Scene '" + load.name + "' loaded empty: nothing builds its content.");
			Scene scene = new Scene(data);
			if (sceneLoaded != null) sceneLoaded(scene, load.mode);
			if (load.mode == LoadSceneMode.Single && activeSceneChanged != null) activeSceneChanged(oldActive, scene);
		}
	}
}
