/*
 * Service tests. Codes typed into the code field switch debug tools and redeem coupons, and
 * rewarded videos pay a token, cash or a rewind. Removing ads stops interstitials and banners, and
 * sign-in, scores and achievements reach the game service. Most assertions read the captured log,
 * so each step drains it first.
 */
using UnityEngine;
using Xunit;

public class ServiceTests : GameTest
{
	/// <summary>
	/// This drains earlier output, types the code and submits it, then returns only the log lines
	/// that the submission produced.
	/// </summary>
	string Code(string code)
	{
		Output();
		Run("type CodeLabel " + code, "send Codes OnSubmit");
		return Output();
	}

	[Fact]
	public void DebugCodesSwitchTheirTools()
	{
		Menu();
		Code("testmode_on");
		Assert.Equal(1, Alpha("DebugPanel"));
		Assert.True(Get<UIPanel>("DebugPanel").enabled);
		Code("testmode_off");
		Assert.False(Get<UIPanel>("DebugPanel").enabled);
		Code("fps_on");
		Run("wait 0.5");
		// Half a second after fps_on the counter reads 60.00.
		Assert.Equal("60.00", Text("FPSLabel"));
		Code("cheatmode");
		Assert.True(Player.cheatMode);
		Assert.Contains("[EtceteraAndroid] askForReviewNow", Code("ask"));
		Assert.Contains("[GoogleIAB] consumeProduct tokens_10: not owned", Code("consume_tokens_10"));
		// The store records the last product id it was asked to consume, even when that product is
		// not owned.
		Assert.Equal("tokens_10", Get<InAppPurchasingManager>("Store").lastSku);
	}

	[Fact]
	public void CouponsAreCheckedAndTheirResultShown()
	{
		Menu();
		Code("GOLD");
		// GOLD adds 250 to the starting 100, giving 350. The notice is fully shown by 0.5 s and
		// faded out by 3 s.
		Assert.Equal(350, Pref("bank"));
		Assert.Equal("you got 250$", Text("NotificationLabel"));
		Run("wait 0.5");
		Assert.Equal(1, Alpha("NotificationLabel"));
		Run("wait 2.5");
		Assert.Equal(0, Alpha("NotificationLabel"));
		Code("TOKENS");
		Assert.Equal("you got 3 rewinds!", Text("NotificationLabel"));
		Code("GEMS");
		Assert.Equal("you got 3 gems", Text("NotificationLabel"));
		Code("DOUBLE");
		Assert.Equal(1, Pref("score_doubler"));
		Code("BROKEN");
		Assert.Equal("Wrong code!", Text("NotificationLabel"));
		// An unrecognized code is logged as a custom event and named in the notice, and no failed
		// code changes the bank.
		Assert.Contains("[Dataspin] CustomEvent 103", Code("NOPE"));
		Assert.Equal("Coupon NOPE is not valid.", Text("NotificationLabel"));
		Assert.Equal(350, Pref("bank"));
	}

	[Fact]
	public void RewardedVideosGiveATokenCashOrTheRewind()
	{
		Menu();
		Run("send Ads setRewindAction free_token", "wait 0.5");
		// The token reward raises the tokens from 1 to 2, and the cash reward raises the bank from
		// 100 to 200.
		Assert.Equal(2, Pref("rewind_tokens"));
		Assert.Equal("You got rewind token x1", Text("NotificationLabel"));
		Run("send Ads setRewindAction free_cash", "wait 0.5");
		Assert.Equal(200, Pref("bank"));

		Run("send Player hideTitle", "send Player onAnimComplete", "wait 3", "hit Cube", "wait 0.5");
		Run("send Ads setRewindAction rewind", "wait 0.5");
		Assert.True(RewindManager.RewindStarted);
		// A rewind paid for by an ad starts without spending a token, and play resumes within 3 s.
		Assert.Equal(2, Pref("rewind_tokens"));
		Assert.Contains("LogEvent RewindForAd Monetization", Output());
		Run("wait 3");
		Assert.True(Player.playing);

		Application.internetReachability = NetworkReachability.NotReachable;
		Run("send Ads setRewindAction free_cash");
		Assert.Equal("Check internet connection.", Text("NotificationLabel"));
		// Without connectivity the cash reward is refused with a notice, and the bank stays at
		// 200.
		Assert.Equal(200, Pref("bank"));
	}

	[Fact]
	public void NoBannerOrInterstitialOnceAdsAreRemoved()
	{
		Menu();
		Output();
		Run("send Ads showInterstitialAd", "send Ads showBanner");
		string shown = Output();
		Assert.Contains("[Chartboost] showInterstitial", shown);
		Assert.Contains("[AdMob] createBanner", shown);
		PreferencesManager.Instance.setInt("remove_ads", 2316115);
		Output();
		Run("send Ads showInterstitialAd", "send Ads showBanner");
		string after = Output();
		// Matching the substring covers any interstitial call, not just the show call.
		Assert.DoesNotContain("Interstit", after);
		Assert.DoesNotContain("createBanner", after);
	}

	[Fact]
	public void SignInScoreAndAchievementsReachTheGameService()
	{
		Host.Launch(1);
		string o = Output();
		Assert.Contains("[PlayGameServices] attemptSilentAuthentication", o);
		Assert.Contains("[Dataspin] RegisterGooglePlusId local-player", o);
		Host.Launch(2);
		Run("wait 2", "send Player hideTitle", "send Player onAnimComplete", "wait 3", "send Player GameOver");
		o = Output();
		// The submitted score is the shown game-over score times 100, truncated, so 2.5 is sent as
		// 250.
		Assert.Contains("[PlayGameServices] submitScore leaderboard-best " + (int)(float.Parse(Text("GameOverScore")) * 100), o);
		Assert.Contains("[PlayGameServices] unlockAchievement achievement-17", o);
		Assert.Contains("[PlayGameServices] incrementAchievement achievement-18 1", o);
	}
}
