/*
 * Runs a dodging game from the player cube: steers it toward the touch x position, spawns falling
 * cubes, counts score and steps through numbered scenarios that alternate calm phases with timed
 * events. Reassign, raised by PreferencesManager.DataChanged, opens the tutorial or the start
 * panel; StartGry or TutorialContinue then launch ScoreLoop, RezLoop and SoundPlay. Collisions
 * lead to a side bump, a timed rewind offer or GameOver, which banks points and stops the loops.
 * The shared fields playing, isEvent, goalIterator, interval and difficulty tie the coroutines
 * together, and coroutines are started and stopped by string name, so renaming one breaks those
 * calls.
 */
using UnityEngine;
using System.Collections;

using ThinksquirrelSoftware.GoogleAnalytics.Android;
using Thinksquirrel.Utilities;
using System.Collections.Generic;
using DataspinSettings;

public class playerController : MonoBehaviour {

	public GamesSocial gamesSocial;
	public cubesController CubesController;

	public MasterAdsManager ads;

	public GameObject player;
	public Camera cam;
	public Camera UICamera_1;
	public GameObject cube; 
	Hashtable h, a;
	/// <summary>
	/// Fixed depth written into the player's position every frame by Update while playing.
	/// </summary>
	public float zPos =10f;
	Vector2 mousePosition;
	
	public bool playing;
	public float reviveTime;

	public float moveSpeed;
	
	public UILabel points;
	public float interval;
	
	public float difficulty;
	
	public float pointsPlus;
	
	public float pointsAccel;
	
	public float speed; 

	/// <summary>
	/// Upgrade levels read from preferences in Reassign; sizeLevel shrinks the cube and
	/// scoreMultiLevel raises the starting per-tick score in StartGry.
	/// </summary>
	int sizeLevel, scoreMultiLevel, swiftnessLevel;
	
	/// <summary>
	/// True from showPausePanel until lerpTimescale clears it; while set, touches do not move the
	/// target x and Escape resumes instead of pausing.
	/// </summary>
	bool isPaused;

	private float mousePositionX;
	
	public bool isTutorial;
	
	
	/// <summary>
	/// Set by ScenarioUneven and cleared by ScenarioEven or GameOver; while true RezLoop spawns
	/// nothing, the progress bar stops filling and SoundStop stores the music position in the
	/// second slot.
	/// </summary>
	private bool isEvent = false;
	private float totalPoints = 0;

	/// <summary>
	/// Progress needed before ScoreLoop triggers the next scenario. Progress grows by 0.03 per tick
	/// of about 0.03 s, so the starting 14 takes roughly 14 seconds of calm play; every trigger the
	/// player enters adds 6.
	/// </summary>
	private float evolveTime = 14;
	
	public Transform cubesParent;
	
	/// <summary>
	/// Target coordinates for the cube: xPos is set by touch or the bot and followed smoothly in
	/// Update, yPos is written directly and moved by lerpYPos and lerpYPosInvert. rand holds the x
	/// of the next spawned cube.
	/// </summary>
	private float yPos = 0;
	private float xPos = 0;
	private float rand = 0;


	
	public GameObject gameOverPanel;
	public UILabel gameOverScore,gameOverBestScore;
	public UILabel title;
	public UISprite circle;
	public GameObject visualRepresentation;
	
	public bool shouldVarySpeed = false;
	public bool shouldRotate = false;
	public bool shouldRandDir = false;

	public GameObject backgroundPanel;

	public GameObject aboutPanel, statsPanel, codesPanel;

	public UISprite coverGameOver;
	
	/// <summary>
	/// Seconds counted by the timer coroutine in 0.1 s steps; resetTimer adds it to the stored
	/// "time_played" total before zeroing it.
	/// </summary>
	public float timePlayed = 0;

	public UISprite solidBackground;
	public GameObject StartPanel;
	
	public UISlider progressSlider;
	
	public ParticleSystem[] particleCircles;
	public ParticleSystem[] confettis;

	public GameObject pausePanel;

	public sharingIntent intent;

	public GameObject patternBackgroundPanel;

	public float[] goals;

	public GameObject tutorialPanel;
	public UILabel tutorialLabel;
	public GameObject tutorialHand;

	public GameObject tutorialObstacle;

	public GameObject tunnelPrefab;


	public GameObject InterfaceGameobject;


	public GameObject eventPanel, eventLine, eventName, eventDeaths; 
	

	public AudioClip boomSound;
	public AudioClip crashSound;

	public AudioClip music1;
	public AudioClip music2;
	public AudioClip shopMusic;
	/// <summary>
	/// Playback positions of music1 and music2, saved when switching clips so each track resumes
	/// where it left off instead of restarting.
	/// </summary>
	int musicTimeSample_1 = 0;
	int musicTimeSample_2 = 0;
	
	/// <summary>
	/// Scenario counter handed to Scenario. Odd values 1 to 17 start events, so GameOver treats an
	/// odd value as a death during an event.
	/// </summary>
	int goalIterator = 0;

	public pulseLoop cubesParentController;

	/// <summary>
	/// Tokens the next rewind costs: reset to 1 by StartGry and raised by one after each rewind, so
	/// a second rewind in the same run costs 2.
	/// </summary>
	int rewindPrice;

	public GameObject eventEndPrefab;

	/// <summary>
	/// True while the rewind offer is on screen; it blocks the pause panel and a second offer, and
	/// makes Escape end the run.
	/// </summary>
	bool showingRevivePanel;

	/// <summary>
	/// Set for about 3.3 s after a rewind by RewindCooldown; a non-side hit during that window ends
	/// the game without an offer.
	/// </summary>
	bool isRewindOnCooldown;

	/// <summary>
	/// Events finished in the current run, reset in StartGry; the lifetime total is stored
	/// separately under "events_survived_total".
	/// </summary>
	int eventsSurvived;

	/// <summary>
	/// Side bumps survived in the current run, reset in StartGry.
	/// </summary>
	int sideHitObstacles = 0;

	public GameObject revivePanel;
	public UILabel revivePrice;
	public UISprite reviveCircle;
	public UISprite reviveBackground;

	public GameObject bumpObject;
	public GameObject tempBumpObject;

	public GameObject slalomGameObject;


	public GameObject quickShopPanel;
	public GameObject quickShopPanelWidgets,revivePanelWidgets;
	public UISprite rewindCooldownSprite;

	public GameObject betrayalGameObject;

	public GameObject[] respawnButtons;

	TweenScale tweenScale;

	bool isGameStarted = false;

	public GameObject upgradesPanel;

	public GameObject circusParent;
	public GameObject inversionGameObject;
	public GameObject squaringGameObject;

	/// <summary>
	/// Event type last chosen by showEvent after mapping through the queues; GameOver uses it to
	/// pick which death counter to raise.
	/// </summary>
	int globalEventIndex;

	/// <summary>
	/// Event order for the run, shuffled in StartGry. showEvent reads slots 0 to 3 from the first
	/// queue, 4 to 7 from the second, and 8 and up from the third.
	/// </summary>
	public int[] firstTierEventQueue;
	public int[] secondTierEventQueue;
	public int[] thirdTierEventQueue;

	/// <summary>
	/// True for 0.6 s after a side bump; another side hit inside that window ends the game.
	/// </summary>
	bool sideCooldown;

	public GameObject secondParticleFlakes;

	/// <summary>
	/// The event object spawned by showEvent, parented under cubesParent and destroyed by
	/// OnTriggerEnter or GameOver.
	/// </summary>
	public GameObject t;

	public BackgroundManager backgroundManager;

	public GameObject watchAdButton;
	public GameObject giveUpButton;

	public UILabel rewindPriceLabel;

	public UILabel availableForPurchaseCountLabel;
	public UISprite availableForPurchaseBackground;

	public UIPanel pauseButtonPanel;

	public GameObject shopButtonInviter;

	public GameObject rainCube;

	public TweenScale againButtonCircle;

	/// <summary>
	/// Raised at the end of Rewind, after RewindManager has stopped and the cooldown has begun.
	/// </summary>
	public delegate void RewindCompleted();
	public static event RewindCompleted rewindCompleted;

	void OnEnable()
	{
		// Reassign runs on every preferences change, not only once, so everything outside its
		// isGameStarted guard runs again on each change.
		PreferencesManager.DataChanged += Reassign;
	}
	
	void OnDisable()
	{
		PreferencesManager.DataChanged -= Reassign;
	}
	
	void Reassign(Dictionary<string, object> data)
	{
		// The data dictionary stores integers as long, so each value is unboxed to long before
		// narrowing to int; a plain (int) cast on the boxed value would throw.
		sizeLevel = (int)(long)data["cubesize"];
		scoreMultiLevel = (int)(long)data["score_multiper"];
		swiftnessLevel = (int)(long)data["swiftness"];
		// Each size level shrinks the cube by 2.5 percent of 0.8: level 4 gives 0.8 × 0.9 = 0.72
		// on every axis.
		transform.localScale = new Vector3(0.8f*(1-sizeLevel*0.025f),0.8f*(1-sizeLevel*0.025f),0.8f*(1-sizeLevel*0.025f));

		tweenScale = this.GetComponent<TweenScale>();
		// The bump tween grows from the current size to 20 percent more, so level 4 tweens 0.72 to
		// 0.864; bump replays it.
		tweenScale.from = new Vector3(0.8f*(1-sizeLevel*0.025f),0.8f*(1-sizeLevel*0.025f),0.8f*(1-sizeLevel*0.025f));
		tweenScale.to = tweenScale.from*1.2f;


		// "time_played" is stored as a double of seconds; more than 3600 means over an hour of
		// total play.
		if((double)data["time_played"] > 60*60)
		{
			gamesSocial.unlockAchievement("That's 60 mins gone!");
		}

		if( data.ContainsKey("rewinds_count"))
		{
			// An exact match, so this fires only on the change where the count equals 10.
			if((long)data["rewinds_count"] == 10)
			{
				gamesSocial.unlockAchievement("DeLorean Driver");
			}
		}

		if( data.ContainsKey("events_survived_total"))
		{
			if((long)data["events_survived_total"] == 50)
			{
				gamesSocial.unlockAchievement("You Are The 1%");
			}
		}





		
		// The start branch runs on the first data change only; later changes just refresh levels
		// and achievements.
		if(!isGameStarted)
		{
			isGameStarted = true;

			// if the player hasn't played the game before, we start a tutorial
			if((long)data["notfirstplay"]==0)
			{
				Debug.Log("Tutorial");
				isTutorial = true;
				NGUITools.SetActive(tutorialPanel, true);
				CustomEventLogger.LogEventWithDelay(EventName.TutorialStarted, "Gameplay", string.Empty);
				StartPanel.GetComponent<UIPanel>().alpha = 0;
				// Marked at once, so the next launch goes to the start panel even if this tutorial
				// is left unfinished.
				PreferencesManager.Instance.setInt("notfirstplay", 1);
				StartCoroutine("TutorialScenario");
				// TutorialScenario wakes the rigidbody, and normalizeCube straightens the cube
				// after a second.
				StartCoroutine("normalizeCube");
			}
			else
			{
				Debug.Log("Start!");
				
				isTutorial = false;
				// Returning players see the start panel faded in over one second with a banner ad;
				// the round itself starts later from onAnimComplete.
				CustomEventLogger.LogScreenWithDelay(ScreenName.StartPanel);
				ads.showBanner();
				TweenAlpha.Begin(StartPanel,1,1);
				NGUITools.SetActive(tutorialPanel, false);
			}
		}
		else
		{}
	}
	
	void Update()
	{
		mousePosition = Input.mousePosition;



		mousePositionX = mousePosition.x;
		// The touch x is clamped to the screen so the world target never lies beyond the visible
		// edges.
		mousePositionX = Mathf.Clamp(mousePositionX,0,Screen.width);


		if(!isPaused)
		if(Input.GetMouseButton(0))
		{
			
			
			
			// Only the x of this world point is used; the cube's height comes from yPos.
			Vector3 screenPos = cam.ScreenToWorldPoint(new Vector3(mousePositionX,0f,0f)); 
			
			
			// Touches in the top tenth of the screen do not steer, and bot mode ignores touches
			// because botBehaviour sets xPos.
			if(mousePosition.y < (Screen.height*0.9f) && !botMode)
			{
				xPos = screenPos.x;
			}
			
		}

		
		
		// Moves a fraction of the gap each frame: with moveSpeed 10 at 60 fps, about 17 percent of
		// the remaining distance. At timeScale 0, deltaTime is 0, so the cube holds still while
		// paused or during the rewind offer.
		float newXpos = Mathf.Lerp(player.transform.position.x, xPos, Time.deltaTime*moveSpeed);
		
		
		
		// Outside play or during a rewind the transform is not written here.
		if(playing && !RewindManager.RewindStarted)
			player.transform.position = new Vector3(newXpos, yPos, zPos);
		
		
		
		

		// The Escape key (the back button on Android) pauses or resumes during play, ends the run
		// while the rewind offer shows, and after a run steps back from upgrades to game over,
		// from game over to the menu, or quits from the menu.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// if in game
			if(!RewindManager.RewindStarted)
			{
				if(playing)
				{
					if(!showingRevivePanel)
					{
						if(isPaused) // resume if paused
						{
							resumeGame();
						}
						else // pause if not
							showPausePanel();
					}
					else
					{
						// Declining the offer with Escape hides the shop and ends the run.
						TweenAlpha.Begin(quickShopPanel, 0.2f, 0);
						GameOver();
					}
				}
				else
				{
					// With the game over panel fully visible, Escape reloads to the menu.
					if((gameOverPanel.GetComponent<UIPanel>().alpha > 0.9f))
					{
						backToMainMenu();
					}
					else
					{

						if(upgradesPanel.GetComponent<UIPanel>().alpha > 0.9f)
						{
							TweenAlpha.Begin(gameOverPanel, 0.5f, 1);
							TweenAlpha.Begin(upgradesPanel, 0.5f, 0);
						}
						else
						{
							StartCoroutine("quitGame");
						}
					}
				}
			}
		}
		

	}
	
	/// <summary>
	/// The parameter hides the isPaused field. Going to the background mid-run banks the played
	/// time and opens the pause panel unless the rewind offer is already up.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if(playing)
		{
			if(isPaused)
			{
				resetTimer();
				if(!showingRevivePanel)
					showPausePanel();
				
			}
		}
		else
		{
			// do nothing for now
			
		}
	}

	void OnApplicationQuit()
	{
		Dataspin.Instance.EndSession(0);
	}


	
	/// <summary>
	/// Maps a slot in the event sequence to an event type through the shuffled queues, shows the
	/// event's name and the player's past deaths there for about three seconds, then spawns it if
	/// the run is still going. For slot 5 the type is secondTierEventQueue[1]; if that holds 6, a
	/// meteor storm follows.
	/// </summary>
	IEnumerator showEvent(int eventIndex)
	{
		if(eventIndex < 4)
			eventIndex = firstTierEventQueue[eventIndex];
		else if(eventIndex < 8)
			eventIndex = secondTierEventQueue[eventIndex-4];
		else
			eventIndex = thirdTierEventQueue[eventIndex-8];


		globalEventIndex = eventIndex;


		// The line starts at zero width and is tweened out to 2.25 below.
		eventLine.transform.localScale = new Vector3(0,0.5f,1);

		// fill event name with text;

		if(eventIndex == 0)
		{
			eventName.GetComponent<UILabel>().text = "Tunnel";

			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("tunnel_deaths")+" times here";
		}
		else if(eventIndex == 1)
		{
			eventName.GetComponent<UILabel>().text = "Slalom";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("slalom_deaths")+" times here";
		}
		else if(eventIndex == 2)
		{
			eventName.GetComponent<UILabel>().text = "Circus";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("circus_deaths")+" times here";
		}
		else if(eventIndex == 3)
		{
			eventName.GetComponent<UILabel>().text = "Betrayal";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("betrayal_deaths")+" times here";
		}
		else if(eventIndex == 4)
		{
			eventName.GetComponent<UILabel>().text = "Inversion";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("inversion_deaths")+" times here";
		}
		else if(eventIndex == 5)
		{
			eventName.GetComponent<UILabel>().text = "Squaring";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("squaring_deaths")+" times here";
		}
		else if(eventIndex == 6)
		{
			eventName.GetComponent<UILabel>().text = "Meteor Storm";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("meteorstorm_deaths")+" times here";
		}
		else if(eventIndex == 7)
		{
			eventName.GetComponent<UILabel>().text = "Blizzard";
			eventDeaths.GetComponent<UILabel>().text = "you died "+PreferencesManager.Instance.GetInt("blizzard_deaths")+" times here";
		}
		else
		{
			eventName.GetComponent<UILabel>().text = "Unknown";
		}
		
		// These waits run on scaled time, so the intro halts while paused.
		yield return new WaitForSeconds(1);




		TweenAlpha.Begin(eventPanel,1,1);
		TweenScale.Begin(eventLine,1,new Vector3(2.25f,.5f,1f));
		yield return new WaitForSeconds(1);
		TweenAlpha.Begin(eventDeaths,1,1);
		yield return new WaitForSeconds(1);
		TweenAlpha.Begin(eventPanel,1,0);
		
		
		
		
		// If the player died during the three-second intro, nothing is spawned.
		if(playing)
		{
			if(eventIndex==0) // Tunel
			{
				// Spawned above the view at y 10; the inversion and squaring events below start at
				// y -10 instead.
				t = Instantiate(tunnelPrefab, new Vector3(0,10f,10f),Quaternion.identity) as GameObject;
				CustomEventLogger.LogEvent(EventName.Tunnel, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==1) // Slalom
			{
				t = Instantiate(slalomGameObject, new Vector3(0,10f,10f),Quaternion.identity) as GameObject;
				CustomEventLogger.LogEvent(EventName.Slalom, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==2)
			{
				t = Instantiate(circusParent, new Vector3(0,10f,10f),Quaternion.identity) as GameObject;
				CustomEventLogger.LogEvent(EventName.Circus, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==3)
			{
				t = Instantiate(betrayalGameObject, new Vector3(0,10f,10f),Quaternion.identity) as GameObject;
				CustomEventLogger.LogEvent(EventName.Betrayal, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==4)
			{
				t = Instantiate(inversionGameObject, new Vector3(0,-10f,10f),Quaternion.identity) as GameObject;
				
				// Inversion flips the cube upside down and raises yPos from -3 toward 3;
				// lerpYPosInvert and the reset in OnTriggerEnter undo both when the event ends.
				StartCoroutine("lerpYPos");
				
				transform.eulerAngles = new Vector3(0,0,180);
				CustomEventLogger.LogEvent(EventName.Inversion, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==5)
			{
				t = Instantiate(squaringGameObject, new Vector3(0,-10f,10f),Quaternion.identity) as GameObject;
				CustomEventLogger.LogEvent(EventName.Squaring, "Gameplay", string.Empty, 0);
			}
			else if(eventIndex==6) // Meteor storm
			{
				// Meteor storm and blizzard have no event object; their coroutines advance
				// goalIterator themselves when they finish.
				StartCoroutine("MeteorStormCoroutine");
				CustomEventLogger.LogEvent(EventName.MeteorStorm, "Gameplay", string.Empty, 0);
				
			} else if(eventIndex==7) // Blizzard
			{
				StartCoroutine("BlizzardCoroutine");
				CustomEventLogger.LogEvent(EventName.Blizzard, "Gameplay", string.Empty, 0);
			}
			
			else
			{
				t = null;
			}
			
			if(t!=null)
			{
				// Parenting under cubesParent groups it with the other falling objects.
				t.transform.parent = cubesParent;
			}
			
		}
	}
	
	/// <summary>
	/// Raises yPos by 0.06 per step until it reaches 3; each wait lasts at least a frame, so from
	/// -3 the 100 steps take about 1.7 s at 60 fps.
	/// </summary>
	IEnumerator lerpYPos()
	{
		while(yPos<3f)
		{
			yPos += 0.06f;
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	
	public GameObject meteorPrefab;
	/// <summary>
	/// Drops 20 meteors 0.6 s apart at random x within ±2.2, each tilted by a random amount: about
	/// 12 s of storm, then 2 s of quiet before requesting the next scenario. While not playing,
	/// drops are skipped but the count still advances; GameOver stops this coroutine by name.
	/// </summary>
	IEnumerator MeteorStormCoroutine()
	{
		int i=0;
		while(i<20)
		{
			if(playing)
			{
				Instantiate(meteorPrefab,new Vector3(Random.Range(-2.2f,2.2f),0f,10f),new Quaternion(0,0,1,1+Random.Range(-0.28f, 0.28f)));
			}
			yield return new WaitForSeconds(0.6f);
			i++;
		}
		
		yield return new WaitForSeconds(2f);
		if(playing)
		{
			goalIterator++;
			StartCoroutine("Scenario",goalIterator);
			CustomEventLogger.LogEvent(EventName.MeteorStormSurvived, "Gameplay", string.Empty, 0);
			gamesSocial.unlockAchievement("Meteor Storm");
		}
	}
	
	/// <summary>
	/// Drops 50 cubes 0.26 s apart at random x within ±3.2 from y 6, about 13 s, then waits 1 s
	/// before requesting the next scenario; GameOver stops it by name.
	/// </summary>
	IEnumerator BlizzardCoroutine()
	{
		int i=0;
		while(i<50)
		{
			if(playing)
			{
				Instantiate(rainCube,new Vector3(Random.Range(-3.2f,3.2f),6,10f),Quaternion.identity);
			}
			yield return new WaitForSeconds(0.26f);
			i++;
		}
		yield return new WaitForSeconds(1f);
		if(playing)
		{
			goalIterator++;
			StartCoroutine("Scenario",goalIterator);
			
			CustomEventLogger.LogEvent(EventName.BlizzardSurvived, "Gameplay", string.Empty, 0);
			gamesSocial.unlockAchievement("Blizzard");
		}
	}
	
	/// <summary>
	/// Mirror of lerpYPos, lowering yPos back to -3 after an inversion ends.
	/// </summary>
	IEnumerator lerpYPosInvert()
	{
		while(yPos>-3f)
		{
			yPos -= 0.06f;
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	
	
	
	
	/// <summary>
	/// Ends the analytics session and quits at 0.75 s, before the one-second fade to black
	/// completes.
	/// </summary>
	IEnumerator quitGame()
	{
		GoogleAnalytics.EndSession();
		iTween.CameraFadeTo(1f, 1f);
		yield return new WaitForSeconds(0.75f);
		Application.Quit();
	}
	
	
	
	
	// fired series of actions from TweenAlpha with delay of 2seconds,
	// when it fires it zeroes alpha of the title, starts music, runs particlesShot corutine 
	public void onAnimComplete()
	{
		// playing must be true before StartGry runs, since ScoreLoop only loops while it is set.
		playing = true;
		
		StartCoroutine("StartGry");
		Destroy(circle.gameObject.GetComponent<TweenScale>());
	}
	
	
	/// <summary>
	/// Time.timeScale goes back to 1 first because the coroutine's WaitForSeconds runs on scaled
	/// time and would never end at 0.
	/// </summary>
	void backToMainMenu()
	{
		
		Time.timeScale = 1;
		playing = false;
		StartCoroutine("backToMainMenuCoroutine");
		
	}
	
	
	
	IEnumerator backToMainMenuCoroutine()
	{
		TweenAlpha.Begin(pausePanel, 0.8f,0);
		iTween.CameraFadeTo(1f, 1f);
		yield return new WaitForSeconds(1f);
		// Reloading the current scene resets every field and object to its scene state.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	
	public void hideTitle()
	{
		title.alpha = 0;
		
		// The stored "sounds" value scales full volume, so 0 mutes the effect.
		NGUITools.PlaySound(boomSound, 1*PreferencesManager.Instance.getInt("sounds"),1.0f);
		
		startParticles();
	}
	
	/// <summary>
	/// Stop halts emission and Clear removes particles already alive, so nothing lingers from an
	/// earlier burst.
	/// </summary>
	void muteParticles()
	{
		
		foreach(ParticleSystem particleSystem in particleCircles)
		{
			particleSystem.Stop();
			particleSystem.Clear();
		}
	}
	
	void muteConfettis()
	{
		foreach(ParticleSystem particleSystem in confettis)
		{
			particleSystem.Stop();
			particleSystem.Clear();
		}
	}
	
	void startParticles()
	{
		foreach(ParticleSystem particleSystem in particleCircles)
		{
			particleSystem.Emit(100);
		}
	}

	void startConfettis()
	{
		foreach(ParticleSystem particleSystem in confettis)
		{
			particleSystem.Emit(100);
		}
	}
	
	/// <summary>
	/// One burst of 100 particles per circle, with emission stopped 2 s later.
	/// </summary>
	IEnumerator ParticlesShot()
	{
		startParticles();
		yield return new WaitForSeconds(2);
		foreach(ParticleSystem p in particleCircles)
		{
			p.Stop();
		}
	}

	public void Confetti()
	{
		StartCoroutine("ConfettisShot");
	}
	
	IEnumerator ConfettisShot()
	{
		startConfettis();
		yield return new WaitForSeconds(2);
		foreach(ParticleSystem p in confettis)
		{
			p.Stop();
		}
	}

	/// <summary>
	/// Banks the elapsed time before zeroing it; stopping the timer first keeps only one timer
	/// coroutine running.
	/// </summary>
	void resetTimer()
	{
		PreferencesManager.Instance.addFloat("time_played", timePlayed);
		StopCoroutine("timer");
		StartCoroutine("timer");
		timePlayed = 0;
	}
	/// <summary>
	/// Unlike resetTimer, adds nothing to the stored total.
	/// </summary>
	void startTimer()
	{
		StartCoroutine("timer");
		timePlayed = 0;
	}
		
	/// <summary>
	/// Advances 0.1 per scaled wait, so time spent paused is not counted.
	/// </summary>
	IEnumerator timer()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			timePlayed += 0.1f;
		}
	}


	
	
	void saveValueToPref(float val, string prefName)
	{
		
		PlayerPrefs.SetFloat(prefName, val);
	}
	
	
	/// <summary>
	/// Prepares and launches a round: resets per-run counters, stops any old spawner, switches
	/// music, restores the upright pose and low yPos, then after 0.5 s shows the HUD, restarts
	/// spawning and reshuffles the event queues.
	/// </summary>
	IEnumerator StartGry()
	{
		NGUITools.SetActive(shopButtonInviter,false);
		rewindPrice = 1;
		goalIterator = 0;
		sideHitObstacles = 0;
		eventsSurvived = 0;
		

		// Stopped before the restart below so two spawners never run together.
		StopCoroutine("RezLoop");
		
		
		StopShopMusic();
		
		backgroundManager.Disable();
		backgroundManager.DisableParticles();
		
		System.GC.Collect();
		
		
		rewindPrice = 1;
		
		transform.eulerAngles = new Vector3(0,0,0);
		
		// The cube rides at y -3 until an inversion raises it.
		yPos=-3.0f;
		
		toggleSoundAndMusic();
		
		ResetScenarios();
		
		Debug.Log("Starting game...");
		
		
		StartCoroutine("ScoreLoop");
		StopCoroutine("SoundStop");
		StartCoroutine("SoundPlay");
		
		dodgedCount = 0;
		
		interval = 0.6f;
		pointsToLvlUp = 0;
		
		totalPoints = 0;
		pointsPlus = 0.05f;
		// Each score level adds 10 percent: level 3 gives 0.05 × 1.3 = 0.065 per tick. The 1.0f
		// forces float division so level/10 does not truncate to 0.
		pointsPlus = pointsPlus*(1+scoreMultiLevel*1.0f/10);
		
		difficulty = 0;
		
		yield return new WaitForSeconds(0.5f);
		
		ads.hideBanner();
		
		TweenAlpha.Begin(InterfaceGameobject,1,1);
		TweenPosition.Begin(visualRepresentation, 1, new Vector3(0,-0,0));
		
		StartCoroutine("RezLoop");
		solidBackground.color = Color.black;
		
		// hide the menu
		gameOverPanel.GetComponent<UIPanel>().enabled = false;
		gameOverPanel.GetComponent<UIPanel>().alpha = 0;
		NGUITools.SetActive(gameOverPanel,false);
		StartPanel.GetComponent<UIPanel>().alpha = 0;
		NGUITools.SetActive(StartPanel,false);
		
		NGUITools.SetActive(secondParticleFlakes,true);

		// Reshuffled in place every round, so event order changes between runs.
		firstTierEventQueue = ShuffleArray(firstTierEventQueue);
		secondTierEventQueue = ShuffleArray(secondTierEventQueue);
		thirdTierEventQueue = ShuffleArray(thirdTierEventQueue);

		backgroundManager.setBackgroundColor(Color.black);

		StartCoroutine("normalizeCube");
		pauseButtonPanel.enabled = true;
		pauseButtonPanel.alpha = 1;
		againButtonCircle.ResetToBeginning();

		// In bot mode a coroutine wanders xPos instead of touch input.
		if(botMode)
			StartCoroutine("botBehaviour");
	}

	/// <summary>
	/// Picks a new random target x within ±3 each second; Update follows it smoothly.
	/// </summary>
	IEnumerator botBehaviour()
	{
		while(true)
		{
			xPos = Random.Range(-3.0f,3.0f);
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// After one second, stops any drift and spin left from earlier play, eases rotation back to
	/// identity over 50 frames, then re-enables physics.
	/// </summary>
	IEnumerator normalizeCube()
	{
		yield return new WaitForSeconds(1f);
		

		if(rigidbody.velocity.magnitude != 0)
		{
			Vector3 dampeningDirection = rigidbody.velocity.normalized * -1;	// Counter to player velocity
			rigidbody.AddForce(dampeningDirection);		// Approach static velocity
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}

		int i = 0;
		while( i<50)
		{
			// Each frame closes a deltaTime × 10 fraction of the remaining rotation, about 17
			// percent at 60 fps.
			transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.identity,Time.deltaTime*10);
			yield return new WaitForEndOfFrame();

			i++;
		}

		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = false;
		rigidbody.detectCollisions = true;
		
		// The following 2 lines wake up physics from a sleeping state,
		// pre-WinRT-port of unity this was not needed
		rigidbody.WakeUp();
		rigidbody.AddForce(0,0.01f,0.01f,ForceMode.Force); // wake up a bit
	}
	
	void toggleSoundAndMusic()
	{
		// The stored "music" value is used as the volume directly, so 0 silences the track.
		audio.volume = PreferencesManager.Instance.getInt("music");
	}
	
	void showPausePanel()
	{
		// Ignored while the rewind offer is up, which already holds timeScale at 0.
		if(!showingRevivePanel)
		{
			Debug.Log("Game Paused!");
			NGUITools.SetActive(pausePanel,true);
			isPaused = true;
			// timeScale 0 freezes physics, scaled waits and movement; pitch 0 silences the music.
			Time.timeScale = 0;
			pausePanel.GetComponent<UIPanel>().enabled=true;
			pausePanel.GetComponent<UIPanel>().alpha=1;
			audio.pitch = 0;
			
		}
	}
	
	void resumeGame()
	{
		Debug.Log("Resuming game...");
	
		StopCoroutine("lerpTimescale");
		StartCoroutine("lerpTimescale");
	}
	
	/// <summary>
	/// Restores full speed, clears isPaused after 0.075 s, then raises music pitch by 0.025 per
	/// frame, about 40 frames from 0 to 1, before hiding the panel.
	/// </summary>
	IEnumerator lerpTimescale()
	{
		pausePanel.GetComponent<UIPanel>().alpha = 0;
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.075f);

		isPaused = false; // do not reorder these two lines
		
		// Volume is multiplied by the stored "music" value, so a 0 setting keeps the resumed track
		// muted.
		audio.volume = audio.volume*PreferencesManager.Instance.GetInt("music");
		while(audio.pitch < 1)
		{
			audio.pitch += 0.025f;
			yield return new WaitForEndOfFrame();
		}
		pausePanel.GetComponent<UIPanel>().enabled=false;
		NGUITools.SetActive(pausePanel,false);
	}
	
	/// <summary>
	/// Spawns one cube per interval while playing outside events and rewinds. The x is picked
	/// before waiting, and the else branch still waits so the loop never spins without yielding.
	/// </summary>
	IEnumerator RezLoop()
	{
		while(true)
		{
			if(playing && !isEvent && !RewindManager.RewindStarted)
			{
				
				// instantiate new cube
				rand = Random.Range(-3.0f,3.0f);
				yield return new WaitForSeconds(interval);

				GameObject cubeInstance = Instantiate(cube,new Vector3(rand,7.5f,10f), Quaternion.identity) as GameObject;
				cubeInstance.transform.parent = cubesParent;
				// Fall speed grows with difficulty: 440 at the start, up to 1140 at the 700 cap.
				speed = 440+difficulty;
				
			}
			else
				yield return new WaitForSeconds(interval);
		}
	}
	
	
	
	/// <summary>
	/// Logs the world positions of two screen corners at the far clip plane.
	/// </summary>
	void limits()
	{
		Debug.Log("Top-left: "+cam.ScreenToWorldPoint(new Vector3(0,0,cam.farClipPlane))+" ,Top-right: "+cam.ScreenToWorldPoint(new Vector3(Screen.width,0,cam.farClipPlane)));
	}
	/// <summary>
	/// Sets a 60 fps target, stops the screen dimming, starts the play timer, fades the camera in
	/// from black and initialises preferences; the round itself waits for Reassign.
	/// </summary>
	void Start ()
	{	
		ApplicationVariable.StartSession();
		
		Application.targetFrameRate = 60;

		isTutorial = true;
		
		limits();

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		startTimer();
		

		iTween.CameraFadeAdd(); 
		iTween.CameraFadeFrom(1f,1f);
		

		
		PreferencesManager.Instance.init();

		totalPoints =0;
		pointsPlus = 0.05f;
		Time.timeScale = 1f;
		interval = 0.35f;
		
		muteParticles();
		muteConfettis();


		// With the default third argument this disables collisions between objects on layer 0.
		Physics.IgnoreLayerCollision(0,0);

		rewindPrice = 1;
	}
	
	IEnumerator delayedStart()
	{
		
		yield return new WaitForSeconds(0.1f);
	}
	
	/// <summary>
	/// Scripted first-play run: enables physics, resets round values with a slower fall speed of
	/// 250, then shows three captions about three seconds apart and drops one tutorial obstacle
	/// with the hand hint. TutorialFail or TutorialContinue follow from what the cube touches.
	/// </summary>
	IEnumerator TutorialScenario()
	{
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = false;
		rigidbody.detectCollisions = true;
		
		// The following 2 lines wake up physics from a sleeping state,
		// pre-WinRT-port of unity this was not needed
		rigidbody.WakeUp();
		rigidbody.AddForce(0,0.01f,0.01f,ForceMode.Force); // wake up a bit
		
		Debug.Log("tutorial scenario!");
		
		yPos=-3f;
		
		
		// setup variables for the tutorial
		dodgedCount = 0;
		
		interval = 0.6f;
		pointsToLvlUp = 0;
		
		totalPoints = 0;
		pointsPlus = 0.05f;
		
		difficulty = 0;
		speed = 250;
		
		NGUITools.SetActive(tutorialPanel, true);



		yield return new WaitForSeconds(1);
		
		tutorialLabel.text = "You are the cube.";

		playing = true;

		TweenAlpha.Begin(tutorialPanel, 1, 1);
		
		yield return new WaitForSeconds(2);
		
		visualRepresentation.GetComponent<TweenPosition>().enabled = true;
		
		TweenAlpha.Begin(tutorialPanel, 1, 0);
		
		yield return new WaitForSeconds(1);
		
		tutorialLabel.text = "Your mission?";
		
		TweenAlpha.Begin(tutorialPanel, 1, 1);
		
		yield return new WaitForSeconds(2);
		
		TweenAlpha.Begin(tutorialPanel, 1, 0);
		
		yield return new WaitForSeconds(1);
		
		tutorialLabel.text = "Survive.";
		
		TweenAlpha.Begin(tutorialPanel, 1, 1);
		TweenAlpha.Begin(tutorialHand, 1, 1);
		
		// Dropped at a fixed x from y 10.
		Instantiate(tutorialObstacle,new Vector3(1.13107f,10,10f),Quaternion.identity);
		
		yield return new WaitForSeconds(2);
		
		TweenAlpha.Begin(tutorialHand, 1, 0);
		TweenAlpha.Begin(tutorialPanel, 1, 0);
	}
	
	
	// pointsToLvlUp is the value of progress bar on its way to chosing the scenario
	public float pointsToLvlUp;
	
	// dodged count displayed on the screen, cube falling from the top is one point
	public int dodgedCount;
	
	/// <summary>
	/// Every 0.03 s of scaled time, adds pointsPlus to the score and grows pointsPlus by
	/// pointsAccel, so scoring speeds up over a run: at score level 0, after n ticks each tick
	/// gives 0.05 + n × pointsAccel. Score and progress are copied into RewindManager.MyRewindFloat
	/// slots 0 and 1; during a rewind they are read back instead, so the display follows the
	/// rewound values.
	/// </summary>
	IEnumerator ScoreLoop()
	{
		// count every 0.03 of a second
		while(playing)
		{
			if(!RewindManager.RewindStarted)
			{
				totalPoints += pointsPlus;
				points.text = totalPoints.ToString("f1");
				
				pointsPlus+=pointsAccel;

				RewindManager.MyRewindFloat[0] = totalPoints;
				// a little padding, cause players doesn't like to know that
				// the number is crawling
				if(!isEvent)
				{
					pointsToLvlUp += 0.03f;
				}
				// The bar shows progress as a fraction: 7 of 14 gives 0.5.
				progressSlider.value = pointsToLvlUp/evolveTime;
				RewindManager.MyRewindFloat[1] = pointsToLvlUp;
				
				if(pointsToLvlUp >= evolveTime)
				{
					// trigger next scenario after the player earns evolveTime points
					pointsToLvlUp = 0;
					
					goalIterator++;
					// A direct call, so at most one scenario starts per tick.
					Scenario(goalIterator);
				}
			}
			else
			{
				totalPoints = RewindManager.MyRewindFloat[0];
				points.text = totalPoints.ToString("f1");
				pointsToLvlUp =  RewindManager.MyRewindFloat[1];
				progressSlider.value = pointsToLvlUp/evolveTime;
			}
			yield return new WaitForSeconds(0.03f);
		}
	}

	/// <summary>
	/// Replays the grow tween from the start; tweenScale stays null until Reassign has run.
	/// </summary>
	void bump()
	{
		if(tweenScale!=null)
		{
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
	}
	
	/// <summary>
	/// The shop track plays at 40 percent of the music setting with slightly lowered pitch.
	/// </summary>
	public void PlayShopMusic()
	{
		Debug.Log("playing shop music!");
		audio.volume = PreferencesManager.Instance.getInt("music")*0.4f;
		audio.pitch = 0.98f;
		audio.clip = shopMusic;
		audio.Play();
	}
	/// <summary>
	/// Fades by pitch over about 2 s rather than stopping at once.
	/// </summary>
	public void StopShopMusic()
	{
		StartCoroutine("ShopMusicStop");
	}
	
	void ResetScenarios()
	{
	}
	/// <summary>
	/// cheatMode makes every hit count as a side bump and removes the cooldown death; botMode
	/// replaces touch steering with botBehaviour.
	/// </summary>
	public bool cheatMode;
	public bool botMode;
	/// <summary>
	/// Enters an event phase: saves the main track's position and resumes music2 from its saved
	/// spot, turns the background white, hides the HUD and sets isEvent so spawning and progress
	/// pause.
	/// </summary>
	void ScenarioUneven()
	{
		backgroundManager.setWhite();
		StartCoroutine("glitchTime",0.3f);
		audio.volume = PreferencesManager.Instance.getInt("music");
		isEvent = true;
		
		
		
		musicTimeSample_1 = audio.timeSamples;
		audio.clip = music2;
		audio.timeSamples = musicTimeSample_2;
		audio.Play();
		
		
		TweenAlpha.Begin(InterfaceGameobject,0.5f,0);
		solidBackground.color = Color.white;
	}
	
	
	/// <summary>
	/// Leaves an event phase, the reverse of ScenarioUneven: saves music2's position and resumes
	/// music1, with the background black and the HUD faded back in.
	/// </summary>
	void ScenarioEven()
	{
		backgroundManager.setBlack();
		StartCoroutine("glitchTime",0.3f);
		audio.volume = PreferencesManager.Instance.getInt("music")*0.5f;
		isEvent = false;
		musicTimeSample_2 = audio.timeSamples;
		
		
		
		audio.clip = music1;
		
		TweenAlpha.Begin(InterfaceGameobject,1f,0);
		
		
		solidBackground.color = Color.black;
		
		
		
		audio.timeSamples = musicTimeSample_1;
		audio.Play();
		
		TweenAlpha.Begin(InterfaceGameobject,1f,1);
		
		
	}
	
	
	/// <summary>
	/// Common effects run on every step, then the index chooses the phase: odd index 2k+1 up to 17
	/// enters an event and shows slot k, even index up to 18 returns to normal play. Index 9 gives
	/// slot 4, read from secondTierEventQueue[0]. Indices above 18 only run the common effects.
	/// </summary>
	void Scenario(int index)
	{
		StartCoroutine("ParticlesShot");
		
		CameraShake.ShakeAll();
		
		NGUITools.PlaySound(boomSound, 1*PreferencesManager.Instance.getInt("sounds"), 1f);
		
		backgroundManager.Enable();
		backgroundManager.randomizeScenario();
		if(index==1)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 0);
		}
		else if(index==2)
		{
			// Only step 2 also sets the background rotation and speed.
			backgroundManager.setRot(new Vector3(1,1,0));
			backgroundManager.setSpeed(1);
			ScenarioEven();
		}
		else if(index==3)
		{
			ScenarioUneven();
			StartCoroutine("showEvent",1);
		}
		
		
		else if(index==4)
		{
			ScenarioEven();
			
			
			
		}
		else if(index==5)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 2);
			
		}
		else if(index==6)
		{
			ScenarioEven();
			
		}
		else if(index==7)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 3);

		}
		else if(index==8)
		{
			ScenarioEven();
		}
		else if(index==9)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 4);
		}
		else if(index==10)
		{
			ScenarioEven();
		}
		else if(index==11)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 5);
		}
		else if(index==12)
		{
			ScenarioEven();
		}
		else if(index==13)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 6);
		}
		else if(index==14)
		{
			ScenarioEven();
		}
		else if(index==15)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 7);
		}
		else if(index==16)
		{
			ScenarioEven();
		}
		else if(index==17)
		{
			ScenarioUneven();
			StartCoroutine("showEvent", 8);
		}
		else if(index==18)
		{
			ScenarioEven();
		}
	}
	
	/// <summary>
	/// Restarts music1 from its saved position at pitch 0 and raises pitch by 0.02 every 0.02 s,
	/// about 1 s to full speed; the two stops first cancel any running fade-out.
	/// </summary>
	IEnumerator SoundPlay()
	{
		StopCoroutine("ShopMusicStop");
		StopCoroutine("SoundStop");
		
		audio.clip = music1;
		audio.timeSamples = musicTimeSample_1;
		
		audio.Play();
		audio.pitch = 0;
		audio.volume = PreferencesManager.Instance.getInt("music")*0.5f;
		
		while(audio.pitch<1)
		{
			
			audio.pitch += 0.02f;
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	/// <summary>
	/// Lowers pitch by 0.01 per 0.02 s, about 2 s from 1 to 0, and leaves the clip playing at pitch
	/// 0.
	/// </summary>
	IEnumerator ShopMusicStop()
	{
		while(audio.pitch>0)
		{
			
			audio.pitch -= 0.01f;
			yield return new WaitForSeconds(0.02f);
		}
	}
	
	/// <summary>
	/// Same fade as ShopMusicStop, then saves the position into the slot of whichever track is
	/// playing (isEvent picks it) and stops.
	/// </summary>
	IEnumerator SoundStop()
	{
		while(audio.pitch>0)
		{
			
			audio.pitch -= 0.01f;
			yield return new WaitForSeconds(0.02f);
		}
		
		if(!isEvent)
		{
			musicTimeSample_1 = audio.timeSamples;
		}
		else
		{
			musicTimeSample_2 = audio.timeSamples;
		}
		
		audio.Stop();
	}
	
	/// <summary>
	/// Empties the circle by 0.025 per step, 40 steps from full.
	/// </summary>
	IEnumerator tweenDotFill()
	{	
		while(circle.fillAmount > 0)
		{
			circle.fillAmount -= 0.025f;
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	void tweenDotFillReverse()
	{
		circle.fillAmount = 1;
		
	}

	/// <summary>
	/// Ramps RewindManager.RewindSpeed from 0 to 0.95 in 20 steps of 0.05 s.
	/// </summary>
	IEnumerator RewindSpeedTween()
	{
		float iterator = 0;
		while(iterator <1)
		{
			RewindManager.RewindSpeed = iterator;
			yield return new WaitForSeconds(0.05f);
			iterator += 0.05f;
		}
	}


	
	/// <summary>
	/// The tutorial's crash: rewinds for 2 s with speed ramping up, shows "try again." and does not
	/// end the run.
	/// </summary>
	IEnumerator TutorialFail()
	{
		StartCoroutine("RewindSpeedTween");

		NGUITools.PlaySound(crashSound, 0.4f*PreferencesManager.Instance.getInt("sounds"), 0.95f);
		Instantiate(bumpObject, this.transform.position, Quaternion.identity);
		RewindManager.StartRewind();
		tutorialLabel.text = "try again.";

		TweenAlpha.Begin(tutorialPanel, 1, 1);

		yield return new WaitForSeconds(1);

		TweenAlpha.Begin(tutorialPanel, 1, 0);

		yield return new WaitForSeconds(1);
		RewindManager.StopRewind();
	}
	
	/// <summary>
	/// Ends the tutorial with two captions, then starts the real round much as StartGry does,
	/// though without the score level bonus and with pointsPlus 0.051.
	/// </summary>
	IEnumerator TutorialContinue()
	{
		
		tutorialLabel.text = "Bored?";
		
		TweenAlpha.Begin(tutorialPanel, 1, 1);
		
		yield return new WaitForSeconds(2);
		
		TweenAlpha.Begin(tutorialPanel, 1, 0);

		yield return new WaitForSeconds(1);
		
		tutorialLabel.text = "Let the journey begin.";
		
		TweenAlpha.Begin(tutorialPanel, 1, 1);
		
		yield return new WaitForSeconds(2);
		
		TweenAlpha.Begin(tutorialPanel, 1, 0);
		
		CustomEventLogger.LogEvent(EventName.TutorialEnded, "Gameplay", string.Empty, 0);





		
		NGUITools.PlaySound(boomSound, 1*PreferencesManager.Instance.getInt("sounds"), 1f);
		
		toggleSoundAndMusic();
		
		isTutorial = false;
		
		
		ResetScenarios();
		

		TweenAlpha.Begin(InterfaceGameobject,1,1);
		
		
		Debug.Log("Starting game...");
		StartCoroutine("ScoreLoop");
		
		Destroy(circle.gameObject.GetComponent<TweenScale>());
		
		StopCoroutine("SoundStop");
		StartCoroutine("SoundPlay");
		
		dodgedCount = 0;
		
		interval = 0.6f;
		pointsToLvlUp = 0;
		
		totalPoints = 0;
		pointsPlus = 0.051f;
		
		difficulty = 0;
		
		
		

		
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine("RezLoop");
		
		
		solidBackground.color = Color.black;
		solidBackground.gameObject.GetComponent<TweenColor>().enabled = true;

		gameOverPanel.GetComponent<UIPanel>().enabled = false;
		gameOverPanel.GetComponent<UIPanel>().alpha = 0;
		
		StartPanel.GetComponent<UIPanel>().alpha = 0;

		backgroundManager.setBackgroundColor(Color.black);

	}
	
	
	/// <summary>
	/// Routes by the name of the trigger entered. Event and tunnel end markers count as survived
	/// events and advance the scenario; the survived event is identified by the label text set in
	/// showEvent. After routing, every trigger raises the difficulty.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		// lets see which object triggered an Enter event	
		Debug.Log("OnTriggerEnter "+collider.name);

		if(collider.name == "TutorialDone")
		{
			StartCoroutine("TutorialContinue");
		}else if(collider.name.Contains("eventEnd") && playing)
		{
			goalIterator++; 
			StartCoroutine("Scenario", goalIterator);
			
			if(eventName.GetComponent<UILabel>().text == "Tunnel")
			{
				CustomEventLogger.LogEvent(EventName.TunnelSurvived, "Gameplay", string.Empty, 0);
				
				gamesSocial.unlockAchievement("Mole");
			}
			else if(eventName.GetComponent<UILabel>().text == "Slalom")
			{
				CustomEventLogger.LogEvent(EventName.SlalomSurvived, "Gameplay", string.Empty, 0);
				gamesSocial.unlockAchievement("");
			}
			else if(eventName.GetComponent<UILabel>().text == "Circus")
			{
				CustomEventLogger.LogEvent(EventName.CircusSurvived, "Gameplay", string.Empty, 0);
				gamesSocial.unlockAchievement("Elephant");
			}
			else if(eventName.GetComponent<UILabel>().text == "Betrayal")
			{
				CustomEventLogger.LogEvent(EventName.BetrayalSurvived, "Gameplay", string.Empty, 0);
				gamesSocial.unlockAchievement("Eagle Eyes");
			}
			else if(eventName.GetComponent<UILabel>().text == "Inversion")
			{
				CustomEventLogger.LogEvent(EventName.InversionSurvived, "Gameplay", string.Empty, 0);
				gamesSocial.unlockAchievement("No Fear");
				StartCoroutine("lerpYPosInvert");
				transform.eulerAngles = new Vector3(0,0,0);
			}
			else if(eventName.GetComponent<UILabel>().text == "Squaring")
			{
				CustomEventLogger.LogEvent(EventName.SquaringSurvived, "Gameplay", string.Empty, 0);
				gamesSocial.unlockAchievement("Bob Square Pants");
			}


			eventsSurvived++;
			PreferencesManager.Instance.addInt("events_survived_total",1);
		}else if(collider.name.Contains("tunnelEnd") && playing)
		{
			goalIterator++; 
			StartCoroutine("Scenario", goalIterator);
			
			if(eventName.GetComponent<UILabel>().text == "Tunnel")
			{
				CustomEventLogger.LogEvent(EventName.TunnelSurvived, "Gameplay", string.Empty, 0);
				
				gamesSocial.unlockAchievement("Mole");
			}

			eventsSurvived++;
			PreferencesManager.Instance.addInt("events_survived_total",1);
		}


		if(eventsSurvived == 4)
			gamesSocial.unlockAchievement("4 Is The Magic Number");
		if(eventsSurvived == 4)
			gamesSocial.unlockAchievement("Going Strong!");
		if(eventsSurvived == 4)
			gamesSocial.unlockAchievement("Top Dog");


		
	
		if(t!=null)
		{
			Destroy(t.gameObject);
		}	
		
		// Raised on any trigger: progress target +6; difficulty +35 up to 700, reached after 20
		// triggers; spawn interval -0.04 down to 0.25, so from 0.6 the floor is hit on the ninth
		// trigger (0.28, then 0.24 clamped to 0.25).
		evolveTime +=6;
		difficulty += 35;
		if(difficulty>700)
		{
			difficulty=700;
		}
		
		interval -= 0.04f;
		if(interval<0.25f)
		{
			interval = 0.25f;
		}
		
	}


	IEnumerator showRevivePanel()
	{
		NGUITools.SetActive(revivePanel,true);
		revivePanel.GetComponent<UIPanel>().enabled=true;
		revivePanel.GetComponent<UIPanel>().alpha=1;
		return null;
	}



	/// <summary>
	/// Opens the 0.6 s window in which a second side hit ends the game.
	/// </summary>
	IEnumerator sideBumpCooldown()
	{
		sideCooldown = true;
		yield return new WaitForSeconds(0.6f);
		sideCooldown = false;
	}
	/// <summary>
	/// Tutorial cubes start TutorialFail. During play, a hit whose first contact normal has y above
	/// -0.2 on an object whose name contains "Cube" (or any hit in cheat mode, since &amp;&amp;
	/// binds tighter than ||) is a side bump: survivable once per 0.6 s, fatal again inside the
	/// window. Other hits open the rewind offer, or end the game while the rewind cooldown runs.
	/// </summary>
	void OnCollisionEnter(Collision collision) 
	{
		
		if(collision.collider.tag == "tutorialCube")
		{
			StartCoroutine("TutorialFail");
		}
		else if(playing)
		{
			ContactPoint contact = collision.contacts[0];
			if(contact.normal.y > -0.2f && collision.collider.name.Contains("Cube") || cheatMode)
			{
				if(!sideCooldown || cheatMode)
				{
					StartCoroutine("sideBumpCooldown");

					CameraShake.ShakeAll();
					sideHitObstacles++;

					StartCoroutine("glitchTime",0.3f);

					NGUITools.PlaySound(crashSound, 0.4f*PreferencesManager.Instance.getInt("sounds"), 0.95f);
					
					
					
					
					Instantiate(bumpObject, collision.contacts[0].point, Quaternion.identity);


					// Achievement at the fifth side bump of a run.
					if(sideHitObstacles == 5)
						gamesSocial.unlockAchievement("Close Shave");
				}
				else
				{
					GameOver();
				}
			}
			else if(!showingRevivePanel)
			{
				if(!isRewindOnCooldown)
				{
					StartCoroutine("RewindChance");
				}
				else
					GameOver();
				
				// Kept so Rewind can remove the impact effect.
				tempBumpObject = Instantiate(bumpObject, collision.contacts[0].point, Quaternion.identity) as GameObject;
			}
		}
	}
	
	
	
	

	IEnumerator glitchTime(float time)
	{
		yield return new WaitForSeconds(time);
		
	}
	
	/// <summary>
	/// Sets active, enabled and alpha together so the panel shows whatever state an earlier tween
	/// left it in.
	/// </summary>
	void AbsoluteShow(GameObject panel)
	{
		NGUITools.SetActive(panel,true);
		panel.GetComponent<UIPanel>().enabled=true;
		panel.GetComponent<UIPanel>().alpha=1;
	}
	
	void AbsoluteHide(GameObject panel)
	{
		panel.GetComponent<UIPanel>().alpha = 0;
		panel.GetComponent<UIPanel>().enabled=false;
		NGUITools.SetActive(panel,false);
	}


	/// <summary>
	/// Fills the cooldown sprite by 0.01 every 0.033 s, 100 steps or about 3.3 s, then clears
	/// isRewindOnCooldown and fades the sprite.
	/// </summary>
	IEnumerator RewindCooldown()
	{
		rewindCooldownSprite.alpha = 0.09f;

		isRewindOnCooldown = true;

		rewindCooldownSprite.fillAmount = 0;

		while(rewindCooldownSprite.fillAmount <1)
		{
			rewindCooldownSprite.fillAmount += 0.01f;
			yield return new WaitForSeconds(0.033f);
		}
		
		
		isRewindOnCooldown = false;
		
		TweenAlpha.Begin(rewindCooldownSprite.gameObject,0.5f,0);
	}


	/// <summary>
	/// Freezes the game and shows the rewind offer for reviveTime real seconds. Since timeScale is
	/// 0, the countdown reads realtimeSinceStartup and waits with WaitForEndOfFrame, which still
	/// resumes when time is frozen. With reviveTime 3, at 1.5 s the circle is half full. Rewind and
	/// RewindCall stop this coroutine by name; if it runs out, the game ends unless a rewind
	/// started.
	/// </summary>
	IEnumerator RewindChance()
	{

		CheckAdsAvailability();



		revivePanelWidgets.transform.localPosition = Vector3.zero;
		quickShopPanelWidgets.transform.localPosition = Vector3.zero;


		AbsoluteShow(quickShopPanel);
		AbsoluteShow(revivePanel);

		if(!isEvent)
		{
			// A faint white overlay over normal play, a darker one over the white event
			// background.
			reviveBackground.color = new Color(1,1,1,0.1f);
		}
		else
			reviveBackground.color = new Color(0,0,0,0.5f);


		
		audio.pitch = 0.6f;
		showingRevivePanel = true;
		Time.timeScale = 0;
		float startTime = Time.realtimeSinceStartup;
		while(startTime+reviveTime>Time.realtimeSinceStartup)
		{
			reviveCircle.fillAmount = 1 - (Time.realtimeSinceStartup-startTime)/reviveTime;
			yield return new WaitForEndOfFrame();
		}
		Time.timeScale = 1;
		TweenAlpha.Begin(revivePanel, 0.2f, 0);
		if(playing && !RewindManager.RewindStarted)
		{
			GameOver();
		}
	}
	
	
	/// <summary>
	/// Grants 10 rewind tokens and 1000 bank points and saves them at once.
	/// </summary>
	void AddAll()
	{
		PreferencesManager.Instance.addInt("rewind_tokens",10);
		PreferencesManager.Instance.addInt("bank",1000);
		
		PreferencesManager.Instance.flush();
	}

	void printTimescale()
	{
		Debug.Log("MNDFCK Timescale: "+Time.timeScale);
	}
	
	public void StopRewindChance()
	{
		StopCoroutine("RewindChance");
	}
	
	public void FreeRewindCall()
	{
		CustomEventLogger.LogEvent(EventName.RewindForAd, "Monetization", string.Empty, 0);
		
		StartCoroutine("Rewind");
	}

	/// <summary>
	/// Pays for a rewind with tokens; substrInt returning 1 is treated as a successful deduction.
	/// If the balance is short, the countdown is stopped, leaving the game frozen at timeScale 0 on
	/// the offer, and the widgets slide over to the quick shop; ignoretimescale lets iTween animate
	/// while frozen.
	/// </summary>
	public void RewindCall()
	{
		Debug.Log("Calling rewind!");

		if(PreferencesManager.Instance.substrInt("rewind_tokens",rewindPrice) == 1 && playing)
		{
			StartCoroutine("Rewind");

			CustomEventLogger.LogEvent(EventName.RewindForToken, "Monetization", string.Empty, 0);

			Dataspin.Instance.PurchaseItem("rewind_token",1,0,rewindPrice);
		}
		else if(PreferencesManager.Instance.getInt("rewind_tokens") < rewindPrice)
		{
			StopCoroutine("RewindChance");

			CustomEventLogger.LogScreen(ScreenName.QuickShopPanel);

			iTween.MoveTo(revivePanelWidgets, iTween.Hash("x", -450, "time",  1, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutCubic));
			iTween.MoveTo(quickShopPanelWidgets, iTween.Hash("x", 0, "time",  1, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutCubic));
			
		}
		else
		{
			
		}
	}
	
	/// <summary>
	/// Runs a rewind: raises the price, clears the impact effect, restores timeScale, plays music
	/// backwards with negative pitch, stops spawning and disables collisions between layers 0 and
	/// 8. RewindManager rewinds for 1.5 s; then the cooldown starts, pitch returns, rewindCompleted
	/// is raised, collisions return 0.5 s later and spawning 0.8 s after that.
	/// </summary>
	IEnumerator Rewind()
	{
		gamesSocial.unlockAchievement("Time Machine");

		PreferencesManager.Instance.addInt("rewinds_count",1);
		
		rewindPrice++;
		
		Destroy(tempBumpObject);
		
		Time.timeScale = 1;

		audio.pitch = -0.9f;
		
		StopCoroutine("RezLoop");
		
		Time.timeScale = 1;
		Physics.IgnoreLayerCollision(0,8,true);
		
		showingRevivePanel = false;
		
		TweenAlpha.Begin(revivePanel, 0.4f, 0);
		TweenAlpha.Begin(quickShopPanel, 0.4f, 0);
		
		// Ends the countdown so it cannot time out after the rewind has begun.
		StopCoroutine("RewindChance");
		
		
		RewindManager.RewindSpeed = 1;
		
		
		RewindManager.StartRewind();
		
		Time.timeScale = 1;
		yield return new WaitForSeconds(1.5f);
		
		RewindManager.StopRewind();
		
		StartCoroutine("RewindCooldown");
		
		
		
		audio.pitch = 1;
		
		rewindCompleted();

		yield return new WaitForSeconds(0.5f);
		
		Physics.IgnoreLayerCollision(0,8,false);
		
		yield return new WaitForSeconds(0.8f);


		
		StartCoroutine("RezLoop");
		
	}
	
	/// <summary>
	/// Chooses the offer layout: respawn buttons when a video ad is ready and this is the first
	/// rewind (price 1); otherwise hides them and shows give-up plus watch-ad with give-up at y
	/// -206 if an ad is ready, or hides watch-ad and moves give-up to y -144.
	/// </summary>
	void CheckAdsAvailability()
	{

		rewindPriceLabel.text = "x "+rewindPrice;

		if(MasterAdsManager.checkVideoAdsAvailability() && rewindPrice == 1)
		{
			foreach(GameObject button in respawnButtons)
			{
				NGUITools.SetActive(button, true);
			}
		}
		else
		{
			foreach(GameObject button in respawnButtons)
			{
				NGUITools.SetActive(button, false);
			}

			if(MasterAdsManager.checkVideoAdsAvailability())
			{
				NGUITools.SetActive(giveUpButton, true);
				NGUITools.SetActive(watchAdButton, true);
				giveUpButton.transform.localPosition = new Vector3(0,-206,0);
			}
			else
			{
				NGUITools.SetActive(watchAdButton, false);
				
				giveUpButton.transform.localPosition = new Vector3(0,-144,0);
			}
		}
	}
	

	
	/// <summary>
	/// Runs only while playing, so repeated calls do nothing. Records the death, posts the score,
	/// shows game over, stops music, spawning and event coroutines, banks points, saves preferences
	/// and reports achievements.
	/// </summary>
	public void GameOver()
	{
		if(playing)
		{	
			// event deaths
			if(goalIterator%2==1)
			{
				// Only event-phase deaths (odd goalIterator) raise a per-event counter, chosen by
				// globalEventIndex.
				if(globalEventIndex == 0)
				{
					PreferencesManager.Instance.addInt("tunnel_deaths", 1);
				}
				else if(globalEventIndex == 1)
				{
					PreferencesManager.Instance.addInt("slalom_deaths", 1);
				}
				else if(globalEventIndex == 2)
				{
					PreferencesManager.Instance.addInt("circus_deaths", 1);
				}
				else if(globalEventIndex == 3)
				{
					PreferencesManager.Instance.addInt("betrayal_deaths", 1);
				}
				else if(globalEventIndex == 4)
				{
					PreferencesManager.Instance.addInt("inversion_deaths", 1);
				}
				else if(globalEventIndex == 5)
				{
					PreferencesManager.Instance.addInt("squaring_deaths", 1);
				}
				else if(globalEventIndex == 6)
				{
					PreferencesManager.Instance.addInt("meteorstorm_deaths", 1);
				}
				else if(globalEventIndex == 7)
				{
					PreferencesManager.Instance.addInt("blizzard_deaths", 1);
				}
			}
			
			NGUITools.SetActive(gameOverPanel,true);
			// Posted before the doubling below, so these get the raw score while the best score,
			// bank and leaderboard get the doubled one.
			Dataspin.Instance.PostRace((int)totalPoints,0,0);
			Dataspin.Instance.AddBalance((int)totalPoints,"GAME",null,false);

			pauseButtonPanel.enabled = true;
			pauseButtonPanel.alpha = 0;
			
			CustomEventLogger.LogEvent(EventName.Death, "Gameplay", string.Empty, totalPoints);
			
			if(PreferencesManager.Instance.GetInt("score_doubler")==1)
			{
				// With "score_doubler" at 1 the score doubles: 40.5 becomes 81.
				totalPoints+= totalPoints;
				
			}
			
			TweenAlpha.Begin(quickShopPanel, 0.2f,0);
			TweenAlpha.Begin(revivePanel, 0.2f, 0);


			
			Time.timeScale = 1;
			showingRevivePanel = false;
			playing = false;
			TweenPosition.Begin(visualRepresentation, 1, new Vector3(0,-5f,0));
			TweenAlpha.Begin(InterfaceGameobject,0.1f,0);
			
			gameOverScore.text = totalPoints.ToString("f2");
			gameOverBestScore.text = "best: "+PlayerPrefs.GetFloat("bestScore").ToString("f2");
			
			bool bestScoreImproved = false;
			if(totalPoints > PlayerPrefs.GetFloat("bestScore"))
			{
				bestScoreImproved = true;
				PlayerPrefs.SetFloat("bestScore",totalPoints);
				gameOverBestScore.text = "new highscore!";

				StartCoroutine("ConfettisShot");

			}

			CalculateAvailablePurchases();

			StopCoroutine("MeteorStormCoroutine");
			StopCoroutine("lerpYPosInvert");
			StopCoroutine("BlizzardCoroutine");

			// FadeFrom clears the remaining cubes behind the fade.
			StartCoroutine("FadeFrom");
			
			isEvent = false;
			
			
			gameOverPanel.transform.eulerAngles = new Vector3(0,0,0);
			
			TweenScale.Begin(circle.gameObject, 0.5f, new Vector3(0.001f,0.001f,0.001f));
			
			
			coverGameOver.gameObject.transform.localScale = new Vector3(3f,3f,1f);
			TweenScale.Begin(coverGameOver.gameObject, 2f, new Vector3(0.001f,0.001f,0.001f));
			
			gameOverPanel.GetComponent<UIPanel>().enabled=true;
			gameOverPanel.GetComponent<UIPanel>().alpha=1;
			



			solidBackground.color = Color.white;
			
			if(t!=null)
			{
				Destroy(t.gameObject);
			}
			StartCoroutine("SoundStop");
			StopCoroutine("RezLoop");
			StopCoroutine("RezLoop");
			StopCoroutine("RezLoop");
			
			
			resetTimer();
			intent.setScore(totalPoints);
			

			// adding points

			PreferencesManager.Instance.addInt("bank",(int)totalPoints);
			
			PreferencesManager.Instance.addInt("deaths",1);

			PreferencesManager.Instance.addInt("dodged", dodgedCount);
			
			int deaths = PreferencesManager.Instance.GetInt("deaths");
			Debug.Log(deaths+"-n'th death.");
			// An interstitial after every third death (3, 6, 9 …) unless the run set a new best.
			if(deaths%3==0 && deaths>2 && !bestScoreImproved)
			{
				StartCoroutine("showAdWithDelay");
			}
			
			PreferencesManager.Instance.flush();
			
			NGUITools.SetActive(secondParticleFlakes,false);
			
			CustomEventLogger.LogScreen(ScreenName.GameOverPanel);

			// Scaled by 100 and truncated, keeping two decimals: 123.456 becomes 12345.
			gamesSocial.reportScore((int)(totalPoints*100));
			gamesSocial.incrementAchievement("Ninja",dodgedCount , 1000);
			gamesSocial.unlockAchievement("First blood");
			gamesSocial.incrementAchievement("Grave Digger", 1, 25);
			gamesSocial.incrementAchievement("100 Shades of Death", 1, 100);
			

			if(totalPoints>25)
				gamesSocial.unlockAchievement("Baby Steps");
			if(totalPoints>100)
				gamesSocial.unlockAchievement("Good Start!");
			if(totalPoints>250)
				gamesSocial.unlockAchievement("Movin' up!");
			if(totalPoints>1000)
				gamesSocial.unlockAchievement("Are You Experienced?");

				
		}
	}

	/// <summary>
	/// Counts upgrades the bank can afford: each upgrade's current level indexes costs. With bank
	/// 600 and levels 2, 0, 3 the costs are 500, 100 and 1000, so 2 are affordable and the shop
	/// button shows 2.
	/// </summary>
	void CalculateAvailablePurchases()
	{
		int availableForPurchaseCount = 0;

		int bank = PreferencesManager.Instance.GetInt("bank");
		

		int[] costs = {	100,
						250,
						500,
						1000,
						2500,
						5000,
						10000,
						20000,
						30000,
						50000,
						100000};

		string[] bonusNames = {"cubesize",
							    "swiftness",
								"score_multiper"};
		
		foreach(string name in bonusNames)
		{
			if(bank >= costs[PreferencesManager.Instance.GetInt(name)])
				availableForPurchaseCount++;
		}
		
		if(availableForPurchaseCount > 0)
		{
			availableForPurchaseBackground.alpha = 1;
			availableForPurchaseCountLabel.text = availableForPurchaseCount.ToString();
			NGUITools.SetActive(shopButtonInviter, true);
		}
		else
		{
			availableForPurchaseCountLabel.text = string.Empty;
			availableForPurchaseBackground.alpha = 0;
			NGUITools.SetActive(shopButtonInviter, false);
		}
	}


	
	IEnumerator showAdWithDelay()
	{
		yield return new WaitForSeconds(1);
		
		ads.showInterstitialAd();
	}
	
	/// <summary>
	/// Fades to black over 0.5 s, clears the cubes through cubesParentController while hidden, then
	/// fades back.
	/// </summary>
	IEnumerator FadeFrom()
	{
		
		iTween.CameraFadeAdd(); 
		iTween.CameraFadeTo(1f, 0.5f);
		yield return new WaitForSeconds(0.5f);
		cubesParentController.killEmAll();
		iTween.CameraFadeTo(0f,0.5f);
		
	}


	public static int[] ShuffleArray(int[] arr)
	{
		// Swaps each slot with a random slot at or before it. The array is changed in place and
		// also returned.
		for (var i = arr.Length - 1; i > 0; i--)
		{
			// Range's int upper bound is exclusive, so i + 1 lets slot i stay where it is. For
			// length 4 this makes 3 swaps.
			var r = UnityEngine.Random.Range(0, i + 1);
			var tmp = arr[i];
			arr[i] = arr[r];
			arr[r] = tmp;
		}
		return arr;
	}
}
