/*
 * Sets up the subscription offer panel. Init anchors the background to the given parent and binds
 * each button's click to a handler. It then shifts some button anchors on wide or tall screens,
 * fills labels with localized text and shows the current picture's texture from the texture pool.
 * The buy and unlock handlers pass to SubscriptionVip, restore passes to SubscriptionVipIOS, and
 * the back button destroys the panel. Init has to run after the panel is created, because it is
 * what installs the click handlers.
 */
using UnityEngine;

public class UISubscriptionPanel : MonoBehaviour {

    public void Init(GameObject parent) {
        UIWidget bg = transform.Find("bg").GetComponent<UIWidget>();
        NGUIUIHelper.SetWidgetAnchor(parent, bg);

        // backbtn
        GameObject closeBackBtn = transform.Find("bg/BackBtn").gameObject;
        UIEventListener.Get(closeBackBtn).onClick = BackClick;

        // buybtn
        GameObject buyBtn = transform.Find("bg/BuyBtn").gameObject;
        UIEventListener.Get(buyBtn).onClick = BuyClick;

        GameObject ubBtn = transform.Find("bg/UnlockBtn").gameObject;
        UIEventListener.Get(ubBtn).onClick = UnlockClick;

        GameObject infoBtn = transform.Find("bg/InfoBtn").gameObject;
        UIEventListener.Get(infoBtn).onClick = InfoBtnClick;

        GameObject privatyBtn = transform.Find("bg/PrivatyBtn").gameObject;
        UIEventListener.Get(privatyBtn).onClick = PrivatyBtnClick;

        GameObject teamBtn = transform.Find("bg/TeamBtn").gameObject;
        UIEventListener.Get(teamBtn).onClick = TeamBtnClick;

        GameObject restoreBtn = transform.Find("bg/RestoreBtn").gameObject;
        UIEventListener.Get(restoreBtn).onClick = RestoreBtnClick;

        // On wide screens both top sprite groups are hidden, and the privacy and terms buttons
        // move by -20. Changing the top and bottom anchors by the same amount moves a widget
        // without changing its height.
        if (ComibilityHelper.IsWideScreen()) {
            transform.Find("bg/TopSprite1").gameObject.SetActive(false);
            transform.Find("bg/TopSprite2").gameObject.SetActive(false);
            privatyBtn.GetComponent<UIWidget>().topAnchor.absolute -= 20;
            privatyBtn.GetComponent<UIWidget>().bottomAnchor.absolute -= 20;

            teamBtn.GetComponent<UIWidget>().topAnchor.absolute -= 20;
            teamBtn.GetComponent<UIWidget>().bottomAnchor.absolute -= 20;
        } else if (ComibilityHelper.IsHeightScreen()) {
            buyBtn.GetComponent<UIWidget>().topAnchor.absolute += 70;
            buyBtn.GetComponent<UIWidget>().bottomAnchor.absolute += 70;
            ubBtn.GetComponent<UIWidget>().topAnchor.absolute += 70;
            ubBtn.GetComponent<UIWidget>().bottomAnchor.absolute += 70;

            privatyBtn.GetComponent<UIWidget>().topAnchor.absolute += 50;
            privatyBtn.GetComponent<UIWidget>().bottomAnchor.absolute += 50;

            teamBtn.GetComponent<UIWidget>().topAnchor.absolute += 50;
            teamBtn.GetComponent<UIWidget>().bottomAnchor.absolute += 50;

            restoreBtn.GetComponent<UIWidget>().topAnchor.absolute += 50;
            restoreBtn.GetComponent<UIWidget>().bottomAnchor.absolute += 50;

        }

        UILabel buyLabel0 = buyBtn.transform.Find("Label_0").GetComponent<UILabel>();
        UILabel buyLablel1 = buyBtn.transform.Find("Label_1").GetComponent<UILabel>();

        UILabel ubLabel0 = ubBtn.transform.Find("Label_0").GetComponent<UILabel>();
        UILabel ubLabel1 = ubBtn.transform.Find("Label_1").GetComponent<UILabel>();

			
        // The info, privacy, terms and restore buttons are hidden here, even though their handlers
        // and offsets were set above.
        infoBtn.SetActive(false);
        privatyBtn.SetActive(false);
        teamBtn.SetActive(false);
		restoreBtn.SetActive(false);

        // Only Label_0 on each purchase button gets text; the second label is hidden rather than
        // filled.
        buyLablel1.gameObject.SetActive(false);
        ubLabel1.gameObject.SetActive(false);

        buyLabel0.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("free_trial");

        ubLabel0.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("unlock_all");

        infoBtn.SetActive(false);
			


        // These labels sit under TopSprite2, which the wide-screen branch hides. Their text is set
        // either way but is only seen on other screens.
        UILabel enjoyUnlockAll = transform.Find("bg/TopSprite2/wenzi1").GetComponent<UILabel>();
        enjoyUnlockAll.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("unlock_all_pictures");

        UILabel remvoeAds = transform.Find("bg/TopSprite2/wenzi2").GetComponent<UILabel>();
        remvoeAds.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("remove_ads");

        UILabel unlimitedHints = transform.Find("bg/TopSprite2/wenzi3").GetComponent<UILabel>();
        unlimitedHints.text = LowPolyDataManager.Instance.dataLocalizationGroup.GetText("unlimited_hints");


        UITexture mainTexture = transform.Find("bg/MainTexture").GetComponent<UITexture>();
        // The panel shows the picture for the stage's current TID, taken from the shared texture
        // pool rather than loaded here.
        string TID = LowPolyStageManager.Instance.CurrentTID;
        mainTexture.mainTexture = UITexturePoolManager.Instance.GetTexture2D(TID);

    }

    public void InfoBtnClick(GameObject button) {
        LowPolyUIManager.Instance.ShowUIPrivacyPanel();

    }

    /// <summary>
    /// Opens the privacy policy page in the external browser through Application.OpenURL.
    /// </summary>
    public void PrivatyBtnClick(GameObject button) {
        Application.OpenURL("http://legal-pages.example/2018/01/privacy-policy.html");

    }

    /// <summary>
    /// Opens the terms of service page in the external browser the same way.
    /// </summary>
    public void TeamBtnClick(GameObject button) {
        Application.OpenURL("http://legal-pages.example/2018/01/terms-of-service.html");
    }

    public void RestoreBtnClick(GameObject button) {
        SubscriptionVipIOS.Instance.RestorePurchases();

    }

    public void UnlockClick(GameObject button) {
        SubscriptionVip.Instance.BuyLifeTimeVip();
    }

    public void BuyClick(GameObject button) {
        SubscriptionVip.Instance.BuySubscription();
    }

    /// <summary>
    /// The panel is detached before Destroy because Destroy only takes effect at the end of the
    /// frame. Without this, the panel would stay in the parent's hierarchy until then.
    /// </summary>
    public void Closed() {
        this.transform.SetParent(null);
        Destroy(gameObject);
    }

    public void BackClick(GameObject button) {
        this.Closed();
    }
		

}
