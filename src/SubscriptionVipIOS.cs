using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Apple's restore of earlier purchases. Restored products come back through
/// SubscriptionVip.ProcessPurchase, which sets VIP or SVIP as for a new purchase.
/// </summary>
public class SubscriptionVipIOS : MonoBehaviour
{
    public void RestorePurchases()
    {
        SubscriptionVip.Instance.extensions.GetExtension<IAppleExtensions>().RestoreTransactions(OnRestored);
    }

    private void OnRestored(bool result)
    {
        Debug.Log("restore purchases finished: " + result);
    }

    #region 单例
    private static SubscriptionVipIOS _instance;

    public static SubscriptionVipIOS Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SubscriptionVipIOS");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SubscriptionVipIOS>();
            }
            return _instance;
        }
    }
    #endregion
}
