/*
 * Debug overlay with three buttons: one creates a static piece for the current level's TID, one
 * toggles number display on the canvas, and one cycles through every picture TID. Init must run
 * first, because it binds the buttons and loads the TID list that BackBtn steps through.
 */
using System.Collections.Generic;
using UnityEngine;

public class TestUICanvas : MonoBehaviour
{
    /// <summary>
    /// Starts at -1 so the first BackBtn press moves to index 0.
    /// </summary>
    int _TIDIndex = -1;
    List<string> _TIDList = new List<string>();

    /// <summary>
    /// Mirrors the canvas number visibility; it starts true, so the first press hides numbers.
    /// </summary>
    bool _isNumberVisible = true;

    public void Init()
    {
        GameObject testBtn = transform.Find("UITopPanel/TestButton").gameObject;
        UIEventListener.Get(testBtn).onClick = TestFrameBug;

        GameObject numberBtn = transform.Find("UITopPanel/NumberBtn").gameObject;
        UIEventListener.Get(numberBtn).onClick = NumberBtn;

        GameObject backBtn = transform.Find("UITopPanel/BackBtn").gameObject;
        UIEventListener.Get(backBtn).onClick = BackBtn;

        _TIDList = LowPolyDataManager.Instance.dataPictureGroup.GetAllPictures();
    }

    public void TestFrameBug(GameObject button)
    {
        string TID = LowPloyLevel.Instance.TID;
        LowPolyManager.Instance.lowPolyCanvas.imageFullManager.DebugCreateStaticPiece(TID);
    }

    public void NumberBtn(GameObject button)
    {
        _isNumberVisible = !_isNumberVisible;
        LowPolyManager.Instance.lowPolyCanvas.SetNumberVisible(_isNumberVisible);
    }

    public void BackBtn(GameObject button)
    {
        // Advances and wraps around: with 3 TIDs, presses load indices 0, 1, 2, 0, and so on.
        _TIDIndex++;
        if (_TIDIndex >= _TIDList.Count)
        {
            _TIDIndex = 0;
        }

        string TID = _TIDList[_TIDIndex];
        LowPolyManager.Instance.Create(TID);
    }
}
