using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;

public static class HappySegment
{
    /// <summary>
    /// Reports the saved segment totals once at start, with the caller's extra info.
    /// </summary>
    public static void StartEvents(string extraInfo)
    {
        List<Parameter> parameters = new List<Parameter> { new Parameter("info", extraInfo) };
        foreach (Segment.SegmentEnum segment in System.Enum.GetValues(typeof(Segment.SegmentEnum)))
        {
            parameters.Add(new Parameter(segment + "_count", PlayerPrefs.GetInt(Segment.CountKey(segment), 0)));
            parameters.Add(new Parameter(segment + "_value", PlayerPrefs.GetFloat(Segment.ValueKey(segment), 0)));
        }

        FirebaseAnalytics.LogEvent("segment_start", parameters.ToArray());
    }
}
