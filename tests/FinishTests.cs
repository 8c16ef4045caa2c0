/*
 * Tests finishing picture 101 and what follows: the saved completion state, the daily unlock,
 * analytics, and the finish panel with its save, share, restart and back buttons. They also cover
 * the rate panel and its once-a-day rule, and Escape's quit dialog. Complete101 drags the two
 * pieces of 101 into place by sending the drag messages directly. OpenFinishPanel then clicks the
 * Finish button and waits past the interstitial, so the tests call them in that order after
 * TestGame.Start. The last theory checks the rating rule on player data alone, without starting
 * the game.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using StbImageSharp;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>Finishing a picture: completion, the finish panel and its buttons, the rate panel, quitting.</summary>
public class FinishTests
{
    const string Root = "GameUIRoot/";
    const string Top = Root + "UITopPanel(Clone)/";
    const string Panel = Root + "UIFinishPanel(Clone)";
    const string Rate = Root + "UIRatePanelLP(Clone)";
    const string Gallery = Root + "UIMenuPanel(Clone)/GalleryScView/ListWrapper";

    static string[] GalleryTIDs()
    {
        // Read also while the menu is hidden.
        return TestGame.Find("GameUIRoot").transform.Find(Gallery.Substring(Root.Length)).GetComponentsInChildren<UIMenuItem>(true).Select(TestGame.TIDOf).ToArray();
    }

    static bool Active(string path)
    {
        // The tests read a non-null result as the panel or button being present and shown.
        return TestGame.Find(path) != null;
    }

    /// <summary>Opens picture 101 and drags each piece from the tray to 30 units off its spot (within reach).</summary>
    static void Complete101()
    {
        TestGame.Tap("101");
        // Waits until both pieces of 101 are in the tray before dragging.
        TestGame.RunUntil(() => TestGame.Find("GameUIRoot").GetComponentsInChildren<UIPieceItem>().Length == 2, "the pieces");
        foreach (UIPieceItem piece in TestGame.Find("GameUIRoot").GetComponentsInChildren<UIPieceItem>())
        {
            GameObject go = piece.gameObject;
            go.SendMessage("OnPress", true);
            go.SendMessage("OnDragStart");
            // The first drag moves the piece up by 10. The second delta is taken from the position
            // after that move, so it lands the piece at its world spot plus (30, −30).
            go.SendMessage("OnDrag", new Vector2(0, 10));
            go.SendMessage("OnDrag", piece.GetWorldPos() + new Vector2(30, -30) - (Vector2)go.transform.localPosition);
            go.SendMessage("OnDragEnd");
            go.SendMessage("OnPress", false);
            // One frame after each drop, so it is handled before the next piece is picked up.
            UnityHost.Frame();
        }
        TestGame.RunUntil(() => Active(Top + "FinishBtn"), "the Finish button");
    }

    static void OpenFinishPanel()
    {
        TestGame.Click(TestGame.Find(Top + "FinishBtn"));
        // The panel is not up within the click. It appears only once the interstitial has closed.
        Assert.False(Active(Panel));
        TestGame.RunUntil(() => Active(Panel), "the finish panel");
        Assert.Contains("InterstitialAd closed", UnityHost.Log);
    }

    [Fact]
    public void CompletingAPictureSavesItOpensDailyAndTheFinishButtonShowsThePanelAfterAnAd()
    {
        TestGame.Start(null, true);
        // 201 is absent until a picture is finished. Finishing sets IS_OPEN_DAILY, which adds 201
        // to the gallery.
        Assert.DoesNotContain("201", GalleryTIDs());
        Complete101();

        Assert.Equal(1, PlayerPrefs.GetInt("PICTURE_FINISH_101", 0));
        // Progress 2 means both pieces are placed.
        Assert.Equal(2, PlayerPrefs.GetInt("PICTURE_PROGRESS_101", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("IS_OPEN_DAILY", 0));
        Assert.Contains("201", GalleryTIDs());
        foreach (string hidden in new[] { "HintBtn", "NumberBtn", "SettingBtn" })
        {
            Assert.False(Active(Top + hidden));
        }
        Assert.All(TestGame.Find(Root + "UIImagePanel/UIBigImageContainer/NumberParent").GetComponentsInChildren<UILabel>(true),
            l => Assert.False(l.gameObject.activeSelf));
        // Exactly one start event and one complete event for 101, in that order.
        Assert.Equal(new[] { "progression:Start:101", "progression:Complete:101" }, GameAnalytics.Events.Where(e => e.StartsWith("progression")));

        // Cleared so the interstitial check refers only to this opening.
        UnityHost.Log.Clear();
        OpenFinishPanel();
        Assert.Contains("InterstitialAd shown", UnityHost.Log);
        // Assert.Same: the panel shows the very pooled texture object, not a copy.
        Assert.Same(UITexturePoolManager.Instance.GetTexture2D("101"), TestGame.Find(Panel + "/FinishPicture").GetComponent<UITexture>().mainTexture);
        Assert.Same(Resources.Load("TextureBG/L_" + LowPolyDataManager.Instance.dataPictureGroup.GetImage("101").bg),
            TestGame.Find(Panel + "/bg").GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void FinishedPictureTappedByAVipOpensThePanelAtOnce()
    {
        // A VIP tapping a finished picture gets the panel at once. No interstitial is shown, and
        // the stage stays MENU.
        TestGame.Start(null, true, () => { LowPolyPlayer.Instance.SetPictureFinish("101", true); LowPolyPlayer.Instance.SetSVip(1); });
        UnityHost.Log.Clear();
        TestGame.Tap("101");
        Assert.True(Active(Panel));
        Assert.DoesNotContain(UnityHost.Log, l => l.Contains("Interstitial"));
        Assert.Equal(LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);
    }

    [Fact]
    public void SaveWritesThePictureOverItsBackgroundAndSharesHandItOn()
    {
        string data = TestGame.Start(null, true);
        Complete101();
        OpenFinishPanel();
        // The shipped art is all white: paint the picture a fifth-opaque red and its background blue.
        DataPicture picture = LowPolyDataManager.Instance.dataPictureGroup.GetImage("101");
        Paint(UITexturePoolManager.Instance.GetTexture2D("101"), new Color(1f, 0f, 0f, 0.2f));
        Paint(UITexturePoolManager.Instance.GetBgTexture2D(picture.bg), new Color(0f, 0f, 1f, 1f));

        TestGame.Click(TestGame.Find(Panel + "/SaveBtn"));
        // Exactly one PNG must be written to the Gallery folder under the data path.
        string png = Assert.Single(Directory.GetFiles(Path.Combine(data, "Gallery"), "*.png"));
        ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(png), ColorComponents.RedGreenBlueAlpha);
        Assert.Equal((512, 512), (image.Width, image.Height));
        // Red at alpha 0.2 over opaque blue blends to R = 0.2 × 255 = 51, G = 0, B = 0.8 × 255 =
        // 204 and A = 255, on every one of the 512 × 512 pixels.
        Assert.Equal(Enumerable.Repeat(new byte[] { 51, 0, 204, 255 }, 512 * 512).SelectMany(b => b), image.Data);
        Assert.Equal("Saved to your gallery.", TestGame.Find(Root + "UITextTips(Clone)/Sprite/Label").GetComponent<UILabel>().text);

        TestGame.Click(TestGame.Find(Panel + "/InsBtn"));
        Assert.Equal(512, SPInstagram.LastShared.width);
        // A background the game has no art for leaves the picture as it is.
        picture.bg = 99;
        TestGame.Click(TestGame.Find(Panel + "/ShareBtn"));
        Assert.Equal(512, UniShare.LastShared.height);
        // Every pixel keeps the picture's own red at alpha 0.2, with no blue mixed in.
        Assert.All(UniShare.LastShared.GetPixels(), c => Assert.Equal(new Color(1f, 0f, 0f, 0.2f), c));
        // Sharing leaves the finish panel open.
        Assert.True(Active(Panel));
    }

    static void Paint(Texture2D texture, Color color)
    {
        texture.SetPixels(Enumerable.Repeat(color, texture.width * texture.height).ToArray());
    }

    [Fact]
    public void RestartResetsThePictureAndOpensItAgain()
    {
        TestGame.Start(null, true);
        Complete101();
        OpenFinishPanel();

        TestGame.Click(TestGame.Find(Panel + "/RefershBtn"));
        // Half a second lets the restart close the panel and reload the picture.
        UnityHost.Run(0.5f);
        Assert.False(Active(Panel));
        // The default of 1 makes a missing key fail, so the restart must write 0 for both keys.
        Assert.Equal(0, PlayerPrefs.GetInt("PICTURE_FINISH_101", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("PICTURE_PROGRESS_101", 1));
        Assert.Equal(LowPolyStageManager.STAGE.GAME, LowPolyStageManager.Instance.stage);
        // Both pieces are back in the tray and none is on the image.
        Assert.Equal(2, TestGame.Find(Root + "UIPiecesPanel/BottomContainer/ScrollView/Grid").GetComponentsInChildren<UIPieceItem>().Length);
        Assert.Empty(TestGame.Find(Root + "UIImagePanel/UIBigImageContainer/ItemParent").GetComponentsInChildren<UIPieceItem>(true));
        Assert.False(Active(Top + "FinishBtn"));
        Assert.True(Active(Top + "HintBtn"));
    }

    [Fact]
    public void BackFromTheFinishPanelAsksForARatingOncePerDayThenReturnsToTheMenu()
    {
        TestGame.Start(null, true);
        Complete101();
        OpenFinishPanel();

        long before = TimeHelper.GetCurrentRealTimestamp();
        TestGame.Click(TestGame.Find(Panel + "/BackBtn"));
        // The rate time is a millisecond timestamp, so the 5000 allows five seconds between the
        // click and the check.
        Assert.InRange(long.Parse(PlayerPrefs.GetString("LAST_RATE_TIME", "0")), before, before + 5000);
        // Clicking Star_2 selects stars 0 to 2, three in all.
        TestGame.Click(TestGame.Find(Rate + "/MiddleImage/Star_2"));
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(i <= 2, TestGame.Find(Rate + "/MiddleImage/Star_" + i).transform.Find("Selected").gameObject.activeSelf);
        }
        TestGame.Click(TestGame.Find(Rate + "/ButtonSubmit"));
        Assert.False(Active(Rate));
        Assert.False(Active(Panel));
        // A three-star submit closes the panel but leaves IS_RATE at 0. The five-star default in
        // the theory below sets it to 1.
        Assert.Equal(0, PlayerPrefs.GetInt("IS_RATE", 0));
        Assert.Equal(LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);
        Assert.True(Active(Gallery));

        // Tapped in the gallery, the finished picture opens the panel again; back no longer asks.
        TestGame.Tap("101");
        TestGame.RunUntil(() => Active(Panel), "the finish panel");
        TestGame.Click(TestGame.Find(Panel + "/BackBtn"));
        // The rate time was stored less than a day ago, so back goes straight to the menu without
        // the rate panel.
        Assert.False(Active(Rate));
        Assert.False(Active(Panel));
    }

    [Theory]
    [InlineData("ButtonSubmit", 1, true, false)]   // five stars, the default
    [InlineData("TitleText_2", 1, false, true)]    // don't ask again
    [InlineData("ButtonCancel", 0, false, true)]
    public void RatePanelButtons(string button, int rated, bool opensStore, bool closes)
    {
        TestGame.Start(null, true);
        int closed = 0;
        // The callback counts how often the panel reports closing.
        LowPolyUIManager.Instance.ShowUIRatePanel(() => closed++);
        TestGame.Click(TestGame.Find(Rate + "/" + button));
        Assert.Equal(rated, PlayerPrefs.GetInt("IS_RATE", 0));
        // Only the five-star submit opens the store's rating URL.
        Assert.Equal(opensStore, UnityHost.OpenedUrls.Contains(LowPolySDKConstant.Instance.RATE_URL));
        Assert.Equal(closes, !Active(Rate));
        Assert.Equal(closes ? 1 : 0, closed);
    }

    [Fact]
    public void EscapeOnTheMenuAsksToQuitButIsIgnoredDuringPlay()
    {
        TestGame.Start(null, true);
        TestGame.Tap("101");
        UnityHost.PressKey(KeyCode.Escape);
        // Escape during play is ignored; 0.3 seconds gives a confirm panel time to appear if it
        // were going to.
        UnityHost.Run(0.3f);
        Assert.False(Active(Root + "UIConfirmPanel(Clone)"));
        TestGame.Click(TestGame.Find(Top + "BackBtn"));

        UnityHost.PressKey(KeyCode.Escape);
        // On the menu, one frame is enough for the quit dialog.
        UnityHost.Frame();
        Assert.Equal("Exit", TestGame.Find(Root + "UIConfirmPanel(Clone)/TitleText").GetComponent<UILabel>().text);
        Assert.Equal("Do you want to quit the game?", TestGame.Find(Root + "UIConfirmPanel(Clone)/ContentText").GetComponent<UILabel>().text);
        Assert.False(UnityHost.QuitRequested);
        TestGame.Click(TestGame.Find(Root + "UIConfirmPanel(Clone)/ButtonConfirm"));
        Assert.True(UnityHost.QuitRequested);
        Assert.Null(TestGame.Find(Root + "UIConfirmPanel(Clone)"));
    }

    [Theory]
    [InlineData(false, -1, true)]    // never asked
    [InlineData(true, -1, false)]    // rated
    [InlineData(false, 23, false)]   // asked less than a day ago
    [InlineData(false, 25, true)]
    public void RatingMayBeAskedOnlyUnratedAndADayAfterAsking(bool rated, int hoursAgo, bool expected)
    {
        // A fresh host and data folder without a game start, so only the player data decides the
        // result.
        UnityHost.Reset();
        UnityHost.PersistentDataPath = TestGame.NewDataFolder();
        LowPolyPlayer.Instance.SetRate(rated);
        if (hoursAgo >= 0)
        {
            // Hours become milliseconds. Twenty-three hours is 82,800,000 ms, under a day, so the
            // answer is false. Twenty-five hours is over a day, so it is true.
            LowPolyPlayer.Instance.SetLastRateTime(TimeHelper.GetCurrentRealTimestamp() - hoursAgo * 3600000L);
        }
        Assert.Equal(expected, LowPolyPlayer.Instance.IsCanShowRate());
    }
}
