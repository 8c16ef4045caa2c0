/*
 * Tracks whether the game is in the menu or on a picture and performs the switch between them.
 * Entering GAME records CurrentTID in the history and builds its texture and level. For non-VIP
 * players it then queues an interstitial ad whose callback leads to the first-time tutorial panel
 * and a delayed banner. Entering MENU cancels any such pending coroutines and hides the banner.
 * CurrentTID must be set before switching to GAME, because that branch reads it throughout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LowPolyStageManager : MonoBehaviour
{
    #region 引用变量
    #endregion

    #region 普通变量

    public string CurrentTID = string.Empty;
    public enum STAGE
    {
        MENU = 0,
        GAME = 1,
    }
    private STAGE _stage;
    #endregion

    #region 单例

    public STAGE stage
    {
        get
        {
            return _stage;
        }
    }

    /// <summary>
    /// Lazily creates a persistent GameObject on first access, in the same way as LowPolyPlayer.
    /// </summary>
    public static LowPolyStageManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obInstance = new GameObject("LowPloyStageManager");
                DontDestroyOnLoad(obInstance);
                _instance = obInstance.AddComponent<LowPolyStageManager>();

            }
            return _instance;
        }
    }

    private static LowPolyStageManager _instance;
    #endregion

    #region 公开方法

    /// <summary>
    /// _stage is set before the UI calls, so anything they trigger already sees the new stage.
    /// StopAllCoroutines in both branches cancels any ShowInterstitial, banner-delay or
    /// novice-panel coroutine still pending from an earlier switch.
    /// </summary>
    public void SwitchStage(STAGE stage)
    {
        _stage = stage;
        switch (stage)
        {
            case STAGE.MENU:
                StopAllCoroutines();
                LowPolyUIManager.Instance.UISettingPlayOut();
                LowPolyUIManager.Instance.SetMenuPanelVisible(true);
                SDKAppodeal.Instance.hideBannerView();
                break;
            case STAGE.GAME:
                StopAllCoroutines();
                LowPolyManager.Instance.lowPolyCanvas.SetUITopPanelVisible(true);
                LowPolyUIManager.Instance.UISettingPlayOut();
                LowPolyPlayer.Instance.AddMyPictureList(CurrentTID);
                LowPolyUIManager.Instance.SetMenuPanelVisible(false);
                AssetsLoader.Instance.GenGameTexture(CurrentTID); 
                LowPolyManager.Instance.Create(CurrentTID);
                LowPolyManager.Instance.lowPolyCanvas.UpdateTopPanel();
                
                // In debug mode the method returns here, skipping both the ads and the novice
                // panel.
                if (DebugManager.Instance.IsDebug())
                    return;

                bool isVip = LowPolyPlayer.Instance.GetVip();
                if (!isVip)
                {
                    StartCoroutine(ShowInterstitial());
                }
                else {
                    // VIP players get no interstitial. Instead the novice panel is shown directly
                    // the first time, and the flag is saved so it is not shown again.
                    bool isShowNovice = LowPolyPlayer.Instance.GetShowNovice();
                    if (!isShowNovice)
                    {
                        LowPolyPlayer.Instance.SetShowNovice(true);
                        LowPolyUIManager.Instance.ShowUINovicePanel();
                    }
                }                
                break;
        }
    }

    #endregion

    #region 私有方法

    private void ShowBannerView()
    {
        StartCoroutine(ShowBannerViewCoroutine(1.0f));
    }

    /// <summary>
    /// VIP status is checked again after the wait, so becoming VIP during the delay prevents the
    /// banner.
    /// </summary>
    private IEnumerator ShowBannerViewCoroutine(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        bool isPlayerVip = LowPolyPlayer.Instance.GetVip();
        if (!isPlayerVip)
        {
            bool isShowBanner = LowPolyPlayer.Instance.IsShowBannber();
            if (isShowBanner)
            {
                Debug.Log("关闭Interstitial 显示Banner广告");
                SDKAppodeal.Instance.showBannerView();
            }
        }
    }

    /// <summary>
    /// Waits until the end of the frame, then passes the SDK a callback that depends on whether the
    /// tutorial was seen: a banner only, or the tutorial panel followed by a banner.
    /// </summary>
    private IEnumerator ShowInterstitial()
    {
        yield return new WaitForEndOfFrame();
        bool isShowNovice = LowPolyPlayer.Instance.GetShowNovice();
        if (isShowNovice)
        {
            SDKAppodeal.Instance.showInterstitial(ShowBannerView);
        }
        else
        {
            SDKAppodeal.Instance.showInterstitial(ShowUINovicePanelCoroutine);
        }
    }

    private void ShowUINovicePanelCoroutine()
    {
        StartCoroutine(DelayShowUINovicePanel());
    }

    /// <summary>
    /// The flag is saved before the panel is shown, so the tutorial is not offered again on later
    /// pictures.
    /// </summary>
    private IEnumerator DelayShowUINovicePanel()
    {
        yield return new WaitForEndOfFrame();
        LowPolyPlayer.Instance.SetShowNovice(true);
        LowPolyUIManager.Instance.ShowUINovicePanel();

        ShowBannerView();
    }

    #endregion

    #region 协程
    #endregion
}
