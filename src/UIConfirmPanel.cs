/*
 * Builds the confirm dialog from child objects found by path and wires NGUI click listeners onto
 * them. Init must run before any click: it stores the action and the video flag, fills the labels,
 * and localizes the cancel and confirm captions. The close and cancel buttons both go straight to
 * CloseCallBack. The video path waits for the Appodeal callback and then finishes in DelayFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dialog set up through Init. Confirm either runs the action directly and closes or, when a
/// video is required, runs it only after the rewarded video reports finished.
/// </summary>
public class UIConfirmPanel : MonoBehaviour {

    System.Action _onConfirmClick;
    bool _isNeedWatchVideo;

    public void Init(System.Action onConfirmClick, bool isNeedWatchVideo, string title, 
        string content) {
        _onConfirmClick = onConfirmClick;
        _isNeedWatchVideo = isNeedWatchVideo;
       
        var titleText = transform.Find("TitleText").GetComponent<UILabel>();
        titleText.text = title;
        var contentText = transform.Find("ContentText").GetComponent<UILabel>();
        contentText.text = content;
        
        var closeButton = transform.Find("ButtonClose").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseCallBack;
        
        var cancelButton = transform.Find("ButtonCancel").gameObject;
        UIEventListener.Get(cancelButton).onClick = CloseCallBack;
        var cancelButtonText = transform.Find("ButtonCancel/Text").GetComponent<UILabel>();
        cancelButtonText.text= LowPolyDataManager.Instance.dataLocalizationGroup.GetText("cancel");

        var confirmButton = transform.Find("ButtonConfirm").gameObject;
        UIEventListener.Get(confirmButton).onClick = ConfirmCallback;
        var confirmButtonText = transform.Find("ButtonConfirm/Text").GetComponent<UILabel>();
        confirmButtonText.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("confirm");

    }

    /// <summary>
    /// The go argument is unused. The signature matches the UIEventListener onClick delegate it is
    /// assigned to.
    /// </summary>
    public void ConfirmCallback(GameObject go) {
        if (_isNeedWatchVideo) {
            WatchRewardVideo();
        } else {
            if (_onConfirmClick != null) {
                _onConfirmClick();
            }
            CloseCallBack(gameObject);
        }
        
    }

    /// <summary>
    /// If no video can be shown, the panel closes without running the action and shows the
    /// localized "video_not_ready" tip.
    /// </summary>
    void WatchRewardVideo() {
        if (SDKAppodeal.Instance.IsCanShowRewardedVideo()) {
            SDKAppodeal.Instance.showRewardedVideo(OnWatchVideoCallBack);
        } else {
            CloseCallBack(gameObject);
            var text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("video_not_ready");
            LowPolyUIManager.Instance.ShowTextTips(text);
        }
    }

    public void OnWatchVideoCallBack(bool isFinish) {
        // Starts a 0.1-second coroutine on this panel before acting on the result.
        StartCoroutine(DelayFinish(isFinish, 0.1f));
    }

    IEnumerator DelayFinish(bool isFinish, float time) {
        yield return new WaitForSeconds(time);
        // The action runs only for a finished video, but the panel closes either way.
        if (isFinish && _onConfirmClick != null) {
            _onConfirmClick();
        }
        CloseCallBack(gameObject);
    }

    public void CloseCallBack(GameObject go) {
        // Detaches the panel before Destroy, because Destroy only removes the object at the end of
        // the frame. Until then it would stay under its parent.
        transform.SetParent(null);
        Destroy(gameObject);
    }
}
