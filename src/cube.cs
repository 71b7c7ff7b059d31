/*
 * Drives one falling block: Start sizes it and its pulse tween, picks a direction, copies speed
 * from the Player's playerController and schedules its lifetime, and FixedUpdate then moves it
 * each physics step. Movement stops during a rewind, and after rewindCompleted it resumes only
 * once three seconds have passed since creation.
 */
using UnityEngine;
using System.Collections;
using System;

public class cube : MonoBehaviour {

	public bool isTutorial = false;
	public bool disablePulse = false;
	public bool disableMovement = false;
	public bool isCircus;
	public bool inverseSpeed = false;

	public GameObject player;

	private Vector3 direction;
	private playerController playerController;
	private TrailRenderer trail;
	private float speed;
	private bool rotating;
	private int rotationDir;

	private TweenScale tweenScale;

	private float realtimeCreationTime;

	public float circusMinSize;
	public float circusMaxSize;

	private bool _moving;

	void OnEnable()
	{
		// Subscribing here and unsubscribing in OnDisable keeps the static event from calling into
		// disabled or destroyed cubes.
		global::playerController.rewindCompleted += AddInitialForce;
	}

	void OnDisable()
	{
		global::playerController.rewindCompleted -= AddInitialForce;
	}

	void AddInitialForce()
	{
		StartCoroutine("addInitialForcee");
	}

	IEnumerator addInitialForcee()
	{
		_moving = false;
		if (!disableMovement)
		{
			if (speed != 0)
			{
				// A cube created at 10s and rewound at 11.2s waits 1.8s; once more than three
				// seconds have passed the wait is negative and gives no real delay.
				yield return new WaitForSeconds (3f - (Time.fixedTime - realtimeCreationTime));
				_moving = true;
			}
		}
		else
		{
			Debug.Log ("Readding on that cube is not correct because it has no rigidbody!");
		}
	}


	void Start()
	{
		tweenScale = GetComponent<TweenScale>();

		float width = UnityEngine.Random.Range (1.5f, 3.4f);

		if (!disablePulse)
		{
			tweenScale.from = new Vector3 (width, 0.3f, 1.0f);
			tweenScale.to = new Vector3 (width*1.1f, 0.4f, 1.0f);
			// Tutorial and circus settings replace the random-width pulse with one relative to the
			// current scale.
			if (isTutorial)
			{
				tweenScale.from = transform.localScale;
				tweenScale.to = transform.localScale * 1.1f;
			}
			if (isCircus)
			{
				float scale = UnityEngine.Random.Range (circusMinSize, circusMaxSize);
				transform.localScale = new Vector3(scale, scale, scale);
				tweenScale.from = transform.localScale;
				tweenScale.to = transform.localScale * 1.1f;
			}
		}

		realtimeCreationTime = Time.fixedTime;

		direction = Vector3.down;

		if (inverseSpeed)
		{
			direction = Vector3.up;
		}

		rotationDir = 1;
		// Even and odd values are equally common among 0 to 999, so each spin direction has a half
		// chance.
		if(UnityEngine.Random.Range(0, 1000) % 2 == 0)
		{
			rotationDir = -1;
		}

		player = GameObject.Find ("Player");
		this.playerController = player.GetComponent<playerController>();
		// Speed is copied once, so later changes on the player do not reach this cube.
		speed = this.playerController.speed;

		_moving = true;

		if (!isTutorial)
		{
			if(!isCircus)
			{
				transform.localScale = new Vector3 (width, 0.3f, 1.0f);
			}
			StartCoroutine ("die");
		}
		else if (name.Contains("Rain"))
		{
			StartCoroutine ("die");
		}

	}

	IEnumerator die()
	{
		yield return new WaitForSeconds (5f);
		// Dodges count only while the player is playing; tutorial cubes stay unless their name
		// contains Rain.
		if (this.playerController.playing)
		{
			this.playerController.dodgedCount++;
		}
		if (!isTutorial && !name.Contains("Rain"))
		{
			Destroy (this.gameObject);
		}
		if (name.Contains("Rain"))
		{
			Destroy (this.gameObject);
		}
	}

	void fasterDeath()
	{
		Destroy (this.gameObject);
	}

	void bump()
	{
		if(tweenScale != null && !disablePulse)
		{
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
	}

	void FixedUpdate() 
	{
		if(!disableMovement && !RewindManager.RewindStarted && _moving)
		{
			// Inside FixedUpdate deltaTime is the fixed step: speed 100 at 0.02s moves 100*0.02/50
			// = 0.04 units per step.
			transform.Translate(direction*Time.deltaTime*speed/50f);
		}
	}

}
