/*
 * Builds an iTween punch-scale setup once in Start and plays it whenever a bump message arrives.
 */
using UnityEngine;
using System.Collections;

public class pulseThis : MonoBehaviour {
	
	public Vector3 amount = new Vector3(0.5f,0.3f,0.3f);
	public float time = 0.4f;
	public Hashtable h;
	
	void Start () {
		h = new Hashtable();
		
		// A zero amount or time falls back to the defaults, so setting zero in the Inspector
		// cannot switch the pulse off.
		if (amount == Vector3.zero)
			amount = new Vector3(0.5f,0.3f,0.3f);
		
		h.Add("amount", amount);
		
		if (time == 0)
			time = 0.4f;
		
		h.Add("time", time);
		
		h.Add("looptype", "loop");
	}
	
	void bump()
	{
		iTween.PunchScale(gameObject, h);
	}
	

}
