/*
 * Caches textures loaded from Resources: background images by int index, pictures by string id,
 * and a single ad image. Load must run once, before any background lookup, to load the ad and
 * backgrounds 0 to 17. GetBgTexture2D loads any index whose cached value is missing or null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 贴图池管理
/// </summary>
public class UITexturePoolManager : MonoBehaviour
{
	private const int BGTEXTURE_COUNT = 17;

	private Dictionary<string, Texture2D> _dicTexture2D = new Dictionary<string, Texture2D>();

	private Dictionary<int, Texture2D> _dicBgTexture2D = new Dictionary<int, Texture2D>();

	/// <summary>
	/// 广告贴图
	/// </summary>
	private Texture2D _adTexture2D;

	//--单例-------------------
	private static UITexturePoolManager _instance;

	public UITexturePoolManager() { }

	public static UITexturePoolManager Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("UITexturePoolManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<UITexturePoolManager>();
			}
			return _instance;
		}
	}

	public void Load()
	{
		LoadAd();
		LoadBg();
	}

	public Texture2D GetBgTexture2D(int i)
	{
		string path = GenBgPath(i);
		Texture2D bgTexture2D;
		_dicBgTexture2D.TryGetValue(i, out bgTexture2D);

		// Resources.Load gives null for a missing asset, and the null is stored, so the next call
		// tries again.
		if (bgTexture2D == null)
		{
			bgTexture2D = (Texture2D)Resources.Load(path);
			_dicBgTexture2D[i] = bgTexture2D;
		}
		return bgTexture2D;
	}

	public Texture2D GetAdTexture2D()
	{
		return _adTexture2D;
	}

	public Texture2D GetTexture2D(string TID)
	{
		Texture2D texture2D;
		_dicTexture2D.TryGetValue(TID, out texture2D);
		return texture2D;
	}

	public void AddTexture2D(string TID, Texture2D textrue2D)
	{
		Texture2D texture2D;
		_dicTexture2D.TryGetValue(TID, out texture2D);
		if (texture2D == null)
		{
			// A non-null cached texture is never replaced; a null entry is overwritten.
			_dicTexture2D[TID] = textrue2D;
		}
	}

	public bool IsLoadTexture2D(string TID)
	{
		// Returns true even when the stored texture is null.
		return _dicTexture2D.ContainsKey(TID);
	}

	private void LoadImage()
	{
		List<string> tidList = DailyManager.Instance.GetPictureList();
		foreach (var TID in tidList)
		{
			string path = GenKeyByTID(TID);
			Texture2D texture2D = (Texture2D)Resources.Load(path);
			_dicTexture2D.Add(path, texture2D);
		}
	}

	private void LoadAd()
	{
		// Truncating the float picks ad 0, 1 or 2, as long as the value stays under 3.
		int index = (int)RandomHelper.Range(0f, 3f);
		string path = "ImageAds/pixel_ad_" + index;
		_adTexture2D = (Texture2D)Resources.Load(path);
	}

	private void LoadBg()
	{
		// The bound is inclusive, giving 18 textures. Dictionary.Add throws on a key already
		// present, so a second Load, or a GetBgTexture2D call first, makes this throw.
		for (int i = 0; i <= BGTEXTURE_COUNT; i++)
		{
			string path = GenBgPath(i);
			Texture2D bgTexture2D = (Texture2D)Resources.Load(path);
			_dicBgTexture2D.Add(i, bgTexture2D);
		}
	}

	private string GenBgPath(int i)
	{
		return LowPolyUIManager.Instance.GetSmallBgImagePath(i);
	}

	private string GenKeyByTID(string TID)
	{
		return LowPolyUIManager.Instance.GetColorImagePath(TID);
	}
}
