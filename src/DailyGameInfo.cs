/*
 * Tracks a daily game round in a ScriptableObject: which stage the player reached, when the round
 * was last finished or reset, and whether the next round uses picture levels. Progress lives in
 * PlayerPrefs, some keys prefixed by language, so the asset itself holds only references and
 * localized button strings. FirstTimeCheck runs CheckGame, which picks a DailyGameEnum condition
 * from the remote update flag, the cooldown and the stored stage. SetBtnText and TimerText then
 * turn that condition and the last date into button text and a countdown. UpdateStage either
 * advances the stage or, on reset, starts a new round and flips the picture mode.
 */
using I2.Loc;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "DailyGameInfo", menuName = "Daily Game/Daily Game Info")]
public class DailyGameInfo : TimerController
{

    public LevelHolder dailyLevelHolder;
    public DailyGame_RemoteConfigData dailyGame_data;

    [HideInInspector]public string levelString_num;
    [HideInInspector]public string levelString_title;

    public bool isDailyGame;
    public bool isCoolDown;
    [HideInInspector]
    public DailyGameEnum dailyGameCondition;

    /// <summary>
    /// Stage 2 means the round is done and stage 1 means a reward is pending; a reset sets stage 0.
    /// </summary>
    int stage_max => 2;
    public int hourCooldown
    {
        get
        {
            return dailyGame_data.hourCooldown;
        }
    }

    /// <summary>
    /// Persian uses the bare keys; any other language adds its name and an underscore, e.g. English
    /// gives "English_daily_levelNum_last", so level counters are kept per language.
    /// </summary>
    static public string savePrefix
    {
        get
        {
            var lang = LocalizationManager.CurrentLanguage;
            return (lang == "Persian" ? "" : lang + "_");
        }
    }
    System.DateTime lastDate
    {
        get
        {
            // With no stored date, the default is 80 hours before now, so a first launch counts as
            // past the cooldown for any hourCooldown up to 80.
            string date = PlayerPrefs.GetString("lastDailyGame",
                (DateTime.Now - new TimeSpan(80,00,00)).ToString(CultureInfo.InvariantCulture));
            // The date is stored and read back in the invariant culture, so a change of the
            // device's culture between save and load reads the same date.
            return System.DateTime.Parse(date, CultureInfo.InvariantCulture);
        }
        // "lastDailyGame" has no language prefix, so one cooldown is shared by all languages.
        set { PlayerPrefs.SetString("lastDailyGame", value.ToString(CultureInfo.InvariantCulture)); }
    }

    [Header("Language")]
    public LocalizedString dailyBtnString_start;
    public LocalizedString dailyBtnString_reward;
    public LocalizedString dailyBtnString_notAvailable;
    public LocalizedString dailyBtnString_update;
    public LocalizedString dailyBtnString_done;

    [HideInInspector]
    static public int daily_levelNum_last
    {
        get
        {
            return PlayerPrefs.GetInt(DailyGameInfo.savePrefix + "daily_levelNum_last", 1);
        }
        set
        {
            PlayerPrefs.SetInt(DailyGameInfo.savePrefix + "daily_levelNum_last", value);
        }
    }
    [HideInInspector]
    static public int dailyPic_levelNum_last
    {
        get
        {
            return PlayerPrefs.GetInt(DailyGameInfo.savePrefix + "dailyPic_levelNum_last", 1);
        }
        set
        {
            PlayerPrefs.SetInt(DailyGameInfo.savePrefix + "dailyPic_levelNum_last", value);
        }
    }

    public bool dailyWithPic
    {
        get
        {
            // The remote selection overrides the stored flag. 0 forces plain levels and 1 forces
            // picture levels. 2 keeps the stored choice unless that level type has no levels, in
            // which case it switches; e.g. stored true with zero DailyOnePic levels gives false.
            // Any other selection returns the stored flag.
            var dailyWithPic = PlayerPrefsX.GetBool(DailyGameInfo.savePrefix+"dailyWithPic", false);
            switch (dailyGame_data.dailyWithOrWithoutPicSelection)
            {
                case 0:
                    dailyWithPic = false;
                    break;
                case 1:
                    dailyWithPic = true;
                    break;
                case 2:
                    if (dailyWithPic && dailyLevelHolder.allLevels.Count(LevelType.DailyOnePic) <= 0)
                    {
                        dailyWithPic = false;
                    }else if (!dailyWithPic && dailyLevelHolder.allLevels.Count(LevelType.Daily) <= 0)
                    {
                        dailyWithPic = true;
                    }
                    break;
            }
            return dailyWithPic;
        }
        set { PlayerPrefsX.SetBool(DailyGameInfo.savePrefix + "dailyWithPic", value); }
    }
    [HideInInspector]
    public int stage_current
    {
        // Defaults to stage_max, so a fresh install reads as a finished round that CheckGame
        // resets once the cooldown has passed.
        get { return PlayerPrefs.GetInt("stage_current", stage_max); }
        set { PlayerPrefs.SetInt("stage_current", value); }
    }

    public void FirstTimeCheck()
    {
        CheckGame();
    }
    /// <summary>
    /// Checks run in order. A needed update wins over everything; next, a finished round past its
    /// cooldown is reset with condition start. A finished round still in cooldown is done, and
    /// stage 1 is reward. Stage 0 leaves dailyGameCondition as it was.
    /// </summary>
    void CheckGame()
    {
        if (dailyGame_data.isUpdateNeeded)
        {
            dailyGameCondition = DailyGameEnum.update;
        }
        else if ((System.DateTime.Now - lastDate).TotalHours >= hourCooldown &&
            stage_current == stage_max)
        {
            UpdateStage(0, true);
        }
        else if(stage_current == stage_max)
        {
            dailyGameCondition = DailyGameEnum.done;
        }
        else if (stage_current == stage_max - 1)
        {
            dailyGameCondition = DailyGameEnum.reward;
        }
    }

    /// <summary>
    /// Assigning a LocalizedString to the string uses its implicit conversion. The done case and
    /// the default case return the empty string.
    /// </summary>
    public string SetBtnText()
    {
        string text = "";
        switch (dailyGameCondition)
        {
            case DailyGameEnum.start:
                text = dailyBtnString_start;
                break;
            case DailyGameEnum.reward:
                text = dailyBtnString_reward;
                break;
            case DailyGameEnum.notAvailable:
                text = new LocalizedString(dailyBtnString_notAvailable);
                break;
            case DailyGameEnum.update:
                text = new LocalizedString(dailyBtnString_update);
                break;
            case DailyGameEnum.done:
                break;
            default:
                Debug.LogError(">>> daily Game btn text NULL condition");
                break;
        }
        return text;
    }

    /// <summary>
    /// Counts down from lastDate plus hourCooldown hours; e.g. a round finished 20 hours ago with a
    /// 24-hour cooldown shows 04:00:00.
    /// </summary>
    public CountDownClass TimerText()
    {
        return CountDown_String(lastDate,
                new TimeSpan(hourCooldown, 0, 0));
    }

    /// <summary>
    /// On reset this sets stage 0, flips the picture mode, bumps the level counter of the new mode,
    /// marks the condition start and stamps lastDate as the start of the new cooldown.
    /// </summary>
    public void UpdateStage(int targetInt, bool isReset = false)
    {
        if (isReset)
        {
            stage_current = 0;
            // This negates the getter's value after the remote selection has been applied, and the
            // branch below reads the getter again. Under selection 1 the getter still returns true
            // after false is stored, so dailyPic_levelNum_last is the counter incremented.
            dailyWithPic = !dailyWithPic;
            if (dailyWithPic)
            {
                dailyPic_levelNum_last++;
            }
            else
            {
                daily_levelNum_last++;
            }
            dailyGameCondition = DailyGameEnum.start;
            lastDate = System.DateTime.Now;
        }
        else
        {
            // A target below stage_max only stores the stage. A target of stage_max or more is
            // clamped to stage_max, marks the round done and starts the cooldown from now.
            if (targetInt < stage_max)
            {
                stage_current = targetInt;
            }
            else
            {
                stage_current = stage_max;
                dailyGameCondition = DailyGameEnum.done;
                lastDate = System.DateTime.Now;
            }
        }
        Debug.Log(">>> Daily - UpdateStage. stage: "+stage_current+" reset: "+isReset);
    }
}
