/*
 * Runs one gameplay session. On enable it loads the level (daily or regular), resets the menu to
 * its start state, subscribes to the show-buttons and level-completed events, and logs a scene
 * analytics event. Level completion and the next-level button both branch on
 * dailyGameInfo_object.isDailyGame. Regular play advances StartManager's level counter and may
 * pass through the rate-us menu, while daily play advances the daily counters and opens the lucky
 * wheel. A progression start is logged when the game buttons appear, and a progression complete
 * when a regular level ends.
 */
using Firebase.Analytics;
using GameAnalyticsSDK;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public StartManager startManager_script;
    public DailyGameBtn dailyGameBtn_script;
    public ButtonManager buttonManager_script;
    public AfterGame afterGame_script;
    public RateUs rateUs_script;
    public LevelHolder levelHolder;

    public GameEvent event_GoToNextLevel;
    public GameEvent event_showGameButton;
    public GameEvent event_levelCompleted;

    [Header("Daily Info")]
    public DailyGameInfo dailyGameInfo_object;


    private void OnEnable()
    {
        // The daily flag decides who picks the level: DailyGameBtn.ChooseLevel for daily play,
        // StartManager.SetLevel otherwise.
        SetCurrentLevelAgain();

        StartReset();

        // Paired with the UnRegisterListener calls in OnDisable, so each enable and disable cycle
        // adds and removes the same two handlers.
        event_showGameButton.RegisterListener(ShowGameButtons);
        event_levelCompleted.RegisterListener(LevelCompleted);

        //Analytics
        GameAnalytics.NewDesignEvent("Scene_GamePlay");
        FirebaseAnalytics.LogEvent("Scene_GamePlay");
    }

    private void OnDisable()
    {
        event_showGameButton.UnRegisterListener(ShowGameButtons);
        event_levelCompleted.UnRegisterListener(LevelCompleted);
    }







    private void ShowGameButtons(params object[] paramsList)
    {
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.game);

        AnalyticEvent_Progression(true);
    }

    private void LevelCompleted(params object[] paramsList)
    {
        //اگر بازی روزانه نبود
        if (!dailyGameInfo_object.isDailyGame)
        {
            // Completion is logged before LevelNumCurrent is incremented a few lines below.
            AnalyticEvent_Progression(false);

            buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.gameEnd);

            startManager_script.LevelNumCurrent++;

            afterGame_script.StartData();

            return;
        }

        //اگر بازی روزانه بود

        dailyGameInfo_object.dailyGame_data.dailyOpenURLLastLevel++;

        // Daily games leave the regular level counter alone and send no progression event; they
        // only advance dailyOpenURLLastLevel.
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.gameEnd);

        afterGame_script.StartData();
    }






    private void AnalyticEvent_Progression(bool isStart)
    {
        // The progression name joins the language term and the level, so term "en" and level 12
        // give "en_12". Both a one-part and a two-part progression event are sent with the same
        // values.
        string languageTerm = I2Helper.SavePrefTerm != "" ? I2Helper.SavePrefTerm : "Native";
        string levelString = StartManager.levelNum_current.ToString();
        string progressionName = languageTerm + "_" + levelString;

        if (isStart)
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, progressionName);
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, languageTerm, levelString);
            return;
        }

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, progressionName);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, languageTerm, levelString);
    }






    /// <summary>
    /// Puts the UI back to its pre-game state. It runs on enable and again before a regular next
    /// level is raised.
    /// </summary>
    private void StartReset()
    {
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.gameStart);

        afterGame_script.ObjectActivation(false);
    }

    /// <summary>
    /// In regular play the next level is raised only when RateUs_Availability(false) returns false;
    /// otherwise just the rate-us menu opens. Daily play opens the lucky wheel and saves the next
    /// daily stage instead.
    /// </summary>
    public void Button_NextLevel()
    {
        //اگر بازی روزانه نبود
        if (!dailyGameInfo_object.isDailyGame)
        {
            if (rateUs_script.RateUs_Availability(false) == false)
            {
                StartReset();

                event_GoToNextLevel.Raise();
            }
            else // اگر ریت اپ فعال شد
            {
                buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.rateUs);
            }


            GameAnalytics.NewDesignEvent("Play:NextLevelBtn");
            FirebaseAnalytics.LogEvent("NextLevelBtn");

            return;
        }


        //اگر بازی روزانه بود

        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.luckyWheel);

        //pref change
        dailyGameInfo_object.UpdateStage(dailyGameInfo_object.stage_current + 1, false);

        GameAnalytics.NewDesignEvent("Play:DailyGame_Reward");
        FirebaseAnalytics.LogEvent("DailyGame_Reward");
    }

    private void SetCurrentLevelAgain()
    {
        //اگر بازی روزانه بود
        if (dailyGameInfo_object.isDailyGame)
        {
            dailyGameBtn_script.ChooseLevel();
        }
        else
        {
            //اگر بازی روزانه نبود
            startManager_script.SetLevel();
        }
    }

}
