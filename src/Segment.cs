using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The player's segment totals (invites sent, ads watched, money spent), kept in PlayerPrefs and
/// reported to analytics on every change.
/// </summary>
public class Segment
{
    public static readonly Segment instance = new Segment();

    public enum SegmentEnum
    {
        invite,
        adWatch,
        shopping
    }

    public static string CountKey(SegmentEnum segment) => "segment_" + segment + "_count";
    public static string ValueKey(SegmentEnum segment) => "segment_" + segment + "_value";

    /// <summary>
    /// Counts one more of the segment and adds value (the price for shopping) to its total.
    /// </summary>
    public void SegmentControll(SegmentEnum segment, float value = 0)
    {
        int count = PlayerPrefs.GetInt(CountKey(segment), 0) + 1;
        float total = PlayerPrefs.GetFloat(ValueKey(segment), 0) + value;
        PlayerPrefs.SetInt(CountKey(segment), count);
        PlayerPrefs.SetFloat(ValueKey(segment), total);

        FirebaseAnalytics.LogEvent("segment_" + segment,
            new Parameter("count", count),
            new Parameter("value", total));
    }
}
