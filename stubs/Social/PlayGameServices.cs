// Stand-in for the Play Game Services plug-in: a sign-in and leaderboard service. Silent sign-in
// succeeds with a local player id; every call is printed.
using System;
using UnityEngine;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	internal static void Succeeded(string id) { authenticationSucceededEvent?.Invoke(id); }
}

public static class PlayGameServices
{
	static void Print(string what) { Debug.Log("[PlayGameServices] " + what); }

	public static void attemptSilentAuthentication()
	{
		Print("attemptSilentAuthentication");
		GPGManager.Succeeded("local-player");
	}

	public static void submitScore(string leaderboardId, long score) { Print("submitScore " + leaderboardId + " " + score); }
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Print("unlockAchievement " + achievementId); }
	public static void incrementAchievement(string achievementId, int numSteps) { Print("incrementAchievement " + achievementId + " " + numSteps); }
}
