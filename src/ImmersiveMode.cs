/*
 * Hides the Android navigation and status bars by setting system UI flags on the activity window's
 * decor view. Start fetches the decor view through JNI and applies the flags, and regaining focus
 * applies them again. After each apply, a coroutine waits 0.1 seconds and then re-anchors every
 * NGUI UIRect in the scene.
 */
using UnityEngine;
using System.Collections;

public class ImmersiveMode : MonoBehaviour
{
	private const int SYSTEM_UI_FLAG_IMMERSIVE = 0x00000800; // for Immerisive mode
	private const int SYSTEM_UI_FLAG_IMMERSIVE_STICKY = 0x00001000; // for Immerisive mode
	
	private const int SYSTEM_UI_FLAG_HIDE_NAVIGATION = 0x00000002;
	private const int SYSTEM_UI_FLAG_FULLSCREEN = 0x00000004;
	private const int SYSTEM_UI_FLAG_LAYOUT_STABLE = 0x00000100;
	private const int SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION = 0x00000200;
	private const int SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN = 0x00000400;
	
	AndroidJavaObject decorView;
	
	public void Start()
	{
		AndroidJavaClass unity	= new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject curActivity 	= unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject window 		= curActivity.Call<AndroidJavaObject> ("getWindow");       
		decorView 					= window.Call<AndroidJavaObject> ("getDecorView"); 
		TurnImmersiveModeOn();
	}
	
	public void TurnImmersiveModeOn()
	{
		try
		{
			// The OR of these three flags is 0x1006: hide navigation, fullscreen and sticky
			// immersive.
			decorView.Call ("setSystemUiVisibility", (SYSTEM_UI_FLAG_HIDE_NAVIGATION 
			                                                 		 | SYSTEM_UI_FLAG_IMMERSIVE_STICKY
			                                                 		 | SYSTEM_UI_FLAG_FULLSCREEN // hide status bar
			                                                 		 ));
		}
		catch(System.Exception e)
		{
			Debug.Log("Problems with immersive mode! " + e.Message + "\n" + e.StackTrace);
		}

		// Anchors are reset even when the call threw, because the catch only logs.
		StartCoroutine("ResetAnchors");
	}
	
	IEnumerator ResetAnchors()
	{
		Debug.Log("resetting anchors");
		yield return new WaitForSeconds(0.1f);
		// Finds every active UIRect in the scene and recomputes its anchors against the current
		// screen.
		Object[] gos = GameObject.FindObjectsOfType(typeof(UIRect));
		foreach (object o in gos)
		{
			UIRect rect = (UIRect) o; 
			rect.ResetAndUpdateAnchors();
		}
	}

	private void OnApplicationFocus(bool isFocus)
	{
		if (isFocus)
		{
			TurnImmersiveModeOn();	
		}
	}
	
	private void TurnImmersiveModeOff()
	{
		// Sets only the layout flags, without the hide flags, so the bars return while content can
		// still lay out beneath them.
		decorView.Call ("setSystemUiVisibility", (SYSTEM_UI_FLAG_LAYOUT_STABLE | SYSTEM_UI_FLAG_LAYOUT_HIDE_NAVIGATION | SYSTEM_UI_FLAG_LAYOUT_FULLSCREEN));
	}
	
	private void OnDestroy()
	{
		// Releases the JNI reference held for the decor view; decorView is still null here if
		// Start never ran.
		decorView.Dispose();
	}
}
