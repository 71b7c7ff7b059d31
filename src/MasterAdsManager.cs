/*
 * Chooses among several ad networks to show banners, interstitials and rewarded videos, and turns
 * video outcomes into rewards or game-over calls on the player controller. Start initializes
 * Vungle and Unity Ads. While enabled, every PreferencesManager data change runs requestAds to
 * refill the AdMob and Chartboost interstitial caches. The rewindAction string, set by
 * setRewindAction before a video plays, decides what a completed video grants: a rewind token, 100
 * in bank, or a free rewind. Video outcomes go to coroutines that wait for app focus and a further
 * quarter second before touching game state.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ChartboostSDK;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;

public class MasterAdsManager : MonoBehaviour {
    /// <summary>
    /// Receives every video outcome through GameOver, FreeRewindCall, Confetti and
    /// StopRewindChance, so it has to be assigned before any video flow runs.
    /// </summary>
    public playerController PlayerController;

	public static bool isDebug;
    public static string logTag = "MNDFCK_Ads";

	public string androidAdMobId;
	public string iosAdMobId;

	public string androidAdMobBannerId;
	public string iosAdMobBannerId;

	public string androidVungleId;
	public string iosVungleId;

	public string unityAdsAndroidId;
	public string unityAdsIosId;

	public string iosInterstitialUnitId;
	public string androidInterstitialUnitId;

	public string chartboostIosId;
	public string chartboostIosSignature;
	public string chartboostAndroidId;
	public string chartboostAndroidSignature;

    public GameObject removeAdsCloud;

    public AudioClip boughtSound;

    public static bool isChartboostReady = false;
	public static bool isIadIntersititalReady = false;

	/// <summary>
	/// "free_token" and "free_cash" pay currency and are cleared to null once paid. Any other
	/// value, null included, treats the video as a rewind offer.
	/// </summary>
	public string rewindAction;

    iAdBanner iadBanner;

	/// <summary>
	/// Starts false and follows OnApplicationFocus. The reward coroutines spin until it is true, so
	/// a reward waits until the app reports focus at least once.
	/// </summary>
	bool isFocused;

    /// <summary>
    /// Compared with the stored remove_ads value. showBanner and showInterstitialAd skip ads only
    /// on an exact match, so 0, -1 or any other value still shows them.
    /// </summary>
    const int magicNumber = 2316115;

	/// <summary>
	/// Each subscription is undone in OnDisable, so a disabled manager receives no static events.
	/// Subscribing TrueStart ties interstitial requests to every preferences load or save.
	/// </summary>
	void OnEnable(){ 
		VungleAndroidManager.onVideoViewEvent += vungleVideoViewEvent;
		AdMobAndroidManager.receivedAdEvent += receivedAdEvent;
		PreferencesManager.DataChanged += TrueStart;
	}
	
	void OnDisable(){
		VungleAndroidManager.onVideoViewEvent -= vungleVideoViewEvent;
		AdMobAndroidManager.receivedAdEvent -= receivedAdEvent;
		PreferencesManager.DataChanged -= TrueStart;
	}

	public static void Log(string msg = ""){
		if(isDebug)
			Debug.Log("["+logTag+"]: "+msg);
	}

    void didCacheInterstitialEvent() {
        isChartboostReady = true;
    }

	void receivedAdEvent(){
        removeAdsCloud.GetComponent<TweenScale>().enabled = true;
	}

	/// <summary>
	/// Stores the action that the delayed reward logic or the Vungle handlers read when the video
	/// ends. A video plays only if Unity Ads or Vungle reports one ready.
	/// </summary>
	public void setRewindAction(string message){
		rewindAction = message;
        if(!Advertisement.isReady() && !isVungleAdAvailable()){
            // With no video ready, a plain rewind offer ends the game at once. A message
            // containing "free", such as "free_token", only shows a notice and leaves play
            // running.
            if(!message.Contains("free")){
                PlayerController.GameOver();
            }else{
                Notifications.show("No ads available!");
            }
        }else{
            showVideoAd();
        }
	}

	/// <summary>
	/// Vungle init runs first inside the try, so if it throws, Unity Ads is never initialized. The
	/// error is then visible only through Log.
	/// </summary>
	void Start(){
        try{
            VungleAndroid.init(androidVungleId);

            if(Advertisement.isSupported){
                Advertisement.allowPrecache = true;
                    // On any platform other than Android or iPhone nothing is initialized, but the
                    // success message below is still logged.
                    if(Application.platform == RuntimePlatform.Android){
                    Advertisement.Initialize(unityAdsAndroidId, false);
                }else if(Application.platform == RuntimePlatform.IPhonePlayer){
                    Advertisement.Initialize (unityAdsIosId, false);
                }
                Log("UnityAds initialized...");
            }else{
                Log("UnityAds not supported!");
            }
        }catch(System.Exception e){
            Log(e.Message);
        }
	}

    /// <summary>
    /// Ignores the dictionary it is passed. Any DataChanged, whether from a load, a new database or
    /// a flush, refills the interstitial caches.
    /// </summary>
    void TrueStart(Dictionary<string, object> data) {
        requestAds();
    }

    /// <summary>
    /// Uses Debug.Log directly, so the report prints even when isDebug is false.
    /// </summary>
    public void PrintAdsAvailabilityReport() {
        string str = "Admob: ";
        str += AdMobAndroid.isInterstitalReady() + "\n";
        str += "Chartboost: " + isChartboostReady + "\n";
        str += "Vungle: " + isVungleAdAvailable() + "\n";
        str += "UnityAds: " + Advertisement.isReady();
        Debug.Log("[Ads] " + str);
    }

    /// <summary>
    /// GetInt may add a missing remove_ads key as 0 and flush it. That raises DataChanged, which in
    /// turn calls requestAds.
    /// </summary>
    public void showBanner(){
		if(PreferencesManager.Instance.GetInt("remove_ads") != magicNumber){
			AdMobAndroid.createBanner(androidAdMobBannerId, AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
		}
    }

    public void hideBanner(){
        AdMobAndroid.destroyBanner();
    }

	public void requestAds(){
        // isInterstitalReady also returns true for a cached Chartboost ad, so AdMob is requested
        // only when neither network has an interstitial ready.
        if (!isInterstitalReady()){
			if(PreferencesManager.Instance.GetInt("remove_ads") != magicNumber){
                Log("Requesting AdMob ads.");
                AdMobAndroid.requestInterstital(androidInterstitialUnitId);
            }            
        }

        // Chartboost caching does not check remove_ads. Only showInterstitialAd checks it before
        // displaying.
        if(!Chartboost.hasInterstitial(CBLocation.Default)){
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
	}

	public static bool isVungleAdAvailable(){
        return VungleAndroid.isVideoAvailable();
	}

    /// <summary>
    /// The rewind chance is stopped before any check, so it stays stopped even when no ad plays
    /// because there is no connection or no inventory.
    /// </summary>
    public void showVideoAd() {
        PlayerController.StopRewindChance();
        if(Application.internetReachability == NetworkReachability.NotReachable){
            Notifications.show("Check internet connection.");
            return;
        }

        if(Advertisement.isReady() && isVungleAdAvailable()){
            // Integer Random.Range excludes its upper bound, so values run 0..999, and exactly 500
            // of those 1000 are even: an even split between Unity Ads and Vungle.
            if(Random.Range(0, 1000)%2 == 0){
                ShowOptions videoOptions = new ShowOptions();
                videoOptions.pause = true;
                videoOptions.resultCallback = delegate(ShowResult result) {
                    computeResult(result.ToString());
                };
                Advertisement.Show(null, videoOptions);
            }else{
                VungleAndroid.playAd(true, null);
            }
        }else if(Advertisement.isReady()){
            ShowOptions videoOptions = new ShowOptions();
            videoOptions.pause = true;
            videoOptions.resultCallback = delegate(ShowResult result) {
                computeResult(result.ToString());
            };
            Advertisement.Show(null, videoOptions);
        }else if(isVungleAdAvailable()){
            VungleAndroid.playAd(true, SystemInfo.deviceUniqueIdentifier);
        }else{
            Log("There is no ad.");
            Notifications.show("No ads available.");
        }
    }

	public void showUnityVideoAd(){
		ShowOptions videoOptions = new ShowOptions();
		videoOptions.pause = true;
		videoOptions.resultCallback = delegate(ShowResult result) {
			computeResult(result.ToString());
		};
		Advertisement.Show(null, videoOptions);
	}

	public void showVungleVideoAd(){
        if(isVungleAdAvailable()){
            VungleAndroid.playAd(true, SystemInfo.deviceUniqueIdentifier);
        }else{
            Log("Vungle video unavailable");
        }
	}

	/// <summary>
	/// Chartboost is checked first and short-circuits. AdMob readiness decides the answer only when
	/// Chartboost has nothing cached.
	/// </summary>
	public static bool isInterstitalReady(){
		if(Chartboost.hasInterstitial(CBLocation.Default)){
		    return true;
		}
        return AdMobAndroid.isInterstitalReady();
    }

	public void showInterstitialAd(){
		// if user bought ad free pack, no need to show ads
		if(PreferencesManager.Instance.GetInt("remove_ads") == magicNumber) {
			Log("Premium player!");
			return;
		}
        if(Chartboost.hasInterstitial(CBLocation.Default)){
            Chartboost.showInterstitial(CBLocation.Default);
            requestAds();
            return;
        }else if(isInterstitalReady()){
            Log("Chartboost not ready, Showing admob interstitial.");
            AdMobAndroid.displayInterstital();
            requestAds();
            return;
        }else{
            Log("Chartboost & AdMob Interstitial not ready");
            requestAds();
        }
    }

    public void showAdmobAd(){
        AdMobAndroid.displayInterstital();
	}

    public void showChartboostAd(){
        if(Chartboost.hasInterstitial(CBLocation.Default)){
            Log("Showing chartboost ad!");
            Chartboost.showInterstitial(CBLocation.Default);
            Chartboost.cacheInterstitial(CBLocation.Default);
        }else{
            Debug.Log("Chartboost ad not ready!");
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

	public static bool checkVideoAdsAvailability(){
        if(Advertisement.isReady()){
            Log("Video UnityAd available!");
			return true;
		}else if(isVungleAdAvailable()){
            Log("Video VungleAd available!");
            return true;
        }
        Log("No videos available.");
		return false;
	}

    /// <summary>
    /// Started by name so it can carry one string argument. The reward logic runs later in
    /// delayedLogic, not inside the ad's callback.
    /// </summary>
    void computeResult(string result){
        StartCoroutine("delayedLogic", result);
    }

    void OnApplicationFocus(bool focusStatus) {
        isFocused = focusStatus;
    }

    IEnumerator delayedLogic(string result){
        while(!isFocused){
            yield return 0;
        }
        // realtimeSinceStartup ignores Time.timeScale, so the 0.25 s pause still passes while the
        // game is paused at timeScale 0.
        float endTime = Time.realtimeSinceStartup+0.25f;
        while(endTime > Time.realtimeSinceStartup){
            yield return 0;
        }
        Log("UnityAd watched!");
		// A token or cash reward sets time back to 1, pays out and clears rewindAction. Any result
		// other than "Finished" leaves rewindAction set and does nothing.
		if(rewindAction == "free_token"){
			if(result == "Finished"){
                Time.timeScale = 1.0f;
                Notifications.show("You got rewind token x1");
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                PreferencesManager.Instance.addInt("rewind_tokens", 1);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(rewindAction == "free_cash"){
            if(result == "Finished"){
                Time.timeScale = 1.0f;
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                Notifications.show("You got $100!");
                PreferencesManager.Instance.addInt("bank", 100);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(result == "Finished"){
            PlayerController.FreeRewindCall();
        }else{
            PlayerController.GameOver();
        }
	}

    void vungleVideoViewEvent(double watched, double length){
        // if playtime is almost the length of video it's completed
        bool success = ((watched/length) > 0.95f);
        Log("VungleAd watched "+watched.ToString("f2")+"/"+length.ToString("f2"));
        StartCoroutine("vungleDelayedLogic", success);
	}

    /// <summary>
    /// Same focus wait and reward branches as delayedLogic, keyed on the ratio-based success flag
    /// instead of a result string.
    /// </summary>
    IEnumerator vungleDelayedLogic(bool success){
        while(!isFocused){
            yield return 0;
        }
        float endTime = Time.realtimeSinceStartup+0.25f;
        while(endTime > Time.realtimeSinceStartup){
            yield return 0;
        }
        if(rewindAction == "free_token"){
            if(success){
                Time.timeScale = 1.0f;
                Notifications.show("You got rewind token x1");
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                PreferencesManager.Instance.addInt("rewind_tokens", 1);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(rewindAction == "free_cash"){
            if(success){
                Time.timeScale = 1.0f;
                Notifications.show("You got $100!");
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                PreferencesManager.Instance.addInt("bank", 100);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(success){
            PlayerController.FreeRewindCall();
        }else{
            PlayerController.GameOver();
        }
    }

	/// <summary>
	/// Handles the outcome at once, without the focus wait. completedView must be present and print
	/// as a bool, or the lookup or bool.Parse throws.
	/// </summary>
	void vungleVideoViewEvent(Dictionary<string, object> data) {
        if(rewindAction == "free_token"){
            if(bool.Parse(data["completedView"].ToString())){
                Time.timeScale = 1.0f;
                Notifications.show("You got rewind token x1");
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                PreferencesManager.Instance.addInt("rewind_tokens", 1);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(rewindAction == "free_cash"){
            if(bool.Parse(data["completedView"].ToString())){
                Time.timeScale = 1.0f;
                Notifications.show("You got $100!");
                NGUITools.PlaySound(boughtSound, 1.0f, 1.0f);
                PreferencesManager.Instance.addInt("bank", 100);
                rewindAction = null;
                PlayerController.Confetti();
            }
        }else if(bool.Parse(data["completedView"].ToString())){
            PlayerController.FreeRewindCall();
        }else{
            PlayerController.GameOver();
        }
	}

	public void showChartboostRewardedVideo() {
		if(!Chartboost.hasRewardedVideo(CBLocation.Default)){
			Debug.Log("There is no rewarded video available!");
			Chartboost.cacheRewardedVideo(CBLocation.Default);
		}else{
		    Chartboost.showRewardedVideo(CBLocation.Default);
		}
	}

    void OnInterstisialsLoaded() {
        isIadIntersititalReady = true;
    }

    void OnInterstisialsFinish() {
        isIadIntersititalReady = false;
    }

    /// <summary>
    /// The banner is shown only while PlayerController.playing is true. A banner that loads outside
    /// of play is not shown by this handler.
    /// </summary>
    void OnBannerLoaded() {
        Log("Banner loaded, showing ad!");
        if(PlayerController.playing) {
            iadBanner.Show();
        }
    }
}
