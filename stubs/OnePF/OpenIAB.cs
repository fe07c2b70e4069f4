// Stand-in for the in-app billing plug-in (an app store): billing is supported, the inventory holds
// no purchase and no details, and every purchase fails as unpaid. Only a test's own call to
// PayNextPurchase lets the next purchase succeed. Events are raised at once.
using System;
using System.Collections.Generic;

namespace OnePF
{
    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }

    public class Options
    {
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public SearchStrategy storeSearchStrategy;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class Purchase
    {
        public string Sku;
    }

    public class SkuDetails
    {
        public string Price;
    }

    public class Inventory
    {
        private readonly List<Purchase> _purchases = new List<Purchase>();
        private readonly Dictionary<string, SkuDetails> _details = new Dictionary<string, SkuDetails>();

        public List<Purchase> GetAllPurchases() { return new List<Purchase>(_purchases); }
        public bool HasDetails(string sku) { return _details.ContainsKey(sku); }
        public SkuDetails GetSkuDetails(string sku) { return _details[sku]; }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "com.google.play";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "appstore";
    }

    public static class OpenIABEventManager
    {
        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<Inventory> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<Purchase> purchaseSucceededEvent;
        public static event Action<int, string> purchaseFailedEvent;
        public static event Action<Purchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
        internal static void InventoryQueried(Inventory inventory) { queryInventorySucceededEvent?.Invoke(inventory); }
        internal static void PurchaseSucceeded(Purchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
        internal static void PurchaseFailed(int code, string message) { purchaseFailedEvent?.Invoke(code, message); }
        internal static void ConsumeSucceeded(Purchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }
    }

    public static class OpenIAB
    {
        private static bool _payNext;

        /// <summary>For a test's own use only: the next purchase is paid.</summary>
        public static void PayNextPurchase() { _payNext = true; }

        /// <summary>
        /// Empty here, so no mapping is kept. In the plug-in, this call records which
        /// store-specific SKU stands for the app's SKU in the named store.
        /// </summary>
        public static void mapSku(string sku, string storeName, string storeSku) { }

        /// <summary>
        /// The options are ignored: no store is searched and no key is checked. Only
        /// billingSupportedEvent is ever raised, never billingNotSupportedEvent, which the plug-in
        /// can raise when no store fits.
        /// </summary>
        public static void init(Options options) { OpenIABEventManager.BillingSupported(); }

        public static void queryInventory(string[] skus) { OpenIABEventManager.InventoryQueried(new Inventory()); }

        public static void purchaseProduct(string sku)
        {
            bool paid = _payNext;
            _payNext = false;
            Console.WriteLine("[store] purchase of " + sku + (paid ? ": paid" : ": not paid"));
            if (paid) OpenIABEventManager.PurchaseSucceeded(new Purchase { Sku = sku });
            else OpenIABEventManager.PurchaseFailed(1, "Purchase not paid");
        }

        public static void consumeProduct(Purchase purchase) { OpenIABEventManager.ConsumeSucceeded(purchase); }
    }
}
