using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class Purchaser : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Static so the store connection survives scene reloads and a second Purchaser does not
    /// initialize again.
    /// </summary>
    private static IStoreController m_StoreController;                      //Reference to the Purchasing system.  
    private static IExtensionProvider m_StoreExtensionProvider;             //Reference to store-specific Purchasing subsystems.  

    //Configure in Unity
    private static string removeAds = "Remove Ads";                                   
    /// <summary>
    /// Both stores map to the same store id, while the game itself always refers to the product by
    /// removeAds.
    /// </summary>
    private static string removeAdsApple = "com.telronia.nomchops.removeads";          
    private static string removeAdsAndroid = "com.telronia.nomchops.removeads";   

    public static Purchaser instance;

    // Store the instance at game start
    void Awake() {
        // The last Purchaser to wake becomes the instance; earlier ones are not destroyed.
        instance = this; 
    }

    void Start() {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }

    // Initialize the Unity purchasing system
    public void InitializePurchasing() {
        // Repeated calls do nothing once both store references are set, so BuyTurnOffAds can call
        // this every time.
        if (IsInitialized())
            return;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // NonConsumable, so the store keeps the purchase and it can be restored rather than bought
        // twice.
        builder.AddProduct(removeAds, ProductType.NonConsumable, new IDs() { { removeAdsApple, AppleAppStore.Name }, { removeAdsAndroid, GooglePlay.Name } });
        UnityPurchasing.Initialize(this, builder);
    }

    // Is purchasing is already initialized
    private bool IsInitialized() {
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }
    
    // Used to make in-app purchases
    public void BuyTurnOffAds() {
        // Initialization completes asynchronously, so a purchase attempted on the very first call
        // still fails in BuyProductID as not initialized.
        InitializePurchasing();
        BuyProductID(removeAds);
        // Logged as soon as the request is made, whether or not the purchase goes through; the
        // actual unlock happens in ProcessPurchase.
        Debug.Log("Purchased NoAds"); 
    }

    // Buy a specific product
    void BuyProductID(string productId) {
        // Any exception is logged and swallowed so a store error cannot break the caller's button
        // handler.
        try {
            if (!IsInitialized()) {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                return;
            }
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase) {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        }
        catch (Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    // Restore prior purchases
    public void RestorePurchases() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Explicit restore runs only on Apple platforms; elsewhere the call just logs and returns.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // The callback reports only whether the restore ran; restored items arrive through
            // ProcessPurchase.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // Unity system function which is called when Unity has completed initializing
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller; 
        m_StoreExtensionProvider = extensions; 
    }
    
    // Unity system function which is called if Unity fails to initialize
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    
    // Unity system function which is called when a product has been purchased
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        // Ordinal comparison with the internal product id; any other product is logged and still
        // completed.
        if (String.Equals(args.purchasedProduct.definition.id, removeAds, StringComparison.Ordinal)) {
            ChartboostManager.TurnOffInterstitials();
        }
        else {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Returning Complete tells the store the purchase is consumed, so it will not be
        // redelivered even when the product went unrecognized.
        return PurchaseProcessingResult.Complete;
    }
    
    // Unity system function which is called when a product has failed to be purchased
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
