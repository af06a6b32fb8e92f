/*
 * Checks that GetLocationInfo splits a region lying over two side-by-side screens into one piece
 * per screen, with both screen and region coordinates.
 */
using System.Collections.Generic;
using BriraRia.CombineScreen.ComputeSingle;
using Xunit;

public class ComputeSingleInfoTests
{
    [Fact]
    public void RegionOverTwoScreensSplitsInTwo()
    {
        List<SingleScreenInfo> screens = new List<SingleScreenInfo>
        {
            new SingleScreenInfo { ID = "left", ScreenX = 0, ScreenY = 0, ScreenWidth = 100, ScreenHeight = 50 },
            new SingleScreenInfo { ID = "right", ScreenX = 100, ScreenY = 0, ScreenWidth = 100, ScreenHeight = 50 },
        };
        // Columns 80–119 and rows 10–19, inclusive, crossing the screen edge at column 100.
        AreaInfo region = new AreaInfo { SubStartCol = 80, SubStartRow = 10, SubStopCol = 119, SubStopRow = 19 };

        ComputeSingleInfo.GetLocationInfo(region, screens, out List<SingleLocationInfo> pieces);

        Assert.Equal(2, pieces.Count);
        // Left: screen columns 80–99 and region columns 0–19. Right: screen columns 0–19 (120 −
        // 100 − 1 = 19) and region columns 20–39. Rows are 10–19 on the screen and 0–9 in the
        // region.
        Assert.Equal(new object[] { "left", 0, 80, 99, 10, 19, 0, 19, 0, 9 }, Describe(pieces[0]));
        Assert.Equal(new object[] { "right", 1, 0, 19, 10, 19, 20, 39, 0, 9 }, Describe(pieces[1]));
    }

    private static object[] Describe(SingleLocationInfo p)
    {
        return new object[] { p.Id, p.Index, p.ScreenStartCol, p.ScreenStopCol, p.ScreenStartRow, p.ScreenStopRow,
            p.SubAreaStartCol, p.SubAreaStopCol, p.SubAreaStartRow, p.SubAreaStopRow };
    }
}
