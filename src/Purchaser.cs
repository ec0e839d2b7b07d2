/*
 * Wraps Unity IAP for a single non-consumable unlock. Start begins store initialization once per
 * process, since the controller and extension provider are static, and OnInitialized stores them
 * and caches the localized price. BuyNonConsumable starts a purchase. The store answers through
 * ProcessPurchase, which sets and saves the bought flag and closes the bought-or-ads panel, or
 * through OnPurchaseFailed, which shows the message panel. RestorePurchases asks Apple stores to
 * replay past transactions.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Assets;

public class Purchaser : MonoBehaviour, IStoreListener
{
    public GameObject MessagePanel;
    public GameObject BoughtOrAdsPanel;

    /// <summary>
    /// Static, so a Purchaser in a later scene reuses a store that an earlier one initialized;
    /// IsInitialized needs both set.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// The one product id used for registration, for purchase and for matching in ProcessPurchase.
    /// </summary>
    public static string kProductIDNonConsumable = "com.example.bubblelevel3d.purchasedapp";

    private string priceString = string.Empty;

    private void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized()) { return; }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

        // The result arrives later in OnInitialized or OnInitializeFailed; purchase attempts
        // before then only log.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
    }
        
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }

    public void BuySubscription()
    {
    }

    private void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            
            // If the store has no such product or marks it unavailable, the offer panel closes and
            // the user sees a message instead of a purchase.
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            
                if (BoughtOrAdsPanel != null)
                {
                    BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().Close();
                }

                var message = "Not purchasing product, either is not found or is not available for purchase";
                MessagePanel.GetComponent<MessagePanelScript>().SetMessage(message);
                MessagePanel.SetActive(true);
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            // The callback only logs; restored transactions arrive through ProcessPurchase like
            // new ones.
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
            });            
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // The price is cached only when the product is available; otherwise GetPrice returns an
        // empty string.
        if (m_StoreController.products.WithID(kProductIDNonConsumable).availableToPurchase)
        {
            priceString = m_StoreController.products.WithID(kProductIDNonConsumable).metadata.localizedPriceString;
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Every product id returns Complete, which tells the store the transaction is finished, but
    /// only the known id unlocks the app. The bought flag is saved before Complete is returned.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (String.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            
            BoughtStateManager.BoughtGame.Bought = true;
            BoughtStateManager.SaveBoughtState();

            if (BoughtOrAdsPanel != null)
            {
                BoughtOrAdsPanel.GetComponent<BoughtOrAdsPanelScript>().Close();
            }
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));

        var message = string.Format("Purchase Failed: Product: '{0}', Reason: {1}", product.definition.storeSpecificId, failureReason);
        MessagePanel.GetComponent<MessagePanelScript>().SetMessage(message);
        MessagePanel.SetActive(true);
    }

    public void OnPurchaseFailedTest()
    {
        // Shows the failure panel with fixed literal text in place of real product data.
        var message = string.Format("Purchase Failed: Product: '{0}', Reason: {1}", "product.definition.storeSpecificId", "failureReason");
        MessagePanel.GetComponent<MessagePanelScript>().SetMessage(message);
        MessagePanel.SetActive(true);
    }

    public string GetPrice()
    {
        return priceString;
    }
}
