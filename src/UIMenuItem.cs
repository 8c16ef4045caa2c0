/*
 * Shows one picture tile in a scrolling menu. The tile caches its child widgets once, then is
 * bound to a picture id through UpdateItem or turned into an ad tile through UpdateAdItem. Binding
 * reads the picture's flags from the data, daily and player singletons and sets the badge
 * overlays. It then either draws the pooled texture at once or starts a download whose handler
 * draws it later. A click is routed by item type: ad tiles open a link, while normal tiles check
 * load state, release day, finish state and VIP or video unlock before entering the game stage.
 */
using UnityEngine;

public class UIMenuItem : MonoBehaviour
{
    public enum ITEM_TYPE
    {
        NORMAL,
        AD,
    }

    public enum STATE
    {
        GRAY,
        COLOR,
    }

    /// <summary>
    /// Horizontal shift in local units for the texture and background: left tiles get x = +9 and
    /// right tiles get x = -9.
    /// </summary>
    const float OFFSET = 9;               //偏移

    /// <summary>
    /// Stays string.Empty until the first UpdateItem, so the first bind has no previous id whose
    /// load handler needs removing.
    /// </summary>
    string _TID;                          //照片的id
    bool _isVipPicture;
    bool _isRewardPicture;


    bool _isNew;                           //是否为新的item;
    bool _isNext;                          //明天释放的item
    bool _isFinish;                        //是否已经完成
    bool _isRight;                         //是否为右子项

    /// <summary>
    /// Set by UpdateLoadTexure or by a successful download; while false, a click retries the
    /// download instead of opening the picture.
    /// </summary>
    bool _isLoadedTexure;                 //是否已经加载图片
    GameObject _vipGo;
    GameObject _rewardGo;
    GameObject _newGo;
    UITexture _texure;
    UITexture _bg;
    UISprite _frame;
    UILabel _countDownLabel;
    GameObject _adLabelGo;
    GameObject _loadingGo;

    ITEM_TYPE _itemType;
    /// <summary>
    /// Guards Init so repeated calls neither look up children again nor shift the overlays a second
    /// time.
    /// </summary>
    bool _isLoad = false;

    /// <summary>
    /// Init must run before any other method, since they all use the widgets cached here; isRight
    /// is ignored on every call after the first.
    /// </summary>
    public void Init(bool isRight)
    {
        if (!_isLoad)
        {
            _isLoad = true;

            _TID = string.Empty;

            _texure = transform.Find("Texture").GetComponent<UITexture>();
            _bg = transform.Find("bg").GetComponent<UITexture>();
            _frame = transform.Find("Frame").GetComponent<UISprite>();
            _vipGo = transform.Find("Vip").gameObject;
            _rewardGo = transform.Find("Video").gameObject;

            _newGo = transform.Find("New").gameObject;
            _countDownLabel = transform.Find("CountDown").GetComponent<UILabel>();
            _adLabelGo = transform.Find("AdSprite").gameObject;
            _loadingGo = transform.Find("Loading").gameObject;

            // Right tiles move each overlay 18 units left and use the right-hand frame sprite,
            // e.g. a badge at x = 100 ends at x = 82.
            if (isRight)
            {
                Vector2 pos = _vipGo.transform.localPosition;
                _vipGo.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                pos = _newGo.transform.localPosition;
                _newGo.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                pos = _rewardGo.transform.localPosition;
                _rewardGo.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                pos = _countDownLabel.transform.localPosition;
                _countDownLabel.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                pos = _adLabelGo.transform.localPosition;
                _adLabelGo.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                pos = _loadingGo.transform.localPosition;
                _loadingGo.transform.localPosition = new Vector2(pos.x - 18, pos.y);
                _frame.spriteName = "frame_458x458_right";

            }

            _itemType = ITEM_TYPE.NORMAL;
            // Every click goes through ItemClick, which chooses the behaviour from _itemType at
            // click time.
            UIEventListener.Get(gameObject).onClick = ItemClick;
        }
    }

    /// <summary>
    /// The texture check runs before _TID is overwritten so the old id's handler can be removed and
    /// the new id's load started.
    /// </summary>
    public void UpdateItem(string TID, bool isRight)
    {
        string preTID = this._TID;
        string curTID = TID;
        _isLoadedTexure = UpdateLoadTexure(preTID, curTID);

        this._TID = TID;
        this._isRight = isRight;
        this._itemType = ITEM_TYPE.NORMAL;
        // GetImage is used without a null check, so TID must exist in the picture group.
        DataPicture dataPicture = LowPolyDataManager.Instance.dataPictureGroup.GetImage(this._TID);
        this._isVipPicture = dataPicture.isVip;
        this._isRewardPicture = dataPicture.isRewardVideo;
        this._isNew = DailyManager.Instance.IsNewDaily(dataPicture.order);
        this._isNext = DailyManager.Instance.IsNextDaily(dataPicture.order);
        this._isFinish = LowPolyPlayer.Instance.GetPictureFinish(this._TID);

        UpdateIcon();

        // When the texture is not pooled yet, drawing waits for LoadTextureHandler.
        if (_isLoadedTexure)
        {
            UpdateTexture();
        }

    }

    /// <summary>
    /// Returns true only when the texture for curTID is already pooled; otherwise it starts a
    /// download and blanks both textures so the previous picture is not shown while loading.
    /// </summary>
    bool UpdateLoadTexure(string preTID, string curTID)
    {
        if (preTID.CompareTo(string.Empty) != 0)
        {
            AssetImageHandler.Instance.RemoveHandler(preTID);
        }

        if (UITexturePoolManager.Instance.IsLoadTexture2D(curTID))
        {
            SetLoadingUI(false);
            return true;
        }

        DownLoadTexure(curTID);

        _texure.mainTexture = null;
        _bg.mainTexture = null;

        return false;
    }

    /// <summary>
    /// Shows the spinner and registers this tile's handler for TID before asking the loader for the
    /// image.
    /// </summary>
    void DownLoadTexure(string TID)
    {
        SetLoadingUI(true);
        AssetImageHandler.Instance.AddHandler(TID, LoadTextureHandler);
        AssetsLoader.Instance.LoadMenuItemImage(TID);
    }

    /// <summary>
    /// Showing the loading UI restarts the spinner and hides the failed marker, so a retry after a
    /// failure starts from a clean state.
    /// </summary>
    void SetLoadingUI(bool isVisible)
    {
        _loadingGo.SetActive(isVisible);
        if (isVisible)
        {
            GameObject iconGo = _loadingGo.transform.Find("Icon").gameObject;
            iconGo.SetActive(true);
            TweenRotation tween = iconGo.GetComponent<TweenRotation>();
            tween.Play();
            SetLoadingFailedUI(false);
        }
    }

    /// <summary>
    /// On failure the loading root stays active, but its spinner is swapped for the failed marker.
    /// </summary>
    void SetLoadingFailedUI(bool isFailed)
    {
        _loadingGo.transform.Find("Failed").gameObject.SetActive(isFailed);
        if (isFailed)
        {
            _loadingGo.transform.Find("Icon").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A failure leaves _isLoadedTexure false, so the next click calls DownLoadTexure again.
    /// </summary>
    void LoadTextureHandler(bool isSuccess, string TID, Texture2D texure2D)
    {
        if (isSuccess)
        {
            SetLoadingUI(false);
            _isLoadedTexure = true;
            UpdateTexture();
        }
        else
        {
            SetLoadingFailedUI(true);
        }

    }

    /// <summary>
    /// The ad tile hides all picture overlays. Setting _isNext to false stops Update from writing
    /// the countdown. _TID and _bg are left as they were, but the picture's load handler is
    /// dropped so that a late download does not paint over the tile.
    /// </summary>
    public void UpdateAdItem(bool isRight)
    {
        _itemType = ITEM_TYPE.AD;
        AssetImageHandler.Instance.RemoveHandler(_TID);

        _loadingGo.SetActive(false);
        _vipGo.SetActive(false);
        _rewardGo.SetActive(false);
        _newGo.SetActive(false);
        _countDownLabel.gameObject.SetActive(false);
        _adLabelGo.SetActive(true);

        _isNext = false;
        float offset = isRight ? -OFFSET : OFFSET;
        _texure.transform.localPosition = new Vector2(offset, 0);
        // A white tint shows the ad in full colour, replacing any black tint left from the picture
        // shown before.
        _texure.color = new Color(1, 1, 1, 1);
        _texure.mainTexture = UITexturePoolManager.Instance.GetAdTexture2D();
    }

    /// <summary>
    /// The reward badge is hidden once the video unlock is stored, and tomorrow's item hides both
    /// the VIP and reward badges, leaving the countdown and the new badge.
    /// </summary>
    void UpdateIcon()
    {
        _vipGo.SetActive(_isVipPicture);
        _newGo.SetActive(_isNew);
        _countDownLabel.gameObject.SetActive(_isNext);
        _adLabelGo.SetActive(false);

        _rewardGo.SetActive(_isRewardPicture);
        bool isGetReward = LowPolyPlayer.Instance.GetWatchVideoUnlockPicure(this._TID);
        if (isGetReward)
        {
            _rewardGo.SetActive(false);
        }


        if (_isNext)
        {
            _vipGo.SetActive(false);
            _rewardGo.SetActive(false);
        }

    }



    /// <summary>
    /// Rewrites the countdown every frame, but only while the item is tomorrow's release.
    /// </summary>
    private void Update()
    {
        if (_isNext)
        {
            _countDownLabel.text = TimeHelper.GetTodayLeftTime();
        }
    }


    /// <summary>
    /// Unfinished pictures get a black tint and background 0; finished ones get white and their own
    /// background index, e.g. finished with bg = 3 shows a full-colour picture over background 3.
    /// </summary>
    public void UpdateTexture()
    {
        float offset = _isRight ? -OFFSET : OFFSET;
        _texure.transform.localPosition = new Vector2(offset, 0);

        STATE state = GetState();
        switch (state)
        {
            case STATE.GRAY:
                _texure.color = new Color(0, 0, 0, 1);
                break;
            case STATE.COLOR:
                _texure.color = new Color(1, 1, 1, 1);
                break;
        }

        _texure.mainTexture = UITexturePoolManager.Instance.GetTexture2D(_TID);

        _bg.transform.localPosition = new Vector2(offset, 0);
        _bg.color =  new Color(1, 1, 1, 1);
        int bgIndex = 0;
        if(_isFinish)
        {
            bgIndex = LowPolyDataManager.Instance.dataPictureGroup.GetImage(_TID).bg;
        }
        _bg.mainTexture = UITexturePoolManager.Instance.GetBgTexture2D(bgIndex);
    }

    public void ItemClick(GameObject button)
    {
        switch (_itemType)
        {
            case ITEM_TYPE.NORMAL:
                NormalItemClick();
                break;
            case ITEM_TYPE.AD:
                AdItemClick();
                break;
        }
    }

    /// <summary>
    /// Checks run in this order: load state, debug bypass, release day, finish state, then
    /// subscription, VIP and video locks.
    /// </summary>
    void NormalItemClick()
    {
        Debug.Log("Item TID " + _TID);
        LowPolyUIManager.Instance.UISettingPlayOut();

        // An unloaded tile only retries its download; nothing else happens on that click.
        if (!_isLoadedTexure)
        {
            DownLoadTexure(_TID);
            return;
        }

        // Debug mode skips the release and lock checks and enters the game directly.
        if (DebugManager.Instance.IsDebug())
        {
            GotoGame();
            return;
        }

        //今天不能选择明天的， 并提示
        if (_isNext)
        {
            string text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("release_tomorrow");
            LowPolyUIManager.Instance.ShowTextTips(text);
            return;
        }

        //如果完成了过关界面， 如果没完成到游戏
        _isFinish = LowPolyPlayer.Instance.GetPictureFinish(_TID);
        if (_isFinish)
        {
            LowPolyStageManager.Instance.CurrentTID = _TID;
            LowPolyUIManager.Instance.ShowLevelFinish();
        }
        else
        {
            LowPolyStageManager.Instance.CurrentTID = _TID;
            // A subscription opens any picture; without one, VIP pictures show the subscription
            // panel and video pictures need a stored unlock or a watched video.
            bool isSub = LowPolyPlayer.Instance.GetVip();
            if (isSub)
            {
                GotoGame();
            }
            else if (_isVipPicture)
            {
                LowPolyUIManager.Instance.ShowUISubscriptionPanel();
            }
            else if (_isRewardPicture)
            {
                bool isGetReward = LowPolyPlayer.Instance.GetWatchVideoUnlockPicure(_TID);
                if (isGetReward)
                {
                    GotoGame();
                    return;
                }

                string title = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("free_picture");
                string content = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("watch_video");
                // WatchVideoSuccess is passed as the confirm callback and runs after the video.
                LowPolyUIManager.Instance.ShowUIConfirmPanel(WatchVideoSuccess, true, title, content);

            }
            else
            {
                GotoGame();
            }
        }
    }

    void AdItemClick()
    {
        Application.OpenURL(LowPolySDKConstant.Instance.AD_URL);
    }

    /// <summary>
    /// Stores the unlock, refreshes every menu item so reward badges update, then opens the game.
    /// </summary>
    void WatchVideoSuccess()
    {
        LowPolyPlayer.Instance.SetWatchVideoUnlockPicure(_TID);
        LowPolyUIManager.Instance.UIMenuPanel.UpdateAllMenuItmes();
        GotoGame();
    }

    void GotoGame()
    {
        LowPolyStageManager.Instance.CurrentTID = _TID;
        LowPolyStageManager.Instance.SwitchStage(LowPolyStageManager.STAGE.GAME);
    }

    /// <summary>
    /// Only _isFinish can yield COLOR; the new and next checks keep the default GRAY. For example,
    /// an item that is both new and finished returns COLOR.
    /// </summary>
    STATE GetState()
    {
        STATE state = STATE.GRAY;
        if (_isNew)
        {
            state = STATE.GRAY;
        }
        if (_isNext)
        {
            state = STATE.GRAY;
        }
        if (_isFinish)
        {
            state = STATE.COLOR;
        }
        return state;
    }

}
