using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds a picture TID list into a recycling scroll list and keeps one extra slot at the end for an
/// ad item. The first Refersh builds the list, and later calls resize it. The wrapper calls
/// OnItemRefresh for each visible slot with its index, so _amount must stay in step with
/// _listItems.
/// </summary>
public class UIListLoopGallery : MonoBehaviour
{
    SuperScrollListWrapper _listwrapper;
    GameObject _elementPrefab;
    List<string> _listItems;
    bool _isLoad;

    /// <summary>
    /// Stays 0 unless the ad is enabled in Init; it is added to every list size.
    /// </summary>
    int _adCount;
    int _amount;

    bool _isHadAd;// 这里是画廊栏最后一个位置是没有画的

    public void Init(SuperScrollListWrapper listwrapper, 
        GameObject elementPrefab)
    {
        // AD
        _isHadAd = true;
        if (_isHadAd)
        {
            _adCount = 1;
        }

        _listwrapper = listwrapper;
        _elementPrefab = elementPrefab;
        _isLoad = false;
        _listwrapper.SetRefreshCallback(OnItemRefresh);
    }

    public void Refersh(List<string> listItems)
    {
        if (!_isLoad)
        {
            // The first call spawns the list items; later calls only resize the existing list, and
            // both paths then scroll back to the start.
            Create(listItems);
            _isLoad = true;
        }
        else
        {
            Change(listItems);
        }
        _listwrapper.ScrollView.ResetPosition();
    }

    public void RefreshAllItems()
    {
        _listwrapper.RefreshAllItems();
    }

    void Create(List<string> listItems)
    {
        _listItems = listItems;
        // Example: 4 TIDs plus the ad slot give _amount 5, so indices 0 to 3 are pictures and
        // index 4 is the ad.
        _amount = _listItems.Count + _adCount;
        _listwrapper.SpawnNewList(_elementPrefab, _amount, 0);
    }

    void Change(List<string> listItems)
    {
        _listItems = listItems;
        _amount = _listItems.Count + _adCount;
        _listwrapper.Resize(_amount);
    }

    void OnItemRefresh(GameObject go, int index)
    {
        // 设置广告位
        if (_isHadAd && index == (_amount - 1))
        {
            bool isLeft = index % 2 == 1;
            UIMenuItem item = go.GetComponent<UIMenuItem>();
            item.Init(isLeft);
            item.UpdateAdItem(isLeft);
            return;
        }

        // 正常显示
        // 1 左 0 右
        bool isLeft2 = index % 2 == 1;
        UIMenuItem item2 = go.GetComponent<UIMenuItem>();
        item2.Init(isLeft2);

        // 换background格式
        string TID = _listItems[index];

        item2.UpdateItem(TID, isLeft2);
    }
}
