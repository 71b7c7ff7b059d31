// Stand-ins for the Vungle, AdMob, Chartboost and iAd plug-ins: ad services. A network is ready once
// initialised or cached; a video plays to its end at once and its event follows; each call is printed.
using System;
using UnityEngine;

public static class VungleAndroid
{
	static bool ready;
	public static void init(string appId) { Debug.Log("[Vungle] init " + appId); ready = true; }
	public static bool isVideoAvailable() { return ready; }

	public static void playAd(bool incentivized, string user)
	{
		Debug.Log("[Vungle] playAd " + user);
		// The view event fires inside the call with a fixed 30 of 30, not after a real ad has
		// played.
		VungleAndroidManager.Watched(30, 30);
	}
}

public static class VungleAndroidManager
{
	public static event Action<double, double> onVideoViewEvent;
	internal static void Watched(double watched, double length) { onVideoViewEvent?.Invoke(watched, length); }
}

public enum AdMobAndroidAd { smartBanner }
public enum AdMobAdPlacement { TopCenter }

public static class AdMobAndroid
{
	static bool ready;
	public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log("[AdMob] createBanner " + unitId); }
	public static void destroyBanner() { Debug.Log("[AdMob] destroyBanner"); }

	public static void requestInterstital(string unitId)
	{
		Debug.Log("[AdMob] requestInterstital " + unitId);
		// Ready at once, with the received event raised inside the call, unlike a real network
		// request.
		ready = true;
		AdMobAndroidManager.Received();
	}

	public static bool isInterstitalReady() { return ready; }

	public static void displayInterstital()
	{
		Debug.Log("[AdMob] displayInterstital");
		ready = false;
	}
}

public static class AdMobAndroidManager
{
	public static event Action receivedAdEvent;
	internal static void Received() { receivedAdEvent?.Invoke(); }
}

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost
	{
		static bool interstitial, video;
		public static bool hasInterstitial(CBLocation location) { return interstitial; }
		public static void cacheInterstitial(CBLocation location) { Debug.Log("[Chartboost] cacheInterstitial"); interstitial = true; }
		public static void showInterstitial(CBLocation location) { Debug.Log("[Chartboost] showInterstitial"); interstitial = false; }
		public static bool hasRewardedVideo(CBLocation location) { return video; }
		public static void cacheRewardedVideo(CBLocation location) { Debug.Log("[Chartboost] cacheRewardedVideo"); video = true; }
		public static void showRewardedVideo(CBLocation location) { Debug.Log("[Chartboost] showRewardedVideo"); video = false; }
	}
}

public class iAdBanner
{
	public void Show() { Debug.Log("[iAd] Show"); }
}
