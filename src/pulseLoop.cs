using UnityEngine;

public class pulseLoop : MonoBehaviour {
	
	public float bps;
	// Use this for initialization
	void Start () {
		// bps is both the delay before the first pulse and the repeat interval, in seconds; the
		// method is invoked by its string name, so renaming Pulse breaks it silently.
		InvokeRepeating("Pulse", bps, bps);
	}
	
	void Pulse()
	{
		BroadcastMessage("bump", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Children that have no fasterDeath method are skipped rather than raising an error.
	/// </summary>
	public void killEmAll()
	{
		BroadcastMessage("fasterDeath", SendMessageOptions.DontRequireReceiver);
	
	}
}
