/*
 * Fades a trail in, steps the meteor along axis until its height reaches xCap, spawns an explosion
 * there and fades the trail out. Each coroutine starts the next one when its loop ends.
 */
using UnityEngine;
using System.Collections;

public class MeteorBehaviour : MonoBehaviour {

	public GameObject trail; //the trail of the meteor, the shape to disapear at the end of the path
	public float stepWait;

	public Vector3 axis;
	public float xCap;

	public GameObject explosion;

	private Transform myTransform;

	// Use this for initialization
	void Start () 
	{
		myTransform = transform;
		StartCoroutine ("delayedStart");
	}

	/// <summary>
	/// About 25 steps of 0.01, each stepWait*4 apart, take alpha from 0 to 0.25; a rewind halts the
	/// climb but not the waits.
	/// </summary>
	IEnumerator delayedStart()
	{
		trail.renderer.material.color = new Color(1,1,1, 0);
		while(trail.renderer.material.color.a < 0.25f)
		{
			if(!RewindManager.RewindStarted)
			{
				trail.renderer.material.color = new Color(1,1,1, trail.renderer.material.color.a + 0.01f);
			}
			yield return new WaitForSeconds(stepWait * 4);
		}
		StartCoroutine (Fall ());
	} 

	IEnumerator Fall()
	{
		while(myTransform.position.y > xCap)
		{
			myTransform.Translate (axis);
			yield return new WaitForSeconds(stepWait);
		}
		Instantiate (explosion, myTransform.position, Quaternion.identity);	
		StartCoroutine (hideAndDestroy ());
	}

	IEnumerator hideAndDestroy()
	{
		while(trail.renderer.material.color.a > 0f)
		{
			// At 0.04 per step a 0.25 alpha reaches zero in seven steps; only the trail is
			// destroyed, not the meteor.
			trail.renderer.material.color = new Color(1,1,1, trail.renderer.material.color.a - 0.04f);
			yield return new WaitForSeconds(stepWait * 5);
		}
		Destroy (trail);
	}
}
