/*
 * Menu tests. Escape and the app's pause and resume drive the pause, game-over and start panels
 * and finally quit the app. Upgrades either charge the bank or slide in the not-enough-money
 * panel, and the sound, music and bank widgets track their preferences. Play() and Menu() start
 * from a fresh bank of 100.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void EscapeAndTheAppsPausePauseResumeGoBackAndQuit()
	{
		Play();
		Run("wait 2", "key escape");
		Assert.True(Obj("PausePanel").active);
		Assert.Equal(0, Time.timeScale);
		Run("key escape", "wait 1.5");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Obj("PausePanel").active);

		Run("pause");
		Assert.True(Obj("PausePanel").active);
		// The play time recorded so far is already above 3 after the 2 + 1.5 seconds of unpaused
		// waiting.
		Assert.True(PreferencesManager.Instance.GetFloat("time_played") > 3);
		Run("resume", "key escape", "wait 1");

		// On the game over panel escape goes back to the menu, and on the menu it quits.
		Run("send Player GameOver", "wait 1", "key escape", "wait 2.5");
		Assert.Equal(1, Alpha("StartPanel"));
		Assert.False(Player.playing);
		Run("wait 1");
		// This passes only if one of the commands returns false once escape has quit the app; &&
		// skips the wait when the key already returned false.
		Assert.False(Host.Execute("key escape") && Host.Execute("wait 1"));
		Assert.Contains("[Dataspin] EndSession", Output());
	}

	[Fact]
	public void UpgradesTakeTheirPriceOrSlideInTheNotEnoughMoneyPanel()
	{
		Menu();
		Assert.Equal("$100", Child<UILabel>("Upgrade_cubesize", "Price").text);
		Run("send Upgrade_cubesize OnClick");
		// The first level costs the whole starting bank (100 - 100 = 0). The next level then costs
		// $250, and the slider stands at 0.25, one of four levels.
		Assert.Equal(0, Pref("bank"));
		Assert.Equal(1, Pref("cubesize"));
		UILabel desc = Child<UILabel>("Upgrade_cubesize", "Desc");
		UISlider slider = Child<UISlider>("Upgrade_cubesize", "Slider");
		Assert.Equal("$250", Child<UILabel>("Upgrade_cubesize", "Price").text);
		Assert.Equal("2.5% off", desc.text);
		Assert.Equal(0.25f, slider.value);

		Run("send Upgrade_cubesize OnClick", "wait 1");
		Assert.Equal(1, Pref("cubesize"));
		// With an empty bank the level stays at 1 and the panel slides from x = -600 to 0.
		Assert.Equal(0, Obj("NotEnoughMoneyPanel").transform.localPosition.x, 1);
		Run("send HideNotEnoughMoneyPanel OnClick", "wait 1");
		Assert.Equal(-600, Obj("NotEnoughMoneyPanel").transform.localPosition.x, 1);

		PreferencesManager.Instance.setInt("cubesize", 4);
		Assert.Equal("MAX", desc.text);
		Assert.Equal(1, slider.value);
		PreferencesManager.Instance.setInt("bank", 5000);
		Run("send Upgrade_cubesize OnClick");
		// At level 4 the upgrade is maxed, so even a bank of 5000 is left untouched.
		Assert.Equal(5000, Pref("bank"));
	}

	[Fact]
	public void TogglesAndLabelsFollowThePreferences()
	{
		Menu();
		Assert.Equal("$100", Text("BankLabel"));
		Assert.Equal("x1", Text("RewindTokensLabel"));
		Run("send MusicToggle OnClick");
		Assert.Equal(-1, Pref("music"));
		Assert.Equal(0.3f, Alpha("MusicToggle"), 2);
		Run("send Player hideTitle", "send Player onAnimComplete", "wait 1");
		Assert.Equal(0, Get<AudioSource>("Player").volume);
		Run("send SoundsToggle OnClick");
		Assert.Equal(-1, Pref("sounds"));
		// This drains earlier output so that the next Output() holds only what hideTitle logs.
		Output();
		Run("send Player hideTitle");
		Assert.DoesNotContain("[Sound]", Output());
		Run("send SoundsToggle OnClick");
		Assert.Equal(1, Pref("sounds"));
		Assert.Equal(1, Alpha("SoundsToggle"));
		PreferencesManager.Instance.addInt("bank", 23);
		Assert.Equal("$123", Text("BankLabel"));
	}
}
