/*
 * Holds ad settings as a Unity asset. For each of five ad networks it stores an enable flag, keys
 * where the network has them, and lists of video and banner ids. The inspector groups these with
 * NaughtyAttributes and hides each network's other fields until its flag is set. VideoZones maps
 * named zones to per-engine zone entries. AdZoneArray keeps only entries whose engine is set and
 * active, and AdZone builds its zone dropdown from the chosen engine's video zones, with a "None"
 * choice first.
 */
using System;
using System.Collections.Generic;
using LorlevanEngine.Moovia;
using NaughtyAttributes;
using UnityEngine;

public class MonetizationSettings : ScriptableObject
{
    #region CCU Constants
    
    private const string LorlevanEngineCCU = "LorlevanEngine";
    private const string TapsellEngineCCU = "TapsellEngine";
    private const string TaplighEngineCCU = "TaplighEngine";
    private const string AdMobEngineCCU = "AdMobEngine";
    private const string UnityAdsEngineCCU = "UnityAdsEngine";

    #endregion

    #region Ad Engines

    #region Tapsell

    /// <summary>
    /// The empty label drops the toggle's own caption, so the box group title names the checkbox.
    /// </summary>
    [BoxGroup("Tapsell Ads Engine"), Label("")]
    public bool tapsellEngine;
    
    /// <summary>
    /// ShowIf finds the flag by its field name as a string, so renaming tapsellEngine (or any flag
    /// below) also needs these strings changed, or the condition no longer resolves.
    /// </summary>
    [BoxGroup("Tapsell Ads Engine"), ShowIf("tapsellEngine"), Label("Key")]
    public string tapsell_Key;
    
    [BoxGroup("Tapsell Ads Engine"), ShowIf("tapsellEngine"), ReorderableList()]
    public List<string> tapsell_videoAds;

    [BoxGroup("Tapsell Ads Engine"), ShowIf("tapsellEngine"), ReorderableList()]
    public List<string> tapsell_standardBanners;
    
    #endregion
    
    #region Tapligh

    [BoxGroup("Tapligh Engine"), Label("")]
    public bool taplighEngine;
    
    [BoxGroup("Tapligh Engine"), ShowIf("taplighEngine"), Label("Android Key")]
    public string tapligh_AndroidKey;
    
    [BoxGroup("Tapligh Engine"), ShowIf("taplighEngine"), ReorderableList()]
    public List<string> tapligh_videoAds;

    [BoxGroup("Tapligh Engine"), ShowIf("taplighEngine"), ReorderableList()]
    public List<string> tapligh_standardBanners;

    #endregion

    #region Lorlevan

    [BoxGroup("Lorlevan Engine"), Label("")]
    public bool lorlevanEngine;
    
    [BoxGroup("Lorlevan Engine"), ShowIf("lorlevanEngine"), ReorderableList()]
    public List<string> lorlevan_videoAds;

    [BoxGroup("Lorlevan Engine"), ShowIf("lorlevanEngine"), ReorderableList()]
    public List<string> lorlevan_standardBanners;
    
    #endregion

    #region AdMob

    [BoxGroup("AdMob Ads Engine"), Label("")]
    public bool adMobEngine;
    
    [BoxGroup("AdMob Ads Engine"), ShowIf("adMobEngine"), Label("Android Key")]
    public string adMob_AndroidKey;
    
    [BoxGroup("AdMob Ads Engine"), ShowIf("adMobEngine"), Label("iOS Key")]
    public string adMob_iOSKey;
    
    [BoxGroup("AdMob Ads Engine"), ShowIf("adMobEngine"), ReorderableList()]
    public List<string> adMob_videoAds;

    [BoxGroup("AdMob Ads Engine"), ShowIf("adMobEngine"), ReorderableList()]
    public List<string> adMob_standardBanners;
    
    #endregion

    #region Unity Ads

    [BoxGroup("Unity Ads Engine"), Label("")]
    public bool unityAdsEngine;
    
    [BoxGroup("Unity Ads Engine"), ShowIf("unityAdsEngine"), Label("Android Key")]
    public string unityAds_AndroidKey;
    
    [BoxGroup("Unity Ads Engine"), ShowIf("unityAdsEngine"), Label("iOS Key")]
    public string unityAds_iOSKey;
    
    [BoxGroup("Unity Ads Engine"), ShowIf("unityAdsEngine"), ReorderableList()]
    public List<string> unityAds_videoAds;

    [BoxGroup("Unity Ads Engine"), ShowIf("unityAdsEngine"), ReorderableList()]
    public List<string> unityAds_standardBanners;

    #endregion

    /// <summary>
    /// Returns only the Android key; the iOS key is not reached through this property.
    /// </summary>
    public string unityAds_Key => unityAds_AndroidKey;

    #endregion
    
    public List<AdZoneArray> VideoZones = new List<AdZoneArray>();
}

[Serializable]
public class AdZoneArray
{
    public string zoneName;
    public List<AdZone> _engineZones;

    /// <summary>
    /// Recomputed on every read as a new list, so changes to it don't reach _engineZones. Entries
    /// with no engine or an inactive engine are left out, and _engineZones must be non-null for
    /// FindAll to run.
    /// </summary>
    public List<AdZone> engineZones =>
        _engineZones.FindAll(x => x.engine != null && x.engine.isActive);
}

[Serializable]
public class AdZone
{
    [ScriptableObjectDropdown.ScriptableObjectDropdown()]
    public AdEngine engine;

    /// <summary>
    /// The string names the zones property below, which supplies the choices.
    /// </summary>
    [CustomDropdown("zones")]
    public string zone;
    
    /// <summary>
    /// Built fresh on each read with each name used as both label and value. For example,
    /// VideoAdZones {"a","b"} gives None, a, b, and with no engine only None remains.
    /// </summary>
    public DropdownList<string> zones {
        get {
            DropdownList<string> dropdown = new DropdownList<string>();
            dropdown.Add("None", "None");
            if (engine != null)
                foreach (var videoZone in engine.VideoAdZones) dropdown.Add(videoZone, videoZone);
            return dropdown;
        }
    }
}
