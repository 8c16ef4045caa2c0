/*
 * Loads the image pack for a TID and turns it into a menu texture and puzzle data. A load tries
 * the pack shipped in streaming assets first, then a saved download, then fetches it over HTTP,
 * saves it and loads it from memory. Each route ends in ParseBundle or in the failure callback.
 * ParseBundle keeps the bundle by TID and deciphers its JSON into LowPolyDataManager. It then
 * pools the _C texture and notifies AssetImageHandler. GenGameTexture later reads the background
 * and piece textures from the kept bundle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

public class AssetsLoader : MonoBehaviour
{
	/// <summary>
	/// A TID sits in the pending list while loading and moves to the finished list on success. A
	/// failure only removes it from pending, so a later request tries again.
	/// </summary>
	private List<string> _menuTexureLoadPendingList = new List<string>();
	private List<string> _menuTexureLoadFinishList = new List<string>();
    /// <summary>
    /// Bundles stay loaded here, keyed by TID, so GenGameTexture can pull game textures after the
    /// menu image is shown.
    /// </summary>
    private Dictionary<string, AssetBundle> _assetBundleDic = new Dictionary<string, AssetBundle>();

    private Texture2D _gameTextureMesh;
    /// <summary>
    /// Piece textures keyed by piece number, starting at 1.
    /// </summary>
    private Dictionary<int, Texture2D> _gameTexturePieces = new Dictionary<int, Texture2D>();

    private static AssetsLoader _instance;

    /// <summary>
    /// 加载在菜单页的贴图
    /// </summary>
    public void LoadMenuItemImage(string TID)
    {
        // Requests for a TID that is loading or already loaded are ignored, so repeated calls
        // start at most one load at a time per TID.
        if (!_menuTexureLoadFinishList.Contains(TID) && !_menuTexureLoadPendingList.Contains(TID))
        {
            _menuTexureLoadPendingList.Add(TID);

            LoadAssetBundle(TID);
        }
    }

    private void LoadAssetBundle(string TID)
    {
        StartCoroutine(LoadAssetBundleCoroutine(TID));
    }

    /// <summary>
    /// 优先streaming文件 再加载下载文件 最次下载
    /// </summary>
    private IEnumerator LoadAssetBundleCoroutine(string TID)
    {
        string streamingAssetPath = AssetConfig.Instance.GetAssetStreamingFileName(TID);

        WWW www = new WWW(streamingAssetPath);

        yield return www;

        // A null error means the pack is inside the app's streaming assets; otherwise the load
        // falls through to the saved or remote copy.
        if (www.error == null)
        {
            AssetBundle ab = www.assetBundle;

            StartCoroutine(ParseBundle(TID, ab));
            www = null;
            yield break;
        }

        {
            bool isExist = AssetConfig.Instance.IsDownLoadFileExist(TID);

            if (isExist)
            {
                string path = AssetConfig.Instance.GetAssetDownLoadFileName(TID);
                StartCoroutine(LoadAssetByFile(TID, path));

                yield break;
            }
        }

        // Reached only when the shipped pack failed to load and no saved copy exists.
        DownloadAsset(TID, DownloadImageCallback);

        yield break;
    }

    private void DownloadAsset(string TID, HttpClient.DelegateRequestCallback cb)
    {
        // When offline, the callback is called with failure at once, which clears the pending
        // entry and dispatches a failed result.
        if (!HttpClientManager.isAvailable)
        {
            Debug.Log("网络链接失败 无法下载图片");

            if (cb != null)
            {
                cb(false, null, TID);
            }

            return;
        }

        string path= AwsManager.Instance.GetImageUrl(TID);

        HttpClientManager.Instance.Send(path, TID, 30, cb);
    }

    /// <summary>
    /// 加载贴图完成 去解析bundle中的贴图
    /// </summary>
    private void LoadMenuItemImageCallback(string TID, Texture2D tex)
    {
        // Marking the TID finished before dispatch means a request made from inside a handler is
        // ignored rather than starting a second load.
        _menuTexureLoadFinishList.Add(TID);
        _menuTexureLoadPendingList.Remove(TID);

        UITexturePoolManager.Instance.AddTexture2D(TID, tex);

        AssetImageHandler.Instance.Dispatch(true, TID, tex);
    }

    /// <summary>
    /// 加载菜单贴图失败
    /// </summary>
    private void LoadFailedMenuItemImageCallback(string TID)
    {
        _menuTexureLoadPendingList.Remove(TID);

        AssetImageHandler.Instance.Dispatch(false, TID, null);
    }

    /// <summary>
    /// 下载贴图完成
    /// </summary>
    private void DownloadImageCallback(bool success, byte[] bytes, string TID)
    {
        if (success)
        {
            string path = AssetConfig.Instance.GetSaveDownLoadFileName(TID);

            // The bytes are saved first, so the next load finds them through IsDownLoadFileExist
            // instead of downloading again.
            DynamicFileControl.SaveFileStream(bytes, path, false);

            StartCoroutine(LoadAssetByBytesCoroutine(TID, bytes));
        }
        else
        {
            Debug.Log("download asset bundle failed " + TID);

            LoadFailedMenuItemImageCallback(TID);
        }
    }

    /// <summary>
    /// 加载下载图片 
    /// </summary>
    private IEnumerator LoadAssetByBytesCoroutine(string TID, byte[] bytes)
    {
        AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(bytes);

        yield return request;

        StartCoroutine(ParseBundle(TID, request.assetBundle));
    }

    /// <summary>
    /// 通过路径加载
    /// </summary>
    private IEnumerator LoadAssetByFile(string TID, string path)
    {
        WWW www = new WWW(path);

        yield return www;

        if (www.error == null)
        {
            AssetBundle ab = www.assetBundle;

            StartCoroutine(ParseBundle(TID, ab));
        }
        else
        {
            Debug.Log("assetBundle Load Failed !!!  " + www.error);

            LoadFailedMenuItemImageCallback(TID);
        }

        www = null;

        yield return null;
    }

    /// <summary>
    /// 进入背景图和道具图
    /// </summary>
    public void GenGameTexture(string TID)
    {
        // Previous game textures are dropped first, so textures from an earlier TID never mix with
        // this one's.
        _gameTextureMesh = null;
        _gameTexturePieces.Clear();

		AssetBundle ab;
        _assetBundleDic.TryGetValue(TID, out ab);

        if (ab != null)
        {
            _gameTextureMesh = ab.LoadAsset(TID + "_M", typeof(Texture2D)) as Texture2D; // 主图背景
        }

        DataLowPoly dataLowPoly = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(TID);

        if (dataLowPoly != null)
        {
            // Pieces are named by number inside the bundle; with amount 3, keys 1, 2 and 3 map to
            // the assets named "1", "2" and "3".
            for (int i = 1; i <= dataLowPoly.amount; i++)
            {
                Texture2D tex = ab.LoadAsset(i + String.Empty, typeof(Texture2D)) as Texture2D;   // 主图小图

                _gameTexturePieces.Add(i, tex);
            }
        }
    }

    public Texture2D GetGameMeshTexture()
    {
        return _gameTextureMesh;
    }

    public Texture2D GetGamePieceTexture(int i)
    {
        Texture2D tex;
        // An unknown piece number gives null rather than throwing.
        _gameTexturePieces.TryGetValue(i, out tex);

        return tex;
    }

    /// <summary>
    /// 解析assetbundle
    /// </summary>
    private IEnumerator ParseBundle(string TID, AssetBundle assetBundle)
    {
        // Bytes that are not a pack (a corrupt or partly written file) fail the load, and the
        // cached copy is dropped so that the next request downloads the pack again.
        if (assetBundle == null)
        {
            if (AssetConfig.Instance.IsDownLoadFileExist(TID))
            {
                File.Delete(AssetConfig.Instance.GetSaveDownLoadFileName(TID));
            }

            LoadFailedMenuItemImageCallback(TID);
            yield break;
        }

        // The first bundle kept for a TID stays; a later one is not stored.
        if (!_assetBundleDic.ContainsKey(TID))
        {
            _assetBundleDic.Add(TID, assetBundle);
        }

        // 读取assetbundle的lowpoly数据
        {
            // The low-poly JSON asset is enciphered; it is deciphered to text and parsed into
            // DataLowPolyGroup under this TID.
            AssetBundleRequest request = assetBundle.LoadAssetAsync(TID + "_J.json", typeof(TextAsset));
            yield return request;
            
            TextAsset ta = request.asset as TextAsset;

            if (ta != null)
            {
                string content = AESEncryptTool.Instance.Decipher(ta.bytes);
                LowPolyDataManager.Instance.dataLowPolyGroup.SetLowPoly(TID, content);
            }
        }
        
        {
            AssetBundleRequest request = assetBundle.LoadAssetAsync(TID + "_C", typeof(Texture2D));
            yield return request;
            
            Texture2D tex_C = request.asset as Texture2D;

            // The _C texture is the menu image. Finding it marks the TID finished, pools the
            // texture and dispatches success.
            if (tex_C != null)
            {
                LoadMenuItemImageCallback(TID, tex_C);
            }
        }
    }

    public static AssetsLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("AssetsLoader");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AssetsLoader>();
            }

            return _instance;
        }
    }
}
