/*
 * Unit tests for the shared helpers: array copying and joining, angle wrapping, a Bezier curve,
 * colour derivation, screen classing, file reading and writing, JSON checks, NGUI tweens, the
 * event dispatcher and a multi-row wrapping scroll list. Checks that fire only in debug runs go
 * through WhileDebugging, which raises the global AppConfig.DEBUGGING flag around a callback. The
 * tween and scroll tests reset UnityHost first and then advance its frames and clock to drive the
 * components they build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

public class HelpersTests
{
    static void WhileDebugging(Action checks)
    {
        AppConfig.DEBUGGING = true;
        try
        {
            checks();
        }
        finally
        {
            // Sets false rather than restoring a saved value, so the tests assume debugging is off
            // outside this helper; the finally keeps a failed assertion from leaving it on for
            // later tests.
            AppConfig.DEBUGGING = false;
        }
    }

    [Fact]
    public void ArrayHelper_FillsClonesDeepAndConcats_AssertThrowsOnlyWhileDebugging()
    {
        // The expected result is the source followed by two copies of 9.
        Assert.Equal(new[] { 1, 2, 9, 9 }, ArrayHelper.Fill(new[] { 1, 2 }, 9, 2));
        int[][] rows = { new[] { 1 }, new[] { 2, 3 } };
        int[][] copy = ArrayHelper.Clone(rows);
        Assert.Equal(rows, copy);
        // Assert.Equal compares element by element, so only NotSame shows the inner arrays were
        // copied rather than shared.
        Assert.NotSame(rows[1], copy[1]);
        // Cloning three levels copies the innermost arrays too: the clone's [0][1] is a different
        // array from rows[1].
        Assert.NotSame(rows[1], ArrayHelper.Clone(new[] { rows })[0][1]);
        Assert.Equal(new[] { 1 }, ArrayHelper.Concat(new int[0], new[] { 1 })); // released: the failed check passes
        Assert.Equal(new[] { 1, 2, 3 }, ArrayHelper.Concat(new[] { 1 }, new[] { 2, 3 }));
        // With debugging on, the same empty first array makes Concat throw; Assert.Throws demands
        // exactly Exception, not a subclass, and the message is compared in full.
        WhileDebugging(() => Assert.Equal("ArrayHelper Concat error", Assert.Throws<Exception>(() => ArrayHelper.Concat(new int[0], new[] { 1 })).Message));
    }

    /// <summary>
    /// -30 becomes 330 in the 0 to 360 range and stays -30 in the ±180 range; 540 becomes 180 in
    /// both, so +180 is kept; 190 stays 190 but maps to -170.
    /// </summary>
    [Theory]
    [InlineData(-30f, 330f, -30f)]
    [InlineData(540f, 180f, 180f)]
    [InlineData(190f, 190f, -170f)]
    public void AngleHelper_LimitsAngles(float angle, float in0To360, float inPlusMinus180)
    {
        // Compared to three decimal places, because the wrapping is done in floats.
        Assert.Equal(in0To360, AngleHelper.LimitAngleIn0_360(angle), 3);
        Assert.Equal(inPlusMinus180, AngleHelper.LimitAngleInNPI_PI(angle), 3);
        Assert.Equal(angle * Mathf.PI / 180f, AngleHelper.AngleToRadian(angle), 3);
    }

    [Fact]
    public void Bezier_RunsFromTheFirstToTheLastPointWeightedByBinomials()
    {
        // At t = 0.5 the cubic's binomial weights are 1/8, 3/8, 3/8, 1/8, so x = (0 + 0 + 3 + 1) /
        // 8 = 0.5 and y = (0 + 3 + 3 + 0) / 8 = 0.75; t = 0 and t = 1 give the end points.
        Bezier cubic = new Bezier(new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) });
        Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(0.5f, 0.75f, 0), new Vector3(1, 0, 0) },
            new[] { cubic.GetPoint(0), cubic.GetPoint(0.5f), cubic.GetPoint(1) });
    }

    /// <summary>
    /// The first colour's grey is 0.0598 + 0.2348 + 0.0684 = 0.363, a dark colour; the second's is
    /// 0.299 + 0.587 + 0.0912 = 0.977, a bright one.
    /// </summary>
    [Theory]
    [InlineData(0.2f, 0.4f, 0.6f, false)]
    [InlineData(1f, 1f, 0.8f, true)]
    public void ColorHelper_BrightColoursGetDarkNumbersAndAShiftedSelection(float r, float g, float b, bool bright)
    {
        Color c = new Color(r, g, b, 0.5f);
        // The standard luma weights for red, green and blue.
        float grey = r * 0.299f + g * 0.587f + b * 0.114f;
        // Scaled by 2 and raised by 0.1: for the first row 0.363 × 2 + 0.1 = 0.826.
        Assert.Equal(grey * 2f + 0.1f, ColorHelper.GetGreyValue(c, 2f, 0.1f), 4);
        Assert.Equal(bright ? Color.black : Color.white, ColorHelper.GetNumberColor(c));
        // A bright colour's selection lowers green by 0.275 and forces alpha to 1; a dark colour
        // is its own selection, alpha 0.5 included.
        Assert.Equal(bright ? new Color(r, g - 0.275f, b, 1f) : c, ColorHelper.GetSelectColor(c));
        // The expected 0.25 is the colour's 0.5 alpha times 0.5.
        Assert.Equal(0.25f, ColorHelper.GenColorAlpha(c, 0.5f).a, 4);
    }

    /// <summary>
    /// 1080×1920 (9:16) is neither; 1536×2048 (3:4) counts as wide; 1125×2436 (about 1:2.17) counts
    /// as tall.
    /// </summary>
    [Theory]
    [InlineData(1080, 1920, false, false)]
    [InlineData(1536, 2048, true, false)]
    [InlineData(1125, 2436, false, true)]
    public void ComibilityHelper_ClassesTheScreen(int width, int height, bool wide, bool tall)
    {
        Screen.SetResolution(width, height, true);
        try
        {
            Assert.Equal(wide, ComibilityHelper.IsWideScreen());
            Assert.Equal(tall, ComibilityHelper.IsHeightScreen());
        }
        finally
        {
            // Puts the default portrait resolution back even when an assertion fails, since later
            // tests read the same screen.
            Screen.SetResolution(1080, 1920, true);
        }
    }

    [Fact]
    public void FileHelper_WritesOverAndReadsLines_MissingFileReadsEmpty()
    {
        // A fresh data folder, so the file does not exist yet.
        string path = Path.Combine(TestGame.NewDataFolder(), "f.txt");
        // A missing file reads as null through the line list but as an empty string through
        // ReadFile.
        Assert.Null(FileHelper.ReadFileList(path));
        Assert.Equal(string.Empty, FileHelper.ReadFile(path));
        FileHelper.WriteFile(path, "old");
        // The second write replaces "old" instead of appending, as the two-line result shows.
        FileHelper.WriteFile(path, "a\nb");
        Assert.Equal(new List<string> { "a", "b" }, FileHelper.ReadFileList(path));
        // ReadFile gives the lines joined without the newline.
        Assert.Equal("ab", FileHelper.ReadFile(path));
    }

    [Fact]
    public void JsonHelpers_VerifyTheFormatAndReadNumbers_MissingAsZero()
    {
        // A complete array of objects passes; text cut off mid-value fails, and null returns false
        // rather than throwing.
        Assert.True(JsonHelper.VerifyFormat(Encoding.UTF8.GetBytes("[{\"id\":\"101\"}]")));
        Assert.False(JsonHelper.VerifyFormat(Encoding.UTF8.GetBytes("[{\"id\":")));
        Assert.False(JsonHelper.VerifyFormat(null));
        // The values are strings: "1.5" parses, while the empty "e" and an absent key both read as
        // zero.
        LitJson.JSONNode json = LitJson.JSON.Parse("{\"x\":\"1.5\",\"e\":\"\"}");
        Assert.Equal(1.5f, JsonReaderHelper.Float(json, "x"));
        Assert.Equal(0, JsonReaderHelper.Int(json, "e"));
        Assert.Equal(0f, JsonReaderHelper.Float(json, "missing"));
        Assert.Equal(12, JsonReaderHelper.Int("12"));
        // The cast picks the string overload; without it a bare null could bind to either
        // overload.
        Assert.Equal(0, JsonReaderHelper.Int((string)null));
    }

    [Fact]
    public void NguiHelper_TweensAnimateOverFramesAndRemoveThemselves()
    {
        UnityHost.Reset();
        GameObject piece = new GameObject("Piece");
        UITexture texture = piece.AddComponent<UITexture>();
        NGUIUIHelper.Instance.PlayMove(piece, Vector3.zero, new Vector3(100, 0, 0), 0.3f);
        UnityHost.Run(0.1f);
        // The move lasts 0.3 s, so after 0.1 s x must be strictly between the two ends.
        Assert.InRange(piece.transform.localPosition.x, 1f, 99f);
        // RunUntil is true once the TweenPosition has removed itself within 2 s; x then sits
        // exactly at the target.
        Assert.True(UnityHost.RunUntil(() => piece.GetComponent<TweenPosition>() == null, 2f));
        Assert.Equal(100f, piece.transform.localPosition.x);

        // From nothing after the delay; the tween goes when its time is up, however far it got.
        float lowest = 1f;
        NGUIUIHelper.Instance.PlayBlink(piece, 0.2f, 0.4f);
        // Samples alpha every frame, since only the lowest value reached shows that the blink
        // started from nothing.
        Assert.True(UnityHost.RunUntil(() => { lowest = Math.Min(lowest, texture.alpha); return piece.GetComponent<TweenAlpha>() == null; }, 2f));
        Assert.InRange(lowest, 0f, 0.3f);
        Assert.InRange(texture.alpha, 0.5f, 1f);

        // Three passes 0 -> 0.6 -> 0 -> 0.6, then hidden; a second fade while one runs is ignored.
        float highest = 0f;
        NGUIUIHelper.Instance.PlayFade(piece, 0f, 0.6f, 0.3f, 3);
        NGUIUIHelper.Instance.PlayFade(piece, 1f, 1f, 5f, 1);
        Assert.True(UnityHost.RunUntil(() => { highest = Math.Max(highest, texture.alpha); return piece.GetComponent<TweenAlpha>() == null; }, 3f));
        // Checked loosely from 0.4 because per-frame samples can miss the exact peak.
        Assert.InRange(highest, 0.4f, 0.6f);
        // Ends hidden, and never near 1, which also shows the second fade did not run.
        Assert.Equal(0f, texture.alpha);

        texture.alpha = 1f;
        NGUIUIHelper.FadeOut(piece, 0.1f, 0.1f);
        UnityHost.Run(0.4f);
        Assert.Equal(0f, texture.alpha);
        // Unlike the other tweens, FadeOut's TweenAlpha stays on the object after alpha reaches 0.
        Assert.NotNull(piece.GetComponent<TweenAlpha>());
    }

    /// <summary>
    /// Logs its name plus the building level in the event's data, so the shared log shows which
    /// handler ran and for which dispatch.
    /// </summary>
    class Listener
    {
        public List<string> Log;
        public string Name;
        /// <summary>
        /// The data is cast to msgBuilding, so this handler suits only events that carry one.
        /// </summary>
        public void On(GameEvent e) { Log.Add(Name + ((msgBuilding)e.data).buildingLevel); }
    }

    [Fact]
    public void EventController_DispatchesInOrder_RemovesByHandlerAndByOwner_RejectsADoubleWhileDebugging()
    {
        List<string> log = new List<string>();
        Listener a = new Listener { Log = log, Name = "a" }, b = new Listener { Log = log, Name = "b" };
        EventController events = new EventController();
        events.AddHandler(GameEvent.EVENT.BUILDING_UPGRADE, b.On);
        events.AddHandler(GameEvent.EVENT.BUILDING_UPGRADE, a.On);
        events.AddHandler(GameEvent.EVENT.NONE, a.On);
        // Handlers run in the order added: b before a, giving "b4" then "a4".
        events.Dispatch(new GameEvent(GameEvent.EVENT.BUILDING_UPGRADE, new msgBuilding(1, 4)));
        // Removing by owner drops a's handlers from both events, so the NONE dispatch logs
        // nothing.
        events.RemoveAllHandleBelongTo(a);
        events.Dispatch(new GameEvent(GameEvent.EVENT.NONE));
        events.Dispatch(new GameEvent(GameEvent.EVENT.BUILDING_UPGRADE, new msgBuilding(1, 5)));
        events.RemoveHandler(GameEvent.EVENT.BUILDING_UPGRADE, b.On);
        // b was removed by handler, so the level-6 dispatch logs nothing and the log ends at "b5".
        events.Dispatch(new GameEvent(GameEvent.EVENT.BUILDING_UPGRADE, new msgBuilding(1, 6)));
        Assert.Equal(new[] { "b4", "a4", "b5" }, log);
        WhileDebugging(() =>
        {
            events.AddHandler(GameEvent.EVENT.NONE, b.On);
            // With debugging on, adding the same handler to the same event a second time throws.
            Assert.Throws<Exception>(() => events.AddHandler(GameEvent.EVENT.NONE, b.On));
        });
    }

    [Fact]
    public void MultiRowWrapContent_LaysRowsAndWrapsWholeRowsAsThePanelScrolls()
    {
        UnityHost.Reset();
        GameObject view = new GameObject("ScrollView");
        UIPanel panel = view.AddComponent<UIPanel>();
        // The 200×200 clip centred at (50, -50) covers y from 50 down to -150.
        panel.baseClipSize = new Vector2(200, 200);
        panel.baseClipCenter = new Vector2(50, -50); // rows 0 and 1 show
        UIScrollView scroll = view.AddComponent<UIScrollView>();
        scroll.movement = UIScrollView.Movement.Vertical;
        GameObject content = new GameObject("Content");
        content.transform.SetParent(view.transform);
        for (int i = 0; i < 6; i++)
            new GameObject(i.ToString()).transform.SetParent(content.transform);
        MultiRowWrapContent wrap = content.AddComponent<MultiRowWrapContent>();
        wrap.cullContent = false;
        wrap.minIndex = -9; // rows 0 to 9: none above the first
        int[] shown = new int[6]; // the data index each child shows
        // Each child is named by its index, so the callback records which data index each child
        // was handed.
        wrap.onInitializeItem = (go, wrapIndex, realIndex) => shown[int.Parse(go.name)] = realIndex;
        UnityHost.Frame();

        Transform Item(int i) => content.transform.GetChild(i);
        // Two children per row, 100 apart: child 5 is in row 2, column 1, at (100, -200).
        Assert.Equal(new Vector3(100, -200, 0), Item(5).localPosition);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, shown);

        scroll.MoveRelative(new Vector3(0, 120, 0)); // scrolled down: the top row wraps to the bottom
        // Child 1 leaves the top row at (100, 0) for row 3 at (100, -300), and the top row's
        // children now show data 6 and 7.
        Assert.Equal(new Vector3(100, -300, 0), Item(1).localPosition);
        Assert.Equal(new[] { 6, 7, 2, 3, 4, 5 }, shown);
        // restrictWithinPanel stays off while rows can still wrap; at 218 it is on once the first
        // row is at the top.
        Assert.False(scroll.restrictWithinPanel);

        scroll.MoveRelative(new Vector3(0, -120, 0)); // back up: it wraps back to the top
        Assert.Equal(new Vector3(0, 0, 0), Item(0).localPosition);
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, shown);

        scroll.MoveRelative(new Vector3(0, -120, 0)); // past the top: no row may go above the first
        // Child 4 stays in row 2, since minIndex allows no row above row 0.
        Assert.Equal(new Vector3(0, -200, 0), Item(4).localPosition);
        Assert.True(scroll.restrictWithinPanel);

        // Horizontally the children stand in one line and wrap by its whole length.
        scroll.movement = UIScrollView.Movement.Horizontal;
        panel.baseClipCenter = new Vector2(250, -120); // the clip offset is (0, 120) by now
        wrap.minIndex = 0;
        wrap.maxIndex = 9;
        // Re-lays the children for the new direction; they then stand in one line, 100 apart.
        wrap.SortBasedOnScrollMovement();
        scroll.MoveRelative(new Vector3(-100, 0, 0)); // scrolled right: the first child wraps to the end
        Assert.Equal(new Vector3(600, 0, 0), Item(0).localPosition);
        Assert.Equal(new[] { 6, 1, 2, 3, 4, 5 }, shown);
    }
}
