using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Annotations on the 3D view of a lesson scene: freehand strokes, text notes and the eraser, drawn on an anchor of the
// selected object for the current step and view, kept per step, and saved and restored with the class file.
public class AnnotationTests
{
	// The lesson scene: the camera rig on the Main Camera, the event system, "Managers" with the interface (it makes
	// the annotation menu), the side panel's "HtmlManager" and a selectable polygon, focused by a click.
	static GameObject OpenLessonScene()
	{
		UnityEngine.SceneManagement.SceneManager.sceneBuilders["Poligonos"] = () =>
		{
			GameObject cam = new GameObject("Main Camera");
			cam.SetActive(false);
			cam.AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0, 0, -10);
			cam.AddComponent<MCSGDefault>();
			cam.SetActive(true);
			World.EventSystem();
			new GameObject("Managers").AddComponent<InterfaceInitializer>();
			new GameObject("HtmlManager").AddComponent<SideHtmlContentManager>();
			GameObject polygon = new GameObject("Poligono");
			polygon.SetActive(false);
			polygon.AddComponent<BoxCollider>();
			MCTGDefault target = polygon.AddComponent<MCTGDefault>();
			target.cameraPosition = new GameObject("Camera Anchor").transform;
			target.cameraPosition.SetParent(polygon.transform, false);
			target.cameraPosition.localPosition = new Vector3(0, 0, -6);
			target.center = new GameObject("Center").transform;
			target.center.SetParent(polygon.transform, false);
			polygon.SetActive(true);
		};
		UnityEngine.SceneManagement.SceneManager.LoadScene("Poligonos");
		PlayerLoop.RunFrames(60);
		GameObject poligono = GameObject.Find("Poligono");
		World.Click(poligono);
		PlayerLoop.RunFrames(90);
		return poligono;
	}

	static Transform Menu { get { return CanvasManager.GetOverlayCanvasGO().transform.Find("AnnotationMenu"); } }

	static void ClickMenu(string path) { World.Click(Menu.Find(path).gameObject); }

	static List<LineRenderer> Strokes(GameObject target)
	{
		var list = new List<LineRenderer>();
		foreach (LineRenderer lr in target.GetComponentsInChildren<LineRenderer>(true))
			if (lr.name.StartsWith("Line") && lr.positionCount > 1) list.Add(lr);
		return list;
	}

	[Fact]
	public void FreehandDragDrawsAStrokeInTheChosenColourAndWidth()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		Assert.Equal(new Vector3(0, 0, -6), Camera.main.transform.position);

		ClickMenu("ColorBtn");
		ClickMenu("ColorPicker/Red");
		ClickMenu("SizeBtn");
		Menu.Find("SizeSlider").GetComponent<Slider>().value = 0.5f;
		Assert.Equal("14", Menu.Find("SizeBtn/SizeText").GetComponent<Text>().text);
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 300), new Vector2(800, 400), 12);

		List<LineRenderer> strokes = Strokes(poligono);
		Assert.Single(strokes);
		LineRenderer stroke = strokes[0];
		Assert.Matches("^Line[0-9]{3}$", stroke.name);
		Assert.Equal(Color.red, stroke.material.color);
		// Width 0.03 + 0.22 * 0.5, scaled by the anchor: its plane is halfway to the pivot, 3 of the default 6 units.
		Assert.Equal(0.07f, stroke.startWidth, 4);
		Vector3 first = Camera.main.WorldToScreenPoint(stroke.GetPosition(0));
		Vector3 last = Camera.main.WorldToScreenPoint(stroke.GetPosition(stroke.positionCount - 1));
		Assert.Equal(3f, first.z, 2);
		Assert.True(Vector2.Distance(last, new Vector2(800, 400)) < 1f, last.ToString());
		Assert.True(first.x < 560 && first.x >= 500, first.ToString());
		AnnotationAnchor anchor = poligono.GetComponent<AnnotationAnchor>();
		Assert.Equal("defPoligonos", anchor.stepId);
		Assert.Equal(new Vector3(0, 0, -6), anchor.lookThrough);
	}

	[Fact]
	public void TextToolPlacesANoteThatKeepsItsTextStyleAndSize()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("TextBtn");
		Transform note = CanvasManager.GetWorldCanvasGO().transform.Find("PoligonoTextAnn000");
		Assert.NotNull(note);
		Assert.Equal(new Vector3(0, 0, -3), note.position);
		Assert.True(Menu.Find("EndEditBtn").gameObject.activeSelf);

		note.Find("Input").GetComponent<InputField>().TypeText("Lados iguais");
		note.Find("StyleBar/Bold").GetComponent<Toggle>().isOn = true;
		note.Find("SizeSlider").GetComponent<Slider>().value = 20;
		ClickMenu("EndEditBtn");

		Text shown = note.Find("Display").GetComponent<Text>();
		Assert.Equal("Lados iguais", shown.text);
		Assert.Equal(FontStyle.Bold, shown.fontStyle);
		Assert.Equal(20, shown.fontSize);
		Assert.False(note.Find("Input").gameObject.activeSelf);
		Assert.False(Menu.Find("EndEditBtn").gameObject.activeSelf);
		// A note alone keeps its anchor when the edit ends.
		PlayerLoop.RunFrames(1);
		Assert.NotNull(poligono.GetComponent<AnnotationAnchor>());
	}

	// The screen x range of each stroke, left to right.
	static List<Vector2> Spans(GameObject target)
	{
		var spans = new List<Vector2>();
		foreach (LineRenderer lr in Strokes(target))
		{
			float a = Camera.main.WorldToScreenPoint(lr.GetPosition(0)).x;
			float b = Camera.main.WorldToScreenPoint(lr.GetPosition(lr.positionCount - 1)).x;
			spans.Add(new Vector2(Mathf.Min(a, b), Mathf.Max(a, b)));
		}
		spans.Sort((p, q) => p.x.CompareTo(q.x));
		return spans;
	}

	[Fact]
	public void EraserCutsTheStrokesItCrossesAndDropsShortLeftovers()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(400, 350), new Vector2(880, 350), 12);
		ClickMenu("EraseBtn");
		Assert.True(Menu.Find("EraseBtn").GetComponent<Toggle>().isOn);

		World.Drag(new Vector2(640, 250), new Vector2(640, 470), 6);
		List<Vector2> spans = Spans(poligono);
		Assert.Equal(2, spans.Count);
		Assert.Equal(440f, spans[0].x, 1);
		Assert.InRange(spans[0].y, 620f, 639f);
		Assert.InRange(spans[1].x, 641f, 660f);
		Assert.Equal(880f, spans[1].y, 1);

		// A cut 15 px from the end leaves a piece shorter than the pen: it goes; the next drag starts afresh.
		World.Drag(new Vector2(455, 250), new Vector2(455, 470), 6);
		spans = Spans(poligono);
		foreach (Vector2 v in spans) System.Console.WriteLine("DBG " + v);
		Assert.Equal(2, spans.Count);
		Assert.InRange(spans[0].x, 456f, 480f);
		Assert.InRange(spans[0].y, 620f, 639f);

		// Pen again: the stroke draws, the erased ones stay as they are.
		ClickMenu("EraseBtn");
		World.Drag(new Vector2(400, 500), new Vector2(600, 500), 6);
		Assert.Equal(3, Strokes(poligono).Count);
	}
}
