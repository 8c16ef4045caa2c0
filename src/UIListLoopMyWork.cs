using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds a TID list into a recycling scroll list with one item per TID. The first Refersh spawns
/// the items, and later calls resize them. The wrapper then calls OnItemRefresh for each slot
/// index.
/// </summary>
public class UIListLoopMyWork : MonoBehaviour
{
    SuperScrollListWrapper _listwrapper;
    GameObject _elementPrefab;
    List<string> _listItems;
    /// <summary>
    /// Records whether SpawnNewList has already run, so later refreshes only resize.
    /// </summary>
    bool _isLoad;
    
    
    public void Init(SuperScrollListWrapper listwrapper, 
        GameObject elementPrefab)
    {
        _listwrapper = listwrapper;
        _elementPrefab = elementPrefab;
        _isLoad = false;
        _listwrapper.SetRefreshCallback(OnItemRefresh);
    }

    public void Refersh(List<string> listItems)
    {
        if (!_isLoad)
        {
            Create(listItems);
            _isLoad = true;
        }
        else
        {
            Change(listItems);
        }
        // Runs after both the spawn and the resize, so each refresh shows the list from its start.
        _listwrapper.ScrollView.ResetPosition();
    }

    public void RefreshAllItems()
    {
        _listwrapper.RefreshAllItems();
    }

    void Create(List<string> listItems)
    {
        _listItems = listItems;
        // The list size equals the TID count, so every index given to OnItemRefresh maps directly
        // into _listItems.
        _listwrapper.SpawnNewList(_elementPrefab, _listItems.Count, 0);
    }

    void Change(List<string> listItems)
    {
        _listItems = listItems;
        _listwrapper.Resize(_listItems.Count);
    }

    void OnItemRefresh(GameObject go, int index)
    {
        // 1 左 0 右
        bool isLeft = index % 2 == 1;
        UIMenuItem item = go.GetComponent<UIMenuItem>();
        item.Init(isLeft);

        // 换background格式
        string TID = _listItems[index];
        item.UpdateItem(TID, isLeft);
    }
}
