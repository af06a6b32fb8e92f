/*
 * Tests rectangle location on 16-bit PGM frames that contain a bright quadrilateral with known
 * corners. In the first test the frame goes through the QSI image reader, is converted to gray and
 * is located, and each found corner must lie within one pixel of the drawn one. The second test
 * gives the same frame to AreaLocationSelf through a folder-backed camera and
 * QSICalibrationCapture. It runs one location object twice and checks that both runs report the
 * corners and a full-size gray buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using CameraCtrl;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.LocationExtend;
using Nova.Correct.QSICaptureImage;
using Xunit;

public class LocateRectTests
{
    private class FrameInfo : ICameraInfo
    {
        public int NImageWidth { get; set; }
        public int NImageHeight { get; set; }
    }

    /// <summary>
    /// 16-bit binary PGM of a dark, noisy frame with a bright convex quadrilateral on it.
    /// </summary>
    internal static void WriteQuadPgm(string path, int width, int height, Point[] quad)
    {
        // The fixed seed makes the noise, and so the located corners, the same on every run.
        Random random = new Random(1);
        // The maxval of 65535 makes every PGM sample two bytes.
        byte[] header = Encoding.ASCII.GetBytes("P5\n" + width + " " + height + "\n65535\n");
        byte[] data = new byte[header.Length + 2 * width * height];
        header.CopyTo(data, 0);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                bool inside = true;
                for (int i = 0; i < 4; i++)
                {
                    Point a = quad[i], b = quad[(i + 1) % 4];
                    // A pixel counts as inside only when the edge cross product is non-negative
                    // for all four edges, so quad must list its corners in this winding; for
                    // example, (60,45) against the first edge gives 79*31 - 5*38 = 2259 >= 0.
                    inside &= (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X) >= 0;
                }
                // Inside pixels get 30000..30399 and outside pixels 800..1199, so the two ranges
                // never overlap despite the noise.
                int value = (inside ? 30000 : 800) + random.Next(400);
                int at = header.Length + 2 * (y * width + x);
                // 16-bit PGM samples are big-endian, with the high byte first.
                data[at] = (byte)(value >> 8);
                data[at + 1] = (byte)value;
            }
        }
        File.WriteAllBytes(path, data);
    }

    [Fact]
    public void LocateRectFindsTheCornersOfABrightQuadrilateral()
    {
        Point[] quad = { new Point(22, 14), new Point(101, 19), new Point(97, 76), new Point(18, 70) };
        string path = Path.Combine(Path.GetTempPath(), "locate-" + Guid.NewGuid().ToString("N"));
        WriteQuadPgm(path, 120, 90, quad);
        FrameInfo info = new FrameInfo { NImageWidth = 120, NImageHeight = 90 };

        ushort[] buffer;
        Assert.Equal(0u, CameraImageProcessor.ReadImageByQSI(path, info, out buffer));
        File.Delete(path);
        byte[] gray = CameraImageProcessor.ColorToGrayByQSI(buffer, info.NImageWidth, info.NImageHeight);
        Point[] corners = new Point[4];
        Assert.Equal(0u, LocateRectDealing.LocateRect(gray, info.NImageWidth, info.NImageHeight, ref corners));

        for (int i = 0; i < 4; i++)
        {
            // corners[i] is compared with quad[i], so LocateRect must return the corners in the
            // order the quad was drawn, each within ±1 pixel.
            Assert.InRange(corners[i].X, quad[i].X - 1, quad[i].X + 1);
            Assert.InRange(corners[i].Y, quad[i].Y - 1, quad[i].Y + 1);
        }
    }

    /// <summary>
    /// Two runs of one AreaLocationSelf with the filter-wheel camera, the second after the first has
    /// ended: each reports the corners and the gray image they were found in.
    /// </summary>
    [Fact]
    public void TwoRunsOfOneLocationEachReportTheCornersAndTheGrayImage()
    {
        Point[] quad = { new Point(22, 14), new Point(101, 19), new Point(97, 76), new Point(18, 70) };
        string folder = Path.Combine(Path.GetTempPath(), "locate-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(folder, "frames"));
        WriteQuadPgm(Path.Combine(folder, "frames", "red-area"), 120, 90, quad);
        // FolderCamera reads its frames from the folder where red-area was just written.
        FolderCamera camera = new FolderCamera(Path.Combine(folder, "frames"), false);
        QSICalibrationCapture capture = new QSICalibrationCapture(new InMemoryCorrection(64, 48), camera, new RGBCameraPro());
        // A DelayTime of 0 takes the capture wait out of each run.
        capture.DelayTime = 0;
        AreaLocationSelf location = new AreaLocationSelf(capture, camera, false);
        location.LedZoneInfo = new LedZoneInfo { PixelColCount = 32, PixelRowCount = 24 };
        location.FileDirectory = Path.Combine(folder, "shots");
        location.FilterWheelType = FilterWheelType.Y;
        List<AreaLocationResultArgs> results = new List<AreaLocationResultArgs>();
        // An AutoResetEvent clears itself after each successful wait, so the second run's WaitOne
        // needs a second signal.
        AutoResetEvent located = new AutoResetEvent(false);
        location.AreaLocationResultEvent += (sender, e) =>
        {
            results.Add(e);
            located.Set();
        };

        for (int run = 0; run < 2; run++)
        {
            Assert.Equal(0u, location.LocationAreaRect(LEDColorType.Red, new ScreenViewInfo()));
            Assert.True(located.WaitOne(10000), "run " + run);
            // The half-second pause lets the first run end before the same location object starts
            // again.
            Thread.Sleep(500);
        }
        capture.StopCapture();
        Directory.Delete(folder, true);

        foreach (AreaLocationResultArgs result in results)
        {
            // Each result must carry error 0, a third corner whose X is within one pixel of 97,
            // and one gray byte per pixel: 120 × 90 = 10800.
            Assert.Equal(0u, result.ErrType);
            Assert.InRange(result.RectPoint[2].X, quad[2].X - 1, quad[2].X + 1);
            Assert.Equal(120 * 90, result.GrayDataBuffer.Length);
        }
    }
}
