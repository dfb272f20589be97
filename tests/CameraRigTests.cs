/*
 * Tests a lesson scene's camera rig and 3D input, built in code through the World and PlayerLoop
 * helpers. Each test empties the world, builds a main camera, colliders and the component under
 * test, and runs frames so the components start. It then feeds clicks, drags, holds, scrolls and
 * key presses through World, and asserts on positions, rotations, UI text and the messages a
 * recording component hears. The helpers at the bottom (Rig, Cube, Label, Heard, Lines, Distinct,
 * Press, Scroll) build these pieces and read them back. Tests share one static world, so each
 * begins with World.Reset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The camera rig and 3D input of a lesson scene: gestures on colliders (ScreenInput), dragging objects (DragByCollider
// and its receivers), orbit/zoom/pan and click to focus (MCam and its behaviours), the navigation knob, the laser
// pointer, mouse messages on colliders, and the camera state kept through PersistenceManager.
public class CameraRigTests
{
	[Fact]
	public void GesturesFireOnTheirColliderOnly()
	{
		World.Reset();
		Rig();
		GameObject action = Cube("Action", Vector3.zero);
		GameObject toggle = Cube("Toggle", new Vector3(3, 0, 0));
		GameObject toggler = new GameObject("Toggler");
		// The component is made on an inactive object so its fields are all set before activation
		// at the end of this block, when it starts.
		ScrInTest2 rig = World.Inactive<ScrInTest2>("ScrInTest");
		rig.actionCollider = action.GetComponent<Collider>();
		rig.toggleCollider = toggle.GetComponent<Collider>();
		rig.toggler = toggler;
		rig.outputText = Label("Output");
		rig.dragText = Label("Drag");
		rig.nTouches = Label("Touches");
		rig.cursor = Label("Cursor");
		rig.cursorDelta = Label("Delta");
		rig.validPos = new GameObject("ValidPos", typeof(RectTransform)).AddComponent<Toggle>();
		rig.gameObject.SetActive(true);
		PlayerLoop.RunFrames(60);
		// The cube sits on the camera's axis, so its screen centre is the middle of the view.
		Vector2 at = World.ScreenCenter(action);

		World.Click(at);
		Assert.Equal("ShortClick\n", rig.outputText.text);

		// Two more quick clicks add a DoubleClick. Lines sorts the entries, so the order in which
		// the rig writes them is not checked.
		World.Click(at);
		World.Click(at);
		Assert.Equal(new[] { "DoubleClick", "ShortClick", "ShortClick" }, Lines(rig.outputText));

		// Frames pass between gestures so the press below is taken on its own and not as part of
		// the clicks above.
		PlayerLoop.RunFrames(30);
		Press(at, 0, 60);
		// The text is expected to keep only its latest entries. Here a LongClick ends it after a
		// line ending in Click.
		Assert.EndsWith("Click\nLongClick\n", rig.outputText.text);

		PlayerLoop.RunFrames(30);
		// By the button comments in the orbit test, the last argument is the button, here the
		// middle one. After the drag the text holds DragEnd, DragStart and the LongClick, so the
		// earlier clicks have dropped out.
		World.Drag(at, at + new Vector2(100, 0), 10, 2);
		Assert.Equal(new[] { "DragEnd", "DragStart", "LongClick" }, Lines(rig.outputText));
		Assert.StartsWith("Drag:", rig.dragText.text);

		// A middle-button hold with no movement writes a Hold line to the drag text instead of a
		// Drag line.
		Press(at, 2, 10);
		Assert.StartsWith("Hold:", rig.dragText.text);

		string before = rig.outputText.text;
		// Neither a click on empty space nor a click on the toggle collider adds to the output.
		// After them the toggler is expected inactive.
		World.Click(new Vector2(100, 100));
		World.Click(World.ScreenCenter(toggle));
		Assert.Equal(before, rig.outputText.text);
		Assert.False(toggler.activeSelf);
	}

	[Fact]
	public void GesturesWithoutColliderFireAnywhereAndNotOverUiOrWhileBlocked()
	{
		World.Reset();
		Rig();
		GameObject cube = Cube("Cube", Vector3.zero);
		var fired = new List<string>();
		// ShortClick and the null-collider Wheel fire wherever the pointer is. The Wheel bound to
		// the cube fires only over it.
		ScreenInput.ShortClick(() => fired.Add("anywhere"));
		ScreenInput.Wheel(() => fired.Add("wheel on cube"), cube.GetComponent<Collider>());
		ScreenInput.Wheel(() => fired.Add("wheel"), null);
		PlayerLoop.RunFrames(60);
		Vector2 onCube = World.ScreenCenter(cube), empty = new Vector2(100, 100);

		World.Click(empty);
		Scroll(empty);
		// On empty space only the two collider-free gestures fire. The cube-bound wheel adds a
		// third entry only when scrolled over the cube, giving 4 entries in all.
		Assert.Equal(new[] { "anywhere", "wheel" }, fired);
		Scroll(onCube);
		Assert.Equal(4, fired.Count);
		Assert.Contains("wheel on cube", fired);

		// A UI image over the cube takes the pointer.
		World.EventSystem();
		// The canvas default puts the 200 by 200 panel in the middle of the screen. With the
		// screen centre at (640, 360) it covers (540..740, 260..460), over the cube, while (100,
		// 100) stays clear.
		GameObject canvas = new GameObject("Canvas", typeof(Canvas));
		RectTransform panel = new GameObject("Panel", typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
		panel.SetParent(canvas.transform, false);
		panel.sizeDelta = new Vector2(200, 200);
		PlayerLoop.RunFrames(2);
		fired.Clear();
		World.Click(onCube);
		Scroll(onCube);
		World.Click(empty);
		// Over the panel even the collider-free wheel stays silent, so UI under the pointer stops
		// every gesture. The click at (100, 100) still fires.
		Assert.Equal(new[] { "anywhere" }, fired);

		// BlockScrIn holds input off while it blocks, and for two frames after; ForceUnblock lifts a block at once.
		fired.Clear();
		BlockScrIn blocker = new GameObject("Blocker").AddComponent<BlockScrIn>();
		World.Click(empty);
		blocker.blocking = false;
		PlayerLoop.RunFrames(1);
		World.Click(empty);
		ScreenInput.BlockInput();
		ScreenInput.ForceUnblock();
		World.Click(empty);
		// Of the three clicks only the first is lost, because the blocker is still blocking. The
		// click after ForceUnblock fires although BlockInput was just called.
		Assert.Equal(new[] { "anywhere", "anywhere" }, fired);
	}

	[Fact]
	public void WithoutTheRigGesturesShareOneInputManagerThatBlockScrInBlocks()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		var fired = new List<string>();
		ScreenInput.ShortClick(() => fired.Add("anywhere"));
		PlayerLoop.RunFrames(2);
		Vector2 empty = new Vector2(100, 100);

		World.Click(empty);
		new GameObject("Blocker").AddComponent<BlockScrIn>();
		World.Click(empty);
		Assert.Equal(new[] { "anywhere" }, fired);
		// Gestures registered with no rig in the scene are expected to create exactly one
		// ScreenInput, and the blocker silences it as well.
		Assert.Single(Object.FindObjectsOfType<ScreenInput>());
	}

	[Fact]
	public void DraggingAnObjectSendsItsMessagesToItselfAndItsTargets()
	{
		World.Reset();
		Rig();
		GameObject cube = Cube("Cube", Vector3.zero);
		GameObject hint = new GameObject("Hint");
		Heard listener = new GameObject("Listener").AddComponent<Heard>();
		Heard updated = new GameObject("Updated").AddComponent<Heard>();
		cube.AddComponent<DragByCollider>().messageTargets.Add(listener.gameObject);
		cube.AddComponent<DeactivateWhenClicked>().objectList.Add(hint);
		cube.AddComponent<DragByColliderForceUpdate>().objetos.Add(updated.gameObject);
		PlayerLoop.RunFrames(2);
		Vector2 at = World.ScreenCenter(cube);

		World.Drag(at, at + new Vector2(100, 0));
		// Distinct is used because WasDragged arrives once per moved frame. The three kinds arrive
		// in this order.
		Assert.Equal(new[] { "WasClicked", "WasDragged", "DragEnd" }, Distinct(listener.messages));
		Assert.Equal(new[] { "ForceUpdate" }, Distinct(updated.messages));
		Assert.False(hint.activeSelf);

		listener.messages.Clear();
		// A plain click on the cube sends WasClicked and then SingleClick, once each. The click on
		// empty space sends nothing to the listener.
		World.Click(at);
		World.Click(new Vector2(100, 100));
		Assert.Equal(new[] { "WasClicked", "SingleClick" }, listener.messages);
	}

	[Fact]
	public void DragReceiversKeepTheObjectOnItsPathWithinItsLimits()
	{
		World.Reset();
		Rig();
		DragObjectAlongAxis axis = World.Inactive<DragObjectAlongAxis>("OnAxis");
		axis.gameObject.AddComponent<BoxCollider>();
		axis.targetAxis = Vector3.right;
		axis.min = -1;
		axis.max = 2;
		axis.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		Vector2 at = World.ScreenCenter(axis.gameObject);
		World.Drag(at, at + new Vector2(100, 50));
		// About 1.6 units is expected for 100 pixels at depth 10, given Unity's default 60-degree
		// view over the 720-pixel-high screen these tests use. The clamp at max 2 is not yet
		// reached, and the 50 pixels of upward movement are dropped because they are off the axis.
		Assert.InRange(axis.transform.position.x, 1f, 1.95f);
		Assert.Equal(0f, axis.transform.position.y, 4);
		// 400 pixels would go well past max, so the object stops at x = 2. The next drag likewise
		// stops at min, x = -1.
		World.Drag(World.ScreenCenter(axis.gameObject), at + new Vector2(400, 0));
		Assert.Equal(new Vector3(2, 0, 0), axis.transform.position);
		World.Drag(World.ScreenCenter(axis.gameObject), at - new Vector2(400, 0));
		Assert.Equal(new Vector3(-1, 0, 0), axis.transform.position);
		axis.gameObject.SetActive(false);

		// On a plane facing the camera, inside a box kept off raycasts.
		GameObject box = Cube("Limits", Vector3.zero, 4);
		// A size-4 cube spans -2..2 on each axis. On the Ignore Raycast layer it does not catch
		// the pointer ray that picks the dragged object.
		box.layer = LayerMask.NameToLayer("Ignore Raycast");
		DragObjectAlongPlane plane = World.Inactive<DragObjectAlongPlane>("OnPlane");
		plane.gameObject.AddComponent<BoxCollider>();
		plane.planeNormal = Vector3.forward;
		plane.limitBounds = box.GetComponent<BoxCollider>();
		plane.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		World.Drag(at, at + new Vector2(-60, 60));
		Vector3 p = plane.transform.position;
		// 60 pixels left and 60 up at depth 10 is roughly one unit each way, inside the box. z
		// stays 0 on the plane whose normal is forward.
		Assert.True(p.x < -0.5f && p.y > 0.5f && p.z == 0f, p.ToString());
		World.Drag(World.ScreenCenter(plane.gameObject), at + new Vector2(500, 0));
		// 500 pixels right would reach about x = 8, but the box limits x to its half-size, 2.
		Assert.Equal(2f, plane.transform.position.x, 4);
		plane.gameObject.SetActive(false);

		// In front of the camera at the object's depth.
		DragObjectAlongCameraView view = Cube("InView", new Vector3(0, 0, 5)).AddComponent<DragObjectAlongCameraView>();
		PlayerLoop.RunFrames(2);
		World.Drag(at, at + new Vector2(0, -100));
		Vector3 v = view.transform.position;
		// At depth 15 a 100-pixel drag down moves the cube well over one unit down. Its depth z =
		// 5 stays the same.
		Assert.True(v.x == 0f && v.y < -1f && Mathf.Abs(v.z - 5f) < 1e-4f, v.ToString());
		view.gameObject.SetActive(false);

		// Between the two ends of its axis, here up from (1, 0, 0) by at most 1.5.
		DragObjectBetweenObjects between = World.Inactive<DragObjectBetweenObjects>("Between");
		between.gameObject.AddComponent<BoxCollider>();
		between.transform.position = new Vector3(1, 0, 0);
		between.targetAxis = Vector3.up;
		between.max = 1.5f;
		between.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		at = World.ScreenCenter(between.gameObject);
		World.Drag(at, at + new Vector2(40, 40));
		Vector3 b = between.transform.position;
		// Only y changes along the up axis, and 40 pixels of upward movement lift it by roughly
		// 0.6, short of max.
		Assert.True(Mathf.Abs(b.x - 1f) < 1e-4f && b.y > 0.4f && b.y < 1f, b.ToString());
		World.Drag(World.ScreenCenter(between.gameObject), at + new Vector2(0, 300));
		// 300 pixels up would pass max, so y stops at 1.5.
		Assert.Equal(new Vector3(1, 1.5f, 0), between.transform.position);
		between.gameObject.SetActive(false);

		// Off the origin, on its default axis: a drag toward the middle of the view takes it away from the camera.
		DragObjectBetweenObjects deep = World.Inactive<DragObjectBetweenObjects>("Deep");
		deep.gameObject.AddComponent<BoxCollider>();
		deep.transform.position = new Vector3(2, 0, 0);
		deep.max = 3;
		deep.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		at = World.ScreenCenter(deep.gameObject);
		World.Drag(at, at + new Vector2(-20, 0));
		Vector3 d = deep.transform.position;
		// x and y stay put, so this object's default axis runs along z. A 20-pixel move toward the
		// middle is expected to push it to between 1.5 and 2.5 along z.
		Assert.True(d.x == 2f && d.y == 0f && d.z > 1.5f && d.z < 2.5f, d.ToString());
		deep.gameObject.SetActive(false);

		// Unlimited, on a diagonal axis: it follows the pointer along the diagonal.
		DragObjectBetweenObjects free = World.Inactive<DragObjectBetweenObjects>("Free");
		free.gameObject.AddComponent<BoxCollider>();
		free.targetAxis = new Vector3(1, 1, 1);
		free.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		at = World.ScreenCenter(free.gameObject);
		World.Drag(at, at + new Vector2(40, 40));
		Vector3 f = free.transform.position;
		// The axis is not unit length, but the object stays on the diagonal, with equal x, y and
		// z.
		Assert.True(f.x > 0.5f && f.x < 1f && f.y == f.x && f.z == f.x, f.ToString());
	}

	[Fact]
	public void DraggingAnObjectThatAsksForTheLockKeepsTheCameraStill()
	{
		World.Reset();
		// The rig is made by hand here, with orbit on button 0, the same button that drags the
		// rotating object.
		MCSGDefault rig = World.Inactive<MCSGDefault>("Main Camera");
		rig.gameObject.AddComponent<Camera>();
		rig.tag = "MainCamera";
		rig.transform.position = new Vector3(0, 0, -10);
		rig.zoomScale = -1;
		rig.targetButton1 = 0;
		rig.gameObject.SetActive(true);
		RotateWhenDragged turned = World.Inactive<RotateWhenDragged>("Turned");
		turned.gameObject.AddComponent<BoxCollider>();
		turned.minimumRotation = -90;
		turned.maximumRotation = 90;
		turned.gameObject.SetActive(true);
		PlayerLoop.RunFrames(2);
		Vector2 at = World.ScreenCenter(turned.gameObject);

		World.Drag(at, at + new Vector2(100, 0));
		Assert.Equal(Quaternion.identity, rig.transform.rotation);
		// Dragging the object turns it by 10 to 90 degrees while the camera keeps its identity
		// rotation.
		Assert.InRange(Quaternion.Angle(Quaternion.identity, turned.transform.rotation), 10f, 90f);
		// Enabled again, it starts from its first facing and measures its limits from there.
		turned.restartOnEnable = true;
		turned.gameObject.SetActive(false);
		turned.gameObject.SetActive(true);
		World.Drag(at, at - new Vector2(400, 0));
		// After re-enabling, a long drag the other way is expected to leave the object 80 degrees
		// from its first facing.
		Assert.Equal(80f, Quaternion.Angle(Quaternion.identity, turned.transform.rotation), 0.01f);

		// Dragging the empty space with the same button orbits.
		World.Drag(new Vector2(100, 100), new Vector2(200, 100));
		Assert.NotEqual(Quaternion.identity, rig.transform.rotation);
	}

	[Fact]
	public void ClickingAnObjectFocusesTheCameraOnItAndASecondClickOnItsParent()
	{
		World.Reset();
		MCam mcam = Rig().GetComponent<MCam>();
		// Room is the parent selectable. Its camera anchor (0, 5, -15) lies within the maxDist of
		// 20 set below.
		MCTGDefault room = World.Selectable("Room", Vector3.zero, new Vector3(0, 5, -15), null, 0);
		room.maxDist = 20;
		room.gameObject.SetActive(true);
		MCTGDefault solid = World.Selectable("Solid", new Vector3(2, 0, 0), new Vector3(0, 1, -4), room.transform);
		solid.parentSelectable = room.gameObject;
		solid.gameObject.SetActive(true);
		PlayerLoop.RunFrames(60);

		World.Click(solid.gameObject);
		Assert.Same(solid.gameObject, mcam.targetObject);
		PlayerLoop.RunFrames(90);
		// The anchor offset (0, 1, -4) is taken from the solid at (2, 0, 0), giving (2, 1, -4).
		// The camera then faces the solid, along (0, -1, 4).
		Assert.Equal(new Vector3(2, 1, -4), mcam.transform.position);
		Assert.True(Vector3.Angle(mcam.transform.forward, new Vector3(0, -1, 4)) < 0.1f, mcam.transform.forward.ToString());

		// Clicking the object already focused selects its parentSelectable, and the camera moves
		// to the room's anchor.
		World.Click(solid.gameObject);
		Assert.Same(room.gameObject, mcam.targetObject);
		PlayerLoop.RunFrames(90);
		Assert.Equal(new Vector3(0, 5, -15), mcam.transform.position);
	}

	[Fact]
	public void DraggingOrbitsTheSelectedObjectWithinItsLimitsAndPansItsCentreInsideItsBox()
	{
		World.Reset();
		MCam mcam = Rig().GetComponent<MCam>();
		MCTGDefault solid = World.Selectable("Solid", Vector3.zero, new Vector3(0, 0, -6));
		solid.center.rotation = Quaternion.Euler(0, 180, 0);
		solid.minX = -45;
		solid.maxX = 45;
		solid.minY = -30;
		solid.maxY = 30;
		GameObject limits = Cube("Limits", Vector3.zero, 2);
		solid.centerMove.cameraLimits = limits.GetComponent<Collider>();
		solid.centerMove.IgnoreRaycasts = true;
		solid.centerMove.targetButton = 2;
		solid.gameObject.SetActive(true);
		PlayerLoop.RunFrames(60);
		World.Click(solid.gameObject);
		PlayerLoop.RunFrames(90);

		// Right button: around the centre, the yaw stops at 45 degrees and the pitch at 30, at the same distance.
		World.Drag(new Vector2(300, 300), new Vector2(330, 300), 10, 1);
		// 30 pixels with the right button turn the yaw partway, short of the 45-degree limit set
		// by minX and maxX.
		Assert.InRange(Yaw(mcam.transform.position), 5f, 44f);
		World.Drag(new Vector2(300, 300), new Vector2(1200, 300), 10, 1);
		Assert.Equal(45f, Yaw(mcam.transform.position), 1);
		World.Drag(new Vector2(300, 100), new Vector2(300, 700), 10, 1);
		// The pitch, measured from the horizontal, stops at the maxY of 30 degrees. The distance
		// stays at the starting 6.
		Assert.Equal(30f, Vector3.Angle(mcam.transform.position, Vector3.ProjectOnPlane(mcam.transform.position, Vector3.up)), 1);
		Assert.Equal(6f, mcam.transform.position.magnitude, 3);

		// Middle button: the centre and the camera move together, against the pointer, and the centre stays in the box.
		Vector3 before = mcam.transform.position;
		World.Drag(new Vector2(600, 300), new Vector2(560, 300), 10, 2);
		Vector3 moved = solid.center.position;
		// A 40-pixel middle-button drag moves the centre by 0.2 to 1 units. The camera moves by
		// exactly the same vector, so the view is shifted rather than turned.
		Assert.True(moved.magnitude > 0.2f && moved.magnitude < 1f, moved.ToString());
		Assert.Equal(moved, mcam.transform.position - before);
		World.Drag(new Vector2(600, 300), new Vector2(100, 300), 10, 2);
		// A 500-pixel drag would carry the centre past the size-2 limits cube, which holds it
		// inside (-1..1 per axis).
		Assert.True(limits.GetComponent<Collider>().bounds.Contains(solid.center.position), solid.center.position.ToString());

		// MCALockCamera holds the camera.
		before = mcam.transform.position;
		// The mere presence of an MCALockCamera stops a right-button orbit from moving the camera.
		new GameObject("Locker").AddComponent<MCALockCamera>();
		World.Drag(new Vector2(300, 300), new Vector2(100, 200), 10, 1);
		Assert.Equal(before, mcam.transform.position);
	}

	// The camera's heading around the world's up axis, 0 straight behind -z.
	static float Yaw(Vector3 position)
	{
		// The angle is unsigned, so left and right give the same value. (0, 0, -6) gives 0, (6, 0,
		// -6) gives 45, and height is ignored.
		return Vector3.Angle(Vector3.back, Vector3.ProjectOnPlane(position, Vector3.up));
	}

	[Fact]
	public void SelectBehavioursRunOnSelectAndAreUndoneOnUnselect()
	{
		World.Reset();
		MCam mcam = Rig().GetComponent<MCam>();
		GameObject panel = new GameObject("Panel"), label = new GameObject("Label");
		panel.SetActive(false);
		Heard heard = new GameObject("Listener").AddComponent<Heard>();
		MCTGDefault solid = World.Selectable("Solid", Vector3.zero, new Vector3(0, 0, -4));
		GameObject inner = Cube("Inner", Vector3.zero, 0.5f);
		inner.transform.SetParent(solid.transform, true);
		MCTSelectActivate activate = solid.gameObject.AddComponent<MCTSelectActivate>();
		activate.toActivate.Add(panel);
		activate.toDeactivate.Add(label);
		solid.gameObject.AddComponent<MCTSelectHideCollider>().colliderToHide = inner.GetComponent<Collider>();
		MCTSelectRelay relay = solid.gameObject.AddComponent<MCTSelectRelay>();
		relay.onSelect.Add(new MCTSelectRelay.ObjectMessage { obj = heard.gameObject, message = "Focused" });
		relay.onUnselect.Add(new MCTSelectRelay.ObjectMessage { obj = heard.gameObject, message = "Unfocused" });
		solid.gameObject.SetActive(true);
		MCTGDefault other = World.Selectable("Other", new Vector3(3, 0, 0), new Vector3(0, 0, -4));
		other.gameObject.SetActive(true);
		PlayerLoop.RunFrames(60);

		// One selection runs all three behaviours: it activates the panel, deactivates the label,
		// disables the inner collider and relays Focused.
		World.Click(solid.gameObject);
		Assert.Same(solid.gameObject, mcam.targetObject);
		Assert.True(panel.activeSelf);
		Assert.False(label.activeSelf);
		Assert.False(inner.GetComponent<Collider>().enabled);
		Assert.Equal(new[] { "Focused" }, heard.messages);

		PlayerLoop.RunFrames(90);
		// Selecting another object undoes each behaviour on the first and relays Unfocused. Each
		// message is heard exactly once.
		World.Click(other.gameObject);
		Assert.Same(other.gameObject, mcam.targetObject);
		Assert.False(panel.activeSelf);
		Assert.True(label.activeSelf);
		Assert.True(inner.GetComponent<Collider>().enabled);
		Assert.Equal(new[] { "Focused", "Unfocused" }, heard.messages);
	}

	[Fact]
	public void AClickSelectThatLooksAtTurnsTheCameraAtAnEvenRate()
	{
		World.Reset();
		MCam mcam = Rig().GetComponent<MCam>();
		GameObject vase = Cube("Vase", new Vector3(5, 0, 0));
		MCAClickSelect select = vase.AddComponent<MCAClickSelect>();
		select.lookAt = true;
		vase.AddComponent<MCTLookAtTimeLin>().time = 1;
		PlayerLoop.RunFrames(60);
		Vector3 toVase = vase.transform.position - mcam.transform.position;
		// The camera at (0, 0, -10) faces +z, and the vase at (5, 0, 0) is atan(5/10), about 26.6
		// degrees, off its forward direction.
		float start = Vector3.Angle(mcam.transform.forward, toVase);

		World.Click(vase);
		PlayerLoop.RunFrames(29);
		// The 29 frames plus the click's own frames are about half of the one-second turn. An even
		// rate should leave roughly half the angle, between 40% and 60% of the start.
		Assert.InRange(Vector3.Angle(mcam.transform.forward, toVase), start * 0.4f, start * 0.6f);
		PlayerLoop.RunFrames(31);
		Assert.True(Vector3.Angle(mcam.transform.forward, toVase) < 0.01f);
		// Looking at the vase turns the camera without moving it.
		Assert.Equal(new Vector3(0, 0, -10), mcam.transform.position);

		// Left with an empty list, a multiple click select takes its children's colliders.
		GameObject shelf = new GameObject("Shelf");
		Cube("Board", new Vector3(5, 2, 0)).transform.SetParent(shelf.transform, true);
		shelf.AddComponent<MCAClickSelectWithMultiple>().targetColliders = new List<Collider>();
		PlayerLoop.RunFrames(1);
		// The click lands on the child's collider, yet the parent with the multiple select becomes
		// the target.
		World.Click(GameObject.Find("Shelf/Board"));
		Assert.Same(shelf, mcam.targetObject);
	}

	[Fact]
	public void ACameraOrTickerThatGoesLeavesTheOthersWorking()
	{
		World.Reset();
		MCam main = new GameObject("Main").AddComponent<MCam>();
		Object.Destroy(new GameObject("Minimap").AddComponent<MCam>().gameObject);
		PlayerLoop.RunFrames(1);
		// The destroyed minimap camera is gone after a frame, so GetInstance gives the remaining
		// camera.
		Assert.Same(main, MCam.GetInstance());
		MCam.LockAll();
		PlayerLoop.RunFrames(1);
		Assert.True(main.isLocked);

		// A ticker that removes another during a pass, an interrupt or a removal of all.
		var heard = new List<string>();
		MCam.Ticker second = t => heard.Add("second");
		MCam.Ticker first = t => { heard.Add("first"); main.RemoveIterator(second, true); };
		main.RegisterIterator(first, 10, 0);
		main.RegisterIterator(second, 10, 1);
		// During the pass, first removes second before second is reached, so second never runs. No
		// exception is expected in the log.
		Assert.DoesNotContain("Exception", World.Log(() => PlayerLoop.RunFrames(1)));
		Assert.Equal(new[] { "first" }, heard);
		main.RegisterIterator(second, 10, 1);
		main.Interrupt();
		main.RegisterIterator(first, 10, 0);
		main.RegisterIterator(second, 10, 1);
		main.RemoveIterators();
		// The expected totals after the interrupt and the removal of all tickers, with nothing
		// logged as a failure along the way.
		Assert.Equal(new[] { "first", "first", "first", "second" }, heard);
	}

	[Fact]
	public void KeySCyclesTheCameraPresetsOfAnObject()
	{
		World.Reset();
		MCam mcam = Rig().GetComponent<MCam>();
		MCTGDefault room = World.Selectable("Room", Vector3.zero, new Vector3(0, 5, -15), null, 0);
		room.maxDist = 20;
		room.gameObject.SetActive(true);
		MCTGDefault solid = World.Selectable("Solid", Vector3.zero, new Vector3(0, 0, -3), room.transform);
		Transform far = new GameObject("Far Anchor").transform;
		far.position = new Vector3(0, 0, -8);
		MCTToggleConfig presets = solid.gameObject.AddComponent<MCTToggleConfig>();
		presets.camConfigs = new List<MCTToggleConfig.CamConfig>
		{
			Preset("near", 1, 4, solid.cameraPosition, solid, room.gameObject),
			Preset("far", 6, 12, far, solid, room.gameObject),
		};
		solid.gameObject.SetActive(true);
		PlayerLoop.RunFrames(60);
		MCTControlDistance distance = solid.GetComponent<MCTControlDistance>();

		// The presets are cycled with S without selecting anything. The first press gives "near",
		// with max 4.
		World.Key(KeyCode.S);
		Assert.Equal(4f, distance.maxDistance);
		World.Key(KeyCode.S);
		// The second press switches to "far": max 12, and the move-to target becomes the far
		// anchor.
		Assert.Equal(12f, distance.maxDistance);
		Assert.Same(far, solid.GetComponent<MCTSelectMoveTo>().targetTransform);
		World.Key(KeyCode.S);
		// The third press wraps back to "near", restoring min 1 and the solid's own anchor.
		Assert.Equal(1f, distance.minDistance);
		Assert.Same(solid.cameraPosition, solid.GetComponent<MCTSelectMoveTo>().targetTransform);

		// One click selects the object itself, and its camera goes to the preset's anchor.
		World.Click(solid.gameObject);
		Assert.Same(solid.gameObject, mcam.targetObject);
		PlayerLoop.RunFrames(90);
		// A single click selects the solid itself, not its parent. The camera goes to the active
		// preset's anchor at (0, 0, -3).
		Assert.Equal(new Vector3(0, 0, -3), mcam.transform.position);
	}

	static MCTToggleConfig.CamConfig Preset(string title, float min, float max, Transform anchor, MCTGDefault target, GameObject parent)
	{
		// Every preset allows a full turn in yaw and 75 degrees either way in pitch. It also names
		// the parent that a second click would select.
		return new MCTToggleConfig.CamConfig { title = title, minDist = min, maxDist = max, minY = -75, maxY = 75, minX = -180, maxX = 180,
			cameraPosition = anchor, center = target.center, targetCollider = target.GetComponent<Collider>(), parentSelectable = parent };
	}

	[Fact]
	public void TheSavedCameraStateIsRestoredAfterTheSceneIsLoadedAgain()
	{
		World.Reset();
		// LoadScene runs the builder registered under the scene's name, so each load builds a
		// fresh rig and solid.
		UnityEngine.SceneManagement.SceneManager.sceneBuilders["Solidos"] = () =>
		{
			Rig();
			World.Selectable("Solid", new Vector3(2, 0, 0), new Vector3(0, 1, -4)).gameObject.SetActive(true);
		};
		UnityEngine.SceneManagement.SceneManager.LoadScene("Solidos");
		PlayerLoop.RunFrames(2);
		MCam mcam = MCam.GetInstance();
		mcam.transform.position = new Vector3(1, 2, -8);
		mcam.transform.LookAt(new Vector3(3, 0, 0));
		Vector3 forward = mcam.transform.forward;
		// The camera is moved and turned by hand so that the saved state differs from the one the
		// scene builds.
		string saved = PersistenceManager.Serialize("Class", "");

		UnityEngine.SceneManagement.SceneManager.LoadScene("Solidos");
		PlayerLoop.RunFrames(2);
		// Reloading builds a new camera, so the instance is fetched again before restoring onto
		// it.
		mcam = MCam.GetInstance();
		PersistenceManager.Restore(saved);
		// Frames run so the restore takes effect. Position and facing must then match what was
		// saved before the reload.
		PlayerLoop.RunFrames(20);
		Assert.Equal(new Vector3(1, 2, -8), mcam.transform.position);
		Assert.True(Vector3.Angle(forward, mcam.transform.forward) < 0.01f, mcam.transform.forward.ToString());

		// With an object selected, the restore selects it again.
		PlayerLoop.RunFrames(60);
		World.Click(GameObject.Find("Solid"));
		saved = PersistenceManager.Serialize("Class", "");
		UnityEngine.SceneManagement.SceneManager.LoadScene("Solidos");
		PlayerLoop.RunFrames(2);
		PersistenceManager.Restore(saved);
		PlayerLoop.RunFrames(20);
		// The saved selection is matched to the newly built object of the same name.
		Assert.Same(GameObject.Find("Solid"), MCam.GetInstance().targetObject);
	}

	[Fact]
	public void MouseMessagesOnCollidersPressButtonsAndHighlight()
	{
		World.Reset();
		Rig();
		Heard heard = new GameObject("Listener").AddComponent<Heard>();
		Message3DButton single = Cube("Single", new Vector3(-3, 0, 0)).AddComponent<Message3DButton>();
		single.messageTarget = heard.gameObject;
		single.messageMethod = "Take";
		single.message = "7";
		// With the Int type the text "7" arrives as the number 7 and is logged as "Take 7".
		single.messageType = Message3DButton.MessageType.Int;
		Message3DButton twice = Cube("Twice", Vector3.zero).AddComponent<Message3DButton>();
		twice.messageTarget = heard.gameObject;
		twice.messageMethod = "Show";
		twice.message = "both";
		twice.doubleTap = true;
		GameObject glow = Cube("Glow", new Vector3(3, 0, 0));
		glow.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		ColorFade fade = glow.AddComponent<ColorFade>();
		fade.fromColor = Color.yellow;
		fade.toColor = Color.white;
		fade.timeout = 0.5f;
		MouseHighlight highlight = glow.AddComponent<MouseHighlight>();
		PlayerLoop.RunFrames(2);

		World.Click(single.gameObject);
		World.Click(twice.gameObject);
		// A double-tap button sends nothing on its first click.
		Assert.Equal(new[] { "Take 7" }, heard.messages);
		World.Click(twice.gameObject);
		Assert.Equal(new[] { "Take 7", "Show both" }, heard.messages);
		PlayerLoop.RunFrames(30);
		World.Click(twice.gameObject);
		// After 30 frames the next click starts a new pair, so no third message is sent.
		Assert.Equal(2, heard.messages.Count);

		// The highlight shows while the pointer is over the object and fades out after it leaves.
		Renderer glowing = glow.GetComponent<Renderer>();
		PlayerLoop.SetMousePosition(World.ScreenCenter(glow).x, World.ScreenCenter(glow).y);
		PlayerLoop.RunFrames(40);
		// Hovering for 40 frames turns the colour toward fromColor. The 0.5-second timeout is
		// about 30 frames here.
		Assert.True(Near(Color.yellow, glowing.material.color), glowing.material.color.ToString());
		PlayerLoop.SetMousePosition(100, 100);
		PlayerLoop.RunFrames(40);
		// Once the pointer leaves, the colour fades back to toColor within the 40 frames.
		Assert.Equal(Color.white, glowing.material.color);
		highlight.DisableFor(1);
		PlayerLoop.SetMousePosition(World.ScreenCenter(glow).x, World.ScreenCenter(glow).y);
		PlayerLoop.RunFrames(30);
		// DisableFor(1) keeps the highlight off through the first 30 frames of hovering.
		Assert.Equal(Color.white, glowing.material.color);
		PlayerLoop.RunFrames(40);
		// 70 frames, past the one-second pause, bring the highlight back.
		Assert.True(Near(Color.yellow, glowing.material.color), glowing.material.color.ToString());
	}

	static bool Near(Color a, Color b)
	{
		// Alpha is left out, and the three channel differences summed must stay under 0.1.
		return Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b) < 0.1f;
	}

	[Fact]
	public void AMessageButtonSendsOnceUntilThePointerIsReleasedOnIt()
	{
		World.Reset();
		Rig();
		Heard heard = new GameObject("Listener").AddComponent<Heard>();
		MessageButton button = Cube("Button", Vector3.zero).AddComponent<MessageButton>();
		button.messageTarget = heard.gameObject;
		button.messageMethod = "Show";
		button.message = "on";
		PlayerLoop.RunFrames(2);

		button.OnClick();
		button.OnClick();
		// A second OnClick before release sends nothing.
		Assert.Equal(new[] { "Show on" }, heard.messages);
		World.Click(button.gameObject);
		button.OnClick();
		// The click itself sends nothing. Releasing the pointer on the button re-arms it, so the
		// next OnClick sends again.
		Assert.Equal(new[] { "Show on", "Show on" }, heard.messages);
	}

	[Fact]
	public void TheCursorOverManagerTellsEveryObjectUnderThePointer()
	{
		World.Reset();
		Rig();
		Heard front = Cube("Front", new Vector3(0, 0, -2)).AddComponent<Heard>();
		Heard back = Cube("Back", Vector3.zero).AddComponent<Heard>();
		Heard aside = Cube("Aside", new Vector3(3, 0, 0)).AddComponent<Heard>();
		OnCursorOverManager.GetInstance("laser");
		// (640, 360) is the screen centre, where the ray passes through Front and then Back.
		PlayerLoop.SetMousePosition(640, 360);
		PlayerLoop.RunFrames(3);
		Assert.Equal(new[] { "OnCursorOver" }, Distinct(front.messages));
		Assert.Equal(new[] { "OnCursorOver" }, Distinct(back.messages));
		// Both cubes on the ray hear OnCursorOver, so the first hit does not hide the one behind
		// it. The cube beside them hears nothing.
		Assert.Empty(aside.messages);
	}

	[Fact]
	public void TerminalsPassClicksOnToTheirTargets()
	{
		World.Reset();
		Rig();
		Heard heard = new GameObject("Listener").AddComponent<Heard>();
		MessageTerminal terminal = new GameObject("Terminal").AddComponent<MessageTerminal>();
		terminal.targets = new List<GameObject> { heard.gameObject };
		GameObject lamp = Cube("Lamp", new Vector3(-2, 0, 0));
		// The lamp is inactive while the sender is added, so its fields are all set before it
		// starts.
		lamp.SetActive(false);
		SendMessageToTerminal sender = lamp.AddComponent<SendMessageToTerminal>();
		sender.targetTerminal = terminal;
		sender.hitbox = lamp.GetComponent<Collider>();
		sender.method = "Show";
		sender.message = "lamp on";
		lamp.SetActive(true);
		GameObject shelf = World.Inactive<SendNameToTerminal>("Shelf").gameObject;
		GameObject book = Cube("Book", new Vector3(2, 0, 0));
		book.transform.SetParent(shelf.transform, true);
		SendNameToTerminal namer = shelf.GetComponent<SendNameToTerminal>();
		namer.targetTerminal = terminal;
		namer.hitboxes = new List<Collider> { book.GetComponent<Collider>() };
		namer.method = "Show";
		shelf.SetActive(true);
		PlayerLoop.RunFrames(2);

		World.Click(lamp);
		World.Click(book);
		World.Click(new Vector2(640, 100));
		// The name sender passes its own object's name, Shelf, not the name of the child collider
		// that was clicked. A click on empty space sends nothing.
		Assert.Equal(new[] { "Show lamp on", "Show Shelf" }, heard.messages);
	}

	[Fact]
	public void DraggingBringsAnObjectInFrontOfTheCameraUntilReleased()
	{
		World.Reset();
		Rig();
		GameObject card = Cube("Card", new Vector3(0, 0, 5));
		card.AddComponent<DragInFrontOfCamera>();
		PlayerLoop.RunFrames(2);
		Vector2 at = World.ScreenCenter(card);

		World.Hold(at, at + new Vector2(50, 0), 5);
		Ray ray = Camera.main.ScreenPointToRay(new Vector2(at.x + 50, at.y));
		// While held, the card sits 2 units along the ray under the pointer.
		Assert.True((card.transform.position - ray.GetPoint(2)).magnitude < 1e-3f, card.transform.position.ToString());
		// Brought from depth 15 to depth 2, its scale becomes 2/15, so it keeps its size on
		// screen.
		Assert.Equal(2f / 15f, card.transform.localScale.x, 4);
		Assert.True(MCam.GetInstance().isLocked);
		World.Release();
		// Release puts back the position and scale the card had before.
		Assert.Equal(new Vector3(0, 0, 5), card.transform.position);
		Assert.Equal(Vector3.one, card.transform.localScale);
	}

	[Fact]
	public void KeepWithinBoundsHoldsAnObjectInItsBoxAndNearItsCentre()
	{
		World.Reset();
		GameObject box = Cube("Box", Vector3.zero, 4);
		KeepWithinBounds kept = new GameObject("Kept").AddComponent<KeepWithinBounds>();
		kept.bounds.Add(box.GetComponent<Collider>());
		PlayerLoop.RunFrames(1);

		kept.transform.position = new Vector3(1, 1, 0);
		PlayerLoop.RunFrames(1);
		Assert.Equal(new Vector3(1, 1, 0), kept.transform.position);
		kept.transform.position = new Vector3(5, 1, -7);
		PlayerLoop.RunFrames(1);
		// The size-4 box spans -2..2, so (5, 1, -7) is clamped per axis to (2, 1, -2). A point
		// inside is left alone.
		Assert.Equal(new Vector3(2, 1, -2), kept.transform.position);

		kept.centre = new GameObject("Centre").transform;
		kept.centre.position = new Vector3(1, 1, 0);
		kept.maxDist = 0.5f;
		PlayerLoop.RunFrames(1);
		// From (2, 1, -2) the object is sqrt(5), about 2.24, from the centre. It is pulled back to
		// within the 0.5 limit.
		Assert.True((kept.transform.position - kept.centre.position).magnitude <= 0.5001f, kept.transform.position.ToString());
	}

	[Fact]
	public void AFollowerFollowsItsTargetOnTheChosenAxes()
	{
		World.Reset();
		Transform target = new GameObject("Target").transform;
		Follower follower = World.Inactive<Follower>("Follower");
		follower.target = target;
		follower.instant = true;
		follower.linkActivation = true;
		follower.gameObject.SetActive(true);
		PlayerLoop.RunFrames(1);

		// It goes off and on with its target.
		target.gameObject.SetActive(false);
		PlayerLoop.RunFrames(1);
		Assert.False(follower.gameObject.activeSelf);
		target.gameObject.SetActive(true);
		PlayerLoop.RunFrames(1);
		Assert.True(follower.gameObject.activeSelf);

		target.position = new Vector3(1, 2, 3);
		PlayerLoop.RunFrames(1);
		Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);

		follower.restrictToAxis = Follower.restrictAxis.x;
		target.position = new Vector3(4, 5, 6);
		PlayerLoop.RunFrames(1);
		// Restricted to x, only x follows the target to 4. y and z keep 2 and 3.
		Assert.Equal(new Vector3(4, 2, 3), follower.transform.position);

		follower.restrictToAxis = Follower.restrictAxis.none;
		follower.Lock(0.5f);
		PlayerLoop.RunFrames(10);
		// A half-second lock holds the follower through these 10 frames.
		Assert.Equal(new Vector3(4, 2, 3), follower.transform.position);
		follower.instant = false;
		PlayerLoop.RunFrames(30);
		Vector3 p = follower.transform.position;
		// Without instant, once the lock has run out it moves only partway toward y = 5 in 30
		// frames.
		Assert.True(p.y > 2f && p.y < 5f, p.ToString());
	}

	[Fact]
	public void InALessonSelectingAnObjectGoesToItsStepMarksItsViewAndHighlightsIt()
	{
		World.Reset();
		MCam mcam = World.Lesson(() =>
		{
			MCTGDefault front = World.Selectable("Front", new Vector3(-2, 0, 0), new Vector3(0, 0, -4));
			MCTGDefault side = World.Selectable("Side", new Vector3(0, 0, 0), new Vector3(0, 0, -4));
			MCTGDefault step = World.Selectable("Step", new Vector3(2, 0, 0), new Vector3(0, 0, -4));
			SSViewMode views = World.Inactive<SSViewMode>("Views");
			views.menuID = "Views";
			views.views.Add(new ViewMode { ToSelect = front.gameObject, otherActives = new List<GameObject>() });
			views.views.Add(new ViewMode { ToSelect = side.gameObject, otherActives = new List<GameObject>() });
			side.gameObject.AddComponent<MCTViewModeCallback>().targetViewMode = views;
			GameObject glow = Cube("Highlight", side.transform.position, 1.1f);
			glow.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			glow.transform.SetParent(side.transform, true);
			glow.SetActive(false);
			side.gameObject.AddComponent<MOHighlight>().interactable = false;
			side.gameObject.AddComponent<MCTHighlightOnSelect>().targetColour = Color.green;
			step.gameObject.AddComponent<MCTSelectGoToScene>().StepID = "diagonais";
			StepSetupManager setups = new GameObject("StepSetupManager").AddComponent<StepSetupManager>();
			setups.initialStepID = "defPoligonos";
			setups.sceneSetup.Add(new StepSetupObjs("defPoligonos", views.gameObject));
			front.gameObject.SetActive(true);
			side.gameObject.SetActive(true);
			step.gameObject.SetActive(true);
			views.gameObject.SetActive(true);
		}, rig: true);
		PlayerLoop.RunFrames(30);
		// The initial step's setup lists the views object. Its first view selects Front, which is
		// expected to be the target once the lesson starts.
		Assert.Equal("defPoligonos", TrackManager.GetSelectedStep().Id);
		Assert.Same(GameObject.Find("Front"), mcam.targetObject);

		World.Click(GameObject.Find("Side"));
		Assert.Same(GameObject.Find("Side"), mcam.targetObject);
		// Side is the second view, so the context menu marks entry vm1 and not vm0.
		Assert.True(GameObject.Find("ContextMenu_Views/Viewport/Content/vm1/SelectedFeedback") != null);
		Assert.True(GameObject.Find("ContextMenu_Views/Viewport/Content/vm0/SelectedFeedback") == null);
		Renderer glow = GameObject.Find("Side/Highlight").GetComponent<Renderer>();
		// The highlight child, inactive when built, is now found and shows the target colour.
		Assert.Equal(Color.green, glow.material.color);

		PlayerLoop.RunFrames(60);
		World.Click(GameObject.Find("Step"));
		Assert.Equal("diagonais", TrackManager.GetSelectedStep().Id);
		// After moving to the "diagonais" step the highlight is no longer found by name.
		Assert.True(GameObject.Find("Side/Highlight") == null);
	}

	[Fact]
	public void TheWheelAndTheZoomSliderSetTheDistanceWithinItsLimits()
	{
		World.Reset();
		MCam mcam = World.Lesson(() => World.Selectable("Solid", Vector3.zero, new Vector3(0, 0, -6)).gameObject.SetActive(true), rig: true);
		GameObject solid = GameObject.Find("Solid");
		Slider slider = InterfaceInitializer.instance.GetZoomBar().GetComponent<Slider>();
		Assert.True(slider.gameObject.activeInHierarchy);
		PlayerLoop.RunFrames(30);
		World.Click(solid);
		PlayerLoop.RunFrames(90);
		// The distance 6 reads as 0.5 on the slider. By the values below the slider maps v to
		// distance 10 - 8v.
		Assert.Equal(0.5f, slider.value, 3);

		// Over the scene, clear of the side panel.
		Vector2 free = new Vector2(900, 300);
		Scroll(free, 10);
		// A wheel step of 10 moves the slider by 0.1, to 0.6, giving 10 - 8 × 0.6 = 5.2.
		Assert.Equal(5.2f, mcam.transform.position.magnitude, 3);
		Assert.Equal(0.6f, slider.value, 3);
		for (int i = 0; i < 6; i++)
			Scroll(free, 10);
		// Six more steps would pass 1, so the slider stops at 1 and the distance at 10 - 8 = 2.
		Assert.Equal(2f, mcam.transform.position.magnitude, 3);

		// Dragged down to a quarter of its length.
		Vector3[] track = new Vector3[4];
		// GetWorldCorners gives bottom-left, top-left, top-right, bottom-right. Corners 0 and 1
		// are the bottom and top of the track.
		slider.handleRect.parent.GetComponent<RectTransform>().GetWorldCorners(track);
		Vector2 handle = World.ScreenCenter(slider.handleRect.gameObject);
		World.Drag(handle, new Vector2(handle.x, Mathf.Lerp(track[0].y, track[1].y, 0.25f)));
		Assert.Equal(0.25f, slider.value, 3);
		// At a quarter of the track, 10 - 8 × 0.25 = 8. The camera still faces +z.
		Assert.Equal(8f, mcam.transform.position.magnitude, 3);
		Assert.True(Vector3.Angle(mcam.transform.forward, Vector3.forward) < 0.1f, mcam.transform.forward.ToString());
	}

	[Fact]
	public void TheNavigationKnobOrbitsAndPansFromItsButtons()
	{
		World.Reset();
		PlayerPrefs.SetInt("ShowController", 1);
		MCam mcam = World.Lesson(() =>
		{
			MCTGDefault solid = World.Selectable("Solid", Vector3.zero, new Vector3(0, 0, -6));
			solid.center.rotation = Quaternion.Euler(0, 180, 0);
			solid.centerMove.cameraLimits = Cube("Limits", Vector3.zero, 4).GetComponent<Collider>();
			solid.centerMove.IgnoreRaycasts = true;
			solid.gameObject.SetActive(true);
		}, rig: true);
		GameObject knob = GameObject.Find("NavigationMenu/KnobBase/Knob");
		Assert.NotNull(knob);
		PlayerLoop.RunFrames(30);
		World.Click(GameObject.Find("Solid"));
		PlayerLoop.RunFrames(90);

		Vector2 at = World.ScreenCenter(knob);
		World.Hold(at, at + new Vector2(45, 0), 30);
		World.Release();
		// Holding the knob 45 pixels right for 30 frames orbits by 10 to 20 degrees of yaw and
		// keeps the distance at 6.
		Assert.InRange(Yaw(mcam.transform.position), 10f, 20f);
		Assert.Equal(6f, mcam.transform.position.magnitude, 3);

		// The drag button switches the knob from orbiting to panning.
		World.Click(GameObject.Find("NavigationMenu/Buttons/DragBtn"));
		Vector3 before = mcam.transform.position;
		World.Hold(at, at + new Vector2(0, 200), 20);
		World.Release();
		Transform centre = GameObject.Find("Solid/Center").transform;
		Assert.InRange(centre.position.y, 0.9f, 1.1f);
		// The centre rises about one unit, still inside the size-4 limits, and the camera moves by
		// the same vector.
		Assert.Equal(centre.position, mcam.transform.position - before);
	}

	[Fact]
	public void TheLaserPointerFollowsThePointerAndHoldsTheCamera()
	{
		World.Reset();
		PlayerPrefs.SetInt("ShowLaserPointer", 1);
		MCam mcam = World.Lesson(rig: true);
		Transform laser = GameObject.Find("LaserMenu").transform.Find("Laser");
		Assert.False(laser.gameObject.activeSelf);

		World.Click(GameObject.Find("LaserMenu/LaserBtn"));
		Assert.True(laser.gameObject.activeSelf);
		World.Hold(new Vector2(300, 200), new Vector2(300, 200), 3);
		// The laser is placed at the pointer's screen coordinates, and the camera is locked while
		// the button is held.
		Assert.Equal(new Vector3(300, 200, 0), laser.position);
		Assert.True(mcam.isLocked);
		PlayerLoop.SetMouseButton(0, false);
		PlayerLoop.RunFrames(3);
		// Releasing the button unlocks the camera within a few frames.
		Assert.False(mcam.isLocked);

		World.Click(GameObject.Find("LaserMenu/LaserBtn"));
		Assert.False(laser.gameObject.activeSelf);
		PlayerLoop.SetMouseButton(0, true);
		PlayerLoop.RunFrames(3);
		// With the laser off, pressing no longer locks the camera.
		Assert.False(mcam.isLocked);
	}

	// ---- scene pieces ----

	// Stands for the scripts that receive the messages these parts send (drag, relay, button, cursor-over, terminal).
	class Heard : MonoBehaviour
	{
		/// <summary>
		/// Each message name is appended in arrival order. Unity's SendMessage reaches these
		/// private methods by name.
		/// </summary>
		public List<string> messages = new List<string>();
		void WasClicked(Vector2 at) { messages.Add("WasClicked"); }
		void WasDragged(Vector2 delta) { messages.Add("WasDragged"); }
		void DragEnd(Vector2 at) { messages.Add("DragEnd"); }
		void SingleClick(Vector2 at) { messages.Add("SingleClick"); }
		void ForceUpdate() { messages.Add("ForceUpdate"); }
		void Focused() { messages.Add("Focused"); }
		void Unfocused() { messages.Add("Unfocused"); }
		void Take(int n) { messages.Add("Take " + n); }
		void Show(string text) { messages.Add("Show " + text); }
		void OnCursorOver() { messages.Add("OnCursorOver"); }
	}

	static string[] Distinct(List<string> messages)
	{
		// Repeats are dropped while the order of first arrival is kept, so a message sent every
		// frame counts once.
		return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct(messages));
	}

	// The lesson scenes' Main Camera: MCSGDefault adds MCam and the mouse controls and makes it ScreenInput's camera.
	static MCSGDefault Rig(bool zoom = false)
	{
		// Built inactive so zoomScale is set before MCSGDefault starts. The camera sits 10 units
		// in front of the origin, facing +z.
		GameObject go = new GameObject("Main Camera");
		go.SetActive(false);
		go.AddComponent<Camera>();
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		MCSGDefault rig = go.AddComponent<MCSGDefault>();
		if (!zoom)
			rig.zoomScale = -1;
		go.SetActive(true);
		return rig;
	}

	static GameObject Cube(string name, Vector3 position, float size = 1f)
	{
		// A BoxCollider of unit size scaled by size spans ±size/2 around the position. The limit
		// tests rely on this.
		GameObject go = new GameObject(name, typeof(BoxCollider));
		go.transform.position = position;
		go.transform.localScale = Vector3.one * size;
		return go;
	}

	static Text Label(string name)
	{
		return new GameObject(name, typeof(RectTransform)).AddComponent<Text>();
	}

	static string[] Lines(Text text)
	{
		// Trimming the last newline avoids an empty entry. Sorting makes the check independent of
		// write order, e.g. "ShortClick\nDoubleClick\nShortClick\n" becomes DoubleClick,
		// ShortClick, ShortClick.
		string[] lines = text.text.TrimEnd('\n').Split('\n');
		System.Array.Sort(lines);
		return lines;
	}

	// Holds a mouse button at a point for some frames.
	static void Press(Vector2 at, int button, int frames)
	{
		World.Hold(at, at, frames, button);
		World.Release(button);
	}

	static void Scroll(Vector2 at, float delta = 1f)
	{
		// The pointer is moved and a frame runs before the wheel delta arrives, so the scroll is
		// taken at the new position.
		PlayerLoop.SetMousePosition(at.x, at.y);
		PlayerLoop.RunFrames(1);
		PlayerLoop.SetScroll(delta);
		PlayerLoop.RunFrames(1);
	}
}
