/*
 * Holds the pending reward for a rewarded ad and pays it when asked. SetRewardInfo must run before
 * the ad. It stores the reward type, coin position and amount, scaled by a remote-config ratio.
 * GetReward then logs an analytics event, raises adWatched_event and hands the stored values to
 * DailyReward.
 */
using UnityEngine;

public class RewardAd : MonoBehaviour {

  public enum RewardMenuEnum {
    none,
    dailyReward,
    afterGame,
    afterShop,
    luckyWheel
  }

  public DailyReward dailyReward_script;
  public Ad_RemoteConfigData ad_data;

  private RewardMenuEnum rewardMenuName;
  public GameEvent adWatched_event;

  private DailyReward.RewardEnum rewardType;
  int amount;
  Vector3 coinPos;

  public void SetRewardInfo(DailyReward.RewardEnum rewardType, int amount, Vector3 coinPos = new Vector3(),RewardMenuEnum rewardMenuType = RewardMenuEnum.none) {
    Debug.LogError("RewardAd - SetRewardInfo : " + rewardType + "  " + amount +  "  " + coinPos + "  " + rewardMenuType);
    this.rewardType = rewardType;
    var ratio = 1;
    rewardMenuName = rewardMenuType;
    // Only dailyReward and afterGame have ratios, and other menus keep 1. Ratios below 1 are
    // raised to 1, so amount 50 gives 150 with ratio 3 and 50 with ratio 0.
    switch (rewardMenuType) {
      case RewardMenuEnum.dailyReward:
        if (rewardType == DailyReward.RewardEnum.coin)
          ratio = ad_data.ratio_dailyReward_coin;
        else
          ratio = ad_data.ratio_dailyReward_help;
        break;
      case RewardMenuEnum.afterGame:
        ratio = ad_data.ratio_afterGame;
        break;
    }

    if (ratio < 1)
      ratio = 1;

    this.amount = amount * ratio;
    this.coinPos = coinPos;
    Debug.LogError("RewardAd - SetRewardInfo  end : " + this.rewardType + "  " + this.amount + "  " +  this.coinPos + "  " +  rewardMenuName);
  }

  public void GetReward() {
    Debug.LogError("RewardAd -  GetReward: " + rewardType + "  " + amount  +  "  " + coinPos);
    AnalyticEvent_AdWatch();
    adWatched_event.Raise();
    dailyReward_script.GetReward(rewardType, amount, coinPos);
  }

  private void AnalyticEvent_AdWatch() {
    // The event name includes the enum value's name, for example "AdWatch_afterGame".
    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("AdWatch_" + rewardMenuName);
    Firebase.Analytics.FirebaseAnalytics.LogEvent("AdWatch_" + rewardMenuName);
  }
}
