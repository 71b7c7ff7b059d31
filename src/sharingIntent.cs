/*
 * Keeps the last score passed to setScore. OnClick builds an Android ACTION_SEND intent with plain
 * text, starts it from Unity's current activity, and logs a share event with that score.
 */
using UnityEngine;

/// <summary>
/// Shares the last score through the device's share sheet.
/// </summary>
public class sharingIntent : MonoBehaviour {

	float score;

	public void setScore(float s)
	{
		score = s;
	}

	void OnClick()
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intent.Call<AndroidJavaObject>("setType", "text/plain");
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "I scored " + score.ToString("f2") + " points!");
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		curActivity.Call("startActivity", intent);
		CustomEventLogger.LogEvent(EventName.Share, "Social", string.Empty, score);
	}
}
