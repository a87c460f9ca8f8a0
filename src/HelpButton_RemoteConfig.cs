/*
 * Supplies help-button prices and counts, starting coins and Instagram button settings from remote
 * config. Most properties forward the inherited HelpButton_Remote data. defaultLanguage falls back
 * to English when the remote value is missing. currentInstagramStickerUrl picks the sticker whose
 * language matches the current one and otherwise uses the sticker for that default language.
 */
using I2.Loc;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "RemoteConfig/HelpButton")]
public class HelpButton_RemoteConfigData : RemoteConfigData<HelpButton_Remote>
{
    public bool isInstagramBtnAlwaysShow
    {
        get
        {
            return data.isInstagramBtnAlwaysShow;
        }
    }
    public string defaultLanguage
    {
        get
        {
            // Null and empty both count as missing, so an empty remote string also gives English.
            if (string.IsNullOrEmpty(data.defaultLanguage))
            {
                return "English";
            }
            return data.defaultLanguage;
        }
    }
    public string instagramLink
    {
        get
        {
            return data.instagramLink;
        }
    }

    public List<InstagramStickerClass> instagramStickers
    {
        get
        {
            return data.instagramStickers;
        }
    }
    
    public string currentInstagramStickerUrl
    {
        get
        {
            // Languages are compared by exact string equality with
            // LocalizationManager.CurrentLanguage; e.g. if the current language has no entry, the
            // defaultLanguage sticker's url is returned.
            var sticker = data.instagramStickers.Find(x => x.language == 
                LocalizationManager.CurrentLanguage);
            if (sticker == null)
            {
                return data.instagramStickers.Find(x => x.language ==
                    defaultLanguage).url;   
            }

            return sticker.url;
        }
    }

    public int shuffle_Coin
    {
        get
        {
            return data.shuffle_Coin;
        }
    }
    public int topHelp_Coin
    {
        get
        {
            return data.topHelp_Coin;
        }
    }
    public int bottomHelp_Coin
    {
        get
        {
            return data.bottomHelp_Coin;
        }
    }
    public int shuffle_Count
    {
        get
        {
            return data.shuffle_Count;
        }
    }
    public int topHelp_Count
    {
        get
        {
            return data.topHelp_Count;
        }
    }
    public int bottomHelp_Count
    {
        get
        {
            return data.bottomHelp_Count;
        }
    }
    public int coin_start
    {
        get
        {
            return data.coin_start;
        }
    }
}



[System.Serializable]
public class HelpButton_Remote
{
    [JsonProperty("isInstagramBtnAlwaysShow")]
    public bool isInstagramBtnAlwaysShow;
    [JsonProperty("instagramLink")]
    public string instagramLink;

    [JsonProperty("defaultLanguage")]
    public string defaultLanguage;

    [JsonProperty("instagramStickers")]
    public List<InstagramStickerClass> instagramStickers;

    [JsonProperty("shuffle_Coin")]
    public int shuffle_Coin;
    [JsonProperty("topHelp_Coin")]
    public int topHelp_Coin;
    [JsonProperty("bottomHelp_Coin")]
    public int bottomHelp_Coin;

    [JsonProperty("shuffle_Count")]
    public int shuffle_Count;
    [JsonProperty("topHelp_Count")]
    public int topHelp_Count;
    [JsonProperty("bottomHelp_Count")]
    public int bottomHelp_Count;

    [JsonProperty("coin_start")]
    public int coin_start;
}

/// <summary>
/// Has no JsonProperty attributes, so the JSON keys are the field names language and url.
/// </summary>
[System.Serializable]
public class InstagramStickerClass
{
    public string language;
    public string url;
}
