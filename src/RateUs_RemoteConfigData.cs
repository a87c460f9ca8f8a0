/*
 * Remote-config asset holding the list of level numbers read from the rateLevels key.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/RateUs")]
public class RateUs_RemoteConfigData :  RemoteConfigData<RateUs_Remote>
{
    public List<int>  rateLevels => data.rateLevels;
}
    
    
[Serializable]
public class RateUs_Remote
{
    [JsonProperty("rateLevels")] public List<int> rateLevels; 
}
