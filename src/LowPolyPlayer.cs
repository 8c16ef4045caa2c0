/*
 * Persists player settings and progress in Unity PlayerPrefs behind a lazily created singleton
 * whose GameObject survives scene loads. Flags are stored as ints through SetBool and GetBool, and
 * only an exact 1 reads as true. Long timestamps are stored as decimal strings, because
 * PlayerPrefs has no long type. Per-picture state (finish flag, progress count, placed pieces,
 * video unlock) uses keys made by appending the picture ID to a fixed prefix. The picture history
 * and the piece lists are each one string joined with ';'. Reading the history also swaps certain
 * listed IDs for replacements and drops one ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 玩家数据(GameObject)
/// </summary>
public class LowPolyPlayer : MonoBehaviour
{
    #region 引用变量
    #endregion

    #region 普通变量

    #endregion

    #region 单例实例

    /// <summary>
    /// First access creates a GameObject named LowPolyPlayer, marks it DontDestroyOnLoad and adds
    /// this component, so later callers in any scene get the same instance.
    /// </summary>
    public static LowPolyPlayer Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obPlayer = new GameObject("LowPolyPlayer");
                DontDestroyOnLoad(obPlayer);
                _instance = obPlayer.AddComponent<LowPolyPlayer>();
            }
            return _instance;
        }
    }
    private static LowPolyPlayer _instance;
    #endregion

    #region 构造函数
    #endregion

    #region 公开方法

    public void SetShowiOSInfo(bool b)
    {
        string key = "IS_SHOW_IOSINFO";
        SetBool(key, b);
    }
    public bool GetShowiOSInfo()
    {
        string key = "IS_SHOW_IOSINFO";
        return GetBool(key);
    }

    public void SetShowNovice(bool b)
    {
        string key = "IS_SHOW_NOVICE";
        SetBool(key, b);
    }

    public bool GetShowNovice()
    {
        string key = "IS_SHOW_NOVICE";
        return GetBool(key);
    }

    public void SetWatchVideoUnlockPicure(string TID)
    {
        string key = "WATCHVIDEO_UNLOCK_" + TID;
        SetBool(key, true);
    }
    public bool GetWatchVideoUnlockPicure(string TID)
    {
        string key = "WATCHVIDEO_UNLOCK_" + TID;
        return GetBool(key);
    }

    public void SetTipsOn(bool b)
    {
        string TIPS_KEY = "IS_TIPS_ON";
        SetBool(TIPS_KEY, b);
    }

    public bool GetTipsOn()
    {
        string TIPS_KEY = "IS_TIPS_ON";
        return GetBool(TIPS_KEY);
    }

    public int GetTipsDate()
    {
        string TIPS_KEY = "TIPS_DATE";
        int date = PlayerPrefs.GetInt(TIPS_KEY, 0);
        return date;
    }
    public void SetTipsDate(int date)
    {
        string TIPS_KEY = "TIPS_DATE";
        PlayerPrefs.SetInt(TIPS_KEY, date);
    }

    /// <summary>
    /// Defaults to -1, a value SetTipsLeftTimes can never store because it clamps to zero. So -1
    /// means the count was never set, while 0 means it is used up.
    /// </summary>
    public int GetTipsLeftTimes()
    {
        string TIPS_KEY = "TIPS_LEFT_TIMES";
        int times = PlayerPrefs.GetInt(TIPS_KEY, -1);
        return times;
    }

    public void SetTipsLeftTimes(int times)
    {
        times = Mathf.Max(0, times);
        string TIPS_KEY = "TIPS_LEFT_TIMES";
        PlayerPrefs.SetInt(TIPS_KEY, times);
    }

    public void SetNumberVisible(bool b)
    {
        string key = "NUMBER_VISIBLE";
        SetBool(key, b);
    }

    public bool GetNumberVisible()
    {
        string key = "NUMBER_VISIBLE";
        // The default of 1 makes numbers visible on a fresh install; the other flags here default
        // to false.
        return GetBool(key, 1);
    }

    public void SetVibrationOn(bool b)
    {
        string key = "IS_VIBRATION_ON";
        SetBool(key, b);
    }
    public bool GetVibrationOn()
    {
        string key = "IS_VIBRATION_ON";
        return GetBool(key);
    }

    public void SetAudioEffectOn(bool b)
    {
        string key = "IS_AUDIOEFFECT_ON";
        SetBool(key, b);
    }
    public bool GetAudioEffectOn()
    {
        string key = "IS_AUDIOEFFECT_ON";
        return GetBool(key);
    }

    public void SetMusicOn(bool b)
    {
        string key = "IS_MUSIC_ON";
        SetBool(key, b);
    }
    public bool GetMusicOn()
    {
        string key = "IS_MUSIC_ON";
        return GetBool(key);
    }

    public void SetVersion(float version)
    {
        string key = "VERSION_CODE";
        PlayerPrefs.SetFloat(key, version);
    }
    /// <summary>
    /// A missing key reads as 0, which is lower than any parsed app version above zero.
    /// </summary>
    public float GetVersion()
    {
        string key = "VERSION_CODE";
        return PlayerPrefs.GetFloat(key, 0);
    }

    public void SetOpenDaily(bool b)
    {
        string key = "IS_OPEN_DAILY";
        if (b)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }
    public bool GetOpenDaily()
    {
        string key = "IS_OPEN_DAILY";
        int isOpen = PlayerPrefs.GetInt(key, 0);
        if (isOpen == 1)
        {
            return true;
        }
        return false;
    }

    public int GetDailyNewOrder()
    {
        string key = "DAILYNEW_ORDER";
        int order = PlayerPrefs.GetInt(key, 0);
        return order;
    }

    public void SetDailyNewOrder(int order)
    {
        string key = "DAILYNEW_ORDER";
        PlayerPrefs.SetInt(key, order);
    }


    public int GetLastLoginDate()
    {
        string key = "LAST_LOGIN_DATE";
        int date = PlayerPrefs.GetInt(key, 0);
        return date;
    }
    public void SetLastLoginDate(int date)
    {
        string key = "LAST_LOGIN_DATE";
        PlayerPrefs.SetInt(key, date);
    }

    /// <summary>
    /// Banners are shown exactly when the player is not VIP. Since GetVip also returns true for
    /// SVIP, SVIP players get no banner either.
    /// </summary>
    public bool IsShowBannber()
    {
        bool vip = GetVip();
        return !vip;
    }

    /// <summary>
    /// True only when the player has not rated and at least TimeConstant.MS_TIMESTAMP_DAY has
    /// passed since the stored time, measured with TimeHelper.GetCurrentRealTimestamp. An unset
    /// time reads as 0, so the gap is then counted from zero.
    /// </summary>
    public bool IsCanShowRate()
    {
        bool isRate = Instance.GetRate();
        if(!isRate)
        {
            long last = Instance.GetLastRateTime();
            long current = TimeHelper.GetCurrentRealTimestamp();
            if((current - last) >= TimeConstant.MS_TIMESTAMP_DAY)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Stored as a string because PlayerPrefs holds only int, float and string values. An absent
    /// key yields 0; otherwise the text written by SetLastRateTime is parsed back into a long.
    /// </summary>
    public long GetLastRateTime()
    {
        string key = "LAST_RATE_TIME";
        string str = PlayerPrefs.GetString(key, string.Empty);
        if (str.CompareTo(string.Empty) == 0)
        {
            return 0;
        }
        return long.Parse(str);
    }
    public void SetLastRateTime(long time)
    {
        string key = "LAST_RATE_TIME";
        PlayerPrefs.SetString(key, time + string.Empty);
    }


    public void SetRate(bool b)
    {
        string key = "IS_RATE";
        if (b)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    public bool GetRate()
    {
        string key = "IS_RATE";
        int isRate = PlayerPrefs.GetInt(key, 0);
        if (isRate == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same string-encoded long scheme as the rate time, under the ORDER_TIME key, with 0
    /// when nothing is stored.
    /// </summary>
    public long GetSubscriptionTime()
    {
        string key = "ORDER_TIME";
        string str = PlayerPrefs.GetString(key, string.Empty);
        if (str.CompareTo(string.Empty) == 0)
        {
            return 0;
        }
        return long.Parse(str);
    }
    public void SetSubscriptionTime(long time)
    {
        string key = "ORDER_TIME";
        PlayerPrefs.SetString(key, time + string.Empty);
    }

    public void SetVip(int nVip)
    {
        string key = "VIP";
        PlayerPrefs.SetInt(key, nVip);
    }
    /// <summary>
    /// SVIP takes precedence: an SVIP value of 1 makes the player VIP whatever the VIP key holds.
    /// SetVip and SetSVip accept any int, but only 1 counts as set, so a stored 2 reads as false.
    /// </summary>
    public bool GetVip()
    {
        bool isSVip = GetSVip();
        if (isSVip)
        {
            return true;
        }
        string key = "VIP";
        int isVip = PlayerPrefs.GetInt(key, 0);
        if (isVip == 1)
        {
            return true;
        }
        return false;
    }
    public void SetSVip(int nVip)
    {
        string key = "SVIP";
        PlayerPrefs.SetInt(key, nVip);
    }
    public bool GetSVip()
    {
        string key = "SVIP";
        int isVip = PlayerPrefs.GetInt(key, 0);
        if (isVip == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears one picture's finish flag, progress count and both piece lists. Each list is saved as
    /// an empty string, which GetPieces reads back as an empty list. The history and the
    /// video-unlock flag are left as they are.
    /// </summary>
    public void ResetPicture(string TID)
    {
        SetPictureFinish(TID, false);
        SetPictureProgress(TID, 0);
        Instance.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, TID, new List<LowPloyLevel.Piece>());
        Instance.SetPieces(UIPieceItem.TYPE.ATTACH_PIECE, TID, new List<LowPloyLevel.Piece>());
    }
    public void SetPictureFinish(string TID, bool b)
    {
        string key = "PICTURE_FINISH_" + TID;
        SetBool(key, b);
    }
    public bool GetPictureFinish(string TID)
    {
        string key = "PICTURE_FINISH_" + TID;
        return GetBool(key);
    }

    public void SetPictureProgress(string TID, int finishCount)
    {
        string key = "PICTURE_PROGRESS_" + TID;
        PlayerPrefs.SetInt(key, finishCount);
    }
    public int GetPictureProgress(string TID)
    {
        string key = "PICTURE_PROGRESS_" + TID;
        return PlayerPrefs.GetInt(key, 0);
    }

    /// <summary>
    /// Moves TID to the front of the history, most recent first, without duplicating it. With
    /// "A;B;C" stored, adding "B" leaves [A,C] after the removal and writes "B;A;C"; with an empty
    /// history it writes just "B". Because the list comes from GetMyPictureList, its ID swaps and
    /// removal are written back here too.
    /// </summary>
    public void AddMyPictureList(string TID)
    {
        string key = "MY_PICTURE_LIST";
        string value = TID;
        List<string> list = GetMyPictureList();
        int myPictureCount = list.Count;
        if (myPictureCount > 0)
        {
            if (list.Contains(TID))
            {
                list.Remove(TID);
            }

            foreach (string temTID in list)
            {
                value += ";" + temTID;
            }
        }
        PlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// An empty or missing key returns an empty list rather than the single empty entry that Split
    /// would produce.
    /// </summary>
    public List<string> GetMyPictureList()
    {
        string key = "MY_PICTURE_LIST";
        List<string> list = new List<string>();
        string str = PlayerPrefs.GetString (key);
        if (str.CompareTo (string.Empty) == 0) 
        {
            return list;
        }

        string[] tids = str.Split (';');
        for (int i = 0, iMax = tids.Length; i < iMax; i++)
        {
            list.Add(tids[i]);
        }

        // Each call swaps a listed old ID for its new ID. The new ID is appended at the end rather
        // than put at the old position, and is skipped if already listed.
        ReplaceWrongMyWorkPic(list, "1163", "9001");
        ReplaceWrongMyWorkPic(list, "1304", "9002");
        ReplaceWrongMyWorkPic(list, "1073", "9003");
        ReplaceWrongMyWorkPic(list, "1301", "9004");
        ReplaceWrongMyWorkPic(list, "1303", "9005");
        ReplaceWrongMyWorkPic(list, "1302", "9006");
        ReplaceWrongMyWorkPic(list, "1514", "9007");
        ReplaceWrongMyWorkPic(list, "2110", "9008");
        ReplaceWrongMyWorkPic(list, "2362", "9009");

        RemoveWrongMyWorkPic(list, "1413");
        return list;
    }

    private void RemoveWrongMyWorkPic(List<string> myWorkList, string TID)
    {
        if (myWorkList.Contains(TID))
        {
            myWorkList.Remove(TID);
        }
    }

    /// <summary>
    /// List.Remove drops only the first occurrence of oldTID. newTID is added only when absent, so
    /// this never creates a second copy of it.
    /// </summary>
    private void ReplaceWrongMyWorkPic(List<string> myWorkList, string oldTID, string newTID)
    {
        if (myWorkList.Contains(oldTID))
        {
            myWorkList.Remove(oldTID);
            if (!myWorkList.Contains(newTID))
            {
                myWorkList.Add(newTID);
            }
        }
    }

    /// <summary>
    /// Joins each piece's str field with ';' and no trailing separator: three pieces give "a;b;c",
    /// and an empty list gives an empty string. GetPieces expects each str to be "int,float,float"
    /// written in invariant format.
    /// </summary>
    public void SetPieces(UIPieceItem.TYPE type, string TID, List<LowPloyLevel.Piece> pieceList)
    {
        string key = string.Empty;
        switch (type)
        {
            case UIPieceItem.TYPE.SINGLE_PIECE:
                key = "SINGLE_" + TID;
                break;
            case UIPieceItem.TYPE.ATTACH_PIECE:
                key = "ATTACH_" + TID;
                break;
        }

        int Count = pieceList.Count;
        int index = 0;
        string value = string.Empty;
        foreach (LowPloyLevel.Piece piece in pieceList)
        {
            index++;
            if (index < Count)
            {
                value += piece.str + ";";
            }
            else
            {
                value += piece.str;
            }
        }
        PlayerPrefs.SetString(key, value);
    }

    public List<LowPloyLevel.Piece> GetPieces(UIPieceItem.TYPE type, string TID)
    {
        string key = string.Empty;
        switch (type)
        {
            case UIPieceItem.TYPE.SINGLE_PIECE:
                key = "SINGLE_" + TID;
                break;
            case UIPieceItem.TYPE.ATTACH_PIECE:
                key = "ATTACH_" + TID;
                break;
        }

        List<LowPloyLevel.Piece> pieceList = new List<LowPloyLevel.Piece>();
        string str = PlayerPrefs.GetString(key);
        if (str.CompareTo(string.Empty) == 0)
        {
            return pieceList;
        }

        // Each entry is split on ',' and parsed as one int and two floats with the invariant
        // culture, so '.' decimals read the same under any device locale. A malformed entry throws
        // instead of being skipped.
        string[] pieces = str.Split(';');
        for (int i = 0, iMax = pieces.Length; i < iMax; i++)
        {
            string[] cell = pieces[i].Split(',');
            LowPloyLevel.Piece piece = LowPloyLevel.Piece.Create(int.Parse(cell[0]), float.Parse(cell[1], CultureInfo.InvariantCulture), float.Parse(cell[2], CultureInfo.InvariantCulture));
            pieceList.Add(piece);
        }
        return pieceList;
    }

    /// <summary>
    /// Wipes every PlayerPrefs key, not just those used here, so settings, VIP state and progress
    /// all return to their defaults.
    /// </summary>
    public void DeleteAllPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
    #endregion

    #region 私有方法

    private void SetBool(string key, bool b)
    {
        if (b)
        {
            PlayerPrefs.SetInt(key, 1);
        }
        else
        {
            PlayerPrefs.SetInt(key, 0);
        }
    }

    /// <summary>
    /// Any stored value other than 1, including 0 and other ints, reads as false. defaultValue
    /// applies only when the key is missing.
    /// </summary>
    private bool GetBool(string key, int defaultValue = 0)
    {
        int value = PlayerPrefs.GetInt(key, defaultValue);
        if (value == 1)
        {
            return true;
        }
        return false;
    }

    #endregion


}
