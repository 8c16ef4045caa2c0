/*
 * Shows a five-star rating dialog. Init wires the close, cancel, submit and "don't" controls and
 * the star buttons, and keeps a callback that runs when the panel closes. Tapping a star fills the
 * stars up to it. Submitting with five stars records the rating and opens the rate link; fewer
 * stars just close the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIRatePanelLP : MonoBehaviour
{
    System.Action _onPanelClosed;
    List<Transform> _starList = new List<Transform>();
    /// <summary>
    /// Defaults to 5, so submitting without touching a star takes the rate-link path.
    /// </summary>
    int _selectedStar = 5;

    public void Init(System.Action onPanelClosed)
    {
        GameObject closeButton = transform.Find("ButtonClose").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseCallBack;

        GameObject submitButton = transform.Find("ButtonSubmit").gameObject;
        UIEventListener.Get(submitButton).onClick = SubmitCallback;

        GameObject cancelButton = transform.Find("ButtonCancel").gameObject;
        UIEventListener.Get(cancelButton).onClick = CloseCallBack;

        GameObject TitleText_2 = transform.Find("TitleText_2").gameObject;
        UIEventListener.Get(TitleText_2).onClick = DontCallBack;

        // Stars are looked up as Star_0 to Star_4, so list index i is the star that shows count i
        // + 1.
        for (int i = 0; i < 5; i++)
        {
            string path = "MiddleImage/Star_" + i;
            Transform starButton = transform.Find(path);
            _starList.Add(starButton);
            UIEventListener.Get(starButton.gameObject).onClick = ButtonClick;
        }

        _onPanelClosed = onPanelClosed;
    }

    /// <summary>
    /// Maps the clicked object's name to a star count from 1 to 5; any other name is ignored.
    /// </summary>
    public void ButtonClick(GameObject go)
    {
        switch(go.name)
        {
            case "Star_0":
                FillStar(1);
                break;
            case "Star_1":
                FillStar(2);
                break;
            case "Star_2":
                FillStar(3);
                break;
            case "Star_3":
                FillStar(4);
                break;
            case "Star_4":
                FillStar(5);
                break;
        }
    }

    /// <summary>
    /// Each star at index below starCount is selected, e.g. FillStar(3) shows indices 0 to 2 and
    /// hides 3 and 4.
    /// </summary>
    void FillStar(int starCount)
    {
        _selectedStar = starCount;
        for(int i = 0; i < 5; i ++)
        {
            
            if(i < starCount)
            {
                _starList[i].Find("Selected").gameObject.SetActive(true);
            }
            else
            {
                _starList[i].Find("Selected").gameObject.SetActive(false);
            }
        }
    }

    public void SubmitCallback(GameObject go)
    {
        // The five-star path neither closes the panel nor runs the close callback.
        if(_selectedStar < 5)
        {
            CloseCallBack(gameObject);
        }
        else
        { 
            LowPolyPlayer.Instance.SetRate(true);
            Application.OpenURL(LowPolySDKConstant.Instance.RATE_URL);
        }
    }

    /// <summary>
    /// Stores the rated flag first so the closing callback sees it already set.
    /// </summary>
    public void DontCallBack(GameObject go)
    {
        LowPolyPlayer.Instance.SetRate(true);
        CloseCallBack(go);
    }

    /// <summary>
    /// Unparents the panel and requests its destruction, then runs the close callback, which may be
    /// null.
    /// </summary>
    public void CloseCallBack(GameObject go)
    {
        transform.SetParent(null);
        Destroy(gameObject);
        if (_onPanelClosed != null)
        {
            _onPanelClosed();
        }
    }
}
