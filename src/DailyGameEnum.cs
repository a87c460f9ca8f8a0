/// <summary>
/// States of the daily game round; LuckyWheel's spin grants a reward only in reward.
/// </summary>
public enum DailyGameEnum
{
    start,
    reward,
    notAvailable,
    update,
    done
}
