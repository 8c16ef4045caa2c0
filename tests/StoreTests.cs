/*
 * Drives the store and ad flow through the running game. Tapping picture 104 while not VIP opens
 * the subscription panel. Its buttons either log a failed purchase, when
 * UnityPurchasing.ApprovePurchase has not been called for that product, or set the VIP or SVIP
 * pref, send an analytics event and close the panel. Another test seeds VIP, SVIP and ORDER_TIME
 * through the start callback to check expiry. The last test follows the order of interstitial,
 * tutorial, banner and finish panel around opening pictures. Every test begins with
 * TestGame.Start, which clears the state left by earlier tests.
 */
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>Store and ads: the subscription panel, purchases (unpaid unless approved), expiry, interstitial and banner.</summary>
public class StoreTests
{
    const string Panel = "GameUIRoot/UISubscriptionPanel(Clone)";
    const string Gallery = "GameUIRoot/UIMenuPanel(Clone)/GalleryScView/ListWrapper";
    /// <summary>
    /// Subscription lifetime in milliseconds, used to place ORDER_TIME exactly at or just inside
    /// the expiry edge.
    /// </summary>
    static readonly long Valid = LowPolyConfig.SUBSCRIPTION_VALID_MILLISCEOND;

    /// <summary>
    /// GameObject.Find returns null for an absent or inactive path, so a missing label fails here
    /// with a null reference.
    /// </summary>
    static string Text(string path)
    {
        return TestGame.Find(Panel + "/" + path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void VipPictureOpensThePanelWhosePurchasesStayUnpaid()
    {
        TestGame.Start();
        TestGame.Tap("104");
        // The panel may appear only after later frames, so frames run until it exists.
        TestGame.RunUntil(() => TestGame.Find(Panel) != null, "the subscription panel");
        Assert.Equal("Free Trial", Text("bg/BuyBtn/Label_0"));
        Assert.Equal("Unlock All", Text("bg/UnlockBtn/Label_0"));
        Assert.Equal("Unlock all pictures", Text("bg/TopSprite2/wenzi1"));
        Assert.Equal("Remove ads", Text("bg/TopSprite2/wenzi2"));
        Assert.Equal("Unlimited hints", Text("bg/TopSprite2/wenzi3"));
        Assert.NotNull(TestGame.Find(Panel + "/bg/MainTexture").GetComponent<UITexture>().mainTexture);
        // Assert.Same requires the very texture instance from the pool for 104, not merely an
        // equal one.
        Assert.Same(UITexturePoolManager.Instance.GetTexture2D("104"), TestGame.Find(Panel + "/bg/MainTexture").GetComponent<UITexture>().mainTexture);
        // These must not be found, which for GameObject.Find means each one is either absent or
        // inactive.
        foreach (string hidden in new[] { "InfoBtn", "PrivatyBtn", "TeamBtn", "RestoreBtn", "BuyBtn/Label_1", "UnlockBtn/Label_1" })
        {
            Assert.Null(TestGame.Find(Panel + "/bg/" + hidden));
        }

        TestGame.Click(TestGame.Find(Panel + "/bg/BuyBtn"));
        TestGame.Click(TestGame.Find(Panel + "/bg/UnlockBtn"));
        // Without approval, both products log a failed purchase, and the panel, both prefs,
        // analytics and stage all stay unchanged.
        Assert.Contains(UnityHost.Log, l => l.Contains("purchase failed: " + LowPolySDKConstant.Instance.SUBSCRIPTION_VIP));
        Assert.Contains(UnityHost.Log, l => l.Contains("purchase failed: " + LowPolySDKConstant.Instance.LIFETIME_VIP));
        Assert.NotNull(TestGame.Find(Panel));
        Assert.Equal(0, PlayerPrefs.GetInt("VIP", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("SVIP", 0));
        Assert.DoesNotContain(GameAnalytics.Events, e => e.Contains("vip"));
        Assert.Equal(LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);

        TestGame.Click(TestGame.Find(Panel + "/bg/BackBtn"));
        Assert.Null(TestGame.Find(Panel));
    }

    [Theory]
    [InlineData("BuyBtn", "VIP", "design:vip:104")]
    [InlineData("UnlockBtn", "SVIP", "design:svip:104")]
    public void ApprovedPurchaseUnlocksEveryPictureWithoutAds(string button, string key, string analytics)
    {
        TestGame.Start();
        TestGame.Tap("104");
        // BuyBtn buys the subscription and sets VIP; UnlockBtn buys the lifetime product and sets
        // SVIP.
        bool subscription = key == "VIP";
        // Approval is registered before the click so that this purchase completes.
        UnityPurchasing.ApprovePurchase(subscription ? LowPolySDKConstant.Instance.SUBSCRIPTION_VIP : LowPolySDKConstant.Instance.LIFETIME_VIP);
        // Taken before the click so that ORDER_TIME can be bounded on both sides.
        long before = TimeHelper.GetCurrentRealTimestamp();
        TestGame.Click(TestGame.Find(Panel + "/bg/" + button));

        Assert.Null(TestGame.Find(Panel));
        Assert.Equal(1, PlayerPrefs.GetInt(key, 0));
        Assert.Contains(analytics, GameAnalytics.Events);
        string time = PlayerPrefs.GetString("ORDER_TIME", "");
        if (subscription)
        {
            Assert.InRange(long.Parse(time), before, TimeHelper.GetCurrentRealTimestamp());
        }
        else
        {
            // A lifetime unlock writes no ORDER_TIME, so the empty default comes back.
            Assert.Equal("", time);
        }

        // Now the VIP picture opens a game, with neither interstitial nor banner, and no hint count.
        TestGame.Tap("104");
        Assert.Equal(LowPolyStageManager.STAGE.GAME, LowPolyStageManager.Instance.stage);
        // 1.5 seconds of frames give any ad time to appear before the counts are checked.
        UnityHost.Run(1.5f);
        Assert.Equal(0, InterstitialAd.ShownCount);
        Assert.False(BannerView.IsShowing);
        TestGame.Click(TestGame.Find("GameUIRoot/UITopPanel(Clone)/HintBtn"));
        Assert.True(LowPolyPlayer.Instance.GetTipsOn());
        Assert.Null(TestGame.Find("GameUIRoot/UITopPanel(Clone)/HintBtn/Count"));
    }

    /// <summary>
    /// A start clears a subscription bought SUBSCRIPTION_VALID_MILLISCEOND ago (offset 0) but keeps one a minute
    /// younger; the lifetime unlock (SVIP) makes the player VIP whatever the time.
    /// </summary>
    [Theory]
    [InlineData(1, 0, 0, false)]
    [InlineData(1, 0, -60000, true)]
    [InlineData(0, 1, 0, true)]
    public void StartExpiresAnOldSubscription(int vip, int svip, long offset, bool vipAfter)
    {
        // A new folder and online: the callback seeds the prefs inside the start, so the expiry
        // check sees them.
        TestGame.Start(null, false, () =>
        {
            PlayerPrefs.SetInt("VIP", vip);
            PlayerPrefs.SetInt("SVIP", svip);
            // ORDER_TIME is now minus Valid minus offset. Offset 0 puts the order exactly Valid ms
            // ago, which expires it; offset -60000 makes it 60000 ms younger, so it is kept.
            PlayerPrefs.SetString("ORDER_TIME", (TimeHelper.GetCurrentRealTimestamp() - Valid - offset).ToString());
        });
        // Expiry only ever clears VIP; SVIP is kept, and with SVIP 1 the player still counts as
        // VIP even when VIP is 0.
        Assert.Equal(vipAfter ? vip : 0, PlayerPrefs.GetInt("VIP", 0));
        Assert.Equal(svip, PlayerPrefs.GetInt("SVIP", 0));
        TestGame.Tap("104");
        // A player who is not VIP gets the panel and stays in MENU; a VIP player gets a game.
        Assert.Equal(!vipAfter, TestGame.Find(Panel) != null);
        Assert.Equal(vipAfter ? LowPolyStageManager.STAGE.GAME : LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);
    }

    [Fact]
    public void InterstitialBeforeAGameAndAFinishThenTheBanner()
    {
        // Marks 102 finished before the start, so tapping it later leads to the finish panel.
        TestGame.Start(null, false, () => PlayerPrefs.SetInt("PICTURE_FINISH_102", 1));
        TestGame.Tap("101");
        Assert.Equal(LowPolyStageManager.STAGE.GAME, LowPolyStageManager.Instance.stage);
        // The stage is already GAME, yet the tutorial must wait until the interstitial has been
        // shown.
        TestGame.RunUntil(() => InterstitialAd.ShownCount == 1, "the interstitial");
        Assert.Null(TestGame.Find("GameUIRoot/UINovicePanel(Clone)"));
        TestGame.RunUntil(() => TestGame.Find("GameUIRoot/UINovicePanel(Clone)") != null, "the tutorial after the interstitial");
        // 0.8 s after the tutorial the banner is still hidden, and it must show within the
        // following second.
        UnityHost.Run(0.8f);
        Assert.False(BannerView.IsShowing);
        TestGame.RunUntil(() => BannerView.IsShowing, "the banner", 1f);
        // The shown interstitial is released; the banner ends at the bottom of the screen.
        Assert.Contains("InterstitialAd destroyed", UnityHost.Log);
        // The banner is logged at y 595 dp with a height of 45 dp, so its lower edge is at 640 dp.
        Assert.Contains("Banner shown at 0,595 dp, 360x45 dp", UnityHost.Log);

        // Going back to the menu must also hide the banner.
        TestGame.Click(TestGame.Find("GameUIRoot/UITopPanel(Clone)/BackBtn"));
        Assert.Equal(LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);
        Assert.False(BannerView.IsShowing);

        // A finished picture: the interstitial first, the finish panel once it closes.
        TestGame.Tap("102");
        // Opening a second picture shows a second interstitial, and the finish panel must not
        // exist before it has been shown.
        TestGame.RunUntil(() => InterstitialAd.ShownCount == 2, "the second interstitial");
        Assert.Null(TestGame.Find("GameUIRoot/UIFinishPanel(Clone)"));
        TestGame.RunUntil(() => TestGame.Find("GameUIRoot/UIFinishPanel(Clone)") != null, "the finish panel");
    }
}
