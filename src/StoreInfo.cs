using UnityEngine;

/// <summary>
/// Which store this build sells through. Native shows prices in the local currency.
/// </summary>
[CreateAssetMenu(menuName = "StoreInfo")]
public class StoreInfo : ScriptableObject
{
    public enum StoreEnum
    {
        Native,
        GooglePlay,
        AppStore
    }

    public StoreEnum store;
    public bool isNativeShow;
    public bool isShopLoadingActive;
}
