/*
 * Checks the app's shell by loading scenes, clicking through the resulting UI and reading texts,
 * sprites, PlayerPrefs and static state such as TrackManager, ConfigMenu and GlobalSettings. The
 * main scene is built on demand: a builder registered under MainScene runs when that scene loads,
 * so each selector test picks its own scene list. Helpers find objects by path and fail with that
 * path in the message, collect the message holders on the overlay canvas, and click a message's
 * buttons by object name. Each test calls World.Reset before building anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The app's shell: the main scene selector, the interface of a lesson scene (InterfaceInitializer on "Managers"), the
// top menu, the settings menu, modal messages, styles and languages.
public class ShellTests
{
	/// <summary>
	/// Default selector list; its panels appear in this order, and the panel-size test takes
	/// prefixes of it from one to four scenes.
	/// </summary>
	static readonly List<string> lessonScenes = new List<string> { "Poligonos", "PontoRetaPlano", "Solidos", "Funcoes" };

	// The main scene as the activated app loads it: camera, event system and the selector with the lesson scenes.
	static void OpenMainScene(List<string> scenes = null)
	{
		// The builder runs when MainScene loads and adds a camera, an event system and the
		// selector with the given list, or lessonScenes when null; eight frames pass before the
		// panels are checked.
		SceneManager.sceneBuilders["MainScene"] = () =>
		{
			World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
			World.EventSystem();
			new GameObject("MainSceneSelectorGUI").AddComponent<MainSceneSelectorGUI>().scenes = scenes ?? lessonScenes;
		};
		SceneManager.LoadScene("MainScene");
		PlayerLoop.RunFrames(8);
	}

	static Transform Find(string path)
	{
		GameObject go = GameObject.Find(path);
		// Fails with the missing path in the message rather than a null reference further on.
		Assert.True(go != null, "no " + path);
		return go.transform;
	}

	static string TextAt(string path) { return Find(path).GetComponent<Text>().text; }

	// The open messages on the overlay canvas.
	static List<UIMHolder> Messages()
	{
		var list = new List<UIMHolder>();
		// Only direct children of the overlay canvas are searched, which is where the tests expect
		// messages to be placed.
		foreach (Transform child in World.Canvas)
			if (child.GetComponent<UIMHolder>() != null) list.Add(child.GetComponent<UIMHolder>());
		return list;
	}

	static UIMHolder OnlyMessage()
	{
		List<UIMHolder> open = Messages();
		// Fails unless exactly one message is open, so each step of a chain can be checked for a
		// single replacement.
		Assert.Single(open);
		return open[0];
	}

	static string[] Texts(Component root)
	{
		var texts = new List<string>();
		// GetComponentsInChildren returns texts in hierarchy order and leaves out inactive objects
		// by default; the tests compare whole arrays, such as title, body and button labels.
		foreach (Text t in root.GetComponentsInChildren<Text>()) texts.Add(t.text);
		return texts.ToArray();
	}

	static void ClickButton(Component message, string name)
	{
		// Matches buttons by object name, such as OkBtn, CancelBtn or CloseBtn, clicks the first
		// match, and fails the test when none matches.
		foreach (Button b in message.GetComponentsInChildren<Button>())
			if (b.name == name) { World.Click(b.gameObject); return; }
		Assert.Fail("no button " + name);
	}

	// ---- 1. main scene selector ----

	[Fact]
	public void SelectorListsTheScenesAndLoadsTheClickedOne()
	{
		World.Reset();
		OpenMainScene();
		Transform content = Find("Canvas/MainSceneSelector/SectionsHolder/Viewport/Content");
		// Panels are named scene name plus Panel and follow the list order.
		Assert.Equal(new[] { "PoligonosPanel", "PontoRetaPlanoPanel", "SolidosPanel", "FuncoesPanel" }, World.Names(content));
		Assert.Equal("Matemática", TextAt("Canvas/MainSceneSelector/AppTitle"));
		Transform solids = content.Find("SolidosPanel");
		Assert.Equal("Sólidos", solids.Find("Title").GetComponent<Text>().text);
		Assert.Same(Resources.Load<Sprite>("MainIcons/Solidos"), solids.Find("Icon").GetComponent<Image>().sprite);

		// The watcher samples the loading percentage every LateUpdate, because the loading screen
		// is gone once the load ends; 90% must be among the values it saw.
		TextWatcher watcher = new GameObject("Watcher").AddComponent<TextWatcher>();
		watcher.path = "Canvas/LoadingScreen/LoadingPerc";
		World.Click(solids.gameObject);
		// The loading label is already up in the frame of the click, and three frames complete the
		// load into Solidos.
		Assert.Equal("<b>Carregando...</b>", TextAt("Canvas/LoadingScreen/Label"));
		PlayerLoop.RunFrames(3);
		Assert.Equal("Solidos", SceneManager.GetActiveScene().name);
		Assert.Contains("90%", watcher.seen);
	}

	[Fact]
	public void SelectorPanelsListTheLessonIndexAndOpenTheClickedStep()
	{
		World.Reset();
		World.LessonScene("PontoRetaPlano");
		OpenMainScene(new List<string> { "Poligonos", "PontoRetaPlano" });
		Transform content = Find("Canvas/MainSceneSelector/SectionsHolder/Viewport/Content");
		// Each panel's index holder lists the lesson's steps as texts; the PontoRetaPlano list
		// starts with the Índice heading and then the lesson title.
		Assert.Contains("O que é um polígono\n", Texts(content.Find("PoligonosPanel/IndexContentHolder")));
		Transform index = content.Find("PontoRetaPlanoPanel/IndexContentHolder");
		Assert.Equal(new[] { "Índice\n", "\nPonto, reta e plano\n", "Entes geométricos\n", "Pontos\n", "Ângulos\n", "Teorema de Tales\n" }, Texts(index));

		// A step object is named ContentIndexStep: plus its id. Clicking it shows the loading
		// screen, and after loading the track sits on that step, with its text in the content
		// holder's second Text.
		World.Click(index.Find("ContentIndexStep:angulos").gameObject);
		Assert.NotNull(GameObject.Find("Canvas/LoadingScreen"));
		PlayerLoop.RunFrames(40);
		Assert.Equal("PontoRetaPlano", SceneManager.GetActiveScene().name);
		Assert.Equal("angulos", TrackManager.GetSelectedStep().Id);
		Assert.Contains("Um <b>ângulo</b>", Texts(ContentMenu.GetContentHolder())[1]);
	}

	[Fact]
	public void SelectorPanelSizeFollowsTheSceneCount()
	{
		// refs[count - 1] names the reference rect whose size the grid cell must equal, for one,
		// two, three and four scenes.
		string[] refs = { "SinglePanelRefSize", "TwoPanelRefSize", "ThreePanelRefSize", "ManyPanelRefSize" };
		for (int count = 1; count <= 4; count++)
		{
			World.Reset();
			OpenMainScene(lessonScenes.GetRange(0, count));
			Vector2 cell = Find("Canvas/MainSceneSelector/SectionsHolder/Viewport/Content").GetComponent<GridLayoutGroup>().cellSize;
			Assert.Equal(Find("Canvas/MainSceneSelector/" + refs[count - 1]).GetComponent<RectTransform>().rect.size, cell);
		}
	}

	[Fact]
	public void SelectorButtonsOpenTheTutorialAndQuit()
	{
		World.Reset();
		OpenMainScene();
		// After the quit request the selector is still there and takes the Tutorial click, which
		// loads the Tutorial scene within four frames.
		World.Click(Find("Canvas/MainSceneSelector/QuitBtn").gameObject);
		Assert.True(PlayerLoop.QuitRequested);
		World.Click(Find("Canvas/MainSceneSelector/TutorialBtn").gameObject);
		PlayerLoop.RunFrames(4);
		Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
	}

	// ---- 2. interface start-up ----

	[Fact]
	public void LessonInterfaceStartsOnTheOverlayCanvasAndArrowsZoom()
	{
		World.Reset();
		// On the default landscape screen: Default style, zoom slider, top and content menus, tip
		// button, and no navigation or laser menu.
		World.Lesson();
		Assert.Equal(StyleManager.Style.Default, StyleManager.currentStyle);
		Assert.True(World.Canvas.Find("ZoomSlider").gameObject.activeSelf);
		Assert.NotNull(World.Canvas.Find("TopMenu"));
		Assert.NotNull(World.Canvas.Find("ContentMenu"));
		Assert.NotNull(World.Canvas.Find("TopMenu/BtnsHolder/ToggleTipBtn"));
		Assert.Null(World.Canvas.Find("NavigationMenu"));
		Assert.Null(World.Canvas.Find("LaserMenu"));

		var zooms = new List<float>();
		// The listener receives each zoom change. Holding Up for 15 frames ends at 0.75; holding
		// Down for 30 frames, twice as long, moves twice as far, from 0.75 to 0.25.
		InterfaceInitializer.instance.AddZoomListener(v => zooms.Add(v));
		PlayerLoop.SetKey(KeyCode.UpArrow, true);
		PlayerLoop.RunFrames(15);
		PlayerLoop.SetKey(KeyCode.UpArrow, false);
		PlayerLoop.RunFrames(1);
		Assert.Equal(0.75f, InterfaceInitializer.instance.GetZoom(), 3);
		Assert.Equal(0.75f, zooms[zooms.Count - 1], 3);
		PlayerLoop.SetKey(KeyCode.DownArrow, true);
		PlayerLoop.RunFrames(30);
		PlayerLoop.SetKey(KeyCode.DownArrow, false);
		PlayerLoop.RunFrames(1);
		Assert.Equal(0.25f, zooms[zooms.Count - 1], 3);
	}

	[Fact]
	public void StartUpHonoursTheSavedChoicesAndTheScreenOrientation()
	{
		World.Reset();
		// With saved prefs the zoom bar is off and navigation and laser are on in landscape; the
		// second start below reuses these prefs with ShowZoomBar set back to 1.
		PlayerPrefs.SetInt("ShowZoomBar", 0);
		PlayerPrefs.SetInt("ShowController", 1);
		PlayerPrefs.SetInt("ShowLaserPointer", 1);
		World.Lesson();
		Assert.False(World.Canvas.Find("ZoomSlider").gameObject.activeSelf);
		Assert.True(World.Canvas.Find("NavigationMenu").gameObject.activeSelf);
		Assert.True(World.Canvas.Find("LaserMenu").gameObject.activeSelf);

		// Portrait: the vertical style, and no zoom bar, navigation control or laser even when wanted.
		PlayerPrefs.SetInt("ShowZoomBar", 1);
		PlayerLoop.SetScreenSize(720, 1280);
		World.Lesson();
		Assert.Equal(StyleManager.Style.DefaultVertical, StyleManager.currentStyle);
		Assert.True(InterfaceInitializer.isVertical);
		Assert.False(World.Canvas.Find("ZoomSlider").gameObject.activeSelf);
		Assert.Null(World.Canvas.Find("NavigationMenu"));
		Assert.Null(World.Canvas.Find("LaserMenu"));
	}

	[Fact]
	public void InterfaceInitializerElsewhereThanManagersIsReported()
	{
		World.Reset();
		// World.Log returns what was logged while the action ran; the initializer logs this line
		// when its object is not named Managers.
		Assert.Contains("Put the InterfaceInitializer scripts only on a GO named Managers!",
			World.Log(() => new GameObject("Interface").AddComponent<InterfaceInitializer>()));
	}

	// ---- 3. top menu ----

	[Fact]
	public void TopMenuStepsThroughTheTrackAndItsLogoOpensTheSettings()
	{
		World.Reset();
		World.Lesson();
		// The lesson opens on the index; Next enters the first step, then moves on.
		World.Click(Find("Canvas/TopMenu/NextButton").gameObject);
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		// Two more Next clicks reach nomeLados, and one Prev gives classPoligonos, the step
		// between them.
		World.Click(Find("Canvas/TopMenu/NextButton").gameObject);
		World.Click(Find("Canvas/TopMenu/NextButton").gameObject);
		Assert.Equal("nomeLados", TrackManager.GetSelectedStep().Id);
		World.Click(Find("Canvas/TopMenu/PrevButton").gameObject);
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);

		Assert.False(ConfigMenu.IsShowingMenu());
		// In landscape the logo opens the settings menu; the next test shows that in portrait it
		// loads MainScene instead.
		World.Click(Find("Canvas/TopMenu/TopLogo").gameObject);
		Assert.True(ConfigMenu.IsShowingMenu());
	}

	[Fact]
	public void TopMenuLogoLeavesForTheMainSceneInPortrait()
	{
		World.Reset();
		PlayerLoop.SetScreenSize(720, 1280);
		World.Lesson();
		World.Click(Find("Canvas/TopMenu/TopLogo").gameObject);
		PlayerLoop.RunFrames(1);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void TopMenuDraggerPullsTheMenuAndSpringsBack()
	{
		World.Reset();
		World.Lesson();
		Transform dragger = Find("Canvas/TopMenu/Dragger");
		// A plain click on the dragger toggles the top menu, hiding and then showing it again.
		Vector2 at = World.ScreenCenter(dragger.gameObject);
		Assert.True(TopMenu.IsShowing());
		World.Click(at);
		Assert.False(TopMenu.IsShowing());
		World.Click(at);
		Assert.True(TopMenu.IsShowing());

		// Dragging down 60 pixels hides the menu and lifts the dragger above its rest height of
		// 12; 60 frames let it spring back. Dragging up shows the menu and it settles at 12 again.
		World.Drag(at, at + new Vector2(0, 60));
		Assert.False(TopMenu.IsShowing());
		Assert.True(dragger.localPosition.y > 12f);
		PlayerLoop.RunFrames(60);
		Assert.Equal(12f, dragger.localPosition.y, 3);

		World.Drag(at, at - new Vector2(0, 60));
		Assert.True(TopMenu.IsShowing());
		PlayerLoop.RunFrames(60);
		Assert.Equal(12f, dragger.localPosition.y, 3);
	}

	[Fact]
	public void FullscreenButtonHidesAndRestoresTheMenus()
	{
		World.Reset();
		World.Lesson();
		// The icon swaps between GoFullScreen and BackFullScreen as both the top and content menus
		// hide and show together.
		GameObject button = Find("Canvas/TopMenu/RightSideExtraHolder/FullscreenBtn").gameObject;
		Image icon = button.transform.Find("IconImg").GetComponent<Image>();
		Assert.True(ContentMenu.IsShowing());
		Assert.Same(StyleManager.GetResource<Sprite>("GoFullScreen"), icon.sprite);

		World.Click(button);
		Assert.False(TopMenu.IsShowing());
		Assert.False(ContentMenu.IsShowing());
		Assert.Same(StyleManager.GetResource<Sprite>("BackFullScreen"), icon.sprite);

		World.Click(button);
		Assert.True(TopMenu.IsShowing());
		Assert.True(ContentMenu.IsShowing());
		Assert.Same(StyleManager.GetResource<Sprite>("GoFullScreen"), icon.sprite);
	}

	// ---- 4. settings menu ----

	[Fact]
	public void SettingsMenuChangesTheLanguageAfterConfirmation()
	{
		World.Reset();
		World.Lesson();
		World.Key(KeyCode.Escape);
		// Escape opens settings with Portuguese labels; choosing Language0 raises a single
		// confirmation message about restarting the lesson.
		Assert.Equal("Idioma", TextAt("Canvas/ConfigMenu/Sections/SectionLanguageSelection/Label"));
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionLanguageSelection").gameObject);
		World.Click(Find("Canvas/ConfigMenu/Panels/LanguageSelection/ToggleHolder/Language0").gameObject);
		UIMHolder ask = OnlyMessage();
		Assert.Equal(new[] { "Mudar idioma", "A aula será reiniciada no idioma escolhido. Continuar?", "Mudar", "Cancelar" }, Texts(ask));

		// Confirming stores index 0 in both GlobalSettings and LangPref and reloads Poligonos;
		// after two frames the labels and the language icon are in English.
		ClickButton(ask, "OkBtn");
		PlayerLoop.RunFrames(2);
		Assert.Equal(0, GlobalSettings.languageIndex);
		Assert.Equal(0, PlayerPrefs.GetInt("LangPref"));
		Assert.Equal("Poligonos", SceneManager.GetActiveScene().name);
		World.Key(KeyCode.Escape);
		Assert.Equal("Language", TextAt("Canvas/ConfigMenu/Sections/SectionLanguageSelection/Label"));
		Assert.Same(StyleManager.GetResource<Sprite>("Lang0"), Find("Canvas/ConfigMenu/Sections/LanguageIcon").GetComponent<Image>().sprite);
	}

	[Fact]
	public void LanguageChoiceOffersTheSupportedLanguagesAndCancelKeepsTheCurrentOne()
	{
		World.Reset();
		World.Lesson();
		World.Key(KeyCode.Escape);
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionLanguageSelection").gameObject);
		Transform holder = Find("Canvas/ConfigMenu/Panels/LanguageSelection/ToggleHolder");
		// Only Language0 and Language1 are active. The current language, index 1, is on and not
		// interactable.
		Toggle en = holder.Find("Language0").GetComponent<Toggle>(), pt = holder.Find("Language1").GetComponent<Toggle>();
		Assert.False(holder.Find("Language2").gameObject.activeSelf);
		Assert.False(holder.Find("Language3").gameObject.activeSelf);
		Assert.True(pt.isOn);
		Assert.False(pt.interactable);

		World.Click(en.gameObject);
		// Cancel closes the message and leaves the toggles as they were; the index stays 1 and
		// LangPref is never written.
		ClickButton(OnlyMessage(), "CancelBtn");
		PlayerLoop.RunFrames(2);
		Assert.Empty(Messages());
		Assert.True(pt.isOn);
		Assert.False(en.isOn);
		Assert.Equal(1, GlobalSettings.languageIndex);
		Assert.False(PlayerPrefs.HasKey("LangPref"));
	}

	[Fact]
	public void SettingsTogglesSwitchZoomNavigationAndLaser()
	{
		World.Reset();
		World.Lesson();
		World.Key(KeyCode.Escape);
		Transform controls = Find("Canvas/ConfigMenu/Panels/ControlsConfigure");
		// With no saved prefs, Zoom starts on and Navigation off.
		Assert.True(controls.Find("Zoom").GetComponent<Toggle>().isOn);
		Assert.False(controls.Find("Navigation").GetComponent<Toggle>().isOn);

		// Each toggle click applies to the canvas object at once and writes its PlayerPrefs key,
		// with 0 for hidden and 1 for shown.
		World.Click(controls.Find("Zoom").gameObject);
		World.Click(controls.Find("Navigation").gameObject);
		World.Click(controls.Find("Laser").gameObject);
		Assert.False(World.Canvas.Find("ZoomSlider").gameObject.activeSelf);
		Assert.True(World.Canvas.Find("NavigationMenu").gameObject.activeSelf);
		Assert.True(World.Canvas.Find("LaserMenu").gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowZoomBar"));
		Assert.Equal(1, PlayerPrefs.GetInt("ShowController"));

		// Clicking Navigation and Laser again hides both menus, and ShowLaserPointer is saved as
		// 0.
		World.Click(controls.Find("Navigation").gameObject);
		World.Click(controls.Find("Laser").gameObject);
		Assert.False(World.Canvas.Find("NavigationMenu").gameObject.activeSelf);
		Assert.False(World.Canvas.Find("LaserMenu").gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ShowLaserPointer"));
	}

	[Fact]
	public void SettingsSectionsShowAboutGoBackToTheIndexAndQuit()
	{
		World.Reset();
		World.Lesson();
		// CallMenuBtn on the top menu opens the same settings menu that Escape opens.
		World.Click(Find("Canvas/TopMenu/CallMenuBtn").gameObject);
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionAbout").gameObject);
		UIMHolder about = OnlyMessage();
		Assert.Equal(new[] { "Geometria e funções", "Matemática", "Versão: 1.0:0", "OK" }, Texts(about));
		ClickButton(about, "CloseBtn");
		PlayerLoop.RunFrames(1);
		Assert.Empty(Messages());

		// SectionBackBtn closes the menu, and each Escape toggles it.
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionBackBtn").gameObject);
		Assert.False(ConfigMenu.IsShowingMenu());
		World.Key(KeyCode.Escape);
		Assert.True(ConfigMenu.IsShowingMenu());
		World.Key(KeyCode.Escape);
		Assert.False(ConfigMenu.IsShowingMenu());

		World.Key(KeyCode.Escape);
		// Quit only sets the quit request, so the menu is still there for the main-index click,
		// which loads MainScene.
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionQuitApp").gameObject);
		Assert.True(PlayerLoop.QuitRequested);
		World.Click(Find("Canvas/ConfigMenu/Sections/SectionMainIndex").gameObject);
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	// ---- 5. modal messages ----

	[Fact]
	public void MessagesShowTheirTextsRunTheChosenActionOnceAndClose()
	{
		World.Reset();
		World.EventSystem();
		new GameObject("UIMTest").AddComponent<UIMTest>();
		PlayerLoop.RunFrames(1);
		// UIMTest chains the kinds: each button's action opens the next message.
		UIMHolder m = OnlyMessage();
		// Messages are named UIM_ plus their title or text, as the KEY_IS_REQUIRED lookup in the
		// licence tests also relies on.
		Assert.Equal("UIM_Mensagem", m.name);
		Assert.Equal("Cancelar", Texts(m)[3]);
		ClickButton(m, "CancelBtn");
		m = OnlyMessage();
		Assert.Equal(new[] { "Mensagem de alerta!\nBloqueada", "Fechar" }, Texts(m));
		ClickButton(m, "OkBtn");
		m = OnlyMessage();
		// This step shows only its text, yet it can still be closed through its CloseBtn.
		Assert.Equal(new[] { "Mensagem de alerta!\nBloqueada" }, Texts(m));
		ClickButton(m, "CloseBtn");
		m = OnlyMessage();
		Assert.Equal(new[] { "Mensagem 2", "Corpo do texto com dois botoes bloqueado, confimar para continuar cancelar para continuar no ciclo eterno e se saida...", "Confirmar", "Cancelar" }, Texts(m));
		ClickButton(m, "OkBtn");
		m = OnlyMessage();
		Assert.Equal(new[] { "Mensagem de alerta com botao!", "Ok..." }, Texts(m));
		ClickButton(m, "OkBtn");
		m = OnlyMessage();
		Assert.Equal(new[] { "Mensagem de alerta!" }, Texts(m));
		ClickButton(m, "CloseBtn");
		// One frame after the last close the canvas holds no message.
		PlayerLoop.RunFrames(1);
		Assert.Empty(Messages());
	}

	[Fact]
	public void BlockingMessagesCatchClicksAndOverridableAlertsReplaceEachOther()
	{
		World.Reset();
		World.EventSystem();
		GameObject behind = new GameObject("Behind", typeof(RectTransform), typeof(Image), typeof(Button));
		behind.transform.SetParent(World.Canvas, false);
		((RectTransform)behind.transform).anchoredPosition = new Vector2(-500, -250);
		int clicks = 0;
		behind.GetComponent<Button>().onClick.AddListener(() => clicks++);

		UIMessager.ShowMessage("Not blocking", false);
		World.Click(behind);
		Assert.Equal(1, clicks);
		UIMessager.ShowMessage("Blocking", true);
		World.Click(behind);
		Assert.Equal(1, clicks);

		// Two overridable alerts in a row leave only the second after one frame.
		UIMessager.ShowAlert("First", true, true);
		UIMessager.ShowAlert("Second", true, true);
		PlayerLoop.RunFrames(1);
		Assert.Null(World.Canvas.Find("UIM_First"));
		Assert.NotNull(World.Canvas.Find("UIM_Second"));
	}

	// ---- 6. styles and languages ----

	[Fact]
	public void StylesFallBackToDefaultAndTokensFollowTheLanguage()
	{
		string data = World.Reset();
		// DarkStyle is current, yet the loading panel comes from Style-Default, and an unknown
		// view gives null.
		StyleManager.currentStyle = StyleManager.Style.DarkStyle;
		Assert.Same(Resources.Load<GameObject>("Style-Default/LoadingScenePanel"), StyleManager.GetResource<GameObject>("LoadingScenePanel"));
		Assert.Null(StyleManager.GetResource<GameObject>("NoSuchView"));

		GameObject panel = UnityEngine.Object.Instantiate(StyleManager.GetResource<GameObject>("LoadingScenePanel"));
		Assert.Equal("<b>Carregando...</b>", panel.transform.Find("Label").GetComponent<Text>().text);

		TextXMLToken token = new GameObject("Label", typeof(RectTransform), typeof(Text)).AddComponent<TextXMLToken>();
		// With autoUpdate, the token follows the language: after index 0 is set and one frame
		// runs, Sobre becomes About.
		token.autoUpdate = true;
		token.SetToken("CONFIG_ABOUT");
		Assert.Equal("Sobre", token.targetText.text);
		GlobalSettings.languageIndex = 0;
		PlayerLoop.RunFrames(1);
		Assert.Equal("About", token.targetText.text);
		// tagFileName switches the lookup table, so Solidos resolves in SceneNames; Clear empties
		// the text.
		token.tagFileName = "SceneNames";
		token.SetToken("Solidos");
		Assert.Equal("Solids", token.targetText.text);
		token.Clear();
		Assert.Equal("", token.targetText.text);

		// A table imported under ext/ adds keys; escaped brackets stay brackets in rich text.
		Directory.CreateDirectory(Path.Combine(data, "ext", "Translation"));
		File.WriteAllText(Path.Combine(data, "ext", "Translation", "GeneralTerms.xml"),
			"<messages><message id=\"NOTE\"><language type=\"EN\">[i]Note[/i] \\[1\\]</language></message></messages>");
		// The rich token turns [i] tags into <i> tags and backslash-escaped brackets into plain
		// brackets.
		TextXMLTokenRich rich = new GameObject("Note", typeof(RectTransform), typeof(Text)).AddComponent<TextXMLTokenRich>();
		rich.SetToken("NOTE");
		Assert.Equal("<i>Note</i> [1]", rich.targetText.text);
	}

	// Notes a text at the end of each frame (the loading screen lives only until the load ends).
	class TextWatcher : MonoBehaviour
	{
		public string path;
		public List<string> seen = new List<string>();

		void LateUpdate()
		{
			// Runs after each frame's updates; nothing is recorded while the path is missing.
			GameObject go = GameObject.Find(path);
			if (go != null) seen.Add(go.GetComponent<Text>().text);
		}
	}
}
