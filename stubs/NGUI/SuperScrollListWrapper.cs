// Stand-in for SuperScrollListWrapper (an NGUI list asset): one item per index under this object, two to a row,
// filled by the refresh callback.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SuperScrollListWrapper : MonoBehaviour
{
    private Action<GameObject, int> _refresh;
    private GameObject _prefab;
    private readonly List<GameObject> _items = new List<GameObject>();

    // The scroll view this list sits in.
    public UIScrollView ScrollView { get { return NGUITools.FindInParents<UIScrollView>(gameObject); } }

    public void SetRefreshCallback(Action<GameObject, int> callback)
    {
        _refresh = callback;
    }

    // Replaces the items with amount new copies of prefab. Every item is spawned (no pooling), so the list always
    // starts at its top and startIndex has nothing to skip.
    public void SpawnNewList(GameObject prefab, int amount, int startIndex)
    {
        _prefab = prefab;
        Resize(0);
        Resize(amount);
    }

    // Adds or removes items at the end, then refreshes them all.
    public void Resize(int amount)
    {
        while (_items.Count > amount)
        {
            GameObject go = _items[_items.Count - 1];
            _items.RemoveAt(_items.Count - 1);
            go.transform.SetParent(null);
            Destroy(go);
        }
        UIWidget cell = _prefab.GetComponent<UIWidget>();
        float w = cell != null ? cell.width : 100f, h = cell != null ? cell.height : 100f;
        while (_items.Count < amount)
        {
            int i = _items.Count;
            GameObject go = NGUITools.AddChild(gameObject, _prefab);
            go.name = _prefab.name + "_" + i; // by index, so that the host part can tap one by path
            go.transform.localPosition = new Vector3((i % 2 - 0.5f) * w, -(i / 2) * h);
            _items.Add(go);
        }
        RefreshAllItems();
    }

    // Calls the refresh callback with every item and its index.
    public void RefreshAllItems()
    {
        for (int i = 0; i < _items.Count && _refresh != null; i++)
        {
            _refresh(_items[i], i);
        }
    }
}
