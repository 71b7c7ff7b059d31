/*
 * Handles the text typed into a code-entry label. OnSubmit checks the label against fixed commands
 * that switch debug and FPS displays, set controller modes, open review prompts, call ad methods
 * or consume Google purchases. Any other text goes to Dataspin as a coupon. The answer comes back
 * through Dataspin events, which are subscribed only while the component is enabled: an accepted
 * coupon stores an integer preference and shows a notification, and a declined one shows the
 * returned message.
 */
using System;
using UnityEngine;
using System.Linq;

public class CodesLogic : MonoBehaviour {
	
	public UILabel codeLabel;
	public GameObject debugPanel;
	public GameObject gameCam;
	public MasterAdsManager ads;
	public playerController controller;
	public InAppPurchasingManager iab;
	/// <summary>
	/// Product ids that the fixpurchases command consumes, one call per entry; an empty array does
	/// nothing.
	/// </summary>
	public string[] skus;

	/// <summary>
	/// Pairing the subscription here with the removal in OnDisable keeps one handler per event
	/// across enable and disable cycles.
	/// </summary>
	private void OnEnable()
	{
		Dataspin.DataspinCouponDeclined += OnCouponDeclined;
		Dataspin.DataspinCouponAccepted += OnCouponAccepted;
	}

	private void OnDisable()
	{
		Dataspin.DataspinCouponDeclined -= OnCouponDeclined;
		Dataspin.DataspinCouponAccepted -= OnCouponAccepted;
	
	}
	
	void OnCouponAccepted(string parameters)
	{
		// Checked before add_, so a code carrying both prefixes is treated as preferences_.
		if (parameters.Contains("preferences_"))
		{

			int indexOfEquation;
			string parameter;
			int count;
			// The expected shape is key=number, e.g. "bank=100" gives key bank and count 100; a
			// missing "=" or a non-numeric count is reported as a wrong code.
			string pars = parameters.Replace("preferences_", string.Empty);
			try
			{
				indexOfEquation = pars.IndexOf("=");
				parameter = pars.Substring(0, indexOfEquation);
				// The count is all text after the first "=", so "bank=1=2" fails int.Parse and
				// lands in the catch.
				count = int.Parse(pars.Substring(indexOfEquation+1, pars.Length - (indexOfEquation+1)));

				// setInt stores the parsed count under the key, e.g. "preferences_bank=100" stores
				// 100 under bank.
				PreferencesManager.Instance.setInt(parameter, count);
				CreateNotification (parameter, count);
			}
			catch (Exception e)
			{
				Notifications.show("Wrong code!");	
				Debug.Log (e.Message + "\n" + e.StackTrace);
			}
		}
		else if (parameters.Contains("add_"))
		{

			int indexOfEquation;
			string parameter;
			int count;
			string pars = parameters.Replace("add_", string.Empty);
			try
			{
				indexOfEquation = pars.IndexOf("=");
				parameter = pars.Substring(0, indexOfEquation);
				count = int.Parse(pars.Substring(indexOfEquation+1, pars.Length - (indexOfEquation+1)));

				// Parsing matches the preferences_ branch; only the store call differs.
				PreferencesManager.Instance.addInt(parameter, count);
				CreateNotification (parameter, count);

			}
			catch (Exception e)
			{
				Notifications.show("Wrong code!");	
				Debug.Log (e.Message + "\n" + e.StackTrace);
			}
		}

		// Runs on every accepted coupon, even when the parse failed or neither prefix matched.
		controller.Confetti();
	}

	/// <summary>
	/// Builds the reward message, e.g. key bank with count 100 gives "you got 100$", rewind_tokens
	/// with 2 gives "you got 2 rewinds!", and remove_ads ignores count.
	/// </summary>
	void CreateNotification(string key, int count)
	{
		string text;
		if (key != "remove_ads")
		{
			text = "you got " + count.ToString();
			
			if (key == "bank")
			{
				text += "$";	
			}
			else if (key == "rewind_tokens")
			{
				text += " rewinds!";	
			}
			else
			{
				// Other keys follow after a space, e.g. "you got 3 gems".
				text += " " + key;
			}
		}
		else
		{
			text = "Free Ads remover!";
		}
		
		Notifications.show(text);
	}
	
	void OnCouponDeclined(string message)
	{
		Notifications.show(message);
	}


	/// <summary>
	/// The else-if chain compares the whole label text, so only the first matching command runs.
	/// </summary>
	public void OnSubmit()
	{
		// Logged on every submission, before any matching, so coupon attempts are counted too.
		CustomEventLogger.LogEvent(EventName.CodeEntered, "Gameplay");
		// Exact text matches are tried first; any unmatched text is sent to Dataspin as a coupon.
		if (codeLabel.text == "testmode_on")
		{
			// Both enabled and alpha are set so the panel is drawn and fully opaque; testmode_off
			// clears them in the reverse order.
			debugPanel.GetComponent<UIPanel>().enabled = true;
			debugPanel.GetComponent<UIPanel>().alpha = 1.0f;
		}
		else 
		if (codeLabel.text == "testmode_off")
		{
			debugPanel.GetComponent<UIPanel>().alpha =0.0f;
			debugPanel.GetComponent<UIPanel>().enabled = false;
		}
		else 
		if (codeLabel.text == "cheatmode")
		{
			Debug.Log("cheatmode on");
			controller.cheatMode = true;
		}
		else
		if (codeLabel.text == "review")
		{
			EtceteraAndroid.openReviewPageInPlayStore(false);
		}
		else 
		if (codeLabel.text == "ask")
		{
			EtceteraAndroid.askForReviewSetButtonTitles("Remind Later", "Don't Ask Again", "Rate our game!");
			EtceteraAndroid.askForReviewNow("Title", "Message", false);
		}
		else 
		if (codeLabel.text == "botmode")
		{
			controller.botMode=true;
		}
		else
		if (codeLabel.text == "fps_on")
		{
			gameCam.GetComponent<HUDFPS>().enabled = true;		
		}
		else 
		if (codeLabel.text == "fps_off")
		{
			gameCam.GetComponent<HUDFPS>().enabled = false;		
		}
		else
		if (codeLabel.text == "hidebanner")
		{
			ads.hideBanner();			
		}
		else 
		if (codeLabel.text == "showbanner")
		{
			ads.showBanner();			
		}
		else
		if (codeLabel.text == "cbad")
		{
			ads.showChartboostAd();			
		}
		else 
		if (codeLabel.text == "cbvid1")
		{
			ads.showChartboostRewardedVideo();			
		}
		else
		if (codeLabel.text == "cbvid2")
		{
			ads.showChartboostAd();			
		}
		else 
		if (codeLabel.text == "vunglead")
		{
			ads.showVungleVideoAd();			
		}
		else
		if (codeLabel.text == "requestads")
		{
			ads.requestAds();			
		}
		else 
		if (codeLabel.text == "unityad")
		{
			ads.showUnityVideoAd();			
		}
		else
		if (codeLabel.text == "admobad")
		{
			ads.showAdmobAd();			
		}
		else
		if (codeLabel.text == "adreport")
		{
			ads.PrintAdsAvailabilityReport();			
		}
		else
		if (codeLabel.text == "confetti")
		{
			controller.Confetti();			
		}
		
		else
		if (codeLabel.text.Contains("consume_"))
		{
			Debug.Log("text contains consume_");
			// Checked after all exact commands, e.g. "consume_gold" stores gold as lastSku and
			// then asks Google to consume gold.
			iab.lastSku = codeLabel.text.Replace("consume_", string.Empty);
			GoogleIAB.consumeProduct(codeLabel.text.Replace("consume_", string.Empty));		
		}
		else
		if (codeLabel.text == "fixpurchases")
		{
			foreach ( string item in skus )
			{
				GoogleIAB.consumeProduct(item);		
			}	
		}
		
		else
		{
			// Nothing is shown here; the outcome arrives later through OnCouponAccepted or
			// OnCouponDeclined.
			Dataspin.Instance.CheckCoupon(codeLabel.text);
		}
	}

}
