/*
 * Connects the game to Google Play Game Services. Start tries silent sign-in, and while the
 * component is enabled a successful sign-in passes the player id to Dataspin. Scores and
 * achievements are sent using Android ids, and achievements are found by matching name in the
 * serialized array.
 */
using System;
using UnityEngine;

public class GamesSocial : MonoBehaviour
{
	[Serializable]
	public class Achievement
	{
		
		public string name;
		public string androidId;
		public string iosId;
		public string helpDesc;
	}



	public string androidLeaderboardId;
	public string iosLeaderboardId;
	
	public Achievement[] achievements;


	private void OnEnable()
	{
		GPGManager.authenticationSucceededEvent += OnAuth;
	}

	private void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= OnAuth;
	}

	private void OnAuth(string id)
	{
		Dataspin.Instance.RegisterGooglePlusId(id);
	}

	void Start()
	{
		authenticate();
	}

	public void reportScore( int score)
	{
		// Only the Android id is used here; iosLeaderboardId is never read.
		PlayGameServices.submitScore(androidLeaderboardId, score);
	}

	public static void authenticate()
	{
		PlayGameServices.attemptSilentAuthentication();
	}

	public void unlockAchievement(string name)
	{
		// A name with no entry sends nothing, and each entry with a duplicate name gets its own
		// unlock call.
		foreach (Achievement a in achievements)
		{
			if (name == a.name)
			{
				PlayGameServices.unlockAchievement(a.androidId, true);
			}
		}
	}

	/// <summary>
	/// outOf is never used; progress comes from by alone.
	/// </summary>
	public void incrementAchievement(string name, int by, int outOf)
	{
		foreach (Achievement a in achievements)
		{
			if (name == a.name)
			{
				PlayGameServices.incrementAchievement(a.androidId, by);
			}
		}
	}

}
