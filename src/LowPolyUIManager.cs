/*
 * Builds NGUI panels by loading prefabs from Resources, adding them under the "GameUIRoot" object
 * and calling each panel's Init. Init must run first, because it finds the root and creates the
 * menu panel that other methods use. Only the menu, subscription and loading panels are kept for
 * later hiding or closing; the other panels are created and left alone. When a level finishes, VIP
 * players get the finish panel at once, while others see an interstitial ad first and get the
 * panel from the ad's callback. The class also builds Resources paths for pictures and
 * backgrounds.
 */
using UnityEngine;

//新UI
public class LowPolyUIManager : MonoBehaviour
{
    private GameObject _UIRoot;
    private UIMenuPanel _UIMenuPanel;
    private UISubscriptionPanel _UISubscriptionPanel;
    private UILoadingPanel _UILoadingPanel;

    private static LowPolyUIManager _instance;

    public UIMenuPanel UIMenuPanel
    {
        get
        {
            return _UIMenuPanel;
        }
    }

    public void Init()
    {
        // GameObject.Find returns null when no active object has this name; every later panel is
        // parented under this result.
        _UIRoot = GameObject.Find("GameUIRoot");

        GameObject menuPanel = (GameObject)Resources.Load("UI/UIMenuPanel");
        GameObject go = NGUITools.AddChild(_UIRoot, menuPanel);
        _UIMenuPanel = go.GetComponent<UIMenuPanel>();
        _UIMenuPanel.Init();
    }

    public void SetMenuPanelVisible(bool isVisible)
    {
        _UIMenuPanel.gameObject.SetActive(isVisible);
    }

    public void ShowUIFinishPanel()
    {
        GameObject finishPanelPrefab = (GameObject)Resources.Load("UI/UIFinishPanel");
        GameObject go = NGUITools.AddChild(_UIRoot, finishPanelPrefab);
        UIFinishPanel finishPanel = go.GetComponent<UIFinishPanel>();
        finishPanel.Init();
    }

    /// <summary>
    /// Each call creates a new panel and overwrites the stored reference, so
    /// CloseUISubscriptionPanel reaches only the latest one.
    /// </summary>
    public void ShowUISubscriptionPanel()
    {
        GameObject subscriptionPanel = (GameObject)Resources.Load("UI/UISubscriptionPanel");
        GameObject go = NGUITools.AddChild(_UIRoot, subscriptionPanel);
        _UISubscriptionPanel = go.GetComponent<UISubscriptionPanel>();
        _UISubscriptionPanel.Init(_UIRoot);
    }

    public void CloseUISubscriptionPanel()
    {
        // Clearing the reference after closing makes a second close call do nothing.
        if (_UISubscriptionPanel != null)
        {
            _UISubscriptionPanel.Closed();
            _UISubscriptionPanel = null;
        }
    }

    public void ShowTextTips(string text)
    {
        GameObject textTips = (GameObject)Resources.Load("UI/UITextTips");
        GameObject go = NGUITools.AddChild(_UIRoot, textTips);
        UITextTipsLP textTipsPanel = go.GetComponent<UITextTipsLP>();
        textTipsPanel.Init(text);
    }

    public void ShowUIRatePanel(System.Action onPanelClosed)
    {
        GameObject ratePanel = (GameObject)Resources.Load("UI/UIRatePanelLP");
        GameObject go = NGUITools.AddChild(_UIRoot, ratePanel);
        UIRatePanelLP ratePanelLP = go.GetComponent<UIRatePanelLP>();
        ratePanelLP.Init(onPanelClosed);
    }

    public void ShowUIConfirmPanel(System.Action onPanelConfirm, bool isNeedWatchVideo, string title, string content)
    {
        GameObject confirmPanel = (GameObject)Resources.Load("UI/UIConfirmPanel");
        GameObject go = NGUITools.AddChild(_UIRoot, confirmPanel);
        UIConfirmPanel confirmPanelLP = go.GetComponent<UIConfirmPanel>();
        confirmPanelLP.Init(onPanelConfirm, isNeedWatchVideo, title, content);
    }

    public void ShowUIPrivacyPanel()
    {
        GameObject privacyPanel = (GameObject)Resources.Load("UI/UIPrivacyPanel");
        GameObject go = NGUITools.AddChild(_UIRoot, privacyPanel);
        UIPrivacyPanel privacyPanelLP = go.GetComponent<UIPrivacyPanel>();
        privacyPanelLP.Init();
    }

    public void ShowUINovicePanel()
    {
        GameObject novicePanel = (GameObject)Resources.Load("UI/UINovicePanel");
        GameObject go = NGUITools.AddChild(_UIRoot, novicePanel);
        UINovicePanel novicePanelLP = go.GetComponent<UINovicePanel>();
        novicePanelLP.Init();
    }

    /// <summary>
    /// Plays the settings out-animation on both the NGUI menu and the canvas held by
    /// LowPolyManager.
    /// </summary>
    public void UISettingPlayOut()
    {
        _UIMenuPanel.settingAni.PlayOut();
        LowPolyManager.Instance.lowPolyCanvas.UISettingPlayOut();
    }

    public void ShowLoading()
    {
        // The root is looked up again here rather than read from _UIRoot, so this works even
        // before Init.
        GameObject canvasUI = GameObject.Find("GameUIRoot");

        GameObject loadingPanel = (GameObject)Resources.Load("UI/UILoadingPanel");
        GameObject go = NGUITools.AddChild(canvasUI, loadingPanel);
        _UILoadingPanel = go.GetComponent<UILoadingPanel>();
        _UILoadingPanel.Init();
    }

    public void HideLoading()
    {
        if (_UILoadingPanel != null)
        {
            _UILoadingPanel.Closed();
            _UILoadingPanel = null;
        }
    }

    public void ShowLevelFinish()
    {
        // Non-VIP players reach the finish panel only through the ad callback below.
        bool isVip = LowPolyPlayer.Instance.GetVip();
        if (isVip)
        {
            Instance.ShowUIFinishPanel();
        }
        else
        {
            // The coroutine waits for the end of the frame before asking for the ad.
            StartCoroutine(ShowInterstitial());
        }
    }

    private System.Collections.IEnumerator ShowInterstitial()
    {
        yield return new WaitForEndOfFrame();

        // The callback does not show the panel directly; it starts another coroutine on this
        // component, which shows the panel at the end of a frame.
        SDKAppodeal.Instance.showInterstitial(ShowUIFinishPanelCoroutine);
    }

    private void ShowUIFinishPanelCoroutine()
    {
        StartCoroutine(DelayShowUIFinishPanel());
    }

    private System.Collections.IEnumerator DelayShowUIFinishPanel()
    {
        yield return new WaitForEndOfFrame();
        Instance.ShowUIFinishPanel();
    }

    //颜色图片
    public string GetColorImagePath(string TID)
    {
        // For TID "42" this gives "Image/42/42_C"; the grey and shadow paths below differ only in
        // the suffix "_G" or "_S".
        return "Image/" + TID + "/" + TID + "_C";
    }

    //黑白图片
    public string GetGreyImagePath(string TID)
    {
        return "Image/" + TID + "/" + TID + "_G";
    }

    public string GetShadowImagePath(string TID)
    {
        return "Image/" + TID + "/" + TID + "_S";
    }

    //进度
    public string GetProgressImagePath(string TID)
    {
        // The TID is appended directly, with no separator added.
        return LowPolyConfig.GAME_PICTURE_PROGRESS_PATH + TID;
    }

    //大背景
    public string GetLargeBgImagePath(int i)
    {
        // For i = 3 this gives "TextureBG/L_3"; the small version gives "TextureBG/S_3".
        return "TextureBG/L_" + i;
    }

    //小背景
    public string GetSmallBgImagePath(int i)
    {
        return "TextureBG/S_" + i;
    }

    public static LowPolyUIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LowPolyUIManager");
                DontDestroyOnLoad(go);

                _instance = go.AddComponent<LowPolyUIManager>();
            }

            return _instance;
        }
    }
}
