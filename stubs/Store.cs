// Stand-in for the app store's billing SDK (in-app purchases). There is no store to pay here, so
// it answers unpaid: a purchase is cancelled and a restore fails while the player owns nothing.
// Only a test's own call to Store.TestPayNextPurchase() makes the next purchase report paid. Owned
// (not yet consumed) purchases are kept per player in store.txt in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Billing
{
    public enum PurchaseState
    {
        Purchased,
        Cancelled,
        Failed
    }

    public class PurchaseInfo
    {
        public string productId;
        public string purchaseToken;
    }

    public static class Store
    {
        static readonly HashSet<string> products = new HashSet<string>();
        static bool payNext;

        static string FilePath => Path.Combine(Application.persistentDataPath, "store.txt");

        /// <summary>Connects and fetches the products on sale; answers whether it could.</summary>
        public static void Init(IEnumerable<string> productIds, Action<bool> onDone)
        {
            products.Clear();
            products.UnionWith(productIds);
            onDone(products.Count > 0);
        }

        /// <summary>Unknown products fail; otherwise the player cancels unless a test paid.</summary>
        public static void Purchase(string productId, Action<PurchaseState, PurchaseInfo> onDone)
        {
            if (!products.Contains(productId))
            {
                onDone(PurchaseState.Failed, null);
                return;
            }
            if (!payNext)
            {
                onDone(PurchaseState.Cancelled, null);
                return;
            }
            payNext = false;
            PurchaseInfo purchase = new PurchaseInfo { productId = productId, purchaseToken = Guid.NewGuid().ToString("N") };
            Save(GetPurchases().Append(purchase));
            onDone(PurchaseState.Purchased, purchase);
        }

        /// <summary>Purchases the player owns: non-consumables and consumables not yet consumed.</summary>
        public static List<PurchaseInfo> GetPurchases()
        {
            if (!File.Exists(FilePath))
                return new List<PurchaseInfo>();
            return File.ReadAllLines(FilePath).Where(l => l.Length > 0)
                .Select(l => l.Split(' '))
                .Select(p => new PurchaseInfo { productId = p[0], purchaseToken = p[1] }).ToList();
        }

        public static void Consume(PurchaseInfo purchase)
        {
            Save(GetPurchases().Where(p => p.purchaseToken != purchase.purchaseToken));
        }

        /// <summary>Succeeds only when the player owns something to restore.</summary>
        public static void RestorePurchases(Action<bool> onDone)
        {
            onDone(GetPurchases().Count > 0);
        }

        /// <summary>Test-facing: the next Purchase of a known product is paid.</summary>
        public static void TestPayNextPurchase()
        {
            payNext = true;
        }

        static void Save(IEnumerable<PurchaseInfo> purchases)
        {
            File.WriteAllLines(FilePath, purchases.Select(p => p.productId + " " + p.purchaseToken));
        }
    }
}
