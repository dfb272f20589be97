/*
 * Builds small scenes from components, runs them through a simulated player loop, and checks the
 * state each effect leaves behind. Every test begins with World.Reset and then builds its objects
 * through shared helpers: Timeline, Drawn, Point, Mark and Stopwatch. Most tests then run one
 * frame so each component's Start runs before the test drives anything. Frames default to 1/60 s,
 * so expected values are worked out in sixtieths of a second. Results are compared through the
 * Near overloads, which allow a small tolerance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Animation timelines (AnimatorControl over a legacy Animation), the frame-mark effects it drives, motion helpers,
// texture/colour effects, lights and particles, and the camera image effects.
public class EffectsTests
{
	// ---- scene pieces ----

	// An object with an Animation holding the given parts (name, seconds) in order, and the AnimatorControl over them.
	static AnimatorControl Timeline(string name, float frameRate, params (string part, float length)[] parts)
	{
		// The parts are added in the order given, and the tests expect the timeline to step
		// through them in that order (A, then B, then C). Each clip gets only a length and a frame
		// rate, so the total frame count is the sum of the lengths times the frame rate: 1 + 2 + 1
		// s at 60 gives 240.
		GameObject go = new GameObject(name, typeof(Animation));
		// The part name is the clip's key in the Animation, so parts must have distinct names.
		// Later lookups such as anim["Close"] and GetClip("B") go through these keys.
		foreach (var p in parts) go.GetComponent<Animation>().AddClip(new AnimationClip { length = p.length, frameRate = frameRate }, p.part);
		return go.AddComponent<AnimatorControl>();
	}

	static Material Mat(Color c)
	{
		// Each call makes a new material instance. Tests that use Assert.Same on a material rely
		// on this identity, and no two drawn objects share one.
		Material m = new Material(Shader.Find("Standard"));
		m.color = c;
		return m;
	}

	// A drawn object (MeshFilter + MeshRenderer with its own material), under parent if given.
	static GameObject Drawn(string name, Color c, Transform parent = null)
	{
		// The object has an empty MeshFilter unless a test assigns a mesh. Tests read
		// renderer.material, which gives each object its own copy to inspect.
		GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
		// The material is assigned as sharedMaterial. Later checks can then tell whether a
		// component replaced or copied it.
		go.GetComponent<MeshRenderer>().sharedMaterial = Mat(c);
		// worldPositionStays is false, so the child keeps its zero local position and sits exactly
		// at its parent.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static Transform Point(Vector3 at)
	{
		// A bare transform used as a path end, a follow target or a measuring point. Tests move it
		// later to check whether a component reads it live or copied it.
		Transform t = new GameObject("Point").transform;
		t.position = at;
		return t;
	}

	/// <summary>
	/// The window is in the timeline's frame units (20..60 at 50 fps is 0.4..1.2 s). The same typed
	/// instance is returned so a mark can be built inline inside a list initializer.
	/// </summary>
	static T Mark<T>(T m, float start, float end) where T : TweenMark
	{
		m.startTime = start;
		m.endTime = end;
		return m;
	}

	// A stopwatch (its text, play/pause button and icons) that AutoControleCronometro runs from the animator.
	static UICronometro Stopwatch(Animator animator)
	{
		GameObject watch = new GameObject("Stopwatch");
		// The object stays inactive while the text, button, icons and animator are wired in. Awake
		// and OnEnable do not run on an inactive object, so the components see every reference in
		// place once it is activated.
		watch.SetActive(false);
		UICronometro clock = watch.AddComponent<UICronometro>();
		clock.myText = new GameObject("Time", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		clock.myPlayPauseBtn = new GameObject("PlayPause", typeof(RectTransform), typeof(Image), typeof(Button)).GetComponent<Button>();
		clock.playIcon = new GameObject("PlayIcon");
		clock.pauseIcon = new GameObject("PauseIcon");
		AutoControleCronometro auto = watch.AddComponent<AutoControleCronometro>();
		auto.cronometro = clock;
		auto.animators.Add(animator);
		// Activated last, after auto.animators holds the animator. The returned clock gives tests
		// its text and button to read and click.
		watch.SetActive(true);
		return clock;
	}

	static void Near(float expected, float actual, float tolerance = 0.02f)
	{
		// The absolute difference is compared with the tolerance, so a tolerance of 0 demands an
		// exact match. Both values go into the failure message.
		Assert.True(Mathf.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f)
	{
		// The tolerance is a distance, the length of the difference vector, not a per-axis limit.
		Assert.True((expected - actual).magnitude <= tolerance, "expected " + expected + ", got " + actual);
	}

	static void Near(Color expected, Color actual, float tolerance = 0.02f)
	{
		// Alpha is checked along with r, g and b, each within the same tolerance.
		Assert.True(Mathf.Abs(expected.r - actual.r) <= tolerance && Mathf.Abs(expected.g - actual.g) <= tolerance
			&& Mathf.Abs(expected.b - actual.b) <= tolerance && Mathf.Abs(expected.a - actual.a) <= tolerance, "expected " + expected + ", got " + actual);
	}

	// ---- 1. lesson animation timeline ----

	[Fact]
	public void TimelinePlaysTheWholeAnimationFromAPartWithTheDependentFollowing()
	{
		// Starts from a reset world, so objects from earlier tests do not take part.
		World.Reset();
		AnimatorControl lesson = Timeline("Lesson", 60, ("A", 1f), ("B", 2f), ("C", 1f));
		// The follower's one 8 s part is twice the lesson's 4 s total, so it is expected to run at
		// twice the lesson's timeline time.
		AnimatorControl follower = Timeline("Follower", 60, ("Only", 8f));
		lesson.dependent = follower;
		// One frame first, so the components' Start runs before the whole-animation play is
		// requested.
		PlayerLoop.RunFrames(1);

		lesson.PlayWholeAnimationFromPart("A");
		// 90 frames are 1.5 s. Part A lasts 1 s, so playback is 0.5 s into B, and
		// GetCurrentAnimationTime reports timeline time across the parts: 1.5.
		PlayerLoop.RunFrames(90);
		Assert.Equal("B", lesson.GetAnimationPlaying());
		Near(1.5f, lesson.GetCurrentAnimationTime(), 0.03f);
		Near(3f, follower.GetCurrentAnimationTime(), 0.1f); // 1.5 of 4 s is 3 of 8 s
		// 120 more frames bring the total to 3.5 s. B ends at 3 s, so C is 0.5 s in.
		PlayerLoop.RunFrames(120);
		Assert.Equal("C", lesson.GetAnimationPlaying());
		Assert.True(lesson.IsPlaying());
		// 40 more frames reach about 4.17 s, past C's end at 4 s.
		PlayerLoop.RunFrames(40);
		// DoneAnimatingPart at the end of C: the whole animation is over, not started again at A.
		Assert.Equal("C", lesson.GetAnimationPlaying());
		Assert.False(lesson.IsPlaying());
		Assert.False(follower.IsPlaying());
		// The time is held at exactly the 4 s total (tolerance 0.001), not clamped to a frame
		// boundary or wrapped to 0.
		Near(4f, lesson.GetCurrentAnimationTime(), 0.001f);
	}

	[Fact]
	public void TimelinePausesStopsStepsAndEndsEachPart()
	{
		World.Reset();
		AnimatorControl lesson = Timeline("Lesson", 60, ("A", 1f), ("B", 2f), ("C", 1f));
		// The Animation is read directly to check its clip events and whether it is playing.
		Animation anim = lesson.GetComponent<Animation>();
		Assert.False(lesson.IsPlaying());

		lesson.Play();
		// 30 frames from Play are 0.5 s into A.
		PlayerLoop.RunFrames(30);
		Assert.Equal("A", lesson.GetAnimationPlaying());
		Near(0.5f, lesson.GetCurrentAnimationTime());
		lesson.Pause();
		// Paused for 30 frames, the time stays at 0.5. The 15 frames after Play then add 0.25 s,
		// giving 0.75.
		PlayerLoop.RunFrames(30);
		Assert.False(lesson.IsPlaying());
		Near(0.5f, lesson.GetCurrentAnimationTime());
		lesson.Play();
		PlayerLoop.RunFrames(15);
		Near(0.75f, lesson.GetCurrentAnimationTime());

		// Forward and rewind step through the parts and wrap round at either end.
		lesson.ForwardAnimation();
		Assert.Equal("B", lesson.GetAnimationPlaying());
		// Starting from B, two rewinds go to A and then wrap back to C, the last part. The forward
		// step after that wraps from C to A.
		lesson.RewindAnimation();
		lesson.RewindAnimation();
		Assert.Equal("C", lesson.GetAnimationPlaying());
		lesson.ForwardAnimation();
		Assert.Equal("A", lesson.GetAnimationPlaying());

		// A part played alone ends with DoneAnimatingPart: paused, counted in full, the next part not started.
		lesson.PlayAnimationPart("B");
		// 60 frames are 1 s into B's 2 s.
		PlayerLoop.RunFrames(60);
		lesson.PlayAnimationPart("B"); // played again: still one end event
		// The second PlayAnimationPart restarts B, and 130 frames (about 2.17 s) run past its end.
		// The part ends paused at timeline time 3 (A's 1 s plus B's 2 s), without moving on to C.
		PlayerLoop.RunFrames(130);
		Assert.Equal("B", lesson.GetAnimationPlaying());
		Assert.False(lesson.IsPlaying());
		Near(3f, lesson.GetCurrentAnimationTime(), 0.001f);
		// Playing the part twice still leaves exactly one event on the clip, so repeated plays do
		// not add end events.
		Assert.Single(anim.GetClip("B").events);
		// 4 s of parts at 60 frames a second.
		Assert.Equal(240, lesson.GetTotalAnimationFrames());

		// Stop right after Play leaves the Animation not playing. Reload followed by
		// StartNextAnimationPart begins again at the first part, A.
		lesson.Play();
		lesson.Stop();
		Assert.False(anim.isPlaying);
		lesson.Reload();
		lesson.StartNextAnimationPart();
		Assert.Equal("A", lesson.GetAnimationPlaying());
	}

	// OpenCloseVolume seeks the timeline by a normalized time that a drag on the object changes; "UnityAux" clips blend
	// with their part and are not parts of the timeline.
	[Fact]
	public void VolumeSeeksTheTimelineByNormalizedTimeAndDrag()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// "CloseUnityAux" is left out of the timeline. The total is 1 + 2 + 1 = 4 s, as asserted
		// below, and the aux clip is played alongside its part instead.
		AnimatorControl volume = Timeline("Volume", 60, ("Open", 1f), ("Close", 2f), ("CloseUnityAux", 2f), ("Rest", 1f));
		volume.gameObject.AddComponent<BoxCollider>();
		volume.gameObject.AddComponent<DragByCollider>();
		OpenCloseVolume seek = volume.gameObject.AddComponent<OpenCloseVolume>();
		// A start percentage of 0.6 is 2.4 s of the 4 s timeline: 1 s of Open, then 1.4 s into
		// Close.
		seek.startPercentage = 0.6f;
		Animation anim = volume.GetComponent<Animation>();

		// After 30 frames the time is still exactly 2.4, so a seek holds its position rather than
		// playing on.
		PlayerLoop.RunFrames(30);
		Assert.Equal(4f, volume.GetTotalAnimationTime());
		Assert.Equal("Close", volume.GetAnimationPlaying());
		Near(1.4f, anim["Close"].time, 0.001f); // 0.6 of 4 s
		Near(1.4f, anim["CloseUnityAux"].time, 0.001f);
		Assert.True(anim.IsPlaying("CloseUnityAux"));
		Near(2.4f, volume.GetCurrentAnimationTime(), 0.001f);

		// 100 px to the right: +0.5, clamped below 1.
		World.Drag(new Vector2(640, 360), new Vector2(740, 360));
		// The drag gives 0.6 + 0.5 = 1.1, clamped just below 1. The expected 0.996 s into Rest
		// (which covers 3..4 s) is timeline time 3.996 of 4, a normalized 0.999.
		PlayerLoop.RunFrames(1);
		Assert.Equal("Rest", volume.GetAnimationPlaying());
		Near(0.996f, anim["Rest"].time, 0.001f);
		// A negative percentage is clamped at the low end as well.
		seek.SetPercentage(-1f);
		PlayerLoop.RunFrames(1);
		Assert.Equal("Open", volume.GetAnimationPlaying());
		// 0.004 s into Open is a normalized 0.001, the mirror of the clamp at the top.
		Near(0.004f, anim["Open"].time, 0.001f);
	}

	// ---- 2. frame-mark effects driven by the timeline ----

	[Fact]
	public void FrameMarkEffectsFollowTheTimelineInsideTheirWindowAndIdleAfter()
	{
		World.Reset();
		// 2 s at 50 frames a second: frames 20..60 are 0.4..1.2 s; at 0.8 s the deviation is 0.5.
		AnimatorControl lesson = Timeline("Lesson", 50, ("Main", 2f));
		Transform root = lesson.transform;

		GameObject moved = new GameObject("Moved");
		moved.transform.SetParent(root, false);
		// At deviation 0.5 the expected values are halfway between these two transforms: x 5, yaw
		// 45, scale 2 (from 1 to 3).
		Transform from = Point(Vector3.zero), to = Point(new Vector3(10, 0, 0));
		to.eulerAngles = new Vector3(0, 90, 0);
		to.localScale = new Vector3(3, 3, 3);
		TransformControl tc = moved.AddComponent<TransformControl>();
		tc.marks.Add(Mark(new TransformMark { startTransform = from, endTransform = to }, 20, 60));

		GameObject faded = Drawn("Faded", Color.white, root);
		// Alpha goes from 1 to 0, so it is 0.5 at the window's middle and 0 once past it.
		faded.AddComponent<VisibilityControl>().marks = new List<VisibilityMark> { Mark(new VisibilityMark { startAlpha = 1, endAlpha = 0 }, 20, 60) };
		GameObject coloured = Drawn("Coloured", Color.white, root);
		// The emission colour starts black, so the halfway (0.5, 0, 0.5) read later comes from the
		// mark. "_Missing" is in the list, but the material is still expected not to have that
		// property afterwards.
		coloured.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
		coloured.AddComponent<ColorControl>().marks = new List<ColorMark> { Mark(new ColorMark { startColor = Color.red, endColor = Color.blue, properties = new List<string> { "_EmissionColor", "_Missing" } }, 20, 60) };

		GameObject tinted = Drawn("Tinted", Color.white, root);
		// This variant blends between two materials' colours. Black to green gives (0, 0.5, 0) at
		// the middle.
		tinted.AddComponent<ColorControlM>().marks = new List<ColorMarkM> { Mark(new ColorMarkM { startColor = Mat(Color.black), endColor = Mat(Color.green) }, 20, 60) };

		GameObject child = new GameObject("Child");
		GameObject holder = new GameObject("Holder");
		holder.transform.SetParent(root, false);
		ActiveObjectsControl active = holder.AddComponent<ActiveObjectsControl>();
		// The child is not under the holder: only objects in childrenToControl are switched.
		// goActive false turns it off inside the window.
		active.childrenToControl = new[] { child };
		active.marks = new List<ActiveControlMark> { Mark(new ActiveControlMark { goActive = false }, 20, 60) };
		// The centre mark moves the holder itself. Halfway from (4, 0, 0) to (0, 2, 0) is (2, 1,
		// 0).
		holder.AddComponent<CenterAnimationControl>().marks = new List<AnimateCenterMark> { Mark(new AnimateCenterMark { startPos = new Vector3(4, 0, 0), endPos = new Vector3(0, 2, 0) }, 20, 60) };

		Material swapped = Mat(Color.yellow);
		GameObject swapper = Drawn("Swapper", Color.white, root);
		// Both marks act on the same renderer. Inside the window it is expected to carry the
		// swapped material and to be disabled.
		swapper.AddComponent<ChangeMaterialDuringAnimation>().marks = new List<AnimationMaterialMark> { Mark(new AnimationMaterialMark { material = swapped }, 20, 60) };
		swapper.AddComponent<RendererControl>().marks = new List<RendererMark> { Mark(new RendererMark { rendererActive = false }, 20, 60) };

		Light lamp = new GameObject("Lamp", typeof(Light)).GetComponent<Light>();
		lamp.transform.SetParent(root, false);
		LightIntensityControl lic = lamp.gameObject.AddComponent<LightIntensityControl>();
		lic.lights = new[] { lamp };
		// 0 to 2 gives 1 at the middle. Past the window the light is back at 0, its rest state,
		// not its end value.
		lic.marks = new List<LightMark> { Mark(new LightMark { startIntensity = 0, endIntensity = 2 }, 20, 60) };

		GameObject smoke = new GameObject("Smoke", typeof(ParticleSystem));
		smoke.transform.SetParent(root, false);
		// The default SmokeMark needs no settings. The smoke's emission is expected off after
		// Start, on inside the window and off again after it.
		smoke.AddComponent<SmokeControl>().marks = new List<SmokeMark> { Mark(new SmokeMark(), 20, 60) };
		GameObject sparks = new GameObject("Sparks", typeof(ParticleSystem));
		sparks.transform.SetParent(root, false);
		// Emission starts off here, so the later true can only come from the mark.
		sparks.GetComponent<ParticleSystem>().enableEmission = false;
		sparks.AddComponent<ParticleControl>().marks = new List<ParticleMark> { Mark(new ParticleMark { emitParticle = true }, 20, 60) };

		GameObject morphed = Drawn("Morphed", Color.white, root);
		// Vertex 1 has y 0 in the flat mesh and y 2 in the raised one: 1 at the middle, 2 after
		// the window. The morph writes to the filter's mesh, and the flat mesh is checked
		// unchanged.
		Mesh flat = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.forward } };
		Mesh raised = new Mesh { vertices = new[] { Vector3.up * 2, Vector3.right + Vector3.up * 2, Vector3.forward + Vector3.up * 2 } };
		morphed.GetComponent<MeshFilter>().sharedMesh = flat;
		MeshMorpherMulti morph = morphed.AddComponent<MeshMorpherMulti>();
		morph.meshes = new List<Mesh> { flat, raised };
		morph.marks.Add(Mark(new MeshMorpherMark { startMesh = 0, endMesh = 1 }, 20, 60));

		Texture[] frames = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject film = Drawn("Film", Color.white, root);
		TextureAnimator ta = film.AddComponent<TextureAnimator>();
		ta.textures = frames;
		ta.framesPerSecond = 4;
		// This animator's window is set in frames, like the marks. At 4 fps, 0.4 s in is frame
		// 1.6, shown as texture 1. After the window ends it shows the last of the four textures.
		ta.startTime = 20;
		ta.endTime = 60;

		PlayerLoop.RunFrames(1);
		// The subclasses' own Start ran: TransformControl copied its marks' transforms, SmokeControl turned emission off.
		to.position = new Vector3(100, 0, 0);
		Assert.False(smoke.GetComponent<ParticleSystem>().enableEmission);

		lesson.Play();
		// 48 frames are 0.96 s of wall time, but the asserted 0.8 s timeline time is the value the
		// checks are worked against.
		PlayerLoop.RunFrames(48);
		lesson.Pause();
		// Pausing and then running 3 frames lets every effect apply at a fixed timeline time
		// before the assertions read it.
		PlayerLoop.RunFrames(3);
		Near(0.8f, lesson.GetCurrentAnimationTime(), 0.001f);
		// x is 5, not 50, although the end point was moved to x 100 after Start. The mark works
		// from its copied transform.
		Near(new Vector3(5, 0, 0), moved.transform.position);
		Near(45f, moved.transform.eulerAngles.y, 0.1f);
		Near(new Vector3(2, 2, 2), moved.transform.localScale);
		Near(new Color(1, 1, 1, 0.5f), faded.GetComponent<Renderer>().material.color);
		Near(new Color(0.5f, 0, 0.5f, 1), coloured.GetComponent<Renderer>().material.color);
		Near(new Color(0.5f, 0, 0.5f, 1), coloured.GetComponent<Renderer>().material.GetColor("_EmissionColor"));
		// The material is still expected not to have the unknown listed property.
		Assert.False(coloured.GetComponent<Renderer>().material.HasProperty("_Missing"));
		Near(new Color(0, 0.5f, 0, 1), tinted.GetComponent<Renderer>().material.color);
		Assert.False(child.activeSelf);
		Near(new Vector3(2, 1, 0), holder.transform.position);
		Assert.Same(swapped, swapper.GetComponent<Renderer>().sharedMaterial);
		Assert.False(swapper.GetComponent<Renderer>().enabled);
		Near(1f, lamp.intensity);
		Assert.True(smoke.GetComponent<ParticleSystem>().enableEmission);
		Assert.True(sparks.GetComponent<ParticleSystem>().enableEmission);
		// Reading .mesh gets the filter's own instance. The next line checks that the shared flat
		// mesh kept its vertex.
		Near(1f, morphed.GetComponent<MeshFilter>().mesh.vertices[1].y);
		Assert.Equal(0f, flat.vertices[1].y);
		Assert.Same(frames[1], film.GetComponent<Renderer>().material.mainTexture); // 0.4 s into the window at 4 fps

		// Past the window: the ones with an Idle hold their end (or, for lights and smoke, their rest) state.
		lesson.Play();
		// 54 frames take the timeline from 0.8 to 1.7 s, past the window's end at 1.2 s (frame 60
		// at 50 fps).
		PlayerLoop.RunFrames(54);
		lesson.Pause();
		PlayerLoop.RunFrames(3);
		Near(1.7f, lesson.GetCurrentAnimationTime(), 0.001f);
		// Each effect that holds its end value after the window is checked here, apart from the
		// light and smoke, which go back to their rest values.
		Near(0f, faded.GetComponent<Renderer>().material.color.a);
		Near(Color.blue, coloured.GetComponent<Renderer>().material.color);
		Near(Color.green, tinted.GetComponent<Renderer>().material.color);
		Near(0f, lamp.intensity);
		Assert.False(smoke.GetComponent<ParticleSystem>().enableEmission);
		Near(2f, morphed.GetComponent<MeshFilter>().mesh.vertices[1].y);
		Assert.Same(frames[3], film.GetComponent<Renderer>().material.mainTexture); // the window's last frame
	}
	[Fact]
	public void FrameMarksSetTheirStartStateAndOnlyWhenPlayingWaitsForPlay()
	{
		World.Reset();
		// The same 2 s, 50 fps timeline, so frame 20 is 0.4 s.
		AnimatorControl lesson = Timeline("Lesson", 50, ("Main", 2f));
		// A mark from frame 0 is applied once at Start, before anything plays.
		GameObject faded = Drawn("Faded", Color.white, lesson.transform);
		// A window starting at frame 0 gets its start alpha of 0.3 from the first frame, with
		// nothing played yet.
		faded.AddComponent<VisibilityControl>().marks = new List<VisibilityMark> { Mark(new VisibilityMark { startAlpha = 0.3f, endAlpha = 0.9f }, 0, 20) };
		Light[] lamps = new Light[2];
		for (int i = 0; i < 2; i++)
		{
			lamps[i] = new GameObject("Lamp" + i, typeof(Light)).GetComponent<Light>();
			lamps[i].transform.SetParent(lesson.transform, false);
			LightIntensityControl lic = lamps[i].gameObject.AddComponent<LightIntensityControl>();
			lic.lights = new[] { lamps[i] };
			lic.marks = new List<LightMark> { Mark(new LightMark { startIntensity = 0, endIntensity = 2 }, 20, 60) };
			// Only the second lamp waits for play. The first follows seeks even while the timeline
			// is paused.
			lic.onlyWhenPlaying = i == 1;
		}
		// A mark on the clip itself, in its second half; a morph whose frames count from the last restart passed.
		Light byClip = new GameObject("ByClip", typeof(Light)).GetComponent<Light>();
		byClip.transform.SetParent(lesson.transform, false);
		LightIntensityControl clipControl = byClip.gameObject.AddComponent<LightIntensityControl>();
		clipControl.lights = new[] { byClip };
		// The window 60..80 on clip "Main" is 1.2..1.6 s. At a normalized 0.7 (1.4 s, frame 70)
		// the deviation is 0.5, so the intensity is 2 of 4.
		clipControl.marks = new List<LightMark> { Mark(new LightMark { startIntensity = 0, endIntensity = 4, targetAnimation = "Main" }, 60, 80) };
		GameObject morphed = Drawn("Morphed", Color.white, lesson.transform);
		Mesh flat = new Mesh { vertices = new[] { Vector3.zero } };
		morphed.GetComponent<MeshFilter>().sharedMesh = flat;
		MeshMorpherMulti morph = morphed.AddComponent<MeshMorpherMulti>();
		morph.meshes = new List<Mesh> { flat, new Mesh { vertices = new[] { Vector3.up * 2 } } };
		morph.marks.Add(Mark(new MeshMorpherMark { startMesh = 0, endMesh = 1 }, 10, 30));
		// The restart frames are in the timeline's frame units, at 50 per second here. The morph's
		// window counts from the last restart passed, not from frame 0.
		morph.restartTimes = new List<float> { 50, 80 };
		PlayerLoop.RunFrames(1);
		Near(0.3f, faded.GetComponent<Renderer>().material.color.a);

		// Sought to 0.8 s and paused: only the tween that does not wait for play follows.
		lesson.PlayAnimationAtNormalizedTime(0.4f);
		// Normalized 0.4 of 2 s is 0.8 s, frame 40, halfway through 20..60, so the first lamp
		// reads 1.
		lesson.Pause();
		PlayerLoop.RunFrames(3);
		Near(1f, lamps[0].intensity);
		// Zero tolerance: this lamp's intensity is exactly the value it had before the paused
		// seek. Nothing has changed it.
		Near(1f, lamps[1].intensity, 0f);
		lesson.Play();
		PlayerLoop.RunFrames(3);
		// Once playing, time moves past 0.8 s and the waiting lamp rises above the halfway value.
		Assert.True(lamps[1].intensity > 1f);

		// Seeking again to 1.4 s (frame 70) puts the clip mark and the morph both mid-window.
		lesson.PlayAnimationAtNormalizedTime(0.7f);
		lesson.Pause();
		PlayerLoop.RunFrames(3);
		// Halfway through the clip-targeted window: 0 to 4 gives 2.
		Near(2f, byClip.intensity);
		Near(1f, morphed.GetComponent<MeshFilter>().mesh.vertices[0].y); // frame 70 is 20 past the restart at 50
	}

	// ---- 3. motion helpers ----

	[Fact]
	public void MotionHelpersMoveTurnAndScaleTheirObjects()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);

		// Mover: waits 0.5 s, speeds up to 1 over 0.5 s, runs 1 s of path; the returner brings it back; the relay's
		// delayed message fires only after the mover's end.
		GameObject runner = new GameObject("Runner");
		// A mover from (0, 0, 0) to (10, 0, 0) with a 0.5 s start delay, then a speed ramp at
		// acceleration 2. It starts moving on its own because autoMove is set.
		Mover mover = runner.AddComponent<Mover>();
		mover.setStartPos = Point(Vector3.zero);
		mover.setEndPos = Point(new Vector3(10, 0, 0));
		mover.endTime = 1;
		mover.startDelay = 0.5f;
		mover.acceleration = 2;
		mover.autoMove = true;
		// After the mover's end, the returner brings it back over 0.5 s. 40 frames after the end
		// check, it is expected back at the start.
		runner.AddComponent<MoverReturner>().returnTime = 0.5f;
		GameObject lamp = Drawn("Lamp", Color.white);
		ColorFade fade = lamp.AddComponent<ColorFade>();
		fade.fromColor = Color.red;
		// From and to are the same red, so the moment "Play" arrives the colour is exactly red,
		// whatever the fade's progress out of its 10 s.
		fade.toColor = Color.red;
		fade.timeout = 10;
		DelayedMessage later = runner.AddComponent<DelayedMessage>();
		later.message = "Play";
		later.target = lamp;
		// The message is sent 0.3 s after the relay triggers it, and the relay triggers it at the
		// mover's end.
		later.time = 0.3f;
		runner.AddComponent<MoverEndMessageRelay>().messagers.Add(later);

		// Orbit: after 1 s its orbiter circles the object, leaving coloured trace points.
		GameObject planet = new GameObject("Planet");
		// The planet is placed far from the other objects. The orbiter's radius is measured from
		// this position.
		planet.transform.position = new Vector3(0, 50, 0);
		Orbit orbit = planet.AddComponent<Orbit>();
		// The effect object is used for the trace points. The test expects each trace point to
		// take effectColor as its particle start colour.
		orbit.pointEffect = new GameObject("Spark", typeof(ParticleSystem));
		orbit.effectColor = Color.green;

		// PathTracer trails a moving object up to traceSize; PathTracerByPoints draws through its points.
		GameObject comet = new GameObject("Comet");
		// The trail is limited by length, not by point count. The comet moves 0.1 per frame, so
		// about 11 units in total, and the trail is still expected to stay near 3.
		PathTracer tracer = comet.AddComponent<PathTracer>();
		tracer.traceSize = 3;
		tracer.traceMaterial = Mat(Color.white);
		// p2 is moved later. The polyline's middle point is then checked at the new position, so
		// the points are read each frame.
		Transform p1 = Point(new Vector3(0, 20, 0)), p2 = Point(new Vector3(1, 21, 0)), p3 = Point(new Vector3(2, 20, 0));
		PathTracerByPoints byPoints = new GameObject("Polyline").AddComponent<PathTracerByPoints>();
		byPoints.points = new List<Transform> { p1, p2, p3 };

		// Followers: midpoint, stretched between two points, soft influence, constant turn.
		Transform a = Point(new Vector3(-2, 0, 30)), b = Point(new Vector3(4, 0, 30));
		// The midpoint of a (-2) and b (4) is x 1. After b moves to 8 it becomes x 3.
		StayInMiddle middle = new GameObject("Middle").AddComponent<StayInMiddle>();
		middle.t1 = a;
		middle.t2 = b;
		StreachBetween stretched = new GameObject("Stretched").AddComponent<StreachBetween>();
		stretched.startPoint = a;
		stretched.endPoint = b;
		// The points are 6 apart along x and prop is 0.5, so the scale is 3 on every axis, at yaw
		// 90 to lie along the x line, centred at the midpoint.
		stretched.prop = 0.5f;
		GameObject follower = new GameObject("Follower");
		follower.transform.position = new Vector3(0, 0, 40);
		// The follower reacts only to b's movement on the X axis, scaled by the factor and
		// mirrored. It keeps its own z of 40.
		SoftInfluenceBehaviour soft = follower.AddComponent<SoftInfluenceBehaviour>();
		soft.influence = b;
		soft.influenceFactor = 0.5f;
		soft.mirrored = true;
		soft.influenceAxis = SoftInfluenceBehaviour.Axis.X;
		GameObject turning = new GameObject("Turner");
		turning.SetActive(false); // its fields are set before it is enabled, as the scene's are
		RotateConstantly turner = turning.AddComponent<RotateConstantly>();
		turner.degreesPerSecond = 90;
		turner.startAngle = 10;
		// Activated last, after degreesPerSecond and startAngle are set. Its 181 frames are
		// counted from here: 1 + 23 + 36 + 50 + 1 + 30 + 40.
		turning.SetActive(true);

		// DistanceMonitor tells FitScale, SmashAlpha and SmashSpeed on its object the distance between two points.
		GameObject ruler = Drawn("Ruler", Color.white);
		// The points are 4 apart on y. The ruler is placed at their midpoint (0, -18, 0).
		DistanceMonitor monitor = ruler.AddComponent<DistanceMonitor>();
		monitor.pos1 = Point(new Vector3(0, -20, 0));
		monitor.pos2 = Point(new Vector3(0, -16, 0));
		// A distance of 4 times 0.5 gives a scale of 2. With alphaProp 0.25 the alpha is 4 × 0.25
		// = 1.
		ruler.AddComponent<FitScale>().sizeProp = 0.5f;
		SmashAlpha alpha = ruler.AddComponent<SmashAlpha>();
		alpha.alphaProp = 0.25f;
		SmashSpeed smash = ruler.AddComponent<SmashSpeed>();
		Mover slowed = new GameObject("Slowed").AddComponent<Mover>();
		// The null entry is skipped without error. The real mover gets 4 × 2 + 1 = 9.
		smash.movers = new List<Mover> { slowed, null };
		smash.speedProp = 2;
		smash.speedOffset = 1;

		PlayerLoop.RunFrames(1);
		// The orbiter is a child the Orbit creates at Start, found by name after the first frame.
		Transform orbiter = planet.transform.Find("Orbiter");
		Vector3 orbiterStart = orbiter.position;
		// Each step moves the comet 0.1 in x before running one frame, so the tracer sees it
		// moving every frame.
		System.Action<int> frames = n =>
		{
			for (int i = 0; i < n; i++)
			{
				comet.transform.position += new Vector3(0.1f, 0, 0);
				PlayerLoop.RunFrames(1);
			}
		};
		// 1 + 23 frames are 0.4 s, still inside the mover's 0.5 s start delay.
		frames(23);
		Near(Vector3.zero, runner.transform.position); // still waiting
		p2.position = new Vector3(1, 25, 0);
		// 60 frames in all are 1 s, so the ramp has had 0.5 s and the speed is close to 1.
		frames(36);
		Assert.True(mover.speed > 0.9f);
		Assert.InRange(runner.transform.position.x, 1f, 4f);
		frames(50);
		Assert.Equal(Color.white, lamp.GetComponent<Renderer>().material.color); // end not reached: no message yet

		// PathTracer: the newest point is the comet, the trail about traceSize long.
		List<Vector3> trail = comet.transform.Find("PathTracer").GetComponent<AnnotationLineRenderer>().GetPositions();
		// The trail's length is summed over the segments between consecutive points.
		float length = 0;
		for (int i = 1; i < trail.Count; i++) length += Vector3.Distance(trail[i - 1], trail[i]);
		Near(comet.transform.position, trail[trail.Count - 1]);
		// Within about traceSize (3) of length, although the comet has moved much further.
		Assert.InRange(length, 2.9f, 3.2f);
		LineRenderer polyline = byPoints.transform.Find("PathTracer").GetComponent<LineRenderer>();
		Assert.Equal(3, polyline.positionCount);
		// The moved p2 shows in the polyline, so its positions follow the points live.
		Near(new Vector3(1, 25, 0), polyline.GetPosition(1));

		// Both followers sit at the midpoint of a and b.
		Near(new Vector3(1, 0, 30), middle.transform.position);
		Near(new Vector3(1, 0, 30), stretched.transform.position);
		Near(new Vector3(3, 3, 3), stretched.transform.localScale);
		Near(90f, stretched.transform.eulerAngles.y, 0.1f);
		b.position = new Vector3(8, 0, 30);
		PlayerLoop.RunFrames(1);
		Near(new Vector3(-2, 0, 40), follower.transform.position); // b moved +4 in x: mirrored, halved
		Near(new Vector3(3, 0, 30), middle.transform.position);

		// Checks the monitor's placement and what the three readers took from the distance of 4.
		Near(new Vector3(0, -18, 0), ruler.transform.position);
		Near(new Vector3(2, 2, 2), ruler.transform.localScale);
		Near(1f, ruler.GetComponent<Renderer>().material.color.a);
		Near(9f, slowed.speed);

		// At about 1.85 s the mover has reached the end: the returner brings it back and the relay's message plays the fade.
		PlayerLoop.RunFrames(30);
		// The mover has reached its end and stopped. The relay's delayed "Play" has made the lamp
		// red.
		Assert.False(mover.moving);
		Assert.Equal(Color.red, lamp.GetComponent<Renderer>().material.color);
		PlayerLoop.RunFrames(40);
		// 40 more frames (about 0.67 s) are longer than the 0.5 s return time, so the runner is
		// back at the origin.
		Near(Vector3.zero, runner.transform.position);

		Near(10f + 90f * 181 / 60f, turner.transform.eulerAngles.y, 0.1f); // 181 frames
		Vector3 orbiterNow = orbiter.position;
		Assert.NotEqual(orbiterStart, orbiterNow);
		// The orbiter circles at a radius of 6 from the planet and has left more than ten trace
		// points.
		Near(6f, (orbiterNow - planet.transform.position).magnitude, 0.01f);
		int points = 0;
		foreach (Transform t in planet.transform)
			if (t.name == "tracePoint")
			{
				points++;
				Assert.Equal(Color.green, t.GetComponent<ParticleSystem>().startColor);
			}
		Assert.True(points > 10, points + " trace points");
	}
	// The input-driven ones: a held knob (Accumulator chain), a click on an animated object, a stopwatch's button, keys.
	[Fact]
	public void KnobsClicksStopwatchAndKeysDriveTheirAnimations()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);

		// Held knob -> AccumulatorTrigger -> Accumulator levels -> AnimationJumper parts; AccumulatorHeat turns, tints, moves.
		AnimatorControl machine = Timeline("Machine", 60, ("Low", 1f), ("Mid", 1f), ("High", 1f));
		Accumulator acc = machine.gameObject.AddComponent<Accumulator>();
		acc.threshold = 4;
		AnimationJumper jumper = machine.gameObject.AddComponent<AnimationJumper>();
		// Each state maps a level range to a part by name. The index fields say which state is
		// next and which is previous.
		jumper.states = new List<AnimationJumper.StateHolder>
		{
			new AnimationJumper.StateHolder { minLevel = 0, maxLevel = 0, nextAnimation = 1, previousAnimation = 0, animationName = "Low" },
			new AnimationJumper.StateHolder { minLevel = 1, maxLevel = 1, nextAnimation = 2, previousAnimation = 0, animationName = "Mid" },
			new AnimationJumper.StateHolder { minLevel = 2, maxLevel = 2, nextAnimation = 2, previousAnimation = 1, animationName = "High" },
		};
		GameObject knob = new GameObject("Knob", typeof(BoxCollider), typeof(DragByCollider));
		knob.AddComponent<AccumulatorTrigger>().ac = acc;
		// While the knob is held, the accumulator gains speed. After 31 frames the test expects
		// speed 10 and level 1.
		knob.GetComponent<AccumulatorTrigger>().amount = 600;
		GameObject needle = Drawn("Needle", Color.white);
		needle.transform.position = new Vector3(0, 30, 0);
		// The heat component turns and tints the needle and moves the listed movers as the
		// accumulator fills. All three go back once the knob is released.
		AccumulatorHeat heat = needle.AddComponent<AccumulatorHeat>();
		heat.acc = acc;
		heat.rotationTarget = needle.transform;
		heat.colorTarget = needle.transform;
		heat.defaultColor = Color.white;
		heat.maxColor = Color.red;
		// A 10-unit path over 10 s. The slider's x is checked against acc.amount, so it tracks the
		// accumulated amount.
		Mover slider = new GameObject("Slider").AddComponent<Mover>();
		slider.setStartPos = Point(new Vector3(0, 40, 0));
		slider.setEndPos = Point(new Vector3(10, 40, 0));
		slider.endTime = 10;
		heat.objectsToMove.Add(slider);

		// ClickPlayAnim: a short click plays the state from the start.
		GameObject door = new GameObject("Door", typeof(BoxCollider), typeof(Animator));
		door.transform.position = new Vector3(3, 0, 0);
		// A 2 s "Open" state. The door's animator starts at speed 0 until the click.
		door.GetComponent<Animator>().SetStateLength("Open", 2);
		door.AddComponent<ClickPlayAnim>().stateName = "Open";

		// The stopwatch shows the first running animator's time; its button pauses and resumes them.
		Animator experiment = new GameObject("Experiment", typeof(Animator)).GetComponent<Animator>();
		experiment.SetStateLength("Run", 2);
		experiment.Play("Run");
		// The stopwatch shows this animator's time, and its button pauses and resumes it.
		UICronometro clock = Stopwatch(experiment);

		// AmbientTransition: Shift+E enters, Shift+R exits; CheckState puts the camera colour fully on inside.
		Animator ambient = new GameObject("Ambient", typeof(Animator)).GetComponent<Animator>();
		AmbientTransition transition = ambient.gameObject.AddComponent<AmbientTransition>();
		transition.transitionAnimation = ambient;
		// The transition drives a colour component on the main camera. CheckState sets its
		// colorInfluence.
		transition.cam = Camera.main.gameObject.AddComponent<SetCameraBackgroundColor>();

		PlayerLoop.RunFrames(1);
		Assert.Equal("Low", machine.GetAnimationPlaying());
		// The mouse at this point is over the knob's collider, seen from the camera at z -10.
		PlayerLoop.SetMousePosition(640, 360);
		PlayerLoop.SetMouseButton(0, true);
		// Held for 31 frames, the accumulator is at speed 10, level 1, and the jumper has moved to
		// "Mid".
		PlayerLoop.RunFrames(31);
		Near(10f, acc.speed);
		Assert.Equal(1, acc.currentLevel);
		Assert.Equal("Mid", machine.GetAnimationPlaying());
		Near(120f, needle.transform.eulerAngles.z, 0.1f);
		Assert.Equal(Color.red, needle.GetComponent<Renderer>().material.color);
		// The slider's x equals the amount, within 0.2.
		Near(new Vector3(acc.amount, 40, 0), slider.transform.position, 0.2f);
		PlayerLoop.RunFrames(30);
		Assert.Equal(2, acc.currentLevel);
		Assert.Equal("High", machine.GetAnimationPlaying());
		// After release the speed drops to 0 within 3 frames, and the amount of 10 is kept. The
		// needle goes back to white and 0 degrees.
		PlayerLoop.SetMouseButton(0, false);
		PlayerLoop.RunFrames(3);
		Assert.Equal(0f, acc.speed);
		Near(10f, acc.amount);
		Assert.Equal(Color.white, needle.GetComponent<Renderer>().material.color);
		Near(0f, needle.transform.eulerAngles.z);

		// Speed 0 before the click. The click starts "Open" from the start at speed 1.
		Assert.Equal(0f, door.GetComponent<Animator>().speed);
		World.Click(door);
		AnimatorStateInfo open = door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
		Assert.True(open.IsName("Open"));
		Assert.Equal(1f, door.GetComponent<Animator>().speed);

		// The text is "00:00:NN", and NN divided by 100 is expected to match the animator's
		// normalized time.
		PlayerLoop.RunFrames(30);
		string shown = clock.myText.text;
		Assert.Matches("^00:00:[0-9]{2}$", shown);
		Near(experiment.GetCurrentAnimatorStateInfo(0).normalizedTime, float.Parse(shown.Substring(6)) / 100f, 0.02f);
		clock.myPlayPauseBtn.onClick.Invoke(); // it showed "playing": pause
		Assert.Equal(0f, experiment.speed);
		Assert.True(clock.playIcon.activeSelf);
		// Paused, the text stays the same for 30 frames and the play icon is shown. A second click
		// sets speed back to 1.
		PlayerLoop.RunFrames(30);
		Assert.Equal(shown, clock.myText.text);
		clock.myPlayPauseBtn.onClick.Invoke();
		Assert.Equal(1f, experiment.speed);

		// Shift stays held, so E and R both count as Shift combinations.
		PlayerLoop.SetKey(KeyCode.LeftShift, true);
		World.Key(KeyCode.E);
		Assert.True(ambient.GetCurrentAnimatorStateInfo(0).IsName("Enter"));
		// 15 frames inside are past the buffer time, so the exit that follows plays "Exit" rather
		// than fading out.
		PlayerLoop.RunFrames(15);
		transition.CheckState();
		Assert.Equal(1f, transition.cam.colorInfluence);
		// After "Exit" starts, CheckState sets the camera's colour influence to 0.
		World.Key(KeyCode.R);
		Assert.True(ambient.GetCurrentAnimatorStateInfo(0).IsName("Exit"));
		transition.CheckState();
		Assert.Equal(0f, transition.cam.colorInfluence);
	}
	[Fact]
	public void SecondClicksStopwatchMinutesAndEarlyExitFollowTheirModes()
	{
		World.Reset();
		World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		// One door per second-click mode, each on its own collider so a click hits only that door.
		var doors = new Dictionary<ClickPlayAnim.onSecond, Animator>();
		float x = -4;
		foreach (ClickPlayAnim.onSecond mode in new[] { ClickPlayAnim.onSecond.pausePlay, ClickPlayAnim.onSecond.rewind, ClickPlayAnim.onSecond.restart, ClickPlayAnim.onSecond.none })
		{
			GameObject door = new GameObject("Door" + mode, typeof(BoxCollider), typeof(Animator));
			// x += 2 starting from -4 places the doors at -2, 0, 2 and 4.
			door.transform.position = new Vector3(x += 2, 0, 0);
			door.GetComponent<Animator>().SetStateLength("Open", 2);
			ClickPlayAnim click = door.AddComponent<ClickPlayAnim>();
			click.stateName = "Open";
			click.toDoOnSecondClick = mode;
			doors[mode] = door.GetComponent<Animator>();
		}
		PlayerLoop.RunFrames(1);
		// The first click on each door starts "Open". The second click, 30 frames later, takes
		// each door's own mode.
		foreach (Animator door in doors.Values) World.Click(door.gameObject);
		PlayerLoop.RunFrames(30);
		foreach (Animator door in doors.Values) World.Click(door.gameObject);
		Animator pausePlay = doors[ClickPlayAnim.onSecond.pausePlay];
		// The paused position is kept so the resume below can be checked against it.
		float pausedAt = pausePlay.GetCurrentAnimatorStateInfo(0).normalizedTime;
		Assert.InRange(pausedAt, 0.3f, 0.5f);
		Assert.Equal(0f, pausePlay.speed);
		// rewind stops the door at the start; restart plays again from near 0; none leaves the
		// door running.
		Assert.Equal(0f, doors[ClickPlayAnim.onSecond.rewind].speed);
		Assert.Equal(0f, doors[ClickPlayAnim.onSecond.rewind].GetCurrentAnimatorStateInfo(0).normalizedTime);
		Assert.Equal(1f, doors[ClickPlayAnim.onSecond.restart].speed);
		Assert.InRange(doors[ClickPlayAnim.onSecond.restart].GetCurrentAnimatorStateInfo(0).normalizedTime, 0f, 0.05f);
		Assert.True(doors[ClickPlayAnim.onSecond.none].GetCurrentAnimatorStateInfo(0).normalizedTime > 0.3f);

		// pausePlay resumes where it paused; paused at the end, it goes back to the start.
		World.Click(pausePlay.gameObject);
		// Resuming continues from the paused position, not from 0.
		Assert.Equal(1f, pausePlay.speed);
		Assert.True(pausePlay.GetCurrentAnimatorStateInfo(0).normalizedTime >= pausedAt);
		// 120 frames are 2 s, enough for the rest of the 2 s state, so the door is at its end when
		// clicked.
		PlayerLoop.RunFrames(120);
		// A click at the end pauses it back at normalized time 0.
		World.Click(pausePlay.gameObject);
		Assert.Equal(0f, pausePlay.speed);
		Assert.Equal(0f, pausePlay.GetCurrentAnimatorStateInfo(0).normalizedTime);

		// The stopwatch shows the minutes: 0.75 of a pass at speed 0.01 is 75 s.
		Animator slow = new GameObject("Slow", typeof(Animator)).GetComponent<Animator>();
		slow.Play("Run");
		slow.speed = 0.01f;
		UICronometro clock = Stopwatch(slow);
		// 75 frames of 1 s each. The pattern accepts 01:14 or 01:15 so that rounding at the
		// boundary passes.
		PlayerLoop.RunFrames(75, 1f);
		Assert.Matches("^01:1[45]:[0-9]{2}$", clock.myText.text);
		// The pause icon shows while the animator is running.
		Assert.True(clock.pauseIcon.activeSelf);

		// Leaving before the buffer time is up fades out instead of playing the exit.
		Animator ambient = new GameObject("Ambient", typeof(Animator)).GetComponent<Animator>();
		// No camera colour component is set here, since only the animator state and inside are
		// checked.
		AmbientTransition transition = ambient.gameObject.AddComponent<AmbientTransition>();
		transition.transitionAnimation = ambient;
		PlayerLoop.RunFrames(1);
		// Only 3 frames pass between Enter and Exit, less than the buffer time.
		transition.Enter();
		PlayerLoop.RunFrames(3);
		// The early exit plays "FadeOut" and leaves inside false.
		transition.Exit();
		Assert.True(ambient.GetCurrentAnimatorStateInfo(0).IsName("FadeOut"));
		Assert.False(transition.inside);
	}

	[Fact]
	public void AccumulatorFallsBackAndStepsDownMoverReversesRotationFollowsIntervals()
	{
		World.Reset();
		// Two parts: level 0 plays "Low", and levels 1..5 play "High".
		AnimatorControl machine = Timeline("Machine", 60, ("Low", 1f), ("High", 1f));
		Accumulator acc = machine.gameObject.AddComponent<Accumulator>();
		acc.threshold = 4;
		// snapBackTime 1: an added speed falls back to 0 over 1 s.
		acc.snapBackTime = 1;
		AnimationJumper jumper = machine.gameObject.AddComponent<AnimationJumper>();
		jumper.states = new List<AnimationJumper.StateHolder>
		{
			new AnimationJumper.StateHolder { minLevel = 0, maxLevel = 0, nextAnimation = 1, previousAnimation = 0, animationName = "Low" },
			new AnimationJumper.StateHolder { minLevel = 1, maxLevel = 5, nextAnimation = 1, previousAnimation = 0, animationName = "High" },
		};
		PlayerLoop.RunFrames(1);
		// The speed falls from 10 to 0 in a straight line over 1 s. The amount it adds is the area
		// under that line: 10 × 1 / 2 = 5.
		acc.AddSpeed(10);
		PlayerLoop.RunFrames(40); // 10/s falling to 0 over 1 s
		Assert.Equal("High", machine.GetAnimationPlaying());
		// After 40 frames (0.67 s), 10 × (1 − 0.67) ≈ 3.3, within 0.3 of 3.5.
		Near(3.5f, acc.speed, 0.3f);
		PlayerLoop.RunFrames(40);
		Assert.Equal(0f, acc.speed);
		// 5 is over the threshold of 4, which is why "High" was playing.
		Near(5f, acc.amount, 0.3f);
		// A negative speed drains the amount, bringing the level down to 0 and the part back to
		// "Low".
		acc.AddSpeed(-10);
		PlayerLoop.RunFrames(10);
		Assert.Equal(0, acc.currentLevel);
		Assert.Equal("Low", machine.GetAnimationPlaying());
		// Reset zeroes an amount set directly.
		acc.amount = 7;
		acc.Reset();
		Assert.Equal(0f, acc.amount);

		// A mover played in reverse runs from its end back to its start; a looping one wraps round.
		Mover back = new GameObject("Back").AddComponent<Mover>();
		// A 4-unit path over 1 s. In reverse, 15 frames (0.25 s) leave it 1 unit from the end, at
		// x 3.
		back.setStartPos = Point(Vector3.zero);
		back.setEndPos = Point(new Vector3(4, 0, 0));
		back.endTime = 1;
		Mover round = new GameObject("Round").AddComponent<Mover>();
		round.setStartPos = Point(Vector3.zero);
		round.setEndPos = Point(new Vector3(0, 4, 0));
		round.endTime = 1;
		// With loop set, the mover keeps running past its end and wraps to the start.
		round.loop = true;
		PlayerLoop.RunFrames(1);
		back.PlayReverse();
		round.Play();
		PlayerLoop.RunFrames(15);
		Near(new Vector3(3, 0, 0), back.transform.position, 0.1f);
		PlayerLoop.RunFrames(60);
		// After 75 frames in all, the reversed mover has reached the start and stopped.
		Near(Vector3.zero, back.transform.position);
		Assert.False(back.moving);
		Assert.True(round.moving);
		Near(new Vector3(0, 1, 0), round.transform.position, 0.1f); // 1.25 s into a 1 s loop
		// Played forward mid-way it goes on from where it is; a segment played backwards stops at its end.
		back.PlayReverse();
		// 15 reverse frames bring it back to x 3.
		PlayerLoop.RunFrames(15);
		// Play_ picks up forward from where the mover is. One frame later it is still near x 3.
		back.Play_();
		PlayerLoop.RunFrames(1);
		Near(new Vector3(3, 0, 0), back.transform.position, 0.1f);
		// Played from 0.75 back to 0.25 of the path, it stops at 0.25, which is x 1 of 4.
		back.Play(0.75f, 0.25f);
		PlayerLoop.RunFrames(60);
		Near(new Vector3(1, 0, 0), back.transform.position, 0.1f);
		Assert.False(back.moving);

		// RotateConstantlyControl turns at each interval's speed inside it, else at its own; discrete steps snap.
		RotateConstantlyControl control = new GameObject("Control").AddComponent<RotateConstantlyControl>();
		// The speed outside every interval. Inside 0..30 degrees the interval's 180 per second
		// applies, which is 3 degrees a frame.
		control.degreesPerSecond = 60;
		control.intervals.Add(new RotateConstantlyControl.AngleInterval { minAngle = 0, maxAngle = 30, speed = 180 });
		GameObject stepping = new GameObject("Stepper");
		stepping.SetActive(false);
		RotateConstantly stepper = stepping.AddComponent<RotateConstantly>();
		stepper.degreesPerSecond = 90;
		// 4 discrete steps make each snap a quarter turn. 70 frames of 90 per second is 105
		// degrees, shown as the 90-degree step.
		stepper.discreteSteps = 4;
		stepping.SetActive(true);
		PlayerLoop.RunFrames(10);
		Near(30f, control.transform.eulerAngles.y, 0.1f); // 10 frames at 3 degrees
		PlayerLoop.RunFrames(60);
		// Past 30 degrees the base 60 per second applies: 60 frames add 60 degrees.
		Near(30f + 60f, control.transform.eulerAngles.y, 0.1f);
		Near(90f, stepper.transform.eulerAngles.y, 0.01f); // 70 frames: one quarter turn, in one step
	}
	// ---- 4. texture and colour effects ----

	// Hears the messages the effects send to their object.
	class Heard : MonoBehaviour
	{
		/// <summary>
		/// Counts the ColorFadeEnd messages that reach this object.
		/// </summary>
		public int fadeEnds;
		/// <summary>
		/// Unity calls message methods by name whatever their access, so a private method is
		/// enough.
		/// </summary>
		void ColorFadeEnd() { fadeEnds++; }
	}

	[Fact]
	public void TextureAndColourEffectsChangeTheirMaterialsOverTime()
	{
		World.Reset();
		// 1×1 textures used only for their identity, checked with Assert.Same.
		Texture[] tex = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };

		GameObject slides = Drawn("Slides", Color.white);
		TextureAnimation slideShow = slides.AddComponent<TextureAnimation>();
		// Two 0.5 s steps played in a loop. At 0.75 s the second texture shows. At 1.25 s the loop
		// is 0.25 s into its second pass, so the first shows again.
		slideShow.steps = new List<TextureAnimation.TextureToken> { new TextureAnimation.TextureToken { image = tex[0], time = 0.5f }, new TextureAnimation.TextureToken { image = tex[1], time = 0.5f } };
		slideShow.relativeTime = true;
		slideShow.autoPlay = true;
		slideShow.loop = true;

		GameObject flipbook = Drawn("Flipbook", Color.white);
		TextureSwitcher switcher = flipbook.AddComponent<TextureSwitcher>();
		switcher.textures = tex;
		// At 2 fps, 0.75 s is frame 1.5, shown as texture 1.
		switcher.framesPerSecond = 2;

		GameObject water = Drawn("Water", Color.white);
		// 0.1 a frame over 45 frames is 4.5, wrapped above 1 to 0.5.
		water.AddComponent<TexturePannerAnimator>().textures.Add(new TexturePanner { TextureCode = "_MainTex", horizontal = 0.1f, animate = true });
		GameObject lava = Drawn("Lava", Color.white);
		TextureEffects effects = lava.AddComponent<TextureEffects>();
		effects.target = lava;
		// The offset steps by -0.25. The test checks only that it lands on a multiple of 0.25 in
		// 0.25..0.75.
		effects.functions.Add(new TextureParameter { offsetStep = new Vector2(0, -0.25f) });
		GameObject belt = Drawn("Belt", Color.white);
		// 0.75 s times the factor 0.5 gives the 0.375 y offset.
		belt.AddComponent<SlideTextureOffset>().factor = 0.5f;
		GameObject glass = Drawn("Glass", new Color(1, 1, 1, 0));
		AnimateMaterial pulse = glass.AddComponent<AnimateMaterial>();
		// The alpha rises from 0 at 1 per second, turns at 1 and falls. It reads 0.75 at both 0.75
		// s and 1.25 s.
		pulse.upperLimit = 255;
		pulse.transitionTimeMultiplier = 1;
		GameObject river = Drawn("River", Color.white);
		AnimateMaterialOffset flow = river.AddComponent<AnimateMaterialOffset>();
		// The x tiling of 3 shows as a texture scale of (3, 1). The x offset is expected to move
		// twice as fast as y: (1.5, 0.75) at 0.75 s.
		flow.setTiling = true;
		flow.xTiling = 3;

		GameObject bulb = Drawn("Bulb", Color.black);
		ColorFade fade = bulb.AddComponent<ColorFade>();
		fade.fromColor = Color.black;
		fade.toColor = Color.white;
		// The fade lasts 1 s after a 0.5 s wait. When it ends, the object receives ColorFadeEnd
		// once.
		fade.timeout = 1;
		fade.waitTime = 0.5f;
		Heard heard = bulb.AddComponent<Heard>();
		GameObject beacon = Drawn("Beacon", Color.black);
		BlinkerScript blinker = beacon.AddComponent<BlinkerScript>();
		blinker.period = 1;
		// A period of 1 s between black and blue. The colour at 0.75 s is checked.
		blinker.numberOfBlinks = -1;
		blinker.startColor = Color.black;
		blinker.endColor = Color.blue;
		Text caption = new GameObject("Caption", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
		caption.color = new Color(0, 0, 0, 0);
		// FadeIn is called after the first frame. At 0.01 a frame, 74 frames give 0.74, within
		// tolerance of 0.75.
		TextFadeToAlpha captionFade = caption.gameObject.AddComponent<TextFadeToAlpha>();

		GameObject cold = Drawn("Cold", Color.blue), hot = Drawn("Hot", Color.red);
		GameObject heater = Drawn("Heater", Color.white);
		// The colour moves from the start object's colour (blue) to the end object's (red) over 1
		// s: (0.75, 0, 0.25) at 0.75 s, exactly red by 1.25 s.
		ColorMover warming = heater.AddComponent<ColorMover>();
		warming.setStartPos = cold.transform;
		warming.setEndPos = hot.transform;
		warming.endTime = 1;
		warming.autoMove = true;
		GameObject embers = new GameObject("Embers", typeof(ParticleSystem));
		// The same colour path as the heater, applied to the particle start colour.
		ColorParticleMover glowing = embers.AddComponent<ColorParticleMover>();
		glowing.setStartPos = cold.transform;
		glowing.setEndPos = hot.transform;
		glowing.endTime = 1;
		glowing.autoMove = true;

		PlayerLoop.RunFrames(1);
		// Played after the first frame, so the fade's timing starts from there.
		fade.Play();
		captionFade.FadeIn();
		PlayerLoop.RunFrames(44); // Time.time 0.75
		Assert.Same(tex[1], slides.GetComponent<Renderer>().material.mainTexture);
		Assert.Same(tex[1], flipbook.GetComponent<Renderer>().material.mainTexture);
		// The wrapped value of the panning offset.
		Near(0.5f, water.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);
		Vector2 lavaOffset = lava.GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
		Assert.Equal(0f, lavaOffset.y % 0.25f); // steps of -0.25, wrapped into 0..1
		Assert.InRange(lavaOffset.y, 0.25f, 0.75f);
		// The belt's offset moves along y only.
		Near(0.375f, belt.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").y, 0.01f);
		Near(0.75f, glass.GetComponent<Renderer>().material.color.a); // rising at 1/s
		Near(new Vector2(0.75f * 2, 0.75f), river.GetComponent<Renderer>().material.mainTextureOffset, 0.02f);
		Assert.Equal(new Vector2(3, 1), river.GetComponent<Renderer>().material.mainTextureScale);
		Near(new Color(0.5f, 0.5f, 0.5f, 1), bulb.GetComponent<Renderer>().material.color, 0.05f); // halfway through the fade
		Near(new Color(0, 0, 0.5f, 1), beacon.GetComponent<Renderer>().material.color, 0.05f); // 0.75 of the period
		Assert.True(caption.color.a > 0.3f && caption.color.a < 0.5f, "alpha " + caption.color.a); // 0.01 a frame
		// Mover and particle mover follow the same blue-to-red path.
		Near(new Color(0.75f, 0, 0.25f, 1), heater.GetComponent<Renderer>().material.color, 0.05f);
		Near(new Color(0.75f, 0, 0.25f, 1), embers.GetComponent<ParticleSystem>().startColor, 0.05f);
		Assert.Equal(0, heard.fadeEnds);

		// 30 more frames bring Time.time to 1.25.
		PlayerLoop.RunFrames(30);
		Assert.Same(tex[0], slides.GetComponent<Renderer>().material.mainTexture); // looped round
		Assert.Equal(Color.white, bulb.GetComponent<Renderer>().material.color);
		// Exactly one end message, although the fade's end has passed and more frames ran.
		Assert.Equal(1, heard.fadeEnds);
		Near(0.75f, glass.GetComponent<Renderer>().material.color.a); // turned at 1 and falling
		Near(0.75f, caption.color.a);
		// Past its 1 s, the heater holds the end colour exactly.
		Assert.Equal(Color.red, heater.GetComponent<Renderer>().material.color);
	}
	[Fact]
	public void FadesChainUnlessLockedSwitcherPingPongsPannersWrapAndColourMoversNeedBothRenderers()
	{
		World.Reset();
		// Both start gray, so any change from gray comes from a fade.
		GameObject first = Drawn("First", Color.gray), second = Drawn("Second", Color.gray);
		ColorFade a = first.AddComponent<ColorFade>(), b = second.AddComponent<ColorFade>();
		a.fromColor = b.fromColor = Color.black;
		a.toColor = b.toColor = Color.white;
		a.timeout = b.timeout = 1;
		b.inverted = true;
		// Playing a also plays its links, unless a link is locked.
		a.links.Add(b);
		PlayerLoop.RunFrames(1);
		// Locked, b ignores a's Play, which is why the second object is still gray.
		b.Lock();
		a.Play();
		// Play sets the start colour at once.
		Assert.Equal(Color.black, first.GetComponent<Renderer>().material.color);
		Assert.Equal(Color.gray, second.GetComponent<Renderer>().material.color); // locked: not played
		b.Reset(); // unlocks; inverted shows the end colour
		Assert.Equal(Color.white, second.GetComponent<Renderer>().material.color);
		// Unlocked now, b follows a's Play and shows black.
		a.Play();
		Assert.Equal(Color.black, second.GetComponent<Renderer>().material.color);
		// After Stop, 30 frames leave the first object at black, so the fade no longer advances.
		a.Stop();
		PlayerLoop.RunFrames(30);
		Assert.Equal(Color.black, first.GetComponent<Renderer>().material.color);

		// Ping-pong without repeat: 0 1 2 2 1 0, then the last frame stays; on the bump map.
		Texture[] tex = { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
		GameObject flipbook = Drawn("Flipbook", Color.white);
		TextureSwitcher switcher = flipbook.AddComponent<TextureSwitcher>();
		switcher.textures = tex;
		switcher.framesPerSecond = 10;
		// Ping-pong without repeat runs through the textures once, out and back, and then holds
		// the last one.
		switcher.pingPong = true;
		switcher.repeat = false;
		// With bumpMap set the textures go to "_BumpMap", and "_MainTex" stays empty.
		switcher.bumpMap = true;
		// A panner wraps offsets above 1 only.
		GameObject water = Drawn("Water", Color.white);
		// -0.3 and +0.7 a frame. After 2 frames, x is -0.6 (left below 0) and y is 1.4, wrapped to
		// 0.4.
		water.AddComponent<TexturePannerAnimator>().textures.Add(new TexturePanner { TextureCode = "_MainTex", horizontal = -0.3f, vertical = 0.7f, animate = true });
		PlayerLoop.RunFrames(2);
		Vector2 offset = water.GetComponent<Renderer>().material.GetTextureOffset("_MainTex");
		// Only values above 1 are wrapped, so the negative offset stays as it is.
		Near(-0.6f, offset.x);
		Near(0.4f, offset.y);
		PlayerLoop.RunFrames(2, 0.1f); // Time.time 0.55 (frame 5: texture 0), then 0.65 and 0.75: past the end
		// Past the end of the ping-pong, the held frame is texture 0.
		Assert.Same(tex[0], flipbook.GetComponent<Renderer>().material.GetTexture("_BumpMap"));
		Assert.Null(flipbook.GetComponent<Renderer>().material.GetTexture("_MainTex"));

		// A colour mover whose start has no renderer warns and leaves the colour as it is.
		GameObject hot = Drawn("Hot", Color.red), heater = Drawn("Heater", Color.white);
		// No start object is set, so there is no start renderer to read.
		ColorMover warming = heater.AddComponent<ColorMover>();
		warming.setEndPos = hot.transform;
		warming.endTime = 1;
		warming.autoMove = true;
		// World.Log captures what the frames log. The warning names the object, no exception is
		// logged, and the colour stays white.
		string log = World.Log(() => PlayerLoop.RunFrames(10));
		Assert.Contains("Renderer not found! Heater", log);
		Assert.DoesNotContain("Exception", log);
		Assert.Equal(Color.white, heater.GetComponent<Renderer>().material.color);
	}
	// ---- 5. lights and particles ----

	[Fact]
	public void LightsFadeFlickerTransitionAndParticlesFollowBoundsAndTheDragButton()
	{
		World.Reset();
		// The fade starts from 0 at Start and rises 4 a second up to 2. By 61 frames it holds 2
		// exactly.
		Light fading = new GameObject("Fading", typeof(Light)).GetComponent<Light>();
		LightFade fade = fading.gameObject.AddComponent<LightFade>();
		fade.finalIntensity = 2;
		fade.speed = 4;
		Light flicker = new GameObject("Flicker", typeof(Light)).GetComponent<Light>();
		LightInstability instability = flicker.gameObject.AddComponent<LightInstability>();
		// A new random value about every 0.1 s, within 0.5 of 1, so in 0.5..1.5.
		instability.interval = 0.1f;
		instability.ocilation = 0.5f;
		GameObject room = new GameObject("Room");
		Light lamp1 = new GameObject("Lamp1", typeof(Light)).GetComponent<Light>(), lamp2 = new GameObject("Lamp2", typeof(Light)).GetComponent<Light>();
		lamp1.transform.SetParent(room.transform, false);
		lamp2.transform.SetParent(room.transform, false);
		lamp2.intensity = 0.5f;
		// The transition acts on every light under the target object.
		LightTransition transition = new GameObject("Dimmer").AddComponent<LightTransition>();
		transition.target = room;
		transition.operation = LightTransition.Operation.Multiply;
		// Multiply by 3: lamp1 goes from 1 to 3 and lamp2 from 0.5 to 1.5.
		transition.factor = 3;

		// Emission stops while the system is inside a listed object's bounds.
		GameObject box = Drawn("Box", Color.white);
		// Two corners make the bounds -1..1 on each axis. The smoke at x 5 is outside them, and at
		// x 0.5 inside.
		box.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, -1, -1), new Vector3(1, 1, 1) } };
		box.GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();
		ParticleSystem smoke = new GameObject("Smoke", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// Starts outside the bounds, so emission is on after the first frame.
		smoke.transform.position = new Vector3(5, 0, 0);
		smoke.gameObject.AddComponent<EmissionInsideBounds>().cube = new List<GameObject> { box };

		// The drag button's particles and line stay hidden until Play, for one particle lifetime.
		GameObject hint = new GameObject("Hint", typeof(ParticleSystem));
		// The one-lifetime run after Play is 0.5 s. 33 frames (0.55 s) pass it, and by then the
		// system has stopped and the line is hidden.
		hint.GetComponent<ParticleSystem>().startLifetime = 0.5f;
		LineDrawer line = new GameObject("Line").AddComponent<LineDrawer>();
		line.initialColor = Color.yellow;
		line.lineSize = 0.2f;
		// The line drawer's colour and width show up on its LineRenderer once the button's Play
		// runs.
		hint.AddComponent<DragButtonParticleBehaviour>().ld = line;

		// ClearParticles empties its system and the systems under it.
		ParticleSystem sparks = new GameObject("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// A child system, to check that ClearParticles also clears systems under its own.
		ParticleSystem ember = new GameObject("Ember", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ember.transform.SetParent(sparks.transform, false);

		PlayerLoop.RunFrames(1);
		Near(4f / 60f, fading.intensity, 0.001f); // from 0 at Start, 4 a second
		LineRenderer drawn = line.GetComponent<LineRenderer>();
		Assert.False(drawn.enabled);
		Assert.True(hint.GetComponent<ParticleSystem>().isPaused);
		Assert.True(smoke.enableEmission);
		// Moved inside the box, the system stops emitting within the 60 frames that follow.
		smoke.transform.position = new Vector3(0.5f, 0, 0);
		var seen = new HashSet<float>();
		for (int i = 0; i < 60; i++)
		{
			PlayerLoop.RunFrames(1);
			seen.Add(flicker.intensity);
			Assert.InRange(flicker.intensity, 0.5f, 1.5f);
		}
		Assert.InRange(seen.Count, 5, 11); // a new value about every 0.1 s
		// Exactly 2 after 61 frames: 4 per second passes 2 at 30 frames and holds there.
		Assert.Equal(2f, fading.intensity);
		// Both lamps multiplied by the factor of 3.
		Assert.Equal(3f, lamp1.intensity);
		Assert.Equal(1.5f, lamp2.intensity);
		// Inside the box's bounds.
		Assert.False(smoke.enableEmission);
		Assert.True(sparks.particleCount > 0 && ember.particleCount > 0);
		// Both the parent's and the child's particles are emptied at once, with no frame run in
		// between.
		sparks.gameObject.AddComponent<ClearParticles>().Clear();
		Assert.Equal(0, sparks.particleCount + ember.particleCount);

		// Both lamps end at 0.75, though they were at 3 and 1.5, so the result does not depend on
		// their current intensity.
		transition.OneMinus(0.25f);
		PlayerLoop.RunFrames(1);
		Assert.Equal(0.75f, lamp1.intensity);
		Assert.Equal(0.75f, lamp2.intensity);

		// Play un-pauses the particles and shows the line with the drawer's settings.
		hint.GetComponent<DragButtonParticleBehaviour>().Play();
		PlayerLoop.RunFrames(1);
		Assert.True(hint.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(drawn.enabled);
		Assert.Equal(0.2f, drawn.startWidth);
		Assert.Equal(Color.yellow, drawn.startColor);
		PlayerLoop.RunFrames(32);
		Assert.True(hint.GetComponent<ParticleSystem>().isStopped);
		Assert.False(drawn.enabled);
	}

	// LightStance and ParticleParameter are the inspector's data: what they apply to the lights, materials and particles.
	[Fact]
	public void LightStanceAppliesItsPresetAndParticleParameterScalesFromTheOriginal()
	{
		World.Reset();
		// Two lights but only one target intensity, to check how the counts are matched.
		Light l1 = new GameObject("L1", typeof(Light)).GetComponent<Light>(), l2 = new GameObject("L2", typeof(Light)).GetComponent<Light>();
		GameObject wall = Drawn("Wall", Color.white);
		Material night = Mat(Color.black), poster = Mat(Color.white);
		Texture dark = new Texture2D(1, 1);
		// Three groups, each behind its own flag: light intensities, materials swapped onto
		// objects, and textures set on materials.
		LightStance stance = new LightStance
		{
			changeLights = true, targetLights = new[] { l1, l2 }, targetIntensity = new[] { 0.2f },
			changeMaterials = true, targetObjects = new[] { wall }, targetMaterials = new[] { night },
			changeTexturesInMaterial = true, targetGeneralMaterials = new[] { poster }, targetTextures = new[] { dark },
		};
		// Config is called before ApplyState in both cases here.
		stance.Config();
		stance.ApplyState();
		Assert.Equal(0.2f, l1.intensity); // one value for lights of another count: the first for all
		Assert.Equal(0.2f, l2.intensity);
		Assert.Same(night, wall.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(dark, poster.mainTexture);
		// With empty arrays nothing is applied, and l1 keeps 0.2.
		LightStance empty = new LightStance { changeLights = true, targetLights = new Light[0], targetIntensity = new float[0] };
		empty.Config();
		empty.ApplyState();
		Assert.Equal(0.2f, l1.intensity);

		// A new system with its default start speed of 5 and start size of 1.
		ParticleSystem ps = new GameObject("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		ParticleParameter speed = new ParticleParameter { Atribute = ParticleParameter.Parameter.Velocity, Influence = 5 };
		ParticleParameter size = new ParticleParameter { Atribute = ParticleParameter.Parameter.StartSize, Influence = 2 };
		// Records the system's current value as the original that later changes scale from.
		speed.SetOriginalValue(ps);
		size.SetOriginalValue(ps);
		speed.ChangeValue(ps, 0.2f);
		speed.ChangeValue(ps, 0.4f); // from the original, not compounded
		size.ChangeValue(ps, 1.5f);
		// The values fit original × Influence × value: 5 × 5 × 0.4 = 10 and 1 × 2 × 1.5 = 3.
		Assert.Equal(10f, ps.startSpeed);
		Assert.Equal(3f, ps.startSize);
	}
	// ---- 6. camera image effects ----

	// The canvas image the effects draw into, registered as "CameraEffectImage" the way the scene registers it.
	static Image EffectImage()
	{
		// The name is the key the effects look the image up by.
		GameObject go = new GameObject("CameraEffectImage", typeof(RectTransform), typeof(Image));
		// Inactive while the registration component and its dependents list are set. On activation
		// it registers with the list already in place.
		go.SetActive(false);
		go.AddComponent<RegisterReference>().inactiveDependents = new List<RegisterReference>();
		go.SetActive(true);
		return go.GetComponent<Image>();
	}

	static T OnCamera<T>(string name, Color background) where T : MonoBehaviour
	{
		// Each effect camera has its own background colour, so its renders can be told apart from
		// the main camera's.
		Camera cam = new GameObject(name, typeof(Camera)).GetComponent<Camera>();
		cam.backgroundColor = background;
		return cam.gameObject.AddComponent<T>();
	}

	[Fact]
	public void CameraEffectsBlurIntoTheRegisteredImageAndCaptureOntoMaterials()
	{
		World.Reset();
		// A 16×12 screen, so captures and full-screen textures are 16 pixels wide.
		PlayerLoop.SetScreenSize(16, 12);
		Image output = EffectImage();
		Camera main = World.MainCamera(new Vector3(0, 0, -10), Vector3.zero);
		main.backgroundColor = Color.black;

		// CustomBlur: while K is held, each rendered frame is read, blurred (edges left out) and shown.
		CustomBlur blur = main.gameObject.AddComponent<CustomBlur>();
		// Enabled, but it draws only while K is held, so the target material has no texture until
		// then.
		blur.applyBlur = true;
		blur.ammount = 2;
		blur.targetMaterial = Mat(Color.white);
		// CustomCompositeBlur: once the main camera has held still 0.2 s, one composite; a move starts it over. Its camera
		// renders into the blurred texture, the active one while its render messages run; near pixels shown tinted.
		CustomCompositeBlur composite = OnCamera<CustomCompositeBlur>("BlurCamera", Color.gray);
		// The blur camera renders into this texture. The composite is built from it and from
		// normalImage.
		composite.blurredTexture = new RenderTexture(16, 12, 24);
		composite.GetComponent<Camera>().targetTexture = composite.blurredTexture;
		composite.blurArea = CustomCompositeBlur.BlurSection.Near;
		composite.viewBlurArea = true;
		composite.normalImage = new RenderTexture(16, 12, 24);
		composite.normalCamera = main;
		composite.targetMaterial = Mat(Color.white);
		// Shown while a composite is pending and hidden once one is made.
		composite.loadingIndicator = new GameObject("Loading");
		// CustomCompositeCloseBlur: a composite every other frame.
		CustomCompositeCloseBlur close = OnCamera<CustomCompositeCloseBlur>("CloseCamera", Color.gray);
		// 8×6 textures, so this effect's output can be told from the 16-wide ones by its width.
		close.blurredTexture = new RenderTexture(8, 6, 24);
		close.normalImage = new RenderTexture(8, 6, 24);
		close.normalCamera = main;
		close.targetMaterial = Mat(Color.white);
		// SetTextureFromCapture puts ScreenToTexture's capture on a copy of its material, or on its image.
		ScreenToTexture capture = new GameObject("Capture").AddComponent<ScreenToTexture>();
		GameObject screen = Drawn("Screen", Color.white);
		screen.AddComponent<SetTextureFromCapture>().source = capture;
		// Kept so the test can see that the capture goes on a copy and the shared material is
		// replaced, not changed in place.
		Material screenShared = screen.GetComponent<Renderer>().sharedMaterial;
		GameObject photo = new GameObject("Photo", typeof(RectTransform), typeof(Image));
		SetTextureFromCapture toImage = photo.AddComponent<SetTextureFromCapture>();
		toImage.source = capture;
		toImage.isInterface = true;

		// After 2 frames the capture has a texture, and both readers have taken it.
		PlayerLoop.RunFrames(2);
		Assert.True(capture.gotATexture);
		Texture2D shot = capture.GetTexture();
		Assert.Equal(16, shot.width);
		// The texture is set under "_MainTexture" on the copy.
		Assert.Same(shot, screen.GetComponent<Renderer>().sharedMaterial.GetTexture("_MainTexture"));
		Assert.NotSame(screenShared, screen.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(capture.GetSprite(), photo.GetComponent<Image>().sprite);
		Assert.Null(blur.targetMaterial.mainTexture); // K not held
		// Updated every other frame: new at the next frame, unchanged at the one after.
		Texture closeFirst = close.targetMaterial.mainTexture;
		Assert.Equal(8, closeFirst.width);
		PlayerLoop.RunFrames(1);
		Texture closeNext = close.targetMaterial.mainTexture;
		Assert.NotSame(closeFirst, closeNext);
		PlayerLoop.RunFrames(1);
		Assert.Same(closeNext, close.targetMaterial.mainTexture); // skipped frame
		Assert.Null(composite.targetMaterial.mainTexture);

		Assert.DoesNotContain("Exception", World.Log(() => PlayerLoop.RunFrames(12))); // 0.25 s still
		Texture2D first = (Texture2D)composite.targetMaterial.mainTexture;
		Assert.NotNull(first);
		Assert.Equal(16, first.width);
		Assert.Equal(0.6f, first.GetPixel(8, 6).b, 0.01f); // blended: the mask's pixels tinted
		Assert.Equal(0f, first.GetPixel(1, 6).a); // the border is left
		Assert.False(composite.loadingIndicator.activeSelf);
		PlayerLoop.RunFrames(10);
		Assert.Same(first, composite.targetMaterial.mainTexture); // still: no new composite
		// Moving the main camera starts the composite over. The indicator shows until a new one is
		// made.
		main.transform.position = new Vector3(1, 0, -10);
		PlayerLoop.RunFrames(1);
		Assert.True(composite.loadingIndicator.activeSelf);
		// 40 frames let the camera hold still past 0.2 s again, so a different composite replaces
		// the first.
		PlayerLoop.RunFrames(40);
		Assert.NotSame(first, composite.targetMaterial.mainTexture);
		Assert.False(composite.loadingIndicator.activeSelf);

		// The close blur is switched off before the K frame.
		close.enabled = false;
		// K held: on this frame the rendered image is read, blurred and shown.
		PlayerLoop.SetKey(KeyCode.K, true);
		PlayerLoop.RunFrames(1);
		Texture2D blurred = (Texture2D)blur.targetMaterial.mainTexture;
		Assert.Equal(16, blurred.width);
		Assert.Equal(0f, blurred.GetPixel(0, 5).a); // the edge is not written
		Assert.Equal(1f, blurred.GetPixel(8, 5).a); // written by the blur
		// The blurred texture is also the registered image's sprite texture.
		Assert.Same(blurred, output.sprite.texture);
	}
}
