using UnityEngine;

public class FreeRewindCloud : MonoBehaviour {
	public GameObject watchAdButton;
	// Use this for initialization
	void Start () {
		// Uses the old active flag, which reflects only this object and not its parents.
		if (!watchAdButton.active)
			gameObject.active = false;
	}

}
