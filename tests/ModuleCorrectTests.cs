/*
 * Runs module calibration on generated frames. WriteFrame draws an LED zone as a 16-bit PGM or as
 * an RGGB DNG, and WriteFrames writes the whole set that a run reads. Calibrate starts Program.exe
 * calibrate under mono, and its tests check the printed output and the exit code. The other tests
 * build a ModuleCorrectManager in process, over an InMemoryCorrection controller and a
 * FolderCamera. They drive steps through Program.RunSteps or through Pause, ReStartProcess, Cancel
 * and StartProcess, and watch the step start and end events. Every test that creates a
 * QSICalibrationCapture calls StopCapture on it before it finishes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.CommonEnum;
using Nova.Correct.DataConvert;
using Nova.Correct.ModuleCorrect;
using Nova.Correct.QSICaptureImage;
using Xunit;
using Calibration = Nova.Correct.Program;

// One test at a time: QSICalibrationCapture's shot lists are static, shared by the captures of every
// class, and forms made in parallel crash the test host under Mono (libgdiplus, Pango).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ModuleCorrectTests
{
    /// <summary>
    /// Every frame has a 12 px border and one LED every 8 px, so an 8×6 zone is 2*12+8*8 = 88 by
    /// 2*12+6*8 = 72 pixels.
    /// </summary>
    private const int Margin = 12, Pitch = 8;

    /// <summary>
    /// A 16-bit frame of a zone of cols×rows LEDs on a 600 background: each LED a 6×6 square, 2 px into
    /// its 8 px pitch, of bright(col, row) × the level of its pixel's channel; digital: RGGB raw in a DNG
    /// (path.cr2) that dcraw reads, else a PGM (path) with levels[0].
    /// </summary>
    internal static void WriteFrame(string path, bool digital, int cols, int rows, Func<int, int, double> bright, int[] levels)
    {
        int width = 2 * Margin + cols * Pitch, height = 2 * Margin + rows * Pitch;
        ushort[] image = new ushort[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                int led = (x - Margin) / Pitch + (y - Margin) / Pitch * cols;
                // A pixel is lit when it lies inside the border and 2..7 px into its pitch cell on
                // both axes, which gives the 6×6 square; for example, x = 14 is the first lit
                // column and x = 75 the last lit column of LED column 7.
                bool lit = x >= Margin && y >= Margin && x < width - Margin && y < height - Margin && (x - Margin) % Pitch >= 2 && (y - Margin) % Pitch >= 2;
                // The RGGB pattern: even row with even column is channel 0, odd row with odd
                // column is channel 2, and the two mixed cases are channel 1; a PGM always uses
                // channel 0, so levels needs only one entry there.
                int channel = !digital ? 0 : (y % 2 == 0 ? (x % 2 == 0 ? 0 : 1) : (x % 2 == 0 ? 1 : 2));
                // Lit pixels get 600 plus bright × level, for example 600 + 0.8 × 20000 = 16600; a
                // bright value of 0 leaves the LED at the background level.
                image[y * width + x] = (ushort)(600 + (lit ? bright((x - Margin) / Pitch, (y - Margin) / Pitch) * levels[channel] : 0));
            }
        }
        // The digital frame is written to path + ".cr2" and the PGM to path itself.
        using (BinaryWriter writer = new BinaryWriter(File.Create(digital ? path + ".cr2" : path)))
        {
            if (!digital)
            {
                writer.Write(Encoding.ASCII.GetBytes("P5\n" + width + " " + height + "\n65535\n"));
                foreach (ushort value in image)
                {
                    writer.Write((byte)(value >> 8));
                    writer.Write((byte)value);
                }
                return;
            }
            // TIFF/DNG: one IFD (16 entries) with a CFA image, then "Stand-in" model name, then the data
            int[][] tags =
            {
                new[] { 254, 4, 1, 0 }, new[] { 256, 4, 1, width }, new[] { 257, 4, 1, height }, new[] { 258, 3, 1, 16 },
                new[] { 259, 3, 1, 1 }, new[] { 262, 3, 1, 32803 }, new[] { 271, 2, 4, 0x616B614D }, new[] { 273, 4, 1, 218 },
                new[] { 277, 3, 1, 1 }, new[] { 278, 4, 1, height }, new[] { 279, 4, 1, image.Length * 2 }, new[] { 284, 3, 1, 1 },
                new[] { 33421, 3, 2, 0x20002 }, new[] { 33422, 1, 4, 0x02010100 }, new[] { 50706, 1, 4, 0x00000401 }, new[] { 50708, 2, 9, 206 },
            };
            // Little-endian TIFF header "II", 42, then the first IFD at offset 8; each tag row is
            // tag, type, count and value or offset, written as a 12-byte entry after the 2-byte
            // count: 8 + 2 + 16 × 12 + 4 = 206, where the 9-character model name starts, and its
            // 12 written bytes end at 218, the image data offset held by tag 273.
            writer.Write(new byte[] { 0x49, 0x49, 42, 0 });
            writer.Write(8);
            writer.Write((short)tags.Length);
            foreach (int[] tag in tags)
            {
                writer.Write((ushort)tag[0]);
                writer.Write((short)tag[1]);
                writer.Write(tag[2]);
                writer.Write(tag[3]);
            }
            // A next-IFD offset of 0 makes this the only image directory.
            writer.Write(0);
            writer.Write(Encoding.ASCII.GetBytes("Stand-in\0\0\0\0"));
            foreach (ushort value in image)
            {
                // BinaryWriter writes each sample little-endian, which matches the II header and
                // differs from the PGM branch.
                writer.Write(value);
            }
        }
    }

    /// <summary>
    /// Frames of the 8×6 zone: red-area and, per colour (and filter), phase 0-0; digital camera channel levels,
    /// filter-wheel X/Y/Z levels of the standard (red 0.69,0.30, green 0.17,0.71, blue 0.14,0.05).
    /// </summary>
    internal static void WriteFrames(string folder, bool digital, Func<int, int, double> bright, string skip)
    {
        Directory.CreateDirectory(folder);
        // Rows are the red, green and blue LEDs; columns are the levels their light gives in the
        // camera's three channels.
        int[][] camera = { new[] { 20000, 2000, 200 }, new[] { 1500, 20000, 2500 }, new[] { 300, 3000, 20000 } };
        // For each colour, the single levels seen through the X, Y and Z filters.
        int[][] xyz = { new[] { 46000, 20000, 667 }, new[] { 4789, 20000, 3380 }, new[] { 8400, 3000, 48600 } };
        string[] colors = { "red", "green", "blue" };
        // The location frame is lit with the red levels for both camera types.
        WriteFrame(Path.Combine(folder, "red-area"), digital, 8, 6, bright, digital ? camera[0] : new[] { 20000 });
        for (int c = 0; c < 3; c++)
        {
            for (int f = 0; f < (digital ? 1 : 3); f++)
            {
                // For example, green-0-0 for the digital camera and green-y-0-0 for the filter
                // wheel.
                string name = digital ? colors[c] + "-0-0" : colors[c] + "-" + "xyz"[f] + "-0-0";
                // skip leaves one named frame out, so a run finds it missing.
                if (name != skip)
                {
                    WriteFrame(Path.Combine(folder, name), digital, 8, 6, bright, digital ? camera[c] : new[] { xyz[c][f] });
                }
            }
        }
    }

    internal static string TempFolder()
    {
        return Path.Combine(Path.GetTempPath(), "module-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// calibrate run from Program.exe beside the tests on the 8×6 zone with the 4×4 module at 2,1.
    /// </summary>
    private static string Calibrate(string folder, string arguments, out int exitCode)
    {
        // Passes the project file, the 8×6 zone, the 4×4 module at 2,1 and the frames folder,
        // followed by the arguments of the test.
        ProcessStartInfo start = new ProcessStartInfo("mono", "Program.exe calibrate " + Path.Combine(folder, "Test.Nspro")
            + " zone=0,0,8,6 module=2,1,4,4 frames=" + Path.Combine(folder, "frames") + " " + arguments);
        // Program.exe is given as a relative path, so the child process runs in the test output
        // folder.
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        start.UseShellExecute = false;
        start.RedirectStandardOutput = true;
        using (Process calibrate = Process.Start(start))
        {
            // Reading all of the output before WaitForExit keeps the child from blocking on a full
            // stdout pipe.
            string output = calibrate.StandardOutput.ReadToEnd();
            calibrate.WaitForExit();
            exitCode = calibrate.ExitCode;
            return output;
        }
    }

    [Fact]
    public void CalibrateGivesTheDimmerLedsLargerCoefficientsAndTheDarkOneIsDead()
    {
        string folder = TempFolder();
        // LED 5,4 is black, LEDs 3,2 and 4,3 are at 0.8, and every other LED is at full
        // brightness.
        WriteFrames(Path.Combine(folder, "frames"), true, (col, row) => col == 5 && row == 4 ? 0 : (col == 3 && row == 2) || (col == 4 && row == 3) ? 0.8 : 1, null);

        int exitCode;
        string output = Calibrate(folder, "", out exitCode);
        Directory.Delete(folder, true);

        Assert.True(exitCode == 0, output);
        Assert.Contains("dead red: 5,4", output);
        string[] lines = output.Split('\n');
        // The four lines after the red gain c0 header hold the module's gain rows, with four
        // space-separated values in each.
        int grid = Array.FindIndex(lines, line => line.Contains("red gain c0"));
        for (int row = 0; row < 4; row++)
        {
            string[] gains = lines[grid + 1 + row].Trim().Split(' ');
            for (int col = 0; col < 4; col++)
            {
                int gain = int.Parse(gains[col]);
                // Module column col and row row sit at zone column col + 2 and row row + 1, so the
                // dim LEDs are module LEDs 1,1 and 2,2.
                bool dim = (col + 2 == 3 && row + 1 == 2) || (col + 2 == 4 && row + 1 == 3);
                // Dim LEDs need about 1/0.8 = 1.25 times the gain, so their range of 5000..5240
                // lies above the 4000..4190 of the others, and 4190 × 1.25 ≈ 5238.
                Assert.InRange(gain, dim ? 5000 : 4000, dim ? 5240 : 4190);
            }
        }
        Assert.EndsWith("done", output.Trim());
    }

    [Fact]
    public void MissingFrameEndsItsColourStepWithTheCaptureError()
    {
        string folder = TempFolder();
        // Every frame except green-0-0 is written, so the green capture step has no frame to read.
        WriteFrames(Path.Combine(folder, "frames"), true, (col, row) => 1, "green-0-0");

        int exitCode;
        string output = Calibrate(folder, "steps=single", out exitCode);

        uint code = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE;
        // Exit code 2 and the final failed line both carry the capture error of the step that
        // stopped the run.
        Assert.Equal(2, exitCode);
        Assert.Contains("end   GreenCorrect " + code, output);
        // A failed colour step ends the single-step run before blue starts.
        Assert.DoesNotContain("start BlueCorrect", output);
        Assert.EndsWith("failed, code " + code, output.Trim());

        // capture and analyse: the failed colour is not reported as a success first
        WriteFrames(Path.Combine(folder, "frames"), true, (col, row) => 1, "green-0-0");
        // The frames are written again before the second run, which uses the same folder with
        // steps=capture.
        output = Calibrate(folder, "steps=capture", out exitCode);
        Directory.Delete(folder, true);

        Assert.Equal(2, exitCode);
        Assert.Contains("end   CaptureAndAnalyse " + code, output);
        Assert.DoesNotContain("end   GreenCorrect 0", output);
    }

    [Fact]
    public void FilterWheelRunEndsAfterXYAndZ()
    {
        string folder = TempFolder();
        WriteFrames(Path.Combine(folder, "frames"), false, (col, row) => 1, null);

        int exitCode;
        // The filter-wheel camera needs three frames per colour, and each colour step must end
        // with 0 before the next one starts.
        string output = Calibrate(folder, "camera=qsi-xyz steps=single", out exitCode);
        Directory.Delete(folder, true);

        Assert.True(exitCode == 0, output);
        // Carriage returns are removed so the check holds for either line ending.
        Assert.Contains("end   RedCorrect 0\nstart GreenCorrect", output.Replace("\r", ""));
        Assert.Contains("end   BlueCorrect 0\nstart CreateCoef", output.Replace("\r", ""));
    }

    private static ModuleCorrectManager Manager(InMemoryCorrection lct, bool digital, string folder, out QSICalibrationCapture capture)
    {
        string message;
        // The settings come from the same key=value arguments the command line takes: camera type,
        // zone and module.
        Calibration.CalibrationSettings settings = Calibration.CalibrationSettings.Read(new[] { "camera=" + (digital ? "digital" : "qsi"),
            "zone=0,0,8,6", "module=2,1,4,4" }, out message);
        // The camera reads frames from the Capture subfolder of folder.
        FolderCamera camera = new FolderCamera(Path.Combine(folder, "Capture"), digital);
        capture = new QSICalibrationCapture(lct, camera, new RGBCameraPro());
        return Calibration.CreateModuleCorrectManager(settings, lct, camera, capture, folder);
    }

    /// <summary>
    /// A controller whose module 2,1 4×4 has all its coefficients at 5000 (flash: no correction).
    /// </summary>
    private static InMemoryCorrection ModuleAt5000()
    {
        InMemoryCorrection lct = new InMemoryCorrection(16, 8);
        // The write result arrives through LCTUploadCoefficientsResult, so the helper waits up to
        // 5 s for that event before it returns.
        ManualResetEvent uploaded = new ManualResetEvent(false);
        lct.LCTUploadCoefficientsResult += (sender, e) => uploaded.Set();
        // Nine coefficients for each of the module's 16 LEDs.
        ushort[] coefs = new ushort[4 * 4 * 9];
        for (int i = 0; i < coefs.Length; i++)
        {
            coefs[i] = 5000;
        }
        lct.LCT3_WriteCoefficients(2, 1, 5, 4, coefs);
        Assert.True(uploaded.WaitOne(5000));
        return lct;
    }

    /// <summary>
    /// In the capture's test mode (no camera: waitTime.txt is beside the test host, not here): the
    /// frames lie where the camera would have put them, the zone's corners are given.
    /// </summary>
    private static ModuleCorrectManager TestModeManager(string folder, out QSICalibrationCapture capture)
    {
        ModuleCorrectManager manager = Manager(new InMemoryCorrection(16, 8), false, folder, out capture);
        WriteFrames(manager.FileDirectory, false, (col, row) => 1, null);
        manager.IsTest = true;
        // These corners bound the lit pixels of the 88×72 frame: the first LED's square starts at
        // 14, the last column ends at 12 + 7×8 + 7 = 75 and the last row at 12 + 5×8 + 7 = 59.
        manager.RectPoint = new[] { new Point(14, 14), new Point(75, 14), new Point(75, 59), new Point(14, 59) };
        manager.IsHasRectPoint = true;
        return manager;
    }

    [Fact]
    public void CancelCoefRestoresTheFlashCopy()
    {
        InMemoryCorrection lct = ModuleAt5000();
        // Before the step, the second coefficient of LED 3,2, which lies inside the module, is
        // 5000.
        Assert.Equal(5000, lct.GetCoefficients(3, 2)[1]);
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = Manager(lct, false, TempFolder(), out capture);

        uint result = Calibration.RunSteps(manager, new List<StepsType> { StepsType.CancelCoef }, TextWriter.Null, 30000);
        capture.StopCapture();

        Assert.Equal(0u, result);
        // After CancelCoef the nine values are 4096 on the diagonal and 0 elsewhere instead of the
        // 5000 written before.
        Assert.Equal(new ushort[] { 4096, 0, 0, 0, 4096, 0, 0, 0, 4096 }, lct.GetCoefficients(3, 2));
    }

    [Fact]
    public void PauseThenReStartProcessFinishesTheRun()
    {
        string folder = TempFolder();
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = TestModeManager(folder, out capture);
        DateTime restarted = DateTime.MaxValue, greenEnded = DateTime.MinValue;
        // When green starts, a separate thread pauses the run, waits 2 s, records the time and
        // restarts the run.
        manager.CurrentStartStepEvent += (sender, e) =>
        {
            if (e.StepType == StepsType.GreenCorrect)
            {
                new Thread(() =>
                {
                    manager.Pause();
                    Thread.Sleep(2000);
                    restarted = DateTime.Now;
                    manager.ReStartProcess(false, false);
                }).Start();
            }
        };
        manager.CurrentEndStepEvent += (sender, e) => greenEnded = e.StepType == StepsType.GreenCorrect ? DateTime.Now : greenEnded;

        uint result = Calibration.RunSteps(manager, new List<StepsType> { StepsType.ReadAvgCoefValue, StepsType.RedCorrect, StepsType.GreenCorrect,
            StepsType.BlueCorrect, StepsType.CreateCoef }, TextWriter.Null, 60000);
        capture.StopCapture();
        Directory.Delete(folder, true);

        Assert.Equal(0u, result);
        // Green must end after the restart time, which shows the pause held the step until the
        // restart.
        Assert.True(greenEnded > restarted);
    }

    [Fact]
    public void ReStartAfterPauseRetakesTheLastShotsExceptOneOfBrightnessZero()
    {
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = Manager(new InMemoryCorrection(16, 8), false, TempFolder(), out capture);
        // Test mode with no delay lets the retake finish without a camera.
        capture.IsTest = true;
        capture.DelayTime = 0;
        List<int> shots = new List<int>();
        ManualResetEvent lit = new ManualResetEvent(false);
        capture.CaptureCompleteEvent += (sender, e) =>
        {
            shots.Add(e.CaptureParam.Bright);
            // Only a nonzero shot releases the wait, so a retake of the 0 shot alone would leave
            // the test waiting until its timeout.
            if (e.CaptureParam.Bright != 0)
            {
                lit.Set();
            }
        };
        Func<int, CaptureParam> shot = bright => new CaptureParam
        {
            ImageSaveFileName = Path.Combine(Path.GetTempPath(), "shot" + bright), ColorType = DisplayColorType.Red, Bright = bright,
            GetImageLedZoonInfo = new LedZoneInfo { PixelColCount = 8, PixelRowCount = 6 }, ScreenViewInfo = new ScreenViewInfo(),
            FilterWheelType = FilterWheelType.Y,
        };

        manager.Pause();
        // LastTwoPictureList is static and shared by every capture; the restart takes its shots
        // from this list.
        QSICalibrationCapture.LastTwoPictureList = new List<CaptureParam> { shot(100), shot(0) };
        manager.ReStartProcess(true, false);
        bool taken = lit.WaitOne(30000);
        capture.StopCapture();

        Assert.True(taken);
        // Of the two shots, only the one at 100 is taken again; the one at 0 is skipped.
        Assert.Equal(new[] { 100 }, shots);
    }

    [Fact]
    public void SecondReadAvgCoefValueBlendsTheZoneAndModuleAveragesAgain()
    {
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = Manager(ModuleAt5000(), false, TempFolder(), out capture);
        List<StepsType> read = new List<StepsType> { StepsType.ReadAvgCoefValue };

        Assert.Equal(0u, Calibration.RunSteps(manager, read, TextWriter.Null, 30000));
        // The blended average after the first run.
        float first = manager.AvgBaseCoef[0];
        Assert.Equal(0u, Calibration.RunSteps(manager, read, TextWriter.Null, 30000));
        capture.StopCapture();

        // the 32 LEDs around the module have 4096: (4096 * 32) / 32.1
        Assert.InRange(first, 4080, 4086);
        // Running the step a second time gives the same value, so the earlier result is not folded
        // in again.
        Assert.Equal(first, manager.AvgBaseCoef[0]);
    }

    /// <summary>
    /// Paused once the last colour has started, so no colour job signals; then cancelled.
    /// </summary>
    [Theory]
    [InlineData(StepsType.CaptureAndAnalyse, "RedCorrect GreenCorrect BlueCorrect")]
    [InlineData(StepsType.RedCorrect, "RedCorrect")]
    public void CancelBeforeAnyColourSignalsEndsEachStartedColourStep(StepsType step, string colourSteps)
    {
        string folder = TempFolder();
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = TestModeManager(folder, out capture);
        List<string> ends = new List<string>();
        ManualResetEvent cancelled = new ManualResetEvent(false);
        // For a RedCorrect step the only colour is red; for CaptureAndAnalyse the last colour to
        // start is blue.
        StepsType lastColour = step == StepsType.RedCorrect ? StepsType.RedCorrect : StepsType.BlueCorrect;
        manager.CurrentStartStepEvent += (sender, e) =>
        {
            if (e.StepType == lastColour)
            {
                // The thread pauses the run, then cancels it 300 ms later.
                new Thread(() =>
                {
                    manager.Pause();
                    Thread.Sleep(300);
                    manager.Cancel();
                    cancelled.Set();
                }).Start();
            }
        };
        manager.CurrentEndStepEvent += (sender, e) => ends.Add(e.StepType + " " + e.ErrType);

        // Here the steps are queued and started directly, not through RunSteps.
        manager.AddSteps(new List<StepsType> { step });
        manager.StartProcess();
        bool ended = cancelled.WaitOne(30000);
        capture.StopCapture();
        Directory.Delete(folder, true);

        Assert.True(ended, string.Join(", ", ends));
        // Each colour step that started must end exactly once, in start order, with ErrCancel.
        Assert.Equal(Array.ConvertAll(colourSteps.Split(' '), colour => colour + " " + Errors.ErrCancel), ends.ToArray());
    }

    [Fact]
    public void FailedCreateCoefClearsTheStepsAfterIt()
    {
        string folder = TempFolder();
        QSICalibrationCapture capture;
        ModuleCorrectManager manager = TestModeManager(folder, out capture);
        ManualResetEvent updateEnded = new ManualResetEvent(false);
        manager.CurrentEndStepEvent += (sender, e) =>
        {
            if (e.StepType == StepsType.UpdateCoef)
            {
                updateEnded.Set();
            }
        };

        // without ReadAvgCoefValue there is no module average to rescale the coefficients with
        uint result = Calibration.RunSteps(manager, new List<StepsType> { StepsType.RedCorrect, StepsType.GreenCorrect,
            StepsType.BlueCorrect, StepsType.CreateCoef, StepsType.UpdateCoef }, TextWriter.Null, 60000);
        // UpdateCoef gets 3 s to report an end, and it must not, because the failed CreateCoef
        // clears the steps after it.
        bool updated = updateEnded.WaitOne(3000);
        capture.StopCapture();
        Directory.Delete(folder, true);

        // RunSteps returns the CreateCoef failure code.
        Assert.Equal((uint)CorrectErrType.EnumCorrectCreatCoefFail, result);
        Assert.False(updated);
    }
}
