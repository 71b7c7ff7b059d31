// Stand-in for the Etcetera plug-in's review dialogs: a device, each call printed.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void openReviewPageInPlayStore(bool openInBrowser) { Debug.Log("[EtceteraAndroid] openReviewPageInPlayStore"); }
	public static void askForReviewSetButtonTitles(string remindLater, string dontAsk, string rate) { Debug.Log("[EtceteraAndroid] askForReviewSetButtonTitles " + remindLater + " / " + dontAsk + " / " + rate); }
	public static void askForReviewNow(string title, string message, bool isAmazonApp) { Debug.Log("[EtceteraAndroid] askForReviewNow " + title + " " + message); }
}
