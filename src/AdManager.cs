/*
 * Limits rewarded ads per day and pays the reward once an ad finishes. ShowAd_GetInfo checks the
 * limit, stores the pending reward on RewardAd, then asks AdCall to play the video. AdCall later
 * calls GetAdReward, which pays through RewardAd, counts the view and logs a Segment event.
 * CheckAvailable and SetAdWatchInfo share the daily count kept in the PlayerPrefs int array
 * "watchInfo".
 */
using UnityEngine;

public class AdManager : MonoBehaviour {
  public CoinInfo coinInfo_script;

  public AdCall adCall_script;

  public AfterShop afterShop_script;

  public RewardAd rewardAd_script;

  public Ad_RemoteConfigData ad_data;
  public string adCompany;

  /// <summary>
  /// Set by the store once a no-ads product is bought or restored.
  /// </summary>
  public static bool NoAdsHasBought {
    get { return PlayerPrefsX.GetBool("NoAdsHasBought"); }
    set { PlayerPrefsX.SetBool("NoAdsHasBought", value); }
  }

  private class WatchAdClass {
      public System.DateTime date;
      public int count;
  }
  
  /// <summary>
  /// Runs the check at startup so a new day's reset is saved before any ad is requested.
  /// </summary>
  private void Start() {
    CheckAvailable();
  }

  private bool CheckAvailable() {
    var enable = false;
    // watchInfo holds [views today, day of month, month] and defaults to three zeros. A different
    // day or month resets the count and saves it. Otherwise the count is compared with
    // ad_data.adPerDay: with adPerDay 3, two views allow one more and three refuse. Only day and
    // month are compared, not the year.
    var watchInfo = PlayerPrefsX.GetIntArray("watchInfo", 0, 3);
    if (System.DateTime.Now.Day != watchInfo[1] || System.DateTime.Now.Month != watchInfo[2]) {
      watchInfo[0] = 0;
      watchInfo[1] = System.DateTime.Now.Day;
      watchInfo[2] = System.DateTime.Now.Month;
      enable = true;
      PlayerPrefsX.SetIntArray("watchInfo", watchInfo);
    }
    else if (watchInfo[0] < ad_data.adPerDay)
      enable = true;

    return enable;
  }

  private void SetAdWatchInfo() {
    var watchInfo = PlayerPrefsX.GetIntArray("watchInfo", 0, 3);
    // Called only from GetAdReward, so an ad that does not finish is not counted toward the limit.
    watchInfo[0]++;
    PlayerPrefsX.SetIntArray("watchInfo", watchInfo);
  }

  public void Button_ShowAd() {
    ShowAd_GetInfo(DailyReward.RewardEnum.coin, ad_data.rewardCoin);
  }

  public void ShowAd_GetInfo(DailyReward.RewardEnum rewardType, int amount, Vector3 coinPos = default(Vector3), RewardAd.RewardMenuEnum rewardMenuType = RewardAd.RewardMenuEnum.none) {
    if (CheckAvailable()) {
      rewardAd_script.SetRewardInfo(rewardType, amount, coinPos, rewardMenuType);
      adCall_script.ShowAd();
    }
    else {
      Debug.Log(">>> sorry, reached MAX adPerDay <<<");
      Toast.instance.SetData(Toast.ToastEnum.adMaxReached);
    }
  }

  public void ShowAd_InterstitialAd() {
    adCall_script.ShowAd_InterstitialAd();
  }

  public void GetAdReward() {
    rewardAd_script.GetReward();
    SetAdWatchInfo();
    Segment.instance.SegmentControll(Segment.SegmentEnum.adWatch);
  }
}
