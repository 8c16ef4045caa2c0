/*
 * Shows the finished picture for the current stage's TID over its background and wires five NGUI
 * buttons. Init reads CurrentTID once into _TID, and every later handler acts on that stored id.
 * Back may go through a rate panel before returning to the menu, and refresh resets the picture.
 * Save, Instagram and share hand the id to LowPolySDKManager. Only back and refresh close the
 * panel.
 */
using UnityEngine;

public class UIFinishPanel : MonoBehaviour {
    /// <summary>
    /// Set only in Init, so a handler that runs before Init passes null.
    /// </summary>
    string _TID;

    public void Init() {
        _TID = LowPolyStageManager.Instance.CurrentTID;

        var finishTexture = transform.Find("FinishPicture").GetComponent<UITexture>();
        finishTexture.mainTexture = UITexturePoolManager.Instance.GetTexture2D(_TID);

        var bgTexture = transform.Find("bg").GetComponent<UITexture>();
        // The background id comes from the picture data and becomes a Resources path. The "as"
        // cast yields null if the loaded asset is not a Texture2D.
        var bgID = LowPolyDataManager.Instance.dataPictureGroup.GetImage(_TID).bg;
        string path = LowPolyUIManager.Instance.GetLargeBgImagePath(bgID);
        bgTexture.mainTexture = Resources.Load(path) as Texture2D; 

        var backBtn = transform.Find("BackBtn").gameObject;
        UIEventListener.Get(backBtn).onClick = BackClick;

        var refershBtn = transform.Find("RefershBtn").gameObject;
        UIEventListener.Get(refershBtn).onClick = RefershClick;

        var saveBtn = transform.Find("SaveBtn").gameObject;
        UIEventListener.Get(saveBtn).onClick = SaveClick;

        var InsBtn = transform.Find("InsBtn").gameObject;
        UIEventListener.Get(InsBtn).onClick = InsClick;

        var shareBtn = transform.Find("ShareBtn").gameObject;
        UIEventListener.Get(shareBtn).onClick = ShareClick;

        // 适配手机
        int adaptYAxis = 50;
        // On wide screens the save, share and Ins buttons shift both anchors by +50, and the
        // bottom sprite shifts by −80. Moving top and bottom together shifts each widget without
        // changing its height.
        if (ComibilityHelper.IsWideScreen()) {
            saveBtn.GetComponent<UIWidget>().topAnchor.absolute += adaptYAxis;
            saveBtn.GetComponent<UIWidget>().bottomAnchor.absolute += adaptYAxis;

            shareBtn.GetComponent<UIWidget>().topAnchor.absolute += adaptYAxis;
            shareBtn.GetComponent<UIWidget>().bottomAnchor.absolute += adaptYAxis;

            InsBtn.GetComponent<UIWidget>().topAnchor.absolute += adaptYAxis;
            InsBtn.GetComponent<UIWidget>().bottomAnchor.absolute += adaptYAxis;

            var bottomSprite = transform.Find("BottomSprite").gameObject;
            bottomSprite.GetComponent<UIWidget>().topAnchor.absolute -= 80;
            bottomSprite.GetComponent<UIWidget>().bottomAnchor.absolute -= 80;
        }
    }

    public void BackClick(GameObject button) {
        // When rating is allowed, the current timestamp is stored as the last rate time before the
        // rate panel opens. OnBackClick is then passed to it as the follow-up; otherwise it runs
        // directly.
        var isRate = LowPolyPlayer.Instance.IsCanShowRate();
        if (isRate) {
            var tiem = TimeHelper.GetCurrentRealTimestamp();
            LowPolyPlayer.Instance.SetLastRateTime(tiem);
            LowPolyUIManager.Instance.ShowUIRatePanel(OnBackClick);
        } else {
            OnBackClick();
        }
        
    }

    void OnBackClick() {
        // Menu items are refreshed before the stage switches back to MENU.
        LowPolyUIManager.Instance.UIMenuPanel.UpdateAllMenuItmes();
        LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.MENU);
        ClosedPanel();
    }

    public void RefershClick(GameObject button) {
        LowPolyManager.Instance.ResetPicture(_TID);
        ClosedPanel();
    }

    void ClosedPanel() {
        transform.SetParent(null);
        Destroy(gameObject);
    }

    public void SaveClick(GameObject button) {
        // The success tip is shown right after the call without checking any result.
        LowPolySDKManager.Instance.SaveToGallery(_TID);
        var text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("save_successfully");
        LowPolyUIManager.Instance.ShowTextTips(text);
    }

    public void InsClick(GameObject button) {
        LowPolySDKManager.Instance.ShareInsgram(_TID);
    }

    public void ShareClick(GameObject button) {
        LowPolySDKManager.Instance.UniShare(_TID);
    }
}
