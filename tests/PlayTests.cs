/*
 * End-to-end tests of playing a picture: opening it from the gallery, dragging pieces between the
 * tray, the touch layer, the picture and other pieces, panning and pinching, hints, settings, the
 * tutorial and resuming saved progress. Most tests begin with Play, which starts the game through
 * TestGame, opens a picture and closes the tutorial. They then drive the real UI with clicks and
 * with Drag, which sends NGUI's press and drag messages straight to an object. Results are read
 * back through the lookups at the top and from PlayerPrefs keys keyed by the picture's TID, such
 * as ATTACH_, SINGLE_ and PICTURE_PROGRESS_.
 */
using System;
using System.Linq;
using System.Reflection;
using HedgehogTeam.EasyTouch;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>Play: opening pictures, dragging pieces, pan and zoom, hints, settings, tutorial and resume.</summary>
public class PlayTests
{
    static LowPolyUICanvas Canvas { get { return LowPolyManager.Instance.lowPolyCanvas; } }
    static UIImageFullManager Image { get { return Canvas.imageFullManager; } }
    static GameObject Root { get { return TestGame.Find("GameUIRoot"); } }
    static GameObject Layer { get { return Canvas.dragManager.UIDragTouchLayer.gameObject; } }
    static Vector3 At { get { return Image.fullImageTransform.localPosition; } }
    static bool InGame { get { return LowPolyStageManager.Instance.stage == LowPolyStageManager.STAGE.GAME; } }

    /// <summary>
    /// Searches inactive children too and takes the last match in hierarchy order; null when there
    /// is none, which the tests use to show a panel is absent.
    /// </summary>
    static T Ui<T>() where T : Component { return Root.GetComponentsInChildren<T>(true).LastOrDefault(); }

    /// <summary>
    /// The top panel and the menu panel each have a SettingPopUp, so Btn and Menu reach the two
    /// copies.
    /// </summary>
    static GameObject Btn(string path) { return Ui<UITopPanel>().transform.Find(path).gameObject; }

    static GameObject Menu(string path) { return Ui<UIMenuPanel>().transform.Find(path).gameObject; }

    static int Int(string key) { return PlayerPrefs.GetInt(key); }

    /// <summary>
    /// Null for a missing component, so comparing with expected text just gives false instead of
    /// throwing.
    /// </summary>
    static string Text(Component c, string path) { return c == null ? null : c.transform.Find(path).GetComponent<UILabel>().text; }

    /// <summary>
    /// The tray's piece names in grid order.
    /// </summary>
    static string[] Tray() { return Canvas.piecesManager.bottomUIGrid.GetChildList().Select(t => t.name).ToArray(); }

    static UIPieceItem Piece(int index) { return Root.GetComponentsInChildren<UIPieceItem>().First(p => p.dataMidPoint.index == index); }

    /// <summary>
    /// The picture data's target position for the piece, turned from the item parent's local space
    /// into world space, so it follows the current pan and zoom.
    /// </summary>
    static Vector3 Spot(int index)
    {
        DataLowPoly data = LowPolyDataManager.Instance.dataLowPolyGroup.GetLowPoly(LowPloyLevel.Instance.TID);
        return Image.itemParent.TransformPoint(data.midPointList.First(p => p.index == index).targetPos);
    }

    /// <summary>Starts the game (seed runs first), opens TID and closes the tutorial if it shows.</summary>
    static string Play(string TID, string data = null, Action seed = null)
    {
        data = TestGame.Start(data, false, seed);
        TestGame.Tap(TID);
        TestGame.RunUntil(() => InGame, "the game stage");
        // A short run lets the tutorial panel appear, if it is going to, before the check.
        UnityHost.Run(0.1f);
        if (Ui<UINovicePanel>() != null)
        {
            TestGame.Click(Ui<UINovicePanel>().transform.Find("ClosedBtn").gameObject);
        }
        return data;
    }

    /// <summary>Lifts go, moves it to the world point to (vertically first, as out of the tray) and releases it over surface.</summary>
    static void Drag(GameObject go, Vector3 to, GameObject surface)
    {
        // The offset is in world units from the object's current position and is sent as two
        // drags, vertical first, so a piece leaves the tray upward before moving sideways.
        Vector3 delta = to - go.transform.position;
        go.SendMessage("OnPress", true);
        go.SendMessage("OnDragStart");
        go.SendMessage("OnDrag", new Vector2(0f, delta.y));
        go.SendMessage("OnDrag", new Vector2(delta.x, 0f));
        // The drop surface is given as the hovered object while OnDragEnd runs, then cleared so it
        // cannot carry into later drags or clicks.
        UICamera.hoveredObject = surface;
        go.SendMessage("OnDragEnd");
        go.SendMessage("OnPress", false);
        UICamera.hoveredObject = null;
    }

    /// <summary>
    /// Cases: a plain picture opens the game, 104 opens the subscription panel, tomorrow's daily
    /// picture shows a tip, and a finished picture opens the finish panel.
    /// </summary>
    [Theory]
    [InlineData("101", "", "game")]
    [InlineData("104", "", "subscription")]
    [InlineData("202", "tomorrow", "tip")]
    [InlineData("103", "finished", "finish")]
    public void OpeningAPictureGoesWhereItsKindLeads(string TID, string seed, string expected)
    {
        TestGame.Start(null, false, () =>
        {
            if (seed == "tomorrow")
            {
                // Opens daily mode on order 1 with today as the last login, so 202 is the next
                // day's picture, and lists it as played.
                PlayerPrefs.SetInt("IS_OPEN_DAILY", 1);
                PlayerPrefs.SetInt("DAILYNEW_ORDER", 1);
                PlayerPrefs.SetInt("LAST_LOGIN_DATE", TimeHelper.DateTimeToInt(DateTime.Today));
                PlayerPrefs.SetString("MY_PICTURE_LIST", TID);
            }
            // Each case writes the finish flag: 1 only for the finished case.
            PlayerPrefs.SetInt("PICTURE_FINISH_" + TID, seed == "finished" ? 1 : 0);
        });
        TestGame.Tap(TID, seed == "tomorrow");
        UnityHost.Run(0.3f);
        // Only a plain picture reaches the game, and it becomes the only entry in the played list.
        Assert.Equal(expected == "game", InGame && PlayerPrefs.GetString("MY_PICTURE_LIST") == TID);
        Assert.Equal(expected == "subscription", Ui<UISubscriptionPanel>() != null);
        Assert.Equal(expected == "tip", Text(Ui<UITextTipsLP>(), "Sprite/Label") == "This picture will be released tomorrow.");
        Assert.Equal(expected == "finish", Ui<UIFinishPanel>() != null);
    }

    [Fact]
    public void AVideoPictureAsksFirstAndIsUnlockedForGoodAfterTheVideo()
    {
        string data = TestGame.Start();
        TestGame.Tap("105");
        Assert.False(InGame);
        // The video picture first asks; confirming plays the video and then opens the game.
        TestGame.Click(Ui<UIConfirmPanel>().transform.Find("ButtonConfirm").gameObject);
        TestGame.RunUntil(() => InGame, "the game after the video");
        Assert.Equal(1, Int("WATCHVIDEO_UNLOCK_105"));
        UnityHost.Run(0.2f);
        Assert.Null(Ui<UIConfirmPanel>());

        // Restarting on the same data folder shows the unlock was saved: the tap goes straight to
        // the game with no confirm panel.
        TestGame.Start(data);
        TestGame.Tap("105");
        Assert.True(InGame && Ui<UIConfirmPanel>() == null);
    }

    [Fact]
    public void APieceAttachesAtItsSpotStaysLooseOnTheLayerPictureOrAPieceAndElseGoesBackToTheTray()
    {
        Play("102", null, () => PlayerPrefs.SetInt("IS_VIBRATION_ON", 1));
        Assert.Equal(new[] { "item_001", "item_002", "item_003" }, Tray());
        UILabel[] numbers = Image.numberParent.GetComponentsInChildren<UILabel>();
        Assert.Equal(new[] { "1", "2", "3" }, numbers.Select(l => l.text));
        Assert.All(numbers, l => Assert.Equal((Vector3)Piece(int.Parse(l.text)).dataMidPoint.numberPos, l.transform.localPosition));

        // Baseline haptic count, so only vibrations from this test are counted.
        int haptics = MMVibrationManager.HapticCount;
        UIPieceItem one = Piece(1);
        // Dropped 40 right and 40 down of its spot, √3200 ≈ 57 away, inside the 64 limit that the
        // attach test finds at this zoom.
        Drag(one.gameObject, Spot(1) + new Vector3(40f, -40f), Layer);
        Assert.Equal(UIPieceItem.TYPE.ATTACH_PIECE, one.type);
        // An attached piece is shown 120 wide and tweens to its spot before blinking.
        Assert.Equal(120, one.GetComponent<UITexture>().width);
        Assert.NotNull(one.GetComponent<TweenPosition>());
        TestGame.RunUntil(() => one.GetComponent<TweenAlpha>() != null, "the blink");
        TestGame.RunUntil(() => MMVibrationManager.HapticCount > haptics, "the vibration");
        Assert.Equal(Spot(1), one.transform.position);
        Assert.False(numbers[0].gameObject.activeSelf);
        Assert.Equal(1, Int("PICTURE_PROGRESS_102"));
        // Stored as index,x,y of the attached piece's place.
        Assert.Equal("1,-300,50", PlayerPrefs.GetString("ATTACH_102"));

        Drag(Piece(2).gameObject, new Vector3(-200f, -300f), Layer);
        // Dropped onto piece 2 it stays loose next to it rather than returning to the tray.
        Drag(Piece(3).gameObject, new Vector3(-180f, -320f), Piece(2).gameObject);
        // Loose pieces are saved as index,x,y entries joined by ';' in drop order.
        Assert.Equal("2,-200,-300;3,-180,-320", PlayerPrefs.GetString("SINGLE_102"));
        Drag(Piece(2).gameObject, new Vector3(100f, -100f), Image.fullImageTransform.gameObject);
        // Moving piece 2 onto the picture rewrites its entry in place and keeps the order.
        Assert.Equal("2,100,-100;3,-180,-320", PlayerPrefs.GetString("SINGLE_102"));
        Assert.All(new[] { Piece(2), Piece(3) }, p => Assert.True(p.type == UIPieceItem.TYPE.SINGLE_PIECE && p.transform.parent == Image.itemParent));

        // Dropped on the tray grid, piece 3 goes back to the tray and its SINGLE_ entry is
        // removed.
        Drag(Piece(3).gameObject, new Vector3(0f, -800f), Canvas.piecesManager.bottomUIGrid.gameObject);
        Assert.Equal(new[] { "item_003" }, Tray());
        Assert.Equal(UIPieceItem.TYPE.SCVIEW_IETM, Piece(3).type);
        Assert.Equal("2,100,-100", PlayerPrefs.GetString("SINGLE_102"));
        Vector3 cell = Piece(3).transform.localPosition;
        // With no surface under it, a tray piece returns to its own cell.
        Drag(Piece(3).gameObject, new Vector3(300f, 600f), null);
        Assert.Equal(new[] { "item_003" }, Tray());
        Assert.Equal(cell, Piece(3).transform.localPosition);
        Assert.Equal(1, Int("PICTURE_PROGRESS_102"));
        // Progress is still 1 and only the single attach vibrated.
        Assert.Equal(1, MMVibrationManager.HapticCount - haptics);
    }

    [Fact]
    public void PanningMovesThePictureWithinItsBorderAndPinchingZoomsWithPieceTouchOff()
    {
        Play("102");
        // Panned to the top, a zoom puts the border's bottom back at the tray.
        Canvas.UpdatePosition(new Vector3(0f, 5000f));
        Canvas.UpdateScale(0.5f);
        // The scale is now 1.5, and at that scale the test expects the panned position pulled back
        // to y 346.5.
        Assert.Equal(new Vector3(0f, 346.5f), At);
        // The drag border follows the picture's position.
        Assert.Equal(At, Root.transform.Find("UIImagePanel/DragValidBorder").localPosition);
        Drag(Piece(2).gameObject, new Vector3(-200f, -300f), Layer);
        // Two fingers down: piece touch is off.
        EasyTouch.Raise(EasyTouch.EvtType.On_TouchStart2Fingers, new Gesture { pickedObject = TestGame.Find("GameTouchLayer") });
        Drag(Piece(3).gameObject, Spot(3), Layer);
        // Dropped on its own spot while piece touch is off, piece 3 stays in the tray.
        Assert.Equal(UIPieceItem.TYPE.SCVIEW_IETM, Piece(3).type);
        Program.Feed(new[] { "pinch", "out", "30" });
        // A pinch out of 30 stops at the maximum scale of 3.
        Assert.Equal(3f, Image.fullImageScale);
        UnityHost.Frame();
        // One frame later both the layer and the loose piece respond to touch again.
        Assert.True(Layer.GetComponent<UIDragTouchLayer>().enabled && Piece(2).GetComponent<UIDragPieceItem>().enabled);

        Drag(Layer, new Vector3(5000f, 5000f), null);
        // A far pan stops at the border: (1024, 1006) at scale 3.
        Assert.Equal(new Vector3(1024f, 1006f), At);
        // The first pan makes the loose piece blink; the second, after that blink ends, starts
        // none.
        Assert.NotNull(Piece(2).GetComponent<TweenAlpha>());
        TestGame.RunUntil(() => Piece(2).GetComponent<TweenAlpha>() == null, "the blink to end");
        Drag(Layer, new Vector3(-500f, -500f), null);
        // The second pan moves back 500 on each axis: 1024 to 524 and 1006 to 506.
        Assert.Equal(new Vector3(524f, 506f), At);
        Assert.Null(Piece(2).GetComponent<TweenAlpha>());

        Program.Feed(new[] { "pinch", "in", "30" });
        Assert.Equal(1f, Image.fullImageScale);
        // Pinching back to scale 1 also pulls the picture into the smaller border, to (0, 190).
        Assert.Equal(new Vector3(0f, 190f), At);
        Drag(Piece(3).gameObject, Spot(3), Layer);
        // With touch back on and the scale at 1, the same drop now attaches.
        Assert.Equal(UIPieceItem.TYPE.ATTACH_PIECE, Piece(3).type);
    }

    [Fact]
    public void LiftingAPieceWithHintsOnShowsItsOutlineCountsDownAndAVideoRefills()
    {
        // Starts with two hints so the test can use both and run out.
        Play("102", null, () => PlayerPrefs.SetInt("TIPS_LEFT_TIMES", 2));
        UILabel count = Btn("HintBtn/Count/Label").GetComponent<UILabel>();
        TestGame.Click(Btn("HintBtn"));
        Assert.Equal(1, Int("IS_TIPS_ON"));
        Assert.Equal("Hints on", Text(Ui<UITextTipsLP>(), "Sprite/Label"));
        Assert.Equal("2", count.text);

        UIWidget outline = Image.tipsParent.GetChild(0).GetComponent<UIWidget>();
        // Lifting piece 1 away from its spot shows its outline at the spot and uses one hint.
        Drag(Piece(1).gameObject, new Vector3(0f, -300f), Layer);
        TestGame.RunUntil(() => outline.alpha > 0f, "the outline");
        Assert.Equal(Spot(1), outline.transform.position);
        Assert.Equal("1", count.text);

        Canvas.UpdateScale(2f);
        Drag(Piece(3).gameObject, new Vector3(0f, -300f), Layer);
        // At the larger zoom, lifting piece 3 with a hint moves the picture to (-568, 0) and uses
        // the last hint.
        Assert.Equal(new Vector3(-568f, 0f), At);
        // Running out turns hints off and hides the counter.
        Assert.True(Int("TIPS_LEFT_TIMES") == 0 && Int("IS_TIPS_ON") == 0 && !Btn("HintBtn/Count").activeSelf);
        Assert.Equal("No hints left for today.", Text(Ui<UITextTipsLP>(), "Sprite/Label"));

        TestGame.Click(Btn("HintBtn"));
        // With none left the button does not turn hints on; it asks to watch a video instead.
        Assert.Equal(0, Int("IS_TIPS_ON"));
        TestGame.Click(Ui<UIConfirmPanel>().transform.Find("ButtonConfirm").gameObject);
        // Confirming the video refills to 30 and turns hints back on.
        TestGame.RunUntil(() => Int("TIPS_LEFT_TIMES") == 30, "the refill");
        Assert.True(Int("IS_TIPS_ON") == 1 && count.text == "30");

        PlayerPrefs.SetInt("VIP", 1);
        Drag(Piece(2).gameObject, new Vector3(100f, -300f), Layer);
        // With VIP set, lifting a piece uses no hint.
        Assert.Equal(30, Int("TIPS_LEFT_TIMES"));
    }

    [Fact]
    public void TopPanelSettingsToggleInStepWithTheMenuPopupAndDropThePieces()
    {
        Play("102");
        Assert.All(new[] { "BackBtn", "HintBtn", "NumberBtn", "SettingBtn" }, b => Assert.True(Btn(b).activeInHierarchy));
        Assert.False(Btn("FinishBtn").activeSelf);
        TestGame.Click(Btn("NumberBtn"));
        Assert.Equal(0, Int("NUMBER_VISIBLE"));
        Assert.All(Image.numberParent.GetComponentsInChildren<UILabel>(true), l => Assert.False(l.gameObject.activeSelf));
        // Hiding numbers hides the labels on the picture and on the tray pieces.
        Assert.False(Piece(1).transform.Find("Label").gameObject.activeSelf);
        TestGame.Click(Btn("NumberBtn"));
        Assert.True(Piece(1).transform.Find("Label").gameObject.activeSelf && Btn("NumberBtn/Enable").GetComponent<UISprite>().enabled);

        Transform popup = Btn("SettingPopUp").transform;
        // The closed popup rests at x 200 and slides to 0 when opened.
        Assert.Equal(200f, popup.localPosition.x);
        TestGame.Click(Btn("SettingBtn"));
        TestGame.RunUntil(() => popup.localPosition.x == 0f, "the popup sliding in");
        AudioSource music = AudioBGManager.Instance.GetComponent<AudioSource>();
        TestGame.Click(Btn("SettingPopUp/MusicBtn"));
        // Turning music on in game also lights the same toggle in the menu's popup.
        Assert.True(Int("IS_MUSIC_ON") == 1 && music.isPlaying && Menu("TopPanel/SettingPopUp/MusicBtn/Enable").GetComponent<UISprite>().enabled);
        TestGame.Click(Btn("SettingPopUp/MusicBtn"));
        Assert.False(Int("IS_MUSIC_ON") == 1 || music.isPlaying);
        TestGame.Click(Btn("SettingPopUp/VibrationBtn"));
        Assert.True(Int("IS_VIBRATION_ON") == 1 && Menu("TopPanel/SettingPopUp/VibrationBtn/Enable").GetComponent<UISprite>().enabled);

        Drag(Piece(2).gameObject, new Vector3(-200f, -300f), Layer);
        Drag(Piece(3).gameObject, new Vector3(200f, -300f), Layer);
        // Lifting a piece slides the open popup out.
        TestGame.RunUntil(() => popup.localPosition.x == 200f, "the popup sliding out as a piece is lifted");
        TestGame.Click(Btn("SettingBtn"));
        TestGame.RunUntil(() => popup.localPosition.x == 0f, "the popup sliding in again");
        TestGame.Click(Btn("SettingPopUp/ResetBtn"));
        // Reset clears the loose pieces' save and puts every piece back in the tray.
        Assert.Equal("", PlayerPrefs.GetString("SINGLE_102"));
        Assert.Equal(new[] { "item_001", "item_002", "item_003" }, Tray());

        TestGame.Click(Btn("BackBtn"));
        TestGame.Click(Menu("TopPanel/SettingBtn"));
        TestGame.Click(Menu("TopPanel/SettingPopUp/MusicBtn"));
        TestGame.Click(Menu("TopPanel/SettingPopUp/VibrationBtn"));
        // Toggles changed in the menu are seen in the game panel's popup as well.
        Assert.True(Int("IS_MUSIC_ON") == 1 && music.isPlaying && Int("IS_VIBRATION_ON") == 0);
        Assert.True(Btn("SettingPopUp/MusicBtn/Enable").GetComponent<UISprite>().enabled);
        Assert.False(Btn("SettingPopUp/VibrationBtn/Enable").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void TheTutorialShowsOnceAndBackSavesALevelThatReopeningRestores()
    {
        string data = TestGame.Start();
        TestGame.Tap("102");
        TestGame.RunUntil(() => Ui<UINovicePanel>() != null, "the tutorial");
        // Showing the tutorial sets the flag that keeps it from showing again.
        Assert.Equal(1, Int("IS_SHOW_NOVICE"));
        TestGame.Click(Ui<UINovicePanel>().transform.Find("ClosedBtn").gameObject);
        Assert.Null(Ui<UINovicePanel>());
        Drag(Piece(1).gameObject, Spot(1), Layer);
        Drag(Piece(2).gameObject, new Vector3(-200f, -300f), Layer);
        // Deleting the key first shows that Back itself writes the loose pieces.
        PlayerPrefs.DeleteKey("SINGLE_102");
        TestGame.Click(Btn("BackBtn"));
        Assert.True(!InGame && Ui<UIMenuPanel>().gameObject.activeSelf);
        Assert.Equal("2,-200,-300", PlayerPrefs.GetString("SINGLE_102"));

        Play("102", data);
        Assert.Null(Ui<UINovicePanel>());
        // The attached piece comes back as a plain texture without UIPieceItem, placed at its
        // spot.
        UITexture placed = Image.itemParent.GetComponentsInChildren<UITexture>().Single(t => t.GetComponent<UIPieceItem>() == null);
        Assert.Equal(Spot(1), placed.transform.position);
        Assert.False(Image.numberParent.GetComponentsInChildren<UILabel>(true)[0].gameObject.activeSelf);
        Assert.Equal(new Vector3(-200f, -300f), Piece(2).transform.localPosition);
        Assert.Equal(UIPieceItem.TYPE.SINGLE_PIECE, Piece(2).type);
        // Only the never-placed piece 3 returns to the tray.
        Assert.Equal(new[] { "item_003" }, Tray());
    }

    /// <summary>
    /// At zoom 0 the limit is 64: 64 attaches and 65 does not; after UpdateScale(2) the pair
    /// 110/111 brackets 64 × √3 ≈ 110.85.
    /// </summary>
    [Theory]
    [InlineData(0f, 64f, true)]
    [InlineData(0f, 65f, false)]
    [InlineData(2f, 110f, true)]
    [InlineData(2f, 111f, false)]
    public void APieceAttachesWithinSixtyFourTimesTheRootOfTheZoom(float zoom, float off, bool attaches)
    {
        Play("101");
        Canvas.UpdateScale(zoom);
        Drag(Piece(1).gameObject, Spot(1) + new Vector3(0f, off), Layer);
        Assert.Equal(attaches, Piece(1).type == UIPieceItem.TYPE.ATTACH_PIECE);
        Assert.Equal(attaches ? "1,-300,50" : "", PlayerPrefs.GetString("ATTACH_101"));
    }

    /// <summary>
    /// The scale clamps to 1..3. At 3 the border allows x ±1024 and y from -626 up to 1006, or 866
    /// with VIP, 140 lower; at 1, x is held at 0 and y runs from 0 to 380.
    /// </summary>
    [Theory]
    [InlineData(false, 5f, 5000f, 3f, 1024f, 1006f)]
    [InlineData(true, 5f, 5000f, 3f, 1024f, 866f)]
    [InlineData(false, 5f, -5000f, 3f, -1024f, -626f)]
    [InlineData(false, -5f, 5000f, 1f, 0f, 380f)]
    [InlineData(false, -5f, -5000f, 1f, 0f, 0f)]
    public void ZoomStaysBetweenOneAndThreeAndPanWithinTheBorder(bool vip, float zoom, float move, float scale, float x, float y)
    {
        Play("101");
        PlayerPrefs.SetInt("VIP", vip ? 1 : 0);
        Canvas.UpdateScale(zoom);
        Canvas.UpdatePosition(new Vector3(move, move));
        Assert.Equal(scale, Image.fullImageScale);
        Assert.Equal(new Vector3(x, y), At);
        Assert.Equal(new Vector3(x, y), Root.transform.Find("UIImagePanel/DragValidBorder").localPosition);
    }

    /// <summary>
    /// Columns: TIPS_DATE offset in days (null for unset), saved hints, expected hints, expected
    /// date offset, expected on flag. Unset or yesterday refills to 30 and moves the date to today;
    /// today or tomorrow keeps both.
    /// </summary>
    [Theory]
    [InlineData(null, -1, 30, 0, 0)]
    [InlineData(-1, 5, 30, 0, 0)]  // hints switched off by the player stay off
    [InlineData(-1, 0, 30, 0, 1)]  // hints switched off by running out come back on
    [InlineData(0, 5, 5, 0, 0)]
    [InlineData(1, 5, 5, 1, 0)]
    public void HintsRefillToThirtyOnlyOnALaterDay(int? savedDay, int saved, int left, int dateDay, int on)
    {
        TestGame.Start(null, false, () =>
        {
            PlayerPrefs.SetInt("TIPS_LEFT_TIMES", saved);
            // Each case starts with hints off, so the last column shows only what the refill
            // switched on.
            PlayerPrefs.SetInt("IS_TIPS_ON", 0);
            if (savedDay.HasValue)
            {
                PlayerPrefs.SetInt("TIPS_DATE", TimeHelper.DateTimeToInt(DateTime.Today.AddDays(savedDay.Value)));
            }
        });
        Assert.Equal(left, Int("TIPS_LEFT_TIMES"));
        Assert.Equal(TimeHelper.DateTimeToInt(DateTime.Today.AddDays(dateDay)), Int("TIPS_DATE"));
        Assert.Equal(on, Int("IS_TIPS_ON"));
    }
}
