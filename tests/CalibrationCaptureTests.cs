/*
 * Runs QSICalibrationCapture against an in-memory 64×48 wall and a FolderCamera. Most tests use
 * test mode: shots are queued with AddCapture, Start runs them, and the reports come through
 * CaptureCompleteEvent from another thread. The tests wait on countdown or reset events with
 * timeouts, then call StopCapture. One test calls GetCalibrationImage directly, and one runs
 * Program.exe under mono as a separate process and reads its output.
 */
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
    /// <summary>
    /// Builds one shot: brightness 100, a capture wait of 10, the Y filter, and an image path in
    /// the temp folder.
    /// </summary>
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
        // One signal per queued shot. Wait gives up after 30 s and returns false.
        CountdownEvent done = new CountdownEvent(2);
        capture.CaptureCompleteEvent += (sender, e) =>
        {
            // Each report records the file name, the result and the colour code shown at report
            // time. "a 0 0" means result 0 with red (code 0) on the wall, and "b 0 1" means green
            // (code 1).
            reports.Add(Path.GetFileName(e.CaptureParam.ImageSaveFileName) + " " + e.CaptureResult + " " + correction.Shown.ColorCode);
            done.Signal();
        };
        // Test mode and zero delay keep the run short.
        capture.IsTest = true;
        capture.DelayTime = 0;

        capture.AddCapture(Shot("a", DisplayColorType.Red, zone));
        capture.AddCapture(Shot("b", DisplayColorType.Green, zone));
        capture.Start();

        bool reported = done.Wait(30000);
        // The capture is stopped before the asserts, so a failing assert does not leave the run
        // going.
        capture.StopCapture();
        Assert.True(reported);
        Assert.Equal(new[] { "a 0 0", "b 0 1" }, reports);
        // The last rectangle shown on the wall is the zone: column 8, row 4, 32×24.
        Assert.Equal(new Rectangle(8, 4, 32, 24), correction.Shown.Rect);
    }

    /// <summary>
    /// A shot whose zone runs past the wall's right edge fails (the controller refuses to show it);
    /// its report's handler starts the capture again, and the connection then drops.
    /// </summary>
    [Fact]
    public void StartFromAFailedShotsReportKeepsTheNewRunThatADisconnectEnds()
    {
        InMemoryCorrection correction = new InMemoryCorrection(64, 48);
        QSICalibrationCapture capture = new QSICalibrationCapture(correction, new FolderCamera("frames", false), new RGBCameraPro());
        List<uint> results = new List<uint>();
        CountdownEvent reported = new CountdownEvent(2);
        capture.CaptureCompleteEvent += (sender, e) =>
        {
            results.Add(e.CaptureResult);
            // The first report, the failed shot, starts a new run from inside the handler.
            if (results.Count == 1)
            {
                capture.Start();
            }
            reported.Signal();
        };
        capture.IsTest = true;
        capture.DelayTime = 0;

        // Columns 48 to 79 pass the 64-column wall, so this shot fails.
        capture.AddCapture(Shot("past-edge", DisplayColorType.Red, new LedZoneInfo { PixelBegCol = 48, PixelColCount = 32, PixelRowCount = 24 }));
        capture.Start();
        // Waits until the first report has signalled (count 2 → 1). The 500 ms sleep gives the
        // restarted run time to begin before the disconnect.
        SpinWait.SpinUntil(() => reported.CurrentCount == 1, 10000);
        Thread.Sleep(500);
        correction.Disconnect();

        // The second report, within 3 s, must come from the disconnect.
        bool disconnectReported = reported.Wait(3000);
        capture.StopCapture();
        Assert.True(disconnectReported);
        Assert.Equal((uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_DISCONNECT, results[1]);
    }

    /// <summary>
    /// The temperature handler fails the first shot: the run ends, and a later disconnect finds no
    /// run to report.
    /// </summary>
    [Fact]
    public void TemperatureFailureEndsTheRunSoALaterDisconnectReportsNothing()
    {
        InMemoryCorrection correction = new InMemoryCorrection(64, 48);
        QSICalibrationCapture capture = new QSICalibrationCapture(correction, new FolderCamera("frames", false), new RGBCameraPro());
        int reports = 0;
        ManualResetEvent temperatureEnded = new ManualResetEvent(false);
        capture.CaptureCompleteEvent += (sender, e) => Interlocked.Increment(ref reports);
        // Setting Result to -1 in the temperature handler makes the first shot fail.
        capture.CaptureTempratureResultEvent += (sender, e) => e.Result = -1;
        capture.CaptureTempratureEndEvent += (sender, e) => temperatureEnded.Set();
        capture.IsTest = true;
        capture.DelayTime = 0;

        capture.AddCapture(Shot("a", DisplayColorType.Red, new LedZoneInfo { PixelColCount = 32, PixelRowCount = 24 }));
        capture.Start();
        // After the temperature end, the waits give the run time to finish and then give any late
        // report time to arrive after the disconnect.
        Assert.True(temperatureEnded.WaitOne(10000));
        Thread.Sleep(1500);
        correction.Disconnect();
        Thread.Sleep(1000);

        // No report at all: neither for the failed shot nor for the disconnect.
        Assert.Equal(0, reports);
    }

    /// <summary>
    /// A shot through GetCalibrationImage with the camera; under the test runner waitTime.txt is
    /// absent (the program's folder is the test host's).
    /// </summary>
    [Fact]
    public void ShotWithoutWaitTimeFileTakesThePhoto()
    {
        // A GUID in "N" format gives each run its own frame folder and file name.
        string name = "red-y-" + Guid.NewGuid().ToString("N");
        string frames = Path.Combine(Path.GetTempPath(), "frames-" + name);
        Directory.CreateDirectory(frames);
        // Writes a 40×30 frame showing a quadrilateral with these four corners into the camera's
        // folder, under the shot's name.
        LocateRectTests.WriteQuadPgm(Path.Combine(frames, name), 40, 30, new[] { new Point(5, 5), new Point(34, 5), new Point(34, 24), new Point(5, 24) });
        QSICalibrationCapture capture = new QSICalibrationCapture(new InMemoryCorrection(64, 48), new FolderCamera(frames, false), new RGBCameraPro());
        capture.DelayTime = 0;
        CaptureParam shot = Shot(name, DisplayColorType.Red, new LedZoneInfo { PixelColCount = 32, PixelRowCount = 24 });

        uint result = capture.GetCalibrationImage(shot.ImageSaveFileName, shot.ColorType, shot.GetImageLedZoonInfo, shot.Bright, false,
            shot.ScreenViewInfo, shot.WaitTimeCapture, shot.FilterWheelType);
        // Frames and the saved image are deleted before the assert, so a failure still cleans up.
        Directory.Delete(frames, true);
        File.Delete(shot.ImageSaveFileName);

        Assert.Equal((uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS, result);
    }

    /// <summary>
    /// locate run from Program.exe beside the tests, whose frames folder holds no frame.
    /// </summary>
    [Fact]
    public void MissingFrameEndsLocationWithTheCaptureError()
    {
        // Runs "locate blue" in the test output folder. No shell is used, so standard output can
        // be redirected.
        ProcessStartInfo start = new ProcessStartInfo("mono", "Program.exe locate blue");
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        using (Process locate = Process.Start(start))
        {
            // Output is read to its end before WaitForExit, so the child cannot block on a full
            // pipe.
            string output = locate.StandardOutput.ReadToEnd();
            locate.WaitForExit();

            // Exit code 2, and the last output line names the camera-capture error by number and
            // by name.
            Assert.Equal(2, locate.ExitCode);
            Assert.EndsWith("error " + (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE
                + " (CalibrationCaptureErrorCode_CAMERA_CAPTURE)", output.Trim());
        }
    }
}
