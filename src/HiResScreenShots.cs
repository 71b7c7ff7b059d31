/*
 * Captures screenshots at superSizeFactor times the screen resolution into a fixed folder, named
 * by device, output width and a timestamp. A capture runs in LateUpdate when K is pressed or
 * TakeHiResShot has set the flag; TakePic captures at once.
 */
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
	public string device;
	public int superSizeFactor;
	
	
	private bool takeHiResShot = false;
	
	public static string ScreenShotName(string device, string width)
	{
		// The timestamp has one-second resolution, so two shots taken in the same second get the
		// same name.
		return string.Format("{0}/screen_{1}_{2}_{3}.png", 
		                     "/Users/jdoe/Dysk Google/MNDFCK_Assets/newPhotos", device, width,System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	public void TakeHiResShot()
	{
		takeHiResShot = true;
	}
	
	void LateUpdate()
	{
		// OR keeps a request from TakeHiResShot pending even when K is not pressed this frame.
		takeHiResShot |= Input.GetKeyDown("k");
		if (takeHiResShot)
		{
			// The name carries the scaled width: a 1080-pixel-wide screen at factor 2 gives 2160.
			string filename = ScreenShotName(device,(Screen.width*superSizeFactor).ToString());
			Application.CaptureScreenshot(filename, superSizeFactor);
			Debug.Log(string.Format("Took screenshot to: {0}", filename));
			takeHiResShot = false;
		}
	}
	
	public void TakePic()
	{
		string filename = ScreenShotName(device,(Screen.width*superSizeFactor).ToString());
		Application.CaptureScreenshot(filename, superSizeFactor);
		Debug.Log(string.Format("Took screenshot to: {0}", filename));
		takeHiResShot = false;
	}

}
