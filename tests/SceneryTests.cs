/*
 * Scenery tests. Background scenarios spin, pulse or hide the six background cubes and start or
 * stop particles. The sixteen pattern cubes respond to beat, colour, shape and rotation commands,
 * and the camera effects toggle on and off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	/// <summary>
	/// Enumerating a Transform yields its direct children, so this returns the background cubes in
	/// hierarchy order.
	/// </summary>
	static Transform[] BackgroundCubes() { return Obj("BackgroundCubes").transform.Cast<Transform>().ToArray(); }

	[Fact]
	public void BackgroundScenariosTurnAndScaleTheCubes()
	{
		Menu();
		Run("send Background Enable", "send Background Scenario 4", "wait 0.1");
		Transform[] cubes = BackgroundCubes();
		Assert.Equal(6, cubes.Length);
		Quaternion turned = cubes[1].rotation;
		Run("wait 0.15");
		Assert.NotEqual(turned.w, cubes[1].rotation.w);
		// Scenario 4 pulses the even ones between 1.2 and 0.5, half a second each way.
		Assert.InRange(cubes[0].localScale.x, 0.6f, 1.1f);
		Assert.Equal(1.2f, cubes[1].localScale.x, 3);
		// At 0.25 s into scenario 4, even cube 0 is partway down while odd cube 1 holds 1.2; after
		// another 0.25 s cube 0 has nearly reached 0.5.
		Run("wait 0.25");
		Assert.InRange(cubes[0].localScale.x, 0.45f, 0.56f);
		Run("send Background Scenario 8", "wait 0.5");
		// Scenario 8 shrinks the cubes to nothing and plays the first background particles;
		// scenario 0 restores scale 1 and stops them.
		Assert.Equal(0, cubes[0].localScale.x);
		Assert.True(Get<ParticleSystem>("BackgroundParticles1").isPlaying);
		Run("send Background Scenario 0", "wait 0.5");
		Assert.Equal(1, cubes[0].localScale.x);
		Assert.False(Get<ParticleSystem>("BackgroundParticles1").isPlaying);
	}

	[Fact]
	public void PatternCubesPulseColourTurnAndChangeShapeToTheLast()
	{
		Menu();
		GameObject[] cubes = Obj("PatternCubes").transform.Cast<Transform>().Select(t => t.gameObject).ToArray();
		Assert.Equal(16, cubes.Length);
		GameObject last = cubes[15];
		// The beats pulse the two halves in turn, the last cube too.
		Assert.Contains(Enumerable.Range(0, 6), i => Host.Execute("wait 0.1") && last.transform.localScale.x != 1);
		Run("send PatternCubes Colour", "wait 0.5");
		Assert.NotEqual(Color.white.g, last.GetComponent<UISprite>().color.g);
		Run("send PatternCubes TweakAlpha 0.4", "send PatternCubes UnColour");
		// UnColour returns the cube to white but keeps the 0.4 alpha set just before it.
		Assert.Equal(new Color(1, 1, 1, 0.4f), last.GetComponent<UISprite>().color);
		Run("send PatternCubes Triangulate");
		Assert.All(cubes, c => Assert.Equal("triangle2", c.GetComponent<UISprite>().spriteName));
		Run("send PatternCubes Rot");
		// Rot enables rotation on half the cubes, 8 of 16, and the last cube is among them.
		Assert.Equal(8, cubes.Count(c => c.GetComponent<rotationCont>().enabled));
		Assert.True(last.GetComponent<rotationCont>().enabled);
	}

	[Fact]
	public void CameraEffectsToggle()
	{
		Menu();
		// Glitch is toggled twice and so ends off, while vignetting and distortion, toggled once
		// each, end on.
		Run("send Camera toggleVignetting", "send Camera toggleGlitch", "send Camera toggleGlitch", "send Camera toggleDisorted");
		Assert.True(Get<Vignetting>("Camera").enabled);
		Assert.False(Get<GlitchEffect>("Camera").enabled);
		Assert.True(Get<CameraFilterPack_TV_Distorted>("Camera").enabled);
	}
}
