/*
 * Singleton that runs ads and analytics across scenes. It starts an analytics session, initialises
 * the Supersonic rewarded-video agent and keeps an AdMob interstitial loading. Callers set
 * onReward and call ShowRewardVideo. The game is paused and muted during the video, and the close
 * event restores both and invokes onReward once. isAdmobShowTiming lets callers show an
 * interstitial only on every admobFrequency-th chance.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;


public class ADSManager : MonoBehaviour {
    public const string SuperSonicIOS = "SUPERSONIC_IOS_APP_KEY";
    public const string SuperSonicAndroid = "SUPERSONIC_ANDROID_APP_KEY";

    public const string admobIOS = "ADMOB_IOS_INTERSTITIAL_UNIT_ID";
    public const string admobAndroid = "ADMOB_ANDROID_INTERSTITIAL_UNIT_ID";

    public const bool RESPAWN_REWARD = true;
    public const bool COIN_REWARD = false;

    public GoogleAnalyticsV3 analytics;
    public Action onReward;
    public static ADSManager Instance;

    public int admobFrequency = 3;
	private string uniqueUserId = "smallbang";

	private static bool created = false;

	private int currentAdmobShowCount = 1;

	private InterstitialAd interstitial;

    private bool isRewardRespawn;

    public bool isGame;
    private bool isSeeVideoToTheEnd;
    private bool isReward;
    

    /// <summary>
    /// The static created flag lets only the first instance live across scenes. Later copies
    /// destroy themselves and return before Instance is reassigned.
    /// </summary>
    void Awake(){
		if(!created){
			DontDestroyOnLoad (this.gameObject);
			created = true;

		}else{
			Destroy (this.gameObject);
			return;
		}
		Instance = GetComponent<ADSManager>();
	}

	// Use this for initialization
	void Start () {
        analytics.StartSession();

        Supersonic.Agent.start();

        RequestInterstitial();

        // Handlers are attached before initRewardedVideo below, so the init success or failure
        // events it raises have listeners.
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;

        Supersonic.Agent.initRewardedVideo(SuperSonicAndroid, uniqueUserId);
    }

    void OnLevelWasLoaded() {    
	}

    void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            Supersonic.Agent.onPause();
        }
        else {
            Supersonic.Agent.onResume();
        }
    }

    public void ShowRewardVideo() {
        // Set first so the close handler knows this video was requested as a reward.
        isReward = true;
        if (Supersonic.Agent.isRewardedVideoAvailable()) {
            // Music is muted only when both the saved setting and the live player are on.
            if (DataManager.Instance.IsBGMOn && AudioManager.Instance.IsBGMOn) {
                AudioManager.Instance.IsBGMOn = false;
            }
            Supersonic.Agent.showRewardedVideo();
            // Freezing time stops gameplay under the video; the close handler sets it back to 1.
            Time.timeScale = 0;
        }

        else {
            Supersonic.Agent.initRewardedVideo(SuperSonicAndroid, uniqueUserId);
            Supersonic.Agent.showRewardedVideo();
        }       
    }

    

    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement) {
    }

    void RewardedVideoAdClosedEvent() {
        if (isGame) {
            AudioManager.Instance.IsBGMOn = true;
        }
        Debug.Log("video close");
        // The reward is granted on close, since the rewarded event handler is empty. Clearing
        // isReward stops a later close from granting it again.
        if(isReward) {
            onReward();
            isReward = false;
        }
        if (Time.timeScale != 1) {
            Time.timeScale = 1;
        }
    }

    void RewardedVideoInitSuccessEvent() {
        Debug.Log ("RewardedVideoInitSuccessEvent");
    }

    void RewardedVideoInitFailEvent(SupersonicError error) {
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
    }

    void RewardedVideoAdOpenedEvent() {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    void VideoAvailabilityChangedEvent(bool available) {
    }

    void VideoStartEvent() {
        Debug.Log("VideoStartEvent");
    }

    void VideoEndEvent() {
        Debug.Log("VideoEndEvent");
    }

    //어드몹 전면광고
    public void RequestInterstitial(){
		string adUnitId;
		// Only the Android unit ID is used. Each call replaces the stored interstitial with a new
		// one that is still loading.
		adUnitId = admobAndroid;
		// Create an interstitial.
		interstitial = new InterstitialAd(adUnitId);
		AdRequest request = new AdRequest.Builder().Build();
			// Load the interstitial with the request.
		interstitial.LoadAd(request);

        
	}

    public void ShowInterstitial() {

        if (interstitial.IsLoaded()) {
            interstitial.Show();
            Debug.Log("show admob interstitial success");
            // After a show, the next ad is requested at once so a later call can find it loaded.
            RequestInterstitial();
        }
        else {
            RequestInterstitial();
            interstitial.Show();
            Debug.Log("show admob interstitial success!!!!");
        }
    }

    void OnApplicationQuit() {
        analytics.StopSession();
    }

	/// <summary>
	/// Returns true on every admobFrequency-th call, then resets the counter. With a frequency of
	/// 3, the counter goes 1→2 (false), 2→3 (false), then 3 matches, resets to 1 and returns true.
	/// </summary>
	public bool isAdmobShowTiming(){
		if(currentAdmobShowCount.Equals (admobFrequency)){
			currentAdmobShowCount = 1;
			return true;
		}
		currentAdmobShowCount++;
		return false;
	}
}
