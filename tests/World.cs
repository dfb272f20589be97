using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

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

	public static Vector2 ScreenCenter(GameObject go)
	{
		RectTransform rt = go.transform as RectTransform;
		if (rt == null)
			return Camera.main.WorldToScreenPoint(go.transform.position);
		Vector3[] c = new Vector3[4];
		rt.GetWorldCorners(c);
		return (c[0] + c[2]) / 2f;
	}

	public static void Click(GameObject go) { Click(ScreenCenter(go)); }

	public static void Click(Vector2 at, int button = 0)
	{
		PlayerLoop.SetMousePosition(at.x, at.y);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(button, true);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(button, false);
		PlayerLoop.RunFrames(1);
	}

	public static void Drag(Vector2 from, Vector2 to, int steps = 10, int button = 0)
	{
		PlayerLoop.SetMousePosition(from.x, from.y);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(button, true);
		PlayerLoop.RunFrames(1);
		for (int i = 1; i <= steps; i++)
		{
			Vector2 p = Vector2.Lerp(from, to, i / (float)steps);
			PlayerLoop.SetMousePosition(p.x, p.y);
			PlayerLoop.RunFrames(1);
		}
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
