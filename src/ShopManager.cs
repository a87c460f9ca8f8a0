/*
 * Builds the shop's pack buttons from remote config data and turns a chosen pack into a store
 * purchase, granted rewards and analytics reports. CreateBtns spawns one button per special pack
 * and then one per shop pack, and each button hands a selectedPack_Class back through
 * SelectedPack_SelectedIndex. That method either grants the pack at once in a free shop or asks
 * marketCenter_script to buy it by packName. SelectedPack_ColletPack then grants coins and the
 * three help counts and calls Shop_Ecommerce. selectedPack_info is the state shared between
 * selecting and collecting, so a purchase result is applied to the last selected pack unless a
 * different product ID comes with it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using I2.Loc;
using Firebase.Analytics;
using GameAnalyticsSDK;
using System;
using System.Linq;

public class ShopManager : MonoBehaviour
{
    public CoinInfo coinInfo_script;
    public HelpButtonManager helpButtonManager_script;
    public MarketCenter marketCenter_script;
    public SpecialPackageMenu specialPackageMenu_script;

    /// <summary>
    /// Remote config sources; CreateBtns reads their pack lists once, at Start, and
    /// SelectedPack_ColletPack searches them again by packName.
    /// </summary>
    public Shop_RemoteConfigData shop_data;
    public SpecialPackage_RemoteConfigData specialPackage_data;
    public StoreInfo store_data;

    private int ObjectCount_beforeStart;

    public GameObject shopBtnPref_big;
    public GameObject shopBtnPref_small;
    public GameObject specialBtnPref_big;
    public GameObject specialBtnPref_small;
    public Transform btnParent;
    public Sprite[] coinPackSpriteList;
    /// <summary>
    /// Pack most recently selected, or rebuilt from a product ID; it must be set before
    /// SelectedPack_ColletPack runs without a matching product ID.
    /// </summary>
    selectedPack_Class selectedPack_info;


    /// <summary>
    /// When true, selecting a pack grants it immediately, with no store purchase and no loading
    /// toast.
    /// </summary>
    public bool isFreeShop = false;


    /// <summary>
    /// Buttons are built only once, at the first Start; disabling and re-enabling the shop does not
    /// rebuild them.
    /// </summary>
    void Start()
    {
        ObjectCount_beforeStart = btnParent.childCount;
        CreateBtns();
    }

    /// <summary>
    /// Runs on every enable: the scroll content returns to its start and the market is asked to
    /// verify purchases.
    /// </summary>
    void OnEnable()
    {
        Resert_StartPos();
        marketCenter_script.VerifyPurchases();
    }

    void Resert_StartPos()
    {
        // Zeroing offsetMax pins the container's top-right edge back to its parent, undoing any
        // scroll offset.
        btnParent.GetComponent<RectTransform>().offsetMax = Vector3.zero;
    }

    public void FirstTimeCheck()
    {

    }

    /// <summary>
    /// Special packs are spawned before shop packs, so they come first under btnParent. Each button
    /// gets its index within its own list, so indices restart at 0 for the shop list. The big or
    /// small prefab follows the pack's isBigPack flag.
    /// </summary>
    void CreateBtns()
    {
        List<SpecialPackageClass> specialPackages = specialPackage_data.specialPacks_Key.ToList();
        for (int i = 0; i < specialPackages.Count; i++)
        {
            GameObject spawnedPack = Instantiate(specialPackages[i].isBigPack ? specialBtnPref_big : specialBtnPref_small, btnParent);
            spawnedPack.GetComponent<SpecialPackageBtn>().SetData(GetComponent<ShopManager>(), specialPackages[i], i, SetSprite_CoinPack(specialPackages[i].spriteIndex));

        }
        List<ShopClass> shopPacks = shop_data.shopPacks_Key.ToList();
        for (int i = 0; i < shopPacks.Count; i++)
        {
            GameObject spawnedPack = Instantiate(shopPacks[i].isBigPack ? shopBtnPref_big : shopBtnPref_small, btnParent);
            spawnedPack.GetComponent<ShopBtn>().SetData(GetComponent<ShopManager>(), shopPacks[i], i, SetSprite_CoinPack(shopPacks[i].spriteIndex));
            
        }
    }

    /// <summary>
    /// index + 1 &lt;= Length is the same test as index &lt; Length. An index past the end logs an
    /// error and falls back to the last sprite: with 4 sprites, index 6 returns sprite 3.
    /// </summary>
    public Sprite SetSprite_CoinPack(int index)
    {
        if (index + 1 <= coinPackSpriteList.Length)
        {
            return coinPackSpriteList[index];
        }
        else
        {
            Debug.LogError("**coin pack index is out of range **   index: " + index);
            return coinPackSpriteList[coinPackSpriteList.Length - 1];
        }
    }

    /// <summary>
    /// The lowercase names match config type strings. SpecialPackageMenu compares a pack's type
    /// with these names via ToString, and SpecialPackageBtn.SetPackType maps only "special" and
    /// "early" to members.
    /// </summary>
    public enum PackTypeEnum
    {
        none,
        error,
        special,
        noAd,
        early,
    }

    /// <summary>
    /// Entry point for every pack button. The selection is stored first so that the later collect
    /// step can read it.
    /// </summary>
    public void SelectedPack_SelectedIndex(selectedPack_Class selectedPack)
    {
        selectedPack_info = selectedPack;
        Debug.Log("selected pack : " + selectedPack.coin + "  " + selectedPack.shuffle + "  " + selectedPack.topHelp + "   " + selectedPack.bottomHelp);
        if (isFreeShop)
        {
            SelectedPack_ColletPack();
            return;
        }
        // The loading toast depends on store configuration; the purchase itself is always
        // requested by packName.
        if (store_data.isShopLoadingActive)
            Toast.instance.LoadingActivation(true);

        marketCenter_script.PackageSelected(selectedPack_info.packName);
    }



    string lastPurchaseToken = " ";


    /// <summary>
    /// A non-empty productID that differs from the current selection, or that arrives with nothing
    /// selected, rebuilds selectedPack_info from config. The search covers special packs before
    /// shop packs, by packName, and the rebuilt selection has coinPos Vector3.zero. An unknown
    /// productID only logs, and the previous selection stays.
    /// </summary>
    public void SelectedPack_ColletPack(string productID = null)
    {
        // The success toast is shown first, on every call, before any lookup.
        Toast.instance.SetData(Toast.ToastEnum.shopDone, "");
        if (!string.IsNullOrEmpty(productID) && (selectedPack_info == null || (selectedPack_info != null && selectedPack_info.packName != productID))) //just for special case 
        {
            Debug.Log("productID is  Full: " + productID);

            SpecialPackageClass _TargetSpecialPack = specialPackage_data.specialPacks_Key.Find(x => x.packName == productID);
            if (_TargetSpecialPack != null)
            {
                selectedPack_info = new selectedPack_Class(_TargetSpecialPack.packName, 0, Vector3.zero,
                        _TargetSpecialPack.price, _TargetSpecialPack.priceGlobal, _TargetSpecialPack.priceGlobalString, 
                        _TargetSpecialPack.coin, _TargetSpecialPack.shuffle, _TargetSpecialPack.topHelp, _TargetSpecialPack.bottomHelp, _TargetSpecialPack.id);
            }
            else
            {
                ShopClass _TargetShopPack = shop_data.shopPacks_Key.Find(x => x.packName == productID);
                if (_TargetShopPack != null)
                {
                    selectedPack_info = new selectedPack_Class(_TargetShopPack.packName, 0, Vector3.zero,
                            _TargetShopPack.price, _TargetShopPack.priceGlobal, _TargetShopPack.priceGlobalString, 
                            _TargetShopPack.coin, _TargetShopPack.shuffle, _TargetShopPack.topHelp, _TargetShopPack.bottomHelp);
                }
                else
                {
                    Debug.LogError("Cant find this shop package.  packName: " + productID);
                }
            }
        }
        else
        {
            Debug.Log("productID is empty ");
        }

        // Records the purchase through SpecialPackageMenu; a bought flag is persisted only when
        // the id matches a special pack in config.
        specialPackageMenu_script.SpecialPackage_BuyArchive(selectedPack_info.id, true);

        // Each reward is applied only when it is positive. Help counts use slot 0 for shuffle, 1
        // for top help and 2 for bottom help, the same mapping as AddSoloItem.
        if (selectedPack_info.coin > 0)
            coinInfo_script.Coin_IncreaseSplash(selectedPack_info.coinPos, selectedPack_info.coin);

        if (selectedPack_info.shuffle > 0)
            helpButtonManager_script.HelpButton_ChangeCount(0, selectedPack_info.shuffle);
        if (selectedPack_info.topHelp > 0)
            helpButtonManager_script.HelpButton_ChangeCount(1, selectedPack_info.topHelp);
        if (selectedPack_info.bottomHelp > 0)
            helpButtonManager_script.HelpButton_ChangeCount(2, selectedPack_info.bottomHelp);

        Shop_Ecommerce(selectedPack_info, lastPurchaseToken);
    }
    /// <summary>
    /// Only shows the cancel toast; selectedPack_info is left unchanged.
    /// </summary>
    public void ShopEvent_Cancel()
    {
        Debug.LogError("** Player Canceled Shopping **");
        Toast.instance.SetData(Toast.ToastEnum.shopCancel, "");

    }
    public void ShopEvent_TryAgain()
    {
        Debug.LogError("** Shop Problem and said TryAgain **");
        Toast.instance.SetData(Toast.ToastEnum.shopTryAgain, "");
    }

    /// <summary>
    /// Success path. productID lets a result for a pack other than the current selection still
    /// grant the right contents.
    /// </summary>
    public void ShopEvent_PurchaseDone(string productID = null)
    {
        SelectedPack_ColletPack(productID);
    }


    /// <summary>
    /// Sends one purchase to each analytics service. With the native store shown, the reported
    /// price is price * 0.001, so 50000 becomes 50; otherwise it is priceGlobal.
    /// </summary>
    void Shop_Ecommerce(selectedPack_Class itemInfo, string purchaseToken)
    {
        var price = 0f;
        if (store_data.isNativeShow)
            price = itemInfo.price * 0.001f;
        else
            price = itemInfo.priceGlobal;

        Debug.Log(">>> Shop_Ecommerce. price: " + price);
        GameAnalytics.NewDesignEvent("Shop:Buy:" + itemInfo.packName);

        Parameter[] parameter = {
                new Parameter(FirebaseAnalytics.ParameterValue, price),
                new Parameter(FirebaseAnalytics.ParameterCurrency, "USD"),
                new Parameter(FirebaseAnalytics.ParameterTransactionId, purchaseToken),
                new Parameter(FirebaseAnalytics.ParameterItemId, itemInfo.packName),
                new Parameter(FirebaseAnalytics.ParameterStartDate, DateTime.Now.ToString()),
             };

        // The Firebase purchase event is sent only for the native store; the other reports are
        // sent in both cases.
        if (store_data.isNativeShow)
            FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, parameter);


        // Context string holding the coin counter's displayed text and the last level number.
        Dictionary<string, object> b = new Dictionary<string, object>
        {
            {"info","coin_"+coinInfo_script.coin_text.text + " , level_"+StartManager.levelNum_last }
        };
        AppMetrica.Instance.ReportEvent(price + " $",b);
        AppMetrica.Instance.ReportRevenue(new YandexAppMetricaRevenue(price, "USD"));

        Segment.instance.SegmentControll(Segment.SegmentEnum.shopping, price);

        com.adtrace.sdk.AdTraceEvent adTraceEvent = new com.adtrace.sdk.AdTraceEvent("oi3nlz");
        adTraceEvent.setRevenue(price, "EUR");
        com.adtrace.sdk.AdTrace.trackEvent(adTraceEvent);

        MetrixSDK.Metrix.NewRevenue("rtplz", price, 0);
    }

    /// <summary>
    /// Grants a single currency outside a pack purchase. Currency values without a case do nothing,
    /// and pos is used only for the coin splash.
    /// </summary>
    public void AddSoloItem(CurrencyEnum currency, int count, Vector3 pos = default(Vector3))
    {
        switch (currency)
        {
            case CurrencyEnum.coin:
                coinInfo_script.Coin_IncreaseSplash(pos,count);
                break;
            case CurrencyEnum.shuffle:
                helpButtonManager_script.HelpButton_ChangeCount(0,count);
                break;
            case CurrencyEnum.topHelp:
                helpButtonManager_script.HelpButton_ChangeCount(1,count);
                break;
            case CurrencyEnum.bottomHelp:
                helpButtonManager_script.HelpButton_ChangeCount(2,count);
                break;
            default:
                break;
        }
    }
}



/// <summary>
/// Serializable config entry for a regular pack; spriteIndex selects a sprite from
/// coinPackSpriteList through SetSprite_CoinPack.
/// </summary>
[System.Serializable]
public class ShopClass
{
    public string packName;
    public string label;
    public float price;
    public float priceGlobal;
    public string priceGlobalString;
    public int coin;
    public bool isBigPack;

    public int shuffle;
    public int topHelp;
    public int bottomHelp;
    public int spriteIndex;
}

/// <summary>
/// Config entry for a timed pack. type must be "special" or "early" to be recognised, and SetData
/// overwrites startDate with the value from SpecialPackage_StartDate.
/// </summary>
[System.Serializable]
public class SpecialPackageClass
{
    public string packName;
    public string label;
    public float price;
    public float priceGlobal;
    public string priceGlobalString;
    public int coin;
    public string type;
    public string id;
    public int duration; //hour

    public DateTime startDate;
    public bool isBigPack;

    public int shuffle;
    public int topHelp;
    public int bottomHelp;
    public int spriteIndex;
}

/// <summary>
/// Snapshot of a chosen pack, carried from a button to the collect step.
/// </summary>
[System.Serializable]
public class selectedPack_Class
{
    public string packName;
    public int index;
    public Vector3 coinPos;
    public float price;
    public float priceGlobal;
    public string priceGlobalString;
    public int coin;
    public int shuffle;
    public int topHelp;
    public int bottomHelp;
    public string id;
    public int duration;

    /// <summary>
    /// This overload takes duration between shuffle and topHelp. It chains to the main constructor
    /// and then sets duration, which the main constructor leaves at 0.
    /// </summary>
    public selectedPack_Class(string packName, int index, Vector3 coinPos, float price, float priceGlobal, string priceGlobalString, int coin, int shuffle, int duration, int topHelp, int bottomHelp, string id)
        : this(packName, index, coinPos, price, priceGlobal, priceGlobalString, coin, shuffle, topHelp, bottomHelp, id)
    {
        this.duration = duration;
    }

    /// <summary>
    /// id defaults to a single space, so SpecialPackage_BuyArchive records such a selection only if
    /// some special pack has that id.
    /// </summary>
    public selectedPack_Class(string packName, int index, Vector3 coinPos, float price, float priceGlobal, string priceGlobalString, int coin, int shuffle, int topHelp, int bottomHelp, string id = " ")
    {
        this.packName = packName;
        this.index = index;
        this.coinPos = coinPos;
        this.price = price;
        this.priceGlobal = priceGlobal;
        this.coin = coin;
        this.shuffle = shuffle;
        this.topHelp = topHelp;
        this.bottomHelp = bottomHelp;
        this.priceGlobalString = priceGlobalString;
        this.id = id;
    }
}
