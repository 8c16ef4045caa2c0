/*
 * xUnit tests that start the game through TestGame and UnityHost with the GameDebug scene object's
 * DEBUG, TEST_SERVER_DATA and DELETELOCALDATA fields set from the start callback, then drive the
 * UI by clicks and frame runs. They check which pictures the gallery lists, which server URLs are
 * built, the top-bar debug buttons and the local data wipe. They also cover the midnight refresh,
 * the privacy panel's links, the TestUICanvas buttons, an AES round trip on a shipped pack, and
 * signed URLs checked against a freshly made RSA key. The private helpers re-read the scene on
 * each call, because the gallery and panels are rebuilt while a test runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

public class DebugTests
{
    const string Menu = "GameUIRoot/UIMenuPanel(Clone)/";

    /// <summary>
    /// Sets the three switches on the scene's GameDebug component. The tests pass it as
    /// TestGame.Start's callback, since no start option turns debug on.
    /// </summary>
    static void Switches(bool debug, bool testServer, bool deleteData = false)
    {
        GameDebug g = GameObject.Find("GameDebug").GetComponent<GameDebug>();
        g.DEBUG = debug;
        g.TEST_SERVER_DATA = testServer;
        g.DELETELOCALDATA = deleteData;
    }

    /// <summary>
    /// Looked up afresh on each use, so a rebuilt gallery is seen and not a stale transform.
    /// </summary>
    static Transform Gallery { get { return TestGame.Find(Menu + "GalleryScView/ListWrapper").transform; } }

    /// <summary>
    /// Goes through Transform.Find from GameUIRoot so the panel can be reached while inactive,
    /// which the activeSelf checks rely on.
    /// </summary>
    static Transform TopPanel { get { return TestGame.Find("GameUIRoot").transform.Find("UITopPanel(Clone)"); } }

    /// <summary>
    /// Counts the direct children of a node under the big image container that match the predicate.
    /// Cast&lt;Transform&gt; walks one level only.
    /// </summary>
    static int Count(string path, Func<Transform, bool> which)
    {
        return TestGame.Find("GameUIRoot/UIImagePanel/UIBigImageContainer/" + path).transform.Cast<Transform>().Count(which);
    }

    static int StaticPieces() { return Count("ItemParent", t => t.name == "UIStaticPiece(Clone)"); }

    /// <summary>
    /// Every gallery child, the ad tile included, must have a Loading child, or the lookup throws.
    /// The wait ends when none of them is active.
    /// </summary>
    static void WaitForThumbnails()
    {
        TestGame.RunUntil(() => Gallery.Cast<Transform>().All(t => !t.Find("Loading").gameObject.activeSelf), "the thumbnails");
    }

    [Fact]
    public void DebugMode_ListsEveryPicture_OpensTomorrowsWithoutAdsOrTutorial_TopPanelButtonsFinishAndReset()
    {
        // Debug mode passes the purchase checks, so no start option sets it; only the scene object's field does.
        Assert.Equal(2, Program.Main(new[] { "5", "--debug" }));
        TestGame.Start(null, false, () => Switches(true, true));
        Assert.Equal(8 + 1, Gallery.childCount); // every ranked picture (202, order 2, first) and the ad tile
        WaitForThumbnails();

        // Child 0 is 202, since its order 2 ranks first in debug mode.
        TestGame.Click(Gallery.GetChild(0).gameObject);
        TestGame.RunUntil(() => TopPanel.gameObject.activeSelf, "the game");
        Assert.Equal("202", LowPloyLevel.Instance.TID);
        // Half a second gives any interstitial or tutorial time to appear before the three checks
        // below.
        UnityHost.Run(0.5f); // no interstitial, no tutorial
        Assert.DoesNotContain(UnityHost.Log, line => line.Contains("Interstitial"));
        Assert.Null(TestGame.Find("GameUIRoot/UINovicePanel(Clone)"));
        Assert.False(LowPolyPlayer.Instance.GetShowNovice());

        GameObject showAll = TopPanel.Find("DebugShowAllPiecesBtn").gameObject;
        // With both switches on, the label joins the debug part and the test-server part. The
        // theory below shows each part alone.
        Assert.Equal("ShowAll AWS TEST", showAll.GetComponent<UILabel>().text);
        TestGame.Click(showAll);
        // Two static pieces means every piece of 202 is placed, which also marks the picture
        // finished.
        Assert.Equal(2, StaticPieces());
        Assert.True(LowPolyPlayer.Instance.GetPictureFinish("202"));
        // The finish flag clears within the click, but the placed pieces are removed over later
        // frames, hence the wait.
        TestGame.Click(TopPanel.Find("DebugResetBtn").gameObject);
        Assert.False(LowPolyPlayer.Instance.GetPictureFinish("202"));
        TestGame.RunUntil(() => StaticPieces() == 0, "the picture reset");
    }

    [Theory]
    [InlineData(false, false, null)]
    [InlineData(false, true, "AWS TEST")]
    [InlineData(true, false, "ShowAll")]
    public void Switches_ChooseTheServerTheGalleryAndTheDebugButtons(bool debug, bool testServer, string label)
    {
        TestGame.Start(null, false, () => Switches(debug, testServer));
        // The expected image and version URLs depend only on the test-server switch. The version
        // file's path also differs between the two servers.
        string cdn = testServer ? "https://cdn-test.example/test/" : "https://cdn-main.example/android_1024/";
        Assert.Equal(cdn + "data/106.lpab", AwsManager.Instance.GetImageUrl("106"));
        Assert.Equal(cdn + (testServer ? "json/ranking_color.json" : "classic/json/ranking_classic.json"), AwsManager.Instance.GetVersionUrl());
        // The server's list adds 106; without debug only the default set (order 0) is listed.
        Assert.Equal(debug ? 9 : 7, Gallery.childCount);
        WaitForThumbnails();

        GameObject showAll = TopPanel.Find("DebugShowAllPiecesBtn").gameObject;
        // The ShowAll button is shown when either switch is on. The reset button follows debug
        // alone.
        Assert.Equal(label != null, showAll.activeSelf);
        Assert.Equal(debug, TopPanel.Find("DebugResetBtn").gameObject.activeSelf);
        // When the button is hidden, its text stays "ShowAll". In row (false, true) it reads "AWS
        // TEST" without the debug part.
        Assert.Equal(label ?? "ShowAll", showAll.GetComponent<UILabel>().text);
    }

    [Fact]
    public void DeleteLocalData_WipesThePlayersDataAndAReleaseStartGoesOn()
    {
        // The first start returns its data folder, so the second start, with the wipe switch on
        // and debug off, reuses the same saved data.
        string data = TestGame.Start();
        LowPolyPlayer.Instance.SetPictureFinish("102", true);
        TestGame.Start(data, false, () => Switches(false, false, true));
        Assert.False(LowPolyPlayer.Instance.GetPictureFinish("102"));
        // Checking the file, not just the in-memory value, proves the wipe reached disk.
        Assert.DoesNotContain("PICTURE_FINISH_102", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    [Fact]
    public void Midnight_WhileTheGameRuns_UnlocksTheNextOrderAndRefreshesTheGallery()
    {
        TestGame.Start();
        // The first daily open unlocks order 1 (201) as new, so the daily order is 1 before the
        // clock is moved.
        DailyManager.Instance.FirstOpenDaily();
        Assert.Equal(6 + 1 + 1, Gallery.childCount); // the default set, 201 (order 1, new) and the ad tile
        // The game has been running since yesterday: the midnight it holds is a day old.
        typeof(DailyManager).GetField("_todayZeroTime", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(DailyManager.Instance, DateTime.Today.AddDays(-1));
        TestGame.RunUntil(() => LowPolyPlayer.Instance.GetDailyNewOrder() == 2, "the midnight refresh", 3f);
        // The last login date is stored as TimeHelper's integer form of the date, so today's
        // midnight must give the same value.
        Assert.Equal(TimeHelper.DateTimeToInt(DateTime.Today), LowPolyPlayer.Instance.GetLastLoginDate());
        Assert.Equal(6 + 2 + 1, Gallery.childCount);
        // The newest order is listed first: 202 carries the New mark, and 201 loses it.
        Assert.True(Gallery.GetChild(0).Find("New").gameObject.activeSelf);  // 202
        Assert.False(Gallery.GetChild(1).Find("New").gameObject.activeSelf); // 201, yesterday's
    }

    [Fact]
    public void PrivacyPanel_FromMyWorksInfoButton_OpensItsLinksAndContinueClosesIt()
    {
        TestGame.Start();
        TestGame.Click(TestGame.Find(Menu + "TopPanel/MyArtWorkBtn"));
        TestGame.Click(TestGame.Find(Menu + "InfoBtn"));
        Transform panel = TestGame.Find("GameUIRoot/UIPrivacyPanel(Clone)").transform;
        // Cleared so only the three clicks below are recorded, in click order.
        UnityHost.OpenedUrls.Clear();
        foreach (string btn in new[] { "btn1", "btn2", "btn3" })
            TestGame.Click(panel.Find("ScrollView/Grid/Content2/" + btn).gameObject);
        Assert.Equal(new[] { "https://support.apple.com/en-us/HT202039", "http://privacy-policy.example/2018/04/privacy-policy.html",
            "http://privacy-policy.example/2018/04/terms-of-service.html" }, UnityHost.OpenedUrls);
        // Opening a link leaves the panel up. Only ContinueBtn closes it.
        Assert.NotNull(TestGame.Find("GameUIRoot/UIPrivacyPanel(Clone)"));
        TestGame.Click(panel.Find("ContinueBtn").gameObject);
        Assert.Null(TestGame.Find("GameUIRoot/UIPrivacyPanel(Clone)"));
    }

    [Fact]
    public void TestUICanvas_ButtonsCyclePicturesToggleNumbersAndPlaceEveryPiece()
    {
        TestGame.Start(null, false, () => Switches(true, false));
        WaitForThumbnails(); // every picture's pack is in
        // A bare hierarchy, TestUICanvas/UITopPanel/{TestButton, NumberBtn, BackBtn}, is built
        // before Init runs, so the buttons exist under the names it is given.
        GameObject canvas = new GameObject("TestUICanvas");
        Transform buttons = new GameObject("UITopPanel").transform;
        buttons.SetParent(canvas.transform);
        foreach (string btn in new[] { "TestButton", "NumberBtn", "BackBtn" })
            new GameObject(btn).transform.SetParent(buttons);
        canvas.AddComponent<TestUICanvas>().Init();

        var all = LowPolyDataManager.Instance.dataPictureGroup.GetAllPictures();
        // The loop runs Count + 1 times. Each BackBtn click opens the next picture, and the last
        // click wraps around. With 8 pictures, clicks 0 to 7 expect all[0] to all[7], and click 8
        // expects all[0] again.
        for (int i = 0; i <= all.Count; i++)
        {
            TestGame.Click(buttons.Find("BackBtn").gameObject);
            Assert.Equal(all[i % all.Count], LowPloyLevel.Instance.TID);
        }
        // Counts the number labels that are shown, one per unplaced piece.
        Func<int> shown = () => Count("NumberParent", t => t.gameObject.activeSelf);
        int pieces = shown();
        Assert.True(pieces > 0);
        TestGame.Click(buttons.Find("NumberBtn").gameObject);
        Assert.Equal(0, shown());
        TestGame.Click(buttons.Find("NumberBtn").gameObject);
        Assert.Equal(pieces, shown());
        TestGame.Click(buttons.Find("TestButton").gameObject);
        // TestButton places every piece, so the static pieces equal the numbers shown before.
        Assert.Equal(pieces, StaticPieces());
    }

    [Fact]
    public void AesTool_WithTheShippedKey_DeciphersAPacksLevel()
    {
        UnityHost.Reset();
        UnityHost.ResourcesPath = Path.Combine(TestGame.Root, "Resources");
        // Loads pack 201 from the test CDN folder on disk, not through a request.
        AssetBundle pack = AssetBundle.LoadFromMemory(File.ReadAllBytes(Path.Combine(TestGame.Root, "start/cdn/test/data/201.lpab")));
        byte[] cipher = ((TextAsset)pack.LoadAsset("201_J.json", typeof(TextAsset))).bytes;
        string level = AESEncryptTool.Instance.Decipher(cipher);
        Assert.Equal(3, LitJson.JSON.Parse(level)["data_list"].Count);
        // Encrypting the plain text gives the very same Base64 as the original cipher. This holds
        // only if the tool encrypts a given input the same way each time.
        Assert.Equal(Convert.ToBase64String(cipher), AESEncryptTool.Instance.Encrypt(Encoding.UTF8.GetBytes(level)));
    }

    [Fact]
    public void SignedUrl_CarriesItsExpiryAndASignatureThePublicKeyVerifies()
    {
        using RSA rsa = RSA.Create(1024);
        AwsSignedUrl signer = new GameObject("AwsSignedUrl").AddComponent<AwsSignedUrl>();
        // Fills the private fields the signer reads, by reflection, since they have no setters.
        foreach (var (field, value) in new[] { ("priKeyXML", rsa.ToXmlString(true)), ("priKeyId", "KP1") }) // as the inspector sets them
            typeof(AwsSignedUrl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(signer, value);
        const string res = "https://cdn-main.example/android_1024/data/102.lpab";
        // Verify rebuilds the signed text by replacing RESOURCE and EXPIRES. It must match byte
        // for byte what the signer signed, or verification fails.
        const string policy = "{\"Statement\":[{\"Resource\":\"RESOURCE\",\"Condition\":{\"DateLessThan\":{\"AWS:EpochTime\":EXPIRES}}}]}";

        void Verify(string url, long seconds, string keyId)
        {
            Match m = Regex.Match(url, "^" + res + @"\?Expires=(\d+)&Signature=([-~_\w]+)&Key-Pair-Id=" + keyId + "$");
            Assert.True(m.Success, url);
            // The expiry must lie 0 to 5 seconds under now plus the duration. For example, a URL
            // signed with 600 seconds and checked 2 seconds later gives a difference of 598.
            Assert.InRange(long.Parse(m.Groups[1].Value) - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), seconds - 5, seconds);
            byte[] signed = Encoding.ASCII.GetBytes(policy.Replace("RESOURCE", res).Replace("EXPIRES", m.Groups[1].Value));
            // Undoes the URL-safe alphabet, mapping '-' to '+', '_' to '=' and '~' to '/', before
            // Base64 decoding.
            byte[] signature = Convert.FromBase64String(m.Groups[2].Value.Replace('-', '+').Replace('_', '=').Replace('~', '/'));
            // Checks an RSA PKCS#1 v1.5 signature over SHA-1 with the public half.
            Assert.True(rsa.VerifyData(signed, signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }

        // SignURL uses the fields set above and a 600-second life. The next call passes its own
        // key and id, and "days", "1" gives 86400 seconds.
        Verify(signer.SignURL(res), 600, "KP1");
        Verify(signer.CreateCannedPrivateURL(res, "days", "1", policy, rsa.ToXmlString(true), "KP2"), 86400, "KP2");
        // A negative duration returns an error message in place of a URL.
        Assert.StartsWith("Invalid time frame", signer.CreateCannedPrivateURL(res, "seconds", "-5", policy, rsa.ToXmlString(true), "KP2"));
    }
}
