/*
 * Prepares the download folders and the signed-URL helper, then fetches the version file and hands
 * it to LowPolyDataManager. Init must run before CheckVersion, since the version URL comes from
 * AwsManager, which Init sets up.
 */
using System;
using UnityEngine;

public class AssetManager : MonoBehaviour
{
    private Action _versionUpgrade;

    private static AssetManager _instance;

    public void Init()
    {
        DynamicFileControl.CreateDir(AssetConfig.Instance.GetDownLoadImageDirPath());
        DynamicFileControl.CreateDir(AssetConfig.Instance.GetDownLoadDataConfigPath());

        AwsManager.Instance.Init();
    }

    public void CheckVersion(Action callback)
    {
        // When offline, the caller's callback still runs at once, so startup goes on with the
        // version data already present.
        if (!HttpClientManager.isAvailable)
        {
            Debug.Log("网络链接失败 不更新版本");

            if (callback != null)
            {
                callback();
            }

            return;
        }

        string path = AwsManager.Instance.GetVersionUrl();

        HttpClientManager.Instance.Send(path, string.Empty, 8, CheckVersionCallback);

        _versionUpgrade = callback;
    }

    private void CheckVersionCallback(bool success, byte[] data, string TID)
    {
        if (success)
        {
            LowPolyDataManager.Instance.UpdateVersionByServer(data);
        }
        else
        {
            Debug.Log("版本文件更新失败!!!");
        }

        // Runs on failure as well as success, so the caller is not left waiting.
        if (_versionUpgrade != null) { _versionUpgrade(); }
    }

    public static AssetManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AssetManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AssetManager>();
            }

            return _instance;
        }
    }
}
