// The program's start: what Unity does when the app opens. It sets the build's scene list, loads the first scene
// (the licence activation screen) and runs the player loop of the engine stand-in. A console on standard input
// stands for the screen, mouse and keyboard:
//   click <path> | type <path> <text> | key <KeyCode> | mouse <x> <y> [down|up] | frames <n> | screen | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	// The build's scenes: the activation screen first, then the main scene selector, then the lessons.
	public static readonly string[] Scenes = { "Activation", "MainScene", "Poligonos", "PontoRetaPlano", "Solidos", "Funcoes", "Tutorial" };

	public static int Main(string[] args)
	{
		// The desktop player's user has a documents folder (the file browser's base folder lies in it).
		Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
		PlayerLoop.Reset(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "MathLessons"));
		Open();
		string line;
		while (!PlayerLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Command(line.Trim()))
				break;
			PlayerLoop.RunFrames(10);
		}
		return 0;
	}

	// Opens the app as the player does: the scene list, then scene 0.
	public static void Open()
	{
		SceneManager.buildScenes = new List<string>(Scenes);
		SceneManager.sceneBuilders["Activation"] = BuildActivationScene;
		SceneManager.LoadScene(0);
		PlayerLoop.RunFrames(2);
	}

	// The first scene: a camera, an event system and the activation screen (SecurityHtmlCheck with SecurityHelper).
	public static void BuildActivationScene()
	{
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
		GameObject screen = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ActivationScreen"));
		screen.name = "ActivationScreen";
	}

	static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		switch (w[0])
		{
		case "quit":
			return false;
		case "frames":
			PlayerLoop.RunFrames(w.Length > 1 ? int.Parse(w[1]) : 1);
			break;
		case "screen":
			PrintScreen();
			break;
		case "click":
			Click(w.Length > 1 ? w[1] : "");
			break;
		case "type":
			InputField field = Find<InputField>(w.Length > 1 ? w[1] : "");
			if (field != null)
				field.TypeText(w.Length > 2 ? w[2] : "");
			break;
		case "key":
			KeyCode key;
			if (w.Length < 2 || !Enum.TryParse(w[1], true, out key))
			{
				Console.WriteLine("no key " + (w.Length > 1 ? w[1] : ""));
				break;
			}
			PlayerLoop.SetKey(key, true);
			PlayerLoop.RunFrames(1);
			PlayerLoop.SetKey(key, false);
			break;
		case "mouse":
			string[] m = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (m.Length < 3)
				break;
			PlayerLoop.SetMousePosition(float.Parse(m[1], CultureInfo.InvariantCulture), float.Parse(m[2], CultureInfo.InvariantCulture));
			if (m.Length > 3)
				PlayerLoop.SetMouseButton(0, m[3] == "down");
			break;
		default:
			Console.WriteLine("commands: click <path>, type <path> <text>, key <KeyCode>, mouse <x> <y> [down|up], frames <n>, screen, quit");
			break;
		}
		return true;
	}

	static T Find<T>(string path) where T : Component
	{
		GameObject go = GameObject.Find(path);
		T found = go != null ? go.GetComponent<T>() : null;
		if (found == null)
			Console.WriteLine("no " + typeof(T).Name + " at " + path);
		return found;
	}

	// Presses and releases the pointer at the centre of the object's screen rect (or of its 3D position on screen).
	static void Click(string path)
	{
		GameObject go = GameObject.Find(path);
		if (go == null)
		{
			Console.WriteLine("no object at " + path);
			return;
		}
		Vector3 at;
		RectTransform rt = go.transform as RectTransform;
		if (rt != null)
			at = ScreenRect(rt).center;
		else if (Camera.main != null)
			at = Camera.main.WorldToScreenPoint(go.transform.position);
		else
			return;
		PlayerLoop.SetMousePosition(at.x, at.y);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(0, true);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetMouseButton(0, false);
	}

	static Rect ScreenRect(RectTransform rt)
	{
		Vector3[] c = new Vector3[4];
		rt.GetWorldCorners(c);
		return Rect.MinMaxRect(c[0].x, c[0].y, c[2].x, c[2].y);
	}

	// The active texts and buttons of the screen, top to bottom.
	static void PrintScreen()
	{
		var items = new List<KeyValuePair<Rect, string>>();
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (text.isActiveAndEnabled && text.text.Length > 0 && text.GetComponentInParent<Button>() == null)
				items.Add(new KeyValuePair<Rect, string>(ScreenRect(text.rectTransform), text.text.Replace("\n", " / ")));
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
		{
			if (!button.isActiveAndEnabled)
				continue;
			Text label = button.GetComponentInChildren<Text>();
			items.Add(new KeyValuePair<Rect, string>(ScreenRect((RectTransform)button.transform), "[" + PathOf(button.transform) + "] " + (label != null ? label.text : "")));
		}
		items.Sort((a, b) => a.Key.yMax != b.Key.yMax ? b.Key.yMax.CompareTo(a.Key.yMax) : a.Key.xMin.CompareTo(b.Key.xMin));
		foreach (var item in items)
			Console.WriteLine(item.Value);
		foreach (string gui in PlayerLoop.GuiTexts)
			Console.WriteLine(gui);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
