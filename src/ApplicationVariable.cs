/*
 * Keeps a static state flag so the analytics session is started only while state is 0, after which
 * it becomes 1.
 */
using UnityEngine;

public class ApplicationVariable : MonoBehaviour {

	public static int state;

	public static void SetState(int i)
	{
		state = i;
	}

	public static void StartSession()
	{
		if (state==0)
		{
			GoogleAnalytics.StartSession();
			state = 1;
		}
	}
}
