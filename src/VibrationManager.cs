/*
 * Lazily created singleton that plays a heavy-impact haptic through the vibration library. The
 * first Instance access builds it and initialises iOS haptics.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class VibrationManager : MonoBehaviour
{
    static VibrationManager _instance;

    public void Vibrate()
    {
        MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
    }

    public void Init()
    {
        MMVibrationManager.iOSInitializeHaptics();
    }

    public static VibrationManager Instance
    {
        get
        {
            // The first access creates a GameObject that persists across scene loads and runs Init
            // once, so later calls reuse it.
            if (_instance == null)
            {
                GameObject go = new GameObject("VibrationManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<VibrationManager>();
                _instance.Init();
            }
            return _instance;
        }
    }
}
