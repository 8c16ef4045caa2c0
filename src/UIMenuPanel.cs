/*
 * Builds the main menu: two tabs, gallery and my work, each backed by a looping list, plus a
 * settings popup with music and vibration toggles. Init wires the tab buttons, creates both lists,
 * sets up the popup and shifts the top elements on iPhone X. A tab click swaps sprites, label
 * colours, the active list wrapper and the info button's visibility. The gallery list is filled in
 * InitListView and by RefershGalleryScView, while the my-work list is rebuilt each time its tab
 * opens. Toggle values are stored in the player singleton, and after each change both this popup
 * and the canvas popup are redrawn.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIMenuPanel : MonoBehaviour
{
    GameObject _galleryListWrapper;
    UIListLoopGallery _UIListLoopGallery;

    GameObject _myWorkListWrapper;
    UIListLoopMyWork _UIListLoopMyWork;

    UISprite _gallerySprite;
    UISprite _gallerySpriteNormal;

    UISprite _myWorkSprite;
    UISprite _myWorkSpriteNormal;

    UILabel _galleryLabel;
    UILabel _myWorkLabel;

    GameObject _infoBtn;

    GameObject _musicBtn;
    UISprite _musicEnable;
    UISprite _musicDisable;

    GameObject _vibrationBtn;
    UISprite _vibrationEnable;
    UISprite _vibrationDisable;

    UISettingAni _settingAni;
    /// <summary>
    /// Null until InitSetting creates the component during Init.
    /// </summary>
    public UISettingAni settingAni
    {
        get
        {
            return _settingAni;
        }
    }

    public void Init()
    {
        Transform galleryBtn = transform.Find("TopPanel/GalleryBtn");
        UIEventListener.Get(galleryBtn.gameObject).onClick = GalleryBtnClick;
        _gallerySprite = galleryBtn.Find("Sprite").GetComponent<UISprite>();
        // Gallery starts selected: its highlighted sprite is shown and its normal sprite hidden,
        // and my work starts the other way round.
        _gallerySprite.enabled = true;
        _gallerySpriteNormal = galleryBtn.Find("Sprite_normal").GetComponent<UISprite>();
        _gallerySpriteNormal.enabled = false;
        _galleryLabel = galleryBtn.Find("Label").GetComponent<UILabel> ();
        _galleryLabel.color = LowPolyConfig.TEXT_HIGHLIGHT_COLOR_0;
        _galleryLabel.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("gallery");

        Transform myWorkBtn = transform.Find("TopPanel/MyArtWorkBtn");
        UIEventListener.Get(myWorkBtn.gameObject).onClick = MyWorkBtnClick;
        _myWorkSprite = myWorkBtn.Find("Sprite").GetComponent<UISprite>();
        _myWorkSprite.enabled = false;
        _myWorkSpriteNormal = myWorkBtn.Find("Sprite_normal").GetComponent<UISprite>();
        _myWorkSpriteNormal.enabled = true;
        _myWorkLabel = myWorkBtn.Find("Label").GetComponent<UILabel>();
        _myWorkLabel.color = LowPolyConfig.TEXT_NORMAL_COLOR;
        _myWorkLabel.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("my_work");

        _infoBtn = transform.Find("InfoBtn").gameObject;
        UIEventListener.Get(_infoBtn).onClick = InfoBtnClick;
        // The info button is shown only on the my-work tab.
        _infoBtn.SetActive(false);
        InitListView();

        InitSetting();

        // Both anchors of each widget move by the same 30 units, so the bar and buttons shift
        // without changing their heights.
        if(ComibilityHelper.IsIPhoneX())
        {
            int offset = 30;
            Transform bottomBar = transform.Find("TopPanel/BottomBar");
            bottomBar.GetComponent<UIWidget>().topAnchor.absolute += offset;
            bottomBar.GetComponent<UIWidget>().bottomAnchor.absolute += offset;
            galleryBtn.GetComponent<UIWidget>().topAnchor.absolute += offset;
            galleryBtn.GetComponent<UIWidget>().bottomAnchor.absolute += offset;
            myWorkBtn.GetComponent<UIWidget>().topAnchor.absolute += offset;
            myWorkBtn.GetComponent<UIWidget>().bottomAnchor.absolute += offset;
        }


    }

    /// <summary>
    /// Both popup variants start inactive, and only the one at basePath is turned back on once its
    /// buttons are wired.
    /// </summary>
    void InitSetting()
    {
        string basePath = "TopPanel/SettingPopUp";
        
        transform.Find("TopPanel/SettingPopUp").gameObject.SetActive(false);
        transform.Find("TopPanel/SettingPopUp_iOS").gameObject.SetActive(false);
        Transform settingBtnTransform = transform.Find("TopPanel/SettingBtn");
        UIEventListener.Get(settingBtnTransform.gameObject).onClick = SettingBtnClick;

        _musicBtn = transform.Find(basePath + "/MusicBtn").gameObject;
        UIEventListener.Get(_musicBtn).onClick = MusicBtnClick;
        _musicEnable = _musicBtn.transform.Find("Enable").GetComponent<UISprite>();
        _musicDisable = _musicBtn.transform.Find("Disable").GetComponent<UISprite>();

        _vibrationBtn = transform.Find(basePath + "/VibrationBtn").gameObject;
        UIEventListener.Get(_vibrationBtn).onClick = VibrationBtnClick;
        _vibrationEnable = _vibrationBtn.transform.Find("Enable").GetComponent<UISprite>();
        _vibrationDisable = _vibrationBtn.transform.Find("Disable").GetComponent<UISprite>();

        // Sets the toggle sprites from the stored values before the popup is shown.
        UpdateSettingPopup();

        Transform popUptransform = transform.Find(basePath);
        popUptransform.gameObject.SetActive(true);
        // The animation component is added at runtime, so each extra Init call adds another one.
        _settingAni = gameObject.AddComponent<UISettingAni>();
        _settingAni.Init(popUptransform);
    }

    public void InfoBtnClick(GameObject button)
    {
        LowPolyUIManager.Instance.ShowUIPrivacyPanel();
    }

    public void RestoreBtnClick(GameObject button)
    {
        
    }

    /// <summary>
    /// Flips the stored music flag, redraws the sprites, starts or stops background music to match,
    /// and then redraws the canvas popup.
    /// </summary>
    void MusicBtnClick(GameObject button)
    {
        bool enable = LowPolyPlayer.Instance.GetMusicOn();
        enable = !enable;
        LowPolyPlayer.Instance.SetMusicOn(enable);
        UpdateSettingPopup();
        if (enable)
        {
            AudioBGManager.Instance.PlayBgMucic();
        }
        else
        {
            AudioBGManager.Instance.StopBgMucic();
        }
        LowPolyManager.Instance.lowPolyCanvas.UpdateSettingPopup();
    }


    /// <summary>
    /// Same flow as music without any audio call: the flag is stored and both popups are redrawn.
    /// </summary>
    void VibrationBtnClick(GameObject button)
    {
        bool enable = LowPolyPlayer.Instance.GetVibrationOn();
        LowPolyPlayer.Instance.SetVibrationOn(!enable);
        UpdateSettingPopup();
        LowPolyManager.Instance.lowPolyCanvas.UpdateSettingPopup();
    }

    void SettingBtnClick(GameObject button)
    {
        _settingAni.Play();
    }


    /// <summary>
    /// For each toggle, exactly one of the enable and disable sprites is shown.
    /// </summary>
    public void UpdateSettingPopup()
    {
        bool enable = LowPolyPlayer.Instance.GetMusicOn();
        _musicEnable.enabled = enable;
        _musicDisable.enabled = !enable;

        enable = LowPolyPlayer.Instance.GetVibrationOn();
        _vibrationEnable.enabled = enable;
        _vibrationDisable.enabled = !enable;
    }

    /// <summary>
    /// The gallery list is not rebuilt here and keeps the contents from its last refresh.
    /// </summary>
    public void GalleryBtnClick(GameObject button)
    {
        LowPolyUIManager.Instance.UISettingPlayOut();
        _gallerySprite.enabled = true;
        _gallerySpriteNormal.enabled = false;

        _myWorkSprite.enabled = false;
        _myWorkSpriteNormal.enabled = true;

        _galleryLabel.color = LowPolyConfig.TEXT_HIGHLIGHT_COLOR_0;
        _myWorkLabel.color = LowPolyConfig.TEXT_NORMAL_COLOR;

        _galleryListWrapper.SetActive(true);
        _myWorkListWrapper.SetActive(false);

        _infoBtn.SetActive(false);
    }

    public void MyWorkBtnClick(GameObject button)
    {
        LowPolyUIManager.Instance.UISettingPlayOut();
        _gallerySprite.enabled = false;
        _gallerySpriteNormal.enabled = true;

        _myWorkSprite.enabled = true;
        _myWorkSpriteNormal.enabled = false;

        _galleryLabel.color = LowPolyConfig.TEXT_NORMAL_COLOR;
        // The my-work label uses a different highlight colour constant from the gallery label.
        _myWorkLabel.color = LowPolyConfig.TEXT_HIGHLIGHT_COLOR_1;

        _galleryListWrapper.SetActive(false);
        _myWorkListWrapper.SetActive(true);

        _infoBtn.SetActive(true);
        // Rebuilt on every switch so the list shows the player's current works.
        RefershMyWorkScView();
    }

    /// <summary>
    /// Refreshes the items in both lists; the menu item calls this after a video unlock so badges
    /// change everywhere.
    /// </summary>
    public void UpdateAllMenuItmes()
    {
        _UIListLoopGallery.RefreshAllItems();
        _UIListLoopMyWork.RefreshAllItems();
    }


    public void RefershGalleryScView()
    {
        List<string> pictureList = DailyManager.Instance.GetPictureList();
        _UIListLoopGallery.Refersh(pictureList);
    }

    /// <summary>
    /// Keeps only ids present in the picture dictionary, in saved order, e.g. saved [a, b, c] with
    /// b missing gives [a, c].
    /// </summary>
    void RefershMyWorkScView()
    {
        List<string> myWorkList = LowPolyPlayer.Instance.GetMyPictureList();
        Dictionary<string, DataPicture> dic = LowPolyDataManager.Instance.dataPictureGroup.dicPictures;
        List<string> pictureList = new List<string>();
        for (int i = 0; i < myWorkList.Count; i++)
        {
            string TID = myWorkList[i];
            if(dic.ContainsKey(TID))
            {
                pictureList.Add(TID);
            }
        }

        _UIListLoopMyWork.Refersh(pictureList);
    }



    /// <summary>
    /// Both lists share one item prefab; the gallery wrapper starts active and my work inactive to
    /// match the initial tab.
    /// </summary>
    void InitListView()
    {

        GameObject itemPrefab = Resources.Load<GameObject>("UI/UIMenuItem");

        _UIListLoopGallery = gameObject.GetComponent<UIListLoopGallery>();
        _UIListLoopMyWork = gameObject.GetComponent<UIListLoopMyWork>();

        _galleryListWrapper = transform.Find("GalleryScView/ListWrapper").gameObject;
        _galleryListWrapper.SetActive(true);
        _UIListLoopGallery.Init(_galleryListWrapper.GetComponent<SuperScrollListWrapper>(), itemPrefab);


        _myWorkListWrapper = transform.Find("MyArtWorkScView/ListWrapper").gameObject;
        _myWorkListWrapper.SetActive(false);
        _UIListLoopMyWork.Init(_myWorkListWrapper.GetComponent<SuperScrollListWrapper>(), itemPrefab);

        RefershGalleryScView();
        // Wide screens take precedence and move both wrappers to y = -220, tall screens move them
        // to y = 120, and otherwise the prefab position is kept.
        if (ComibilityHelper.IsWideScreen())
        {
            Vector2 pos = _galleryListWrapper.transform.localPosition;
            _galleryListWrapper.transform.localPosition = new Vector2(pos.x, -220);
            pos = _myWorkListWrapper.transform.localPosition;
            _myWorkListWrapper.transform.localPosition = new Vector2(pos.x, -220);
        }
        else if (ComibilityHelper.IsHeightScreen())
        {
            Vector2 pos = _galleryListWrapper.transform.localPosition;
            _galleryListWrapper.transform.localPosition = new Vector2(pos.x, 120);
            pos = _myWorkListWrapper.transform.localPosition;
            _myWorkListWrapper.transform.localPosition = new Vector2(pos.x, 120);
        }

        UIScrollView galleryScrollView = transform.Find("GalleryScView").GetComponent<UIScrollView>();
        UIScrollView myWorkScrollView = transform.Find("MyArtWorkScView").GetComponent<UIScrollView>();

        UIScViewDelegate.AddDragStartedEvent(galleryScrollView);
        UIScViewDelegate.AddDragStartedEvent(myWorkScrollView);
    }

    void OnDestroy()
    {
       
    }
}
