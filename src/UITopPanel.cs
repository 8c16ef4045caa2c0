/*
 * Drives the in-game top bar. Init finds the hint, back, finish, number and setting buttons, binds
 * their clicks and records the starting anchor offsets of the hint and number buttons. UpdatePanel
 * uses the current picture's finished flag to decide which buttons show, and repositions the hint
 * and number buttons from those recorded offsets for iPhone X and banner visibility. The music,
 * vibration, number and hint toggles write to LowPolyPlayer first and then refresh their sprites.
 * Music and vibration also refresh the menu panel's matching popup. The debug buttons appear only
 * when DebugManager reports debug or test-server mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITopPanel : MonoBehaviour {

    private GameObject _HintBtn;
    private GameObject _FinishBtn;
    private GameObject _HintLeftCount;
    /// <summary>
    /// These four fields hold the hint and number buttons' anchor offsets as read during Init.
    /// UpdatePanel always recomputes positions from them, so repeated calls do not stack offsets.
    /// </summary>
    private int _hintButtonPosTopY;
    private int _hintButtonPosBottomY;
    private int _numberButtonPosTopY;
    private int _numberButtonPosBottomY;

    private GameObject _settingBtn;
    private GameObject _NumberBtn;


    /// <summary>
    /// Exposes the popup animator that InitSetting adds; it is null until Init has run.
    /// </summary>
    public UISettingAni settingAni { get { return _settingAni; } }

    /// <summary>
    /// The order matters. The hint sprites must be found before UpdateHintState. The hint offsets
    /// must be read before UpdatePanel shifts them. InitSetting must run before the final
    /// UpdatePanel, which uses the setting and number buttons, their offsets and the popup
    /// animator.
    /// </summary>
    public void Init() {
        // hint
        _HintBtn = transform.Find("HintBtn").gameObject;
        UIEventListener.Get(_HintBtn).onClick = HintClick;

        _HintEnable = _HintBtn.transform.Find("Enable").GetComponent<UISprite>();
        _HintDisable = _HintBtn.transform.Find("Disable").GetComponent<UISprite>();

        _HintLeftCount = _HintBtn.transform.Find("Count").gameObject;

        UpdateHintState();

        // back
        GameObject BackBtn = transform.Find("BackBtn").gameObject;
        UIEventListener.Get(BackBtn).onClick = BackClick;

        // finish
        _FinishBtn  = transform.Find("FinishBtn").gameObject;
        UIEventListener.Get(_FinishBtn).onClick = FinishClick;
        // Hidden by default; UpdatePanel shows it once the current picture is finished.
        _FinishBtn.SetActive(false);

        _hintButtonPosTopY = _HintBtn.GetComponent<UIWidget>().topAnchor.absolute;
        _hintButtonPosBottomY = _HintBtn.GetComponent<UIWidget>().bottomAnchor.absolute;

        GameObject debugShowAllPieces = transform.Find("DebugShowAllPiecesBtn").gameObject;


        debugShowAllPieces.SetActive(false);

        this.InitSetting();

        GameObject debugResetBttn = transform.Find("DebugResetBtn").gameObject;
        debugResetBttn.SetActive(false);
        if (DebugManager.Instance.IsDebug()) {

            debugShowAllPieces.SetActive(true);
            UIEventListener.Get(debugShowAllPieces).onClick = DebugShowALLPieces;

            debugResetBttn.SetActive(true);
            UIEventListener.Get(debugResetBttn).onClick = DebugResetPicture;
        }
        // Test-server mode reuses the debug-pieces button as a visible label. It shows the test
        // tag alone, or the button's old text plus the tag when debug mode is also on.
        if (DebugManager.Instance.IsTestServerData()) {
            debugShowAllPieces.SetActive(true);
            string oldName = debugShowAllPieces.GetComponent<UILabel>().text;
            debugShowAllPieces.GetComponent<UILabel>().text = "AWS TEST";
            if (DebugManager.Instance.IsDebug()) {
                debugShowAllPieces.GetComponent<UILabel>().text = oldName + " AWS TEST";
            }		
		}


        UpdatePanel();
    }

    private void InitSetting() {
        // setting
        _settingBtn = transform.Find("SettingBtn").gameObject;
        UIEventListener.Get(_settingBtn).onClick = SettingBtnClick;

        _musicBtn = transform.Find("SettingPopUp/MusicBtn").gameObject;

        UIEventListener.Get(_musicBtn).onClick = MusicBtnClick;
        _musicEnable = _musicBtn.transform.Find("Enable").GetComponent<UISprite>();
        _musicDisable = _musicBtn.transform.Find("Disable").GetComponent<UISprite>();

        _vibrationBtn = transform.Find("SettingPopUp/VibrationBtn").gameObject;
        UIEventListener.Get(_vibrationBtn).onClick = VibrationBtnClick;

        _vibrationEnable = _vibrationBtn.transform.Find("Enable").GetComponent<UISprite>();
        _vibrationDisable = _vibrationBtn.transform.Find("Disable").GetComponent<UISprite>();

        _NumberBtn = transform.Find("NumberBtn").gameObject;
        UIEventListener.Get(_NumberBtn).onClick = NumberClick;

        _numberEnable = _NumberBtn.transform.Find("Enable").GetComponent<UISprite>();
        _numberDisable = _NumberBtn.transform.Find("Disable").GetComponent<UISprite>();

        _numberButtonPosTopY = _NumberBtn.GetComponent<UIWidget>().topAnchor.absolute;
        _numberButtonPosBottomY = _NumberBtn.GetComponent<UIWidget>().bottomAnchor.absolute;

        // drop pieces
        GameObject dropPiecesBtn = transform.Find("SettingPopUp/ResetBtn").gameObject;
        UIEventListener.Get(dropPiecesBtn).onClick = DropPiecesClick;

        UpdateSettingPopup();


        // setting ani
        Transform settingPopUpTran = transform.Find("SettingPopUp");
        // The animator is added as a component at runtime and given the popup transform.
        // SettingBtnClick and UpdatePanel call it.
        _settingAni = this.gameObject.AddComponent<UISettingAni>();
        _settingAni.Init(settingPopUpTran);
    }

    // music
    private void MusicBtnClick(GameObject button) {
        // The new value is stored before the sprites are refreshed, because UpdateSettingPopup
        // reads each flag back from LowPolyPlayer.
        bool enable = LowPolyPlayer.Instance.GetMusicOn();
        enable = !enable;
        LowPolyPlayer.Instance.SetMusicOn(enable);
        UpdateSettingPopup();
        if (enable) 
            AudioBGManager.Instance.PlayBgMucic();           
        else 
            AudioBGManager.Instance.StopBgMucic();
	
		// The menu panel shows the same toggles, so it is refreshed too to keep both popups in
		// step.
		LowPolyUIManager.Instance.UIMenuPanel.UpdateSettingPopup();
    }

    // vibration
    private void VibrationBtnClick(GameObject button) {
        bool enable = LowPolyPlayer.Instance.GetVibrationOn();

        // The inverted flag is stored directly, and the popups are then redrawn from player data
        // as with music.
        LowPolyPlayer.Instance.SetVibrationOn(!enable);
        UpdateSettingPopup();
		LowPolyUIManager.Instance.UIMenuPanel.UpdateSettingPopup();
    }

    private void SettingBtnClick(GameObject button) {

        this._settingAni.Play();

    }


    public void NumberClick(GameObject button) {
        // Unlike music and vibration, this sets the two sprites directly and tells the canvas to
        // show or hide piece numbers. The menu panel is not refreshed here.
        bool enable = LowPolyPlayer.Instance.GetNumberVisible();
        enable = !enable;
        LowPolyPlayer.Instance.SetNumberVisible(enable);
        _numberEnable.enabled = enable;
        _numberDisable.enabled = !enable;
        LowPolyManager.Instance.lowPolyCanvas.SetNumberVisible(enable);
    }    // drop pieces

    private void DropPiecesClick(GameObject button) {
        // Nothing happens when the level reports no single pieces. Otherwise the level clears them
        // first and then LowPolyManager drops them.
        bool hasSinglePieces = LowPloyLevel.Instance.IsHadSinglePieces();

        if (hasSinglePieces) {
			LowPloyLevel.Instance.ClearSinglePieces();
			LowPolyManager.Instance.DropSinglePieces();
		}
        
    }

    /// <summary>
    /// Each toggle has an Enable and a Disable sprite, and exactly one is shown, matching the
    /// stored flag.
    /// </summary>
    public void UpdateSettingPopup() {

        bool enable = LowPolyPlayer.Instance.GetMusicOn();
        _musicEnable.enabled = enable;
        _musicDisable.enabled = !enable;

        enable = LowPolyPlayer.Instance.GetVibrationOn();
        _vibrationEnable.enabled = enable;
        _vibrationDisable.enabled = !enable;

        enable = LowPolyPlayer.Instance.GetNumberVisible();
        _numberEnable.enabled = enable;
        _numberDisable.enabled = !enable;
       
    }

    public void UpdateHintState() {
        int leftHintCount = LowPolyPlayer.Instance.GetTipsLeftTimes();
        UpdateLeftHintCount(leftHintCount);

        bool enable = LowPolyPlayer.Instance.GetTipsOn();
        _HintEnable.enabled = enable;
        _HintDisable.enabled = !enable;

        // VIP players never see the remaining-count badge; other players see it only while hints
        // are switched on.
        if (LowPolyPlayer.Instance.GetVip()) {
            _HintLeftCount.SetActive(false);

        } else {
            if (enable) {
                _HintLeftCount.SetActive(true);

            } else {
                _HintLeftCount.SetActive(false);

            }

        }


    }

    /// <summary>
    /// Negative counts leave the label's previous text unchanged; zero and above are written as
    /// plain numbers.
    /// </summary>
    public void UpdateLeftHintCount(int count) {
        if (count >= 0) {
            UILabel hintCountLabel = _HintLeftCount.transform.Find("Label").GetComponent<UILabel>();
            hintCountLabel.text = count + "";
        }
    }

    /// <summary>
    /// When the picture is finished, the finish button replaces the setting, hint and number
    /// buttons, and the settings popup is animated out. Otherwise the hint state is refreshed and
    /// the buttons are repositioned.
    /// </summary>
    public void UpdatePanel() {
        string TID = LowPolyStageManager.Instance.CurrentTID;
        bool finish = LowPolyPlayer.Instance.GetPictureFinish(TID);

        _FinishBtn.SetActive(finish);
        _settingBtn.SetActive(!finish);

        if (finish) {
            _settingAni.PlayOut();
        }
        _HintBtn.SetActive(!finish);
        _NumberBtn.SetActive(!finish);
        if (!finish) {
            this.UpdateHintState();
            // Example: with a recorded hint top of 200 on an iPhone X, the top becomes 285 while a
            // banner shows, and 200 - 140 + 85 = 145 when it does not.
            int iphonexTopOffset = 0;
            bool isIPhoneX = ComibilityHelper.IsIPhoneX();
            if (isIPhoneX) {
                iphonexTopOffset = 85;
            }
            _HintBtn.GetComponent<UIWidget>().topAnchor.absolute = _hintButtonPosTopY + iphonexTopOffset;
            _HintBtn.GetComponent<UIWidget>().bottomAnchor.absolute = _hintButtonPosBottomY + iphonexTopOffset;
            _NumberBtn.GetComponent<UIWidget>().topAnchor.absolute = _numberButtonPosTopY + iphonexTopOffset;
            _NumberBtn.GetComponent<UIWidget>().bottomAnchor.absolute = _numberButtonPosBottomY + iphonexTopOffset;


            bool bannerVisble = LowPolyPlayer.Instance.IsShowBannber();
            if (!bannerVisble) {
                _HintBtn.GetComponent<UIWidget>().topAnchor.absolute = _hintButtonPosTopY - 140 + iphonexTopOffset;
                _HintBtn.GetComponent<UIWidget>().bottomAnchor.absolute = _hintButtonPosBottomY - 140 + iphonexTopOffset;
                _NumberBtn.GetComponent<UIWidget>().topAnchor.absolute = _numberButtonPosTopY - 140 + iphonexTopOffset;
                _NumberBtn.GetComponent<UIWidget>().bottomAnchor.absolute = _numberButtonPosBottomY - 140 + iphonexTopOffset;
            }

        }
    }
    public void FinishClick(GameObject button) {
        // UISettingPlayOut is called first, as in the back and hint handlers, before the
        // level-finish UI is shown.
        LowPolyUIManager.Instance.UISettingPlayOut();

        LowPolyUIManager.Instance.ShowLevelFinish();
    }

    public void BackClick(GameObject button) {
        LowPolyUIManager.Instance.UISettingPlayOut();

        string TID = LowPolyStageManager.Instance.CurrentTID;
        bool finish = LowPolyPlayer.Instance.GetPictureFinish(TID);

        // A finished picture gets the menu items refreshed before returning. An unfinished one has
        // its level saved instead, so its progress is stored before the stage switches.
        if (finish) {
            LowPolyUIManager.Instance.UIMenuPanel.UpdateAllMenuItmes();

            LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.MENU);
        } else {
            LowPloyLevel.Instance.SaveLevel();
            LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.MENU);
        }


    }

    public void HintClick(GameObject button) {
        LowPolyUIManager.Instance.UISettingPlayOut();

        bool isVip = LowPolyPlayer.Instance.GetVip();
        int leftHints = LowPolyPlayer.Instance.GetTipsLeftTimes();
        // Non-VIP players with zero or fewer hints get a confirm panel offering a video, with
        // WatchVideoSuccessCallback as its callback, and the toggle is skipped.
        if (!isVip && leftHints <= 0) {
            string title = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("free_hints");
            string content = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("watch_video_hints");

            LowPolyUIManager.Instance.ShowUIConfirmPanel(WatchVideoSuccessCallback, true, title, content);
            return;
        }


        bool on = LowPolyPlayer.Instance.GetTipsOn();
        on = !on;
        LowPolyPlayer.Instance.SetTipsOn(on);

        if (on) {
            string textstr = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("hint_on");
            LowPolyUIManager.Instance.ShowTextTips(textstr);

        } else {
            string textstr = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("hint_off");
            LowPolyUIManager.Instance.ShowTextTips(textstr);

        }
        // UpdatePanel redraws the hint sprites and count badge to match the new toggle.
        this.UpdatePanel();

    }

    private void WatchVideoSuccessCallback() {
        // After TipsManager records the watched video, UpdatePanel redraws the hint count and
        // state.
        TipsManager.Instance.WatchVideoSuccess();
        UpdatePanel();
    }


    // back to menu
    IEnumerator BackCoroutine() {

        // The image is reset, and the coroutine waits for end of frame so the capture sees the
        // reset image fully rendered.
        LowPolyManager.Instance.lowPolyCanvas.ResetImageNormal();
        yield return new WaitForEndOfFrame();


        // capture screen
        string TID = LowPolyStageManager.Instance.CurrentTID;
        string path = LowPolyUIManager.Instance.GetProgressImagePath(TID);
        // TEXTURE_SAVE_WIDTH is passed for both sides, so the saved progress image is square.
        CaptureScreenHelper.CaptureScreen(path, LowPolyConfig.TEXTURE_SAVE_WIDTH, LowPolyConfig.TEXTURE_SAVE_WIDTH);


        // One more frame passes after the capture before the stage switches to the menu.
        yield return null;
        // switsh stage
        LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.MENU);
    }


    #region debug

    // 完成图片
    void DebugShowALLPieces(GameObject button) {
        // Builds every piece as static for the level's TID, hides the numbers and marks the
        // picture finished in player data.
        string TID = LowPloyLevel.Instance.TID;
        LowPolyManager.Instance.lowPolyCanvas.imageFullManager.DebugCreateStaticPiece(TID);

        LowPolyManager.Instance.lowPolyCanvas.SetNumberVisible(false);

        LowPolyPlayer.Instance.SetPictureFinish(TID, true);

    }


    void DebugResetPicture(GameObject button) {
        // Reverses the shortcut above by resetting the picture and clearing its finished flag.
        string TID = LowPloyLevel.Instance.TID;
        LowPolyManager.Instance.ResetPicture(TID);
        LowPolyPlayer.Instance.SetPictureFinish(TID, false);
    }

    #endregion
    #region setting
    /// <summary>
    /// These are assigned in Init and InitSetting and stay null until Init has run.
    /// </summary>
    private UISettingAni _settingAni;
    private UISprite _HintEnable;
    private UISprite _HintDisable;
    private UISprite _numberEnable;
    private UISprite _numberDisable;
    private GameObject _musicBtn;
    private UISprite _musicEnable;
    private UISprite _musicDisable;

    private GameObject _vibrationBtn;
    private UISprite _vibrationEnable;
    private UISprite _vibrationDisable;
    #endregion
}
