/*
 * Decides whether the special package menu should open, and keeps the persisted state of timed
 * packs in PlayerPrefs: shown, activated and bought flags, and whether the early package stage is
 * over. FirstTimeCheck works in two stages, early and then special. It uses
 * specialPackageBtn_script both to fill the menu's button and to test the time window.
 * SpecialPackageBtn and ShopManager call back in for start dates, activation and bought flags, so
 * the keys written here are shared by the shop list and the menu.
 */
using UnityEngine;
using System;
using Firebase.Analytics;

public class SpecialPackageMenu : MonoBehaviour
{

    public ShopManager shopManager_script;
    public ButtonManager buttonManager_script;
    public SpecialPackage_RemoteConfigData specialPackage_data;
    public SpecialPackageBtn specialPackageBtn_script;

    int specialPackage_Index;

    SpecialPackageClass showPackage_info;

    /// <summary>
    /// Static mirror of the persisted early expire flag. Every get or set of isEarlyPackageExpire
    /// refreshes it, so other classes can read it without an instance.
    /// </summary>
    public static bool isEarlyPackage_Expire;
    bool isEarlyPackageExpire
    {
        get
        {
            bool _expire = PlayerPrefsX.GetBool("isEarlyPackageExpire");
            int temp = _expire ? 1 : 0;
            isEarlyPackage_Expire = temp == 1;

            return temp == 1;
        }
        set
        {
            isEarlyPackage_Expire = value;
            PlayerPrefsX.SetBool("isEarlyPackageExpire", value);
        }

    }

    /// <summary>
    /// Returns true only on the first call for an id and clears the flag in that same call, so
    /// every later call returns false.
    /// </summary>
    bool isPackageFirstTime(string id)
    {
        bool first = PlayerPrefsX.GetBool("isPackageFirstTime" + id, true);
        if (first)
            PlayerPrefsX.SetBool("isPackageFirstTime" + id, false);

        return first;
    }



    /// <summary>
    /// Returns true when the menu should be shown. The store must be fetched, SpecialPackage_Check
    /// must pick a pack of the current stage's type, and that pack must be unbought and inside its
    /// time window. Until the early stage expires, nothing is shown before the app has been opened
    /// appOpenCount_showEarlyPack times.
    /// </summary>
    public bool FirstTimeCheck()
    {
        Debug.Log("appStart_counter: " + MainMenu.appOpen_counter + "  expire " + isEarlyPackageExpire);
        Debug.Log("isStoreFetched: " + shopManager_script.marketCenter_script.isStoreFetched());

        if (!shopManager_script.marketCenter_script.isStoreFetched())
            return false;

        if (!isEarlyPackageExpire)
        {
            if (MainMenu.appOpen_counter < specialPackage_data.appOpenCount_showEarlyPack)
                return false;

            //early
            if (SpecialPackage_Check(ShopManager.PackTypeEnum.early, specialPackage_data.activeEarlyPack_EachAppOpen))
            {
                // SetStartData must run before SpecialPackage_Activation, because the activation
                // test reads the start date the button stores in SetData.
                SetStartData();
                bool _isActive = SpecialPackage_Activation();

                // The early stage ends as soon as its pack falls outside its window, so later
                // checks move on to special packs.
                isEarlyPackageExpire = (!_isActive);
                if (SpecialPackage_BuyArchive(showPackage_info.label))
                {
                    return false;
                }
                else
                {
                    Debug.LogError("isEarlyPackageExpire : " + isEarlyPackageExpire);
                    return _isActive;
                }
            }
            else
                return false;
        }
        else
        {
            if (SpecialPackage_Check(ShopManager.PackTypeEnum.special, specialPackage_data.activeSpecialPack_EachAppOpen))
            {
                Debug.LogError("show special Package");
                SetStartData();
                if (SpecialPackage_BuyArchive(showPackage_info.id))
                    return false;

                bool _isActive = SpecialPackage_Activation();
                Debug.LogError("isEarlyPackageExpire : " + isEarlyPackageExpire);
                return (_isActive);
            }
        }
        return false;
    }

    void SetStartData()
    {
        specialPackageBtn_script.SpecialMenu_start(shopManager_script, showPackage_info, specialPackage_Index);
    }



    /// <summary>
    /// Start date used for a pack's window. Special packs are marked activated and keep their
    /// config date. Early packs reuse the date saved on first activation, or else save the current
    /// time, so their window runs from the first setup. Any other type logs an error and returns a
    /// date 1000 hours ago.
    /// </summary>
    public System.DateTime SpecialPackage_StartDate(string id, int duration, string type, System.DateTime startDate)
    {
        SpecialPackShowClass packInfo = new SpecialPackShowClass(specialPackageBtn_script.SetPackType(type));

        if (packInfo.packType == ShopManager.PackTypeEnum.special)
        {
            PlayerPrefs.SetString("specialPack_info" + id, "Acticated");
            return startDate;
        }
        else if (packInfo.packType == ShopManager.PackTypeEnum.early)
        {
            SpecialPackageIsActivatedClass _isActivate = SpecialPackage_isActivated(id);

            if (_isActivate.isActive)
            {
                // The stored JSON is parsed and then passed to the copy constructor, which
                // rebuilds startDate from dateString.
                packInfo = new SpecialPackShowClass(JsonUtility.FromJson<SpecialPackShowClass>(_isActivate.nameString));
            }
            else
            {
                packInfo = new SpecialPackShowClass(id, DateTime.Now);
                PlayerPrefs.SetString("specialPack_info" + id, JsonUtility.ToJson(packInfo));
            }

            return packInfo.startDate;
        }
        else
        {
            Debug.LogError("** SpecialPackage_StartDate - package type ERROR : " + type);
            return System.DateTime.Now - (new TimeSpan(1000, 0, 0));
        }
    }

    /// <summary>
    /// A pack counts as activated when any value is stored under its key. nameString carries that
    /// stored value, which is the JSON record for early packs.
    /// </summary>
    public SpecialPackageIsActivatedClass SpecialPackage_isActivated(string id)
    {
        string _noActivated = "none";
        string _isActivate = PlayerPrefs.GetString("specialPack_info" + id, _noActivated);
        bool result = false;
        if (_isActivate != _noActivated)
            result = true;
        return new SpecialPackageIsActivatedClass(result, _isActivate);
    }

    bool SpecialPackage_Activation()
    {
        return specialPackageBtn_script.PackageActivation();
    }

    /// <summary>
    /// Picks the first config pack whose type equals the enum name. The non-short-circuit | always
    /// calls isPackageFirstTime, so the first-time flag is used up even when isAlwaysShow is true.
    /// showPackage_info is set even when false is returned.
    /// </summary>
    bool SpecialPackage_Check(ShopManager.PackTypeEnum targetType, bool isAlwaysShow = false)
    {
        int packIndex = specialPackage_data.specialPacks_Key.FindIndex(x => x.type == targetType.ToString());
        if (packIndex >= 0)
        {
            showPackage_info = specialPackage_data.specialPacks_Key[packIndex];
            if (isPackageFirstTime(showPackage_info.id) | isAlwaysShow)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// With isBuyNow and an id found in config, stores a bought flag keyed by the bare id and runs
    /// the extra action. In every case it returns the stored flag.
    /// </summary>
    public bool SpecialPackage_BuyArchive(string id, bool isBuyNow = false)
    {
        Debug.Log("Buy Archive : " + id + " buyNow: " + isBuyNow + "  archive: " + PlayerPrefsX.GetBool(id));


        var _TargetSpecialPack = specialPackage_data.specialPacks_Key.Find(x => x.id == id);
        if (isBuyNow && _TargetSpecialPack != null)
        {
            PlayerPrefsX.SetBool(id, true);
            SpecialPackage_BuyExtraAction(_TargetSpecialPack);
        }
        else
            Debug.Log("Normal Package");

        return PlayerPrefsX.GetBool(id);
    }

    /// <summary>
    /// Buying an early pack ends the early stage for good; if this menu is open, BackMenu closes
    /// it.
    /// </summary>
    void SpecialPackage_BuyExtraAction(SpecialPackageClass targetSpecial)
    {
        Debug.LogError("SpecialPackage_BuyExtraAction  " + targetSpecial.type);
        if (specialPackageBtn_script.SetPackType(targetSpecial.type) == ShopManager.PackTypeEnum.early)
        {
            //first time we save the key for ever
            isEarlyPackageExpire = true;
        }


        if (this.gameObject.activeSelf)
        {
            buttonManager_script.BackMenu();
        }
    }
}

/// <summary>
/// Persisted start record of an early pack. JsonUtility does not serialize DateTime, so dateString
/// carries the date, and the copy constructor parses it back with Convert.ToDateTime. packType is
/// only used in memory.
/// </summary>
public class SpecialPackShowClass
{
    public string id;
    public DateTime startDate;
    public string dateString;
    public ShopManager.PackTypeEnum packType;

    public SpecialPackShowClass(string id, DateTime startDate)
    {
        this.id = id;
        this.startDate = startDate;
        this.dateString = startDate.ToString();
    }

    public SpecialPackShowClass(SpecialPackShowClass packInfo)
    {
        id = packInfo.id;
        dateString = packInfo.dateString;
        startDate = Convert.ToDateTime(packInfo.dateString);
    }

    public SpecialPackShowClass(ShopManager.PackTypeEnum type)
    {
        packType = type;
    }
    public SpecialPackShowClass() { }
}

public class SpecialPackageIsActivatedClass
{
    public bool isActive;
    public string nameString;
    public SpecialPackageIsActivatedClass(bool isActive, string nameString)
    {
        this.isActive = isActive;
        this.nameString = nameString;
    }
    public SpecialPackageIsActivatedClass()
    {
    }
}
