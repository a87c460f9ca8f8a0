/*
 * Holds daily game settings from remote config alongside locally saved state for a prompt that
 * opens a link. Most properties forward fields of the inherited DailyGame_Remote data.
 * version_current is an inspector value compared with the remote version to decide whether an
 * update is needed. dailyOpenURLShow combines a remote reset counter with PlayerPrefs, so raising
 * dailyOpenURLResetVersion remotely turns the prompt back on once.
 */
using Newtonsoft.Json;
using UnityEngine;

[CreateAssetMenu(menuName = "RemoteConfig/DailyGame")]
public class DailyGame_RemoteConfigData : RemoteConfigData<DailyGame_Remote>
{
    public int version_current;
    public int dailyOpenURLLastResetVersion
    {
        get
        {
            return PlayerPrefs.GetInt("dailyOpenURLLastResetVersion", 0);
        }
        set
        {
            PlayerPrefs.SetInt("dailyOpenURLLastResetVersion", value);
        }
    }
    public bool dailyOpenURLShow
    {
        get
        {
            // Reading this property can write state. When the remote reset version exceeds the
            // stored one, it stores the new version, zeroes the last level and sets the flag true;
            // e.g. stored 2 and remote 3 re-enable it once, after which 3 against 3 changes
            // nothing.
            if (dailyOpenURLResetVersion > dailyOpenURLLastResetVersion)
            {
                dailyOpenURLLastResetVersion = dailyOpenURLResetVersion;
                dailyOpenURLLastLevel = 0;
                PlayerPrefsX.SetBool("dailyOpenURLShow", true);
            }

            // The result also requires dailyOpenURLShowAfter above 0, so a remote 0 hides the
            // prompt whatever the stored flag is.
            return PlayerPrefsX.GetBool("dailyOpenURLShow", true) && dailyOpenURLShowAfter > 0;
        }
        set
        {
            PlayerPrefsX.SetBool("dailyOpenURLShow", value);
        }
    }
    public int dailyOpenURLLastLevel
    {
        get
        {
            // Stores 0 on the first read so the key exists afterward; the returned value is 0
            // either way.
            if (!PlayerPrefs.HasKey("dailyOpenURLLastLevel"))
            {
                PlayerPrefs.SetInt("dailyOpenURLLastLevel", 0);
            }
            return PlayerPrefs.GetInt("dailyOpenURLLastLevel", 0);
        }
        set
        {
            PlayerPrefs.SetInt("dailyOpenURLLastLevel", value);
        }
    }




    public int hourCooldown
    {
        get
        {
            return data.hourCooldown;
        }
    }

    public bool isUpdateNeeded 
    { 
        get
        {
            // E.g. version_current 5 with remote version 6 needs an update, while remote 5 or 4
            // does not.
            return version_current < data.version;
        }
    }    

    public string updateUrl
    {
        get
        {
            return data.updateUrl;
        }
    }

    public int lockLevel
    {
        get
        {
            return data.lockLevel;
        }
    }

    public int showLevel
    {
        get
        {
            return data.showLevel;
        }
    }

    public int dailyWithOrWithoutPicSelection
    {
        get
        {
            return data.dailyWithOrWithoutPicSelection;
        }
    }

    public int dailyOpenURLResetVersion
    {
        get
        {
            return data.dailyOpenURLResetVersion;
        }
    }

    public int dailyOpenURLShowAfter
    {
        get
        {
            return data.dailyOpenURLShowAfter;
        }
    }

    public string dailyRateURL
    {
        get
        {
            return data.dailyRateURL;
        }
    }

    public int dailyUnlockWithCoin
    {
        get
        {
            return data.dailyUnlockWithCoin;
        }
    }

    public int helpWord_maxLevel
    {
        get
        {
            return data.helpWord_maxLevel;
        }
    }
}


[System.Serializable]
public class DailyGame_Remote
{
    [JsonProperty("hourCooldown")]
    public int hourCooldown;
    [JsonProperty("version")]
    public int version;
    [JsonProperty("updateUrl")]
    public string updateUrl;
    [JsonProperty("lockLevel")]
    public int lockLevel;
    [JsonProperty("showLevel")]
    public int showLevel;
    [JsonProperty("dailyWithOrWithoutPicSelection")]
    public int dailyWithOrWithoutPicSelection;
    [JsonProperty("dailyOpenURLResetVersion")]
    public int dailyOpenURLResetVersion;
    [JsonProperty("dailyOpenURLShowAfter")]
    public int dailyOpenURLShowAfter;
    [JsonProperty("dailyRateURL")]
    public string dailyRateURL;
    [JsonProperty("dailyUnlockWithCoin")]
    public int dailyUnlockWithCoin;
    [JsonProperty("helpWord_maxLevel")]
    public int helpWord_maxLevel;
}
