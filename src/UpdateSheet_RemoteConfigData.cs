/*
 * Remote-config asset that tracks a localization sheet version. It compares the stored version
 * with the remote one and can trigger a Google Sheets import for an I2 language source.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;


[CreateAssetMenu(menuName = "RemoteConfig/UpdateSheet")]
public class UpdateSheet_RemoteConfigData : RemoteConfigData<UpdateSheet_Remote>
{
    public int localNumVersion;

    [HideInInspector]
    public int version_current
    {
        // Returns the version saved in PlayerPrefs, or localNumVersion when none has been saved;
        // setting it saves the fetched remote version.
        get { return PlayerPrefs.GetInt("updateVersion",localNumVersion); }
        set { PlayerPrefs.SetInt("updateVersion", data.version); }
    }

    public int version => data.version;
    
    public List<int> levels => data.levels;
    public LanguageSourceAsset sheetSource;
    public static UpdateSheet_RemoteConfigData Instance;

    public override void updateFromFirebase()
    {
        base.updateFromFirebase();
        // Instance is assigned only here, so it stays null until the first fetch completes.
        Instance = this;
    }

    public void forceUpdateSheet()
    {
        sheetSource.SourceData.Import_Google(true);          
    }


}


[Serializable]
public class UpdateSheet_Remote
{
    [JsonProperty("version")] public int version;
    [JsonProperty("levels")] public List<int> levels;
}
