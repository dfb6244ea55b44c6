using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In App Purchase Manager
/// </summary>
public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// BuyConsumable ids 0 to 3 and ProcessPurchase both map onto these four IDs in this order.
    /// </summary>
    public static string kAndroidProductIDConsumable01 = "com.dranevel.centralbark.anpigeons_1";
    public static string kAndroidProductIDConsumable02 = "com.dranevel.centralbark.anpigeons_2";
    public static string kAndroidProductIDConsumable03 = "com.dranevel.centralbark.anpigeons_3";
    public static string kAndroidProductIDConsumable04 = "com.dranevel.centralbark.anpigeons_4";

    public static string kIphoneProductIDConsumable01 = "com.dranevel.centralbark.Gold_Pigeons_1";
    public static string kIphoneProductIDConsumable02 = "com.dranevel.centralbark.Gold_Pigeons_2";
    public static string kIphoneProductIDConsumable03 = "com.dranevel.centralbark.Gold_Pigeons_3";
    public static string kIphoneProductIDConsumable04 = "com.dranevel.centralbark.Gold_Pigeons_4";

    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.dranevel.centralbark.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.dranevel.subscription.original";

    private float _buyTimer = 0;
    /// <summary>
    /// These are static, so they outlive this component. A later instance's Start sees them set and
    /// skips initialization.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // Use this for initialization
    void Start ()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

    }

    /// <summary>
    /// This will initialize unity purchasing. It will add the following product IDs: 
    /// kAndroidProductIDConsumable01 to kAndroidProductIDConsumable04
    /// </summary>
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
        builder.AddProduct(kAndroidProductIDConsumable01, ProductType.Consumable);
        // Only these four IDs are registered. BuyProductID can start purchases only for products
        // in this configuration.
        builder.AddProduct(kAndroidProductIDConsumable02, ProductType.Consumable);
        builder.AddProduct(kAndroidProductIDConsumable03, ProductType.Consumable);
        builder.AddProduct(kAndroidProductIDConsumable04, ProductType.Consumable);



        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// This check if unity purchasing has been initialized already
    /// </summary>
    /// <returns><c>true</c>, if initialized was ised, <c>false</c> otherwise.</returns>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
	
	// Update is called once per frame
	public void Update ()
    {
        //limit how often a purchase can be started
        if (_buyTimer > 0)
        {
            // The timer may go slightly negative; BuyConsumable only checks for <= 0.
            _buyTimer -= Time.deltaTime;
        }
	}

    /// <summary>
    /// This will call buy product ID with the appropriate id. 
    /// Will only call once per second
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void BuyConsumable(int id)
    {
        //will only perform a consumable purchase if buy timer is 0
        if (_buyTimer <= 0)
        {
            //determine what purchase to perform 
            if (id == 0)
            {
                BuyProductID(kAndroidProductIDConsumable01);
            }
            else if (id == 1)
            {
                BuyProductID(kAndroidProductIDConsumable02);
            }
            else if (id == 2)
            {
                BuyProductID(kAndroidProductIDConsumable03);
            }
            else if (id == 3)
            {
                BuyProductID(kAndroidProductIDConsumable04);
            }

            // The one-second cooldown starts on every accepted call. This includes an id outside
            // 0..3 and a BuyProductID call that only logs a failure.
            _buyTimer = 1;
        }
    }

    /// <summary>
    /// This will try to buy non consumable product Id
    /// </summary>
    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }

    /// <summary>
    /// This will try to purchase subscription Id
    /// </summary>
    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// This Buys a product with appropriate id, if finds one.
    /// </summary>
    /// <param name="productId">Product identifier.</param>
    private void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {

                // From here the result arrives later in ProcessPurchase or OnPurchaseFailed. The
                // two failure branches below only log and get no callback.
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    // Restore purchases previously made by this customer. Some platforms automatically restore purchases.
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    /// <summary>
    /// Restores the iOS purchases.
    /// </summary>
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            // Restoring needs the Apple extension that OnInitialized stores, so it cannot run
            // before then.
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
            apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                    // no purchases are available to be restored.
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

    #region IStoreLisnter
    /// <summary>
    /// This is called when unity purchasing finishes initializing
    /// </summary>
    /// <param name="controller">Controller.</param>
    /// <param name="extensions">Extensions.</param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }
    /// <summary>
    /// This is called when unity purchasing fails to initalize
    /// </summary>
    /// <param name="error">Error.</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // The references stay null, so every buy and restore call only logs until
        // InitializePurchasing is called again and succeeds.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    /// <summary>
    /// This is called when unity purchasing completes a purchase
    /// </summary>
    /// <returns>The purchase.</returns>
    /// <param name="args">Arguments.</param>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A consumable product has been purchased by this user.
        if (String.Equals(args.purchasedProduct.definition.id, kAndroidProductIDConsumable01, StringComparison.Ordinal))
        {
            // Every branch, unknown IDs included, ends by returning Complete, so the store will
            // not redeliver this purchase. The gold must be credited within this same call.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Pack amounts are 50, 110, 275 and 550 gold for consumables 01 to 04.
            StreetManagerView.Instance.GetPlayerStats().Gold_wealth += 50;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kAndroidProductIDConsumable02, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            StreetManagerView.Instance.GetPlayerStats().Gold_wealth += 110;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kAndroidProductIDConsumable03, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            StreetManagerView.Instance.GetPlayerStats().Gold_wealth += 275;
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kAndroidProductIDConsumable04, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            StreetManagerView.Instance.GetPlayerStats().Gold_wealth += 550;
        }
        // Otherwise ...
        else
        {
            // ... report the unknwon product
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// This is called when purchasing fails
    /// </summary>
    /// <param name="product">Product.</param>
    /// <param name="failureReason">Failure reason.</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // This logs the store-specific ID, which may differ from the definition.id used everywhere
        // else.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
    #endregion
}
