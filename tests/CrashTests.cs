/*
 * Plays runs through the test commands and checks what a crash leads to. A graze that does not end
 * the run, a direct hit that opens the revive offer with the game frozen, and a rewind paid in
 * tokens are each followed by their effects on the player, the panels and the saved preferences.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CrashTests : GameTest
{
	[Fact]
	public void ASideGrazeBumpsAndASecondWithinTheCooldownEndsTheRun()
	{
		Play();
		Run("wait 3", "hit Cube 0", "wait 0.3");
		Assert.True(Player.playing);
		Assert.NotEmpty(Clones("Bump"));
		// The first graze comes 0.8 seconds before this one and the run goes on, while the next,
		// only 0.2 seconds later, ends it.
		Run("wait 0.5", "hit Cube 0");
		Assert.True(Player.playing);
		Run("wait 0.2", "hit Cube 0");
		Assert.False(Player.playing);
		Assert.Equal(1, Alpha("GameOverPanel"));
	}

	[Fact]
	public void ADirectHitOffersTheReviveUntilItsCountdownEnds()
	{
		Play();
		Run("wait 3", "hit Cube", "wait 1");
		Assert.True(Player.playing);
		Assert.Equal(1, Alpha("RevivePanel"));
		// With timeScale at 0, scaled time stands still, so the countdown runs on real time: one
		// second in, the circle is about two thirds full, which fits a countdown of about three
		// seconds that is over by the 3.5-second mark.
		Assert.Equal(0, Time.timeScale);
		Assert.InRange(Get<UISprite>("ReviveCircle").fillAmount, 0.6f, 0.7f);
		Run("wait 2.5");
		Assert.False(Player.playing);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Obj("GameOverPanel").activeInHierarchy);
	}

	[Fact]
	public void ARewindWithATokenPutsBackTheScoreAndTheBlocks()
	{
		Host.Launch(1);
		Host.Launch(2);
		// A history shorter than a rewind, which the first rewind uses up.
		Get<RewindManager>("RewindManager").historyLength = 60;
		Run("wait 2", "send Player hideTitle", "send Player onAnimComplete", "wait 5");
		Transform block = Clones("Cube").OrderBy(c => c.transform.position.y).First().transform;
		float y = block.position.y;
		float score = float.Parse(Text("Points"));
		// The rewind costs the one token and lowers the score, and the lowest block goes back up
		// by more than 3 units.
		Run("hit Cube", "wait 0.5", "send Player RewindCall", "wait 0.8");
		Assert.True(RewindManager.RewindStarted);
		Assert.Equal(0, Pref("rewind_tokens"));
		Assert.True(float.Parse(Text("Points")) < score - 0.5f);
		Assert.True(block.position.y > y + 3);
		// During the rewind a fresh hit is only logged as ignored, which RunAndRead captures.
		Assert.Contains("The collision of Cube(Clone) is ignored.", RunAndRead("hit Cube"));
		Run("wait 1");
		Assert.False(RewindManager.RewindStarted);
		Assert.True(Player.playing);

		// The next rewind of the run costs two tokens; with one, the quick shop slides in.
		PreferencesManager.Instance.setInt("rewind_tokens", 1);
		// Holding one token against a price of two, the rewind button hides and the ad and give-up
		// buttons show instead.
		Run("wait 4", "hit Cube", "wait 0.1");
		Assert.Equal("x 2", Text("RewindPrice"));
		Assert.False(Obj("RewindButton").active);
		Assert.True(Obj("WatchAdButton").active && Obj("GiveUpButton").active);
		Run("send Player RewindCall", "wait 1.2");
		Assert.Equal(1, Pref("rewind_tokens"));
		Assert.Equal(0, Obj("QuickShopPanelWidgets").transform.position.x, 1);
		Assert.Equal(-450, Obj("RevivePanelWidgets").transform.position.x, 1);
		Assert.False(RewindManager.RewindStarted);

		// With two it rewinds, from its first step at its own speed, though the last rewind used up the history.
		PreferencesManager.Instance.setInt("rewind_tokens", 2);
		block = Clones("Cube").OrderBy(c => c.transform.position.y).First().transform;
		y = block.position.y;
		Run("send Player RewindCall", "wait 0.1");
		Assert.InRange(block.position.y, y, y + 2);
		Run("wait 1.5");
		Assert.False(RewindManager.RewindStarted);
	}

	string RunAndRead(string command)
	{
		// Draining the output first leaves only what this one command prints.
		Output();
		Run(command);
		return Output();
	}
}
