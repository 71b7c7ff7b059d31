/*
 * Replays this object's TweenScale from its start every waitTime seconds, in an endless coroutine
 * launched once at Start.
 */
using UnityEngine;
using System.Collections;

public class BumpEverySeconds : MonoBehaviour {
    public float waitTime;
	// Use this for initialization
	void Start () {
        StartCoroutine("Bumping");
	}
	
    IEnumerator Bumping() {
        while(true) {
            yield return new WaitForSeconds(waitTime);
            gameObject.GetComponent<TweenScale>().ResetToBeginning();
            gameObject.GetComponent<TweenScale>().PlayForward();
        }
    }
}
