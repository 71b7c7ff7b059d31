// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): an ad service; a video shown plays
// to its end at once. Each call is printed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;
		public static bool isSupported { get { return true; } }
		public static bool allowPrecache;

		public static void Initialize(string appId, bool testMode)
		{
			Debug.Log("[UnityAds] Initialize " + appId);
			initialized = true;
		}

		public static bool isReady() { return initialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("[UnityAds] Show video");
			if (options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
