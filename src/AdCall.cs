/*
 * Bridges ad playback and rewards: ShowAd starts a video through VideoAd, and when OnAdShowResult
 * receives Finished, the reward is forwarded to AdManager.GetAdReward.
 */
using UnityEngine;

public class AdCall : MonoBehaviour {
  public enum AdEnum {
    none,
    inGame,
    dailyReward,
    afterShop,
    afterGame
  }

  public AdManager adManager_script;
  public VideoAd videoAd;

  private void Start() {
    InitialAds();
  }

  private void InitialAds() {
  }

  public void FetchAd() {
  }

  public void ShowAd() {
    videoAd.showVideoAd();
  }

  public void ShowAd_InterstitialAd() {
  }

  /// <summary>
  /// Any result other than Finished grants nothing.
  /// </summary>
  public void OnAdShowResult(AdEventArgs result) {
    if (result == AdEventArgs.Finished)
      GetAdReward();
  }

  public void GetAdReward() {
    adManager_script.GetAdReward();
  }
}
