/*
 * Drives the project's small MonoBehaviours through the player loop in scripted scenes and checks
 * what they do to their objects. Each test starts with World.Reset, builds GameObjects with the
 * static helpers at the bottom, sets the inspector fields, runs frames with PlayerLoop.RunFrames
 * and then asserts on the objects' state. Components whose start-up must see their fields are made
 * on inactive objects through World.Inactive and switched on after the fields are set. Frames are
 * 1/60 s each. The screen is 1280 × 720 unless a test calls PlayerLoop.SetScreenSize.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The small behaviours, UI helpers and developers' tools, one test a group of the same purpose. Each scene
// holds the objects the scripts name in their inspector fields, as a lesson scene or screen would.
public class BehaviourTests
{
	/// <summary>
	/// One scene holds every colouring helper. After a second of frames the test checks UI colours,
	/// per-renderer material copies, render queues, texture offsets, flipped normals and the camera
	/// background.
	/// </summary>
	[Fact]
	public void ColourAndMaterialHelpersRecolourTheirObjects()
	{
		World.Reset();
		Camera cam = World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// The camera starts black, so the background easing below is measured from 0 towards
		// white's 1.
		cam.backgroundColor = Color.black;
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		Image swatch = Ui<Image>("Swatch", canvas);
		swatch.color = Color.red;
		// AUIPutColorOnText sits on the swatch; SetColour is expected to copy the swatch Image's
		// red onto each Text in targetElements.
		AUIPutColorOnText put = swatch.gameObject.AddComponent<AUIPutColorOnText>();
		Text caption = Ui<Text>("Caption", canvas);
		put.targetElements.Add(caption);
		Toggle toggle = Ui<Toggle>("Toggle", canvas);
		// The Text that ChangeColorBasedOnToggle recolours is added to the component's own object.
		// Its colour is checked against the component's inactiveColor, activeColor and disabled
		// fields.
		ChangeColorBasedOnToggle byToggle = Ui<ChangeColorBasedOnToggle>("ToggleLabel", canvas);
		Text toggleLabel = byToggle.gameObject.AddComponent<Text>();
		byToggle.myToggle = toggle;
		UIImageColorController imageColour = Ui<Image>("Panel", canvas).gameObject.AddComponent<UIImageColorController>();
		MeshRenderer cube = Box("Cube", Vector3.zero);
		ColorSet colorSet = cube.gameObject.AddComponent<ColorSet>();
		colorSet.targetColor = Color.green;
		MeshRenderer glass = Box("Glass", Vector3.right * 3);
		// The shared material is kept to show that ColorSet changed only the renderer's own
		// material copy: the shared one stays red while material becomes red at alpha 0.25.
		Material glassShared = glass.sharedMaterial;
		glassShared.color = Color.red;
		ColorSet alphaSet = glass.gameObject.AddComponent<ColorSet>();
		// alphaOnly takes only the alpha of targetColor; the black RGB is ignored and the material
		// keeps its red.
		alphaSet.alphaOnly = true;
		alphaSet.targetColor = new Color(0, 0, 0, 0.25f);
		AlterMaterialRenderQueue queue = glass.gameObject.AddComponent<AlterMaterialRenderQueue>();
		// A negative push lowers the queue, so the test expects 1990, ten below the Standard
		// material's geometry queue of 2000. hardSet later overrides it outright.
		queue.pushBackInQueueBy = -10;
		AnimateMaterialOffset flow = Box("Water", Vector3.left * 3).gameObject.AddComponent<AnimateMaterialOffset>();
		SetMaterialOffsetDinamically offset = Box("Strip", Vector3.up * 3).gameObject.AddComponent<SetMaterialOffsetDinamically>();
		offset.offset = new Vector2(0.5f, 0.25f);
		// Box gives the first face normals along +x and the triangle (0, 1, 2). ReverseNormals is
		// expected to turn the normal to -x and swap the first two indices, flipping the winding.
		MeshFilter inside = Box("Inside", Vector3.down * 3).GetComponent<MeshFilter>();
		inside.gameObject.AddComponent<ReverseNormals>();
		BGColorManager background = new GameObject("Background").AddComponent<BGColorManager>();

		// One frame lets every component start before SetNewColor and SetColour are called; the 59
		// frames after them complete one second.
		PlayerLoop.RunFrames(1);
		background.SetNewColor(Color.white);
		put.SetColour();
		PlayerLoop.RunFrames(59);

		Assert.Equal(Color.red, caption.color);
		Assert.Equal(byToggle.inactiveColor, toggleLabel.color);
		// The toggle's three states in turn, each read one frame after the change: off gives
		// inactiveColor, on gives activeColor, and non-interactable gives disabled.
		toggle.isOn = true;
		PlayerLoop.RunFrames(1);
		Assert.Equal(byToggle.activeColor, toggleLabel.color);
		toggle.interactable = false;
		PlayerLoop.RunFrames(1);
		Assert.Equal(byToggle.disabled, toggleLabel.color);
		imageColour.SetColor(Color.blue);
		Assert.Equal(Color.blue, imageColour.GetComponent<Image>().color);

		// material is read after the components ran, so it is each renderer's own instance.
		Assert.Equal(Color.green, cube.material.color);
		Assert.Equal(new Color(1, 0, 0, 0.25f), glass.material.color);
		Assert.Equal(Color.red, glassShared.color);
		Assert.Equal(1990, glass.material.renderQueue);
		queue.hardSet = 3000;
		PlayerLoop.RunFrames(1);
		Assert.Equal(3000, glass.material.renderQueue);
		// The offset has seen 1 + 59 frames before the colour checks and three single frames after
		// them, 63 in all.
		Vector2 flowed = flow.GetComponent<Renderer>().material.mainTextureOffset;
		Assert.Equal(2.1f, flowed.x, 2); // 63 frames of 1/60 s at 2 and 1 a second
		Assert.Equal(1.05f, flowed.y, 2);
		Assert.Equal(new Vector2(0.5f, 0.25f), offset.GetComponent<Renderer>().material.mainTextureOffset);
		Mesh flipped = inside.mesh;
		Assert.Equal(Vector3.left, flipped.normals[0]);
		Assert.Equal(new[] { 1, 0, 2 }, flipped.GetTriangles(0)[0..3]);

		// The background eases 2% of the way a frame towards the new colour.
		Assert.InRange(cam.backgroundColor.r, 0.6f, 0.75f);
		// From black, 62 frames follow SetNewColor (59 plus three single frames), and 1 − 0.98^62
		// is about 0.71, inside the range. The manager is destroyed so that only the tint
		// component sets the colour in the next two frames.
		Object.Destroy(background);
		SetCameraBackgroundColor tint = new GameObject("Tint").AddComponent<SetCameraBackgroundColor>();
		tint.colorInfluence = 0.5f;
		PlayerLoop.RunFrames(2);
		Assert.Equal(new Color(0, 0.5f, 0.5f), cam.backgroundColor);
	}

	/// <summary>
	/// Objects that switch others on and off by language, awake lists, bounds, dragging, links and
	/// screen shape. After two frames the test moves, drags, clicks and resizes to check that each
	/// switch follows.
	/// </summary>
	[Fact]
	public void ShowingAndSwitchingHelpersTurnTheirObjectsOnAndOff()
	{
		World.Reset();
		// With LangPref at 0, the object at the default activeAt stays on and the one at activeAt
		// 1 is switched off.
		PlayerPrefs.SetInt("LangPref", 0);
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		World.EventSystem();
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		GameObject english = new GameObject("English", typeof(ActivateBasedOnLanguage));
		GameObject portuguese = new GameObject("Portuguese", typeof(ActivateBasedOnLanguage));
		portuguese.GetComponent<ActivateBasedOnLanguage>().activeAt = 1;
		GameObject hint = new GameObject("Hint"), arrow = new GameObject("Arrow");
		hint.SetActive(false);
		// An inactive object defers its component's Awake and OnEnable until activation, so they
		// see the lists set here. The same pattern recurs wherever a component reads its fields on
		// start.
		ActivateOrDeactivateOnAwake onAwake = World.Inactive<ActivateOrDeactivateOnAwake>("OnAwake");
		onAwake.toActivate = new List<GameObject> { hint };
		onAwake.toDeactivate = new List<GameObject> { arrow };
		onAwake.gameObject.SetActive(true);
		// A point carried through a box: the box's inside shows its label, hides the outside one, tints and hides the point.
		BoxCollider zone = new GameObject("Zone", typeof(BoxCollider)).GetComponent<BoxCollider>();
		// A 2-unit box around the origin. The point starts outside it at x = 5 and is later moved
		// inside to x = 0.5.
		zone.size = Vector3.one * 2;
		Material zoneMaterial = new Material(Shader.Find("Standard"));
		MeshRenderer point = Box("Point", new Vector3(5, 0, 0), 0.1f);
		GameObject insideLabel = new GameObject("InsideLabel"), outsideLabel = new GameObject("OutsideLabel");
		ActivateInsideBounds inBounds = point.gameObject.AddComponent<ActivateInsideBounds>();
		inBounds.bounds.Add(zone);
		inBounds.toActivate.Add(insideLabel);
		inBounds.toDeactivate.Add(outsideLabel);
		ChangeMaterialWhenInsideBounds tinted = point.gameObject.AddComponent<ChangeMaterialWhenInsideBounds>();
		tinted.regions = new[] { new Region { bounds = new[] { zone }, mat = zoneMaterial } };
		RendererInsideBounds hidden = point.gameObject.AddComponent<RendererInsideBounds>();
		// The cage is a 2-unit box at the origin; while the point is inside it,
		// RendererInsideBounds is expected to disable the point's renderer.
		hidden.cube = new List<GameObject> { Box("Cage", Vector3.zero, 2).gameObject };
		// Dragging a 3D object (DragByCollider) shows its handles; an EventTrigger on a UI strip sends the drag messages.
		MeshRenderer knob = Box("Knob", new Vector3(0, -3, 0));
		knob.gameObject.AddComponent<BoxCollider>();
		// DragByCollider lets the pointer drag the knob. ActivateWhileDragging is expected to show
		// the handles and hide the still object only while the hold lasts.
		knob.gameObject.AddComponent<DragByCollider>();
		GameObject handles = new GameObject("Handles"), still = new GameObject("Still");
		handles.SetActive(false);
		ActivateWhileDragging whileDragging = knob.gameObject.AddComponent<ActivateWhileDragging>();
		whileDragging.toActivate.Add(handles);
		whileDragging.toDeactivate.Add(still);
		Image strip = Ui<Image>("Strip", canvas);
		strip.rectTransform.sizeDelta = new Vector2(400, 100);
		Button stripButton = strip.gameObject.AddComponent<Button>();
		EventTrigger trigger = strip.gameObject.AddComponent<EventTrigger>();
		// The EventTrigger turns the strip's begin and end drag into OnDragStart and OnDragEnd
		// messages, which the drag switch and the button helper receive.
		trigger.triggers.Add(Entry(EventTriggerType.BeginDrag, () => strip.gameObject.SendMessage("OnDragStart")));
		trigger.triggers.Add(Entry(EventTriggerType.EndDrag, () => strip.gameObject.SendMessage("OnDragEnd")));
		GameObject idleIcon = new GameObject("IdleIcon"), dragIcon = new GameObject("DragIcon"), both = new GameObject("Both");
		// The strip is off while OnDragObjectSwitch is added and its lists are set, then back on,
		// so its start-up sees listA and listB. The object in both lists stays on in either state.
		strip.gameObject.SetActive(false);
		OnDragObjectSwitch dragSwitch = strip.gameObject.AddComponent<OnDragObjectSwitch>();
		dragSwitch.listA = new List<GameObject> { idleIcon, both };
		dragSwitch.listB = new List<GameObject> { dragIcon, both };
		strip.gameObject.SetActive(true);
		strip.gameObject.AddComponent<OnDragDeactivateButton>().targetButton = stripButton;
		// Panels that follow their switches.
		GameObject linked = new GameObject("Linked");
		// Link's objects follow Link's own active state; this is checked later by switching Link
		// on and off.
		ActiveObjectLink link = World.Inactive<ActiveObjectLink>("Link");
		link.objects.Add(linked);
		GameObject mesh = new GameObject("Mesh"), highlight = new GameObject("Highlight");
		highlight.SetActive(false);
		AutoToggleMeshActivity meshSwap = new GameObject("Swap").AddComponent<AutoToggleMeshActivity>();
		meshSwap.meshObject = mesh;
		meshSwap.highlightObject = highlight;
		GameObject[] modules = { new GameObject("M0"), new GameObject("M1"), new GameObject("M2") };
		ModuleSwitch moduleSwitch = new GameObject("Modules").AddComponent<ModuleSwitch>();
		moduleSwitch.Modules = modules;
		SwitchState state = World.Inactive<SwitchState>("State");
		state.objs = new[] { new GameObject("S0"), new GameObject("S1") };
		// startOff makes SwitchState turn all its objs off when it starts.
		state.startOff = true;
		state.gameObject.SetActive(true);
		GameObject list = new GameObject("List");
		new GameObject("First").transform.SetParent(list.transform);
		// Moved is placed between First and Last. setAsLast makes it the last child when it is
		// enabled, giving First, Last, Moved.
		MoveSiblingOnEnable toEnd = World.Inactive<MoveSiblingOnEnable>("Moved", list);
		new GameObject("Last").transform.SetParent(list.transform);
		toEnd.setAsLast = true;
		toEnd.gameObject.SetActive(true);
		GameObjectPlataformSwitch platform = World.Inactive<GameObjectPlataformSwitch>("Platform");
		platform.forPC = new GameObject("PCControls");
		platform.forAndroid = new GameObject("TouchControls");
		platform.forAndroid.SetActive(false);
		platform.gameObject.SetActive(true);
		// In this landscape scene the test expects the camera named Background Camera to stay
		// enabled and ShouldBlockCameraRect to answer false.
		T110Hacker t110 = new GameObject("T110").AddComponent<T110Hacker>();
		t110.problemCamera = new GameObject("Background Camera", typeof(Camera)).GetComponent<Camera>();
		CanvasGroup portraitOnly = Ui<CanvasGroup>("PortraitOnly", canvas);
		// The screen is landscape (1280 × 720), so the portrait-only group is expected hidden,
		// with alpha 0 and no raycasts. Side keeps its default anchorMax of (0.5, 0.5).
		portraitOnly.gameObject.AddComponent<ShowCanvasOnlyInVertical>().myCanvasGroup = portraitOnly;
		RectTransform side = Ui<UIChangeRectTransformWhenVertical>("Side", canvas).GetComponent<RectTransform>();
		side.GetComponent<UIChangeRectTransformWhenVertical>().maxAnchor = Vector2.one;

		// Two frames let every Awake, Start and first Update run before the checks.
		PlayerLoop.RunFrames(2);
		Assert.True(english.activeSelf);
		Assert.False(portuguese.activeSelf);
		Assert.True(hint.activeSelf);
		Assert.False(arrow.activeSelf);
		Assert.False(insideLabel.activeSelf);
		Assert.True(outsideLabel.activeSelf);
		Assert.True(point.enabled);
		Assert.All(modules, m => Assert.False(m.activeSelf));
		Assert.All(state.objs, o => Assert.False(o.activeSelf));
		Assert.Equal(new[] { "First", "Last", "Moved" }, World.Names(list.transform));
		Assert.True(platform.forAndroid.activeSelf);
		Assert.True(t110.problemCamera.enabled);
		Assert.False(T110Hacker.ShouldBlockCameraRect());
		Assert.Equal(0f, portraitOnly.alpha);
		Assert.False(portraitOnly.blocksRaycasts);
		Assert.Equal(new Vector2(0.5f, 0.5f), side.anchorMax);
		Assert.True(idleIcon.activeSelf);
		Assert.False(dragIcon.activeSelf);
		Assert.True(both.activeSelf);

		// x = 0.5 lies inside both the zone and the cage. The inside label shows, the outside one
		// hides, the zone's material replaces the point's, and the renderer is disabled.
		point.transform.position = new Vector3(0.5f, 0, 0);
		PlayerLoop.RunFrames(1);
		Assert.True(insideLabel.activeSelf);
		Assert.False(outsideLabel.activeSelf);
		Assert.Same(zoneMaterial, point.sharedMaterial);
		Assert.False(point.enabled);

		// Hold presses at the knob's screen point and drags 60 pixels. Release lets go, and the
		// handles go back off.
		Vector2 knobAt = World.ScreenCenter(knob.gameObject);
		World.Hold(knobAt, knobAt + new Vector2(60, 0));
		Assert.True(handles.activeSelf);
		Assert.False(still.activeSelf);
		World.Release();
		Assert.False(handles.activeSelf);
		Assert.True(still.activeSelf);

		Vector2 stripAt = World.ScreenCenter(strip.gameObject);
		// While the strip is dragged the switch shows listB and the button is disabled. Two frames
		// after the mouse button is let go, listA is back and the button is enabled again.
		World.Hold(stripAt, stripAt + new Vector2(100, 0), 2);
		Assert.False(idleIcon.activeSelf);
		Assert.True(dragIcon.activeSelf);
		Assert.True(both.activeSelf);
		Assert.False(stripButton.enabled);
		PlayerLoop.SetMouseButton(0, false);
		PlayerLoop.RunFrames(2);
		Assert.True(idleIcon.activeSelf);
		Assert.False(dragIcon.activeSelf);
		Assert.True(stripButton.enabled);

		// No frame runs between SetActive and the check, so the link has to act within the
		// activation and deactivation themselves.
		link.gameObject.SetActive(true);
		Assert.True(linked.activeSelf);
		link.gameObject.SetActive(false);
		Assert.False(linked.activeSelf);
		// The mesh is the inverse of the highlight, checked one frame after each change.
		highlight.SetActive(true);
		PlayerLoop.RunFrames(1);
		Assert.False(mesh.activeSelf);
		highlight.SetActive(false);
		PlayerLoop.RunFrames(1);
		Assert.True(mesh.activeSelf);
		// ToggleOn(1) leaves only module 1 on; ToggleAll then flips each module, giving on, off,
		// on.
		moduleSwitch.ToggleOn(1);
		Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(modules, m => m.activeSelf));
		moduleSwitch.ToggleAll();
		Assert.Equal(new[] { true, false, true }, System.Array.ConvertAll(modules, m => m.activeSelf));
		// With objs[0] on and objs[1] off, Toggle flips each of them.
		state.objs[0].SetActive(true);
		state.Toggle();
		Assert.Equal(new[] { false, true }, System.Array.ConvertAll(state.objs, o => o.activeSelf));
		// Switch moves to listB, so dragIcon shows after a frame. SetAllDeactive turns off both
		// lists, including the object that is in both.
		dragSwitch.Switch();
		PlayerLoop.RunFrames(1);
		Assert.True(dragIcon.activeSelf);
		dragSwitch.SetAllDeactive();
		Assert.False(both.activeSelf);

		// Portrait: the objects that decide on their first frame take the other branch.
		PlayerLoop.SetScreenSize(720, 1280);
		// PortraitPanel and Bottom are new, so their first frame sees the 720 × 1280 screen. The
		// panel shows (alpha 1, interactable), and Bottom takes maxAnchor as its anchorMax.
		CanvasGroup portraitPanel = Ui<CanvasGroup>("PortraitPanel", canvas);
		portraitPanel.gameObject.AddComponent<ShowCanvasOnlyInVertical>().myCanvasGroup = portraitPanel;
		UIChangeRectTransformWhenVertical bottom = Ui<UIChangeRectTransformWhenVertical>("Bottom", canvas);
		bottom.maxAnchor = new Vector2(1, 0.3f);
		SelfDestroy popup = new GameObject("Popup").AddComponent<SelfDestroy>();
		PlayerLoop.RunFrames(1);
		Assert.Equal(1f, portraitPanel.alpha);
		Assert.True(portraitPanel.interactable);
		Assert.Equal(new Vector2(1, 0.3f), bottom.GetComponent<RectTransform>().anchorMax);
		// Destroy takes effect at the end of a frame, so one frame runs before the popup's object
		// compares equal to null.
		popup.Run();
		PlayerLoop.RunFrames(1);
		Assert.True(popup.gameObject == null);
	}

	/// <summary>
	/// Message senders and timers. Each lamp's light records whether its message arrived, and the
	/// frame counts give the elapsed seconds.
	/// </summary>
	[Fact]
	public void MessageAndTimingHelpersReachTheirTargetsWhenDue()
	{
		World.Reset();
		// Receivers are the project's own switches: a lamp's light follows TurnOn/TurnOff/Toggle.
		SwitchState byEvent = Lamp("ByEvent"), byStay = Lamp("ByStay"), byEnable = Lamp("ByEnable"), byKey = Lamp("ByKey");
		SwitchState byDelay = Lamp("ByDelay"), byMult = Lamp("ByMult"), byArray = Lamp("ByArray"), byLater = Lamp("ByLater");
		GameObject door = new GameObject("Door");
		AnimationClip opening = new AnimationClip { name = "Open", length = 1f, legacy = true };
		// The Open clip fires CallFunction half-way through its one second, and
		// AnimationCallFunction is expected to send TurnOn to ByEvent then. The light is off after
		// 1 frame and on after 31.
		opening.AddEvent(new AnimationEvent { time = 0.5f, functionName = "CallFunction" });
		Animation doorAnimation = door.AddComponent<Animation>();
		doorAnimation.AddClip(opening, "Open");
		AnimationCallFunction callFunction = door.AddComponent<AnimationCallFunction>();
		callFunction.target = byEvent.gameObject;
		callFunction.function = "TurnOn";
		Animator lid = new GameObject("Lid").AddComponent<Animator>();
		lid.SetStateLength("Idle", 1f);
		lid.SetStateLength("Lift", 1f);
		// PlaySet(0) plays Lift on the lid's Animator, and Lift is the current state one frame
		// later.
		PlayAnimatorAsEvent lidEvents = lid.gameObject.AddComponent<PlayAnimatorAsEvent>();
		lidEvents.sets = new List<AnimationEventSet> { new AnimationEventSet { animator = lid, animationName = "Lift" } };
		// A ball carried through a gate (trigger) onto a pad (trigger) and a floor (solid).
		GameObject ball = new GameObject("Ball", typeof(BoxCollider), typeof(Rigidbody));
		ball.tag = "Player";
		// The ball starts 10 units up, clear of the gate, pad and floor. It is moved into each in
		// turn after the timers have been checked.
		ball.transform.position = new Vector3(0, 10, 0);
		ModuleSwitch gates = new GameObject("Gates").AddComponent<ModuleSwitch>();
		gates.Modules = new[] { new GameObject("G0"), new GameObject("G1"), new GameObject("G2") };
		CollisionSendSignal gate = Trigger("Gate", new Vector3(-5, 0, 0)).AddComponent<CollisionSendSignal>();
		gate.isTrigger = true;
		gate.namesToCheck = new[] { "Ball" };
		gate.tagsToCheck = new string[0];
		// The gate sends turnOn with the text 2 parsed as an int, so module 2 of Gates goes on and
		// module 1 stays off.
		gate.type = CollisionSendSignal.MessageType.INT;
		gate.messageTarget = gates.gameObject;
		gate.commandName = "turnOn";
		gate.commandValue = "2";
		StaySendSignal pad = Trigger("Pad", Vector3.zero).AddComponent<StaySendSignal>();
		pad.isTrigger = true;
		pad.namesToCheck = new[] { "Ball" };
		pad.tagsToCheck = new string[0];
		pad.messageTarget = byStay.gameObject;
		pad.commandName = "TurnOn";
		pad.commandValue = "";
		// Staying on the pad sends TurnOn; leaving it sends the exit command TurnOff.
		pad.exitCommandName = "TurnOff";
		pad.exitCommandValue = "";
		GameObject floor = new GameObject("Floor", typeof(BoxCollider));
		floor.transform.position = new Vector3(5, 0, 0);
		Slider height = new GameObject("Height", typeof(RectTransform)).AddComponent<Slider>();
		SliderRelay relay = height.gameObject.AddComponent<SliderRelay>();
		relay.coeficiente = 2f;
		relay.constante = 0.1f;
		// The floor is solid, not a trigger, and matches by the Player tag rather than by name. It
		// sends SetValue 0.25 as a float to the slider, and 2 × 0.25 + 0.1 matches the 0.6
		// expected through SliderRelay.
		StaySendSignal onFloor = floor.AddComponent<StaySendSignal>();
		onFloor.namesToCheck = new string[0];
		onFloor.tagsToCheck = new[] { "Player" };
		onFloor.type = StaySendSignal.MessageType.FLOAT;
		onFloor.messageTarget = height.gameObject;
		onFloor.commandName = "SetValue";
		onFloor.commandValue = "0.25";
		SendMessageOnED panel = World.Inactive<SendMessageOnED>("Panel");
		panel.targetObjects.Add(byEnable.gameObject);
		panel.enableMessage = "TurnOn";
		panel.disableMessage = "TurnOff";
		KeyListener keys = new GameObject("Keys").AddComponent<KeyListener>();
		// One press of Space sends Toggle to ByKey, turning its light on.
		keys.tokens.Add(new KeyListener.KeyToken { key = KeyCode.Space, target = byKey.gameObject, message = "Toggle" });
		Follower marker = new GameObject("Marker").AddComponent<Follower>();
		marker.target = new GameObject("Tracked").transform;
		marker.instant = true;
		// The Follower itself is disabled, yet LateUpdater listing its object is expected to move
		// it onto the tracked point within the next frame.
		marker.enabled = false;
		LateUpdater lateUpdater = new GameObject("LateUpdater").AddComponent<LateUpdater>();
		lateUpdater.objects.Add(marker.gameObject);
		DelayedMessage delayed = World.Inactive<DelayedMessage>("Delayed");
		delayed.message = "TurnOn";
		delayed.target = byDelay.gameObject;
		delayed.gameObject.SetActive(true);
		DelayedMessageMult mult = World.Inactive<DelayedMessageMult>("DelayedMult");
		mult.message = "TurnOn";
		// mult waits 0.5 s: its light is off after 1 frame and on after 31.
		mult.time = 0.5f;
		mult.targets.Add(byMult.gameObject);
		mult.gameObject.SetActive(true);
		DelayedMessageArray sequence = World.Inactive<DelayedMessageArray>("Sequence");
		sequence.target = byArray.gameObject;
		// Speed 2 halves the message times: TurnOn at 0.25 s and TurnOff at 0.75 s. The light is
		// on after 32 frames (about 0.53 s) and off after 72 (1.2 s), a time the unscaled 1.5 s
		// would not have reached.
		sequence.speed = 2f;
		sequence.messages.Add(new DelayedMessageArray.MessageTime("TurnOn", 0.5f));
		sequence.messages.Add(new DelayedMessageArray.MessageTime("TurnOff", 1.5f));
		sequence.gameObject.SetActive(true);
		DelayedActivate shows = new GameObject("Shows").AddComponent<DelayedActivate>();
		shows.targets = new[] { new GameObject("Shown") };
		shows.targets[0].SetActive(false);
		// StaysHidden starts active. TurnOff(0.2) switches it off, and the pending TurnOn(0.5) is
		// expected not to bring it back.
		DelayedActivate cancelled = new GameObject("Cancelled").AddComponent<DelayedActivate>();
		cancelled.targets = new[] { new GameObject("StaysHidden") };

		PlayerLoop.RunFrames(1);
		// Switched off and on while it waits, the delayed message starts its delay again and is still sent.
		delayed.gameObject.SetActive(false);
		delayed.gameObject.SetActive(true);
		// The call given to CallMethodLater is expected to have run by the end of the next frame.
		CoroutineHelper.CallMethodLater(3, byLater.TurnOn);
		shows.TurnOn(0.5f);
		cancelled.TurnOn(0.5f);
		cancelled.TurnOff(0.2f);
		doorAnimation.Play("Open");
		lidEvents.PlaySet(0);
		panel.gameObject.SetActive(true);
		World.Key(KeyCode.Space);
		marker.target.position = new Vector3(1, 2, 3);
		// After this one frame the enable message, the key, the animator, the follower and the
		// later call have acted; the animation event and the 0.5 s timers have not.
		PlayerLoop.RunFrames(1);
		Assert.True(byEnable.objs[0].activeSelf);
		Assert.True(byKey.objs[0].activeSelf);
		Assert.True(lid.GetCurrentAnimatorStateInfo(0).IsName("Lift"));
		Assert.Equal(new Vector3(1, 2, 3), marker.transform.position);
		Assert.True(byLater.objs[0].activeSelf);
		Assert.False(byEvent.objs[0].activeSelf);
		Assert.False(byMult.objs[0].activeSelf);

		// 31 frames (about 0.52 s) pass the 0.5 s marks but not the restarted delay.
		PlayerLoop.RunFrames(30);
		Assert.True(byEvent.objs[0].activeSelf);
		Assert.True(byArray.objs[0].activeSelf);
		Assert.True(byMult.objs[0].activeSelf);
		Assert.True(shows.targets[0].activeSelf);
		Assert.False(cancelled.targets[0].activeSelf);
		Assert.False(byDelay.objs[0].activeSelf);
		// After 71 frames the restarted delay is over. DelayedMessage and DelayedMessageArray have
		// removed their own components, while their objects remain.
		PlayerLoop.RunFrames(40);
		Assert.True(byDelay.objs[0].activeSelf);
		Assert.Null(delayed.GetComponent<DelayedMessage>());
		Assert.False(byArray.objs[0].activeSelf);
		Assert.Null(sequence.GetComponent<DelayedMessageArray>());

		// The gate is at x = -5. Two frames let the physics step report the trigger entry.
		ball.transform.position = new Vector3(-5, 0, 0);
		PlayerLoop.RunFrames(2);
		Assert.True(gates.Modules[2].activeSelf);
		Assert.False(gates.Modules[1].activeSelf);
		ball.transform.position = Vector3.zero;
		PlayerLoop.RunFrames(2);
		Assert.True(byStay.objs[0].activeSelf);
		// Moving to the floor leaves the pad, so the exit TurnOff arrives, and standing on the
		// floor sets the slider.
		ball.transform.position = new Vector3(5, 0, 0);
		PlayerLoop.RunFrames(3);
		Assert.False(byStay.objs[0].activeSelf);
		Assert.Equal(0.6f, height.value, 4);
		// Disabling the panel sends disableMessage at once, with no frame run.
		panel.gameObject.SetActive(false);
		Assert.False(byEnable.objs[0].activeSelf);
	}

	/// <summary>
	/// Components that orient, size or mirror their objects against the camera or other transforms.
	/// They are checked first at 1280 × 720 with the camera at z = -10, then after objects move and
	/// the screen becomes 2000 × 1000.
	/// </summary>
	[Fact]
	public void FollowingAndPlacingHelpersKeepTheirObjectsInPlace()
	{
		World.Reset();
		Camera cam = World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		AlwaysFaceCamera label = new GameObject("Label").AddComponent<AlwaysFaceCamera>();
		label.transform.position = new Vector3(3, 0, 0);
		AlwaysFaceCamera backwards = new GameObject("Backwards").AddComponent<AlwaysFaceCamera>();
		// offsets adds 180° about y, so the object at the origin ends up facing +z, away from the
		// camera.
		backwards.offsets = new Vector3(0, 180, 0);
		GameObject board = new GameObject("Board");
		board.transform.localScale = new Vector3(2, 1, 1);
		RectTransform boardCanvas = new GameObject("BoardCanvas", typeof(RectTransform), typeof(CanvasOnObject)).GetComponent<RectTransform>();
		// The canvas rect is the board's scale times 100 (2 × 1 gives 200 × 100). The local scale
		// brings it back to one local unit: 200 × 0.005 = 1 and 100 × 0.01 = 1.
		boardCanvas.SetParent(board.transform, false);
		Transform from = new GameObject("From").transform, to = new GameObject("To").transform;
		to.position = new Vector3(2, 0, 0);
		// The arc has 11 points from From to To. The sixth, index 5, is the midpoint (1, 0, 0)
		// lifted 0.1 in z, and the last is To, followed when To moves.
		ArcRenderer arc = new GameObject("Arc").AddComponent<ArcRenderer>();
		arc.start = from;
		arc.end = to;
		MeshRenderer body = Box("Body", Vector3.zero);
		MeshRenderer shade = Box("Shade", Vector3.zero);
		shade.transform.SetParent(body.transform);
		// Disabling Body's renderer is expected to disable Shade's too.
		shade.gameObject.AddComponent<RendererLookAtParent>();
		Transform original = new GameObject("Original").transform, image = new GameObject("Image").transform;
		original.position = new Vector3(1, 2, 3);
		ReflectPosition mirror = new GameObject("Mirror").AddComponent<ReflectPosition>();
		// Only x is reflected: (1, 2, 3) gives (-1, 2, 3), and later (-4, 0, 0) gives (4, 0, 0).
		mirror.reflectY = mirror.reflectZ = false;
		mirror.targets.Add(new ReflectPosition.TransformPair { t1 = original, t2 = image });
		// The expected scale is half the distance from the camera at z = -10: 10 units gives 5,
		// and 20 units (the dot moved to z = 10) gives 10.
		PontoSameSize dot = new GameObject("Dot").AddComponent<PontoSameSize>();
		LineConstantSize segment = new GameObject("Segment").AddComponent<LineConstantSize>();
		// Width 0.01 is scaled by each end's distance from the camera: From at 10 gives startWidth
		// 0.1, and To at z = 10 (20 away) gives endWidth 0.2.
		segment.width = 0.01f;
		segment.startAnchor = from;
		segment.endAnchor = to;
		segment.material = new Material(Shader.Find("Unlit/Color"));
		// Unfinished has no anchors or material and is expected to remove itself on its first
		// frame, as the KeepWithinDistance without its fields does.
		LineConstantSize unfinished = new GameObject("Unfinished").AddComponent<LineConstantSize>();
		MirroringBehaviour twin = new GameObject("Twin").AddComponent<MirroringBehaviour>();
		twin.toMirror = new GameObject("TwinImage");
		twin.particleIndicators = new GameObject[0];
		// The x of Twin's local position is mirrored onto toMirror: 1.5 gives -1.5, and later -2
		// gives 2.
		twin.transform.localPosition = new Vector3(1.5f, 1, 0);
		KeepWithinDistance unbound = new GameObject("Unbound").AddComponent<KeepWithinDistance>();
		SetOrthoSizeMod orthoMod = World.Inactive<SetOrthoSizeMod>("OrthoMod");
		// SetOrthoSizeMod puts modSize into the static AnnotationManagerMk2.orthoCamMod when it
		// starts.
		orthoMod.modSize = 2.5f;
		orthoMod.gameObject.SetActive(true);
		Camera inset = new GameObject("Inset", typeof(Camera)).GetComponent<Camera>();
		inset.gameObject.SetActive(false);
		CustomViewport viewport = inset.gameObject.AddComponent<CustomViewport>();
		// viewPortSize is in pixels. 640 × 360 of 1280 × 720 makes a 0.5 × 0.5 rect, and of 2000 ×
		// 1000 it makes 0.32 × 0.36. The rect is recomputed after the screen changes.
		viewport.viewPortSize = new Vector2(640, 360);
		viewport.viewportPosition = new Vector2(0.25f, 0.25f);
		inset.gameObject.SetActive(true);

		PlayerLoop.RunFrames(1);
		World.Near((cam.transform.position - label.transform.position).normalized, label.transform.forward);
		World.Near(Vector3.forward, backwards.transform.forward);
		Assert.Equal(new Vector2(200, 100), boardCanvas.rect.size);
		World.Near(new Vector3(0.005f, 0.01f, 1), boardCanvas.localScale);
		LineRenderer arcLine = arc.GetComponent<LineRenderer>();
		Assert.Equal(11, arcLine.positionCount);
		World.Near(new Vector3(1, 0, 0.1f), arcLine.GetPosition(5));
		World.Near(to.position, arcLine.GetPosition(10));
		World.Near(new Vector3(-1, 2, 3), image.position);
		World.Near(Vector3.one * 5, dot.transform.localScale);
		LineRenderer segmentLine = segment.GetComponent<LineRenderer>();
		Assert.Equal(to.position, segmentLine.GetPosition(1));
		Assert.Equal(0.1f, segmentLine.startWidth, 4);
		Assert.True(unfinished == null);
		World.Near(new Vector3(-1.5f, 1, 0), twin.toMirror.transform.localPosition);
		Assert.True(unbound == null);
		Assert.Equal(2.5f, AnnotationManagerMk2.orthoCamMod);
		Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), inset.rect);

		body.enabled = false;
		to.position = new Vector3(0, 0, 10);
		original.position = new Vector3(-4, 0, 0);
		dot.transform.position = new Vector3(0, 0, 10);
		twin.transform.localPosition = new Vector3(-2, 1, 0);
		PlayerLoop.SetScreenSize(2000, 1000);
		PlayerLoop.RunFrames(1);
		Assert.False(shade.enabled);
		World.Near(new Vector3(0, 0, 10), arcLine.GetPosition(10));
		World.Near(new Vector3(4, 0, 0), image.position);
		World.Near(Vector3.one * 10, dot.transform.localScale);
		Assert.Equal(0.2f, segmentLine.endWidth, 4);
		World.Near(new Vector3(2, 1, 0), twin.toMirror.transform.localPosition);
		Assert.Equal(0.59f, inset.rect.x, 4);
		Assert.Equal(0.57f, inset.rect.y, 4);
		Assert.Equal(0.32f, inset.rect.width, 4);
		Assert.Equal(0.36f, inset.rect.height, 4);

		// The placing tools: a collider around a model's meshes (the editor's menu command) and the sphere folding maths.
		GameObject model = new GameObject("Model");
		Box("Left", new Vector3(-2, 0, 0)).transform.SetParent(model.transform);
		Box("Right", new Vector3(2, 0, 0)).transform.SetParent(model.transform);
		// Left and Right are unit boxes at x = ±2, so the bounds span -2.5 to 2.5, a size of (5,
		// 1, 1) centred at the origin. CreateBounds is expected to put the collider on layer 2,
		// the engine's Ignore Raycast layer, and remove its own component.
		CreateColliderFromAllBounds limits = new GameObject("Limits").AddComponent<CreateColliderFromAllBounds>();
		limits.root = model;
		limits.CreateBounds();
		BoxCollider around = limits.GetComponent<BoxCollider>();
		World.Near(new Vector3(5, 1, 1), around.bounds.size);
		World.Near(Vector3.zero, around.bounds.center);
		Assert.Equal(2, around.gameObject.layer);
		Assert.True(limits == null);
		// WorldToSphere is expected to fold (π/2, 0, 0), with (0, 0, -1) as its second argument,
		// onto (1, 0, -1). WorldToSpherePartial at 0 leaves its point where it is.
		Vector3 folded = SphereProjections.WorldToSphere(new Vector3(Mathf.PI / 2, 0, 0), new Vector3(0, 0, -1), Vector3.zero);
		World.Near(new Vector3(1, 0, -1), folded);
		World.Near(Vector3.right, SphereProjections.WorldToSpherePartial(Vector3.right, Vector3.back, Vector3.zero, SphereProjections.WorldToSphere, 0f));
	}

	/// <summary>
	/// Slider and toggle helpers on a canvas with an EventSystem. The test covers dragging, setting
	/// by code, limits, restoring on re-open, inverting, a scroll view tied to a slider, and
	/// buttons called by name.
	/// </summary>
	[Fact]
	public void SliderAndToggleHelpersRelayTheirValues()
	{
		World.Reset();
		World.EventSystem();
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		Slider volume = NewSlider("Volume", canvas);
		volume.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
		// An MCALockCamera is expected on the slider, enabled only while the slider is held.
		volume.gameObject.AddComponent<SliderInteraction>();
		SliderController remote = new GameObject("Remote").AddComponent<SliderController>();
		remote.targetSlider = volume;
		SetTextToSliderValue percent = Ui<SetTextToSliderValue>("Percent", canvas);
		Text percentText = percent.gameObject.AddComponent<Text>();
		percent.mySlider = volume;
		SliderClickHoldAndDragListener holder = volume.gameObject.AddComponent<SliderClickHoldAndDragListener>();
		List<float> heard = new List<float>();
		// RegisterListener passes the values heard while the slider is held to heard. A value set
		// by code through remote.UpdateValue is not heard, so heard keeps its one entry.
		holder.RegisterListener(heard.Add);
		// A settings panel whose zoom slider and grid toggle come back as they were each time it opens.
		GameObject options = new GameObject("Options", typeof(RectTransform));
		options.transform.SetParent(canvas.transform, false);
		// Options is inactive during the first frame and opens on the second, so its helpers first
		// start with zoom at 0.3 and grid on.
		options.SetActive(false);
		Slider zoom = NewSlider("Zoom", options);
		zoom.value = 0.3f;
		zoom.gameObject.AddComponent<SliderReset>();
		zoom.gameObject.AddComponent<SliderStartRelay>();
		Slider zoomMirror = NewSlider("ZoomMirror", canvas);
		// The zoom slider's changes reach ZoomMirror's SliderController, and SliderStartRelay is
		// expected to send the starting 0.3 through it when Options opens.
		zoom.onValueChanged.AddListener(zoomMirror.gameObject.AddComponent<SliderController>().UpdateValue);
		Toggle grid = Ui<Toggle>("Grid", options);
		grid.isOn = true;
		grid.gameObject.AddComponent<ToggleReset>();
		grid.gameObject.AddComponent<InvertToggleValue>();
		Slider pageSlider = NewSlider("PageSlider", canvas);
		ScrollRect pages = Scroller("Pages", canvas, 200, 1200);
		pageSlider.gameObject.AddComponent<SliderHandlerForScrollRect>().myScrollRect = pages;
		SwitchState first = Lamp("First"), second = Lamp("Second");
		SharedButtonBehaviors shared = new GameObject("Shared").AddComponent<SharedButtonBehaviors>();
		// ClickButton calls the Behavior with that buttonName. ClickNextButton then calls the next
		// one, wrapping from Second back to First.
		shared.buttons = new List<SharedButtonBehaviors.Behavior> { Behavior("First", first.Toggle), Behavior("Second", second.Toggle) };

		PlayerLoop.RunFrames(1);
		options.SetActive(true);
		PlayerLoop.RunFrames(1);
		Assert.Equal(0.3f, zoomMirror.value, 4);

		// Pressing the slider and dragging it to three quarters of its length: the listener hears the values while it
		// is held, and the camera is locked meanwhile.
		Vector2 at = World.ScreenCenter(volume.gameObject);
		// Pressing the centre of the 200-pixel track gives 0.5, and dragging 50 pixels right adds
		// 50 / 200 = 0.25 for 0.75, shown as 75%.
		World.Hold(at, at + new Vector2(50, 0));
		Assert.Equal(0.75f, volume.value, 2);
		Assert.Equal(new[] { volume.value }, heard.ToArray());
		Assert.True(volume.GetComponent<MCALockCamera>().enabled);
		World.Release();
		Assert.False(volume.GetComponent<MCALockCamera>().enabled);
		Assert.Equal("75%", percentText.text);
		// 0.456 is shown rounded to a whole percent, 46%.
		remote.UpdateValue(0.456f);
		PlayerLoop.RunFrames(1);
		Assert.Single(heard);
		Assert.Equal("46%", percentText.text);
		SliderInteraction limits = volume.GetComponent<SliderInteraction>();
		// SetMax 0.4 pulls the 0.75 value down and SetMin 0.5 lifts it up. The relative reference
		// and move are then expected to land on 0.6.
		limits.SetMax(0.4f);
		Assert.Equal(0.4f, volume.value, 4);
		limits.SetMin(0.5f);
		Assert.Equal(0.5f, volume.value, 4);
		limits.SetRelativeReference(0.2f);
		limits.SetRelative(0.3f);
		Assert.Equal(0.6f, volume.value, 4);

		zoom.value = 0.9f;
		// InvertToggle turns grid off. Re-opening Options restores zoom to 0.3 and grid to on.
		grid.GetComponent<InvertToggleValue>().InvertToggle();
		Assert.False(grid.isOn);
		options.SetActive(false);
		options.SetActive(true);
		Assert.Equal(0.3f, zoom.value, 4);
		Assert.True(grid.isOn);
		// A non-interactable toggle is expected to ignore InvertToggle.
		grid.interactable = false;
		grid.GetComponent<InvertToggleValue>().InvertToggle();
		Assert.True(grid.isOn);

		// The slider and the scroll view's vertical position follow each other both ways; the
		// scroll-to-slider direction needs a frame.
		pageSlider.value = 0.25f;
		Assert.Equal(0.25f, pages.verticalNormalizedPosition, 3);
		pages.verticalNormalizedPosition = 0.8f;
		PlayerLoop.RunFrames(1);
		Assert.Equal(0.8f, pageSlider.value, 3);

		shared.ClickButton("Second");
		Assert.True(second.objs[0].activeSelf);
		shared.ClickNextButton();
		Assert.True(first.objs[0].activeSelf);
		Assert.True(second.objs[0].activeSelf);
	}

	/// <summary>
	/// Layout and scroll helpers at 1280 × 720, mostly measured against a 150 × 50 reference. They
	/// cover screen-percentage sizes, text-driven padding, best-fit sharing, scroll indicators and
	/// a table built from tagged lesson text.
	/// </summary>
	[Fact]
	public void LayoutAndScrollHelpersSizeAndMoveTheirContent()
	{
		World.Reset();
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		RectTransform reference = Ui<RectTransform>("Reference", canvas);
		reference.sizeDelta = new Vector2(150, 50);
		CopyReferenceSize copy = Ui<CopyReferenceSize>("Copy", canvas);
		copy.reference = reference;
		CopyReferenceSize halfScreen = Ui<CopyReferenceSize>("HalfScreen", canvas);
		halfScreen.setReferenceHeight = false;
		// Half of the 1280-pixel screen width gives 640; the height is left alone.
		halfScreen.useScreenWidthPercentage = 0.5f;
		LayoutElement copyLayout = Ui<LayoutElement>("CopyLayout", canvas);
		copyLayout.gameObject.AddComponent<CopyReferenceSizeToLayout>().reference = reference;
		LayoutElement quarter = Ui<LayoutElement>("Quarter", canvas);
		// A quarter of the 720-pixel screen height gives a preferred height of 180.
		quarter.gameObject.AddComponent<SetPreferredSize>().preferredHeightInScreenPercentage = 0.25f;
		LayoutElement byText = Ui<LayoutElement>("ByText", canvas);
		Text note = Ui<Text>("Note", byText.gameObject);
		note.text = "one\ntwo";
		note.fontSize = 20;
		// With childText set, the preferred height is the text's own preferred height times 1.2.
		byText.gameObject.AddComponent<SetPreferredSize>().childText = note;
		UICopySize follower = Ui<UICopySize>("Follower", canvas);
		follower.copyFrom = reference;
		Image picture = Ui<Image>("Picture", canvas);
		picture.rectTransform.sizeDelta = new Vector2(300, 100);
		picture.sprite = Sprite.Create(new Texture2D(400, 200), new Rect(0, 0, 400, 200), Vector2.one / 2);
		LayoutElement pictureLayout = picture.gameObject.AddComponent<LayoutElement>();
		// The sprite's 2:1 shape is expected to be kept at the image's 300 width: 300 × 200 / 400
		// = 150.
		picture.gameObject.AddComponent<ContentImageSizeController>();
		HorizontalLayoutGroup row = Ui<HorizontalLayoutGroup>("Row", canvas);
		// The row's bottom padding is expected at -0.8 times the text's font size: -16 at 20 and
		// -24 at 30.
		ContentTextLayoutAdjuster pullUp = row.gameObject.AddComponent<ContentTextLayoutAdjuster>();
		pullUp.myText = Ui<Text>("RowText", row.gameObject);
		pullUp.myText.fontSize = 20;
		VerticalLayoutGroup column = Ui<VerticalLayoutGroup>("Column", canvas);
		ScrollSizeAdjuster columnSize = column.gameObject.AddComponent<ScrollSizeAdjuster>();
		// Four active children sized from the 50-high reference with spacing 5 give the column's
		// 220 height, which matches 4 × (50 + 5).
		columnSize.numberOfActiveChildren = 4;
		columnSize.baseForSizeOfChildren = reference;
		GridLayoutGroup grid = Ui<GridLayoutGroup>("Grid", canvas);
		grid.gameObject.AddComponent<UIGridCellSizeController>().gridElementRef = reference;
		UIResizableImage zoomable = Ui<UIResizableImage>("Zoomable", canvas);
		InputField field = Ui<InputField>("Field", canvas);
		field.textComponent = Ui<Text>("FieldText", field.gameObject);
		UIInputFieldFlush flush = field.gameObject.AddComponent<UIInputFieldFlush>();
		Text echo = Ui<Text>("Echo", canvas);
		flush.targetTexts.Add(echo);
		EnsureSameSizeOnText sameSize = World.Inactive<EnsureSameSizeOnText>("SameSize", canvas);
		// Both texts best-fit in 200 × 30. On start the texts are made clear until each max size
		// is set to the size best fit chose for the longer text, below the default 40. Their
		// colour then returns, and disabling the component puts 40 back.
		sameSize.texts = new[] { BestFit("Ok", sameSize.gameObject), BestFit("Cancel the operation", sameSize.gameObject) };
		sameSize.texts[0].color = Color.red;
		sameSize.gameObject.SetActive(true);
		ScrollRect pages = Scroller("Pages", canvas, 200, 1200);
		UIScrollIndicator more = Ui<UIScrollIndicator>("More", canvas);
		more.scroller = pages;
		ScrollRect held = Scroller("Held", canvas, 200, 1200);
		// The view is held at 0.5 for a while after start: a jump to 1 three frames in is undone,
		// while one made after 65 frames stands.
		held.gameObject.AddComponent<ForceScrollToInitialPosition>().initialPosition = new Vector2(0, 0.5f);
		ScrollRect aligned = Scroller("Aligned", canvas, 200, 1200);
		aligned.gameObject.SetActive(false);
		// Enabling the view is expected to align it to the top, vertical position 1.
		aligned.gameObject.AddComponent<LayoutAlignOnEnable>();
		ScrollRect list = Scroller("List", canvas, 200, 1200);
		// With 1200 of content in a 200 view the bar shows at alpha 1. With 100 of content it
		// hides, and the ScrollRect is disabled.
		HideUnusedScrollbar hideBar = World.Inactive<HideUnusedScrollbar>("HideBar", canvas);
		hideBar.contentHolder = list.GetComponent<RectTransform>();
		hideBar.scrollableContent = list.content;
		hideBar.sliderGroup = Ui<CanvasGroup>("ListBar", canvas);
		hideBar.gameObject.SetActive(true);

		PlayerLoop.RunFrames(1);
		Assert.Equal(new Vector2(150, 50), copy.GetComponent<RectTransform>().rect.size);
		Assert.Equal(640f, halfScreen.GetComponent<RectTransform>().rect.width);
		Assert.Equal(150f, copyLayout.preferredWidth);
		Assert.Equal(50f, copyLayout.preferredHeight);
		Assert.Equal(180f, quarter.preferredHeight);
		Assert.Equal(LayoutUtility.GetPreferredHeight(note.rectTransform) * 1.2f, byText.preferredHeight);
		Assert.Equal(new Vector2(150, 50), follower.GetComponent<RectTransform>().rect.size);
		Assert.Equal(150f, pictureLayout.preferredHeight);
		Assert.Equal(-16, row.padding.bottom);
		Assert.Equal(5f, column.spacing);
		Assert.Equal(220f, column.GetComponent<RectTransform>().rect.height);
		Assert.Equal(new Vector2(150, 50), grid.cellSize);
		Assert.Equal(1f, hideBar.sliderGroup.alpha);
		Assert.Equal(Color.clear, sameSize.texts[0].color);
		// At the start the view is at the top with nothing above it, so the more arrow is hidden
		// at alpha 0.
		Assert.Equal(0f, more.GetComponent<CanvasGroup>().alpha);

		reference.sizeDelta = new Vector2(100, 40);
		pullUp.myText.fontSize = 30;
		field.text = "typed";
		flush.Flush();
		for (int i = 0; i < 20; i++)
			zoomable.ScaleUp();
		zoomable.ScaleDown();
		held.verticalNormalizedPosition = 1f;
		aligned.gameObject.SetActive(true);
		list.content.sizeDelta = new Vector2(0, 100);
		PlayerLoop.RunFrames(3);
		Assert.Equal(new Vector2(100, 40), copy.GetComponent<RectTransform>().rect.size);
		Assert.Equal(new Vector2(100, 40), follower.GetComponent<RectTransform>().rect.size);
		Assert.Equal(-24, row.padding.bottom);
		Assert.Equal("typed", echo.text);
		Assert.Equal(3.8f, zoomable.transform.localScale.x, 4);
		Assert.Equal(0.5f, held.verticalNormalizedPosition, 3);
		Assert.Equal(1f, aligned.verticalNormalizedPosition, 3);
		Assert.Equal(0f, hideBar.sliderGroup.alpha);
		Assert.False(list.enabled);
		Assert.Equal(Color.red, sameSize.texts[0].color);
		Assert.Equal(sameSize.texts[1].cachedTextGenerator.fontSizeUsedForBestFit, sameSize.texts[0].resizeTextMaxSize);
		Assert.True(sameSize.texts[0].resizeTextMaxSize < 40);
		sameSize.gameObject.SetActive(false);
		Assert.Equal(40, sameSize.texts[0].resizeTextMaxSize);

		// The page arrow shows while there is more above and scrolls a page (a view's height: 200 of 1000) a click.
		pages.verticalNormalizedPosition = 0f;
		PlayerLoop.RunFrames(1);
		Assert.Equal(1f, more.GetComponent<CanvasGroup>().alpha);
		// The scrollable range is 1200 − 200 = 1000, so one 200-pixel page up from the bottom (0)
		// is 0.2, reached within 60 frames.
		more.Clicked();
		PlayerLoop.RunFrames(60);
		Assert.Equal(0.2f, pages.verticalNormalizedPosition, 3);
		held.verticalNormalizedPosition = 1f;
		PlayerLoop.RunFrames(1);
		Assert.Equal(1f, held.verticalNormalizedPosition, 3);

		// A table of the side panel's lesson text: its columns share the panel's width, and its rows grow to the
		// tallest cell's text (1.5 lines of it). The text after a table closed on its rows' line follows the table.
		new GameObject("Managers", typeof(InterfaceInitializer)).GetComponent<InterfaceInitializer>().enabled = false;
		new GameObject("HtmlManager", typeof(SideHtmlContentManager));
		// The content menu is unlocked and shown so its holder is laid out with a width for the
		// table's columns.
		ContentMenu.UnlockPanel();
		ContentMenu.Show(0.5f, false);
		RectTransform holder = ContentMenu.GetContentHolder();
		// The [Table] rows become a GridLayoutGroup of cells. The line after the table becomes a
		// text block of its own, ending in a newline.
		foreach (RectTransform block in ContentCreatorFromText.GetContentFromText("[Table][tr][td]Sides[/td][td]Name[/td][/tr]"
			+ "[tr][td]3[/td][td]A triangle has three sides and three angles, which add up to half a turn[/td][/tr][/Table]\nAfter the table",
			SideHtmlContentManager.instance.GetFontSizeReference()))
			block.SetParent(holder, false);
		PlayerLoop.RunFrames(2);
		GridLayoutGroup table = holder.GetComponentInChildren<GridLayoutGroup>();
		// The free width is the holder's width minus the holder's and the table's horizontal
		// padding; two columns share it after one spacing.
		float free = holder.rect.width - holder.GetComponent<VerticalLayoutGroup>().padding.horizontal - table.padding.horizontal;
		Assert.Equal((free - table.spacing.x) / 2, table.cellSize.x, 3);
		// Child 3 is the second row's second cell, the long sentence. Its text is taller than 1.5
		// reference lines, and the cell height is 1.5 times that text's preferred height.
		Text longest = table.transform.GetChild(3).GetComponentInChildren<Text>();
		Assert.True(LayoutUtility.GetPreferredHeight(longest.rectTransform) > SideHtmlContentManager.instance.GetFontSizeReference().rect.height * 1.5f);
		Assert.Equal(LayoutUtility.GetPreferredHeight(longest.rectTransform) * 1.5f, table.cellSize.y, 3);
		Assert.Equal("After the table\n", holder.GetChild(holder.childCount - 1).GetComponentInChildren<Text>().text);
	}

	/// <summary>
	/// A 200 × 30 best-fit Text named and filled with the same string, so longer strings are fitted
	/// smaller.
	/// </summary>
	static Text BestFit(string text, GameObject parent)
	{
		Text t = Ui<Text>(text, parent);
		t.text = text;
		t.rectTransform.sizeDelta = new Vector2(200, 30);
		t.resizeTextForBestFit = true;
		return t;
	}

	/// <summary>
	/// Wraps one call in a named SharedButtonBehaviors entry with its own UnityEvent.
	/// </summary>
	static SharedButtonBehaviors.Behavior Behavior(string name, UnityAction call)
	{
		SharedButtonBehaviors.Behavior b = new SharedButtonBehaviors.Behavior { buttonName = name, buttonBehaviors = new UnityEvent() };
		b.buttonBehaviors.AddListener(call);
		return b;
	}

	// A 200 x 20 slider in the middle of its parent, with an image the pointer can hit.
	static Slider NewSlider(string name, GameObject parent)
	{
		// The Slider is added on the Image's own object, with no fill or handle rects.
		Image track = Ui<Image>(name, parent);
		track.rectTransform.sizeDelta = new Vector2(200, 20);
		return track.gameObject.AddComponent<Slider>();
	}

	// A scroll view of 400 x viewHeight whose content, hung from the top, is contentHeight tall.
	static ScrollRect Scroller(string name, GameObject parent, float viewHeight, float contentHeight)
	{
		Image view = Ui<Image>(name, parent);
		view.rectTransform.sizeDelta = new Vector2(400, viewHeight);
		RectTransform content = Ui<RectTransform>("Content", view.gameObject);
		// Anchors stretched along the top with a top pivot hang the content from the view's top
		// edge, so its height alone sets how far it scrolls.
		content.anchorMin = new Vector2(0, 1);
		content.anchorMax = Vector2.one;
		content.pivot = new Vector2(0.5f, 1);
		content.sizeDelta = new Vector2(0, contentHeight);
		ScrollRect scroll = view.gameObject.AddComponent<ScrollRect>();
		scroll.content = content;
		// Only vertical scrolling is used in these tests.
		scroll.horizontal = false;
		return scroll;
	}

	/// <summary>
	/// Text converters and look-ups: brace tags to rich text and back, token blocks from a text
	/// asset, files under the data folder's ext directory, and message tables in two languages.
	/// </summary>
	[Fact]
	public void TextToolsConvertAndLookUpTheirTexts()
	{
		// World.Reset returns the data folder that the file reads below are rooted in.
		string data = World.Reset();
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		// Each TagHolder pairs a rich-text tag with the brace form that is typed while editing.
		List<RichTextOrganizer.TagHolder> tags = new List<RichTextOrganizer.TagHolder>
		{
			new RichTextOrganizer.TagHolder("<b>", "</b>") { openOut = "{b}", closeOut = "{/b}" },
			new RichTextOrganizer.TagHolder("<i>", "</i>") { openOut = "{i}", closeOut = "{/i}" }
		};
		InputField notes = Ui<InputField>("Notes", canvas);
		notes.textComponent = Ui<Text>("NotesText", notes.gameObject);
		notes.gameObject.AddComponent<InputConverter>().tags = tags;
		RichTextOrganizerTest tagCheck = World.Inactive<RichTextOrganizerTest>("TagCheck");
		tagCheck.tags = tags;
		tagCheck.mensagem = "{b}x{/b}";
		Text lesson = Ui<Text>("Lesson", canvas);
		SwapRichText swap = lesson.gameObject.AddComponent<SwapRichText>();
		TextTokenHandler tokens = new GameObject("Tokens").AddComponent<TextTokenHandler>();
		tokens.contentHtml = new TextAsset("ignored\n#title\nPolygons\n#body\n  A polygon\n  is closed.\n");
		TextTokenHandler prefixed = World.Inactive<TextTokenHandler>("Prefixed");
		prefixed.contentHtml = tokens.contentHtml;
		prefixed.presetPrefix = "bo";
		TextTokenHandler empty = new GameObject("Empty").AddComponent<TextTokenHandler>();

		PlayerLoop.RunFrames(1);
		InputConverter converter = notes.GetComponent<InputConverter>();
		// The braces overlap, with b closing inside i. SetShow closes i before </b> and reopens it
		// for c, and SetEdit keeps that nesting in brace form.
		notes.text = "{b}a{i}b{/b}c{/i}";
		converter.SetShow();
		Assert.Equal("<b>a<i>b</i></b><i>c</i>", notes.text);
		converter.SetEdit();
		Assert.Equal("{b}a{i}b{/i}{/b}{i}c{/i}", notes.text);
		// A text that ends on a tag still closes the tags left open.
		notes.text = "{b}a{i}b{/i}";
		converter.SetShow();
		Assert.Equal("<b>a<i>b</i></b>", notes.text);
		// UnSetState(false) converts to rich text and closes the b left open.
		notes.text = "{b}open";
		converter.UnSetState(false);
		Assert.Equal("<b>open</b>", notes.text);
		// RichTextOrganizerTest logs its message, the rich-text form, and the message converted
		// back.
		string logged = World.Log(() => { tagCheck.gameObject.SetActive(true); PlayerLoop.RunFrames(1); });
		Assert.Contains("{b}x{/b}\n<b>x</b>\n{b}x{/b}", logged.Replace("\r", ""));

		// SetOff turns rich text off on the Text; UnSet(false) turns it back on.
		swap.SetOff();
		Assert.False(lesson.supportRichText);
		swap.UnSet(false);
		Assert.True(lesson.supportRichText);

		// Lines before the first # are ignored. A # line names a token, and the lines after it,
		// trimmed and joined with no separator, are its text; an unknown token gives an empty
		// string.
		Assert.Equal("Polygons", tokens.GetInfo("title"));
		Assert.Equal("A polygonis closed.", tokens.GetInfo("body"));
		Assert.Equal("", tokens.GetInfo("ignored"));
		// presetPrefix is put in front of the requested name, so dy reads body.
		Assert.Equal("A polygonis closed.", prefixed.GetInfo("dy"));
		// Without contentHtml the handler removes itself on start.
		Assert.True(empty == null);

		// Files a lesson pack drops under <persistentDataPath>/ext/, and the CSV message tables.
		Directory.CreateDirectory(Path.Combine(data, "ext", "sd"));
		File.WriteAllText(Path.Combine(data, "ext", "sd", "list.txt"), "Poligonos");
		// A missing file reads as an empty string.
		Assert.Equal("Poligonos", FileHandler.ReadExtFile("sd/list.txt"));
		Assert.Equal("", FileHandler.ReadExtFile("sd/none.txt"));
		// Before languageIndex is set, the Portuguese entry comes back. GetMessage by key and
		// ReadMessage by the file_key form give the same text.
		Assert.Equal("Não se pode cortar plantas de geração P nesse experimento.", MessageStrings.GetMessage("CANNOT_CUT"));
		Assert.Equal("Não se pode cortar plantas de geração P nesse experimento.", new LabStrings().Read("Mendel_CUT"));
		// Index 0 selects the English entries; an unknown key gives an empty string.
		GlobalSettings.languageIndex = 0;
		Assert.Equal("Please free the receptacle before retrieving seeds from the bank.", MessageStrings.GetMessage("MENDEL_SEED_BANK_ERROR"));
		Assert.Equal("Please free the receptacle before retrieving seeds from the bank.", new LabStrings().Read("Mendel_SEEDBANK"));
		Assert.Equal("", MessageStrings.GetMessage("OTHER"));
		ContentFromText table = new ContentFromText();
		table.SetFilePath("UniqueStrings/Mendel");
		Assert.Equal(1, table.GetLineWithField("SEEDBANK", 0));
		Assert.Equal(3f, table.GetFieldCountInCSV(0));
		// usingName looks menuName up in the GeometriaTerms dictionary.
		Assert.Equal("Equilateral", new ViewMode { dictionaryFileName = "GeometriaTerms", menuName = "triangleEqui" }.usingName());
	}

	/// <summary>
	/// The on-screen debug overlays: the input HUD's text for a press and a release, the frame
	/// counter at 60 frames a second, the animation frame readout, and only the first of each
	/// overlay being kept.
	/// </summary>
	[Fact]
	public void DeveloperOverlaysShowTheirFigures()
	{
		World.Reset();
		HUDDebugger hud = new GameObject("HUD").AddComponent<HUDDebugger>();
		// The HUD is disabled while its messages are set and then re-enabled. The move and generic
		// messages are blank, so the texts end on pressed or released.
		hud.enabled = false;
		hud.defaultOnPressDownMessage = "pressed";
		hud.defaultOnPressUpMessage = "released";
		hud.defaultMoveMessage = hud.defaultGenericMessage1 = hud.defaultGenericMessage2 = "";
		hud.enabled = true;
		GameObject fps = new GameObject("FPS", typeof(GUIText));
		fps.SetActive(false);
		// The counter is added to an inactive object and activated, so it starts with its GUIText
		// in place.
		fps.AddComponent<HUDFPS>();
		fps.SetActive(true);
		GameObject timeline = new GameObject("Timeline", typeof(Animation));
		timeline.GetComponent<Animation>().AddClip(new AnimationClip { name = "Part1", length = 2f, frameRate = 30f, legacy = true }, "Part1");
		AnimatorControl control = timeline.AddComponent<AnimatorControl>();
		TimeDebugger times = new GameObject("Times", typeof(GUIText)).AddComponent<TimeDebugger>();
		// TimeDebugger is expected to write each listed AnimatorControl's object name and current
		// frame into the GUIText it is given.
		times.text = times.GetComponent<GUIText>();
		times.animControl.Add(control);

		PlayerLoop.RunFrames(1);
		control.Play();
		PlayerLoop.SetMousePosition(100, 50);
		PlayerLoop.SetMouseButton(0, true);
		PlayerLoop.RunFrames(1);
		Assert.Contains("Phase: Mouse Left Button Down; Touches: 1\nPosition: (x: 100; y: 50); pressed", PlayerLoop.GuiTexts);
		PlayerLoop.SetMouseButton(0, false);
		PlayerLoop.RunFrames(61);
		Assert.Contains("Phase: Not Pressed; Touches: 0\nPosition: (x: 100; y: 50); released", PlayerLoop.GuiTexts);
		// Both overlays rename their objects, adding obj to the class name.
		Assert.Equal("HUDDebuggerobj", hud.name);
		Assert.Equal("60.00 FPS", fps.GetComponent<GUIText>().text);
		Assert.Equal("HUDFPSobj", fps.name);
		Assert.Equal("Timeline->30\n", times.text.text); // 61 frames of 1/60 s at 30 frames a second

		// One of each survives: a second copy (the next scene's) removes itself.
		GameObject secondHud = new GameObject("HUD2", typeof(HUDDebugger));
		HUDDebugger second = secondHud.GetComponent<HUDDebugger>();
		second.defaultOnPressDownMessage = second.defaultOnPressUpMessage = second.defaultMoveMessage = second.defaultGenericMessage1 = second.defaultGenericMessage2 = "";
		GameObject secondFps = new GameObject("FPS2", typeof(GUIText), typeof(HUDFPS));
		PlayerLoop.RunFrames(1);
		// The second copies are gone after one frame, while the first HUD remains.
		Assert.True(secondHud == null);
		Assert.True(secondFps == null);
		Assert.True(hud != null);
	}

	/// <summary>
	/// Developers' key and pointer tools in a portrait scene: style keys, context menus on Shift
	/// combinations, gesture logging, loading an exam bank, and a scene switch on a click.
	/// </summary>
	[Fact]
	public void DeveloperToolsAnswerTheirKeysAndGestures()
	{
		World.Reset();
		// A portrait lesson screen ("Managers" holds the interface; its start-up is not needed here).
		PlayerLoop.SetScreenSize(720, 1280);
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		World.EventSystem();
		new GameObject("Managers", typeof(InterfaceInitializer)).GetComponent<InterfaceInitializer>().enabled = false;
		GameObject styleKeys = new GameObject("StyleKeys", typeof(StyleManagerUserExample));
		new GameObject("MenuKeys").AddComponent<ContextMenuManagerUser>();
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		Image back = Ui<Image>("Back", canvas);
		back.rectTransform.anchoredPosition = new Vector2(300, -300);
		EventTrigger backTrigger = back.gameObject.AddComponent<EventTrigger>();
		backTrigger.triggers.Add(Entry(EventTriggerType.PointerClick, () => back.gameObject.SendMessage("OnClick")));
		back.gameObject.AddComponent<SwitchSceneTester>();
		GameObject cube = new GameObject("Cube", typeof(BoxCollider));
		cube.AddComponent<ScrInTest1>().targetCollider = cube.GetComponent<BoxCollider>();

		PlayerLoop.RunFrames(1);
		World.Key(KeyCode.K);
		// K, L and J select the dark, light and default styles; S logs the current one.
		Assert.Equal(StyleManager.Style.DarkStyle, StyleManager.currentStyle);
		World.Key(KeyCode.L);
		Assert.Equal(StyleManager.Style.LightStyle, StyleManager.currentStyle);
		World.Key(KeyCode.J);
		Assert.Equal(StyleManager.Style.Default, StyleManager.currentStyle);
		Assert.Contains("Current style is Default", World.Log(() => World.Key(KeyCode.S)));
		Object.Destroy(styleKeys); // its H key (load two styled resources) would answer the menu tool's Shift+H too

		// Shift+C makes two toggle menus, Shift+Q shows the first with its third button on, a click reports its button.
		PlayerLoop.SetKey(KeyCode.LeftShift, true);
		World.Key(KeyCode.C);
		World.Key(KeyCode.Q);
		PlayerLoop.SetKey(KeyCode.LeftShift, false);
		// 30 frames let the menus fade in or out.
		PlayerLoop.RunFrames(30);
		GameObject menu1 = GameObject.Find("ContextMenu_MenuID1");
		Assert.NotNull(menu1);
		Assert.Equal(1f, menu1.GetComponent<CanvasGroup>().alpha);
		// The first menu has five buttons named 1 to 5, and Q showed it with button 3 selected.
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, World.Names(menu1.transform.Find("Viewport/Content")));
		Assert.True(menu1.transform.Find("Viewport/Content/3/SelectedFeedback").gameObject.activeSelf);
		Assert.False(menu1.transform.Find("Viewport/Content/2/SelectedFeedback").gameObject.activeSelf);
		// A click logs the button and moves the selection to it.
		Assert.Contains("My button 2 was clicked", World.Log(() => World.Click(menu1.transform.Find("Viewport/Content/2").gameObject)));
		Assert.True(menu1.transform.Find("Viewport/Content/2/SelectedFeedback").gameObject.activeSelf);
		PlayerLoop.SetKey(KeyCode.LeftShift, true);
		World.Key(KeyCode.H);
		PlayerLoop.RunFrames(30);
		// Shift+H has hidden the shown menu. Shift+W then shows the second, with s1 selected.
		Assert.False(menu1.activeSelf);
		World.Key(KeyCode.W);
		PlayerLoop.SetKey(KeyCode.LeftShift, false);
		PlayerLoop.RunFrames(30);
		GameObject menu2 = GameObject.Find("ContextMenu_MenuID2");
		Assert.True(menu2.transform.Find("Viewport/Content/s1/SelectedFeedback").gameObject.activeSelf);
		// Shift+W again keeps the shown menu; Shift+Q then Shift+W at once leaves only the second shown, and Shift+H
		// still hides it once the first has faded out.
		PlayerLoop.SetKey(KeyCode.LeftShift, true);
		World.Key(KeyCode.W);
		PlayerLoop.RunFrames(30);
		Assert.True(menu2.activeSelf);
		World.Key(KeyCode.Q);
		World.Key(KeyCode.W);
		PlayerLoop.RunFrames(30);
		Assert.False(menu1.activeSelf);
		Assert.True(menu2.activeSelf);
		World.Key(KeyCode.H);
		PlayerLoop.SetKey(KeyCode.LeftShift, false);
		PlayerLoop.RunFrames(30);
		Assert.False(menu2.activeSelf);

		// ScrInTest1 logs the gestures ScreenInput recognises on its collider (CameraRigTests drives ScrInTest2).
		Assert.Contains("ShortClick", World.Log(() => World.Click(cube)));

		// ExamTest loads the bank it names when it starts.
		ExamTest examTest = World.Inactive<ExamTest>("ExamTest");
		examTest.testExamName = "Exams/poligonos";
		examTest.gameObject.SetActive(true);
		PlayerLoop.RunFrames(1);
		// The exam's id and its first question's id come from the Exams/poligonos bank.
		Assert.Equal("poligonos", examTest.exam.id);
		Assert.Equal("Q1", examTest.exam.questions[0].id);

		// A click on Back sends OnClick to SwitchSceneTester, which is expected to load MainScene.
		World.Click(back.gameObject);
		PlayerLoop.RunFrames(1);
		Assert.Equal("MainScene", ZalreviaSceneManager.loadedLevelName);
	}

	/// <summary>
	/// The editor helpers, run by calling their menu methods directly. The test covers naming
	/// texts, copying a mesh into targets, collider maths, converters that log XML, and the step
	/// converter.
	/// </summary>
	[Fact]
	public void EditorToolsBuildAndConvertWhatTheyAreGiven()
	{
		World.Reset();
		// WriteNamesInText and ReplicateToTargets, run from their menu commands.
		GameObject plates = new GameObject("Plates", typeof(RectTransform));
		Text a = Ui<Text>("VertexA", plates), b = Ui<Text>("VertexB", plates);
		// NamePlates writes each child Text's object name into its text.
		plates.AddComponent<WriteNamesInText>().NamePlates();
		Assert.Equal("VertexA", a.text);
		Assert.Equal("VertexB", b.text);
		GameObject source = new GameObject("Source", typeof(MeshFilter), typeof(MeshRenderer));
		source.transform.localPosition = new Vector3(0, 1, 0);
		source.transform.localRotation = Quaternion.Euler(0, 90, 0);
		ReplicateToTargets replicate = source.AddComponent<ReplicateToTargets>();
		replicate.targets = new List<GameObject> { new GameObject("Slot1"), new GameObject("Slot2") };
		replicate.targets[1].transform.position = new Vector3(5, 0, 0);
		// Replicate makes a child named Mesh under each target with the source's local position,
		// rotation and renderer, but not the ReplicateToTargets component. Slot2 at x = 5 puts its
		// copy at (5, 1, 0).
		replicate.Replicate();
		Transform copy = replicate.targets[1].transform.Find("Mesh");
		World.Near(new Vector3(5, 1, 0), copy.position);
		World.Near(new Vector3(0, 90, 0), copy.localEulerAngles);
		Assert.NotNull(copy.GetComponent<MeshRenderer>());
		Assert.Null(copy.GetComponent<ReplicateToTargets>());
		Assert.NotNull(replicate.targets[0].transform.Find("Mesh"));

		// ColliderAux: inside tests and the two crossings of a segment through a box.
		BoxCollider box = new GameObject("Box", typeof(BoxCollider)).GetComponent<BoxCollider>();
		// The default BoxCollider is one unit wide around the origin. So x = 0.2 is inside, -5 is
		// outside, and a segment from -5 to 5 enters at -0.5 and leaves at 0.5.
		Transform probe = new GameObject("Probe").transform;
		probe.position = new Vector3(0.2f, 0, 0);
		Assert.True(ColliderAux.IsInside(box, probe));
		probe.position = new Vector3(-5, 0, 0);
		Assert.False(ColliderAux.IsInside(box, probe));
		ColliderAux.ConvexCollision crossing = ColliderAux.ColisionPoints(box, new Vector3(-5, 0, 0), new Vector3(5, 0, 0));
		World.Near(new Vector3(-0.5f, 0, 0), crossing.firstHit);
		World.Near(new Vector3(0.5f, 0, 0), crossing.secondHit);

		// Text converters: their output goes to the log.
		ConvertQuizToExam convert = new GameObject("Convert").AddComponent<ConvertQuizToExam>();
		// rightAnswer 1 counts from 0, so the second answer, Four or B, is marked right. The
		// question text is trimmed, and the skeleton's QX becomes Q1 with the Tag part1.
		convert.xmlText = new TextAsset("<Quiz><Question><questionText> How many sides? </questionText><rightAnswer>1</rightAnswer>"
			+ "<answers><string>Three</string><string>Four</string></answers></Question></Quiz>");
		convert.questionSkel = new TextAsset("<Question id=\"QX\"><Tag></Tag><A right=\"\">QXA</A><A right=\"\">QXB</A></Question>");
		string converted = World.Log(convert.DoIt);
		Assert.Contains("<Question id=\"Q1\"><Tag>part1</Tag><A right=\"\">Q1A</A><A right=\"true\">Q1B</A></Question>", converted);
		Assert.Contains("<message id=\"Q1\"><language type=\"PT\">How many sides?</language></message>", converted);
		Assert.Contains("<message id=\"Q1B\"><language type=\"PT\">Four</language></message>", converted);
		ReadTxtAndCreateMessages reader = World.Inactive<ReadTxtAndCreateMessages>("Reader");
		// Paragraphs are split at the blank line. Each starts with its id, and [IMG] gets that id
		// appended.
		reader.rawText = new TextAsset("T1 See the figure [IMG]\n\nT2 Next");
		reader.gameObject.SetActive(true);
		string messages = World.Log(() => PlayerLoop.RunFrames(2));
		Assert.Contains("<Message id=\"T1\"><language type=\"PT\">See the figure [IMG:T1]</language></Message>\n"
			+ "<Message id=\"T2\"><language type=\"PT\">Next</language></Message>", messages.Replace("\r", ""));

		// SOBtoSS turns each step's StepObjectBehavior into StepSetupManager holders.
		StepSetupManager setup = new GameObject("StepSetupManager").AddComponent<StepSetupManager>();
		GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
		GameObject lid = new GameObject("Lid", typeof(Animator));
		GameObject steps = new GameObject("Steps");
		// The part of the name after "Step - " becomes the stepID p1s1.
		StepObjectBehavior step = new GameObject("Step - p1s1").AddComponent<StepObjectBehavior>();
		step.transform.SetParent(steps.transform);
		// ToggleActive with startsOn or startsOff maps to SSActivateGOs or SSDeactivateGOs. The
		// PlayAnimation string message maps to SSAnimator's enter state, and the float SetZoom
		// message maps to SSSendFloatMessage with 0.5 parsed.
		step.Behaviours = new List<ObjectBehaviourAtribute>
		{
			new ObjectBehaviourAtribute { command = ObjectBehaviourAtribute.Operation.ToggleActive, inputOne = "startsOn", target = shown },
			new ObjectBehaviourAtribute { command = ObjectBehaviourAtribute.Operation.ToggleActive, inputOne = "startsOff", target = hidden },
			new ObjectBehaviourAtribute { command = ObjectBehaviourAtribute.Operation.SendMessageSTR, condition = "Start", inputOne = "PlayAnimation", inputTwo = "Open", target = lid },
			new ObjectBehaviourAtribute { command = ObjectBehaviourAtribute.Operation.SendMessageFLT, condition = "Start", inputOne = "SetZoom", inputTwo = "0.5", target = lid }
		};
		SOBtoSS converter = steps.AddComponent<SOBtoSS>();
		converter.SSMan = setup;
		converter.sceneSteps = steps;
		// LetItBe converts the steps under sceneSteps into sceneSetup entries, and each holder
		// object is parented to the manager.
		converter.LetItBe();
		StepSetupObjs made = setup.sceneSetup.Find(o => o.stepID == "p1s1");
		GameObject pack = made.setupObjs[0];
		Assert.Same(setup.transform, pack.transform.parent);
		Assert.Equal(new[] { shown }, pack.GetComponent<SSActivateGOs>().objectsToActivate);
		Assert.Equal(new[] { hidden }, pack.GetComponent<SSDeactivateGOs>().objectsToDeactivate);
		Assert.Equal("Open", pack.GetComponent<SSAnimator>().animators[0].enter);
		Assert.Equal("SetZoom", pack.GetComponent<SSSendFloatMessage>().sendOnEnter);
		Assert.Equal(0.5f, pack.GetComponent<SSSendFloatMessage>().onEnterParamenter);
	}

	// A message table of the lab kind: "<file>_<key>" read in the chosen language.
	class LabStrings : MessageStrings
	{
		/// <summary>
		/// Exposes ReadMessage, whose key joins the file name and the message key with an
		/// underscore.
		/// </summary>
		public string Read(string message) { return ReadMessage(message); }
	}

	/// <summary>
	/// A SwitchState with one light object that starts off. The tests read objs[0].activeSelf to
	/// see whether TurnOn, TurnOff or Toggle arrived.
	/// </summary>
	static SwitchState Lamp(string name)
	{
		SwitchState lamp = new GameObject(name).AddComponent<SwitchState>();
		lamp.objs = new[] { new GameObject(name + "Light") };
		lamp.objs[0].SetActive(false);
		return lamp;
	}

	/// <summary>
	/// A trigger box collider of default size at the given position.
	/// </summary>
	static GameObject Trigger(string name, Vector3 position)
	{
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.transform.position = position;
		return go;
	}

	/// <summary>
	/// Wraps a parameterless action as an EventTrigger entry for one event type, ignoring the event
	/// data.
	/// </summary>
	static EventTrigger.Entry Entry(EventTriggerType type, System.Action call)
	{
		EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
		entry.callback.AddListener(data => call());
		return entry;
	}

	// A UI object under parent with a RectTransform and the component asked for.
	static T Ui<T>(string name, GameObject parent) where T : Component
	{
		// worldPositionStays false keeps the RectTransform's local layout under the parent.
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent.transform, false);
		// Reuses a component the new object already has, such as its RectTransform, or adds the
		// one asked for.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	// A cube of the given size with its mesh (normals pointing out along +x for the first face), renderer and material.
	static MeshRenderer Box(string name, Vector3 position, float size = 1f)
	{
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		go.transform.position = position;
		// h is half the edge. The eight corners span the whole cube, so its bounds are size on
		// each axis even though only the two x faces get triangles.
		float h = size / 2f;
		Mesh mesh = new Mesh();
		mesh.vertices = new[]
		{
			new Vector3(h, -h, -h), new Vector3(h, h, -h), new Vector3(h, h, h), new Vector3(h, -h, h),
			new Vector3(-h, -h, -h), new Vector3(-h, h, -h), new Vector3(-h, h, h), new Vector3(-h, -h, h)
		};
		mesh.normals = new[] { Vector3.right, Vector3.right, Vector3.right, Vector3.right, Vector3.left, Vector3.left, Vector3.left, Vector3.left };
		// Two triangles on +x (0, 1, 2 and 0, 2, 3) and two on -x; no other faces are drawn.
		mesh.triangles = new[] { 0, 1, 2, 0, 2, 3, 4, 6, 5, 4, 7, 6 };
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
		MeshRenderer r = go.GetComponent<MeshRenderer>();
		// Each box gets its own Standard material, so changing one box's shared material touches
		// no other box.
		r.sharedMaterial = new Material(Shader.Find("Standard"));
		return r;
	}
}
