using UnityEngine;

/// <summary>
/// Tells which platform build this is: iOS when built for iOS, Android otherwise.
/// </summary>
public class PlatformVersionManager : MonoBehaviour
{
    private PlatformVersion.VERSION _version = PlatformVersion.VERSION.ANDROID_VERSION;

    public void Init()
    {
#if UNITY_IOS
        _version = PlatformVersion.VERSION.IOS_VERSION;
#else
        _version = PlatformVersion.VERSION.ANDROID_VERSION;
#endif
    }

    public PlatformVersion.VERSION GetVersion()
    {
        return _version;
    }

    #region 单例
    private static PlatformVersionManager _instance;

    public static PlatformVersionManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("PlatformVersionManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<PlatformVersionManager>();
            }
            return _instance;
        }
    }
    #endregion
}
