/*
 * Stores an expiration time and switches on this object's TweenScale when EnableTween runs.
 */
using UnityEngine;

public class ActionEncourage : MonoBehaviour {

	public float expirationTime;
	
	void EnableTween()
	{
		GetComponent<TweenScale>().enabled = true;
	}


}
