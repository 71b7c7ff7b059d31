/*
 * Gives the object a random scale at Start, drawing each axis separately between minSize and
 * maxSize.
 */
using UnityEngine;

public class CircusSizeRandomizer : MonoBehaviour {
    public float minSize;
    public float maxSize;
	// Use this for initialization
	void Start () {
	    transform.localScale = new Vector3(Random.Range(minSize, maxSize), Random.Range(minSize, maxSize), Random.Range(minSize, maxSize));
	}
}
