/*
 * Reads flags from the GameDebug component on the scene object named "GameDebug", logs which mode
 * is active, and can erase all player prefs. Init must run before IsDebug or IsTestServerData,
 * because both read the stored component. The instance is created lazily the same way as
 * DailyManager's.
 */
using UnityEngine;

public class DebugManager:MonoBehaviour
{
    private GameDebug _gameDebug;

    public void Init()
    {
        // The scene must contain an object with exactly this name.
        _gameDebug = GameObject.Find("GameDebug").GetComponent<GameDebug>();
        if (_gameDebug.DEBUG)
        {
            Trace.trace("Debug Mode",Trace.CHANNEL.NORMAL);
        }
        else
        {
            Trace.trace("Release Mode", Trace.CHANNEL.NORMAL);
        }
        //如果有删除数据请注意日志及需要删除的本地数据
        if (_gameDebug.DELETELOCALDATA)
        {
            LowPolyPlayer.Instance.DeleteAllPlayerPrefs();
            Trace.trace("Delete All LocalData", Trace.CHANNEL.NORMAL);
            // In release mode, a wipe also triggers a failed assertion after the data has already
            // been deleted.
            if (!_gameDebug.DEBUG)
            {
                Assert.assert(false, "Delete All LocalData !!!");
            }
        }
    }

    public bool IsDebug()
    {
        return _gameDebug.DEBUG;
    }
    public bool IsTestServerData()
    {
        return _gameDebug.TEST_SERVER_DATA;
    }
    #region 单例
    private static DebugManager _instance;

    /// <summary>
    /// On first access it creates a GameObject that stays across scene loads and adds this
    /// component to it.
    /// </summary>
    public static DebugManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObj = new GameObject("DebugManager");     
                DontDestroyOnLoad(gameObj);
                _instance = gameObj.AddComponent<DebugManager>();
            }
            return _instance;   
        }
    }
    #endregion
}
