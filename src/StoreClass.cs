/*
 * Sets up Unity IAP with a fixed list of consumable products, each using the same id on the Apple
 * App Store and Google Play, and registers itself as the purchase listener. When OnInitialized
 * supplies the store controller, DoIapPurchase can start purchases. Unity IAP then calls
 * ProcessPurchase, which checks the receipt locally with CrossPlatformValidator. The product id is
 * passed to GetProduct only when the validated receipt lists that id. Initialization errors,
 * purchase errors and progress messages are logged and also shown through MessageWindow, so the
 * player sees each outcome.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Assertions;
using UnityEngine.Purchasing.Security;

public class StoreClass : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Shared handle set in Start, null before then.
    /// </summary>
    public static StoreClass storeClass = null;

    /// <summary>
    /// Last product id passed to DoIapPurchase.
    /// </summary>
    private string pItem = string.Empty;

    public const string removeads = "removeads";
    public const string gift1 = "gift1";
    public const string gift2 = "gift2";
    public const string gift3 = "gift3";

    /// <summary>
    /// Each constant is a store product id registered in Start under the same id for both stores.
    /// </summary>
    public const string nos0 = "30.nos";
    public const string nos1 = "75.nos";
    public const string nos2 = "150.nos";

    public const string diamonds100 = "100.diamonds";
    public const string diamonds210 = "210.diamonds";
    public const string diamonds340 = "340.diamonds";
    public const string diamonds600 = "600.diamonds";
    public const string diamonds950 = "950.diamonds";
    public const string diamonds2000 = "2000.diamonds";
    public const string diamonds3500 = "3500.diamonds";
    public const string diamonds7500 = "7500.diamonds";

    /// <summary>
    /// Receives the purchased product id after the receipt check passes; bound in Start.
    /// </summary>
    public System.Action<string> GetProduct;

    /// <summary>
    /// Built from the store tangle data and the bundle identifier, and used by ProcessPurchase to
    /// check receipts.
    /// </summary>
    private CrossPlatformValidator validator;
    /// <summary>
    /// Null until OnInitialized runs; DoIapPurchase checks for this before buying.
    /// </summary>
    private IStoreController m_Controller;
    void Start()
    {
        storeClass = this;

        // Every product must be added to the builder before it is passed to Initialize; ids not
        // added here cannot be found by WithID later.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        //nos
        builder.AddProduct(nos0, ProductType.Consumable, new IDs { { nos0, AppleAppStore.Name }, { nos0, GooglePlay.Name } });
        builder.AddProduct(nos1, ProductType.Consumable, new IDs { { nos1, AppleAppStore.Name }, { nos1, GooglePlay.Name } });
        builder.AddProduct(nos2, ProductType.Consumable, new IDs { { nos2, AppleAppStore.Name }, { nos2, GooglePlay.Name } });

        builder.AddProduct(removeads, ProductType.Consumable, new IDs { { removeads, AppleAppStore.Name }, { removeads, GooglePlay.Name } });

        //Gift
        builder.AddProduct(gift1, ProductType.Consumable, new IDs { { gift1, AppleAppStore.Name }, { gift1, GooglePlay.Name } });
        builder.AddProduct(gift2, ProductType.Consumable, new IDs { { gift2, AppleAppStore.Name }, { gift2, GooglePlay.Name } });
        builder.AddProduct(gift3, ProductType.Consumable, new IDs { { gift3, AppleAppStore.Name }, { gift3, GooglePlay.Name } });

        //diamonds
        builder.AddProduct(diamonds100, ProductType.Consumable, new IDs { { diamonds100, AppleAppStore.Name }, { diamonds100, GooglePlay.Name } });
        builder.AddProduct(diamonds210, ProductType.Consumable, new IDs { { diamonds210, AppleAppStore.Name }, { diamonds210, GooglePlay.Name } });
        builder.AddProduct(diamonds340, ProductType.Consumable, new IDs { { diamonds340, AppleAppStore.Name }, { diamonds340, GooglePlay.Name } });
        builder.AddProduct(diamonds600, ProductType.Consumable, new IDs { { diamonds600, AppleAppStore.Name }, { diamonds600, GooglePlay.Name } });
        builder.AddProduct(diamonds950, ProductType.Consumable, new IDs { { diamonds950, AppleAppStore.Name }, { diamonds950, GooglePlay.Name } });
        builder.AddProduct(diamonds2000, ProductType.Consumable, new IDs { { diamonds2000, AppleAppStore.Name }, { diamonds2000, GooglePlay.Name } });
        builder.AddProduct(diamonds3500, ProductType.Consumable, new IDs { { diamonds3500, AppleAppStore.Name }, { diamonds3500, GooglePlay.Name } });
        builder.AddProduct(diamonds7500, ProductType.Consumable, new IDs { { diamonds7500, AppleAppStore.Name }, { diamonds7500, GooglePlay.Name } });

        // The validator is created before Initialize, so it exists before any ProcessPurchase
        // callback.
        validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), UnityEngine.Application.bundleIdentifier);
        // Initialization is asynchronous and ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);

        // GameContext.gameContext must already be set when this Start runs.
        GetProduct = GameContext.gameContext.GetDia;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        MessageWindow.Instance.ShowMessage("OnInitialized");
        m_Controller = controller;
        // On Apple platforms we need to handle deferred purchases caused by Apple's Ask to Buy feature.
        var apple = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases are only reported to the player here. They grant nothing until the
        // store later delivers them to ProcessPurchase.
        apple.RegisterPurchaseDeferredListener(item => OnDeferred(item));
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        // Any reason not listed below produces only the log line above.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                MessageWindow.Instance.ShowMessage("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                MessageWindow.Instance.ShowMessage("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                MessageWindow.Instance.ShowMessage("No products available for purchase!");
                break;
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(String.Format("purchase failed of reason : {0}", failureReason));
        MessageWindow.Instance.ShowMessage(String.Format("purchase failed of reason : {0}", failureReason));
    }

    /// <summary>
    /// Every path returns Complete, including invalid receipts. Unity IAP therefore finishes the
    /// transaction whether or not content was granted.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        try
        {
            // Validate checks the receipt signature against the tangle data and throws
            // IAPSecurityException when it fails. It returns the purchases the receipt contains.
            var result = validator.Validate(e.purchasedProduct.receipt);
            string purchasedId = e.purchasedProduct.definition.id;
            bool receiptHasProduct = false;

            Debug.Log("Receipt is valid. Contents:");
            MessageWindow.Instance.ShowMessage("Receipt is valid. Contents:");
            // A receipt can list several purchases, so the purchase counts only if one entry's
            // productID equals the bought product's id.
            foreach (IPurchaseReceipt productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                MessageWindow.Instance.ShowMessage("productReceipt.productID:" + productReceipt.productID);
                if (productReceipt.productID == purchasedId)
                {
                    receiptHasProduct = true;
                }
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
                // The Apple-specific and Google-specific fields below are only logged and do not
                // affect the result.
                AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                if (null != apple)
                {
                    Debug.Log(apple.originalTransactionIdentifier);
                    Debug.Log(apple.subscriptionExpirationDate);
                    Debug.Log(apple.cancellationDate);
                    Debug.Log(apple.quantity);
                }

                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (null != google)
                {
                    Debug.Log(google.purchaseState);
                    Debug.Log(google.purchaseToken);
                }
            }

            if (receiptHasProduct)
            {
                // For example, a valid receipt containing "100.diamonds" calls
                // GetProduct("100.diamonds").
                GetProduct(purchasedId);
            }
            else
            {
                MessageWindow.Instance.ShowMessage("Invalid receipt, not unlocking content");
                Debug.Log("Invalid receipt, not unlocking content");
            }

            return PurchaseProcessingResult.Complete;
        }
        catch (IAPSecurityException)
        {
            // A receipt that fails validation grants nothing, but it is still completed.
            MessageWindow.Instance.ShowMessage("Invalid receipt, not unlocking content");
            Debug.Log("Invalid receipt, not unlocking content");
            return PurchaseProcessingResult.Complete;
        }
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);

        MessageWindow.Instance.ShowMessage("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// Starts a purchase by id; the result arrives later in ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void DoIapPurchase(string pId)
    {
        Debug.Log(pId);

        pItem = pId;

        if (m_Controller != null)
        {
            var product = m_Controller.products.WithID(pId);
            // WithID returns null for an id not registered in Start, and availableToPurchase is
            // false for products the store cannot sell.
            if (product != null && product.availableToPurchase)
            {
                m_Controller.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("no available product");
                MessageWindow.Instance.ShowMessage("no available product");
            }
        }
        else
        {
            Debug.Log("m_Controller is null");

            // This runs before initialization finishes or after it fails, because m_Controller is
            // only set in OnInitialized.
            MessageWindow.Instance.ShowMessage("Sorry, we can't complete your transaction at present.");
        }
    }


}
