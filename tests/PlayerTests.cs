/*
 * Checks the player data that LowPolyPlayer saves. Each value is written through one instance and
 * then read back after Restart, which resets the engine host, points its persistent data path at
 * this case's folder and fetches LowPolyPlayer.Instance. The tests cover the order and id
 * remapping of the My Works list, the per-picture piece lists with their progress and finish
 * flags, and the VIP flags that decide whether the banner shows.
 */
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace LowPoly.Tests;

using Assert = Xunit.Assert;

/// <summary>The player data rules of LowPolyPlayer, read back after a restart from the PlayerPrefs file.</summary>
public class PlayerTests
{
    /// <summary>
    /// xUnit builds a new PlayerTests for every case, so each InlineData row gets its own empty
    /// folder and starts with no saved data.
    /// </summary>
    readonly string _data = TestGame.NewDataFolder();

    LowPolyPlayer Restart()
    {
        UnityHost.Reset();
        // Points the freshly reset host at this case's folder before the player is fetched.
        UnityHost.PersistentDataPath = _data;
        return LowPolyPlayer.Instance;
    }

    [Theory]
    [InlineData("7,3,5,3", "3,5,7")]      // most recent first, no duplicates
    [InlineData("42,1163", "42,9001")]    // a wrong id reads as its new id, appended
    [InlineData("1163,9001", "9001")]     // the new id is not added twice
    [InlineData("8,1413", "8")]           // a removed id is dropped
    public void MyWorksKeepOrderAndRemapIds(string added, string expected)
    {
        // Each id is added after its own Restart, so the list must survive a save and reload
        // between additions. For 7,3,5,3 the list goes [7], [3,7], [5,3,7], and the second 3 moves
        // to the front, giving [3,5,7].
        foreach (string TID in added.Split(','))
        {
            Restart().AddMyPictureList(TID);
        }
        // Compared as string arrays, so both order and count must match.
        Assert.Equal(expected.Split(','), Restart().GetMyPictureList());
    }

    [Fact]
    public void PieceListsAreSavedReadBackAndReset()
    {
        // Fractional and negative coordinates check that the floats come back exactly.
        List<LowPloyLevel.Piece> single = new List<LowPloyLevel.Piece> { LowPloyLevel.Piece.Create(3, 1.5f, -2f), LowPloyLevel.Piece.Create(1, 0f, 40.25f) };
        LowPolyPlayer player = Restart();
        // Single and attached pieces of one picture are kept apart, as the two separate reads
        // below show.
        player.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "101", single);
        player.SetPieces(UIPieceItem.TYPE.ATTACH_PIECE, "101", new List<LowPloyLevel.Piece> { LowPloyLevel.Piece.Create(2, -7f, 8f) });
        player.SetPictureProgress("101", 1);
        player.SetPictureFinish("101", true);

        player = Restart();
        Assert.Equal(new[] { "3,1.5,-2", "1,0,40.25" }, player.GetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "101").Select(p => p.index + "," + p.x + "," + p.y));
        Assert.Equal(new[] { "2,-7,8" }, player.GetPieces(UIPieceItem.TYPE.ATTACH_PIECE, "101").Select(p => p.str));
        // A picture that was never saved must read as an empty list; a null would fail
        // Assert.Empty.
        Assert.Empty(player.GetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "102"));

        // ResetPicture must clear both piece lists, the progress and the finish flag, all checked
        // after another restart.
        player.ResetPicture("101");
        player = Restart();
        Assert.Empty(player.GetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "101"));
        Assert.Empty(player.GetPieces(UIPieceItem.TYPE.ATTACH_PIECE, "101"));
        Assert.Equal(0, player.GetPictureProgress("101"));
        Assert.False(player.GetPictureFinish("101"));

        // A device whose decimal separator is a comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // Written and read back while the culture uses a comma as decimal separator. Since the
            // piece fields are themselves joined by commas, as str showed, x must still come back
            // as 1.5.
            player.SetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "101", single);
            Assert.Equal(new[] { 1.5f, 0f }, Restart().GetPieces(UIPieceItem.TYPE.SINGLE_PIECE, "101").Select(p => p.x));
        }
        finally
        {
            // Culture is thread-wide state, so it is restored even on failure to keep later tests
            // free of comma separators.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// The rows (1,0) and (0,1) both mean VIP; (2,2) shows that a stored value other than 1 counts
    /// for neither flag.
    /// </summary>
    [Theory]
    [InlineData(1, 0, true)]
    [InlineData(0, 1, true)]   // SVIP implies VIP
    [InlineData(2, 2, false)]  // only 1 counts
    public void VipIsImpliedBySvip(int vip, int svip, bool expected)
    {
        LowPolyPlayer player = Restart();
        player.SetVip(vip);
        player.SetSVip(svip);
        player = Restart();
        Assert.Equal(expected, player.GetVip());
        // The banner shows exactly when the player is not VIP.
        Assert.Equal(!expected, player.IsShowBannber());
    }
}
