using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;
// Import Unity IAP code
using UnityEngine.Purchasing;
#if UNITY_IOS
using UnityEngine.Purchasing.Security;
#else
using UnityEngine.Purchasing.Security;
#endif // UNITY_IOS

/// This object and its content are shared across all scenes. You can find this as a prefab or in any scene name main.unity
public class StoreManager : MonoBehaviour, IStoreListener
{
    public static StoreManager Instance;
    // Unity IAP objects 
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    static Action<bool> afl;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        for (int i = 0; i < GameConstants.IAP_NonConsumableIds.Length; i++)
        {
            builder.AddProduct(GameConstants.IAP_NonConsumableIds[i].ToLower(), ProductType.NonConsumable);
        }

        for (int i = 0; i < GameConstants.IAP_ConsumableIds.Length; i++)
        {
            builder.AddProduct(GameConstants.IAP_ConsumableIds[i].ToLower(), ProductType.Consumable);
        }

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.

        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Indicated that IAP manager is ready to process user requests
    /// </summary>
    public bool IsReady
    {
        get
        {
            return IsInitialized();
        }
    }



    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyConsumable(string consumableId)
    {
        BuyProductID(consumableId);
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("IAP", "Try Buy Consumable", consumableId, 1);
        }
        Analytics.CustomEvent("Try Buy Consumable", new Dictionary<string, object>
            {
                { "productId", consumableId },
            });
    }

    public void BuyNonConsumable(string nonConsumableId)
    {
        BuyProductID(nonConsumableId);
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("IAP", "Try Buy Non Consumable", nonConsumableId, 1);
        }
        Analytics.CustomEvent("Try Buy Non Consumable", new Dictionary<string, object>
            {
                { "productId", nonConsumableId },
            });
    }

    public string GetProductLocalizedPrice(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.metadata != null)
            {
                return product.metadata.localizedPriceString;
            }
            return null;
        }
        else
        {
            return null;
        }
    }

    void BuyProductID(string productId)
    {
        productId = productId.ToLower();
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(String.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            // Otherwise ...
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        EventManager.Instance.FireEvent(EventType.STORE_READY);
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);

        try
        {
            string productId = args.purchasedProduct.definition.id;
            productId = productId.ToLower();
            bool receiptIsValid = false;
#if UNITY_ANDROID
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                if (String.Equals(productReceipt.productID, productId, StringComparison.OrdinalIgnoreCase))
                {
                    receiptIsValid = true;
                }

                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
#elif UNITY_IOS
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(args.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (IPurchaseReceipt productReceipt in result)
            {
                if (String.Equals(productReceipt.productID, productId, StringComparison.OrdinalIgnoreCase))
                {
                    receiptIsValid = true;
                }

                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
#else
            Debug.Log("Invalid receipt, not unlocking content2");
#endif
            if (receiptIsValid)
            {
                // Unlock the appropriate content here
                UnlockContent(productId);

                Analytics.CustomEvent("IAP Purchase Confirmed", new Dictionary<string, object>
            {
                { "productId", productId },
            });
            }
            else
            {
                Debug.Log("Invalid receipt, not unlocking content");
            }
        }
        catch (IAPSecurityException)
        {
            Debug.Log("Invalid receipt, not unlocking content");
        }
        return PurchaseProcessingResult.Complete;
    }

    public void UnlockContent(string purchasedProductId)
    {
        if (String.Equals(purchasedProductId, GameConstants.IAP_ConsumableIds[0], StringComparison.OrdinalIgnoreCase))
        {
            GameManager.Instance.AddMoney(GameConstants.IAP_OrbPackContent[0]);
        }
        else if (String.Equals(purchasedProductId, GameConstants.IAP_ConsumableIds[1], StringComparison.OrdinalIgnoreCase))
        {
            GameManager.Instance.AddMoney(GameConstants.IAP_OrbPackContent[1]);
        }
        else if (String.Equals(purchasedProductId, GameConstants.IAP_ConsumableIds[2], StringComparison.OrdinalIgnoreCase))
        {
            GameManager.Instance.AddMoney(GameConstants.IAP_OrbPackContent[2]);
        }
        else if (String.Equals(purchasedProductId, GameConstants.IAP_ConsumableIds[3], StringComparison.OrdinalIgnoreCase))
        {
            GameManager.Instance.AddMoney(GameConstants.IAP_OrbPackContent[3]);
        }
        else
        {
            UserCollection.Instance.AddItemToCollection(purchasedProductId);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        if (GoogleAnalyticsV3.instance != null)
        {
            GoogleAnalyticsV3.instance.LogEvent("IAP", "IAP Purchase Failed", failureReason.ToString(), 1);
        }
        Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                      product.definition.storeSpecificId, failureReason));
        Analytics.CustomEvent("IAP Purchase Failed", new Dictionary<string, object>
            {
                { "productId", product.definition.id },
                { "error", failureReason.ToString()},            });
    }
}
