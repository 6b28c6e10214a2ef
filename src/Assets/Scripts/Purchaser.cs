using System;
using UnityEngine;
using UnityEngine.Purchasing;
// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Set in Awake, so the latest instance wins. The store references below are static and shared
    /// by all instances.
    /// </summary>
    public static Purchaser Instance { get; set; }

    
    /// <summary>
    /// Static, so the controller outlives this component. Start skips initialization once any
    /// earlier instance has completed it.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.


    /// <summary>
    /// These are the general product IDs. ProcessPurchase matches them with ordinal comparison, so
    /// they must equal the IDs passed to AddProduct exactly, including case.
    /// </summary>
    private static string StarterPackConsumable = "StarterPackConsumable";
    private static string ValuePackConsumable = "ValuePackConsumable";
    private static string ProPackConsumable = "ProPackConsumable";
    private static string MegaPackConsumable = "MegaPackConsumable";
    private static string NoAdsNonConsumable = "NoAdsNonConsumable";

    // Google Play Store-specific product identifier for the consumable and non-consumable product.
    private static string kProductNameGooglePlayStarterPackConsumable = "ludofriends.starterpack";
    private static string kProductNameGooglePlayValuePackConsumable = "ludofriends.valuepack";
    private static string kProductNameGooglePlayProPackConsumable = "ludofriends.pro";
    private static string kProductNameGooglePlayMegaPackConsumable = "ludofriends.megapack";
    private static string kProductNameGooglePlayNoAdsNonConsumable = "ludofriends.noads";

    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    void Awake()
    {
        Instance = this;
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
        builder.AddProduct(StarterPackConsumable, ProductType.Consumable, new IDs(){
            { kProductNameGooglePlayStarterPackConsumable, GooglePlay.Name },
        });
        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(ValuePackConsumable, ProductType.Consumable, new IDs(){
            { kProductNameGooglePlayValuePackConsumable, GooglePlay.Name },
        });

        builder.AddProduct(ProPackConsumable, ProductType.Consumable, new IDs(){
            { kProductNameGooglePlayProPackConsumable, GooglePlay.Name },
        });
        builder.AddProduct(MegaPackConsumable, ProductType.Consumable, new IDs(){
            { kProductNameGooglePlayMegaPackConsumable, GooglePlay.Name },
        });
        // continue adding the non-consumable product.
        builder.AddProduct(NoAdsNonConsumable, ProductType.NonConsumable, new IDs(){
            { kProductNameGooglePlayNoAdsNonConsumable, GooglePlay.Name },
        });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized and never by OnInitializeFailed. After a
    /// failure this stays false until InitializePurchasing is called again and succeeds.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    // buy functions

    public void BuyStarterPackConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(StarterPackConsumable);
    }
    public void BuyValuePackConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(ValuePackConsumable);
    }

    public void BuyProPackConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(ProPackConsumable);
    }
    public void BuyMegaPackConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(MegaPackConsumable);
    }
    public void BuyNoAdsNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(NoAdsNonConsumable);
    }



    /// <summary>
    /// Failures here only log. Because InitiatePurchase is not reached, neither ProcessPurchase nor
    /// OnPurchaseFailed follows, and the player sees nothing.
    /// </summary>
    void BuyProductID(string productId)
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



    // Restore purchases previously made by this customer. Purchases are restored automatically on this platform.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // No work is necessary to restore purchases.
        Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
    }



    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    /// <summary>
    /// The references stay null, so every buy or restore call logs and returns until initialization
    /// is retried.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    /// <summary>
    /// The coin packs credit 7500, 25000, 75000 and 90000 coins. Every branch, including an
    /// unrecognized product, returns Complete, so the store treats the transaction as finished and
    /// will not deliver it again. Any reward must therefore be credited and saved before returning.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
            // A consumable product has been purchased by this user.
            if (String.Equals(args.purchasedProduct.definition.id, StarterPackConsumable, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("StarterPackConsumable", args.purchasedProduct.definition.id));
                // The consumable item has been successfully purchased, add 7500 coins to the player's balance.
                DB.Instance.coins += 7500;

            // Both labels are refreshed so the balance is current whether the store or the menu is
            // showing.
            MenuController.Instance.CoinCountStore.text = DB.Instance.coins.ToString();
            MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();




            AdsHelper.Instance.GeneralAlert("Purchase Successful", "Congratulations", null);




            // The balance is persisted before Complete is returned, since a completed consumable
            // is not redelivered if the app closes.
            DB.Instance.SaveServerData();
                DB.Instance.SaveData();
            }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, ValuePackConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ValuePackConsumable", args.purchasedProduct.definition.id));
            // The consumable item has been successfully purchased, add 25000 coins to the player's balance.
            DB.Instance.coins += 25000;
            MenuController.Instance.CoinCountStore.text = DB.Instance.coins.ToString();
            MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();

            AdsHelper.Instance.GeneralAlert("Purchase Successful", "Congratulations", null);



            DB.Instance.SaveServerData();
            DB.Instance.SaveData();
        }
        // Or ... a consumable product has been purchased by this user.
        else if (String.Equals(args.purchasedProduct.definition.id, ProPackConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProPackConsumable", args.purchasedProduct.definition.id));
            // The consumable item has been successfully purchased, add 75000 coins to the player's balance.
            DB.Instance.coins += 75000;

            MenuController.Instance.CoinCountStore.text = DB.Instance.coins.ToString();
            MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();

            AdsHelper.Instance.GeneralAlert("Purchase Successful", "Congratulations", null);

            DB.Instance.SaveServerData();
            DB.Instance.SaveData();
        }
        else if (String.Equals(args.purchasedProduct.definition.id, MegaPackConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("MegaPackConsumable", args.purchasedProduct.definition.id));
            // The consumable item has been successfully purchased, add 90000 coins to the player's balance.
            DB.Instance.coins += 90000;

            MenuController.Instance.CoinCountStore.text = DB.Instance.coins.ToString();
            MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();


            AdsHelper.Instance.GeneralAlert("Purchase Successful", "Congratulations", null);
            

            DB.Instance.SaveServerData();
            DB.Instance.SaveData();
        }

        else if (String.Equals(args.purchasedProduct.definition.id, NoAdsNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("NoAdsNonConsumable", args.purchasedProduct.definition.id));
            // The non-consumable item has been successfully purchased, stop showing ads.
            DB.Instance.canShowAds = false;
            // Hides the no-ads offer in the store once it is owned.
            MenuController.Instance.NoAdsStore.SetActive(false);
            AdsHelper.Instance.GeneralAlert("Purchase Successful", "Congratulations", null);
            DB.Instance.SaveData();
        }
        else
        {
            // An unknown ID still reaches the Complete result below, so the transaction closes
            // without any reward.
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }


    /// <summary>
    /// This only logs, and no alert is shown. storeSpecificId is the Google Play ID, such as
    /// ludofriends.pro, not the general ID.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
