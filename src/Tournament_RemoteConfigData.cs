using System;
using Newtonsoft.Json;
using UnityEngine;


/// <summary>
/// Tournament settings, a duration in minutes and a start date-time, read through the inherited
/// data property.
/// </summary>
[CreateAssetMenu (menuName= "RemoteConfig/Tournament")]
public class Tournament_RemoteConfigData : RemoteConfigData<Tournament_Remote>
{
}


[Serializable]
public class Tournament_Remote
{
	[JsonProperty("durationInMinutes")] public int durationInMinutes;
	[JsonProperty("startDateTime")] public DateTime startDateTime;
}
