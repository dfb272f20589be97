/*
 * Checks two behaviours through the simulated player loop: a style choice read back after
 * PlayerLoop.Reset restarts on the same data folder, and RotateConstantly turning its object about
 * y until Stop.
 */
using UnityEngine;
using Xunit;

// The project's own code as the player joins it: saved choices and per-frame behaviours.
public class EngineTests
{
	[Fact]
	public void StyleChoiceSurvivesARestart()
	{
		string data = World.Reset();
		Assert.Equal(StyleManager.Style.Default, StyleManager.currentStyle);
		StyleManager.currentStyle = StyleManager.Style.DarkStyle;

		PlayerLoop.Reset(data);
		Assert.Equal(StyleManager.Style.DarkStyle, StyleManager.currentStyle);
	}

	[Fact]
	public void RotateConstantlyTurnsItsObjectEachFrame()
	{
		World.Reset();
		RotateConstantly rotator = new GameObject("Spinner").AddComponent<RotateConstantly>();
		rotator.degreesPerSecond = 90f;

		PlayerLoop.RunFrames(60);
		// 60 frames at 90 degrees per second give 90 degrees, so each frame advances a sixtieth of
		// a second.
		Assert.Equal(90f, rotator.transform.eulerAngles.y, 1);

		rotator.Stop();
		PlayerLoop.RunFrames(30);
		Assert.Equal(90f, rotator.transform.eulerAngles.y, 1);
	}
}
