/// <summary>
/// Term paths of one level type in the language sheet; level N's term is the path plus N.
/// </summary>
public class LevelsSheetData
{
    public string levelsSheetPath;
    public string subjectsSheetPath;
    public string picsURLSheetPath;
    public string level_MainWordsKey;

    public LevelsSheetData(string levelsSheetPath, string subjectsSheetPath, string picsURLSheetPath, string level_MainWordsKey)
    {
        this.levelsSheetPath = levelsSheetPath;
        this.subjectsSheetPath = subjectsSheetPath;
        this.picsURLSheetPath = picsURLSheetPath;
        this.level_MainWordsKey = level_MainWordsKey;
    }
}
