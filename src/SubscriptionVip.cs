using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The store: the subscription makes the player VIP for SUBSCRIPTION_VALID_MILLISCEOND from its
/// purchase; the lifetime product makes the player SVIP for good. LowPolySDKConstant.Init must run
/// before Init, which reads the product ids.
/// </summary>
public class SubscriptionVip : MonoBehaviour, IStoreListener
{
    private IStoreController _controller;
    private IExtensionProvider _extensions;

    /// <summary>
    /// Set when the store has initialised (Init); SubscriptionVipIOS restores through it.
    /// </summary>
    public IExtensionProvider extensions
    {
        get { return _extensions; }
    }

    public void Init()
    {
        // A subscription bought 14 days ago or more has run out.
        long now = TimeHelper.GetCurrentRealTimestamp();
        if (LowPolyPlayer.Instance.GetVip() && now - LowPolyPlayer.Instance.GetSubscriptionTime() >= LowPolyConfig.SUBSCRIPTION_VALID_MILLISCEOND)
        {
            LowPolyPlayer.Instance.SetVip(0);
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(LowPolySDKConstant.Instance.SUBSCRIPTION_VIP, ProductType.Subscription);
        builder.AddProduct(LowPolySDKConstant.Instance.LIFETIME_VIP, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuySubscription()
    {
        Buy(LowPolySDKConstant.Instance.SUBSCRIPTION_VIP);
    }

    public void BuyLifeTimeVip()
    {
        Buy(LowPolySDKConstant.Instance.LIFETIME_VIP);
    }

    private void Buy(string productId)
    {
        _controller.InitiatePurchase(productId);
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _controller = controller;
        _extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("store init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string TID = LowPolyStageManager.Instance.CurrentTID;
        if (e.purchasedProduct.definition.id == LowPolySDKConstant.Instance.SUBSCRIPTION_VIP)
        {
            LowPolyPlayer.Instance.SetVip(1);
            LowPolyPlayer.Instance.SetSubscriptionTime(TimeHelper.GetCurrentRealTimestamp());
            GASDKManager.Instance.VIPSuccessEvent("vip", TID);
        }
        else
        {
            LowPolyPlayer.Instance.SetSVip(1);
            GASDKManager.Instance.VIPSuccessEvent("svip", TID);
        }
        LowPolyUIManager.Instance.CloseUISubscriptionPanel();
        LowPolyUIManager.Instance.UIMenuPanel.UpdateAllMenuItmes();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Nothing changes: the panel stays open and the player stays as before.
        Debug.Log("purchase failed: " + product.definition.id + " " + reason);
    }
    #endregion

    #region 单例
    private static SubscriptionVip _instance;

    public static SubscriptionVip Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SubscriptionVip");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SubscriptionVip>();
            }
            return _instance;
        }
    }
    #endregion
}
