/*
 * Exercises lesson tracks end to end through a simulated engine. World.Reset gives each test a
 * fresh world and the data directory it writes to, OpenScene builds the Poligonos lesson, and
 * PlayerLoop.RunFrames advances time so deferred work can run. Tests drive the TrackManager
 * statics (select next, previous or by id) or click UI objects, then assert on the selected step,
 * the step setups applied and restored, the breadcrumbs bar, parsed track files and the visit
 * counts saved to disk. Helpers find objects by name among those active in the hierarchy, so a
 * hidden object reads as absent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Lesson tracks: walking the track, the breadcrumbs bar, per-step scene setup and step visit recording.
public class TrackTests
{
	// A lesson scene with the track's parts, the lesson's manager and the step setup manager; extra adds the scene's own
	// objects.
	static void OpenScene(Action extra = null)
	{
		// The manager objects are created inside the scene builder, alongside any extra objects.
		// Thirty frames are then run so the lesson is fully built before a test starts.
		World.Lesson(() =>
		{
			new GameObject("UniqueLessonManager").AddComponent<UniqueLessonManager>();
			new GameObject("StepSetupManager").AddComponent<StepSetupManager>();
			if (extra != null) extra();
		}, frames: 30);
	}

	static List<string> EnteredSteps()
	{
		var entered = new List<string>();
		// Each entry is recorded as "id@scene", with the scene that is active when the event
		// fires. That is how AStepOfAnotherSceneAsksThenOpensThere can tell an enter before a load
		// from one after it. Only steps entered after this call are listed.
		TrackManager.instance.onEnterStep += s => entered.Add(s.Id + "@" + SceneManager.GetActiveScene().name);
		return entered;
	}

	static GameObject Active(string name)
	{
		// The first match that is active in the hierarchy is returned. An object that exists but
		// sits under an inactive parent counts as missing, which lets assertions treat null as
		// "not shown".
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && t.gameObject.activeInHierarchy) return t.gameObject;
		return null;
	}

	// ---- 1. walk a track ----

	[Fact]
	public void WalkTheTrack()
	{
		// Selection and step setup happen at once, but onEnterStep only fires on a later frame,
		// which is why RunFrames follows the click.
		World.Reset();
		OpenScene();
		List<string> entered = EnteredSteps();
		var exited = new List<string>();
		TrackManager.instance.onExitStep += s => exited.Add(s.Id);
		Assert.Equal("default_Poligonos", TrackManager.GetCurrentTrack().Id);

		World.Click(Active("NextButton"));
		PlayerLoop.RunFrames(1);
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.Equal("defPoligonos", StepSetupManager.GetLastSetupDone());
		Assert.True(Crumb("defPoligonos").GetComponent<BreadcrumbsElement>().IsSelected());
		Assert.Contains("O que é um polígono", ContentMenu.GetContentHolder().GetComponentInChildren<Text>().text);
		// The tip button is shown on this step while the exam button is not. Paralelogramo later
		// shows the exam button.
		Assert.True(Active("PopUpTipBtn") != null);
		Assert.Null(Active("PopUpExamBtn"));
		Assert.Equal(new[] { "defPoligonos@Poligonos" }, entered);

		TrackManager.SelectStepById("trapezio");
		// The event has not fired yet, because no frame has run since the selection.
		Assert.Equal(new[] { "defPoligonos@Poligonos" }, entered);
		PlayerLoop.RunFrames(1);
		Assert.Equal(new[] { "defPoligonos@Poligonos", "trapezio@Poligonos" }, entered);
		// Trace: trapezio, then previous gives angulosTriangulos, next gives trapezio, next gives
		// paralelogramo. A further next keeps paralelogramo. Only that final step is entered when
		// frames run, so the steps passed over within one frame never raise onEnterStep.
		TrackManager.SelectPreviousStep();
		Assert.Equal("angulosTriangulos", TrackManager.GetSelectedStep().Id);
		TrackManager.SelectNextStep();
		TrackManager.SelectNextStep();
		// Setups run on every selection, with no frame needed, unlike the enter event.
		Assert.Equal("paralelogramo", StepSetupManager.GetLastSetupDone());
		Assert.True(Active("PopUpExamBtn") != null);
		TrackManager.SelectNextStep();
		PlayerLoop.RunFrames(2);
		Assert.Equal("paralelogramo", TrackManager.GetSelectedStep().Id);
		Assert.Equal(new[] { "defPoligonos@Poligonos", "trapezio@Poligonos", "paralelogramo@Poligonos" }, entered);
		// Leaving exits the step last entered, not one passed over before its enter.
		TrackManager.SelectStepById("trapezio");
		Assert.Equal("paralelogramo", exited[exited.Count - 1]);
	}

	static Button Visible(string name)
	{
		GameObject go = Active(name);
		Assert.True(go != null, "no " + name);
		return go.GetComponent<Button>();
	}

	// A content track (SD) walks into a step of another scene: Cancel stays (the track back at its start), OK loads
	// that scene and opens the step there. The step's enter also fires once before the load (DoLoadScene's check).
	[Fact]
	public void AStepOfAnotherSceneAsksThenOpensThere()
	{
		World.Reset();
		OpenScene(() => new GameObject("SDLoader").AddComponent<SDLoader>());
		// Loading PontoRetaPlano runs the same builder as Poligonos, so the scene switch can be
		// checked by the active scene's name alone.
		SceneManager.sceneBuilders["PontoRetaPlano"] = SceneManager.sceneBuilders["Poligonos"];
		SDLoader.OpenSD("Poligonos", "SD_POLIGONOS_ANGULOS");
		// The 120 frames give SDLoader time to load the scene and switch to the SD track.
		PlayerLoop.RunFrames(120);
		Assert.Equal("SD_POLIGONOS_ANGULOS", TrackManager.GetCurrentTrack().Id);
		TrackManager.SelectNextStep();
		TrackManager.SelectNextStep();
		Assert.Equal("angulosTriangulos", TrackManager.GetSelectedStep().Id);

		// The next step belongs to another scene, so a confirmation with CancelBtn and OkBtn
		// appears. Two frames let it show before it is clicked.
		TrackManager.SelectNextStep();
		PlayerLoop.RunFrames(2);
		World.Click(Visible("CancelBtn").gameObject);
		PlayerLoop.RunFrames(120);
		Assert.Equal("Poligonos", SceneManager.GetActiveScene().name);
		// Cancel keeps the current scene and puts the track back on its first step, not on
		// angulosTriangulos.
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);

		TrackManager.SelectStepById("tales");
		PlayerLoop.RunFrames(2);
		// The recorder is subscribed only now, after the prompt for tales is up. The two entries
		// it gets therefore both come from the OK click.
		List<string> entered = EnteredSteps();
		World.Click(Visible("OkBtn").gameObject);
		PlayerLoop.RunFrames(120);
		Assert.Equal("PontoRetaPlano", SceneManager.GetActiveScene().name);
		Assert.Equal("SD_POLIGONOS_ANGULOS", TrackManager.GetCurrentTrack().Id);
		Assert.Equal("tales", TrackManager.GetSelectedStep().Id);
		Assert.Equal("tales", StepSetupManager.GetLastSetupDone());
		Assert.Equal(new[] { "tales@Poligonos", "tales@PontoRetaPlano" }, entered);
	}

	// The track files: indentation gives lesson/part/step, "@Scene" and "name@Scene" the scene, a repeated step id a
	// numbered copy, "//v=N" the version; an imported scene file of a higher version replaces a shipped track.
	[Fact]
	public void TrackFilesAndTheirVersions()
	{
		string data = World.Reset();
		var tracks = new Dictionary<string, Track>();
		// Trace: "#t" names the track and "@Solidos" sets the scene for the steps that follow. L,
		// P and the steps are at depths 0, 4 and 8 spaces. The second "a" becomes "a@01", and
		// "b@Funcoes" gives step id "b" in scene Funcoes. "//v=3" is returned as the version.
		int version = TrackManager.ReadFile("#t\n@Solidos\nL\n    P\n        a\n        a\n        b@Funcoes\n//v=3\n", tracks);
		Assert.Equal(3, version);
		List<TrackStep> steps = tracks["t"].GetAllSteps();
		Assert.Equal(new[] { "a", "a@01", "b" }, steps.ConvertAll(s => s.Id));
		Assert.Equal("Solidos", steps[0].SceneId);
		Assert.Equal("Funcoes", steps[2].SceneId);
		// Steps link upward to their part, and parts link upward to their lesson.
		Assert.Equal("L", steps[0].parent.parent.Id);
		// A track name read again puts its entries into the default track, each time into the same one.
		TrackManager.ReadFile("#t\nM\n    Q\n        c\n#t\nN\n    R\n        d\n", tracks);
		Assert.Equal(new[] { "c", "d" }, tracks["__DEFAULT__"].GetAllSteps().ConvertAll(s => s.Id));
		// A step id is trimmed before the repeat check; a step under a lesson without parts is left out.
		TrackManager.ReadFile("#u\nL\n    P\n        a\n        a \nM\n        e\n", tracks);
		// "a " is trimmed to "a" and numbered as a repeat. "e", indented as a step straight under
		// lesson M, does not appear.
		Assert.Equal(new[] { "a", "a@01" }, tracks["u"].GetAllSteps().ConvertAll(s => s.Id));

		Directory.CreateDirectory(data + "/ext/SDs");
		// The imported file uses tabs rather than spaces for depth.
		File.WriteAllText(data + "/ext/SDs/SDs_Matematica.txt", "//v=2\n#default_Poligonos\npoligonos\n\tconceitos\n\t\tdefPoligonos\n");
		// No reload is called between writing the file and this lookup, yet the lookup already
		// returns the file's one-step default_Poligonos.
		Assert.Single(TrackManager.instance.GetTrackById("default_Poligonos").GetAllSteps());
		// default_Solidos is not in the imported file, so it keeps its shipped two steps.
		Assert.Equal(2, TrackManager.instance.GetTrackById("default_Solidos").GetAllSteps().Count);
	}

	// ---- 2. breadcrumbs ----

	static Transform Breadcrumbs()
	{
		// The bar lives under the top menu's breadcrumbs holder. Crumb searches it for an element
		// whose object name is the step id.
		return TopMenu.GetBreadcrumbsHolder().Find("BreadcrumbsMenu");
	}

	static Transform Crumb(string id)
	{
		foreach (BreadcrumbsElement e in Breadcrumbs().GetComponentsInChildren<BreadcrumbsElement>())
			if (e.name == id) return e.transform;
		return null;
	}

	[Fact]
	public void BreadcrumbsShowTheTrackAndSelectTheClickedStep()
	{
		string data = World.Reset();
		Directory.CreateDirectory(data + "/Poligonos");
		// Notes are looked up as <data>/<scene>/<step>_notes.txt. This file turns on the indicator
		// for nomeLados only.
		File.WriteAllText(data + "/Poligonos/nomeLados_notes.txt", "sides");
		OpenScene();
		// A lesson label carries its number "1." and a part label "2.1.", both inside a size tag.
		// Step labels carry no number.
		Assert.Equal("<size=21>1. </size>Polígonos", Crumb("poligonos").GetComponentInChildren<Text>().text);
		Assert.Equal("<size=21>2.1. </size>Triângulos", Crumb("triangulos").GetComponentInChildren<Text>().text);
		Assert.Equal("Trapézios", Crumb("trapezio").GetComponentInChildren<Text>().text);
		// The bar is fully opaque once the scene is open.
		Assert.Equal(1f, Breadcrumbs().GetComponent<CanvasGroup>().alpha);
		Assert.True(Crumb("nomeLados").Find("StepHasNotesIndicator").gameObject.activeSelf);
		Assert.False(Crumb("diagonais").Find("StepHasNotesIndicator").gameObject.activeSelf);

		// The crumb lies past the bar's right end: drag the bar left to bring it into view.
		World.Drag(World.ScreenCenter(Crumb("defPoligonos").gameObject), World.ScreenCenter(Crumb("poligonos").gameObject));
		// Twenty frames let the paging motion settle after release.
		PlayerLoop.RunFrames(20);
		// Released part-way, the bar pages to the nearest element: the part "conceitos" then starts at its left edge.
		Vector3[] bar = new Vector3[4], part = new Vector3[4];
		((RectTransform)Breadcrumbs().Find("BreadcrumbsScroller")).GetWorldCorners(bar);
		((RectTransform)Crumb("conceitos")).GetWorldCorners(part);
		// Corner 0 is bottom-left, so the left edges are compared, to one decimal place.
		Assert.Equal(bar[0].x, part[0].x, 1);
		World.Click(Crumb("classPoligonos").gameObject);
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.True(Crumb("classPoligonos").GetComponent<BreadcrumbsElement>().IsSelected());
		// The click is logged to <data>/<device id>.xml, with the scene/step path and the way the
		// step was chosen.
		string analytics = File.ReadAllText(data + "/" + AssemblyCSharp.AnalyticsHelper.GetUniqueDeviceID() + ".xml");
		Assert.Contains("Poligonos/classPoligonos", analytics);
		Assert.Contains("DirectClick", analytics);

		// A click on a lesson (here the floating header showing the first one) only scrolls the bar back to it.
		Transform lesson = Crumb("poligonos");
		World.Click(Breadcrumbs().Find("BreadcrumbsScroller/FloatingLesson").gameObject);
		PlayerLoop.RunFrames(40);
		Assert.Equal("classPoligonos", TrackManager.GetSelectedStep().Id);
		// The lesson's x within the bar's content is its parent's x plus its own. A value of 0
		// means the bar has scrolled back to the lesson, while the selected step is unchanged.
		Assert.Equal(0f, lesson.parent.localPosition.x + lesson.localPosition.x, 1);
	}

	// ---- 3. per-step setup ----

	static StepSetupManager Setups() { return GameObject.Find("StepSetupManager").GetComponent<StepSetupManager>(); }

	// A holder of step setups as the scene keeps them: a child of the StepSetupManager listed under the step.
	static GameObject Holder(string step, bool active = true, string name = null)
	{
		// The name defaults to the step id. A custom name lets the same holder be listed under a
		// second step, or be looked up by a menu named after it.
		GameObject go = new GameObject(name ?? step);
		// A holder created inactive can have its components configured before they run, and the
		// caller activates it afterwards.
		go.SetActive(active);
		go.transform.SetParent(Setups().transform);
		// Registration pairs the step id with the holder. Adding another StepSetupObjs with the
		// same holder lists it under more steps.
		Setups().sceneSetup.Add(new StepSetupObjs(step, go));
		return go;
	}

	[Fact]
	public void StepSetupsEnterTheStepAndRestoreOnLeaving()
	{
		World.Reset();
		GameObject square = null, hexagon = null;
		Animator anim = null;
		Renderer rend = null, board = null;
		MOAlphaControl prism = null;
		OpenScene(() =>
		{
			square = new GameObject("Quadrado", typeof(MeshRenderer));
			square.SetActive(false);
			hexagon = new GameObject("Hexagono");
			anim = new GameObject("Animado").AddComponent<Animator>();
			rend = square.GetComponent<Renderer>();
			rend.sharedMaterial = new Material(Shader.Find("Standard")) { color = Color.white };
			// stepsSetup on the lesson manager supplies the camera target for the step, asserted
			// through MCam.
			UniqueLessonManager.Instance.stepsSetup.Add(new StepSetup { stepID = "defPoligonos", toSelect = square.transform });
			GameObject h = Holder("defPoligonos");
			h.AddComponent<SSActivateGOs>().objectsToActivate = new[] { square };
			h.AddComponent<SSDeactivateGOs>().objectsToDeactivate = new[] { hexagon };
			h.AddComponent<SSSetACameraBackgroundColor>().newBackGround = Color.red;
			h.AddComponent<SSSetAmbientLight>().ambientLightToSet = Color.green;
			h.AddComponent<SSChangeMatColor>().colors = new List<StepMatColorSetup> { new StepMatColorSetup { highlightable = rend, color = Color.yellow } };
			h.AddComponent<SSAnimator>().animators.Add(new AnimatorSetup { target = anim, enter = "Abrir", exit = "Fechar" });
			// A holder listed under two steps in a row: a material swap and a fade of an object not shown yet.
			board = new GameObject("Quadro", typeof(MeshRenderer)).GetComponent<Renderer>();
			board.sharedMaterial = new Material(Shader.Find("Standard")) { name = "Giz" };
			prism = World.Inactive<MOAlphaControl>("Prisma");
			GameObject shared = Holder("classPoligonos", name: "Compartilhado");
			Setups().sceneSetup.Add(new StepSetupObjs("nomeLados", shared));
			shared.AddComponent<SSChangeMaterial>().setup = new StepMaterialSetup { renderer = board, mat = new Material(Shader.Find("Standard")) { name = "Destaque" } };
			shared.AddComponent<SSFadeAndHighlight>().Transparencies.Add(prism);
		});
		// The values before any step are captured here, so the restore on leaving defPoligonos can
		// be checked.
		Color background = Camera.main.backgroundColor, ambient = RenderSettings.ambientLight;

		// From the track start, next selects defPoligonos, the first step.
		TrackManager.SelectNextStep();
		Assert.True(square.activeSelf);
		Assert.False(hexagon.activeSelf);
		Assert.Equal(Color.red, Camera.main.backgroundColor);
		Assert.Equal(Color.green, RenderSettings.ambientLight);
		// The colour is read from the renderer's instanced material, not from the shared one.
		Assert.Equal(Color.yellow, rend.materials[0].color);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Abrir"));
		Assert.Same(square, MCam.GetInstance().targetObject);

		// Moving on to classPoligonos undoes every change made by defPoligonos' holder:
		// activation, deactivation, colours, material colour and the animator's exit state.
		TrackManager.SelectNextStep();
		Assert.Equal("classPoligonos", StepSetupManager.GetLastSetupDone());
		Assert.False(square.activeSelf);
		Assert.True(hexagon.activeSelf);
		Assert.Equal(background, Camera.main.backgroundColor);
		Assert.Equal(ambient, RenderSettings.ambientLight);
		Assert.Equal(Color.white, rend.materials[0].color);
		Assert.True(anim.GetCurrentAnimatorStateInfo(0).IsName("Fechar"));

		// The shared holder is refreshed on the second step and still restores the originals on leaving it.
		TrackManager.SelectNextStep();
		// StartsWith is used because the material name may carry a suffix after "Destaque".
		Assert.StartsWith("Destaque", board.sharedMaterial.name);
		TrackManager.SelectNextStep();
		// Leaving nomeLados, the second step that lists the shared holder, restores the "Giz"
		// material, and the fade leaves the prism at alpha 0.5.
		Assert.StartsWith("Giz", board.sharedMaterial.name);
		Assert.Equal(0.5f, prism.alphaForTransparent);
	}

	// Delayed setup (only when coming from a listed step), instantiate, texture swap, camera target, and a step object
	// behaviour opened by a message: its camera colour and its bottom menu of objects.
	[Fact]
	public void StepSetupsDelayInstantiateSwapTexturesAndOpenStepObjects()
	{
		World.Reset();
		GameObject late = null, figure = null, target = null, shown = null, hidden = null;
		Transform parent = null;
		Material mat = null;
		Texture2D original = new Texture2D(2, 2), swapped = new Texture2D(4, 4);
		OpenScene(() =>
		{
			late = new GameObject("Tardio");
			late.SetActive(false);
			figure = new GameObject("Figura");
			parent = new GameObject("Mesa").transform;
			target = new GameObject("Alvo");
			GameObject quad = new GameObject("Quadro", typeof(MeshRenderer));
			quad.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard")) { mainTexture = original };
			// The instanced material is kept, and the swap and restore checks read its
			// mainTexture.
			mat = quad.GetComponent<Renderer>().materials[0];

			GameObject dependent = new GameObject("Dependente");
			dependent.AddComponent<SSActivateGOs>().objectsToActivate = new[] { late };
			// The holder's dependents are applied right away unless the step is entered from a
			// step in stepsToTriggerSlowTransition.
			SSDelayedSetup delayed = Holder("classPoligonos").AddComponent<SSDelayedSetup>();
			delayed.stepsToTriggerSlowTransition = new List<string> { "defPoligonos" };
			delayed.dependents = new[] { dependent };

			// The holder stays inactive until every field of its components is set.
			GameObject h = Holder("nomeLados", false);
			SSInstantiate inst = h.AddComponent<SSInstantiate>();
			inst.PrefabToInstantiate = figure;
			inst.targetParent = parent;
			SSChangeTexture tex = h.AddComponent<SSChangeTexture>();
			tex.targetMesh = quad;
			tex.newTexture = swapped;
			h.AddComponent<SSSetCameraTarget>().target = target;
			h.SetActive(true);

			// The step object starts inactive and is turned on only after its behaviours and menu
			// lists are filled. It is opened and closed by the Open and Close messages sent from
			// diagonais' holder.
			GameObject stepObject = new GameObject("vistas", typeof(StepObjectBehavior));
			stepObject.SetActive(false);
			stepObject.GetComponent<StepObjectBehavior>().Behaviours = new List<ObjectBehaviourAtribute>();
			stepObject.AddComponent<SOCameraColor>().stepColor = Color.blue;
			shown = new GameObject("vista1");
			hidden = new GameObject("vista2");
			SOBottomMenuGeneric menu = stepObject.AddComponent<SOBottomMenuGeneric>();
			menu.configs = new List<ToggleMenuButtonSpec> { new ToggleMenuButtonSpec("vista1", "1"), new ToggleMenuButtonSpec("vista2", "2") };
			menu.objs = new List<GameObject> { shown, hidden };
			stepObject.SetActive(true);
			SSSendMessage msg = Holder("diagonais").AddComponent<SSSendMessage>();
			msg.messageTarget = stepObject;
			msg.sendOnEnter = "Open";
			msg.sendOnExit = "Close";
		});
		Color background = Camera.main.backgroundColor;

		// classPoligonos is reached directly here, not from defPoligonos, so Tardio turns on at
		// once.
		TrackManager.SelectStepById("classPoligonos");
		Assert.True(late.activeSelf);
		TrackManager.SelectStepById("defPoligonos");
		Assert.False(late.activeSelf);
		// Coming from defPoligonos, a listed step, delays the dependents. Tardio is still off now
		// and on after 62 frames.
		TrackManager.SelectStepById("classPoligonos");
		Assert.False(late.activeSelf);
		PlayerLoop.RunFrames(62);
		Assert.True(late.activeSelf);

		TrackManager.SelectStepById("nomeLados");
		Assert.False(late.activeSelf);
		// SSInstantiate put exactly one copy of Figura under Mesa. Leaving the step removes it,
		// leaving 0 children.
		Assert.Equal(1, parent.childCount);
		Assert.Same(swapped, mat.mainTexture);
		Assert.Same(target, MCam.GetInstance().targetObject);

		TrackManager.SelectStepById("diagonais");
		PlayerLoop.RunFrames(30);
		Assert.Equal(0, parent.childCount);
		Assert.Same(original, mat.mainTexture);
		// After 30 frames the camera has moved 24/25 of the way from the starting colour toward
		// blue.
		Assert.Equal(Color.Lerp(background, Color.blue, 24f / 25f), Camera.main.backgroundColor);
		Assert.True(Active("ContextMenu_vistas") != null);
		Assert.True(shown.activeSelf);
		Assert.False(hidden.activeSelf);
		// The bottom-menu buttons are named after their configs. Clicking "vista2" shows the
		// second object and hides the first.
		World.Click(Active("vista2"));
		Assert.True(hidden.activeSelf);
		Assert.False(shown.activeSelf);

		TrackManager.SelectStepById("areaCirculo");
		PlayerLoop.RunFrames(30);
		Assert.Null(Active("ContextMenu_vistas"));
		// The fade back starts from the colour reached, not from pure blue. After another 30
		// frames it is again 24/25 of the way to the original background.
		Assert.Equal(Color.Lerp(Color.Lerp(background, Color.blue, 24f / 25f), background, 24f / 25f), Camera.main.backgroundColor);
	}

	// A view-mode step shows its tab menu (ContextMenuManager); each tab enters its own setups and exits the last tab's.
	[Fact]
	public void ViewModeTabsSwitchTheirSetups()
	{
		World.Reset();
		GameObject a = null, b = null;
		OpenScene(() =>
		{
			a = new GameObject("FiguraA");
			b = new GameObject("FiguraB");
			a.SetActive(false);
			b.SetActive(false);
			GameObject ha = new GameObject("VistaA"), hb = new GameObject("VistaB");
			ha.AddComponent<SSActivateGOs>().objectsToActivate = new[] { a };
			hb.AddComponent<SSActivateGOs>().objectsToActivate = new[] { b };
			GameObject h = Holder("nomeLados", false, "Vistas");
			SSViewMode vm = h.AddComponent<SSViewMode>();
			// Each view lists the objects it enters. The menu label comes from dictionary
			// TrackNamesPoligonos, where "propriedades" reads "Propriedades".
			vm.views.Add(new ViewMode { menuName = "conceitos", dictionaryFileName = "TrackNamesPoligonos", otherActives = new List<GameObject> { ha } });
			vm.views.Add(new ViewMode { menuName = "propriedades", dictionaryFileName = "TrackNamesPoligonos", otherActives = new List<GameObject> { hb } });
			h.SetActive(true);
		});

		TrackManager.SelectStepById("nomeLados");
		PlayerLoop.RunFrames(30);
		// The tab menu is named after the holder ("Vistas"). Its tabs are vm0, vm1 and so on, in
		// the order of the views list.
		GameObject menu = Active("ContextMenu_Vistas");
		Assert.Equal(1f, menu.GetComponent<CanvasGroup>().alpha);
		Transform tab1 = menu.transform.Find("Viewport/Content/vm1");
		Assert.Equal("Propriedades", tab1.GetComponentInChildren<Text>().text);
		// On entering the step, view 0 is applied and marked selected.
		Assert.True(a.activeSelf);
		Assert.True(menu.transform.Find("Viewport/Content/vm0/SelectedFeedback").gameObject.activeSelf);

		// The switch is immediate: the previous tab's objects are exited before the new tab's
		// objects are entered.
		World.Click(tab1.gameObject);
		Assert.False(a.activeSelf);
		Assert.True(b.activeSelf);
		Assert.True(tab1.Find("SelectedFeedback").gameObject.activeSelf);
		Assert.False(menu.transform.Find("Viewport/Content/vm0/SelectedFeedback").gameObject.activeSelf);

		TrackManager.SelectStepById("diagonais");
		PlayerLoop.RunFrames(30);
		// Leaving the step hides the menu and exits the tab that was selected last.
		Assert.False(menu.activeSelf);
		Assert.False(b.activeSelf);
	}

	// A step with an animation slider: the animation drives the slider, play/pause stops it, leaving hides the slider.
	[Fact]
	public void AnimationSliderFollowsAndPausesTheStepAnimation()
	{
		World.Reset();
		Animator anim = null;
		OpenScene(() =>
		{
			anim = new GameObject("Diagonais").AddComponent<Animator>();
			// Worked numbers: the slider starts at 0.25 of a 2 s state. After 60 frames the range
			// 0.73–0.76 matches 0.25 plus about one second, which is half of the state.
			anim.SetStateLength("Tracar", 2f);
			SSShowAnimationSlider s = Holder("diagonais").AddComponent<SSShowAnimationSlider>();
			s.animator = anim;
			s.animationToControl = "Tracar";
			s.normalizedInitTime = 0.25f;
		});

		TrackManager.SelectStepById("diagonais");
		GameObject slider = Active("MOAnimationSlider(Clone)");
		Assert.Equal(0.25f, slider.GetComponent<Slider>().value);
		PlayerLoop.RunFrames(60);
		Assert.InRange(slider.GetComponent<Slider>().value, 0.73f, 0.76f);

		World.Click(slider.transform.Find("PlayPauseBtn").gameObject);
		// When paused, the button shows its play icon and the slider value stays fixed across the
		// later frames.
		Assert.True(slider.transform.Find("PlayPauseBtn/IconPlay").gameObject.activeSelf);
		float paused = slider.GetComponent<Slider>().value;
		PlayerLoop.RunFrames(30);
		Assert.Equal(paused, slider.GetComponent<Slider>().value);

		TrackManager.SelectStepById("areaCirculo");
		// The slider is deactivated, not destroyed, since the reference still reads activeSelf.
		Assert.False(slider.activeSelf);
	}

	// ---- 4. step visit recording ----

	[Fact]
	public void StepRecorderCountsVisitsAndKeepsThemAcrossARestart()
	{
		string data = World.Reset();
		OpenScene();
		// The recorder is created before any step is selected, so every later enter is counted.
		StepRecorder.GetRecorder();
		TrackManager.SelectNextStep();
		PlayerLoop.RunFrames(2);
		TrackManager.SelectNextStep();
		PlayerLoop.RunFrames(2);
		// The visits are defPoligonos, classPoligonos, then defPoligonos again, which gives counts
		// of 2 and 1.
		TrackManager.SelectPreviousStep();
		PlayerLoop.RunFrames(2);
		Assert.Equal(2, StepRecorder.GetRecorder().GetView("defPoligonos", "Poligonos"));

		PlayerLoop.SetFocus(false);
		// Losing focus writes the counts as "#scene" followed by "@step:count" for each visited
		// step.
		Assert.Equal("#Poligonos@defPoligonos:2@classPoligonos:1", File.ReadAllText(data + "/stepRecord.txt"));

		// Reset with the same data directory stands in for a restart. The counts come back from
		// stepRecord.txt, and a step never visited reads 0.
		PlayerLoop.Reset(data);
		Assert.Equal(2, StepRecorder.GetRecorder().GetView("defPoligonos", "Poligonos"));
		Assert.Equal(0, StepRecorder.GetRecorder().GetView("nomeLados", "Poligonos"));
		StepRecorder.GetRecorder().AddView("nomeLados", "Poligonos");
		// Quitting also saves, so the view added just before it survives the next restart.
		Application.Quit();
		PlayerLoop.Reset(data);
		Assert.Equal(1, StepRecorder.GetRecorder().GetView("nomeLados", "Poligonos"));
	}
}
