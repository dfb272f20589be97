using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
