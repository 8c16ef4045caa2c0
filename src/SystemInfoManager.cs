/*
 * Reads the device's memory size once in Init. On devices with 1024 MB or less it logs "Ignore
 * Rate" and calls LowPolyPlayer.SetRate(true). The instance is created on first use on its own
 * GameObject, which persists across scene loads.
 */
using UnityEngine;

public class SystemInfoManager : MonoBehaviour
{
    public int runningMemery;
    private static SystemInfoManager _instance;

    public void Init()
    {
        runningMemery = SystemInfo.systemMemorySize;
        // Unity reports systemMemorySize in megabytes, so a 1024 MB device passes this check and a
        // 2048 MB device does not.
        if (runningMemery <= 1024)
        {
            Debug.Log("------------Ignore Rate");

            LowPolyPlayer.Instance.SetRate(true);
        }
        Debug.Log("systemMemorySize " + runningMemery);
    }

    public static SystemInfoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SystemInfoManager");
                DontDestroyOnLoad(go);

                _instance = go.AddComponent<SystemInfoManager>();
            }

            return _instance;
        }
    }
}
