/*
 * Exposes invite settings from remote config: the levels for the invite button and badge, native
 * and world invite links, and switches for the badge and for code entry, each read unchanged from
 * the inherited Invite_Remote data.
 */
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RemoteConfig/Invite")]
public class Invite_RemoteConfigData : RemoteConfigData<Invite_Remote>
{

    public int btnLevel
    {
        get
        {
            return data.btnLevel;
        }
    }

    public int badgeLevel
    {
        get
        {
            return data.badgeLevel;
        }
    }

    public string inviteLink_native
    {
        get
        {
            return data.inviteLink_native;
        }
    }
    public string inviteLink_world
    {
        get
        {
            return data.inviteLink_world;
        }
    }

    public bool isBadgeActive
    {
        get
        {
            return data.isBadgeActive;
        }
    }

    public bool isEnterCodeActive
    {
        get
        {
            return data.isEnterCodeActive;
        }
    }
    
}


[System.Serializable]
public class Invite_Remote
{
    [JsonProperty("btnLevel")]
    public int btnLevel;
    [JsonProperty("badgeLevel")]
    public int badgeLevel;
    [JsonProperty("inviteLink_native")]
    public string inviteLink_native;
    [JsonProperty("inviteLink_world")]
    public string inviteLink_world;
    [JsonProperty("isBadgeActive")]
    public bool isBadgeActive;
    /// <summary>
    /// This field has no JsonProperty attribute, so its JSON key is the field name.
    /// </summary>
    public bool isEnterCodeActive;
}
