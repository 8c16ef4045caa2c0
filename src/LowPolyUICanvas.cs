/*
 * Builds the game screen's UI under the "GameUIRoot" object from three manager components added to
 * this GameObject, plus a top panel loaded from Resources. It then forwards picture, zoom,
 * position, touch and number-visibility calls to them. Init must run once before any other method,
 * since each one uses the components it creates. Reset clears the image and piece managers, and
 * Create fills them again for a picture.
 */
using UnityEngine;

public class LowPolyUICanvas : MonoBehaviour
{
    /// <summary>
    /// 圖片區塊
    /// </summary>
    private UIImageFullManager _imageFullManager;
    public UIImageFullManager imageFullManager
    {
        get
        {
            return _imageFullManager;
        }
    }

    /// <summary>
    /// 拼圖區塊
    /// </summary>
    private UIPiecesManager _piecesManager;
    public UIPiecesManager piecesManager
    {
        get
        {
            return _piecesManager;
        }
    }

    /// <summary>
    /// 拖拉區塊
    /// </summary>
    private UIDragManager _dragManager;
    public UIDragManager dragManager
    {
        get
        {
            return _dragManager;
        }
    }

    /// <summary>
    /// 上方面板
    /// </summary>
    private UITopPanel _uiTopPanel;


    public void Init()
    {
        Transform rootTransform = GameObject.Find("GameUIRoot").transform;

        _imageFullManager = gameObject.AddComponent<UIImageFullManager>();
        _imageFullManager.Init(rootTransform);

        _piecesManager = gameObject.AddComponent<UIPiecesManager>();
        _piecesManager.Init(rootTransform);

        _dragManager = gameObject.AddComponent<UIDragManager>();
        _dragManager.Init(rootTransform);


        // The prefab is loaded by path from a Resources folder and added as a child of the root.
        // It starts hidden until SetUITopPanelVisible shows it.
        GameObject topPanel = (GameObject)Resources.Load("UI/UITopPanel");
        GameObject obj = NGUITools.AddChild(rootTransform.gameObject, topPanel);
        _uiTopPanel = obj.GetComponent<UITopPanel>();
        _uiTopPanel.Init();
        _uiTopPanel.gameObject.SetActive(false);
    }

    public void SetUITopPanelVisible(bool isVisible)
    {
        _uiTopPanel.gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// The player's saved number-visibility setting is applied after both managers are built, so
    /// the newly created numbers follow it.
    /// </summary>
    public void Create(string TID)
    {
        _imageFullManager.Create(TID);
        _piecesManager.Create(TID);

        bool isVisible = LowPolyPlayer.Instance.GetNumberVisible();
        LowPolyManager.Instance.lowPolyCanvas.SetNumberVisible(isVisible);
    }

    /// <summary>
    /// Unloading unused assets waits two seconds instead of running now. Each Reset call starts its
    /// own coroutine, so several resets in a row unload several times.
    /// </summary>
    public void Reset()
    {
        _imageFullManager.Reset();
        _piecesManager.Reset();

        StartCoroutine(DestroyUnusedRes(2f));
    }

    System.Collections.IEnumerator DestroyUnusedRes(float time)
    {
        yield return new WaitForSeconds(time);
        Resources.UnloadUnusedAssets();
    }

    public void UpdateScale(float zoom)
    {
        _imageFullManager.UpdateScale(zoom);
    }

    public void UpdatePosition(Vector3 pos)
    {
        _imageFullManager.UpdatePosition(pos);
    }

    public void SetUITouchEnabled(bool isEnabled)
    {
        _dragManager.SetEnabled(isEnabled);
        _piecesManager.SetUITouchEnabled(isEnabled);
    }

    public void SetNumberVisible(bool isVisible)
    {
        _imageFullManager.SetAllNumberVisible(isVisible);
        _piecesManager.SetNumberVisible(isVisible);
    }

    public void UpdateTopPanel()
    {
        _uiTopPanel.UpdatePanel();
    }

    public void UpdateSettingPopup()
    {
        _uiTopPanel.UpdateSettingPopup();
    }

    /// <summary>
    /// LowPloyLevel's DelayRefershUI calls this after a picture is finished; it shows the full
    /// image and hides the numbers and the loose pieces.
    /// </summary>
    public void ResetImageNormal()
    {
        _imageFullManager.ResetFullImage();
        _imageFullManager.SetAllNumberVisible(false);
        _piecesManager.HideSinglePiece();
    }

    public void UISettingPlayOut()
    {
        _uiTopPanel.settingAni.PlayOut();
    }
}
