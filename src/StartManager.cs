using UnityEngine;

/// <summary>
/// Normal level progress: the level being played and the last level reached, both 1-based and
/// kept per language.
/// </summary>
public class StartManager : MonoBehaviour
{
    public ButtonManager buttonManager_script;
    public LevelHolder levelHolder;
    public GameEvent gotoNextLevelEvent;

    /// <summary>
    /// True when the last LevelNumCurrent change moved past the last reached level.
    /// </summary>
    public static bool isLastLevelChanged;

    public static int levelNum_current
    {
        get { return PlayerPrefs.GetInt(I2Helper.SavePrefTerm + "levelNum_current", 1); }
        set { PlayerPrefs.SetInt(I2Helper.SavePrefTerm + "levelNum_current", value); }
    }

    public static int levelNum_last
    {
        get { return PlayerPrefs.GetInt(I2Helper.SavePrefTerm + "levelNum_last", 1); }
        set { PlayerPrefs.SetInt(I2Helper.SavePrefTerm + "levelNum_last", value); }
    }

    public int LevelNumCurrent
    {
        get { return levelNum_current; }
        set
        {
            levelNum_current = value;
            isLastLevelChanged = value > levelNum_last;
            if (isLastLevelChanged)
            {
                levelNum_last = value;
            }
        }
    }

    public int LevelNumlast => levelNum_last;

    /// <summary>
    /// Loads the current normal level, also after a daily game. Past the end of the sheet the
    /// levels start over from the first one.
    /// </summary>
    public void SetLevel()
    {
        int index = levelNum_current;
        int count = levelHolder.allLevels.Count(LevelType.normal);
        if (count > 0 && index > count)
        {
            index = (index - 1) % count + 1;
        }
        levelHolder.SetCurrentLevel(index, LevelType.normal);
    }

    /// <summary>
    /// Starts the current level over: its saved board, hints and found words are dropped first.
    /// On the open game screen the level starts again as a next level does.
    /// </summary>
    public void RestartLevel()
    {
        bool inGame = buttonManager_script.ReturnMenuEnum() == ButtonManager.MenuEnum.game;
        LevelHolder.levelType = LevelType.normal;
        TopBoardController.ClearPrefs();
        FoundedWordsArray.ClearPrefs();
        WordObjectArray.ClearPrefs();

        SetLevel();
        buttonManager_script.SetNextMenu(ButtonManager.MenuEnum.gameStart);
        if (inGame)
            gotoNextLevelEvent.Raise();
    }
}
