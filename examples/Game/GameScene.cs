/*
 * Builds the whole scene in one pass. Small helpers create named objects, attach components,
 * switch tweens and effects off, and turn finished hierarchies into prefabs through Engine.Prefab,
 * which takes them out of the scene. Build then creates the camera and managers, the background,
 * the prefabs of a run, the UI panels and the services. Last come the player, whose
 * playerController receives references to almost everything made before it, and CodesLogic. Order
 * matters because a value can only be wired once it exists. Every call makes new objects and never
 * looks for ones already there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the game's scene in code from its own scripts, with plain names and no art, as the
/// engine loads a scene file.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Parents the new object only when a parent is given; with null it stays at the root of the
	/// scene.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Each call makes its own object, so components added through separate calls never share one,
	/// and two calls with the same name give two objects.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component, new() { return Obj(name, parent).AddComponent<T>(); }

	/// <summary>
	/// Every caller in Build passes an alpha of 0, so all panels start transparent.
	/// </summary>
	static GameObject Panel(string name, float alpha, Transform parent = null)
	{
		UIPanel p = Add<UIPanel>(name, parent);
		p.alpha = alpha;
		return p.gameObject;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	static UISprite Sprite(string name, Transform parent) { return Add<UISprite>(name, parent); }

	/// <summary>
	/// Returns the same component after disabling it, keeping its exact type so it can be stored
	/// inline, as the againCircle TweenScale is.
	/// </summary>
	static T Off<T>(T tween) where T : Behaviour
	{
		tween.enabled = false;
		return tween;
	}

	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	/// <summary>
	/// fill runs while the object is still an ordinary scene object, so children it parents under
	/// it, such as TutorialDone or Trail, become part of the prefab, because Engine.Prefab marks
	/// and removes the whole tree. A Prefab call nested inside fill, like tunnelEnd, makes a
	/// separate root prefab that is only referenced.
	/// </summary>
	static GameObject Prefab(string name, Action<GameObject> fill)
	{
		GameObject go = Obj(name);
		fill(go);
		return Engine.Prefab(go);
	}

	// A block that falls like the player's obstacles; layer 8 is the one the rewind sets apart.
	static cube Block(GameObject go, bool kept)
	{
		go.layer = 8;
		// Only the prefab named exactly "eventEnd" gets a trigger collider; every other block,
		// TutorialCube, Tunnel and RainCube included, gets a solid one.
		go.AddComponent<Collider>().isTrigger = go.name == "eventEnd";
		Off(go.AddComponent<TweenScale>());
		cube c = go.AddComponent<cube>();
		// Both flags follow the one argument: eventEnd, TutorialCube, Tunnel and RainCube pass
		// true, while the plain Cube and the event cubes pass false.
		c.isTutorial = kept;
		c.disablePulse = kept;
		return c;
	}

	static ParticleSystem[] Particles(string name, Transform parent, int count)
	{
		// Names are numbered from 1, so count 2 with "Confetti" gives Confetti1 and Confetti2,
		// both under the same parent.
		return Enumerable.Range(1, count).Select(i => Add<ParticleSystem>(name + i, parent)).ToArray();
	}

	/// <summary>
	/// The block prefab is built by the caller's argument before this runs, so it is a prefab of
	/// its own, not a child. set runs after the defaults and can override them, as Inversion does
	/// with a spacing of -3 in place of 3.
	/// </summary>
	static GameObject EventParent(string name, GameObject block, GameObject end, Action<TraitorGeneratorParent> set)
	{
		return Prefab(name, g =>
		{
			TraitorGeneratorParent t = g.AddComponent<TraitorGeneratorParent>();
			t.traitorCube = block;
			t.eventEndPrefab = end;
			t.spacing = 3;
			t.segments = 6;
			t.x_limit = 2.5f;
			set(t);
		});
	}

	/// <summary>
	/// Each entry's position becomes its id suffix in Build, "achievement-" plus the index.
	/// Inserting or removing one therefore shifts the ids of all that follow, and every entry gets
	/// an id whatever its text.
	/// </summary>
	static readonly string[] achievements = {
		"That's 60 mins gone!", "DeLorean Driver", "You Are The 1%", "Meteor Storm", "Blizzard", "Mole", "",
		"Elephant", "Eagle Eyes", "No Fear", "Bob Square Pants", "4 Is The Magic Number", "Going Strong!", "Top Dog",
		"Close Shave", "Time Machine", "Ninja", "First blood", "Grave Digger", "100 Shades of Death", "Baby Steps",
		"Good Start!", "Movin' up!", "Are You Experienced?" };

	public static void Build()
	{
		// World, camera and light
		Add<Light>("MasterLight");
		Camera cam = Add<Camera>("Camera");
		GameObject camGo = cam.gameObject;
		// The FPS counter starts disabled, and its label is a separate root object, not a child of
		// the camera.
		HUDFPS fps = Off(camGo.AddComponent<HUDFPS>());
		fps.label = Label("FPSLabel", null);
		camGo.AddComponent<CameraEffectsToggler>();
		// The image effects are all added disabled; of the camera's scripts, only
		// CameraEffectsToggler and HiResScreenShots start enabled.
		Off(camGo.AddComponent<Vignetting>());
		Off(camGo.AddComponent<CameraFilterPack_TV_Old_Movie>());
		Off(camGo.AddComponent<CameraFilterPack_TV_ARCADE>());
		Off(camGo.AddComponent<CameraFilterPack_TV_Distorted>());
		Off(camGo.AddComponent<GlitchEffect>());
		HiResScreenShots shots = camGo.AddComponent<HiResScreenShots>();
		shots.device = "phone";
		shots.superSizeFactor = 2;

		Add<RewindManager>("RewindManager");
		Add<CustomEventLogger>("EventLogger");
		GameObject plugins = Obj("Plugins");
		plugins.AddComponent<PluginHandling>();
		plugins.AddComponent<InvokeDataChanged>();
		plugins.AddComponent<ApplicationVariable>();
		plugins.AddComponent<ImmersiveMode>();
		// Kept so CodesLogic can be given the same store at the end of Build.
		InAppPurchasingManager store = Add<InAppPurchasingManager>("Store");

		UILabel note = Label("NotificationLabel", null);
		note.alpha = 0;
		note.gameObject.AddComponent<Notifications>();

		// Background
		BackgroundManager background = Add<BackgroundManager>("Background");
		// The list starts empty, and nothing in Build adds to it.
		background.cubes = new List<rotationCont>();
		background.backgroundCamera = Add<Camera>("BackgroundCamera");
		background.backgroundLight = Add<Light>("BackgroundLight");
		background.cubesColor_1 = new Color(0.9f, 0.9f, 0.9f);
		background.cubesColor_2 = new Color(0.2f, 0.2f, 0.2f);
		background.backgroundColor_1 = Color.white;
		background.backgroundColor_2 = Color.black;
		background.particles = Particles("BackgroundParticles", null, 2);
		GameObject backgroundCubes = Obj("BackgroundCubes");
		backgroundCubes.AddComponent<rotationCont>();
		background.cubesParent = backgroundCubes.transform;
		CubesInstantiater instantiater = backgroundCubes.AddComponent<CubesInstantiater>();
		instantiater.cube = Prefab("BackgroundCube", g => g.AddComponent<rotationCont>());
		instantiater.rows = 3;
		instantiater.cols = 2;
		instantiater.x_spacing = 2;
		instantiater.y_spacing = 3;
		instantiater.offset = new Vector3(-2, -3, 0);
		// Create runs only after rows, columns, spacing, offset and the cube prefab are set, so it
		// sees these values rather than the defaults.
		instantiater.Create();

		// The menu's pattern cubes
		cubesController pattern = Add<cubesController>("PatternCubes");
		// The pattern cube's colour tween and rotation are added disabled, while pulseThis stays
		// enabled.
		pattern.cube = Prefab("PatternCube", g =>
		{
			g.AddComponent<UISprite>();
			Off(g.AddComponent<lightColouTween>());
			Off(g.AddComponent<rotationCont>());
			g.AddComponent<pulseThis>();
		});
		pattern.xMax = 4;
		pattern.yMax = 4;
		pattern.spaciness = 1.5f;
		pattern.bps = 0.5f;

		// Prefabs of the run
		GameObject eventEnd = Prefab("eventEnd", g => { Block(g, true); g.AddComponent<pulseThis>(); });
		// eventEnd above is built first because Slalom and every event parent point at it. Cube is
		// the one plain obstacle, shared by Slalom and playerController.cube.
		GameObject block = Prefab("Cube", g => Block(g, false));
		// Explosion and Bump differ only in their timings: 0.3 and 0.7 here, and 0.1 and 0.4 for
		// Bump.
		GameObject explosion = Prefab("Explosion", g =>
		{
			g.AddComponent<ParticleSystem>();
			ParticleControl p = g.AddComponent<ParticleControl>();
			p.emitTime = 0.3f;
			p.dieTime = 0.7f;
		});
		GameObject bump = Prefab("Bump", g =>
		{
			g.AddComponent<ParticleSystem>();
			ParticleControl p = g.AddComponent<ParticleControl>();
			p.emitTime = 0.1f;
			p.dieTime = 0.4f;
		});
		GameObject tutorialObstacle = Prefab("TutorialCube", g =>
		{
			g.tag = "tutorialCube";
			Block(g, true);
			// TutorialDone is a child trigger at local height 6, so it travels with the obstacle
			// in every copy.
			Collider done = Obj("TutorialDone", g.transform).AddComponent<Collider>();
			done.isTrigger = true;
			done.transform.localPosition = new Vector3(0, 6, 0);
		});
		GameObject tunnel = Prefab("Tunnel", g =>
		{
			tunnelGenerator t = g.AddComponent<tunnelGenerator>();
			t.tunnelWidth = 1;
			t.complexity = 2;
			t.tunnelEnd = Prefab("tunnelEnd", e => e.AddComponent<Collider>().isTrigger = true);
			g.AddComponent<MeshFilter>();
			// Block then adds a plain Collider as well, so the tunnel carries both a MeshCollider
			// and a Collider.
			g.AddComponent<MeshCollider>();
			Block(g, true);
		});
		GameObject slalom = Prefab("Slalom", g =>
		{
			slalomGenerator s = g.AddComponent<slalomGenerator>();
			s.cube = block;
			s.eventEndPrefab = eventEnd;
			s.spacing = 4;
			s.segments = 6;
		});
		GameObject circus = EventParent("Circus", Prefab("CircusCube", g =>
		{
			cube c = Block(g, false);
			c.isCircus = true;
			// The same 0.5 to 1.5 range is written to both the cube and the randomizer; changing
			// one does not change the other.
			c.circusMinSize = 0.5f;
			c.circusMaxSize = 1.5f;
			CircusSizeRandomizer r = g.AddComponent<CircusSizeRandomizer>();
			r.minSize = 0.5f;
			r.maxSize = 1.5f;
		}), eventEnd, t => t.isCircus = true);
		GameObject betrayal = EventParent("Betrayal", Prefab("BetrayalCube", g =>
		{
			// Renderer and TraitorGenerator are added before Block runs, so on this prefab they
			// come ahead of the collider, tween and cube in component order.
			g.AddComponent<Renderer>();
			TraitorGenerator t = g.AddComponent<TraitorGenerator>();
			t.delay = 1;
			t.stepWait = 0.02f;
			Block(g, false);
		}), eventEnd, t => { });
		// Inversion sets the cube's inverseSpeed flag and overrides the parent's defaults: spacing
		// 3 becomes -3, and y_start is -8.
		GameObject inversion = EventParent("Inversion", Prefab("InversionCube", g => Block(g, false).inverseSpeed = true), eventEnd, t => { t.isInversion = true; t.y_start = -8; t.spacing = -3; });
		// Squaring uses plain blocks and leaves every default of the parent as it is.
		GameObject squaring = EventParent("Squaring", Prefab("SquaringCube", g => Block(g, false)), eventEnd, t => { });
		GameObject meteor = Prefab("Meteor", g =>
		{
			MeteorBehaviour m = g.AddComponent<MeteorBehaviour>();
			m.trail = Obj("Trail", g.transform);
			m.trail.AddComponent<TrailRenderer>();
			m.stepWait = 0.02f;
			m.axis = new Vector3(-0.3f, 0, 0);
			m.xCap = -6;
			// Points at the Explosion prefab built above, so this prefab must stay after it.
			m.explosion = explosion;
		});
		GameObject rain = Prefab("RainCube", g => Block(g, true));

		// Interface
		GameObject ui = Obj("UI");
		Transform u = ui.transform;
		GameObject startPanel = Panel("StartPanel", 0, u);
		UILabel title = Label("Title", startPanel.transform, "tap to start");
		UISprite circle = Sprite("Circle", startPanel.transform);
		Off(circle.gameObject.AddComponent<TweenScale>());
		GameObject tutorialPanel = Panel("TutorialPanel", 0, u);
		UILabel tutorialLabel = Label("TutorialLabel", tutorialPanel.transform);
		GameObject tutorialHand = Sprite("TutorialHand", tutorialPanel.transform).gameObject;
		tutorialHand.GetComponent<UISprite>().alpha = 0;
		GameObject iface = Panel("Interface", 0, u);
		UILabel points = Label("Points", iface.transform, "0");
		UISlider progress = Add<UISlider>("ProgressSlider", iface.transform);
		GameObject pauseButton = Panel("PauseButton", 0, u);
		GameObject eventPanel = Panel("EventPanel", 0, u);
		GameObject eventLine = Sprite("EventLine", eventPanel.transform).gameObject;
		GameObject eventName = Label("EventName", eventPanel.transform).gameObject;
		GameObject eventDeaths = Label("EventDeaths", eventPanel.transform).gameObject;
		eventDeaths.GetComponent<UILabel>().alpha = 0;
		GameObject pausePanel = Panel("PausePanel", 0, u);
		pausePanel.SetActive(false);
		GameObject gameOverPanel = Panel("GameOverPanel", 0, u);
		Transform g_ = gameOverPanel.transform;
		UILabel gameOverScore = Label("GameOverScore", g_);
		UILabel gameOverBest = Label("GameOverBestScore", g_);
		UISprite cover = Sprite("CoverGameOver", g_);
		GameObject again = Obj("AgainButtonCircle", g_);
		TweenScale againCircle = Off(again.AddComponent<TweenScale>());
		again.AddComponent<ActionEncourage>().expirationTime = 3;
		// Watches the game-over panel's own UIPanel and is set to send the message "EnableTween"
		// to AgainButtonCircle after a wait of 3.
		IfPanelVisibleForTime encourage = gameOverPanel.AddComponent<IfPanelVisibleForTime>();
		encourage.panel = gameOverPanel.GetComponent<UIPanel>();
		encourage.waitTime = 3;
		encourage.action = IfPanelVisibleForTime.Action.sendMessage;
		encourage.reciever = again;
		encourage.message = "EnableTween";
		sharingIntent share = Add<sharingIntent>("ShareButton", g_);
		UILabel availableCount = Label("AvailableForPurchaseCount", g_);
		UISprite availableBackground = Sprite("AvailableForPurchaseBackground", g_);
		GameObject inviter = Obj("ShopButtonInviter", g_);
		Off(inviter.AddComponent<TweenScale>());
		inviter.AddComponent<BumpEverySeconds>().waitTime = 2;
		// Switched off only after all its children are built under it, so they exist but start
		// inactive along with it.
		gameOverPanel.SetActive(false);

		GameObject quickShop = Panel("QuickShopPanel", 0, u);
		GameObject quickShopWidgets = Obj("QuickShopPanelWidgets", quickShop.transform);
		quickShopWidgets.transform.localPosition = new Vector3(450, 0, 0);
		GameObject revivePanel = Panel("RevivePanel", 0, u);
		GameObject reviveWidgets = Obj("RevivePanelWidgets", revivePanel.transform);
		UISprite reviveCircle = Sprite("ReviveCircle", reviveWidgets.transform);
		UISprite reviveBackground = Sprite("ReviveBackground", reviveWidgets.transform);
		UILabel rewindPrice = Label("RewindPrice", reviveWidgets.transform);
		GameObject rewindButton = Obj("RewindButton", reviveWidgets.transform);
		GameObject watchAd = Obj("WatchAdButton", reviveWidgets.transform);
		GameObject giveUp = Obj("GiveUpButton", reviveWidgets.transform);
		UISprite cooldown = Sprite("RewindCooldown", u);
		cooldown.alpha = 0;
		// FreeRewindCloud gets the same WatchAdButton object that the player receives as
		// watchAdButton and in respawnButtons.
		Obj("FreeRewindCloud", reviveWidgets.transform).AddComponent<FreeRewindCloud>().watchAdButton = watchAd;

		GameObject upgrades = Panel("UpgradesPanel", 0, u);
		GameObject notEnoughMoney = Obj("NotEnoughMoneyPanel", upgrades.transform);
		notEnoughMoney.transform.localPosition = new Vector3(-600, 0, 0);
		HideNotEnoughMoneyPanel hide = Add<HideNotEnoughMoneyPanel>("HideNotEnoughMoneyPanel", notEnoughMoney.transform);
		hide.notEnoughMoneyPanel = notEnoughMoney;
		hide.targetPos = new Vector3(-600, 0, 0);
		// One bought clip is shared by every upgrade and the ads manager, while each upgrade gets
		// its own new failed clip.
		AudioClip bought = Clip("bought"), boom = Clip("boom");
		foreach (string pref in new[] { "cubesize", "swiftness", "score_multiper" })
		{
			UpgradesFramework up = Add<UpgradesFramework>("Upgrade_" + pref, upgrades.transform);
			up.maxLevel = 4;
			up.prices = new[] { 100, 250, 500, 1000 };
			up.prefName = pref;
			// score_multiper gets mode "x" and a multiper of 0.1, and the other two get mode "p"
			// and 2.5; the Desc label text below follows the mode.
			up.mode = pref == "score_multiper" ? "x" : "p";
			up.multiper = pref == "score_multiper" ? 0.1f : 2.5f;
			up.boughtSound = bought;
			up.failedSound = Clip("failed");
			up.notEnoughMoneyPanel = notEnoughMoney;
			up.forceGetOnEnable = true;
			Add<UISlider>("Slider", up.transform);
			Label("Price", up.transform);
			Label("Desc", up.transform, up.mode == "x" ? "score x<x>" : "<p> off");
		}
		foreach (string key in new[] { "music", "sounds" })
		{
			// The object name capitalises the key's first letter: "music" gives MusicToggle, and
			// "sounds" gives SoundsToggle.
			PreferencesIntToggle toggle = Add<PreferencesIntToggle>(char.ToUpper(key[0]) + key.Substring(1) + "Toggle", u);
			toggle.key = key;
			toggle.sprite = toggle.gameObject.AddComponent<UISprite>();
		}
		foreach (string key in new[] { "bank", "rewind_tokens" })
		{
			assignDataValue value = Add<assignDataValue>(key == "bank" ? "BankLabel" : "RewindTokensLabel", u);
			value.gameObject.AddComponent<UILabel>();
			value.prefKey = key;
			// The bank label is given the template "$<val>" and the token label "x<val>", each
			// tied to the preference named by its key.
			value.text = key == "bank" ? "$<val>" : "x<val>";
		}
		GameObject debugPanel = Panel("DebugPanel", 0, u);
		// Only the panel component is disabled; the object itself stays active.
		debugPanel.GetComponent<UIPanel>().enabled = false;

		// Services
		MasterAdsManager ads = Add<MasterAdsManager>("Ads");
		ads.androidVungleId = "vungle-app";
		ads.unityAdsAndroidId = "unityads-game";
		ads.androidAdMobBannerId = "admob-banner";
		ads.androidInterstitialUnitId = "admob-interstitial";
		ads.removeAdsCloud = Obj("RemoveAdsCloud", u);
		Off(ads.removeAdsCloud.AddComponent<TweenScale>());
		ads.boughtSound = bought;
		GamesSocial social = Add<GamesSocial>("GamesSocial");
		social.androidLeaderboardId = "leaderboard-best";
		social.achievements = achievements.Select((n, i) => new GamesSocial.Achievement { name = n, androidId = "achievement-" + i }).ToArray();

		// The player
		GameObject player = Obj("Player");
		player.transform.position = new Vector3(0, -3, 10);
		player.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		Off(player.AddComponent<TweenScale>());
		player.AddComponent<Rigidbody>();
		player.AddComponent<AudioSource>();
		player.AddComponent<Collider>();
		playerController pc = player.AddComponent<playerController>();
		pc.player = player;
		pc.cam = cam;
		pc.gamesSocial = social;
		pc.ads = ads;
		pc.cube = block;
		pc.moveSpeed = 10;
		pc.reviveTime = 3;
		pc.pointsAccel = 0.0001f;
		pc.points = points;
		pc.gameOverPanel = gameOverPanel;
		pc.gameOverScore = gameOverScore;
		pc.gameOverBestScore = gameOverBest;
		pc.title = title;
		pc.circle = circle;
		pc.visualRepresentation = Obj("VisualRepresentation", u);
		Off(pc.visualRepresentation.AddComponent<TweenPosition>());
		pc.coverGameOver = cover;
		pc.solidBackground = Sprite("SolidBackground", u);
		Off(pc.solidBackground.gameObject.AddComponent<TweenColor>());
		pc.StartPanel = startPanel;
		pc.progressSlider = progress;
		pc.particleCircles = Particles("ParticleCircle", u, 2);
		pc.confettis = Particles("Confetti", u, 2);
		pc.pausePanel = pausePanel;
		pc.intent = share;
		pc.tutorialPanel = tutorialPanel;
		pc.tutorialLabel = tutorialLabel;
		pc.tutorialHand = tutorialHand;
		pc.tutorialObstacle = tutorialObstacle;
		pc.tunnelPrefab = tunnel;
		pc.InterfaceGameobject = iface;
		pc.eventPanel = eventPanel;
		pc.eventLine = eventLine;
		pc.eventName = eventName;
		pc.eventDeaths = eventDeaths;
		pc.boomSound = boom;
		pc.crashSound = Clip("crash");
		pc.music1 = Clip("music1");
		pc.music2 = Clip("music2");
		pc.shopMusic = Clip("shop");
		GameObject cubesParent = Obj("CubesParent");
		pc.cubesParent = cubesParent.transform;
		pc.cubesParentController = cubesParent.AddComponent<pulseLoop>();
		pc.cubesParentController.bps = 0.5f;
		pc.revivePanel = revivePanel;
		pc.reviveCircle = reviveCircle;
		pc.reviveBackground = reviveBackground;
		pc.bumpObject = bump;
		pc.slalomGameObject = slalom;
		pc.quickShopPanel = quickShop;
		pc.quickShopPanelWidgets = quickShopWidgets;
		pc.revivePanelWidgets = reviveWidgets;
		pc.rewindCooldownSprite = cooldown;
		pc.betrayalGameObject = betrayal;
		pc.respawnButtons = new[] { rewindButton, watchAd };
		pc.upgradesPanel = upgrades;
		pc.circusParent = circus;
		pc.inversionGameObject = inversion;
		pc.squaringGameObject = squaring;
		// The third tier lists every index of the first two tiers, 0 to 7.
		pc.firstTierEventQueue = new[] { 0, 1, 2, 3 };
		pc.secondTierEventQueue = new[] { 4, 5, 6, 7 };
		pc.thirdTierEventQueue = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
		pc.secondParticleFlakes = Obj("SecondParticleFlakes", u);
		pc.backgroundManager = background;
		pc.watchAdButton = watchAd;
		pc.giveUpButton = giveUp;
		pc.rewindPriceLabel = rewindPrice;
		pc.availableForPurchaseCountLabel = availableCount;
		pc.availableForPurchaseBackground = availableBackground;
		pc.pauseButtonPanel = pauseButton.GetComponent<UIPanel>();
		pc.shopButtonInviter = inviter;
		pc.rainCube = rain;
		pc.againButtonCircle = againCircle;
		pc.meteorPrefab = meteor;
		// ads and the player controller now refer to each other; this link can be made only once
		// pc exists.
		ads.PlayerController = pc;

		// Built last because it takes the debug panel, camera, ads, controller and store made
		// above.
		CodesLogic codes = Add<CodesLogic>("Codes", u);
		codes.codeLabel = Label("CodeLabel", codes.transform);
		codes.debugPanel = debugPanel;
		codes.gameCam = camGo;
		codes.ads = ads;
		codes.controller = pc;
		codes.iab = store;
		codes.skus = new[] { "remove_ads", "tokens_10" };
	}
}
