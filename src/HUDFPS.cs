using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public UILabel label;
	public float updateInterval = 0.1f;
	
	float accum   = 0.0f; // FPS accumulated over the interval
	int   frames  = 0; // Frames drawn over the interval
	float timeleft = 0.0f; // Left time for current interval
	
	void  Start ()
	{
		timeleft = updateInterval;  
	}
	
	void  Update ()
	{
		timeleft -= Time.deltaTime;
		// timeScale/deltaTime gives the rate of each frame scaled by game time, so a paused game
		// reads 0.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
			// The average is per frame, e.g. 6 frames at 60 give 60.00.
			float fps = accum/frames;
			label.text = System.String.Format("{0:F2}",fps);
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
