/*
 * Shapes the local-notification settings that are read from remote config JSON. They include a
 * start hour and offset, the texts for the empty word-help case, a list of keyed notifications
 * with delays, and a switch for the daily-game notification.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


[Serializable]
public class LocalNotification_Remote
{
    [JsonProperty("startClock")] public int startClock;
    [JsonProperty("startDiff_tillClock")] public int startDiff_tillClock;
    [JsonProperty("wordHelpEmpty_title")] public string wordHelpEmpty_title;
    [JsonProperty("wordHelpEmpty_content")] public string wordHelpEmpty_content;
    [JsonProperty("notifKeys")] public List<localNotifClass> notifKeys;
    [JsonProperty("DailyGameNotif_Activation")] public bool DailyGameNotif_Activation;
    
}



/// <summary>
/// Has no JsonProperty attributes; Newtonsoft matches JSON keys to these field names directly.
/// </summary>
[Serializable]
public class localNotifClass
{
    public string title;
    public string content;
    public int delay;
}
