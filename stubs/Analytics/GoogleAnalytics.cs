// Stand-in for the Google Analytics plug-in: an analytics service that prints each hit.
using UnityEngine;

namespace ThinksquirrelSoftware.GoogleAnalytics.Android
{
	/// <summary>The Android side of the plug-in: where each hit goes.</summary>
	public static class Tracker
	{
		public static void Send(string hit) { Debug.Log("[GoogleAnalytics] " + hit); }
	}
}

public static class GoogleAnalytics
{
	static void Hit(string what) { ThinksquirrelSoftware.GoogleAnalytics.Android.Tracker.Send(what); }
	public static void StartSession() { Hit("StartSession"); }
	public static void EndSession() { Hit("EndSession"); }
	public static void LogScreen(string title) { Hit("LogScreen " + title); }
	public static void LogEvent(string action, string category, string label, float value) { Hit("LogEvent " + action + " " + category + " " + label + " " + value); }
	public static void LogTransaction(string id, float revenue, string currency, string affiliation, string item, int quantity) { Hit("LogTransaction " + id + " " + item + " " + quantity); }
	public static void LogSocial(string network, string action, string target) { Hit("LogSocial " + network + " " + action + " " + target); }
}
