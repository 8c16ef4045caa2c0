/*
 * Builds the file paths and URLs for image packs and the version file. It also reports whether a
 * pack ships in streaming assets or sits in the download folder. Downloaded packs and the version
 * file live under the persistent data path, while the shipped pack is read from inside the app
 * archive.
 */
using UnityEngine;

public class AssetConfig : MonoBehaviour
{
    /// <summary>
    /// Every pack name is the TID plus this suffix, so the save path, both load URLs and both
    /// existence checks agree.
    /// </summary>
    public const string AB_SUFFIX = ".lpab";

    private static AssetConfig _instance;

    // Assets/Image/Android/Test.lpab

    public string GetDownLoadDataConfigPath()
    {
        return Application.persistentDataPath + "/DataConfig";
    }

    public string GetVersionFileName()
    {
        return "DataConfig/" + LowPolySDKConstant.Instance.RANK_FILE_NAME;
    }

    public string UpgradeVersionName()
    {
        return Application.persistentDataPath + "/DataConfig/" + LowPolySDKConstant.Instance.RANK_FILE_NAME;
    }

    public string GetDownLoadImageDirPath()
    {
        return Application.persistentDataPath + "/Image/Android";
    }

    public bool IsStreamingFileExist(string TID)
    {
        string path = Application.streamingAssetsPath + "/Image/Android/" + TID + AB_SUFFIX;

        return DynamicFileControl.IsFileExist(path);
    }

    public bool IsDownLoadFileExist(string TID)
    {
        string path = GetSaveDownLoadFileName(TID);

        return DynamicFileControl.IsFileExist(path);
    }

    public string GetSaveDownLoadFileName(string TID)
    {
        return Application.persistentDataPath + "/Image/Android/" + TID + AB_SUFFIX;
    }

    public string GetAssetDownLoadFileName(string TID)
    {
        return "file://" + Application.persistentDataPath + "/Image/Android/" + TID + AB_SUFFIX;
    }

    public string GetAssetStreamingFileName(string TID)
    {
        return "jar:file://" + Application.dataPath + "!/assets/Image/Android/" + TID + AB_SUFFIX;
    }

    public static AssetConfig Instance
    {
        get
        {
            // Created on first access on its own GameObject, which is kept across scene loads.
            if (_instance == null)
            {
                GameObject go = new GameObject("AssetConfig");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AssetConfig>();
            }

            return _instance;
        }
    }
}
