/*
 * Sells five consumable coin bundles through the OpenIAB plugin and credits them to the saved coin
 * count. Start maps each SKU to the Google and iOS stores, sets the options and calls init, and
 * the handlers registered in OnEnable carry the rest of the flow. When billing is supported the
 * inventory is queried, any purchases still owned are consumed, and empty price strings are filled
 * from the store details. PurchaseProduct starts a buy, and on success the bundle is consumed and
 * its coins plus a rank-based bonus are added to the "goldCoins" PlayerPrefs value.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using OnePF;

public class IAPManager : MonoBehaviour
{
    // Constants 
    public const string PUBLICKEY_PLAYSTORE = "YOUR_PLAY_STORE_PUBLIC_KEY";

    // Fields as constants
    public const string SKU_COIN_1 = "sku_coins_bundle1_x2";
    public const string SKU_COIN_2 = "sku_coins_bundle2_x2";
    public const string SKU_COIN_3 = "sku_coins_bundle3_x2";
    public const string SKU_COIN_4 = "sku_coins_bundle4_x2";
    public const string SKU_COIN_5 = "sku_coins_bundle5_x2";

    // Fields as statics
    public static string COIN_1_PRICE = string.Empty;
    /// <summary>
    /// Each price stays empty until an inventory query returns details for its SKU. Being static,
    /// the first value found is kept for the rest of the session and shared by every instance.
    /// </summary>
    public static string COIN_2_PRICE = string.Empty;
    public static string COIN_3_PRICE = string.Empty;
    public static string COIN_4_PRICE = string.Empty;
    public static string COIN_5_PRICE = string.Empty;

    // Fields
    private static Dictionary<string, int> dz;

    // Maps the products to the stores and initializes billing
    void Start()
    {


        // Mapping products to all stores
        OpenIAB.mapSku(SKU_COIN_1, OpenIAB_Android.STORE_GOOGLE, SKU_COIN_1);
        OpenIAB.mapSku(SKU_COIN_2, OpenIAB_Android.STORE_GOOGLE, SKU_COIN_2);
        OpenIAB.mapSku(SKU_COIN_3, OpenIAB_Android.STORE_GOOGLE, SKU_COIN_3);
        OpenIAB.mapSku(SKU_COIN_4, OpenIAB_Android.STORE_GOOGLE, SKU_COIN_4);
        OpenIAB.mapSku(SKU_COIN_5, OpenIAB_Android.STORE_GOOGLE, SKU_COIN_5);

        // The same IDs are mapped for iOS, so one SKU name serves on either platform.
        OpenIAB.mapSku(SKU_COIN_1, OpenIAB_iOS.STORE, SKU_COIN_1);
        OpenIAB.mapSku(SKU_COIN_2, OpenIAB_iOS.STORE, SKU_COIN_2);
        OpenIAB.mapSku(SKU_COIN_3, OpenIAB_iOS.STORE, SKU_COIN_3);
        OpenIAB.mapSku(SKU_COIN_4, OpenIAB_iOS.STORE, SKU_COIN_4);
        OpenIAB.mapSku(SKU_COIN_5, OpenIAB_iOS.STORE, SKU_COIN_5);

        // The options ask the plugin to check inventory and verify purchases. It picks the store
        // that installed the app before falling back to a best fit.
        var options = new Options {
            checkInventory = true,
            verifyMode = OptionsVerifyMode.VERIFY_EVERYTHING,
            storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT
        };

        // Only the Google store gets a key; no key is added for iOS.
        options.storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, PUBLICKEY_PLAYSTORE);

        // Transmitting options to IAB
        OpenIAB.init(options);
    }

    // Enables managers
    private void OnEnable()
    {
        // These events are how init, queries, purchases and consumes report back. Attaching here
        // and detaching in OnDisable keeps a disabled or destroyed manager from receiving them.
        OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent += OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent += OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;
    }

    // Disable managers
    private void OnDisable()
    {
        OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
        OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
        OpenIABEventManager.queryInventorySucceededEvent -= OnQueryInventorySucceededEvent;
        OpenIABEventManager.queryInventoryFailedEvent -= OnQueryInventoryFailedEvent;
        OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceededEvent;
        OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailedEvent;
        OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
        OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;
    }

    // Asks the store to buy a coin bundle; the Coins tab's buttons call this with the bundle's SKU
    public void PurchaseProduct(string sku)
    {
        // The result comes back later through the purchase succeeded or failed event, not as a
        // return value.
        OpenIAB.purchaseProduct(sku);
    }

    #region plain callbacks

    // If consuming a purchase fails
    private void OnConsumeFailedEvent(string obj)
    {
        // This only logs, because the coins were already credited in OnPurchaseSucceededEvent
        // right after consumeProduct was called.
        Debug.LogError("Failed to buy: " + obj);
    }

    // If consuming a purchase succeeds
    private void OnConsumeSucceededEvent(Purchase obj)
    {
        
    }

    // If purchase fails
    private void OnPurchaseFailedEvent(int arg1, string arg2)
    {
    }

    // Call when a purchase succeeds
    private void OnPurchaseSucceededEvent(Purchase obj)
    {
        // Each case consumes the bundle, then credits base coins plus RankBonus to
        // "goldCoins". A missing key reads as 0, so the first purchase starts from zero.
        switch (obj.Sku)
        {
            // Example: with none of the rank keys saved, rank is 1, so bundle 1 adds 600 + 60 =
            // 660 coins. The credit happens right after the consume request, without waiting for
            // the consume result.
            case SKU_COIN_1:
                OpenIAB.consumeProduct(obj);
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + 600 + RankBonus(1));
                break;
            case SKU_COIN_2:
                OpenIAB.consumeProduct(obj);
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + 1200 + RankBonus(2));
                break;
            case SKU_COIN_3:
                OpenIAB.consumeProduct(obj);
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + 2000 + RankBonus(3));
                break;
            case SKU_COIN_4:
                OpenIAB.consumeProduct(obj);
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + 6000 + RankBonus(4));
                break;
            case SKU_COIN_5:
                OpenIAB.consumeProduct(obj);
                PlayerPrefs.SetInt("goldCoins", PlayerPrefs.GetInt("goldCoins") + 12000 + RankBonus(5));
                break;
            default:
                // An unknown SKU is neither consumed nor credited.
                Debug.LogError("Unknown or unhandled purchased SKU " + obj.Sku + ", unable to consume and use.");
                break;
        }
    }

    private void OnQueryInventoryFailedEvent(string obj)
    {

    }

    // Gets called when billing is not supported
    private void OnBillingNotSupportedEvent (string obj)
    {
    }

    // Gets called when a inventory querry succeeded
    private void OnQueryInventorySucceededEvent(Inventory obj)
    {
        // Consumes all products still owned in the inventory
        
        Debug.Log("OnQueryInventorySucceededEvent" + obj);
        // Every purchase still owned is consumed here without adding any coins.
        if (obj.GetAllPurchases().Count != 0)
        {
            foreach (var purchase in obj.GetAllPurchases())
            {
                OpenIAB.consumeProduct(purchase);
            }
        }

        // Prices are filled only while still empty. Each of the two queries fills the SKUs it
        // asked for, and later queries do not overwrite them.
        if (COIN_1_PRICE.Equals(string.Empty))
            COIN_1_PRICE = FindPriceFromInventory(obj, SKU_COIN_1);

        if (COIN_2_PRICE.Equals(string.Empty))
            COIN_2_PRICE = FindPriceFromInventory(obj, SKU_COIN_2);

        if (COIN_3_PRICE.Equals(string.Empty))
            COIN_3_PRICE = FindPriceFromInventory(obj, SKU_COIN_3);

        if (COIN_4_PRICE.Equals(string.Empty))
            COIN_4_PRICE = FindPriceFromInventory(obj, SKU_COIN_4);

        if (COIN_5_PRICE.Equals(string.Empty))
            COIN_5_PRICE = FindPriceFromInventory(obj, SKU_COIN_5);
    }

    // Gets called when billing is supported
    private void OnBillingSupportedEvent()
    {
        Debug.Log("OnBillingSupportedEvent, querying inventory");
        // The first query covers four SKUs and the second covers the fifth. Each successful answer
        // reaches OnQueryInventorySucceededEvent on its own.
        OpenIAB.queryInventory(new string[] { SKU_COIN_1, SKU_COIN_2, SKU_COIN_3, SKU_COIN_4 });
        OpenIAB.queryInventory(new string[] { SKU_COIN_5 });
    }

    #endregion

    #region Helper Methods
    // Finds the sku price from inventofy
    private string FindPriceFromInventory(Inventory inv, string sku)
    {
        if (inv.HasDetails(sku)) {
            Debug.Log("Found SKU " + sku + " from google store.");
        }

        // This returns empty when the store has no details for the SKU, so that price can still be
        // filled by a later query.
        return inv.HasDetails(sku) ? inv.GetSkuDetails(sku).Price : string.Empty;
    }

    // Bonus coins for a bundle, growing with the unlocked ranks
    private int RankBonus(int bundle)
    {
        // Rank is 1 plus the four saved level values, giving 1 when none are set. Example: with
        // each value at 1, rank is 5, so bundle 4 earns 600 × 5 = 3000 bonus, for 9000 coins in
        // total.
        int rank = 1
            + PlayerPrefs.GetInt("mediumLevel")
            + PlayerPrefs.GetInt("proLevel")
            + PlayerPrefs.GetInt("proplusLevel")
            + PlayerPrefs.GetInt("masterLevel");

        switch (bundle)
        {
            case 1:
                return 60 * rank;
            case 2:
                return 120 * rank;
            case 3:
                return 200 * rank;
            case 4:
                return 600 * rank;
            case 5:
                return 1200 * rank;
            // Any bundle number outside 1 to 5 earns no bonus.
            default:
                return 0;
        }
    }
    #endregion
}
