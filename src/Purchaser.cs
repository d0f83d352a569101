/*
 * Sets up in-app purchasing for two non-consumable products and records each completed purchase in
 * the SaveData on the same GameObject, saving it at once. Start triggers initialization, the store
 * answers through OnInitialized or OnInitializeFailed, and buy requests are refused with a log
 * message until OnInitialized has stored the controller and extensions.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.SceneManagement;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public static Purchaser Instance;

    /// <summary>
    /// Static, so the initialized store outlives this component being recreated, and a later Start
    /// skips initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Product IDs passed to the builder and matched in ProcessPurchase; both places must use the
    /// same string.
    /// </summary>
    public static string Product_NO_ADS = "noads";
    public static string Product_Giant = "giant";

    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // Returns early when already initialized, so repeated calls do not register the products
        // again.
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Product_NO_ADS, ProductType.NonConsumable);
        builder.AddProduct(Product_Giant, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNoAds()
    {
        BuyProductID(Product_NO_ADS);
    }

    public void BuyGiant()
    {
        BuyProductID(Product_Giant);
    }

    /// <summary>
    /// A purchase starts only when the store is initialized and the product exists and is
    /// available; the result arrives later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

    }

    /// <summary>
    /// Matches the product ID exactly with an ordinal comparison, then sets the matching SaveData
    /// flag and saves. Returning Complete tells the store the purchase is finished, including for
    /// an unrecognized ID.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, Product_NO_ADS, StringComparison.Ordinal))
        {
            gameObject.GetComponent<SaveData>().noAds = true;
            gameObject.GetComponent<SaveData>().Save();
            Debug.Log("Buy No Ads");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, Product_Giant, StringComparison.Ordinal))
        {
            Debug.Log("Buy Giant");
            gameObject.GetComponent<SaveData>().eliteGiant = true;
            gameObject.GetComponent<SaveData>().Save();
        }
        else
        {
            Debug.Log("Fail to buy");
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
