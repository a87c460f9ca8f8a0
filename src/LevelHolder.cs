using UnityEngine;

/// <summary>
/// Loads levels from the language sheet into the one shared Level, so whichever holder loads
/// last (normal or daily) is what the board and top panel read.
/// </summary>
[CreateAssetMenu(fileName = "LevelHolder", menuName = "Levels/Level Holder")]
public class LevelHolder : ScriptableObject
{
    /// <summary>
    /// Type of the level loaded last; the level stores add it to their keys.
    /// </summary>
    public static LevelType levelType;

    /// <summary>
    /// Only this level number saves its progress: the last reached normal level, or the chosen
    /// daily level.
    /// </summary>
    public static int levelNum_last;

    /// <summary>
    /// A level store's key: the language's save prefix, and the type for daily levels.
    /// </summary>
    public static string SaveKey(string name)
    {
        string t = "";
        if (levelType != LevelType.normal)
        {
            t = "_" + levelType.ToString();
        }

        return I2Helper.SavePrefTerm + name + t;
    }

    public Level currentLevel => Level.Instance;

    public AllLevels allLevels { get; } = new AllLevels();

    public void SetCurrentLevel(int index, LevelType type)
    {
        levelType = type;
        // The normal level being played is the last reached one when the numbers agree; index is
        // then its number, wrapped past the end of the sheet as StartManager.SetLevel wraps it.
        levelNum_last = type != LevelType.normal || StartManager.levelNum_current == StartManager.levelNum_last
            ? index : StartManager.levelNum_last;
        currentLevel.LoadLevelData(index, type);
    }

    /// <summary>
    /// Counts the levels of a type in the current language's sheet: terms 1, 2, ... up to the
    /// first missing one.
    /// </summary>
    public class AllLevels
    {
        public int Count(LevelType type)
        {
            string path = LevelsSheetManager.getSheetData(type).levelsSheetPath;
            int count = 0;
            while (!string.IsNullOrEmpty((path + (count + 1)).FromTerm(true)))
            {
                count++;
            }
            return count;
        }
    }
}
