/*
 * Computes countdowns from a start time and a duration as CountDownClass values, optionally with
 * HH:MM:SS text. The remaining time is the duration minus the time elapsed since the start by
 * DateTime.Now. A CountDownClass marks itself finished once that reaches zero or less.
 */
using UnityEngine;

public class TimerController : ScriptableObject
{
    public CountDownClass CountDown(System.DateTime startTime, System.TimeSpan duration)
    {
        System.TimeSpan timeRemain = (duration - (System.DateTime.Now - startTime));

        return new CountDownClass(timeRemain);
    }
    public CountDownClass CountDown_String(System.DateTime startTime, System.TimeSpan duration)
    {
        System.TimeSpan timeRemain = (duration - (System.DateTime.Now - startTime));

        return new CountDownClass(TimerString(timeRemain), timeRemain);
    }

    public string TimerString(System.TimeSpan timer)
    {
        // Each part is padded to two digits. Hours is only the hours component, so 26 hours
        // remaining shows as 02:00:00 because whole days are dropped.
        return (timer.Hours > 9 ? timer.Hours.ToString() : "0" + timer.Hours) + ':' +
            (timer.Minutes > 9 ? timer.Minutes.ToString() : "0" + timer.Minutes) + ':' +
            (timer.Seconds > 9 ? timer.Seconds.ToString() : "0" + timer.Seconds);
    }

}
public class CountDownClass
{
    public string showString;
    public System.TimeSpan timeRemain;
    public bool isFinished;

    public CountDownClass() { }
    public CountDownClass(System.TimeSpan timeRemain)
    {
        this.timeRemain = timeRemain;

        // Zero counts as finished, so a countdown at exactly 0 seconds reports isFinished true.
        if (timeRemain.TotalSeconds <= 0)
        {
            isFinished = true;
        }
    }
    public CountDownClass(string showString, System.TimeSpan timeRemain)
    {
        this.showString = showString;
        this.timeRemain = timeRemain;

        if (timeRemain.TotalSeconds <= 0)
        {
            isFinished = true;
        }
    }
}
