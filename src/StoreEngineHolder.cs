using System;
using Billing;
using UnityEngine;

public class StoreEngineHolder : MonoBehaviour
{
    public MarketCenter marketCenter_script;

    /// <summary>
    /// On success the restored purchases are handed on as after a purchase.
    /// </summary>
    public void RestorePurchases(Action<bool> onDone)
    {
        Store.RestorePurchases(result =>
        {
            if (result)
                marketCenter_script.VerifyPurchases();
            onDone(result);
        });
    }
}
