/*
 * Remote-config asset for a video player. It holds an on/off switch, the video URL and a version
 * number, whether an exit button is shown and after how many seconds, and a URL to open when the
 * video is clicked. The values come from the merged data object.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/VideoPlayer")]
public class VideoPlayer_RemoteConfigData :  RemoteConfigData<VideoPlayer_Remote>
{
    public bool videoPlayerActive => data.videoPlayerActive; 
    public string videoPlayerURL => data.videoPlayerURL;
    public int videoPlayerVersion => data.videoPlayerVersion;
    public bool videoPlayerExitBtn=>data.videoPlayerExitBtn;
    public int videoPlayerExitBtnAfterSeconds=>data.videoPlayerExitBtnAfterSeconds;
    public string videoPlayerOnClickURL=>data.videoPlayerOnClickURL;
    
}
    
    
[Serializable]
public class VideoPlayer_Remote
{
    [JsonProperty("videoPlayerActive")] public bool videoPlayerActive;
    [JsonProperty("videoPlayerURL")]public string videoPlayerURL;
    [JsonProperty("videoPlayerVersion")]public int videoPlayerVersion;
    
    [JsonProperty("videoPlayerExitBtn")]public bool videoPlayerExitBtn;
    [JsonProperty("videoPlayerExitBtnAfterSeconds")]public int videoPlayerExitBtnAfterSeconds;

    [JsonProperty("videoPlayerOnClickURL")] public string videoPlayerOnClickURL;
}
