/*
 * Ends runs in several ways and checks what game over does with them: the score paid into the
 * bank, the death count, the best score and its leaderboard entry, the score doubler,
 * interstitials on every third death, per-event death counts, sharing, and the again button's
 * prompt once the panel has been left showing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests : GameTest
{
	[Fact]
	public void GameOverAddsUpTheRun()
	{
		Play();
		Run("wait 3", "hit Cube", "wait 3.5");
		Assert.False(Player.playing);
		float score = float.Parse(Text("GameOverScore"));
		Assert.True(score > 3);
		// The bank started at 100 and gains the whole part of the score, so a score of 4.37 leaves
		// 104.
		Assert.Equal(100 + (int)score, Pref("bank"));
		Assert.Equal(1, Pref("deaths"));
		Assert.Equal("new highscore!", Text("GameOverBestScore"));
		Assert.Equal(score, PlayerPrefs.GetFloat("bestScore"), 2);
		// 100 buys the first level of each upgrade.
		Assert.Equal("3", Text("AvailableForPurchaseCount"));
		// The leaderboard takes the score in hundredths, so 4.37 is sent as 437.
		Assert.Contains("[PlayGameServices] submitScore leaderboard-best " + (int)(score * 100), Output());

		// A run that falls short of the best shows the best, and the doubler doubles it.
		PreferencesManager.Instance.setInt("score_doubler", 1);
		PreferencesManager.Instance.setInt("bank", 0);
		Run("send Player hideTitle", "send Player onAnimComplete", "wait 1.2", "send Player GameOver");
		float second = float.Parse(Text("GameOverScore"));
		Assert.Equal((int)second, Pref("bank"));
		// With the doubler on, the game-over score is twice the on-screen points, within rounding.
		Assert.Equal(2 * float.Parse(Text("Points")), second, 0.11f);
		Assert.Equal("best: " + score.ToString("f2"), Text("GameOverBestScore"));
		Assert.Equal("", Text("AvailableForPurchaseCount"));
	}

	[Fact]
	public void EveryThirdDeathShowsAnInterstitialUnlessTheBestWasBeaten()
	{
		Play();
		PlayerPrefs.SetFloat("bestScore", 1000);
		for (int death = 1; death <= 6; death++)
		{
			Output();
			Run("send Player hideTitle", "send Player onAnimComplete", "wait 1", "send Player GameOver", "wait 1.5");
			// The best of 1000 is never beaten, so deaths 3 and 6 show an ad and the others do
			// not.
			Assert.Equal(death % 3 == 0, Output().Contains("[Chartboost] showInterstitial"));
		}
		PlayerPrefs.SetFloat("bestScore", 0);
		// Eight earlier deaths make this the ninth, a third death, yet a best of 0 is beaten, so
		// no ad shows.
		PreferencesManager.Instance.setInt("deaths", 8);
		Run("send Player hideTitle", "send Player onAnimComplete", "wait 1", "send Player GameOver", "wait 1.5");
		Assert.DoesNotContain("showInterstitial", Output());
	}

	[Fact]
	public void ADeathInAnEventCountsForThatEvent()
	{
		Play();
		Player.firstTierEventQueue = new[] { 2, 2, 2, 2 };
		Player.pointsToLvlUp = 100;
		Run("wait 4", "send Player GameOver");
		Assert.Equal("Circus", Text("EventName"));
		Assert.Equal(1, Pref("circus_deaths"));
		Run("wait 1", "send Player hideTitle", "send Player onAnimComplete", "wait 1");
		Player.pointsToLvlUp = 100;
		Run("wait 3");
		// The next visit to the circus shows the death recorded there earlier.
		Assert.Equal("you died 1 times here", Text("EventDeaths"));
	}

	[Fact]
	public void TheScoreCanBeShared()
	{
		Play();
		Run("wait 2", "send Player GameOver");
		string score = Text("GameOverScore");
		Output();
		Run("send ShareButton OnClick");
		string o = Output();
		Assert.Contains("putExtra EXTRA_TEXT, I scored " + score + " points!", o);
		Assert.Contains("startActivity", o);
		Assert.Contains("[GoogleAnalytics] LogEvent Share", o);
	}

	[Fact]
	public void AGameOverPanelLeftShowingEncouragesAnotherRun()
	{
		Play();
		Run("send Player GameOver", "wait 2");
		Assert.False(Get<TweenScale>("AgainButtonCircle").enabled);
		Run("wait 1.5");
		Assert.True(Get<TweenScale>("AgainButtonCircle").enabled);

		Play();
		Get<IfPanelVisibleForTime>("GameOverPanel").action = IfPanelVisibleForTime.Action.disable;
		// With the action set to disable, the same 3.5 seconds on the panel hide the circle
		// instead of starting its tween.
		Run("send Player GameOver", "wait 2");
		Assert.True(Obj("AgainButtonCircle").active);
		Run("wait 1.5");
		Assert.False(Obj("AgainButtonCircle").active);
	}
}
