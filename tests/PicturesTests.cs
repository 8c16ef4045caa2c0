using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>Pictures: the gallery (packs bundled, cached, downloaded), marks, ad tile, daily rule, version check, my works.</summary>
public class PicturesTests
{
    const string Menu = "GameUIRoot/UIMenuPanel(Clone)";
    const string Gallery = Menu + "/GalleryScView/ListWrapper";
    const string MyWorks = Menu + "/MyArtWorkScView/ListWrapper";
    const string Defaults = "101,102,103,104,105,106";

    static Transform[] Items(string list)
    {
        Transform t = TestGame.Find(list).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
    }

    static bool Active(Transform item, string path)
    {
        return item.Find(path).gameObject.activeSelf;
    }

    /// <summary>The TIDs a list shows in order, the ad tile as "ad".</summary>
    static string Shown(string list)
    {
        return string.Join(",", Items(list).Select(i => Active(i, "AdSprite") ? "ad" : TestGame.TIDOf(i.GetComponent<UIMenuItem>())));
    }

    static Transform Item(string list, string TID)
    {
        return Items(list).First(i => TestGame.TIDOf(i.GetComponent<UIMenuItem>()) == TID && !Active(i, "AdSprite"));
    }

    static Texture Cover(Transform item)
    {
        return item.Find("Texture").GetComponent<UITexture>().mainTexture;
    }

    /// <summary>The spinner is gone and the pack's cover shows.</summary>
    static bool Loaded(Transform item)
    {
        return !Active(item, "Loading") && Cover(item) != null && Cover(item).name == TestGame.TIDOf(item.GetComponent<UIMenuItem>()) + "_C";
    }

    static void WaitCovers(string list)
    {
        TestGame.RunUntil(() => Items(list).Where(i => !Active(i, "AdSprite")).All(Loaded), "the covers");
    }

    static string Marks(Transform item)
    {
        return string.Join(",", new[] { "Vip", "Video", "New", "CountDown" }.Where(m => Active(item, m)));
    }

    static string[] Cached(string data)
    {
        return Directory.GetFiles(Path.Combine(data, "Image", "Android")).Select(Path.GetFileName).OrderBy(f => f).ToArray();
    }

    [Fact]
    public void GalleryLoadsBundledAndDownloadedPacksWithMarksAndAdTile()
    {
        string data = TestGame.Start();

        // The CDN's list adds 106; each picture spins until its pack is parsed.
        Assert.Equal(Defaults + ",ad", Shown(Gallery));
        Transform[] items = Items(Gallery);
        Assert.All(items.Take(6), i => Assert.True(Active(i, "Loading/Icon") && Cover(i) == null));
        // The list drops 106 while it downloads: its cell becomes the ad tile and keeps the ad.
        TestGame.Find(Menu).GetComponent<UIListLoopGallery>().Refersh(Defaults.Split(',').Take(5).ToList());
        TestGame.RunUntil(() => UITexturePoolManager.Instance.IsLoadTexture2D("106"), "the download of 106");
        Assert.StartsWith("pixel_ad_", Cover(items[5]).name);
        LowPolyUIManager.Instance.UIMenuPanel.RefershGalleryScView();
        items = Items(Gallery);
        WaitCovers(Gallery);
        Assert.All(items.Take(6), i => Assert.Equal(new Color(0, 0, 0, 1), i.Find("Texture").GetComponent<UITexture>().color));
        Assert.Equal(new[] { "", "", "", "Vip", "Video", "" }, items.Take(6).Select(Marks));
        // 101 came from the package; the others were downloaded and kept.
        Assert.Equal(new[] { "102.lpab", "103.lpab", "104.lpab", "105.lpab", "106.lpab" }, Cached(data));

        Transform ad = items[6];
        Assert.StartsWith("pixel_ad_", Cover(ad).name);
        Assert.Equal("", Marks(ad));
        Assert.False(Active(ad, "Loading"));
        TestGame.Click(ad.gameObject);
        Assert.Equal(LowPolySDKConstant.Instance.AD_URL, Assert.Single(UnityHost.OpenedUrls));

        // Finishing the first picture calls this: today's daily picture joins the gallery, marked new.
        DailyManager.Instance.FirstOpenDaily();
        Assert.Equal("201," + Defaults + ",ad", Shown(Gallery));
        WaitCovers(Gallery);
        Assert.Equal("New", Marks(Item(Gallery, "201")));
        Assert.Equal(1, PlayerPrefs.GetInt("DAILYNEW_ORDER"));
    }

    /// <summary>A typed drag on a picture scrolls its list, which springs back within its bounds, and slides the open setting popup out.</summary>
    static void DragScrolls(string list)
    {
        Transform popup = TestGame.Find(Menu + "/TopPanel/SettingPopUp").transform;
        TestGame.Click(TestGame.Find(Menu + "/TopPanel/SettingBtn"));
        TestGame.RunUntil(() => popup.localPosition.x == 0f, "the popup sliding in");
        Transform view = TestGame.Find(list).transform.parent;
        float y = view.localPosition.y;
        Program.Feed(("drag " + list + "/UIMenuItem_1 0 300").Split(' '));
        Assert.Equal(y + 300f, view.localPosition.y);
        TestGame.RunUntil(() => popup.localPosition.x == 200f, "the popup sliding out");
        // Two columns of 458: the gallery's four rows are 12 taller than the clip, My Works' one row is not.
        TestGame.RunUntil(() => view.localPosition.y == y + (list == Gallery ? 12f : 0f), "the list springing back within its bounds");
    }

    [Fact]
    public void MyWorksListsPlayedPicturesNewestFirstAndGalleryTabComesBack()
    {
        // Played before: 103, and earlier 999, which the list no longer has.
        TestGame.Start(configure: () => PlayerPrefs.SetString("MY_PICTURE_LIST", "103;999"));
        WaitCovers(Gallery);
        DragScrolls(Gallery);
        TestGame.Click(Item(Gallery, "102").gameObject);
        Assert.Equal(LowPolyStageManager.STAGE.GAME, LowPolyStageManager.Instance.stage);
        TestGame.Click(TestGame.Find("GameUIRoot/UITopPanel(Clone)/BackBtn"));
        TestGame.RunUntil(() => TestGame.Find(Menu) != null, "the menu");

        TestGame.Click(TestGame.Find(Menu + "/TopPanel/MyArtWorkBtn"));
        Assert.Null(TestGame.Find(Gallery));
        Assert.Equal("102,103", Shown(MyWorks));
        DragScrolls(MyWorks);
        Assert.All(Items(MyWorks), i => Assert.True(Loaded(i)));
        Assert.True(TestGame.Find(Menu + "/TopPanel/MyArtWorkBtn/Sprite").GetComponent<UISprite>().enabled);
        Assert.False(TestGame.Find(Menu + "/TopPanel/GalleryBtn/Sprite").GetComponent<UISprite>().enabled);

        TestGame.Click(TestGame.Find(Menu + "/TopPanel/GalleryBtn"));
        Assert.Null(TestGame.Find(MyWorks));
        Assert.Equal(Defaults + ",ad", Shown(Gallery));
        Assert.True(TestGame.Find(Menu + "/TopPanel/GalleryBtn/Sprite").GetComponent<UISprite>().enabled);
    }

    [Theory]
    // Daily mode is open (a picture was finished). The same day keeps the order.
    [InlineData(false, 0, 1, 1, "201," + Defaults, "201")]
    // A later day unlocks the next order.
    [InlineData(false, 1, 1, 2, "202,201," + Defaults, "202")]
    // Past the last order (2) it stays one past it: every picture, none new.
    [InlineData(false, 1, 3, 3, "202,201," + Defaults, null)]
    // Debug lists every picture; tomorrow's (202) shows its countdown.
    [InlineData(true, 0, 1, 1, "202,201," + Defaults, "201")]
    public void DailyRuleUnlocksOneOrderPerDay(bool debug, int lastLoginDaysAgo, int storedOrder, int order, string shown, string isNew)
    {
        int today = TimeHelper.DateTimeToInt(DateTime.Today);
        TestGame.Start(configure: () =>
        {
            GameObject.Find("GameDebug").GetComponent<GameDebug>().DEBUG = debug;
            PlayerPrefs.SetInt("IS_OPEN_DAILY", 1);
            PlayerPrefs.SetInt("DAILYNEW_ORDER", storedOrder);
            PlayerPrefs.SetInt("LAST_LOGIN_DATE", TimeHelper.DateTimeToInt(DateTime.Today.AddDays(-lastLoginDaysAgo)));
        });

        Assert.Equal(order, PlayerPrefs.GetInt("DAILYNEW_ORDER"));
        Assert.Equal(today, PlayerPrefs.GetInt("LAST_LOGIN_DATE"));
        Assert.Equal(shown + ",ad", Shown(Gallery));
        Assert.Equal(isNew == null ? new string[0] : new[] { isNew }, Items(Gallery).Where(i => Active(i, "New")).Select(i => TestGame.TIDOf(i.GetComponent<UIMenuItem>())));
        Transform tomorrow = Items(Gallery).FirstOrDefault(i => Active(i, "CountDown"));
        Assert.Equal(debug, tomorrow != null);
        if (debug)
        {
            UnityHost.Frame();
            Assert.Equal("202", TestGame.TIDOf(tomorrow.GetComponent<UIMenuItem>()));
            Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d$"), tomorrow.Find("CountDown").GetComponent<UILabel>().text);
        }
    }

    [Fact]
    public void SavedListAndCachedPacksServeTheNextStartOffline()
    {
        string data = TestGame.Start();
        WaitCovers(Gallery);
        Assert.Equal(File.ReadAllBytes(Path.Combine(TestGame.Root, "start", "cdn", "android_1024", "classic", "json", "ranking_classic.json")),
            File.ReadAllBytes(Path.Combine(data, "DataConfig", "ranking_classic.json")));

        string real = UnityHost.CdnUrl;
        string partly = Path.Combine(data, "Image", "Android", "103.lpab");
        File.WriteAllBytes(partly, File.ReadAllBytes(partly).Take(100).ToArray());

        TestGame.Start(data, offline: true);
        Assert.Equal(Defaults + ",ad", Shown(Gallery));
        // The partly written pack fails and is dropped; a tap downloads it again.
        Transform item = Item(Gallery, "103");
        TestGame.RunUntil(() => Active(item, "Loading/Failed"), "the failed mark");
        Assert.False(File.Exists(partly));
        UnityHost.CdnUrl = real;
        TestGame.Click(item.gameObject);
        WaitCovers(Gallery);
        Assert.DoesNotContain(UnityHost.Log, l => l.StartsWith("download asset bundle failed"));
        Assert.True(File.Exists(partly));
    }

    [Theory]
    [InlineData(null)]                 // offline
    [InlineData("http://127.0.0.1:1")] // reachable, but nothing answers
    public void FailedCdnKeepsLocalListAndAFailedDownloadRetriesOnTap(string cdn)
    {
        string real = null;
        string data = TestGame.Start(configure: () => { real = UnityHost.CdnUrl; UnityHost.CdnUrl = cdn; });

        // The version check failed: the local list (without 106) stays and nothing is saved.
        Assert.Equal("101,102,103,104,105,ad", Shown(Gallery));
        Assert.False(File.Exists(Path.Combine(data, "DataConfig", "ranking_classic.json")));
        Transform item = Item(Gallery, "102");
        TestGame.RunUntil(() => Active(item, "Loading/Failed"), "the failed mark");
        Assert.False(Active(item, "Loading/Icon"));
        TestGame.RunUntil(() => Loaded(Item(Gallery, "101")), "the bundled cover");

        UnityHost.CdnUrl = real;
        TestGame.Click(item.gameObject);
        Assert.True(Active(item, "Loading/Icon"));
        Assert.False(Active(item, "Loading/Failed"));
        TestGame.RunUntil(() => Loaded(item), "the downloaded cover");
        Assert.Equal(LowPolyStageManager.STAGE.MENU, LowPolyStageManager.Instance.stage);
        Assert.Contains("102.lpab", Cached(data));
    }
}
