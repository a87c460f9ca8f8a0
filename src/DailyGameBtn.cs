/*
 * Drives the menu button for the daily game. On enable it hides itself if the player's level is
 * below showLevel or no levels exist for the configured mode. After a short delay it refreshes its
 * labels and registers a callback to refresh them again after remote data is fetched. While the
 * day's game is done, each physics step updates the countdown. A press acts on dailyGameCondition:
 * start a level, open the lucky wheel, open the update URL or offer a coin unlock.
 */
using RTLTMPro;
using System;
using System.Collections;
using UnityEngine;

public class DailyGameBtn : MonoBehaviour {
  public StartManager startManager_script;
  public DailyGameInfo dailyGameInfo_object;
  public StoreInfo storeInfo_data;
  public RTLTextMeshPro startBtn_text, dailyCoins_text, timer_text;
  public GameObject timerWithCoinObject;
  public CoinInfo coinInfo_script;

  private void OnEnable() {
    // dailyWithOrWithoutPicSelection picks the level pool: 0 needs Daily levels, 1 needs
    // DailyOnePic levels, and 2 hides the button only when both pools are empty.
    if (dailyGameInfo_object.dailyGame_data.showLevel > startManager_script.LevelNumlast) {
      gameObject.SetActive(false);
      return;
    }
    else if (dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.Daily) <= 0 && dailyGameInfo_object.dailyGame_data.dailyWithOrWithoutPicSelection == 0) {
      gameObject.SetActive(false);
      return;
    }
    else if (dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.DailyOnePic) <= 0 && dailyGameInfo_object.dailyGame_data.dailyWithOrWithoutPicSelection == 1) {
      gameObject.SetActive(false);
      return;
    }
    else if (dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.Daily) <= 0 && dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.DailyOnePic) <= 0 && dailyGameInfo_object.dailyGame_data.dailyWithOrWithoutPicSelection == 2) {
        gameObject.SetActive(false);
        return;
      }

    Debug.LogError(">>> Daily Btn - remove delay");
    // The timer-with-coin view and the plain start label are mutually exclusive. The same toggle
    // runs again after the delay and on each countdown tick.
    if (isTimerWithCoin) {
      timerWithCoinObject.SetActive(true);
      startBtn_text.gameObject.SetActive(false);
    }
    else {
      timerWithCoinObject.SetActive(false);
      startBtn_text.gameObject.SetActive(true);
    }

    StartCoroutine(Delay_OnEnable());
  }

  IEnumerator Delay_OnEnable() {
    yield return new WaitForSeconds(0.01f);
    // isDailyGame is set only by ChooseLevel, so it is cleared here before the state is
    // recomputed.
    dailyGameInfo_object.isDailyGame = false;
    dailyGameInfo_object.FirstTimeCheck();
    startBtn_text.text = dailyGameInfo_object.SetBtnText();
    dailyCoins_text.text = dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin.ToString();

    // The callback rebuilds the labels from the fetched values once remote data arrives.
    dailyGameInfo_object.dailyGame_data.dataAfterFetch(data => {
      dailyGameInfo_object.FirstTimeCheck();
      startBtn_text.text = dailyGameInfo_object.SetBtnText();
      dailyCoins_text.text = dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin.ToString();
    });

    if (isTimerWithCoin) {
      timerWithCoinObject.SetActive(true);
      startBtn_text.gameObject.SetActive(false);
    }
    else {
      timerWithCoinObject.SetActive(false);
      startBtn_text.gameObject.SetActive(true);
    }
  }

  void FixedUpdate() {
    TimerController();

    // Pressing W opens the lucky wheel menu directly.
    if (Input.GetKeyDown(KeyCode.W))
      startManager_script.buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.luckyWheel);
  }

  void TimerController() {
    // Only the done state shows a countdown. When the timer finishes, FirstTimeCheck recomputes
    // the state and the start label is rebuilt.
    if (dailyGameInfo_object.dailyGameCondition == DailyGameEnum.done) {
      var timerInfo = dailyGameInfo_object.TimerText();

      startBtn_text.text = timerInfo.showString;
      timer_text.text = timerInfo.showString;
      if (isTimerWithCoin) {
        timerWithCoinObject.SetActive(true);
        startBtn_text.gameObject.SetActive(false);
      }
      else {
        timerWithCoinObject.SetActive(false);
        startBtn_text.gameObject.SetActive(true);
      }

      if (timerInfo.isFinished) {
        dailyGameInfo_object.FirstTimeCheck();
        startBtn_text.text = dailyGameInfo_object.SetBtnText();
      }
    }
  }

  /// <summary>
  /// True only while the game is done, its timer still runs, the unlock price is above zero and the
  /// player has enough coins; for example, price 100 with 80 coins gives false.
  /// </summary>
  public bool isTimerWithCoin => dailyGameInfo_object.dailyGameCondition == DailyGameEnum.done &&
                                 !dailyGameInfo_object.TimerText().isFinished &&
                                 dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin > 0 &&
                                 coinInfo_script.Coin_isEnough(dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin);

  public void Button_StartDaily() {
    // Below lockLevel, the toast's "010" placeholder shows the lock level and nothing else
    // happens.
    if (StartManager.levelNum_last < dailyGameInfo_object.dailyGame_data.lockLevel) {
      Toast.instance.SetData(Toast.ToastEnum.dailyGameLock, dailyGameInfo_object.dailyGame_data.lockLevel + "");
      return;
    }

    if (dailyGameInfo_object.dailyGameCondition == DailyGameEnum.start) {
      // The rate URL opens when dailyOpenURLShowAfter equals dailyOpenURLLastLevel; the increment
      // makes them differ, so the next start skips it.
      if (dailyGameInfo_object.dailyGame_data.dailyOpenURLShow &&
          dailyGameInfo_object.dailyGame_data.dailyOpenURLShowAfter ==
          dailyGameInfo_object.dailyGame_data.dailyOpenURLLastLevel) {
        dailyGameInfo_object.dailyGame_data.dailyOpenURLLastLevel++;
        Application.OpenURL(dailyGameInfo_object.dailyGame_data.dailyRateURL);
      }
    }

    switch (dailyGameInfo_object.dailyGameCondition) {
      case DailyGameEnum.start:
        ChooseLevel();
        break;
      case DailyGameEnum.reward:
        startManager_script.buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.luckyWheel);
        break;
      case DailyGameEnum.update:
        Application.OpenURL(dailyGameInfo_object.dailyGame_data.updateUrl);
        break;
      case DailyGameEnum.done:
        if (isTimerWithCoin)
          startManager_script.buttonManager_script.SetNextMenu(
            ButtonManager.MenuEnum.dailyUnlockWithCoin);
        break;
    }
  }

  public void ChooseLevel() {
    // Wraps the last daily level number over the pool size: with daily_levelNum_last 7 and 5 Daily
    // levels, (7-1)%5+1 = 2. dailyWithPic selects the DailyOnePic pool and counter instead.
    var levelIndex = (dailyGameInfo_object.dailyWithPic ? (DailyGameInfo.dailyPic_levelNum_last - 1) % dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.DailyOnePic) :
                      (DailyGameInfo.daily_levelNum_last - 1) % dailyGameInfo_object.dailyLevelHolder.allLevels.Count(LevelType.Daily)) + 1;
    dailyGameInfo_object.dailyLevelHolder.SetCurrentLevel(levelIndex, dailyGameInfo_object.dailyWithPic ? LevelType.DailyOnePic : LevelType.Daily);
    dailyGameInfo_object.isDailyGame = true;
    startManager_script.buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.gameStart);

    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Play:DailyGame_Start");
    Firebase.Analytics.FirebaseAnalytics.LogEvent("DailyGame_Start");
  }

  public bool Notif_Availability() {
    // True while the daily countdown still runs; Notif_Span gives the time left.
    dailyGameInfo_object.TimerText();
    return !dailyGameInfo_object.TimerText().isFinished;
  }

  public TimeSpan Notif_Span() {
    return dailyGameInfo_object.TimerText().timeRemain;
  }
}
