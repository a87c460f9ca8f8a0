/*
 * Remote-config asset for the shop. It exposes the list of shop packs and two integer settings for
 * the shop button badge, its location and its appearance type. Each value is read from the data
 * object after the remote values have been merged over the defaults.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/Shop")]
public class Shop_RemoteConfigData :  RemoteConfigData<Shop_Remote>
{
    public List<ShopClass>  shopPacks_Key => data.shopPacks_Key;
    public int shopBtnBadgeLocation => data.shopBtnBadgeLocation;
    public int shopBtnBadgeAppearanceType=> data.shopBtnBadgeAppearanceType;
}
    
    
[Serializable]
public class Shop_Remote
{
    [JsonProperty("shopBtnBadgeAppearanceType")] public int shopBtnBadgeAppearanceType;
    [JsonProperty("shopBtnBadgeLocation")]public int shopBtnBadgeLocation;

    [JsonProperty("shopPacks_Key")] public List<ShopClass> shopPacks_Key;
    
    
}
