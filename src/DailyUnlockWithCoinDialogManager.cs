/*
 * Dialog that lets the player skip the daily cooldown by paying coins. OnEnable fills the
 * UnlockCoins localization parameter with the remote price. YesBtn logs the event to both
 * analytics services, subtracts that price, resets the round and then has the daily button choose
 * a level.
 */
using Firebase.Analytics;
using GameAnalyticsSDK;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class DailyUnlockWithCoinDialogManager : MonoBehaviour
{
    public ButtonManager buttonManager_script;
    public DailyGameBtn dailyGameBtn_script;

    public LocalizationParamsManager coinParameter;

    public void OnEnable()
    {
        coinParameter.SetParameterValue("UnlockCoins",
            dailyGameBtn_script.dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin.ToString(), true);
    }
    public void YesBtn()
    {
        GameAnalytics.NewDesignEvent("Play:DailyGame_StartWithCoin");
        FirebaseAnalytics.LogEvent("DailyGame_StartWithCoin");

        dailyGameBtn_script.coinInfo_script.Coin_ChangeInstant(-dailyGameBtn_script.dailyGameInfo_object.dailyGame_data.dailyUnlockWithCoin);
        // The reset runs before ChooseLevel, so the stage, picture mode and level counter are
        // already updated when the level is chosen.
        dailyGameBtn_script.dailyGameInfo_object.UpdateStage(0, true);
        dailyGameBtn_script.ChooseLevel();
    }
}
