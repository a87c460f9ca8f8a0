/*
 * Remote-config asset describing a theme offer. It holds an on/off switch, a name and id, a start
 * date with a length in days, and localization keys for the title and content.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/ThemeOffer")]
public class ThemeOffer_RemoteConfigData :  RemoteConfigData<ThemeOffer_Remote>
{
    public bool isThemeOfferActive => data.isThemeOfferActive;
    /// <summary>
    /// This property hides UnityEngine.Object.name; it returns the remote value only when accessed
    /// through this type.
    /// </summary>
    public string name => data.name;
    public string id => data.id;
    public DateTime startDate=>data.startDate;
    public int dayDuration => data.dayDuration;
    
    public string titleKey => data.titleKey;
    public string contentKey => data.contentKey;
}
    
    
[Serializable]
public class ThemeOffer_Remote
{
    [JsonProperty("isThemeOfferActive")] public bool isThemeOfferActive;
    [JsonProperty("name")]public string name;
    [JsonProperty("id")]public string id;

    /// <summary>
    /// Newtonsoft parses the JSON date string into a DateTime during the merge.
    /// </summary>
    [JsonProperty("startDate")]
    public DateTime startDate;

    [JsonProperty("dayDuration")] public int dayDuration;
    [JsonProperty("titleKey")] public string titleKey;
    [JsonProperty("contentKey")] public string contentKey;
}
