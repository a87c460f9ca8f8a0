/*
 * Serves gameplay settings from remote config, several of which switch between an early-game set
 * and a later one by the player's level. The properties in the random region return the _start
 * variants while StartManager.levelNum_last is at or below probabilities_startLevel, and the
 * regular ones afterward. The Instagram tutorial level is pushed past helpWord_maxLevel when the
 * two would overlap. The four tutorialLevel fields are local inspector values, not remote data.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RemoteConfig/Gameplay")]
public class Gameplay_RemoteConfigData : RemoteConfigData<Gameplay_Remote>
{
    /// <summary>
    /// These defaults of 3, 6, 9 and 23 can be changed per asset in the inspector and are not read
    /// from data.
    /// </summary>
    public int tutorialLevel_shuffle = 3;
    public int tutorialLevel_topHelp = 6;
    public int tutorialLevel_bottomHelp = 9;
    public int tutorialLevel_shopButton = 23;

    public bool tutorialCharacter
    {
        get
        {
            return data.tutorialCharacter;
        }
    }

    public string googleSheetURL
    {
        get
        {
            return data.googleSheetURL;
        }
    }

    #region random
    public int maxStackColumns
    {
        get
        {
            // The limit is inclusive: with probabilities_startLevel 10, level 10 still gets
            // maxStackColumns_start and level 11 gets maxStackColumns.
            if (StartManager.levelNum_last <= data.probabilities_startLevel)
            {
                return data.maxStackColumns_start;
            }
            return data.maxStackColumns;
        }
    }

    public int maxStackRows
    {
        get
        {
            if (StartManager.levelNum_last <= data.probabilities_startLevel)
            {
                return data.maxStackRows_start;
            }
            return data.maxStackRows;
        }
    }

    /// <summary>
    /// Returns the list held by data itself, so a caller changing it alters the stored setting.
    /// </summary>
    public List<int> moveProbabilities_LastHor
    {
        get
        {
            if (StartManager.levelNum_last <= data.probabilities_startLevel)
            {
                return data.moveProbabilities_LastHor_Start;
            }
            return data.moveProbabilities_LastHor;
        }
    }

    public List<int> moveProbabilities_LastVer
    {
        get
        {
            if (StartManager.levelNum_last <= data.probabilities_startLevel)
            {
                return data.moveProbabilities_LastVer_Start;
            }
            return data.moveProbabilities_LastVer;
        }
    }
    #endregion

    public bool newMethod
    {
        get
        {
            return data.newMethod;
        }
    }

    #region instagram
    public float instagram_time
    {
        get
        {
            return data.instagram_time;
        }
    }

    public int instagram_wrongCount
    {
        get
        {
            return data.instagram_wrongCount;
        }
    }

    public int tutorialLevel_instagram
    {
        get
        {
            // If the help-word levels reach the configured level, the tutorial moves to the level
            // after them; e.g. helpWord_maxLevel 12 with tutorialLevel_instagram 10 gives 13,
            // while 12 with 15 gives 15.
            if (helpWord_maxLevel >= data.tutorialLevel_instagram)
            {
                return helpWord_maxLevel + 1;
            }
            return data.tutorialLevel_instagram;
        }
    }
    #endregion

    public int helpWord_maxLevel
    {
        get
        {
            return data.helpWord_maxLevel;
        }
    }

    public bool nextLevelBtn_showLevel
    {
        get
        {
            return data.nextLevelBtn_showLevel;
        }
    }
}






[System.Serializable]
public class Gameplay_Remote
{
    [JsonProperty("tutorialCharacter")]
    public bool tutorialCharacter;
    [JsonProperty("googleSheetURL")]
    public string googleSheetURL;

    [JsonProperty("maxStackColumns")]
    public int maxStackColumns;
    [JsonProperty("maxStackRows")]
    public int maxStackRows;
    [JsonProperty("maxStackColumns_start")]
    public int maxStackColumns_start;
    [JsonProperty("maxStackRows_start")]
    public int maxStackRows_start;

    [JsonProperty("newMethod")]
    public bool newMethod;

    [JsonProperty("probabilities_startLevel")]
    public int probabilities_startLevel;
    [JsonProperty("moveProbabilities_LastHor")]
    public List<int> moveProbabilities_LastHor;
    [JsonProperty("moveProbabilities_LastHor_Start")]
    public List<int> moveProbabilities_LastHor_Start;
    [JsonProperty("moveProbabilities_LastVer")]
    public List<int> moveProbabilities_LastVer;
    [JsonProperty("moveProbabilities_LastVer_Start")]
    public List<int> moveProbabilities_LastVer_Start;



    [JsonProperty("instagram_time")]
    public float instagram_time;
    [JsonProperty("instagram_wrongCount")]
    public int instagram_wrongCount;
    [JsonProperty("tutorialLevel_instagram")]
    public int tutorialLevel_instagram;

    [JsonProperty("helpWord_maxLevel")]
    public int helpWord_maxLevel;

    [JsonProperty("nextLevelBtn_showLevel")]
    public bool nextLevelBtn_showLevel;




    [JsonProperty("topBoardMinCellSize_default")]
    public int topBoardMinCellSize_default;
    [JsonProperty("topBoardMaxCellSize_default")]
    public int topBoardMaxCellSize_default;

    [JsonProperty("maxEarlyLevelNumber")]
    public int maxEarlyLevelNumber;
    [JsonProperty("topBoardMinCellSize_earlyLevels")]
    public int topBoardMinCellSize_earlyLevels;
    [JsonProperty("topBoardMaxCellSize_earlyLevels")]
    public int topBoardMaxCellSize_earlyLevels;
}
