/*
 * Checks the static helpers for time, number and colour formatting, whitespace and 2D line points
 * against fixed expected values, without starting the game.
 */
using System;
using UnityEngine;
using Xunit;

public class UtilTests
{
    [Fact]
    public void FormatsTimesNumbersAndColours()
    {
        // 3725.9 seconds is 1 h 2 min 5.9 s; the fraction is dropped.
        Assert.Equal("1:02:05", Util.GetFloatTimeToString(3725.9f));
        Assert.Equal("1,20", Util.GetFloatToString(1.2f, 2));
        Assert.Equal("3,00", Util.GetFloatToString(3f, 2));
        Assert.Equal("-1,25", Util.GetFloatToString(-1.25f, 2));
        Assert.Equal("007", Util.GetIntToStringDigitsWide(7, 3));
        // The width only pads; longer numbers stay whole.
        Assert.Equal("1234", Util.GetIntToStringDigitsWide(1234, 3));
        Assert.Equal("FF8000", Util.ColorToHex(new Color32(255, 128, 0, 255)));
        Color c = Util.HexToColor("FF8000");
        Assert.Equal(new Color32(255, 128, 0, 255), (Color32)c);
    }

    [Fact]
    public void ShortHexAndSpacesAreHandledAsDocumented()
    {
        // A four-digit hex string is expected to throw.
        Assert.Throws<ArgumentOutOfRangeException>(() => Util.HexToColor("FF80"));
        Assert.True(Util.isWhiteSpace("   "));
        Assert.True(Util.isWhiteSpace(string.Empty));
        Assert.False(Util.isWhiteSpace(" a "));
    }

    [Fact]
    public void Draw2DLineStepsAlongTheLongerAxis()
    {
        // From (0,0) to (3,1) x is the longer axis: one point per x step, end point excluded.
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 1) },
            Helper.Draw2DLine(new Vector2(0, 0), new Vector2(3, 1)));
        Assert.Empty(Helper.Draw2DLine(new Vector2(2, 2), new Vector2(2, 2)));
    }
}
