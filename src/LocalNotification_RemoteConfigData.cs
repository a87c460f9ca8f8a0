/*
 * Exposes local notification settings from remote config: a start clock and an offset, the title
 * and text for the empty help-word notification, the list of notification keys and a switch for
 * the daily game notification. Each property returns the inherited LocalNotification_Remote data
 * unchanged.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RemoteConfig/LocalNotification")]
public class LocalNotification_RemoteConfigData : RemoteConfigData<LocalNotification_Remote>
{

    public int startClock
    {
        get
        {
            return data.startClock;
        }
    }

    public int startDiff_tillClock
    {
        get
        {
            return data.startDiff_tillClock;
        }
    }

    public string wordHelpEmpty_title
    {
        get
        {
            return data.wordHelpEmpty_title;
        }
    }

    public string wordHelpEmpty_content
    {
        get
        {
            return data.wordHelpEmpty_content;
        }
    }


    public List<localNotifClass> notifKeys
    {
        get
        {
            return data.notifKeys;
        }
    }

    public bool DailyGameNotif_Activation
    {
        get
        {
            return data.DailyGameNotif_Activation;
        }
    }

}
