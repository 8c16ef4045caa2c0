/*
 * Builds a pool of 300 number labels, showing "1" through "300", under this persistent singleton
 * and hands them out by number. _isLoad lets Load build the pool only once. Reset puts every label
 * back under this object, moves it far away and activates it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UILabelPoolManager : MonoBehaviour
{
    private const int INIT_LABEL_COUNT = 300;

    private bool _isLoad;
    private List<Transform> _labelList = new List<Transform>();
    private static UILabelPoolManager _instance;

    public void Load()
    {
        if (!_isLoad)
        {
            _isLoad = true;
            for (int i = 0; i < INIT_LABEL_COUNT; i++)
            {
                GameObject go = CreateLabel(i + 1);
                go.transform.SetParent(this.transform);
                _labelList.Add(go.transform);
            }
        }
    }

    private GameObject CreateLabel(int number)
    {
        GameObject go = ResourceHelper.Load("UI/UINumberLabel");
        UILabel label = go.GetComponent<UILabel>();
        label.text = number + string.Empty;
        go.SetActive(true);
        return go;
    }

    public Transform GetNumberLabel(int number)
    {
        // Number 1 maps to index 0. Load must have run, and only 1 through 300 are valid; other
        // values throw ArgumentOutOfRangeException.
        return _labelList[number - 1];
    }

    public void Reset()
    {
        // The loop runs over all 300 slots, so calling Reset before Load throws because the list
        // is still empty.
        for (int i = 0; i < INIT_LABEL_COUNT; i++)
        {
            _labelList[i].SetParent(this.transform);
            // A position of 10000, 10000 parks the label far from the origin, out of the way,
            // until it is handed out again.
            _labelList[i].localPosition = new Vector2(10000, 10000);
            _labelList[i].gameObject.SetActive(true);
        }
    }

    public static UILabelPoolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("UILabelPoolManager");
                DontDestroyOnLoad(go);

                _instance = go.AddComponent<UILabelPoolManager>();
            }

            return _instance;
        }
    }
}
