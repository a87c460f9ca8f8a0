/// <summary>
/// Where each level type lives in the language sheet. The main-words key gets the type suffix
/// the other level stores use.
/// </summary>
public static class LevelsSheetManager
{
    static readonly LevelsSheetData normalSheet = new LevelsSheetData(
        "LevelsSheet/Words_", "LevelsSheet/Subject_", "LevelsSheet/Pic_", "Level_MainWords");

    static readonly LevelsSheetData dailySheet = new LevelsSheetData(
        "DailySheet/Words_", "DailySheet/Subject_", "DailySheet/Pic_", "Level_MainWords_Daily");

    static readonly LevelsSheetData dailyOnePicSheet = new LevelsSheetData(
        "DailyPicSheet/Words_", "DailyPicSheet/Subject_", "DailyPicSheet/Pic_", "Level_MainWords_DailyOnePic");

    public static LevelsSheetData getSheetData(LevelType levelType)
    {
        switch (levelType)
        {
            case LevelType.Daily:
                return dailySheet;
            case LevelType.DailyOnePic:
                return dailyOnePicSheet;
            default:
                return normalSheet;
        }
    }
}
