/*
 * Tests FileDbOperation, which stores per-colour RGB and area measurements as files under a
 * project folder, and the file naming in FilePathCommon. A round trip saves one colour and reads
 * it back into a ZoneCorrectInfo. An empty project path must fail with 1542. The merged file names
 * are checked against fixed patterns.
 */
using System;
using System.IO;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.RGBAreaDataOper;
using Xunit;

public class MeasurementFileTests
{
    [Fact]
    public void SavedColourReadsBackIntoZone()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        FileDbOperation db = new FileDbOperation(dir);
        double[] r = { 1, 2 }, g = { 3, 4 }, b = { 5, 6 };
        float[] area = { 7, 8 };
        Assert.Equal(0u, db.SaveRgbAndArea(LEDColorType.Green, "C1", r, g, b, area));

        ZoneCorrectInfo zone = new ZoneCorrectInfo();
        Assert.Equal(0u, db.ReadRgb(LEDColorType.Green, "C1", ref zone));
        Assert.Equal(0u, db.ReadArea(LEDColorType.Green, "C1", ref zone));
        // For green, the three saved arrays fill GrLum, GLum and GbLum, and the red field stays
        // null.
        Assert.Equal(r, zone.GrLum);
        Assert.Equal(g, zone.GLum);
        Assert.Equal(b, zone.GbLum);
        Assert.Equal(area, zone.AreaGreenInfo);
        Assert.Null(zone.RLum);
        double[] areaAsDouble;
        // The out overload returns the same area values widened to double.
        Assert.Equal(0u, db.ReadArea(LEDColorType.Green, "C1", out areaAsDouble));
        Assert.Equal(new double[] { 7, 8 }, areaAsDouble);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void EmptyProjectPathGives1542()
    {
        FileDbOperation db = new FileDbOperation();
        Assert.Equal(1542u, db.SaveRgbAndArea(LEDColorType.Red, "C1", new double[1], new double[1], new double[1], new float[1]));
        ZoneCorrectInfo zone = new ZoneCorrectInfo();
        Assert.Equal(1542u, db.ReadRgb(LEDColorType.Red, "C1", ref zone));
    }

    [Fact]
    public void MergedFileNamesFollowTheMeasurementScheme()
    {
        // These paths are static, so they stay set for any later test in the same process.
        FilePathCommon.MergeRGBPath = Path.GetTempPath();
        FilePathCommon.MergeAreaPath = Path.GetTempPath();
        Assert.Equal(Path.Combine(Path.GetTempPath(), "A-Gb-rgb.txt"), FilePathCommon.GetRGBPathB("A", LEDColorType.Green));
        // White asks for the area path but gets the file name with R.
        Assert.Equal(Path.Combine(Path.GetTempPath(), "A-R-area.txt"), FilePathCommon.GetAreaPath("A", LEDColorType.White));
        Assert.Equal(Path.Combine(Path.GetTempPath(), "A-B-1-23-Point.txt"), FilePathCommon.GetPointPath("A", LEDColorType.Blue, 1, 23));
    }
}
