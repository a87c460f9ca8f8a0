/*
 * Serves remote background settings: a switch for using the remote list, the list's version, and
 * the list of named, ordered backgrounds.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RemoteConfig/Background")]
public class Background_RemoteConfigData : RemoteConfigData<Background_Remote>
{
    /// <summary>
    /// A serialized asset field rather than remote data, so it keeps its inspector value whatever
    /// the remote config holds. listVersion is the remote value.
    /// </summary>
    public int currentVersion;

    public bool isBackgroundListRemote
    {
        get
        {
            return data.isBackgroundListRemote;
        }
    }

    public int listVersion
    {
        get
        {
            return data.listVersion;
        }
    }

    public List<BackgroundRemoteClass> backgroundRemoteList
    {
        get
        {
            return data.backgroundRemoteList;
        }
    }

}

[System.Serializable]
public class Background_Remote
{
    [JsonProperty("isBackgroundListRemote")]
    public bool isBackgroundListRemote;
    [JsonProperty("listVersion")]
    public int listVersion;
    [JsonProperty("backgroundRemoteList")]
    public List<BackgroundRemoteClass> backgroundRemoteList;
}

/// <summary>
/// Has no JsonProperty attributes, so the JSON keys are the field names name and order.
/// </summary>
[System.Serializable]
public class BackgroundRemoteClass
{
    public string name;
    public int order;
}
