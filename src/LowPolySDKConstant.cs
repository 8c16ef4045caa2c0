/*
 * Supplies per-platform configuration strings (store and rating links, in-app product ids and
 * their display labels, download URLs, a prefab path and ad unit ids) through one lazily created
 * component that survives scene loads. Every field except the two test URLs starts empty, and Init
 * fills them according to the version PlatformVersionManager reports, so code that reads them must
 * run after Init. For a version other than the two handled cases, Init assigns nothing and every
 * value stays as it was.
 */
using UnityEngine;

public class LowPolySDKConstant : MonoBehaviour
{
    static private LowPolySDKConstant _instance;

    /// <summary>
    /// The fields are public and writable; Init overwrites whatever they held with the values for
    /// the matched platform.
    /// </summary>
    public string PACKAGE_NAME = string.Empty;
    public string ADJUST_PREFAB_PATH = string.Empty;
    public string APPODEAL_APPKEY = string.Empty;
    public string RATE_URL = string.Empty;
    public string AD_URL = string.Empty;
    public string SUBSCRIPTION_VIP_DISPLAY = string.Empty;
    public string SUBSCRIPTION_VIP = string.Empty;
    public string LIFETIME_VIP_DISPLAY = string.Empty;
    public string LIFETIME_VIP = string.Empty;
    public string AWS_RANK_URL = string.Empty;
    public string AWS_IMAGE_URL = string.Empty;

    /// <summary>
    /// Init never changes the two test URLs, and the image one keeps a {0} slot like AWS_IMAGE_URL.
    /// </summary>
    public string TEST_AWS_RANK_URL = "https://cdn-test.example/test/json/ranking_color.json";
    public string TEST_AWS_IMAGE_URL = "https://cdn-test.example/test/data/{0}.lpab";

    public string RANK_FILE_NAME = string.Empty;
    public string ADMOB_APPID = string.Empty;
    public string ADMOB_BANNNERID = string.Empty;
    public string ADMOB_INTERSTITIALID = string.Empty;
    public string ADMOB_REWARDVIDEOID = string.Empty;

    /// <summary>
    /// Call this once the platform version is known; calling it again only reassigns the same
    /// values.
    /// </summary>
    public void Init()
    {
        switch (PlatformVersionManager.Instance.GetVersion())
        {
            case PlatformVersion.VERSION.ANDROID_VERSION:
                PACKAGE_NAME = "com.color.by.number.lowpoly";
                APPODEAL_APPKEY = "YOUR_APPODEAL_APP_KEY";
                ADJUST_PREFAB_PATH = "SDK/Adjust_Android";
                RATE_URL = "market://details?id=com.color.by.number.lowpoly";
                SUBSCRIPTION_VIP_DISPLAY = "Unlimited Access";
                SUBSCRIPTION_VIP = "com.color.by.number.lowpoly.newvip";
                LIFETIME_VIP_DISPLAY = "Unlock All Images";
                LIFETIME_VIP = "com.color.by.number.lowpoly.unlock_all";
                AWS_RANK_URL = "https://cdn-main.example/android_1024/classic/json/ranking_classic.json";
                // The {0} slot is left for the caller to fill in with string.Format-style
                // substitution.
                AWS_IMAGE_URL = "https://cdn-main.example/android_1024/data/{0}.lpab";
                AD_URL = "https://play.google.com/store/apps/details?id=sandbox.coloring.number.pixel.art";
                RANK_FILE_NAME = "ranking_classic.json";
                ADMOB_APPID = "YOUR_ADMOB_ANDROID_APP_ID";
                ADMOB_BANNNERID = "YOUR_ADMOB_ANDROID_BANNER_ID";
                ADMOB_INTERSTITIALID = "YOUR_ADMOB_ANDROID_INTERSTITIAL_ID";
                ADMOB_REWARDVIDEOID = "YOUR_ADMOB_ANDROID_REWARDED_VIDEO_ID";
                break;
            // The iOS branch does not assign APPODEAL_APPKEY, so on iOS that field keeps its
            // previous value, which is empty unless something else has set it.
            case PlatformVersion.VERSION.IOS_VERSION:
                PACKAGE_NAME = "com.color.by.number.lowpoly.ios";
                ADJUST_PREFAB_PATH = "SDK/Adjust_IOS";
                RATE_URL = "itms-apps://itunes.apple.com/gb/app/id1362398277?action=write-review&mt=8";
                AD_URL = "https://itunes.apple.com/gb/app/pixel-cartoon-number-colouring/id1345267655?mt=8";
                SUBSCRIPTION_VIP_DISPLAY = "Free Trial";
                SUBSCRIPTION_VIP = "com.color.by.number.lowpoly.ios.weekly.subscription";
                LIFETIME_VIP_DISPLAY = "Premium Kit";
                LIFETIME_VIP = "com.color.by.number.lowpoly.ios.premium.kit";
                AWS_RANK_URL = "https://cdn-main.example/ios_1024/json/ranking_ios.json";
                AWS_IMAGE_URL = "https://cdn-main.example/ios_1024/data/{0}.lpab";
                ADMOB_APPID = "YOUR_ADMOB_IOS_APP_ID";
                ADMOB_BANNNERID = "YOUR_ADMOB_IOS_BANNER_ID";
                ADMOB_INTERSTITIALID = "YOUR_ADMOB_IOS_INTERSTITIAL_ID";
                ADMOB_REWARDVIDEOID = "YOUR_ADMOB_IOS_REWARDED_VIDEO_ID";
                RANK_FILE_NAME = "ranking_ios.json";
                break;
        }

    }

    /// <summary>
    /// On first access this creates a GameObject carrying the component and marks it
    /// DontDestroyOnLoad, so the same instance persists across scenes; creating it does not call
    /// Init.
    /// </summary>
    public static LowPolySDKConstant Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject instanceGameObject = new GameObject("LowPolySDKConstant");
                DontDestroyOnLoad(instanceGameObject);
                _instance = instanceGameObject.AddComponent<LowPolySDKConstant>();
            }
            return _instance;
        }
    }
}
