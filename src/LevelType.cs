/// <summary>
/// Kind of level held by the level holder; normal levels are numbered, the daily kinds cycle.
/// </summary>
public enum LevelType
{
    normal,
    Daily,
    DailyOnePic
}
