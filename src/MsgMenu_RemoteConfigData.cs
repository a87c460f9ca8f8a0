/*
 * Remote-config asset for a message menu. It exposes the title, content and button keys and an
 * invite reward, read from the merged data object, so callers see the inspector defaults until a
 * fetch overrides them.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/MsgMenu")]
public class MsgMenu_RemoteConfigData :  RemoteConfigData<MsgMenu_Remote>
{
    public string titleKey => data.titleKey; 
    public string contentKey => data.contentKey; 
    public string btnKey => data.btnKey;
    public int inviteReward => data.inviteReward;
}

[Serializable]
public class MsgMenu_Remote
{
    [JsonProperty("titleKey")] public string titleKey;
    [JsonProperty("contentKey")] public string contentKey;
    [JsonProperty("btnKey")] public string btnKey;
    [JsonProperty("inviteReward")] public int inviteReward; 
}
