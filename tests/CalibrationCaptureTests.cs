using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.QSICaptureImage;
using Xunit;

public class CalibrationCaptureTests
{
    private static CaptureParam Shot(string name, DisplayColorType color, LedZoneInfo zone)
    {
        return new CaptureParam
        {
            ImageSaveFileName = Path.Combine(Path.GetTempPath(), name), ColorType = color, Bright = 100,
            GetImageLedZoonInfo = zone, ScreenViewInfo = new ScreenViewInfo(), WaitTimeCapture = 10,
            FilterWheelType = FilterWheelType.Y,
        };
    }

    /// <summary>
    /// In test mode, without the camera: its shots read waitTime.txt from the starting program's
    /// folder, which under the test runner is the test host's, not Program.exe's.
    /// </summary>
    [Fact]
    public void QueueTakesTwoShotsInOrderWithTheirColourOnTheWall()
    {
        InMemoryCorrection correction = new InMemoryCorrection(64, 48);
        QSICalibrationCapture capture = new QSICalibrationCapture(correction, new FolderCamera("frames", false), new RGBCameraPro());
        LedZoneInfo zone = new LedZoneInfo { PixelBegCol = 8, PixelBegRow = 4, PixelColCount = 32, PixelRowCount = 24 };
        List<string> reports = new List<string>();
        CountdownEvent done = new CountdownEvent(2);
        capture.CaptureCompleteEvent += (sender, e) =>
        {
            reports.Add(Path.GetFileName(e.CaptureParam.ImageSaveFileName) + " " + e.CaptureResult + " " + correction.Shown.ColorCode);
            done.Signal();
        };
        capture.IsTest = true;
        capture.DelayTime = 0;

        capture.AddCapture(Shot("a", DisplayColorType.Red, zone));
        capture.AddCapture(Shot("b", DisplayColorType.Green, zone));
        capture.Start();

        bool reported = done.Wait(30000);
        capture.StopCapture();
        Assert.True(reported);
        Assert.Equal(new[] { "a 0 0", "b 0 1" }, reports);
        Assert.Equal(new Rectangle(8, 4, 32, 24), correction.Shown.Rect);
    }

    /// <summary>
    /// locate run from Program.exe beside the tests, whose frames folder holds no frame.
    /// </summary>
    [Fact]
    public void MissingFrameEndsLocationWithTheCaptureError()
    {
        ProcessStartInfo start = new ProcessStartInfo("mono", "Program.exe locate blue");
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        using (Process locate = Process.Start(start))
        {
            string output = locate.StandardOutput.ReadToEnd();
            locate.WaitForExit();

            Assert.Equal(2, locate.ExitCode);
            Assert.EndsWith("error " + (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE
                + " (CalibrationCaptureErrorCode_CAMERA_CAPTURE)", output.Trim());
        }
    }
}
