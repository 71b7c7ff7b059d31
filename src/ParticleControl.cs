/*
 * Tints the particle system with the MasterLight colour read once at Start, emits for emitTime
 * seconds, then stops and destroys its object dieTime later so live particles can finish.
 */
using UnityEngine;
using System.Collections;

public class ParticleControl : MonoBehaviour {

	private ParticleSystem particles; 
	private Color col;

	public float emitTime;
	public float dieTime;

	// Use this for initialization
	void Start () 
	{
		particles = gameObject.GetComponent<ParticleSystem>();
		col = GameObject.Find("MasterLight").light.color;
		particles.startColor = col;
		StartCoroutine ("Scenario");
	}

	IEnumerator Scenario()
	{
		particles.startColor = col;
		particles.Play ();
		yield return new WaitForSeconds (emitTime);
		particles.Stop ();
		yield return new WaitForSeconds (dieTime);
		Destroy (this.gameObject);
	}
}
