/*
 * Gameplay tests. They cover falling blocks and the rising score, touch steering and the dodge
 * counter. They also cover the timed switch into a queued event and back into a calm phase, and
 * the shuffle that orders event queues.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	[Fact]
	public void BlocksFallTheScoreRisesAndTheCubeFollowsTheFinger()
	{
		Play();
		Run("wait 3");
		GameObject block = Clones("Cube").First();
		float y = block.transform.position.y;
		float score = float.Parse(Text("Points"));
		Run("touch 100 300", "wait 1");
		// A touch low on the left pulls the player past x = -1.5 while blocks keep falling and
		// points keep rising.
		Assert.True(block.transform.position.y < y);
		Assert.True(float.Parse(Text("Points")) > score);
		float x = Obj("Player").transform.position.x;
		Assert.True(x < -1.5f);
		// The top tenth of the screen does not steer.
		Run("touch 650 1200", "wait 1");
		Assert.Equal(x, Obj("Player").transform.position.x, 2);
		Run("touch 650 1000", "wait 1");
		Assert.True(Obj("Player").transform.position.x > 1.5f);
	}

	[Fact]
	public void DodgedCountsEachBlockThatPassedOnce()
	{
		Play();
		Run("wait 4");
		Assert.NotEmpty(Clones("Cube"));
		Assert.Equal(0, Player.dodgedCount);
		Run("wait 4");
		int passed = Player.dodgedCount;
		// No block has passed the player after 4 s; by 8 s between one and eight have, and game
		// over saves exactly that count.
		Assert.InRange(passed, 1, 8);
		Run("hit Cube", "send Player GameOver");
		Assert.Equal(passed, Pref("dodged"));
	}

	/// <summary>
	/// These are the event titles, indexed by the ids that the event queues hold, so id 1 shows as
	/// Slalom.
	/// </summary>
	static readonly string[] names = { "Tunnel", "Slalom", "Circus", "Betrayal", "Inversion", "Squaring", "Meteor Storm", "Blizzard" };

	[Fact]
	public void ProgressStartsTheQueuedEventAndItsEndStartsACalmPhase()
	{
		Play();
		Run("wait 13");
		// There is no event yet at 13 s; the first queued event takes over by 15 s and turns the
		// background white.
		Assert.Equal("", Text("EventName"));
		Run("wait 2");
		int queued = Player.firstTierEventQueue[0];
		Assert.Equal(names[queued], Text("EventName"));
		Assert.Equal(Color.white, Get<UISprite>("SolidBackground").color);
		Run("wait 3");
		Assert.Contains("LogEvent " + names[queued] + " Gameplay", Output());
		Run("wait 2");
		Assert.DoesNotContain(Clones("Cube"), c => c.transform.parent == Obj("CubesParent").transform);
		float difficulty = Player.difficulty;
		Run("enter End", "wait 0.1");
		Assert.Equal(1, Pref("events_survived_total"));
		// Ending the event counts it as survived, adds 35 to the difficulty, turns the background
		// black and lets normal cubes spawn again within a second.
		Assert.Equal(difficulty + 35, Player.difficulty);
		Assert.Equal(Color.black, Get<UISprite>("SolidBackground").color);
		Run("wait 1");
		Assert.NotEmpty(Clones("Cube"));
	}

	[Fact]
	public void TheNinthEventIsFollowedByACalmPhase()
	{
		Play();
		SetField(Player, "goalIterator", 16);
		Player.pointsToLvlUp = 100;
		Player.thirdTierEventQueue = new[] { 1, 1, 1, 1, 1, 1, 1, 1 };
		Run("wait 4");
		Assert.Equal("Slalom", Text("EventName"));
		Run("enter eventEnd", "wait 2");
		Assert.False((bool)Field(Player, "isEvent"));
		// With the counter at 16 and every third-tier slot holding id 1, the event is Slalom. Its
		// end moves the counter on by two, to 18, and cubes spawn again instead of another event
		// starting.
		Assert.Equal(18, (int)Field(Player, "goalIterator"));
		Assert.NotEmpty(Clones("Cube"));
	}

	[Fact]
	public void ShuffleCanLeaveAnEventInItsSlot()
	{
		Host.Launch(3);
		// Within 50 shuffles of 0..3, the last and the first element each stay in place at least
		// once, so the shuffle may leave an element where it was.
		Assert.Contains(Enumerable.Range(0, 50), i => playerController.ShuffleArray(new[] { 0, 1, 2, 3 })[3] == 3);
		Assert.Contains(Enumerable.Range(0, 50), i => playerController.ShuffleArray(new[] { 0, 1, 2, 3 })[0] == 0);
	}
}
