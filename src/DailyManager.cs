/*
 * Keeps a daily unlock counter on the player record and builds the list of picture names the
 * gallery shows once daily mode is open. Init, or the first call to FirstOpenDaily, runs InitDaily
 * and then RefershImage. InitDaily advances the stored order by one when the stored login date is
 * earlier than today, and RefershImage filters ranked pictures against that order. Update then
 * checks once per second whether a full day has passed since the cached midnight, advancing the
 * order and rebuilding the list and gallery view. The instance is created lazily and survives
 * scene loads.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class DailyManager:MonoBehaviour
{
    /// <summary>
    /// Seconds between the day-change checks in UpdateDailyRefersh.
    /// </summary>
    private const float UPDATE_TIME_INTERVAL = 1f;

    /// <summary>
    /// Local midnight used by IsNeedRefersh to measure how long the current day has lasted.
    /// </summary>
    private DateTime _todayZeroTime;
    /// <summary>
    /// Unlock position read back from the player record; it is capped at _maxOrder + 1.
    /// </summary>
    private int _currentOrder;
    private int _maxOrder;

    /// <summary>
    /// GetPictureList returns this same list object, and RefershImage clears and refills it in
    /// place.
    /// </summary>
    private List<string> _picList = new List<string>(); 

    /// <summary>
    /// Time gathered from Time.deltaTime since the last day-change check.
    /// </summary>
    private float _updateCounter;

    private bool _isOpenDaily;
    
   
   public void Init()
    {
		// If daily mode is not yet open, nothing is built here; FirstOpenDaily does that later.
		_isOpenDaily =LowPolyPlayer.Instance.GetOpenDaily();
        if (_isOpenDaily)
        {
            InitDaily ();
            RefershImage ();
        }
    }

    public void FirstOpenDaily()
    {
        // Only the first call has any effect, so repeat calls neither advance the order nor
        // rebuild the list.
        bool isOpend = LowPolyPlayer.Instance.GetOpenDaily();
        if (!isOpend)
        {
            LowPolyPlayer.Instance.SetOpenDaily(true);
            _isOpenDaily = true;
            InitDaily();
            RefershImage();
            LowPolyUIManager.Instance.UIMenuPanel.RefershGalleryScView();
        }
    }
    public List<string> GetPictureList()
    {
        // Debug mode overrides both the daily list and the default list.
        if (DebugManager.Instance.IsDebug())
        {
            return LowPolyDataManager.Instance.dataPictureGroup.GetRankPictureList();
        }
        if (_isOpenDaily)
        {
            return _picList;
        }
        else
        {
            return LowPolyDataManager.Instance.dataPictureGroup.GetDefaultPictureList();
        }
    }
   
    private void InitDaily()
    {
		_maxOrder = DataPicture.maxOrder;
        _todayZeroTime = TimeHelper.GetTodayZeroLocalTime();
        int todayDate = TimeHelper.DateTimeToInt(_todayZeroTime);
        int lastDate =LowPolyPlayer.Instance.GetLastLoginDate();
        // A stored date of zero or less means no date was ever saved, so the counter starts at
        // order 1.
        if (lastDate <= 0)
        {
            LowPolyPlayer.Instance.SetLastLoginDate(todayDate);
            LowPolyPlayer.Instance.SetDailyNewOrder(1);
        }
        else 
        {
            // Each launch on a later date moves the order up one step, however many days have
            // passed. For example, with _maxOrder 5, stored 3 becomes 4, and stored 5 becomes 6,
            // where it then stays.
            if (todayDate > lastDate)
            {
                LowPolyPlayer.Instance.SetLastLoginDate(todayDate);
                int orderIndex = LowPolyPlayer.Instance.GetDailyNewOrder();
                orderIndex++;
                if (orderIndex > _maxOrder)
                {
                    orderIndex = _maxOrder + 1;
                }
                LowPolyPlayer.Instance.SetDailyNewOrder(orderIndex);
            }
        }
        _currentOrder = LowPolyPlayer.Instance.GetDailyNewOrder();
    }
    private void RefershImage()
    {
        _picList.Clear();
		List<string> pictureList =LowPolyDataManager.Instance.dataPictureGroup.GetRankPictureList();
		foreach (string name in pictureList)
		{
            DataPicture picture= LowPolyDataManager.Instance.dataPictureGroup.GetImage(name);
            // With _currentOrder 4, orders 1 to 4 are kept and higher ones are skipped. At
            // _maxOrder + 1 the first test never matches, and every picture whose order is below
            // it is kept.
            if(_currentOrder <= _maxOrder && _currentOrder == picture.order)
            {
                _picList.Add(name);
                continue;
            }
            else if (_currentOrder > picture.order)
            {
                _picList.Add(name);
                continue;
            }
		}
    }

    /// <summary>
    /// Both checks return false while daily mode is closed. IsNextDaily matches the order one above
    /// the current one.
    /// </summary>
    public bool IsNewDaily(int order)
    {
        if (_isOpenDaily)
        {
            return _currentOrder == order;
        }
        return false;
    }
    public bool IsNextDaily(int order)
    {
        if (_isOpenDaily)
        {
            return _currentOrder + 1 == order;
        }
        return false;
    }
    
    private bool IsNeedRefersh()
    {
        DateTime nowDateTime = TimeHelper.GetNowLocalTime();
        long timestampDiffer = TimeHelper.GetTimestampDiffer(nowDateTime,_todayZeroTime);
        // Once the time since the cached midnight reaches one day, it resets midnight and advances
        // the order with the same cap as InitDaily.
        if (timestampDiffer >= LowPolyConfig.DAY_MILLSECOND)
        {
            _todayZeroTime = TimeHelper.GetTodayZeroLocalTime();
            int todayDate = TimeHelper.DateTimeToInt(_todayZeroTime);
            LowPolyPlayer.Instance.SetLastLoginDate(todayDate);
			int orderIndex = LowPolyPlayer.Instance.GetDailyNewOrder();
			orderIndex++;
            if (orderIndex > _maxOrder)
            {
                orderIndex = _maxOrder + 1;
            }
    		LowPolyPlayer.Instance.SetDailyNewOrder(orderIndex);
            _currentOrder = LowPolyPlayer.Instance.GetDailyNewOrder();
            return true;
        }
        return false;
    }

	void Update()
    {
        if (_isOpenDaily)
        {
            UpdateDailyRefersh();
        }
    }

    #region 定时更新逻辑
    
    void UpdateDailyRefersh()
    {
        _updateCounter += Time.deltaTime;
        if (_updateCounter >= UPDATE_TIME_INTERVAL)
        {
            // The counter is reset to zero, so any time beyond the interval is dropped.
            _updateCounter = 0;
            if (Instance.IsNeedRefersh())
            {
                RefershImage();
                LowPolyUIManager.Instance.UIMenuPanel.RefershGalleryScView();
            }
        }
    }
    #endregion

    #region 单例

    private static DailyManager _instance;

    /// <summary>
    /// On first access it creates a GameObject that stays across scene loads and adds this
    /// component to it.
    /// </summary>
    public static DailyManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObj = new GameObject("DailyManager");     
                DontDestroyOnLoad(gameObj);
                _instance = gameObj.AddComponent<DailyManager>();
            }
            return _instance;   
        }
    }
    #endregion
}
