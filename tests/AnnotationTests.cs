/*
 * Exercises lesson annotations end to end through simulated clicks and drags: drawing with the
 * freehand pen, placing text notes, erasing, switching steps and views, and saving and restoring
 * the class file. OpenLessonScene builds a lesson with a selectable polygon and clicks it, so
 * tools have a selected object. Helpers reach the annotation menu under the canvas, collect a
 * target's stroke LineRenderers, measure their screen spans and find the AnnotationAnchor for a
 * step. Each test starts from World.Reset, and drags are given in screen pixels, so the expected
 * numbers depend on the camera staying at (0, 0, -6).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Annotations on the 3D view of a lesson scene: freehand strokes, text notes and the eraser, drawn on an anchor of the
// selected object for the current step and view, kept per step, and saved and restored with the class file.
public class AnnotationTests
{
	// The lesson scene with the camera rig and a selectable polygon, focused by a click.
	static GameObject OpenLessonScene()
	{
		// The click selects the polygon; the 90 frames that follow give any camera move time to
		// end before a tool is used.
		World.Lesson(() => World.Selectable("Poligono", Vector3.zero, new Vector3(0, 0, -6)).gameObject.SetActive(true), rig: true, frames: 60);
		GameObject poligono = GameObject.Find("Poligono");
		World.Click(poligono);
		PlayerLoop.RunFrames(90);
		return poligono;
	}

	static Transform Menu { get { return World.Canvas.Find("AnnotationMenu"); } }

	static void ClickMenu(string path) { World.Click(Menu.Find(path).gameObject); }

	static List<LineRenderer> Strokes(GameObject target)
	{
		var list = new List<LineRenderer>();
		// Only objects named Line… with at least two points count as strokes, so a stroke begun
		// but not drawn is skipped; inactive children are included, so hidden steps' strokes are
		// found too.
		foreach (LineRenderer lr in target.GetComponentsInChildren<LineRenderer>(true))
			if (lr.name.StartsWith("Line") && lr.positionCount > 1) list.Add(lr);
		return list;
	}

	// The screen x range of each stroke, left to right.
	static List<Vector2> Spans(GameObject target)
	{
		var spans = new List<Vector2>();
		foreach (LineRenderer lr in Strokes(target))
		{
			// Each span runs from the smaller to the larger screen x of a stroke's end points,
			// whatever way it was drawn; sorting by left edge orders pieces left to right.
			float a = Camera.main.WorldToScreenPoint(lr.GetPosition(0)).x;
			float b = Camera.main.WorldToScreenPoint(lr.GetPosition(lr.positionCount - 1)).x;
			spans.Add(new Vector2(Mathf.Min(a, b), Mathf.Max(a, b)));
		}
		spans.Sort((p, q) => p.x.CompareTo(q.x));
		return spans;
	}

	static void ClickTopMenu(string button)
	{
		World.Click(World.Canvas.Find("TopMenu/" + button).gameObject);
		// Two frames let the step change take effect before the next check.
		PlayerLoop.RunFrames(2);
	}

	static AnnotationAnchor AnchorOf(string stepId, GameObject target)
	{
		// A target can carry several anchors; this returns the first one for the step, or null.
		foreach (AnnotationAnchor anchor in target.GetComponents<AnnotationAnchor>())
			if (anchor.stepId == stepId) return anchor;
		return null;
	}

	[Fact]
	public void FreehandDragDrawsAStrokeInTheChosenColourAndWidth()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		// The pixel values below rely on the camera still being at its start position after the
		// selection.
		Assert.Equal(new Vector3(0, 0, -6), Camera.main.transform.position);

		ClickMenu("ColorBtn");
		ClickMenu("ColorPicker/Red");
		ClickMenu("SizeBtn");
		Menu.Find("SizeSlider").GetComponent<Slider>().value = 0.5f;
		Assert.Equal("14", Menu.Find("SizeBtn/SizeText").GetComponent<Text>().text);
		ClickMenu("FreehandBtn");
		// The test accepts a first point from 500 to 560 px and a last point within 1 px of the
		// release at (800, 400).
		World.Drag(new Vector2(500, 300), new Vector2(800, 400), 12);

		List<LineRenderer> strokes = Strokes(poligono);
		Assert.Single(strokes);
		LineRenderer stroke = strokes[0];
		// Strokes are named "Line" plus three digits.
		Assert.Matches("^Line[0-9]{3}$", stroke.name);
		Assert.Equal(Color.red, stroke.material.color);
		// Width 0.03 + 0.22 * 0.5, scaled by the anchor: its plane is halfway to the pivot, 3 of the default 6 units.
		Assert.Equal(0.07f, stroke.startWidth, 4);
		// Worked: 0.03 + 0.22 * 0.5 = 0.14 at full distance, times 3/6, gives 0.07; the first
		// point's screen depth of 3 confirms the anchor plane.
		Vector3 first = Camera.main.WorldToScreenPoint(stroke.GetPosition(0));
		Vector3 last = Camera.main.WorldToScreenPoint(stroke.GetPosition(stroke.positionCount - 1));
		Assert.Equal(3f, first.z, 2);
		Assert.True(Vector2.Distance(last, new Vector2(800, 400)) < 1f, last.ToString());
		Assert.True(first.x < 560 && first.x >= 500, first.ToString());
		AnnotationAnchor anchor = poligono.GetComponent<AnnotationAnchor>();
		// The anchor records the step it was drawn in and the camera position it was seen from,
		// which the view test uses to decide on reuse.
		Assert.Equal("defPoligonos", anchor.stepId);
		Assert.Equal(new Vector3(0, 0, -6), anchor.lookThrough);
	}

	[Fact]
	public void TextToolPlacesANoteThatKeepsItsTextStyleAndSize()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("TextBtn");
		// Notes live on the world canvas, named by target plus "TextAnn" and three digits, and
		// start at (0, 0, -3), on the same halfway plane as strokes.
		Transform note = CanvasManager.GetWorldCanvasGO().transform.Find("PoligonoTextAnn000");
		Assert.NotNull(note);
		Assert.Equal(new Vector3(0, 0, -3), note.position);
		// While a note is edited, EndEditBtn shows; ending the edit copies the input's text, the
		// bold style and size 20 to Display and hides the input.
		Assert.True(Menu.Find("EndEditBtn").gameObject.activeSelf);

		note.Find("Input").GetComponent<InputField>().TypeText("Lados iguais");
		World.Click(note.Find("StyleBar/Bold").gameObject);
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

	[Fact]
	public void PenAndTextDoNothingWhileNoObjectIsSelected()
	{
		World.Reset();
		World.Lesson(() => World.Selectable("Poligono", Vector3.zero, new Vector3(0, 0, -6)).gameObject.SetActive(true), rig: true, frames: 60);
		// The log is captured while the pen and text are pressed with nothing selected; the test
		// expects no exception, no edit mode and no pen feedback.
		string log = World.Log(() => { ClickMenu("FreehandBtn"); ClickMenu("TextBtn"); });

		Assert.DoesNotContain("Exception", log);
		Assert.False(AnnotationManagerMk2.editing);
		Assert.False(Menu.Find("FreehandBtn/Feedback").GetComponent<Image>().enabled);
	}

	[Fact]
	public void EraserCutsTheStrokesItCrossesAndDropsShortLeftovers()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("FreehandBtn");
		// One stroke at y 380; with 480 px over 12 steps it records from 440, one 40 px step past
		// the press, as the 440 below shows.
		World.Drag(new Vector2(400, 380), new Vector2(880, 380), 12);
		ClickMenu("EraseBtn");
		Assert.True(Menu.Find("EraseBtn").GetComponent<Toggle>().isOn);

		// A vertical erase at x 640 splits the stroke into about 440-630 and 650-880, leaving a
		// gap on each side of the cut.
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
		Assert.Equal(2, spans.Count);
		Assert.InRange(spans[0].x, 456f, 480f);
		Assert.InRange(spans[0].y, 620f, 639f);

		// Pen again: the stroke draws, the erased ones stay as they are.
		ClickMenu("EraseBtn");
		World.Drag(new Vector2(400, 500), new Vector2(600, 500), 6);
		Assert.Equal(3, Strokes(poligono).Count);
	}

	[Fact]
	public void EraserUnderTheZoomLeavesThePiecesWhereTheyShow()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(400, 450), new Vector2(880, 450), 12);
		// Doubled about the view's centre, the stroke shows at y 540 from x 240 to 1120.
		AnnotationManagerMk2.instance.SetZoom(2f);
		ClickMenu("EraseBtn");
		// Worked, about the centre (640, 360): 440 maps to 640 + 2 * (440 - 640) = 240, 880 to
		// 1120 and y 450 to 540, so the cut must split the stroke without moving the points that
		// remain.
		World.Drag(new Vector2(640, 250), new Vector2(640, 700), 6);

		List<Vector2> spans = Spans(poligono);
		Assert.Equal(2, spans.Count);
		Assert.Equal(240f, spans[0].x, 0);
		Assert.Equal(1120f, spans[1].y, 0);
		foreach (LineRenderer lr in Strokes(poligono))
			Assert.Equal(540f, Camera.main.WorldToScreenPoint(lr.GetPosition(0)).y, 0);
	}

	[Fact]
	public void AnnotationsBelongToTheirStepAndTrashClearsTheCurrentOnes()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		// The first Next enters defPoligonos, so the stroke drawn next belongs to that step's
		// anchor.
		ClickTopMenu("NextButton");
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 300), new Vector2(800, 300), 6);
		ClickMenu("EndEditBtn");
		LineRenderer first = Strokes(poligono)[0];

		ClickTopMenu("NextButton");
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);
		// Changing step hides the earlier step's stroke and anchor without destroying them.
		Assert.False(first.gameObject.activeSelf);
		Assert.False(AnchorOf("defPoligonos", poligono).Showing());

		// An anchor left empty goes when the edit ends; the next one is drawn on for this step.
		ClickMenu("FreehandBtn");
		Assert.Equal(2, poligono.GetComponents<AnnotationAnchor>().Length);
		ClickMenu("EndEditBtn");
		Assert.Single(poligono.GetComponents<AnnotationAnchor>());
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 500), new Vector2(800, 500), 6);
		ClickMenu("EndEditBtn");
		// The new stroke is the one other than first; it hangs directly under the polygon next to
		// a classPoligonos anchor.
		LineRenderer second = Strokes(poligono).Find(lr => lr != first);
		Assert.Same(second.transform.parent, poligono.transform);
		Assert.NotNull(AnchorOf("classPoligonos", poligono));

		// Going back shows the first step's stroke again and hides the second's.
		ClickTopMenu("PrevButton");
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);

		// Trash, while editing the step's annotations: they go, the other step's stay.
		ClickMenu("FreehandBtn");
		// Trash destroys the current step's strokes and anchor, so first compares equal to null in
		// Unity, and hides its button; the other step's stroke and anchor survive.
		ClickMenu("TrashEditBtn");
		Assert.False(Menu.Find("TrashEditBtn").gameObject.activeSelf);
		Assert.True(first == null);
		Assert.Null(AnchorOf("defPoligonos", poligono));
		Assert.True(second != null);
		Assert.NotNull(AnchorOf("classPoligonos", poligono));
	}

	[Fact]
	public void SavedAnnotationsComeBackOnTheirObjectAfterARestore()
	{
		string data = World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickTopMenu("NextButton");
		ClickMenu("ColorBtn");
		ClickMenu("ColorPicker/Green");
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 300), new Vector2(800, 420), 6);
		ClickMenu("TextBtn");
		Transform note = CanvasManager.GetWorldCanvasGO().transform.Find("PoligonoTextAnn000");
		note.Find("Input").GetComponent<InputField>().TypeText("Soma dos ângulos");
		World.Click(note.Find("StyleBar/Bold").gameObject);
		World.Click(note.Find("StyleBar/Italic").gameObject);
		note.Find("SizeSlider").GetComponent<Slider>().value = 18;
		ClickMenu("EndEditBtn");
		// The stroke's points and width are kept to compare after the restore.
		LineRenderer stroke = Strokes(poligono)[0];
		Vector3[] points = new Vector3[stroke.positionCount];
		stroke.GetPositions(points);
		float width = stroke.startWidth;
		ZalreviaClassFileSaver.SaveToPath(data, "aula", "Turma A", "", null);

		// Loading the scene by name replaces the objects; the polygon found after 30 frames is a
		// new one with no anchor.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Poligonos");
		PlayerLoop.RunFrames(30);
		poligono = GameObject.Find("Poligono");
		Assert.Null(poligono.GetComponent<AnnotationAnchor>());
		// What the scene holds before the load gives way to the file's annotations.
		World.Click(poligono);
		PlayerLoop.RunFrames(90);
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 500), new Vector2(800, 500), 6);
		ClickMenu("EndEditBtn");
		ZalreviaClassFileSaver.LoadAFile(System.IO.Path.Combine(data, "aula.xml"));
		PlayerLoop.RunFrames(2);

		// After the load, one defPoligonos anchor remains with one stroke whose points, width and
		// green colour match exactly.
		AnnotationAnchor anchor = Assert.Single(poligono.GetComponents<AnnotationAnchor>());
		Assert.Equal("defPoligonos", anchor.stepId);
		stroke = Assert.Single(Strokes(poligono));
		Vector3[] restored = new Vector3[stroke.positionCount];
		stroke.GetPositions(restored);
		Assert.Equal(points, restored);
		Assert.Equal(width, stroke.startWidth);
		Assert.Equal(Color.green, stroke.material.color);
		// The note comes back under the same name with its text, bold plus italic style, size 18
		// and position.
		note = CanvasManager.GetWorldCanvasGO().transform.Find("PoligonoTextAnn000");
		Text shown = note.Find("Display").GetComponent<Text>();
		Assert.Equal("Soma dos ângulos", shown.text);
		Assert.Equal(FontStyle.BoldAndItalic, shown.fontStyle);
		Assert.Equal(18, shown.fontSize);
		Assert.Equal(new Vector3(0, 0, -3), note.position);
		// The note's controls show the restored style.
		Assert.True(note.Find("StyleBar/Bold").GetComponent<Toggle>().isOn);
		Assert.True(note.Find("StyleBar/Italic").GetComponent<Toggle>().isOn);
		Assert.Equal(18f, note.Find("SizeSlider").GetComponent<Slider>().value);

		// Saved with the pen on, the annotations come back shown; saved after the user hides them, hidden.
		ClickMenu("FreehandBtn");
		ZalreviaClassFileSaver.SaveToPath(data, "aula", "Turma A", "", null);
		ZalreviaClassFileSaver.LoadAFile(System.IO.Path.Combine(data, "aula.xml"));
		PlayerLoop.RunFrames(2);
		// The restored anchor's selector being active or not is what shown or hidden means in
		// these two checks.
		Assert.True(Assert.Single(poligono.GetComponents<AnnotationAnchor>()).selector.gameObject.activeSelf);
		Menu.GetComponent<UIAnnManInterfaceInst>().Hide();
		ZalreviaClassFileSaver.SaveToPath(data, "aula", "Turma A", "", null);
		ZalreviaClassFileSaver.LoadAFile(System.IO.Path.Combine(data, "aula.xml"));
		PlayerLoop.RunFrames(2);
		Assert.False(Assert.Single(poligono.GetComponents<AnnotationAnchor>()).selector.gameObject.activeSelf);
	}

	[Fact]
	public void ANearbyViewReusesTheAnchorAFarOneMakesAnotherAndItsMarkerReopensIt()
	{
		World.Reset();
		GameObject poligono = OpenLessonScene();
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 300), new Vector2(800, 300), 6);
		ClickMenu("EndEditBtn");
		AnnotationAnchor first = poligono.GetComponent<AnnotationAnchor>();
		Assert.True(first.selector.gameObject.activeSelf);

		// Orbit (right button) by 3 degrees: the same anchor takes the pen.
		World.Drag(new Vector2(600, 200), new Vector2(612, 200), 4, 1);
		PlayerLoop.RunFrames(30);
		Assert.InRange(Vector3.Angle(Camera.main.transform.position, first.lookThrough), 1f, 5f);
		ClickMenu("FreehandBtn");
		Assert.Single(poligono.GetComponents<AnnotationAnchor>());
		Assert.False(first.selector.gameObject.activeSelf);
		ClickMenu("EndEditBtn");

		// By 28 degrees: a new anchor for this view.
		World.Drag(new Vector2(600, 200), new Vector2(650, 200), 4, 1);
		PlayerLoop.RunFrames(30);
		ClickMenu("FreehandBtn");
		World.Drag(new Vector2(500, 500), new Vector2(800, 500), 6);
		Assert.Equal(2, poligono.GetComponents<AnnotationAnchor>().Length);
		ClickMenu("EndEditBtn");

		// The first anchor's marker brings the camera back to its view with the pen on.
		World.Click(Camera.main.WorldToScreenPoint(first.selector.position));
		PlayerLoop.RunFrames(90);
		Assert.Equal(new Vector3(0, 0, -6), Camera.main.transform.position);
		Assert.True(AnnotationManagerMk2.editing);
		Assert.True(Menu.Find("FreehandBtn/Feedback").GetComponent<Image>().enabled);
		Assert.True(Menu.Find("EndEditBtn").gameObject.activeSelf);
	}

	[Fact]
	public void MenuReadsColourCodesAndShowsThePenSize()
	{
		World.Reset();
		OpenLessonScene();
		Image indicator = Menu.Find("ColorBtn/Indicator").GetComponent<Image>();
		// The menu starts with a blue indicator and size 9.
		Assert.Equal(Color.blue, indicator.color);
		Assert.Equal("9", Menu.Find("SizeBtn/SizeText").GetComponent<Text>().text);

		ClickMenu("ColorBtn");
		// ColorBtn opens the picker and, pressed again, closes it.
		Assert.True(Menu.Find("ColorPicker").gameObject.activeSelf);
		ClickMenu("ColorBtn");
		Assert.False(Menu.Find("ColorPicker").gameObject.activeSelf);

		AnnotationMenuInterfaceHandler menu = Menu.GetComponent<AnnotationMenuInterfaceHandler>();
		// Codes are read with or without "#" and with an optional alpha pair: 80 hex is 128, so
		// alpha is 128/255. A code that does not parse, like "verde", gives blue on both the
		// indicator and the manager's default colour.
		menu.SetAnnotationHexColor("#FF000080");
		Assert.Equal(new Color(1, 0, 0, 128 / 255f), indicator.color);
		Assert.Equal(indicator.color, AnnotationManagerMk2.instance.defaultColor);
		menu.SetAnnotationHexColor("00ff00");
		Assert.Equal(Color.green, indicator.color);
		menu.SetAnnotationHexColor("verde");
		Assert.Equal(Color.blue, indicator.color);
		Assert.Equal(Color.blue, AnnotationManagerMk2.instance.defaultColor);

		ClickMenu("SizeBtn");
		Slider size = Menu.Find("SizeSlider").GetComponent<Slider>();
		// At slider 0 the size label reads 3 and the size indicator scales to zero.
		size.value = 0;
		Assert.Equal("3", Menu.Find("SizeBtn/SizeText").GetComponent<Text>().text);
		Assert.Equal(Vector3.zero, Menu.Find("SizeBtn/Indicator").localScale);
	}
}
