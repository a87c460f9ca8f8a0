/*
 * Drives Unity Ads rewarded and interstitial placements: once the SDK reports it is initialized,
 * Update watches each format's AdState and, while a format is at None, requests a load again after
 * a pause of just over three seconds. The SDK's load callbacks set the ready flags that
 * ShowRewardedAd and ShowInterstitialAd check. Each show runs a coroutine that waits on the state
 * the show callbacks write. A rewarded show that ends Completed calls GetAdReward on
 * adCall_script, and every outcome ends at None so the cycle starts over. Initialize must be
 * called from outside before any of this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdCall_UnityAd : MonoBehaviour, IUnityAdsInitializationListener, IUnityAdsLoadListener, IUnityAdsShowListener
{
    /// <summary>
    /// Goes from None to Loading when a load is requested, and stays Loading after a successful
    /// load, which keeps Update from reloading an ad that is ready. It becomes Showing during play,
    /// then Completed or Skipped from the completion callback, and returns to None.
    /// </summary>
    public AdState RewardedAdState { get; protected set; }
    public AdState InterstitialAdState { get; protected set; }

    private string game_id = "YOUR_UNITY_GAME_ID";
    private string rewardedVideo_afterShop = "rewardedVideo";
    private string interstitialVideo = "interstitial";

    private bool isRewardedReady;
    private bool isInterstitialReady;

    private WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    /// <summary>
    /// Both timers start at 3. On the first initialized frame at 60 fps the rewarded timer reaches
    /// 3.016, which passes the check, so the rewarded ad loads at once. That load resets the
    /// interstitial timer to 0, so the interstitial load follows about three seconds later.
    /// </summary>
    private float rewardedLoad_dt = 3f;
    private float interstitialLoad_dt = 3f;

    public AdCall adCall_script;

    /// <summary>
    /// Read live from the SDK on every access, so Update begins working as soon as initialization
    /// finishes.
    /// </summary>
    private bool isInitialized
    {
        get
        {
            return Advertisement.isInitialized;
        }
    }

    private void Awake()
    {
        RewardedAdState = AdState.None;
        InterstitialAdState = AdState.None;
    }

    public void Initialize()
    {
        if (Advertisement.isSupported)
        {
            // The false argument turns test mode off, and the SDK reports back through this
            // object's initialization listener methods.
            Advertisement.Initialize(game_id, false, this);
        }
    }

    private void Update()
    {
        // No load is requested until the SDK is initialized.
        if (!isInitialized)
        {
            return;
        }

        float dt = Time.deltaTime;

        if (RewardedAdState == AdState.None)
        {
            rewardedLoad_dt += dt;
            if (rewardedLoad_dt > 3f)
            {
                rewardedLoad_dt = 0;
                // Loading either format resets both timers, so two loads are never requested in
                // the same frame, even when both states are None.
                interstitialLoad_dt = 0;
                LoadRewardedAd();
            }            
        }

        if (InterstitialAdState == AdState.None)
        {
            interstitialLoad_dt += dt;
            if(interstitialLoad_dt > 3f)
            {
                rewardedLoad_dt = 0;
                interstitialLoad_dt = 0;
                LoadInterstitialAd();
            }            
        }
    }    


    void LoadInterstitialAd()
    {
        InterstitialAdState = AdState.Loading;
        Advertisement.Load(interstitialVideo, this);
    }

    void LoadRewardedAd()
    {
        RewardedAdState = AdState.Loading;
        Advertisement.Load(rewardedVideo_afterShop, this);
    }


    /// <summary>
    /// This flag goes true on a successful load, and false on a failed load or when the loaded
    /// advert is shown.
    /// </summary>
    public bool isRewardedAdReady()
    {
        return isRewardedReady;
    }

    public bool ShowRewardedAd()
    {
        // The flag is cleared before the coroutine starts, so a second call in the same frame
        // returns false and cannot start a second show.
        if (isRewardedReady)
        {
            isRewardedReady = false;
            StartCoroutine(ShowRewardedAdAsync());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAd_Impression", "AdType", "UnityAd");
            return true;
        }
        return false;
    }

    private IEnumerator ShowRewardedAdAsync()
    {
        RewardedAdState = AdState.Showing;
        Advertisement.Show(rewardedVideo_afterShop, this);
        while (RewardedAdState == AdState.Showing) yield return waitForEndOfFrame;
        if (RewardedAdState == AdState.Completed)
        {
            adCall_script.GetAdReward();
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAd_Rewarded", "AdType", "UnityAd");
        }
        // Ending at None lets Update request the next rewarded load once its timer passes 3.
        RewardedAdState = AdState.None;
    }

    public bool ShowInterstitialAd()
    {
        if (isInterstitialReady)
        {
            isInterstitialReady = false;
            StartCoroutine(ShowInterstitialAdAsync());
            Firebase.Analytics.FirebaseAnalytics.LogEvent("InterstitialAd_Impression", "AdType", "UnityAd");
            return true;
        }
        return false;
    }

    /// <summary>
    /// This waits until the completion callback sets Closed or a failure sets None, and then ends
    /// at None so that Update loads the interstitial again.
    /// </summary>
    private IEnumerator ShowInterstitialAdAsync()
    {
        InterstitialAdState = AdState.Showing;
        Advertisement.Show(interstitialVideo, this);
        while (InterstitialAdState == AdState.Showing) yield return waitForEndOfFrame;
        InterstitialAdState = AdState.None;
    }



    public void OnInitializationComplete()
    {
    }

    public void OnInitializationFailed(UnityAdsInitializationError error, string message)
    {
    }    

    public void OnUnityAdsAdLoaded(string placementId)
    {
        // Placement ids that match neither field are ignored. Only the ready flag changes here, so
        // the state stays Loading until the ad is shown.
        if (placementId == rewardedVideo_afterShop)
        {
            isRewardedReady = true;
        }
        else if (placementId == interstitialVideo)
        {
            isInterstitialReady = true;
        }
    }

    public void OnUnityAdsFailedToLoad(string placementId, UnityAdsLoadError error, string message)
    {
        // Back to None, so Update loads the format again.
        if (placementId == rewardedVideo_afterShop)
        {
            isRewardedReady = false;
            RewardedAdState = AdState.None;
        }
        else if (placementId == interstitialVideo)
        {
            isInterstitialReady = false;
            InterstitialAdState = AdState.None;
        }
    }

    public void OnUnityAdsShowFailure(string placementId, UnityAdsShowError error, string message)
    {
        // Setting None ends the waiting loop in the matching show coroutine.
        if (placementId == rewardedVideo_afterShop)
        {
            RewardedAdState = AdState.None;
        }
        else if (placementId == interstitialVideo)
        {
            InterstitialAdState = AdState.None;
        }
    }

    public void OnUnityAdsShowStart(string placementId)
    {
    }

    public void OnUnityAdsShowClick(string placementId)
    {
    }

    public void OnUnityAdsShowComplete(string placementId, UnityAdsShowCompletionState showCompletionState)
    {
        if (placementId == interstitialVideo)
        {
            // Every completion state, skipped included, ends an interstitial as Closed and resets
            // the shared AdManager.interstitialAdTime counter to 0.
            AdManager.interstitialAdTime = 0;
            InterstitialAdState = AdState.Closed;
        }

        if (placementId == rewardedVideo_afterShop)
        {
            // Only COMPLETED gives Completed, which the rewarded coroutine needs before it grants
            // the reward. A skipped or unknown completion gives Skipped.
            RewardedAdState = showCompletionState == UnityAdsShowCompletionState.COMPLETED ? AdState.Completed : AdState.Skipped;
        }
    }
}
