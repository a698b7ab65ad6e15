using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class GooglePlayPay : MonoBehaviour, IStoreListener, IRecieveFromServer
{
    private void Log (string t)
    {
        print(t);
    }

    const string product_1 = "coin_50000";
    const string product_2 = "coin_100000";
    const string product_3 = "coin_275000";
    const string product_4 = "coin_550000";
    const string product_5 = "coin_1250000";
    const string product_6 = "coin_3750000";
    const string product_7 = "coin_8500000";
    const string product_8 = "diamond_5";
    const string product_9 = "diamond_10";
    const string product_10 = "diamond_25";
    const string product_11 = "diamond_60";
    const string product_12 = "diamond_125";
    const string product_13 = "diamond_325";
    const string product_14 = "diamond_750";

    void Start ()
    {
        NetManager.instance.RegisterFromServer(this, "googleplay_rsp");
    }

    void OnEnable ()
    {
        CheckNet();

        if (PurchaseAvailable && m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    void OnDestroy ()
    {
        NetManager.instance.DeleteFromServer(this, "googleplay_rsp");
    }

    GameObject waitGameObject;

    private bool PurchaseAvailable;

    private void CheckNet ()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PurchaseAvailable = false;
        }
        else
        {
            PurchaseAvailable = true;
        }
    }
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(product_1, ProductType.Consumable, new IDs
            {
                { product_1, "GooglePlay" },
            }); builder.AddProduct(product_2, ProductType.Consumable, new IDs
            {
                { product_2, "GooglePlay" },
            }); builder.AddProduct(product_3, ProductType.Consumable, new IDs
            {
                { product_3, "GooglePlay" },
            }); builder.AddProduct(product_4, ProductType.Consumable, new IDs
            {
                { product_4, "GooglePlay" },
            }); builder.AddProduct(product_5, ProductType.Consumable, new IDs
            {
                { product_5, "GooglePlay" },
            }); builder.AddProduct(product_6, ProductType.Consumable, new IDs
            {
                { product_6, "GooglePlay" },
            }); builder.AddProduct(product_7, ProductType.Consumable, new IDs
            {
                { product_7, "GooglePlay" },
            }); builder.AddProduct(product_8, ProductType.Consumable, new IDs
            {
                { product_8, "GooglePlay" },
            });
        builder.AddProduct(product_9, ProductType.Consumable, new IDs
            {
                { product_9, "GooglePlay" },
            });
        builder.AddProduct(product_10, ProductType.Consumable, new IDs
            {
                { product_10, "GooglePlay" },
            });
        builder.AddProduct(product_11, ProductType.Consumable, new IDs
            {
                { product_11, "GooglePlay" },
            });
        builder.AddProduct(product_12, ProductType.Consumable, new IDs
            {
                { product_12, "GooglePlay" },
            });
        builder.AddProduct(product_13, ProductType.Consumable, new IDs
            {
                { product_13, "GooglePlay" },
            });
        builder.AddProduct(product_14, ProductType.Consumable, new IDs
            {
                { product_14, "GooglePlay" },
            });
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    public void BuyProductID(string productId)
    {

        CheckNet();

        // If the network is available and Purchasing has been initialized ...
        if (PurchaseAvailable && IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                SetWaitObjState(true);
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                SetWaitObjState(false);
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initiailization.
            Log("BuyProductID FAIL. Not initialized.");
            SetWaitObjState(false);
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
            Log("RestorePurchases FAIL. Not initialized.");
            SetWaitObjState(false);
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    // --- IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Log("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Log("OnInitializeFailed InitializationFailureReason:" + error);
        SetWaitObjState(false);
    }


    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        Dictionary<string, object> storeSpecificId = MiniJson.JsonDecode(args.purchasedProduct.receipt) as Dictionary<string, object>;
        if (storeSpecificId == null)
        {

            return PurchaseProcessingResult.Complete;
        }

        string store = storeSpecificId["Store"] as string;
        string payload = storeSpecificId["Payload"] as string;
        if (Application.platform == RuntimePlatform.Android)
        {
            Dictionary<string, object> storeSpecificId1 = MiniJson.JsonDecode(payload) as Dictionary<string, object>;
            string json = storeSpecificId1["json"] as string;
            string signature = storeSpecificId1["signature"] as string;
#if UNITY_ANDROID
            Log(args.purchasedProduct.definition.id + "     " + json);
            NetManager.instance.SocketSend("googleplay_pay", json);
#endif
        }

        return PurchaseProcessingResult.Complete;
    }


    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        SetWaitObjState(false);
    }

    public void OnRecieve (string funcbody)
    {
        try
        {
            JsonData json = JsonMapper.ToObject(funcbody);
            if (json["err"].ToString() == "ok")
            {
                string purchasedProductIdString = json["purchasedProductId"].ToString();
                if (string.Equals(purchasedProductIdString, product_1, System.StringComparison.Ordinal))
                {
                    Log("ok");
                }
                else if (string.Equals(purchasedProductIdString, product_2, System.StringComparison.Ordinal))
                {
                }
                else if (string.Equals(purchasedProductIdString, product_3, System.StringComparison.Ordinal))
                {
                }
                else
                {
                    // Or ... a product has been purchased by this user but is not recognized here.
                    Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", purchasedProductIdString));
                }
            }
        }
        catch
        {
            Log("error");
        }
        SetWaitObjState(false);
    }

    void SetWaitObjState (bool ifShow)
    {
        if (waitGameObject != null)
        {
            waitGameObject.SetActive(ifShow);
        }
    }
}
