/*
 * Runs a full start against the local CDN replacement and checks the menu tabs, the startup log
 * lines, the saved VERSION_CODE, the daily reminder and the SDK readiness. It then starts twice
 * more offline on the same data folder. The second start shows that the My Works list and the
 * gallery list saved by the first start's version check survive without a network. The third start
 * sets a new version string and culture through the configure callback, which TestGame.Start hands
 * to GameHost.Start after its static resets.
 */
using System;
using System.Globalization;
using UnityEngine;
using UTNotifications;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>
/// A single long scenario, because each later start reuses the data folder that the first start
/// returned.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsMenuSchedulesReminderAndKeepsDataOnNextOfflineStart()
    {
        string data = TestGame.Start();

        Assert.Null(GameObject.Find("GameUIRoot").transform.Find("UILoadingPanel(Clone)"));
        Transform menu = TestGame.Find("GameUIRoot/UIMenuPanel(Clone)").transform;
        Assert.True(menu.Find("GalleryScView/ListWrapper").gameObject.activeSelf);
        Assert.False(menu.Find("MyArtWorkScView/ListWrapper").gameObject.activeSelf);
        Assert.True(menu.Find("TopPanel/GalleryBtn/Sprite").GetComponent<UISprite>().enabled);
        Assert.False(menu.Find("TopPanel/MyArtWorkBtn/Sprite").GetComponent<UISprite>().enabled);
        Assert.Equal("Gallery", menu.Find("TopPanel/GalleryBtn/Label").GetComponent<UILabel>().text);
        Assert.Equal("My Works", menu.Find("TopPanel/MyArtWorkBtn/Label").GetComponent<UILabel>().text);
        // The CDN's list adds 106 to the five default pictures; the ad tile comes last.
        AssertGallery(6);

        Assert.Contains("PackageName:com.color.by.number.lowpoly", UnityHost.Log);
        Assert.Contains("Version:1.0_1", UnityHost.Log);
        Assert.Contains("SDKType:ANDROID_VERSION", UnityHost.Log);
        Assert.Equal(1f, PlayerPrefs.GetFloat("VERSION_CODE"));

        ScheduledNotification reminder = Assert.Single(Manager.Instance.ScheduledNotifications);
        DateTime due = DateTime.Today.AddDays(1).AddHours(20);
        // FireTime is trimmed to whole seconds by subtracting its sub-second ticks. A time of
        // 20:00:00.734 becomes 20:00:00, which must equal 20:00 tomorrow in local time.
        Assert.Equal(due, reminder.FireTime.AddTicks(-(reminder.FireTime.Ticks % TimeSpan.TicksPerSecond)));
        // 86400 seconds is one day, so the reminder repeats daily.
        Assert.Equal(86400, reminder.IntervalSeconds);
        Assert.Equal("New picture", reminder.Title);

        Assert.NotNull(SubscriptionVip.Instance.extensions);
        Assert.True(SDKAppodeal.Instance.IsCanShowRewardedVideo());

        // Added before the offline restart, so reading it back afterwards proves the list was
        // saved to the data folder.
        LowPolyPlayer.Instance.AddMyPictureList("102");
        // Same folder with no CDN URL: the version check fails, and VERSION_CODE must stay 1.
        TestGame.Start(data, offline: true);

        Assert.Contains("网络链接失败 不更新版本", UnityHost.Log);
        Assert.DoesNotContain("[NORMAL] upgrade version", UnityHost.Log);
        Assert.Equal(new[] { "102" }, LowPolyPlayer.Instance.GetMyPictureList());
        Assert.Equal(1f, PlayerPrefs.GetFloat("VERSION_CODE"));
        // The list the version check saved is read again offline.
        AssertGallery(6);
        // Still exactly one reminder after the second start.
        Assert.Single(Manager.Instance.ScheduledNotifications);

        // A three-part version on a device whose decimal separator is a comma.
        try
        {
            // The version "1.2.3" under a comma-separator culture must run the upgrade and save
            // 1.2, its first two parts, as VERSION_CODE.
            TestGame.Start(data, offline: true, () => { UnityHost.Version = "1.2.3"; CultureInfo.CurrentCulture = new CultureInfo("de-DE"); });
            Assert.Contains("[NORMAL] upgrade version", UnityHost.Log);
            Assert.Equal(1.2f, PlayerPrefs.GetFloat("VERSION_CODE"));
        }
        finally
        {
            // Version and culture are global, so they are put back even when an assert fails,
            // leaving later tests on 1.0 and the invariant culture.
            UnityHost.Version = "1.0";
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// The gallery has one child per picture plus a trailing ad tile. With 6 pictures there are 7
    /// children, and AdSprite is active on child 6 but not on child 5.
    /// </summary>
    static void AssertGallery(int pictures)
    {
        Transform list = TestGame.Find("GameUIRoot/UIMenuPanel(Clone)/GalleryScView/ListWrapper").transform;
        Assert.Equal(pictures + 1, list.childCount);
        Assert.True(list.GetChild(pictures).Find("AdSprite").gameObject.activeSelf);
        Assert.False(list.GetChild(pictures - 1).Find("AdSprite").gameObject.activeSelf);
    }
}
