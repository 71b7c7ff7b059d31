/*
 * Starts its material at 30% alpha and, after delay seconds, raises alpha by 0.01 every stepWait
 * until opaque.
 */
using UnityEngine;
using System.Collections;

public class TraitorGenerator : MonoBehaviour {

	public float delay;
	public float stepWait;

	private bool isScenarioTriggered;

	private Transform myTransform;

	void Update()
	{
		isScenarioTriggered = false;
		myTransform = transform;
	}
	
	
	void Start () 
	{
		renderer.material.color = new Color (renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.3f);
		StartCoroutine("Scenario");
	}

	IEnumerator Scenario()
	{
		yield return new WaitForSeconds(delay);

		// From 0.3 this takes about 70 steps; while a rewind runs alpha holds but the loop keeps
		// waiting.
		while(renderer.material.color.a < 1f)
		{
			if(!RewindManager.RewindStarted)
			{
				renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, renderer.material.color.a + 0.01f);
			}
			yield return new WaitForSeconds(stepWait);
		}
	}
}
