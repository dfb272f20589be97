/*
 * Drives the lesson scene's side content panel through simulated clicks, drags and frames. Each
 * test starts from World.Reset and loads a lesson with World.Lesson. It then checks the blocks the
 * panel builds, the step TrackManager selects, the note files written to the data folder, and the
 * colours, fonts and sizes applied. Panel parts are found by hierarchy path under the canvas's
 * ContentMenu object through Part. Content blocks come from Blocks, Block and BlockWith, which
 * read the children of the content holder or of a holder passed in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The side content panel: a step's lesson text, the index, notes, font size, know-more, high contrast; the
// image viewer.
public class ContentTests
{
	/// <summary>
	/// Looked up on every access rather than cached, so the panel of the lesson just loaded is the
	/// one found.
	/// </summary>
	static Transform Panel { get { return World.Canvas.Find("ContentMenu"); } }

	/// <summary>
	/// Finds a child of the panel by slash-separated path and fails the test naming that path,
	/// rather than passing on a null that would fail later with a less useful error.
	/// </summary>
	static Transform Part(string path)
	{
		Transform t = Panel.Find(path);
		Assert.True(t != null, "no " + path);
		return t;
	}

	// A click, and the frame after it that lays out what the click put in the panel.
	static void Click(GameObject go)
	{
		World.Click(go);
		PlayerLoop.RunFrames(1);
	}

	static void Click(string path) { Click(Part(path).gameObject); }

	// The blocks a holder shows (the ones a step change replaced are gone by the end of that frame).
	static List<Transform> Blocks(Transform holder = null)
	{
		var list = new List<Transform>();
		// Copies the children into a list, so the asserts index and search a snapshot; with no
		// holder given, the lesson text holder from ContentMenu is read.
		foreach (Transform t in holder ?? ContentMenu.GetContentHolder()) list.Add(t);
		return list;
	}

	static Transform Block(string name)
	{
		// Matches the GameObject name exactly and takes the first block that has it.
		Transform found = Blocks().Find(t => t.name == name);
		Assert.True(found != null, "no block " + name);
		return found;
	}

	static Transform BlockWith(string text, Transform holder = null)
	{
		// Only blocks with a Text component count, and they match by the start of their text, so a
		// long paragraph is found by its opening words.
		Transform found = Blocks(holder).Find(t => t.GetComponent<Text>() != null && t.GetComponent<Text>().text.StartsWith(text));
		Assert.True(found != null, "no block " + text);
		return found;
	}

	// ---- 1. read a step's text ----

	[Fact]
	public void SelectingAStepShowsItsBlocksAndTheirLinksRun()
	{
		World.Reset();
		World.Lesson();
		// The opening view is the index: its heading, a page break, then one entry per step, ten
		// in this lesson.
		Assert.Equal("Índice\n", Blocks()[0].GetComponent<Text>().text);
		Assert.Equal("PageBreak(Clone)", Blocks()[1].name);
		Assert.Equal(10, Blocks().FindAll(t => t.name.StartsWith("ContentIndexStep:")).Count);

		// Index entries are named after step ids; clicking one selects that step and rebuilds the
		// holder with its blocks in document order.
		Click(Block("ContentIndexStep:defPoligonos").gameObject);
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.Equal(new[] { "ContentTitle", "ContentText", "ContentImage", "ContentText", "ContentText", "PageBreak(Clone)", "ContentText" },
			Blocks().ConvertAll(t => t.name).ToArray());
		Assert.Equal("O que é um polígono\n", Blocks()[0].GetComponent<Text>().text);
		Assert.Equal("Um polígono é uma figura plana fechada formada por segmentos de reta, os seus <b>lados</b>.\nO ponto onde dois lados se encontram é um <b>vértice</b>.\n",
			Blocks()[1].GetComponent<Text>().text);
		// The image block holds the very sprite Resources.Load returns for that path, so the test
		// compares references, not copies.
		Assert.Same(Resources.Load<Sprite>("htmls/images/Poligonos/poligono"), Block("ContentImage").GetComponent<Image>().sprite);

		// A text block holding a link selects the linked step when clicked.
		Click(BlockWith("Os polígonos podem ser").gameObject);
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);
		Transform table = Block("ContentTable");
		// The table is a two-column grid, so its cells read row by row: the header pair first,
		// then the first body row.
		Assert.Equal(2, table.GetComponent<GridLayoutGroup>().constraintCount);
		Text[] cells = table.GetComponentsInChildren<Text>();
		Assert.Equal(new[] { "Polígono", "Ângulos internos", "Convexo", "Todos menores que 180°" }, Array.ConvertAll(cells, c => c.text)[0..4]);
		// Header cells are white and body cells are not, which tells the two rows apart.
		Assert.Equal(Color.white, cells[0].color);
		Assert.NotEqual(Color.white, cells[2].color);
	}

	[Fact]
	public void LinksSelectPartsAndLessonsOpenImagesRunSetupsAndElseGoToTheLesson()
	{
		World.Reset();
		World.Lesson(() =>
		{
			// Built inside the lesson's setup callback, the manager registers a step setup under
			// the id hideText, which the know-more link below names.
			StepSetupManager setups = new GameObject("StepSetupManager").AddComponent<StepSetupManager>();
			setups.sceneSetup.Add(new StepSetupObjs("hideText", new GameObject("HideText", typeof(SSHideText))));
		});
		World.SelectStep("paralelogramo");
		// The holder's horizontal anchored position shows how far the breadcrumbs are scrolled.
		RectTransform crumbs = TopMenu.GetBreadcrumbsHolder().Find("BreadcrumbsMenu/BreadcrumbsScroller/BreadcrumbsHolder") as RectTransform;
		// This link selects a part of the track: after 40 frames the breadcrumbs have scrolled
		// more than 100 px left, and neither this link nor the next changes the selected step.
		Click(BlockWith("Voltar aos quadriláteros").gameObject);
		PlayerLoop.RunFrames(40);
		Assert.True(crumbs.anchoredPosition.x < -100f);
		// Linking to the lesson itself scrolls the breadcrumbs back to 0.
		Click(BlockWith("Voltar à primeira aula").gameObject);
		PlayerLoop.RunFrames(40);
		Assert.Equal(0f, crumbs.anchoredPosition.x, 1);
		Assert.Equal("paralelogramo", TrackManager.GetSelectedStep().Id);

		World.SelectStep("nomeLados");
		// A link naming an action the lesson does not define only logs it; World.Log returns what
		// was logged during the click.
		Assert.Contains("The lesson has no action SetDiagonalsSideCount6", World.Log(() => Click(BlockWith("Mostrar um hexágono").gameObject)));

		// Know-more text takes the same links: a step setup entered outside the step cycle, and an image that is missing.
		ContentMenu.SetKnowMoreContent("Esconder o texto.[Action]SS:hideText[/Action]\n\nImagem.[Action]ImageViewer:htmls/images/nenhuma[/Action]");
		ContentMenu.AllowKnowMoreTabToBeVisible(true);
		Click("SideContent/Tabs/KnowMoreTab");
		Transform knowMore = Part("SideContent/KnowMoreScroll/KnowMoreContentHolder");
		// The image link logs the missing path and creates no viewer, and the panel stays open.
		Assert.Contains("could not find path on action ImageViewer:htmls/images/nenhuma", World.Log(() => Click(BlockWith("Imagem.", knowMore).gameObject)));
		Assert.Null(World.Canvas.Find("ImageViewer"));
		Assert.True(ContentMenu.IsShowing());
		// The setup link runs the hideText setup, whose SSHideText closes the side panel.
		Click(BlockWith("Esconder o texto.", knowMore).gameObject);
		Assert.False(ContentMenu.IsShowing());
	}

	[Fact]
	public void IndexOfAContentTrackCarriesItsNameAndListsItsOtherScenesSteps()
	{
		World.Reset();
		TrackManager.SetToLoad("SD_POLIGONOS_ANGULOS");
		World.Lesson();
		// A named track replaces the default lesson: its title comes first, then a non-text block
		// read as an empty string, then the index heading and another non-text block.
		Assert.Equal(new[] { "Polígonos e ângulos\n", "", "Índice\n", "" }, Blocks().GetRange(0, 4).ConvertAll(t => t.GetComponent<Text>() != null ? t.GetComponent<Text>().text : "").ToArray());
		// The index lists the track's four steps, in this order.
		Assert.Equal(new[] { "ContentIndexStep:defPoligonos", "ContentIndexStep:angulosTriangulos", "ContentIndexStep:angulos", "ContentIndexStep:tales" },
			Blocks().FindAll(t => t.name.StartsWith("ContentIndexStep:")).ConvertAll(t => t.name).ToArray());
	}

	[Fact]
	public void PrevNextAndDoneWalkTheTrackInPortrait()
	{
		World.Reset();
		// A 720 by 1280 screen is taller than wide, which puts the lesson in portrait.
		PlayerLoop.SetScreenSize(720, 1280);
		World.Lesson();
		// Portrait starts on the first step, with the panel's own step buttons.
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		GameObject prev = Part("SideContent/ToolBar/StepButtons/PrevButton").gameObject, next = Part("SideContent/ToolBar/StepButtons/NextButton").gameObject,
			done = Part("SideContent/ToolBar/StepButtons/DoneButton").gameObject;
		// On the first step only Next shows; on a middle step Prev and Next show; on the last step
		// Prev and Done show.
		Assert.Equal(new[] { false, true, false }, new[] { prev.activeSelf, next.activeSelf, done.activeSelf });
		Assert.Equal("O que é um polígono\n", Blocks()[0].GetComponent<Text>().text);

		Click(next);
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.Equal(new[] { true, true, false }, new[] { prev.activeSelf, next.activeSelf, done.activeSelf });
		Click(prev);
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);

		World.SelectStep("paralelogramo");
		Assert.Equal(new[] { true, false, true }, new[] { prev.activeSelf, next.activeSelf, done.activeSelf });
		// Done on the last step leaves the lesson for MainScene.
		Click(done);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void StepFilesAreReadInTheCurrentLanguageWithTheirAudio()
	{
		World.Reset();
		World.Lesson();
		World.SelectStep("defPoligonos");
		// Portuguese steps carry their narration when there is one.
		GameObject audio = Part("SideContent/ToolBar/ContentAudioBtn").gameObject;
		Assert.True(audio.activeSelf);
		Assert.True(Part("SideContent/ToolBar/DescriptionAudioBtn").gameObject.activeSelf);
		Click(audio.transform.Find("PlayBtn").gameObject);
		Assert.True(audio.GetComponent<AudioSource>().isPlaying);
		Assert.True(audio.transform.Find("PauseBtn").gameObject.activeSelf);
		TrackManager.SelectStepById("classPoligonos");
		// A step without narration hides the button again.
		Assert.False(audio.activeSelf);

		// Content asked for a step id with no file is logged as an error, and the test goes on.
		string log = World.Log(() => SideHtmlContentManager.instance.SetStepContent("semTexto"));
		Assert.Contains("Could not find content for step semTexto", log);

		// The lesson opened again in English.
		GlobalSettings.languageIndex = 0;
		World.Lesson();
		Assert.Equal("Index\n", Blocks()[0].GetComponent<Text>().text);
		World.SelectStep("trapezio");
		Assert.Equal("Trapezoids\n", Blocks()[0].GetComponent<Text>().text);
		TrackManager.SelectStepById("defPoligonos");
		Assert.False(Part("SideContent/ToolBar/ContentAudioBtn").gameObject.activeSelf);
	}

	// ---- 2. show and hide the panel ----

	[Fact]
	public void PanelOpensAfterStartUpAndTheDraggerTogglesAndPullsIt()
	{
		World.Reset();
		World.Lesson();
		RectTransform panel = (RectTransform)Panel;
		Assert.True(ContentMenu.IsShowing());
		// 384 px is 0.3 of the 1280-px screen width, the share the panel opens to.
		Assert.Equal(384f, panel.rect.width, 1);
		// The panel hangs from the top menu's bottom edge.
		Vector3[] top = new Vector3[4];
		TopMenu.GetBottomAnchor().GetWorldCorners(top);
		Vector3[] corners = new Vector3[4];
		panel.GetWorldCorners(corners);
		// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so corners[1] is
		// the panel's top-left and top[0] the anchor's bottom-left.
		Assert.Equal(top[0].y, corners[1].y, 1);

		GameObject dragger = Part("Dragger").gameObject;
		// The dragger toggles: one click collapses the panel to zero width, the next restores 384.
		Click(dragger);
		Assert.False(ContentMenu.IsShowing());
		Assert.Equal(0f, panel.rect.width, 1);
		Click(dragger);
		Assert.Equal(384f, panel.rect.width, 1);

		Vector2 at = World.ScreenCenter(dragger);
		// Dragging 256 px right widens it to 384 + 256 = 640, half of 1280, so the showing
		// percentage reads 0.5.
		World.Drag(at, at + new Vector2(256, 0));
		Assert.Equal(0.5f, ContentMenu.GetShowingPercentage(), 2);
		Assert.Equal(640f, panel.rect.width, 1);
		at = World.ScreenCenter(dragger);
		// Dragging to x 1200 stops at 0.6 of the screen, 768 px.
		World.Drag(at, new Vector2(1200, at.y));
		Assert.Equal(0.6f, ContentMenu.GetShowingPercentage(), 3);
	}

	[Fact]
	public void TutorialPanelKeepsTheSidePanelClosed()
	{
		World.Reset();
		GameObject tutorial = null;
		World.Lesson(() =>
		{
			tutorial = new GameObject("TutorialPanel");
			// Created inactive so the handler is attached before activation; activating it and
			// running 12 frames lets it close the side panel.
			tutorial.SetActive(false);
			tutorial.AddComponent<TutorialPanelHandler>();
		});
		Assert.True(ContentMenu.IsShowing());
		tutorial.SetActive(true);
		PlayerLoop.RunFrames(12);
		Assert.False(ContentMenu.IsShowing());
		// The panel's own opening is refused; a drag still pulls it.
		Click(Part("Dragger").gameObject);
		Assert.False(ContentMenu.IsShowing());
		Vector2 at = World.ScreenCenter(Part("Dragger").gameObject);
		World.Drag(at, at + new Vector2(300, 0));
		Assert.True(ContentMenu.IsShowing());

		// A panel that keeps the side panel open hides it while it comes up, then opens it, and may open the settings.
		tutorial.SetActive(false);
		GameObject keeper = new GameObject("TutorialPanel2");
		keeper.SetActive(false);
		TutorialPanelHandler handler = keeper.AddComponent<TutorialPanelHandler>();
		// Both fields are set before activation, when the handler's start-up code would read them.
		handler.hideSidePanel = false;
		handler.openConfigMenu = true;
		keeper.SetActive(true);
		// After 5 frames the panel is still hidden; by frame 12 it has opened to 0.3 and the
		// settings menu shows.
		PlayerLoop.RunFrames(5);
		Assert.False(ContentMenu.IsShowing());
		PlayerLoop.RunFrames(7);
		Assert.Equal(0.3f, ContentMenu.GetShowingPercentage(), 3);
		Assert.True(ConfigMenu.IsShowingMenu());
	}

	[Fact]
	public void KnowMoreReplacesTheLessonTextUntilTheContentTab()
	{
		World.Reset();
		World.Lesson();
		GameObject knowMoreTab = Part("SideContent/Tabs/KnowMoreTab").gameObject;
		GameObject lesson = Part("SideContent/ContentScroll").gameObject, knowMore = Part("SideContent/KnowMoreScroll").gameObject;
		// The tab stays hidden while there is no know-more content.
		Assert.False(knowMoreTab.activeSelf);

		// The step's know-more pop-up trigger fills the tab.
		World.SelectStep("areaCirculo");
		Assert.True(knowMoreTab.activeSelf);
		Assert.StartsWith("A área de um círculo de raio r é πr²", BlockWith("A área", knowMore.transform.GetChild(0)).GetComponent<Text>().text);
		// The tabs swap which scroll view is active: KnowMoreScroll replaces ContentScroll, and
		// ContentTab swaps them back.
		Click(knowMoreTab);
		Assert.True(knowMore.activeSelf);
		Assert.False(lesson.activeSelf);
		Click("SideContent/Tabs/ContentTab");
		Assert.True(lesson.activeSelf);
		Assert.False(knowMore.activeSelf);

		// Unread, the know-more goes with its step as well.
		World.SelectStep("ladosTriangulos");
		Assert.False(knowMoreTab.activeSelf);
		Assert.True(ContentMenu.KnowMoreContentIsEmpty());

		// A know-more tab left open returns to the lesson text on the next step, whose know-more is empty.
		World.SelectStep("areaCirculo");
		Click(knowMoreTab);
		World.SelectStep("ladosTriangulos");
		Assert.True(lesson.activeSelf);
		Assert.False(knowMoreTab.activeSelf);
		Assert.True(ContentMenu.KnowMoreContentIsEmpty());

		// Know-more text may hold controls, found by their names while the tab shows.
		ContentMenu.SetKnowMoreContent("[Slider:lados][Init:0.25]\n[Checkbox:grade][Init:true][Title:Grade]");
		ContentMenu.AllowKnowMoreTabToBeVisible(true);
		ContentMenu.SetKnowMoreTabShowing();
		// The markup becomes real controls named after their ids; Init sets the starting value and
		// Title the toggle's label.
		Assert.Equal(0.25f, ContentMenu.GetSliderFromKnowMoreTab("lados").value);
		Toggle grade = ContentMenu.GetTogglesFromKnowMoreTab()[0];
		Assert.Equal("grade", grade.name);
		Assert.True(grade.isOn);
		Assert.Equal("Grade", grade.GetComponentInChildren<Text>().text);
	}

	// ---- 3. font size ----

	[Fact]
	public void FontButtonsResizeEveryBlockAndAreRemembered()
	{
		World.Reset();
		World.Lesson();
		World.SelectStep("defPoligonos");
		Text title = Blocks()[0].GetComponent<Text>(), text = Blocks()[1].GetComponent<Text>();
		Text notes = Part("SideContent/SideNotes/NotesTextScroll/NotesTextBackground/NotesText").GetComponent<Text>();
		Text addLabel = Part("SideContent/SideNotes/AddNotesBtn/BtnText").GetComponent<Text>();
		// Defaults are 23 for titles and 18 for text and notes; each font button moves one step in
		// a size table whose index PlayerPrefs keeps under FontSizeIndex.
		Assert.Equal(new[] { 23, 18, 18 }, new[] { title.fontSize, text.fontSize, notes.fontSize });

		Click("SideContent/ToolBar/BiggerFontButton");
		// One press from the default index 3 reaches index 4: title 28, text and notes 22, and the
		// add-notes label 14.
		Assert.Equal(new[] { 28, 22, 22 }, new[] { title.fontSize, text.fontSize, notes.fontSize });
		Assert.Equal(4, PlayerPrefs.GetInt("FontSizeIndex"));
		Assert.Equal(14, addLabel.fontSize);
		// Two more presses stop at index 5, text 26; the second of them changes nothing.
		Click("SideContent/ToolBar/BiggerFontButton");
		Click("SideContent/ToolBar/BiggerFontButton");
		Assert.Equal(26, text.fontSize);
		Assert.Equal(5, PlayerPrefs.GetInt("FontSizeIndex"));
		// Six smaller presses from index 5 reach index 0, text 12, the bottom of the range.
		for (int i = 0; i < 6; i++) Click("SideContent/ToolBar/SmallerFontButton");
		Assert.Equal(12, text.fontSize);
		Assert.Equal(0, PlayerPrefs.GetInt("FontSizeIndex"));

		// The next lesson opens with the chosen size, its table cells included.
		World.Lesson();
		World.SelectStep("classPoligonos");
		Assert.Equal(12, Blocks()[1].GetComponent<Text>().fontSize);
		Assert.Equal(12, Block("ContentTable").GetComponentInChildren<Text>().fontSize);
	}

	// ---- 4. notes ----

	[Fact]
	public void NoteIsSavedForTheStepShownAgainAndMarked()
	{
		// World.Reset returns the data folder; notes go into a subfolder there, one file per step
		// named after its id.
		string data = World.Reset();
		World.Lesson();
		Click(Block("ContentIndexStep:defPoligonos").gameObject);
		Text notes = Part("SideContent/SideNotes/NotesTextScroll/NotesTextBackground/NotesText").GetComponent<Text>();
		// With no note the text shows a grey placeholder, written with rich-text colour markup.
		Assert.Equal("<color=#898989>Nenhuma anotação para esta etapa.</color>", notes.text);

		// AddNotesBtn swaps the read-only text's scroll view for the input field.
		Click("SideContent/SideNotes/AddNotesBtn");
		InputField editor = Part("SideContent/SideNotes/NotesInputField").GetComponent<InputField>();
		Assert.True(editor.gameObject.activeSelf);
		Assert.False(notes.transform.parent.parent.gameObject.activeSelf);
		editor.text = "Lados e vértices";
		// Saving writes the field text unchanged to the step's file, shows it in the text, and
		// offers EditBtn in place of the add button.
		Click("SideContent/SideNotes/SaveBtn");
		Assert.Equal("Lados e vértices", File.ReadAllText(data + "/Poligonos/defPoligonos_notes.txt"));
		Assert.Equal("Lados e vértices", notes.text);
		Assert.True(notes.gameObject.activeInHierarchy);
		Assert.False(editor.gameObject.activeSelf);
		Assert.True(Part("SideContent/SideNotes/EditBtn").gameObject.activeSelf);
		Transform crumbs = TopMenu.GetBreadcrumbsHolder().Find("BreadcrumbsMenu");
		// Breadcrumb elements are named after their step ids, and each has a StepHasNotesIndicator
		// child.
		Func<string, Transform> crumb = id => Array.Find(crumbs.GetComponentsInChildren<BreadcrumbsElement>(), e => e.name == id).transform;
		Assert.True(crumb("defPoligonos").Find("StepHasNotesIndicator").gameObject.activeSelf);

		// Another step shows its own empty note as the placeholder; the index marks only the step
		// with a saved note, and going back to it shows the text again.
		TrackManager.SelectStepById("classPoligonos");
		Assert.StartsWith("<color=#898989>", notes.text);
		Click("SideContent/ToolBar/IndexButton");
		Assert.True(Block("ContentIndexStep:defPoligonos").Find("StepHasNotesIndicator").gameObject.activeSelf);
		Assert.False(Block("ContentIndexStep:classPoligonos").Find("StepHasNotesIndicator").gameObject.activeSelf);
		Click(Block("ContentIndexStep:defPoligonos").gameObject);
		Assert.Equal("Lados e vértices", notes.text);
	}

	[Fact]
	public void NotesBeingEditedAreSavedOnLeavingAndEmptyNotesAreDeleted()
	{
		string data = World.Reset();
		Directory.CreateDirectory(data + "/Poligonos");
		// A note of blanks is written before the lesson loads, so the load itself handles it.
		File.WriteAllText(data + "/Poligonos/nomeLados_notes.txt", "  \n");
		World.Lesson();
		// A note of blanks counts as none, and its file goes.
		Assert.False(Block("ContentIndexStep:nomeLados").Find("StepHasNotesIndicator").gameObject.activeSelf);
		Assert.False(File.Exists(data + "/Poligonos/nomeLados_notes.txt"));

		TrackManager.SelectStepById("defPoligonos");
		Click("SideContent/SideNotes/AddNotesBtn");
		InputField editor = Part("SideContent/SideNotes/NotesInputField").GetComponent<InputField>();
		// Typed but not saved: leaving the step saves it anyway, and no file is written for the
		// step entered.
		editor.text = "rascunho";
		TrackManager.SelectStepById("classPoligonos");
		Assert.Equal("rascunho", File.ReadAllText(data + "/Poligonos/defPoligonos_notes.txt"));
		Assert.False(File.Exists(data + "/Poligonos/classPoligonos_notes.txt"));

		TrackManager.SelectStepById("defPoligonos");
		Click("SideContent/SideNotes/EditBtn");
		// Saving an empty note deletes the file and brings the add button back.
		editor.text = "";
		Click("SideContent/SideNotes/SaveBtn");
		Assert.False(File.Exists(data + "/Poligonos/defPoligonos_notes.txt"));
		Assert.True(Part("SideContent/SideNotes/AddNotesBtn").gameObject.activeSelf);
	}

	// Records the messages the notes section's dragger sends to "HtmlManager".
	class DragProbe : MonoBehaviour
	{
		/// <summary>
		/// DragSections and ScrollIndex are private and never called here; they are reached only by
		/// message name, so their names and float parameter must match what the dragger sends.
		/// </summary>
		public List<string> seen = new List<string>();
		void DragSections(float delta) { seen.Add("sections " + delta); }
		void ScrollIndex(float delta) { seen.Add("index " + delta); }
	}

	[Fact]
	public void NotesSectionDragsGoToTheHtmlManagerByTheirMainAxis()
	{
		World.Reset();
		World.Lesson();
		// Attached to the existing HtmlManager object, so the probe receives the messages sent
		// there.
		DragProbe probe = GameObject.Find("HtmlManager").AddComponent<DragProbe>();
		Vector3[] c = new Vector3[4];
		Part("SideContent/SideNotes").GetComponent<RectTransform>().GetWorldCorners(c);
		// The drag starts 20 px right of and 10 px below the notes section's top-left corner.
		Vector2 at = new Vector2(c[1].x + 20, c[1].y - 10);
		// Each drag covers 60 px in 3 steps of 20: the horizontal one arrives as DragSections(20),
		// the downward one as ScrollIndex(-20), and no ScrollIndex(0) is sent.
		World.Drag(at, at + new Vector2(60, 0), 3);
		World.Drag(at, at + new Vector2(0, -60), 3);
		Assert.Contains("sections 20", probe.seen);
		Assert.Contains("index -20", probe.seen);
		Assert.DoesNotContain("index 0", probe.seen);
	}

	// ---- 5. high contrast ----

	[Fact]
	public void HighContrastRecoloursThePanelsTextsAndBack()
	{
		World.Reset();
		World.Lesson();
		World.SelectStep("defPoligonos");
		Image side = Part("SideContent").GetComponent<Image>();
		// The blocks are fetched once, before the switch, so the same Text components are checked
		// after each change.
		Text title = Blocks()[0].GetComponent<Text>(), text = Blocks()[1].GetComponent<Text>(), link = BlockWith("Os polígonos podem ser").GetComponent<Text>();

		// High contrast makes the background black, titles red, text and links white, swaps the
		// font to OpenDyslexic3-Regular, and hides the On button so Off takes its place.
		Click("SideContent/ToolBar/HighContrastOnBtn");
		Assert.Equal(Color.black, side.color);
		Assert.Equal(Color.red, title.color);
		Assert.Equal(Color.white, text.color);
		Assert.Equal(Color.white, link.color);
		Assert.Equal("OpenDyslexic3-Regular", text.font.name);
		Assert.False(Part("SideContent/ToolBar/HighContrastOnBtn").gameObject.activeSelf);

		Click("SideContent/ToolBar/HighContrastOffBtn");
		Assert.Equal(Color.white, side.color);
		// Off restores the normal colours, given here as byte values: titles #136793 and text
		// #474747.
		Assert.Equal(new Color(0x13 / 255f, 0x67 / 255f, 0x93 / 255f), title.color);
		Assert.Equal(new Color(71 / 255f, 71 / 255f, 71 / 255f), text.color);
		Assert.True(Part("SideContent/ToolBar/HighContrastOnBtn").gameObject.activeSelf);

		// Inline black turns white and back; a step change leaves the mode.
		ContentMenu.SetKnowMoreContent("[color=#000000]preto[/color]");
		ContentMenu.AllowKnowMoreTabToBeVisible(true);
		Click("SideContent/Tabs/KnowMoreTab");
		Click("SideContent/ToolBar/HighContrastOnBtn");
		Text inline = BlockWith("<color", Part("SideContent/KnowMoreScroll/KnowMoreContentHolder")).GetComponent<Text>();
		// The bracket markup becomes a rich-text colour tag; high contrast rewrites #000000 to
		// #ffffff inside it, and Off writes it back.
		Assert.Equal("<color=#ffffff>preto</color>\n", inline.text);
		Click("SideContent/ToolBar/HighContrastOffBtn");
		Assert.Equal("<color=#000000>preto</color>\n", inline.text);
		Click("SideContent/ToolBar/HighContrastOnBtn");
		// With the mode on, selecting another step turns it off: white background, and the On
		// button again.
		TrackManager.SelectStepById("classPoligonos");
		Assert.Equal(Color.white, side.color);
		Assert.True(Part("SideContent/ToolBar/HighContrastOnBtn").gameObject.activeSelf);
	}

	// ---- 6. image viewer ----

	[Fact]
	public void ImageViewerOpensZoomsScrollsByTheMinimapAndCloses()
	{
		World.Reset();
		World.Lesson();
		World.SelectStep("defPoligonos");
		Click(Block("ContentImage").gameObject);
		Transform viewer = World.Canvas.Find("ImageViewer");
		Assert.True(viewer.gameObject.activeSelf);
		// The viewer is the canvas's last child, so it draws over everything else.
		Assert.Same(viewer, viewer.parent.GetChild(viewer.parent.childCount - 1));
		Image macro = viewer.Find("MacroScroll/MacroImage").GetComponent<Image>();
		// The large view and the minimap both show the clicked block's sprite.
		Assert.Same(Block("ContentImage").GetComponent<Image>().sprite, macro.sprite);
		Assert.Same(macro.sprite, viewer.Find("Minimap/MicroImage").GetComponent<Image>().sprite);
		// The view sits above the minimap.
		Vector3[] view = new Vector3[4], map = new Vector3[4];
		viewer.Find("MacroScroll").GetComponent<RectTransform>().GetWorldCorners(view);
		viewer.Find("Minimap").GetComponent<RectTransform>().GetWorldCorners(map);
		// map[1] is the minimap's top-left and view[0] the view's bottom-left.
		Assert.Equal(map[1].y, view[0].y, 1);

		// A zoom slider value of 5 gives scale 2, and the preview area then covers half the
		// minimap, from 0.25 to 0.75 on each axis.
		viewer.Find("Minimap/ZoomSlider").GetComponent<Slider>().value = 5;
		PlayerLoop.RunFrames(1);
		Assert.Equal(new Vector3(2, 2, 1), macro.transform.localScale);
		RectTransform preview = viewer.Find("Minimap/MicroImage/PreviewArea").GetComponent<RectTransform>();
		Assert.Equal(new Vector2(0.25f, 0.25f), preview.anchorMin);
		Assert.Equal(new Vector2(0.75f, 0.75f), preview.anchorMax);

		ScrollRect scroll = viewer.Find("MacroScroll").GetComponent<ScrollRect>();
		Vector2 at = World.ScreenCenter(preview.gameObject);
		// 30 px, less the 6 before the drag starts: a tenth of the 240-px minimap.
		World.Drag(at, at + new Vector2(30, 0));
		PlayerLoop.RunFrames(2);
		// The preview moves that tenth, from 0.25 to 0.35; it can travel from 0 to 0.5, so the
		// view's horizontal position is 0.35 / 0.5 = 0.7, and the vertical one stays centred at
		// 0.5.
		Assert.Equal(0.35f, preview.anchorMin.x, 3);
		Assert.Equal(0.7f, scroll.horizontalNormalizedPosition, 3);
		Assert.Equal(0.5f, scroll.verticalNormalizedPosition, 3);

		Click(viewer.Find("CloseBtn").gameObject);
		// Closing only deactivates the viewer; the same object opens again below.
		Assert.False(viewer.gameObject.activeSelf);

		// The lesson text's link opens the same image.
		Click(BlockWith("Veja a figura em tela cheia").gameObject);
		Assert.True(viewer.gameObject.activeSelf);
		Assert.Same(Resources.Load<Texture2D>("htmls/images/Poligonos/poligono"), macro.sprite.texture);
		// Reopening resets the zoom to scale 1.
		Assert.Equal(Vector3.one, macro.transform.localScale);
	}
}
