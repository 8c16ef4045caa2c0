/*
 * Keeps a daily allowance of hints and decides whether each hint request may be shown. The
 * remaining count, the date it was granted and an on/off switch live in LowPolyPlayer, and this
 * class only reads and writes them there. Init must run first: it sets the allowance to 30 and
 * grants a fresh allowance on the first run or on a new day. ShowTips then spends one hint per
 * call through UseTips, and WatchVideoSuccess refills the count.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipsManager : MonoBehaviour
{
    // 每日提示次数
    private int _dailyHintsCount;

    //--单例-------------------
    private static TipsManager _instance;

    public TipsManager() { }

    public static TipsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("TipsManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<TipsManager>();
            }
            return _instance;
        }
    }

    public int dailyHintsCount
    {
        get
        {
            return _dailyHintsCount;
        }
    }

    public void Init()
    {
        _dailyHintsCount = 30;
        int tipsLeftTimes = LowPolyPlayer.Instance.GetTipsLeftTimes();
        // A stored -1 is taken as no count yet, so the full allowance is written; any other value,
        // even 0, is kept.
        if (tipsLeftTimes == -1)
        {
            LowPolyPlayer.Instance.SetTipsLeftTimes(_dailyHintsCount);
        }
        DateTime today = TimeHelper.GetTodayZeroLocalTime();
        int todayInt = TimeHelper.DateTimeToInt(today);
        int tipsDate = LowPolyPlayer.Instance.GetTipsDate();
        // A date of zero or less means none was recorded; today is stored and the current count is
        // left as it is.
        if (tipsDate <= 0)
        {
            LowPolyPlayer.Instance.SetTipsDate(todayInt);
        }
        else if (todayInt > tipsDate)
        {
            // Hints that were switched off by running out come back on with the new count.
            if (LowPolyPlayer.Instance.GetTipsLeftTimes() <= 0)
            {
                LowPolyPlayer.Instance.SetTipsOn(true);
            }
            // Larger date ints are taken as later days, so the count resets once per new day and
            // not on later launches that day.
            LowPolyPlayer.Instance.SetTipsDate(todayInt);
            LowPolyPlayer.Instance.SetTipsLeftTimes(_dailyHintsCount);
        }
    }

	#region 提示

	public void ShowTips(UIPieceItem uiPieceItem)
    {
        // Debug mode shows the hint without checking the switch or spending a hint.
        if(DebugManager.Instance.IsDebug())
        {
            LowPolyManager.Instance.lowPolyCanvas.imageFullManager.ShowTips(uiPieceItem);
            return;
        }
        if (LowPolyPlayer.Instance.GetTipsOn())
        {
            bool can = UseTips();
            if (can)
            {
                LowPolyManager.Instance.lowPolyCanvas.imageFullManager.ShowTips(uiPieceItem);
            }
        }
	}

    /// <summary>
    /// VIP players always pass without spending. Otherwise, with 1 hint left, the count drops to 0,
    /// hints switch off and the message shows, yet true is returned so this last hint still shows;
    /// with 0 left it returns false and nothing changes.
    /// </summary>
    private bool UseTips()
    {
        bool canUse = false;
        if(LowPolyPlayer.Instance.GetVip())
        {
            canUse = true;
        }
        else
        {
            int tipsLeftTimes = LowPolyPlayer.Instance.GetTipsLeftTimes();
            if (tipsLeftTimes > 0)
            {
                tipsLeftTimes--;
                LowPolyPlayer.Instance.SetTipsLeftTimes(tipsLeftTimes);
                if (tipsLeftTimes == 0)
                {
                    LowPolyPlayer.Instance.SetTipsOn(false);
                    string text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("no_more_hints");
                    LowPolyUIManager.Instance.ShowTextTips(text);
                }
                canUse = true;
                // The top panel is refreshed only when the count changed, so the VIP path skips
                // it.
                LowPolyManager.Instance.lowPolyCanvas.UpdateTopPanel();
            }
        }

        return canUse;
    }

	#endregion

	/// <summary>
	/// 观看视频成功奖励
	/// </summary>
	public void WatchVideoSuccess()
    {
        LowPolyPlayer.Instance.SetTipsOn(true);
        LowPolyPlayer.Instance.SetTipsLeftTimes(_dailyHintsCount);
    }
}
