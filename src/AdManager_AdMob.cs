/*
 * Runs Google Mobile Ads rewarded, interstitial and banner units, each tracked by one AdStatus
 * that moves from None to Loading to Loaded to Showing and back to None through the SDK's event
 * handlers. Initialize registers test devices and starts the SDK, guarded by a static flag. After
 * that, Update retries each rewarded and interstitial unit still at None about every five seconds.
 * The Show methods read the status: at None they start a load and report false, and at Loaded they
 * show the ad and report true. An earned reward calls GetAdReward on adCall_script, and closing an
 * ad returns it to None for reloading.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdCall_AdMob : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance of this component, and it is set true only inside
    /// the MobileAds.Initialize callback.
    /// </summary>
    private static bool isInitialized;

    public AdCall adCall_script;
    private string rewardedAdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_AD_UNIT_ID";
    private string interstitialAdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID";
    private string bannerAdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID";

    private static RequestConfiguration requestConfiguration;

    [NonSerialized]
    private AdStatus rewardedAdStatus;

    [NonSerialized]
    private AdStatus interstitialAdStatus;

    [NonSerialized]
    private AdStatus bannerAdStatus;

    /// <summary>
    /// Each field holds the SDK object from the latest request for its format, and a new load
    /// replaces the reference.
    /// </summary>
    private InterstitialAd interstitial;
    private BannerView bannerView;
    private RewardedAd newRewardedAd;

    /// <summary>
    /// Seconds since the last retry tick in Update.
    /// </summary>
    private float dt;

    public void Initialize()
    {
        // Once the callback has set the static flag, further calls do nothing.
        if (!isInitialized)
        {
            // These ids are registered as test devices in the request configuration, which is
            // applied before MobileAds.Initialize so it covers every later request.
            List<string> testDeviceIds = new List<string>();
            testDeviceIds.Add("7090BCE498D4CA073196F16FAE3E0717");
            testDeviceIds.Add("847DE553A7C3717E33BAF8ECB0119FC5");
            testDeviceIds.Add("8862A7219E209BE3F90B70D32D4D345F");
            testDeviceIds.Add("A56DE1775868C6E6F36763C58EB5FECA");
            testDeviceIds.Add("7E058EE7EB7736D305787C3A8183A7D2");
            testDeviceIds.Add("423AE9E20744E95BA2A0F51121621BFF");
            testDeviceIds.Add("114B819C5E11203F5666B861A7F769D9");
            testDeviceIds.Add("9F5986986091EDB87275A450689A4530");
            testDeviceIds.Add("95CD4C7E515EDA226466394D86DC51F0");
            testDeviceIds.Add("7EDD536D3C2B09C2B298EADB96A81ECF");
            testDeviceIds.Add("60150E9A925BDD5BD593A785FAAE7B95");
            testDeviceIds.Add("668DDA02BEB13871CF9130FF9D9D48B3");
            testDeviceIds.Add("60150E9A925BDD5BD593A785FAAE7B95");
            testDeviceIds.Add("54D856634F6EC8A1FC9DED2434438CE8");
            testDeviceIds.Add("45DFCA85B7A308298BA826A4D535DBB5");
            testDeviceIds.Add("B46CA28428F15B119750F61E9964C31D");
            testDeviceIds.Add("63fa91e6b56e63b0b5b313526a6865dd");
            testDeviceIds.Add("af28b8e2115698ba60ff19c92fed96bd");
            requestConfiguration = new RequestConfiguration.Builder().SetTestDeviceIds(testDeviceIds).build();

            MobileAds.SetRequestConfiguration(requestConfiguration);
            Debug.Log("Ad Mob - Initializing.... ");
            MobileAds.Initialize((InitializationStatus initStatus) =>
            {
                Debug.LogError("Ad Mob initialized");
                isInitialized = true;
            });
        }
    }


    private void Update()
    {
        dt += Time.deltaTime;
        // dt starts at 0, so the first tick comes just over five seconds after updating begins,
        // then again about every five seconds. Each tick tries both formats, and each loader acts
        // only when its status is None.
        if(dt > 5)
        {
            dt = 0;
            CreateAndLoadRewardedAd(rewardedAdUnitId);
            CreateAndLoadInterstitialAd(interstitialAdUnitId);
        }        
    }
   

    private void CreateAndLoadRewardedAd(string adUnitId)
    {
        // Rewarded loads wait for the static flag, so ticks that come before the SDK callback do
        // nothing.
        if (isInitialized)
        {
            if (rewardedAdStatus == AdStatus.None)
            {
                // Each load makes a fresh RewardedAd with its own handlers, and the field then
                // points to the new one.
                newRewardedAd = new RewardedAd(adUnitId);

                newRewardedAd.OnAdLoaded += (sender, args) =>
                {
                    Debug.Log(">>>>>AdMob : Loaded");
                    rewardedAdStatus = AdStatus.Loaded;
                };

                newRewardedAd.OnAdFailedToLoad += (sender, args) =>
                {
                    Debug.Log(">>>>>AdMob : Failed Load: error:" + args.LoadAdError.GetMessage());
                    rewardedAdStatus = AdStatus.None;
                };

                newRewardedAd.OnAdFailedToShow += (sender, args) =>
                {
                    Debug.Log(">>>>>AdMob : Show Failed");
                    rewardedAdStatus = AdStatus.None;
                };

                newRewardedAd.OnUserEarnedReward += (sender, args) =>
                {
                    Debug.Log(">>>>>AdMob : Earned Reward");
                    // The reward is granted on the SDK's earned-reward event, apart from the
                    // status field. The close event then returns the status to None.
                    adCall_script.GetAdReward();

                    Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAd_Rewarded", "AdType", "AdMob");
                };

                newRewardedAd.OnAdClosed += (sender, args) =>
                {
                    Debug.Log(">>>>>AdMob : Ad Closed");
                    rewardedAdStatus = AdStatus.None;
                };

                AdRequest request = new AdRequest.Builder().Build();
                Debug.Log(">>>>>AdMob : Loading...");

                // The status is set to Loading before LoadAd, so the next Update tick or
                // ShowRewardedAd call does not start a second request while this one is pending.
                rewardedAdStatus = AdStatus.Loading;
                newRewardedAd.LoadAd(request);
            }
        }
    }

    private void CreateAndLoadInterstitialAd(string adUnitId)
    {
        // Only None passes, which covers the first call, a failed load and a closed ad.
        if (interstitialAdStatus == AdStatus.None)
        {
            // The used or failed one is released before its replacement.
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(adUnitId);

            interstitial.OnAdLoaded += (sender, args) =>
            {
                interstitialAdStatus = AdStatus.Loaded;
            };

            interstitial.OnAdFailedToLoad += (sender, args) =>
            {
                interstitialAdStatus = AdStatus.None;
            };

            interstitial.OnAdClosed += (sender, args) =>
            {
                interstitialAdStatus = AdStatus.None;
                // Closing also resets the shared AdManager.interstitialAdTime counter, as the
                // Unity Ads path does on completion.
                AdManager.interstitialAdTime = 0;
            };

            AdRequest request = new AdRequest.Builder().Build();

            interstitialAdStatus = AdStatus.Loading;
            interstitial.LoadAd(request);
        }
    }

    private void CreateAndLoadBannerAd(string adUnitId)
    {
        // Centers the 320-wide banner in scaled units. At 480 dpi the factor is 3, so a 1080-pixel
        // screen gives 360, and x is (360 - 320) / 2 = 20.
        int x = (pixelsToBannerSize(Screen.width) - AdSize.Banner.Width) / 2;        
        // Subtracts the banner height in pixels from the top of the safe area, then scales the
        // result. At factor 3, a safe area of y 0 and height 2340 gives 2340 - 150 = 2190, and y
        // is 730.
        int y = pixelsToBannerSize(Mathf.RoundToInt(Screen.safeArea.y + Screen.safeArea.height) - bannerSizeToPixels(AdSize.Banner.Height));

        bannerView = new BannerView(adUnitId, AdSize.Banner, x, y);


        bannerView.OnAdLoaded += (sender, args) =>
        {
            bannerAdStatus = AdStatus.Loaded;
        };

        bannerView.OnAdFailedToLoad += (sender, args) =>
        {
            bannerAdStatus = AdStatus.None;
        };

        bannerView.OnAdClosed += (sender, args) =>
        {
            bannerAdStatus = AdStatus.None;
        };

        bannerView.OnAdOpening += (sender, args) =>
        {
            // Opening the banner is logged as a banner click.
            Firebase.Analytics.FirebaseAnalytics.LogEvent("BannerAd_Click", "AdType", "AdMob");
        };

        

        AdRequest request = new AdRequest.Builder().Build();

        bannerAdStatus = AdStatus.Loading;
        bannerView.LoadAd(request);
    }

    public bool ShowRewardedAd()
    {
        // At None the call starts a load but still returns false, so the caller must try again
        // later. Loading also returns false.
        if (rewardedAdStatus == AdStatus.None)
        {
            CreateAndLoadRewardedAd(rewardedAdUnitId);
        }
        else if (rewardedAdStatus == AdStatus.Loading)
        {

        }
        else if (rewardedAdStatus == AdStatus.Loaded)
        {
            // Showing is set before Show, so later calls report true without showing a second
            // time.
            rewardedAdStatus = AdStatus.Showing;
            newRewardedAd.Show();
            Firebase.Analytics.FirebaseAnalytics.LogEvent("RewardedAd_Impression", "AdType", "AdMob");
            return true;
        }
        else if (rewardedAdStatus == AdStatus.Showing)
        {
            return true;
        }
        return false;
    }

    public bool ShowInterstitialAd()
    {
        if (interstitialAdStatus == AdStatus.None)
        {
            // Same pattern as ShowRewardedAd: None starts a load and returns false, Loaded shows
            // the ad, and Showing reports true.
            CreateAndLoadInterstitialAd(interstitialAdUnitId);
        }
        else if (interstitialAdStatus == AdStatus.Loading)
        {

        }
        else if (interstitialAdStatus == AdStatus.Loaded)
        {
            interstitialAdStatus = AdStatus.Showing;
            interstitial.Show();
            Firebase.Analytics.FirebaseAnalytics.LogEvent("InterstitialAd_Impression", "AdType", "AdMob");
            return true;
        }
        else if (interstitialAdStatus == AdStatus.Showing)
        {
            return true;
        }
        return false;
    }


    public void ShowBanner()
    {
        // A first call at None only starts the load. The banner appears on a later call, made
        // after OnAdLoaded has set Loaded.
        if (bannerAdStatus == AdStatus.None)
        {
            CreateAndLoadBannerAd(bannerAdUnitId);
        }
        else if (bannerAdStatus == AdStatus.Loading)
        {

        }
        else if (bannerAdStatus == AdStatus.Loaded)
        {
            if(bannerView != null)
            {
                Firebase.Analytics.FirebaseAnalytics.LogEvent("BannerAd_Impression", "AdType", "AdMob");
                bannerView.Show();
            }
            
        }
        else if (bannerAdStatus == AdStatus.Showing)
        {
        }
    }

    public void HideBanner()
    {
        // Hiding acts only at Loaded.
        if (bannerAdStatus == AdStatus.Loaded)
        {
            if (bannerView != null)
            {
                bannerView.Hide();
            }            
        }
        else if (bannerAdStatus == AdStatus.Showing)
        {
        }
    }



    public bool isRewardedAdReady()
    {
        // Both the SDK flag and a Loaded status are required.
        return isInitialized && rewardedAdStatus == AdStatus.Loaded;
    }

    private int bannerSizeToPixels(int size)
    {
        // The scale factor is Screen.dpi / 160 rounded, with a minimum of 1. When Unity reports a
        // dpi of 0, the factor is 1, and the division in pixelsToBannerSize never divides by 0.
        return size * Mathf.Max(1, Mathf.RoundToInt(Screen.dpi / 160f));
    }

    private int pixelsToBannerSize(int size)
    {
        return size / Mathf.Max(1, Mathf.RoundToInt(Screen.dpi / 160f));
    }

    private void OnDestroy()
    {
        // Releases the native banner when this component is destroyed.
        Banner_Destroy();
    }

    private void Banner_Destroy()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
}

public class RewardShowClass
{
    /// <summary>
    /// isShow is taken from the constructor. The parameterless constructor leaves it false and
    /// requestTime at 0.
    /// </summary>
    public bool isShow;
    public float requestTime;
    /// <summary>
    /// The defaults are a lifetime of 5 and a retry cap of 4, and fetchTry_count starts at 0.
    /// </summary>
    public float expireTime = 5f;

    public int fetchTry_count;
    public int fetchTry_max = 4;

    public RewardShowClass(bool isShow)
    {
        this.isShow = isShow;
        // Records Time.time at the moment of construction.
        this.requestTime = Time.time;
        Debug.LogError("RewardShowClass fetchCount: " + fetchTry_count + "  isShow:" + isShow + "  requestTime:" + requestTime);
    }

    public RewardShowClass()
    {

    }
}
