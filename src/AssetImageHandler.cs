/*
 * Holds one waiting callback per TID and fires it when that TID's image load ends, passing success
 * and the texture. Callers register with AddHandler before a load, and AssetsLoader calls
 * Dispatch, which runs the entry and then removes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetImageHandler : MonoBehaviour
{
    private static AssetImageHandler _instance;

    private Dictionary<string, Handler> _handlerDic = new Dictionary<string, Handler>();

    public void Init()
    {
    }

    /// <summary>
    /// 添加事件
    /// </summary>
    public void AddHandler(string TID, Handler e)
    {
        // A second handler for a TID that is already waiting is ignored; the first one stays until
        // it is dispatched or removed.
        if (!_handlerDic.ContainsKey(TID))
        {
            _handlerDic.Add(TID, e);
        }
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    public void RemoveHandler(string TID)
    {
        _handlerDic.Remove(TID);
    }

    public void Dispatch(bool isSuccess, string TID, Texture2D texure2D)
    {
        Handler handler;
        _handlerDic.TryGetValue(TID, out handler);

        if (handler != null)
        {
            handler(isSuccess, TID, texure2D);

            // Removed after running, so each registration fires once.
            _handlerDic.Remove(TID);
        }
    }

    public void ClearAllEvent()
    {
        _handlerDic.Clear();
    }

    public static AssetImageHandler Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AssetImageHandler");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AssetImageHandler>();
            }

            return _instance;
        }
    }
    
    public delegate void Handler(bool isSuccess, string TID, Texture2D texure2D);
}
