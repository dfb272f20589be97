/*
 * Drives the app and its analytics test console through the World and PlayerLoop harness, then
 * checks what lands in the per-device analytics XML file. One test checks that the analytics
 * handler survives a scene load as a single instance. Another plays a lesson by clicks and a drag,
 * saves and reloads a class file, and reads back the scene event, the step uses with their timing
 * and the tool uses. The console tests build the AnalyticsUser screen by hand, set its sliders and
 * fields, submit or generate uses, and write them out with the right Control key. Every test
 * starts from World.Reset, and ReadAnalyticsFile finds the file by the device ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Analytics: the app's use recorded by the scripts that report it, and the analytics test console (AnalyticsUser).
public class AnalyticsTests
{
	[Fact]
	public void AnalyticsStartsWithTheAppAndLastsAcrossSceneLoads()
	{
		World.Reset();
		// The handler must exist right after Program.Open, before any scene is loaded, so it comes
		// from the app's start and not from a scene.
		Program.Open();
		ZalreviaGoogleAnalyticsHandler handler = Object.FindObjectOfType<ZalreviaGoogleAnalyticsHandler>();
		Assert.True(handler != null);

		// Loading scene 0 must bring back the activation screen without destroying the handler
		// (Unity's overloaded != on the same reference) and without adding a second copy.
		SceneManager.LoadScene(0);
		PlayerLoop.RunFrames(2);
		Assert.NotNull(GameObject.Find("ActivationScreen"));
		Assert.True(handler != null);
		Assert.Single(Object.FindObjectsOfType<ZalreviaGoogleAnalyticsHandler>());
	}

	// --- The app's use is recorded --------------------------------------------------------------------------

	[Fact]
	public void UseOfALessonIsRecordedInTheAnalyticsFile()
	{
		// Reset returns the data folder that the class file is saved to and loaded from below.
		string data = World.Reset();
		// The camera's rig looks at the lesson's figure.
		World.Lesson(() => Camera.main.GetComponent<MCam>().targetObject = new GameObject("Figura", typeof(BoxCollider)), frames: 30);

		// NextButton enters the lesson's first step, which becomes the first action entry, with
		// extra "Navigation".
		World.Click(Active("NextButton"));
		PlayerLoop.RunFrames(60);
		// The crumb lies past the bar's right end: drag the bar left to bring it into view.
		World.Drag(World.ScreenCenter(Crumb("defPoligonos")), World.ScreenCenter(Crumb("poligonos")));
		PlayerLoop.RunFrames(20);
		// Clicking the crumb selects the second step directly, recorded as "DirectClick"; the tool
		// clicks, save and load that follow are all tied to this step.
		World.Click(Crumb("classPoligonos"));
		World.Click(Active("AnnotationMenu/FreehandBtn"));
		World.Click(Active("AnnotationMenu/TextBtn"));
		// Saving under "aula1" in the data folder and loading it back add the SaveScene and
		// LoadScene tool entries after the two annotation tools.
		ZalreviaClassFileSaver.SaveToPath(data, "aula1", "6A", "", null);
		ZalreviaClassFileSaver.LoadAFile(Path.Combine(data, "aula1.xml"));

		AnalyticsData written = ReadAnalyticsFile();
		// Only the Poligonos scene load is an event; step changes go to actionsHistories instead.
		EventHistory opened = Assert.Single(written.eventsHistories);
		Assert.Equal(new[] { "SceneLoad", "Poligonos" }, new[] { opened.category, opened.name });
		Assert.Equal(2, written.actionsHistories.Count);
		Assert.Equal(new[] { "Poligonos/defPoligonos", "Navigation" }, new[] { written.actionsHistories[0].step, written.actionsHistories[0].extra });
		Assert.Equal(new[] { "Poligonos/classPoligonos", "DirectClick" }, new[] { written.actionsHistories[1].step, written.actionsHistories[1].extra });
		// About 1.6 s on the first step: 60 frames, then the drag and its page slide.
		Assert.InRange(written.actionsHistories[0].elapsedTime, 1450, 1750);
		Assert.Equal(new[] { "FreeAnnotation", "TextAnnotation", "SaveScene", "LoadScene" }, written.toolsHistories.ConvertAll(t => t.type));
		Assert.All(written.toolsHistories, t => Assert.Equal("Poligonos/classPoligonos", t.step));
	}

	// --- The analytics test console -------------------------------------------------------------------------

	[Fact]
	public void TheConsoleAddsUsesAndWritesThemToTheDevicesFile()
	{
		World.Reset();
		// A frame passes before any field is set, so the new component has been through Unity's
		// Start before its sliders start calling UpdateSliders.
		AnalyticsUser console = BuildConsole();
		PlayerLoop.RunFrames(1);
		// Turning on the first app toggle makes "Matematica" the application of both entries.
		console.appNames[0].isOn = true;
		// Worked example: scene 2, step 5, 12 minutes, hour 14 and date 05/03/2026 give step
		// "Scene2/Step5", elapsedTime 12 * 60000 ms and timeStamp "2026-03-05 14:00:00", so the
		// date is read day first.
		console.stepUseSceneSlider.value = 2;
		console.stepUseStepSlider.value = 5;
		console.stepUseTimeSlider.value = 12;
		console.stepUseHourSlider.value = 14;
		console.stepUseDate.text = "05/03/2026";
		console.SubmitStepUse();
		console.toolSceneSlider.value = 1;
		console.toolStepSlider.value = 3;
		// Type slider 6 gives the tool type "Save" in the assertion below; the date 06/03/2026 at
		// hour 9 becomes "2026-03-06 09:00:00".
		console.toolTypeSlider.value = 6;
		console.toolTimeSlider.value = 2;
		console.toolHourSlider.value = 9;
		console.toolDate.text = "06/03/2026";
		console.SubmitToolUse();

		ActionHistory step = Assert.Single(console.actionHistoryController.actionsHistories);
		// No product key or track name is typed, and the entries carry "YOUR_PRODUCT_KEY" and
		// "default".
		Assert.Equal(new[] { "Matematica", "YOUR_PRODUCT_KEY", "Scene2/Step5", "default", "2026-03-05 14:00:00" },
			new[] { step.application, step.productKey, step.step, step.track, step.timeStamp });
		Assert.Equal(12 * 60000L, step.elapsedTime);
		ToolHistory tool = Assert.Single(console.toolHistoryController.toolsHistories);
		Assert.Equal(new[] { "Matematica", "YOUR_PRODUCT_KEY", "Scene1/Step3", "Save", "2026-03-06 09:00:00" },
			new[] { tool.application, tool.productKey, tool.step, tool.type, tool.timeStamp });
		Assert.Equal(2 * 60000L, tool.elapsedTime);

		// With every random toggle off, 3 generated uses join the 1 submitted of each kind, giving
		// 4, and they reuse the app, scene and step set on the sliders above.
		console.randUseCountSlider.value = 3;
		console.GenerateRandomUses();
		Assert.Equal(4, console.actionHistoryController.actionsHistories.Count);
		Assert.Equal(4, console.toolHistoryController.toolsHistories.Count);
		ActionHistory generated = console.actionHistoryController.actionsHistories[3];
		Assert.Equal(new[] { "Matematica", "YOUR_PRODUCT_KEY", "Scene2/Step5", "default" },
			new[] { generated.application, generated.productKey, generated.step, generated.track });
		Assert.Equal("Scene1/Step3", console.toolHistoryController.toolsHistories[3].step);

		// Right Control writes both lists to the device file; the first step entry read back is
		// the one submitted by hand.
		World.Key(KeyCode.RightControl);
		AnalyticsData written = ReadAnalyticsFile();
		Assert.Equal(4, written.actionsHistories.Count);
		Assert.Equal(4, written.toolsHistories.Count);
		Assert.Equal("Scene2/Step5", written.actionsHistories[0].step);

		// NewInstance empties both lists, so the next write leaves the file without entries.
		console.NewInstance();
		World.Key(KeyCode.RightControl);
		Assert.Empty(ReadAnalyticsFile().actionsHistories);
		Assert.Empty(ReadAnalyticsFile().toolsHistories);
	}

	[Fact]
	public void RandomUsesPickWhatIsLeftToChanceWithinTheDates()
	{
		World.Reset();
		AnalyticsUser console = BuildConsole();
		PlayerLoop.RunFrames(1);
		// With every random toggle on, the end date comes before the start date; the test still
		// expects all 20 uses between 8 March and the end of 10 March, so the two dates act as a
		// range in either order.
		console.randAppName.isOn = true;
		console.randUserInfo.isOn = true;
		console.randSceneStep.isOn = true;
		console.initDate.text = "10/03/2026";
		console.endDate.text = "08/03/2026";
		console.randUseCountSlider.value = 20;
		console.GenerateRandomUses();

		Assert.Equal(20, console.actionHistoryController.actionsHistories.Count);
		foreach (ActionHistory use in console.actionHistoryController.actionsHistories)
		{
			// Random values follow these patterns: App1 to App9, 16 upper-case hex digits as
			// product key, a one-digit scene with a step number, and 1 to 60 minutes.
			Assert.Matches("^App[1-9]$", use.application);
			Assert.Matches("^[0-9A-F]{16}$", use.productKey);
			Assert.Matches("^Scene[0-9]/Step[0-9]+$", use.step);
			Assert.InRange(use.elapsedTime / 60000L, 1, 60);
			DateTime when = DateTime.ParseExact(use.timeStamp, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Assert.InRange(when, new DateTime(2026, 3, 8), new DateTime(2026, 3, 10, 23, 59, 59));
		}
		foreach (ToolHistory use in console.toolHistoryController.toolsHistories)
		{
			// Random tool uses take their type from the toolType label as it stands, while their
			// step is random too.
			Assert.Equal(console.toolType.text, use.type);
			Assert.Matches("^Scene[0-9]/Step[0-9]+$", use.step);
		}
	}

	// --- helpers ---------------------------------------------------------------------------------------------

	static GameObject Active(string path)
	{
		// GameObject.Find returns only active objects, so the assert names the path when a control
		// is missing or hidden.
		GameObject go = GameObject.Find(path);
		Assert.True(go != null, "no " + path);
		return go;
	}

	static GameObject Crumb(string step)
	{
		// Matches a breadcrumb by its object name, the step id, and returns null when none has
		// that name.
		foreach (BreadcrumbsElement e in TopMenu.GetBreadcrumbsHolder().GetComponentsInChildren<BreadcrumbsElement>())
			if (e.name == step) return e.gameObject;
		return null;
	}

	static AnalyticsData ReadAnalyticsFile()
	{
		// The file sits in persistentDataPath, named by the device ID plus ".xml", so it is the
		// same file for every test on one device.
		string file = Path.Combine(Application.persistentDataPath, AnalyticsHelper.GetUniqueDeviceID() + ".xml");
		return XmlManipulator.DeserializeObject<AnalyticsData>(File.ReadAllText(file));
	}

	// The console's screen: its fields, the sliders wired to UpdateSliders (whole numbers in the ranges the labels
	// are read back from) and the app and platform toggles in the app grid.
	static AnalyticsUser BuildConsole()
	{
		Transform canvas = World.Canvas;
		// The console hangs off a new "AnalyticsUser" object under the canvas; its parts are
		// children of that object, and the app toggles are children of the grid.
		AnalyticsUser c = Part<RectTransform>(canvas, "AnalyticsUser").gameObject.AddComponent<AnalyticsUser>();
		Transform root = c.transform;
		c.productKey = Part<InputField>(root, "ProductKey");
		c.productKeyID = Part<InputField>(root, "ProductKeyID");
		c.macAddress = Part<InputField>(root, "MacAddress");
		c.appGrid = Part<GridLayoutGroup>(root, "AppGrid");
		// Index 0 is "Matematica", the app that the submit test turns on.
		c.appNames = new List<Toggle> { Part<Toggle>(c.appGrid.transform, "Matematica"), Part<Toggle>(c.appGrid.transform, "Funcoes") };
		c.platforms = new List<Toggle> { Part<Toggle>(root, "Windows"), Part<Toggle>(root, "Android") };
		c.stepUseSceneName = Part<Text>(root, "StepUseSceneName");
		// Scenes run 0-9 and steps 0-19; the minute sliders' 1-60 is the range that random elapsed
		// times are checked against.
		c.stepUseSceneSlider = Slider(c, "StepUseSceneSlider", 0, 9);
		c.stepUseStepID = Part<Text>(root, "StepUseStepID");
		c.stepUseStepSlider = Slider(c, "StepUseStepSlider", 0, 19);
		c.stepUseTrackName = Part<InputField>(root, "StepUseTrackName");
		c.stepUseTime = Part<Text>(root, "StepUseTime");
		c.stepUseTimeSlider = Slider(c, "StepUseTimeSlider", 1, 60);
		c.stepUseDate = Part<InputField>(root, "StepUseDate");
		c.stepUseHour = Part<Text>(root, "StepUseHour");
		c.stepUseHourSlider = Slider(c, "StepUseHourSlider", 0, 23);
		c.toolSceneName = Part<Text>(root, "ToolSceneName");
		c.toolSceneSlider = Slider(c, "ToolSceneSlider", 0, 9);
		c.toolStepID = Part<Text>(root, "ToolStepID");
		c.toolStepSlider = Slider(c, "ToolStepSlider", 0, 19);
		c.toolType = Part<Text>(root, "ToolType");
		c.toolTypeSlider = Slider(c, "ToolTypeSlider", 0, 8);
		c.toolTime = Part<Text>(root, "ToolTime");
		c.toolTimeSlider = Slider(c, "ToolTimeSlider", 1, 60);
		c.toolDate = Part<InputField>(root, "ToolDate");
		c.toolHour = Part<Text>(root, "ToolHour");
		c.toolHourSlider = Slider(c, "ToolHourSlider", 0, 23);
		c.randAppName = Part<Toggle>(root, "RandAppName");
		c.randUserInfo = Part<Toggle>(root, "RandUserInfo");
		c.randSceneStep = Part<Toggle>(root, "RandSceneStep");
		c.initDate = Part<InputField>(root, "InitDate");
		c.endDate = Part<InputField>(root, "EndDate");
		c.randUseCount = Part<Text>(root, "RandUseCount");
		c.randUseCountSlider = Slider(c, "RandUseCountSlider", 1, 100);
		return c;
	}

	static T Part<T>(Transform parent, string name) where T : Component
	{
		// A RectTransform is created first so that UI parts lay out; the existing T, such as that
		// RectTransform, is returned, or a new T is added, and SetParent with false keeps local
		// values.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static Slider Slider(AnalyticsUser console, string name, float min, float max)
	{
		Slider slider = Part<Slider>(console.transform, name);
		// Each slider takes whole numbers in the given range and reports every change to the
		// console's UpdateSliders.
		slider.wholeNumbers = true;
		slider.minValue = min;
		slider.maxValue = max;
		slider.onValueChanged.AddListener(console.UpdateSliders);
		return slider;
	}
}
