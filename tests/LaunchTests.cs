/*
 * Launch-time tests. A first run must seed the preferences and the saved data, then play the
 * tutorial through its rewind lesson into a live run. Malformed saved data must load without an
 * exception, and a later run must open the start menu instead of the tutorial. Each test drives
 * the game with text commands and reads back labels, preferences and the captured log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchCreatesPreferencesAndRunsTheTutorial()
	{
		Host.Launch(1);
		Assert.Equal(100, Pref("bank"));
		Assert.Equal(1, Pref("rewind_tokens"));
		Assert.Contains("\"circus_deaths\":0", PlayerPrefs.GetString("data"));
		Run("wait 2");
		Assert.Equal("You are the cube.", Text("TutorialLabel"));
		// The start event is logged between 2 and 3.5 seconds in, after the first tutorial label
		// has appeared.
		Assert.DoesNotContain("LogEvent TutorialStarted", Output());
		Run("wait 1.5");
		Assert.Contains("[GoogleAnalytics] LogEvent TutorialStarted Gameplay", Output());

		// The obstacle falls onto the cube: "try again." and it goes back up.
		Run("wait 6");
		Transform obstacle = Clones("TutorialCube").Single().transform;
		float y = obstacle.position.y;
		Run("hit TutorialCube", "wait 0.5");
		Assert.Equal("try again.", Text("TutorialLabel"));
		Assert.True(RewindManager.RewindStarted);
		// The rewind eases in from standing still.
		Assert.InRange(obstacle.position.y, y, y + 0.5f);
		Run("wait 1");
		Assert.True(obstacle.position.y > y + 1);
		Run("wait 1");
		Assert.False(RewindManager.RewindStarted);

		Run("enter TutorialDone", "wait 6");
		Assert.Equal("Let the journey begin.", Text("TutorialLabel"));
		Run("wait 2");
		Assert.NotEmpty(Clones("Cube"));
		Assert.NotEqual("0", Text("Points"));
	}

	[Fact]
	public void SavedDataThatIsNoObjectLoadsAsCorrupted()
	{
		// "[1]" is valid JSON but an array rather than an object, so loading must fall back to
		// defaults such as zero play time instead of throwing.
		PlayerPrefs.SetString("data", "[1]");
		Host.Launch(1);
		Assert.DoesNotContain("Exception in playerController.Start", Output());
		Assert.Equal(0, PreferencesManager.Instance.GetFloat("time_played"));
	}

	[Fact]
	public void LaterLaunchShowsTheStartMenu()
	{
		Host.Launch(1);
		Host.Launch(2);
		Run("wait 2");
		Assert.Equal(1, Alpha("StartPanel"));
		Assert.False(Obj("TutorialPanel").active);
		Assert.Contains("[AdMob] createBanner", Output());
		Run("wait 2");
		Assert.Contains("[GoogleAnalytics] LogScreen StartPanel", Output());
	}
}
