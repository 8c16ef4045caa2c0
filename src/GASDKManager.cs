/*
 * Sends game events to the GameAnalytics SDK. A design event is built as "e:TID", and painting
 * start and finish become progression events keyed by TID. The single instance is created on first
 * use on its own GameObject, which persists across scene loads.
 */
using UnityEngine;

//GameAnalytics埋点统计
public class GASDKManager : MonoBehaviour
{
    private static GASDKManager _instance;

    public void VIPSuccessEvent(string e, string TID)
    {
        // GameAnalytics treats colons as separators in design event ids, so e and TID become two
        // levels of one event.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(e + ":" + TID);
    }

    public void StartPaintEvent(string TID)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, TID);
    }

    public void FinishPaintEvent(string TID)
    {
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, TID);
    }

    public static GASDKManager Instance
    {
        get
        {
            // Unity's overloaded null check is also true for a destroyed instance, so a new object
            // replaces it.
            if (_instance == null)
            {
                GameObject go = new GameObject("GASDKManager");
                DontDestroyOnLoad(go);

                _instance = go.AddComponent<GASDKManager>();
            }

            return _instance;
        }
    }
}
