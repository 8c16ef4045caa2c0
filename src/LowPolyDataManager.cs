/*
 * Keeps one lazily created shared instance that owns the low-poly, picture and localization data
 * groups and exposes each through a read-only property. LoadData initializes the picture and
 * localization groups once. Server version bytes are handed straight to the picture group.
 */
using UnityEngine;

/// <summary>
/// 全局的数据管理器（持有点集、图片、本地化数据）
/// </summary>
public class LowPolyDataManager
{
    private static LowPolyDataManager _instance = null;

    private bool _isLoaded = false;
    private DataLowPolyGroup _dataLowPolyGroup = new DataLowPolyGroup();
    private DataPictureGroup _dataPictureGroup = new DataPictureGroup();
    private DataLocalizationGroup _dataLocalizationGroup = new DataLocalizationGroup();   

    public LowPolyDataManager()
    {
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    public void LoadData()
    {
        if (!_isLoaded)
        {
            // The flag is set before the Init calls, so if one of them throws, later calls still
            // skip loading. The low-poly group is not initialized here.
            _isLoaded = true;
            _dataPictureGroup.Init();
            _dataLocalizationGroup.Init();
        }
    }
    
    /// <summary>
    /// 根据服务器的数据更新图片数据的版本号
    /// </summary>
    public void UpdateVersionByServer(byte[] bin)
    {
        _dataPictureGroup.UpdateVersionByServer(bin);
    }
    
    public DataLowPolyGroup dataLowPolyGroup
    {
        get
        {
            return _dataLowPolyGroup;
        }
    }
    public DataPictureGroup dataPictureGroup
    {
        get
        {
            return _dataPictureGroup;
        }
    }
    public DataLocalizationGroup dataLocalizationGroup
    {
        get
        {
            return _dataLocalizationGroup;
        }
    }

    public static LowPolyDataManager Instance
    {
        get
        {
            // Created on first access; every later read returns the same object.
            if(_instance == null)
            {
                _instance = new LowPolyDataManager();
            }
            return _instance;
        }
    }
}
