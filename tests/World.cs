using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Starts each test in a new world with its own data folder (the app also writes into the folder's parent), and
// drives the pointer and keys the way a user does, through the player loop's input.
static class World
{
	public static string Reset()
	{
		string data = Path.Combine(Path.GetTempPath(), "mathlessons-tests", Guid.NewGuid().ToString("N"), "data");
		PlayerLoop.Reset(data);
		SceneManager.buildScenes.AddRange(Program.Scenes);
		return data;
	}

	// The interface's overlay canvas.
	public static Transform Canvas { get { return CanvasManager.GetOverlayCanvasGO().transform; } }

	public static Camera MainCamera(Vector3 position, Vector3 lookAt)
	{
		GameObject go = new GameObject("Main Camera", typeof(Camera));
		go.tag = "MainCamera";
		go.transform.position = position;
		go.transform.LookAt(lookAt);
		return go.GetComponent<Camera>();
	}

	public static EventSystem EventSystem()
	{
		return new GameObject("EventSystem", typeof(EventSystem)).GetComponent<EventSystem>();
	}

	// A lesson scene as the app loads it: the Main Camera with the camera rig (MCSGDefault, which adds MCam and the mouse
	// controls) or with MCam alone, the event system, "Managers" with the interface, the side panel's "HtmlManager", then
	// the scene's own objects; loaded and run for some frames.
	public static MCam Lesson(Action objects = null, string scene = "Poligonos", bool rig = false, int frames = 15)
	{
		LessonScene(scene, objects, rig);
		SceneManager.LoadScene(scene);
		PlayerLoop.RunFrames(frames);
		return MCam.GetInstance();
	}

	// What the lesson scene holds, built when it loads.
	public static void LessonScene(string scene, Action objects = null, bool rig = false)
	{
		SceneManager.sceneBuilders[scene] = () =>
		{
			GameObject cam = MainCamera(new Vector3(0, 0, -10), Vector3.zero).gameObject;
			if (rig) cam.AddComponent<MCSGDefault>();
			else cam.AddComponent<MCam>();
			EventSystem();
			new GameObject("Managers").AddComponent<InterfaceInitializer>();
			new GameObject("HtmlManager").AddComponent<SideHtmlContentManager>();
			if (objects != null) objects();
		};
	}

	// A selectable object as a lesson scene holds it, left inactive: a collider (none for size 0), MCTGDefault with its
	// camera anchor and centre.
	public static MCTGDefault Selectable(string name, Vector3 position, Vector3 anchor, Transform parent = null, float size = 1f)
	{
		MCTGDefault target = Inactive<MCTGDefault>(name);
		target.transform.SetParent(parent, false);
		target.transform.position = position;
		if (size > 0)
			target.gameObject.AddComponent<BoxCollider>().size = Vector3.one * size;
		target.cameraPosition = new GameObject("Camera Anchor").transform;
		target.cameraPosition.SetParent(target.transform, false);
		target.cameraPosition.localPosition = anchor;
		target.center = new GameObject("Center").transform;
		target.center.SetParent(target.transform, false);
		return target;
	}

	// A step chosen elsewhere (top menu, breadcrumbs), and the frames that show and lay out what it brings.
	public static void SelectStep(string id)
	{
		TrackManager.SelectStepById(id);
		PlayerLoop.RunFrames(2);
	}

	// A component on a new inactive object, so its inspector fields can be set before it wakes.
	public static T Inactive<T>(string name, GameObject parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	public static string[] Names(Transform parent)
	{
		var names = new List<string>();
		foreach (Transform child in parent) names.Add(child.name);
		return names.ToArray();
	}

	public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-4f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
	}

	// What the code wrote to the log (the console) while it ran.
	public static string Log(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { run(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	// Where a user clicks the object: a UI rect under a screen canvas at the centre of its part inside the masks above it
	// (the whole rect if none of it shows); anything else, or under a world-space canvas, through Camera.main.
	public static Vector2 ScreenCenter(GameObject go)
	{
		RectTransform rt = go.transform as RectTransform;
		if (rt == null)
			return Camera.main.WorldToScreenPoint(go.transform.position);
		Vector3[] c = new Vector3[4];
		rt.GetWorldCorners(c);
		Canvas canvas = go.GetComponentInParent<Canvas>();
		if (canvas != null && canvas.rootCanvas.renderMode == RenderMode.WorldSpace)
			return Camera.main.WorldToScreenPoint((c[0] + c[2]) / 2f);
		Rect whole = Rect.MinMaxRect(c[0].x, c[0].y, c[2].x, c[2].y), shown = whole;
		for (Transform t = rt.parent; t != null; t = t.parent)
			if (t.GetComponent<Mask>() != null || t.GetComponent<RectMask2D>() != null)
			{
				((RectTransform)t).GetWorldCorners(c);
				shown = Rect.MinMaxRect(Mathf.Max(shown.xMin, c[0].x), Mathf.Max(shown.yMin, c[0].y), Mathf.Min(shown.xMax, c[2].x), Mathf.Min(shown.yMax, c[2].y));
			}
		return shown.width > 0f && shown.height > 0f ? shown.center : whole.center;
	}

	public static void Click(GameObject go) { Click(ScreenCenter(go)); }

	public static void Click(Vector2 at, int button = 0)
	{
		Hold(at, at, 0, button);
		Release(button);
	}

	public static void Drag(Vector2 from, Vector2 to, int steps = 10, int button = 0)
	{
		Hold(from, from, 0, button);
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
			PlayerLoop.SetMousePosition(p.x, p.y);
			PlayerLoop.RunFrames(1);
		}
		Release(button);
	}

	// Presses at from, moves to to and holds there for some frames; the button stays down until Release.
	public static void Hold(Vector2 from, Vector2 to, int frames = 1, int button = 0)
	{
		PlayerLoop.SetMousePosition(from.x, from.y);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(button, true);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMousePosition(to.x, to.y);
		PlayerLoop.RunFrames(frames);
	}

	public static void Release(int button = 0)
	{
		PlayerLoop.SetMouseButton(button, false);
		PlayerLoop.RunFrames(1);
	}

	public static void Key(KeyCode key)
	{
		PlayerLoop.SetKey(key, true);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetKey(key, false);
		PlayerLoop.RunFrames(1);
	}
}
