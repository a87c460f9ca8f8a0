using System.Collections.Generic;
using Billing;
using UnityEngine;

/// <summary>
/// Talks to the store's billing: fetches the products named by the remote config, buys the
/// selected pack and hands paid purchases on to the shop. Consumables are consumed once handed on;
/// non-consumables (no ads) stay owned.
/// </summary>
public class MarketCenter : MonoBehaviour
{
    public ShopManager shopManager_script;
    public ShopIds_RemoteConfigData shopIds_data;

    bool storeFetched;

    void Start()
    {
        shopIds_data.dataAfterFetch(data =>
        {
            List<string> productIds = new List<string>(data.ConsumableItems);
            productIds.AddRange(data.NonConsumableItems);
            Store.Init(productIds, result => storeFetched = result);
        });
    }

    public bool isStoreFetched()
    {
        return storeFetched;
    }

    /// <summary>
    /// Hands on purchases paid earlier but not handed on yet, and marks owned no-ads.
    /// </summary>
    public void VerifyPurchases()
    {
        if (!storeFetched)
            return;

        foreach (PurchaseInfo purchase in Store.GetPurchases())
        {
            if (isNonConsumable(purchase.productId))
                AdManager.NoAdsHasBought = true;
            else
                PurchaseDone(purchase);
        }
    }

    public void PackageSelected(string productId)
    {
        if (!storeFetched)
        {
            shopManager_script.ShopEvent_TryAgain();
            return;
        }

        Store.Purchase(productId, (state, purchase) =>
        {
            switch (state)
            {
                case PurchaseState.Purchased:
                    PurchaseDone(purchase);
                    break;
                case PurchaseState.Cancelled:
                    shopManager_script.ShopEvent_Cancel();
                    break;
                default:
                    shopManager_script.ShopEvent_TryAgain();
                    break;
            }
        });
    }

    void PurchaseDone(PurchaseInfo purchase)
    {
        if (isNonConsumable(purchase.productId))
            AdManager.NoAdsHasBought = true;
        else
            Store.Consume(purchase);

        shopManager_script.ShopEvent_PurchaseDone(purchase.productId);
    }

    bool isNonConsumable(string productId)
    {
        return shopIds_data.NonConsumableItems.Contains(productId);
    }
}
