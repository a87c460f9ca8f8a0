/*
 * Exposes ad settings from remote config as read-only properties of a ScriptableObject asset made
 * from the RemoteConfig/Ad menu. Ad_Remote is the plain serializable shape of those settings. Its
 * JsonProperty names fix the JSON key that Newtonsoft.Json maps to each field. Ad_RemoteConfigData
 * reads every value straight from its inherited data object, an Ad_Remote, without changing it.
 */
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(menuName = "RemoteConfig/Ad")]
public class Ad_RemoteConfigData : RemoteConfigData<Ad_Remote>
{
    public int rewardCoin
    {
        get
        {
            return data.rewardCoin;
        }
    }

    public int adPerDay
    {
        get
        {
            return data.adPerDay;
        }
    }

    public int increaseCoinPerAd
    {
        get
        {
            return data.increaseCoinPerAd;
        }
    }

    /// <summary>
    /// The flag and the ratio below are passed through separately. Nothing here makes the int
    /// depend on the flag, so callers decide whether the flag gates the ratio.
    /// </summary>
    public bool ratio_afterGame_active
    {
        get
        {
            return data.ratio_afterGame_active;
        }
    }
    public int ratio_afterGame
    {
        get
        {
            return data.ratio_afterGame;
        }
    }

    public bool ratio_dailyReward_active
    {
        get
        {
            return data.ratio_dailyReward_active;
        }
    }
    public int ratio_dailyReward_coin
    {
        get
        {
            return data.ratio_dailyReward_coin;
        }
    }
    public int ratio_dailyReward_help
    {
        get
        {
            return data.ratio_dailyReward_help;
        }
    }
    public bool adMob_firstAdEngine
    {
        get
        {
            return data.adMob_firstAdEngine;
        }
    }
}


/// <summary>
/// Each JsonProperty name equals its field name, so the attribute pins the JSON key even if the C#
/// field is renamed.
/// </summary>
[System.Serializable]
public class Ad_Remote
{
    [JsonProperty("rewardCoin")]
    public int rewardCoin;
    [JsonProperty("adPerDay")]
    public int adPerDay;
    [JsonProperty("increaseCoinPerAd")]
    public int increaseCoinPerAd;

    [JsonProperty("ratio_afterGame_active")]
    public bool ratio_afterGame_active;
    [JsonProperty("ratio_afterGame")]
    public int ratio_afterGame;

    [JsonProperty("ratio_dailyReward_active")]
    public bool ratio_dailyReward_active;
    [JsonProperty("ratio_dailyReward_coin")]
    public int ratio_dailyReward_coin;
    [JsonProperty("ratio_dailyReward_help")]
    public int ratio_dailyReward_help;

    [JsonProperty("adMob_firstAdEngine")]
    public bool adMob_firstAdEngine;
}
