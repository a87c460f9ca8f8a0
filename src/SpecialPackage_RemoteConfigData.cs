/*
 * Remote-config asset for the early and special packages. It holds per-app-open switches for each
 * pack type, the early pack's duration, the app-open count at which the early pack appears, and
 * the list of special packs. Each value is read from the merged data object, so the inspector
 * defaults apply until a fetch succeeds.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/SpecialPackage")]
public class SpecialPackage_RemoteConfigData :  RemoteConfigData<SpecialPckage_Remote>
{
    public bool activeEarlyPack_EachAppOpen => data.activeEarlyPack_EachAppOpen;
    public bool activeSpecialPack_EachAppOpen => data.activeSpecialPack_EachAppOpen;

    public int earlyPack_duration => data.earlyPack_duration;


    public int appOpenCount_showEarlyPack=>data.appOpenCount_showEarlyPack;

    public List<SpecialPackageClass>  specialPacks_Key => data.specialPacks_Key;
}
    
    
[Serializable]
public class SpecialPckage_Remote
{
    [JsonProperty("activeEarlyPack_EachAppOpen")] public bool activeEarlyPack_EachAppOpen;
    [JsonProperty("activeSpecialPack_EachAppOpen")]public bool activeSpecialPack_EachAppOpen;
    [JsonProperty("earlyPack_duration")]public int earlyPack_duration;

    [JsonProperty("appOpenCount_showEarlyPack")]
    public int appOpenCount_showEarlyPack; 
    
    [JsonProperty("specialPacks_Key")] public List<SpecialPackageClass> specialPacks_Key;
    
}
