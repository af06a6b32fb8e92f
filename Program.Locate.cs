/*
 * Runs the automatic area location once from the command line. The arguments and the LocateZone
 * setting give the zone and the colour. An in-memory wall and a folder camera feed a capture
 * object, and AreaLocationSelf lights the zone, shoots it and reports the corners through
 * AreaLocationResultEvent. The calling thread waits on a ManualResetEvent for that event and then
 * stops capturing. It returns 0 on success, 1 on bad arguments, and 2 on a location error or a
 * timeout.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Threading;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.LocationExtend;
using Nova.Correct.QSICaptureImage;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// locate [--digital] [COL ROW COLS ROWS] [red|green|blue]：在控制器替身上点亮区域，用相机替身拍照，
        /// 打印 AreaLocationSelf 定位出的四个角点（左上、右上、右下、左下），或其错误码
        /// </summary>
        private static int Locate(string[] args)
        {
            bool isDigital = false;
            LEDColorType color = LEDColorType.Red;
            int[] zone = ReadZone(ConfigurationManager.AppSettings["LocateZone"]);
            int numbers = 0;
            bool ok = true;
            // Arguments may come in any order. The first four integers replace the configured
            // zone, and a fifth integer falls through to the colour check and fails. When several
            // colours are given, the last one counts.
            foreach (string arg in args)
            {
                int value;
                if (arg == "--digital")
                {
                    isDigital = true;
                }
                else if (int.TryParse(arg, out value) && numbers < 4)
                {
                    zone[numbers++] = value;
                }
                else if (!TryParseColor(arg, out color))
                {
                    ok = false;
                }
            }
            // A partial zone of one to three numbers is rejected rather than mixed with the
            // configured values.
            if (!ok || (numbers != 0 && numbers != 4))
            {
                Console.WriteLine("Usage: Program.exe locate [--digital] [COL ROW COLS ROWS] [red|green|blue]");
                return 1;
            }

            InMemoryCorrection correction = new InMemoryCorrection();
            // A zero or negative width or height, which is what ReadZone yields for a missing
            // setting, means the whole wall of the in-memory correction.
            if (zone[2] <= 0 || zone[3] <= 0)
            {
                zone = new int[] { 0, 0, correction.WallWidth, correction.WallHeight };
            }
            LedZoneInfo zoneInfo = new LedZoneInfo();
            zoneInfo.AreaID = "1";
            zoneInfo.PixelBegCol = zone[0];
            zoneInfo.PixelBegRow = zone[1];
            zoneInfo.PixelColCount = zone[2];
            zoneInfo.PixelRowCount = zone[3];

            FolderCamera camera = new FolderCamera(isDigital);
            QSICalibrationCapture capture = new QSICalibrationCapture(correction, camera, new RGBCameraPro());
            // Logs each shot together with what the wall was showing at that moment, read from
            // correction.Shown, so the lit area can be compared with the zone.
            capture.CaptureCompleteEvent += (sender, e) =>
            {
                WallPicture shown = correction.Shown;
                Console.WriteLine(string.Format("shot {0}: result {1}; wall showed {2} colour {3} at {4},{5} {6}x{7}",
                    e.CaptureParam.ImageSaveFileName, DescribeCode(e.CaptureResult), shown.Kind, shown.ColorCode,
                    shown.Rect.X, shown.Rect.Y, shown.Rect.Width, shown.Rect.Height));
            };

            AreaLocationSelf location = new AreaLocationSelf(capture, camera, false);
            location.LedZoneInfo = zoneInfo;
            location.FileDirectory = SettingFolder("CaptureFolder", "Captures");
            location.IsUseDigitalCamera = isDigital;
            location.FilterWheelType = FilterWheelType.Y;
            AreaLocationResultArgs result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The handler runs on another thread. result is written before done is set, so it can
            // be read once WaitOne returns true.
            location.AreaLocationResultEvent += (sender, e) =>
            {
                result = e;
                done.Set();
            };

            Console.WriteLine(string.Format("locate {0} zone {1},{2} {3}x{4} with the {5} camera, frames from {6}",
                color, zone[0], zone[1], zone[2], zone[3], isDigital ? "digital" : "filter-wheel (QSI)", camera.FramesFolder));
            // A non-zero return means location did not start, and the wait is skipped. Otherwise
            // the result is awaited for at most 120 seconds. StopCapture runs in every case before
            // the outcome is reported.
            uint started = location.LocationAreaRect(color, new ScreenViewInfo());
            bool answered = started == 0 && done.WaitOne(120 * 1000);
            capture.StopCapture();
            if (started != 0)
            {
                Console.WriteLine("error " + DescribeCode(started));
                return 2;
            }
            if (!answered)
            {
                Console.WriteLine("no result");
                return 2;
            }
            if (result.ErrType != 0)
            {
                Console.WriteLine("error " + DescribeCode(result.ErrType));
                return 2;
            }
            string[] names = { "left top", "right top", "right bottom", "left bottom" };
            for (int i = 0; i < result.RectPoint.Length; i++)
            {
                Console.WriteLine(string.Format("{0}: {1},{2}", names[i], result.RectPoint[i].X, result.RectPoint[i].Y));
            }
            return 0;
        }

        private static bool TryParseColor(string text, out LEDColorType color)
        {
            color = LEDColorType.Red;
            // Matching ignores case; on failure, color is reset to Red.
            switch (text.ToLowerInvariant())
            {
                case "red":
                    color = LEDColorType.Red;
                    return true;
                case "green":
                    color = LEDColorType.Green;
                    return true;
                case "blue":
                    color = LEDColorType.Blue;
                    return true;
            }
            return false;
        }

        /// <summary>
        /// "COL ROW COLS ROWS"；缺省或无效时为 0 0 0 0（整屏）
        /// </summary>
        private static int[] ReadZone(string text)
        {
            int[] zone = new int[4];
            // Spaces and commas both separate values, and empty pieces are dropped, so "10,20 64
            // 32" gives 10 20 64 32. A piece that doesn't parse and any missing piece stay 0, and
            // pieces past the fourth are ignored.
            string[] parts = (text ?? "").Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length && i < 4; i++)
            {
                int.TryParse(parts[i], out zone[i]);
            }
            return zone;
        }

        /// <summary>
        /// 设置中的文件夹（相对程序目录或绝对路径）
        /// </summary>
        private static string SettingFolder(string key, string defaultFolder)
        {
            // Path.Combine returns the second path unchanged when it is rooted. An absolute
            // setting therefore replaces the program directory, while a relative one, or the
            // default, is placed under it.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings[key] ?? defaultFolder);
        }

        /// <summary>
        /// 错误码及其名称（ErrorType、CalibrationCaptureErrorCode）
        /// </summary>
        private static string DescribeCode(uint code)
        {
            // ErrorType is tried before CalibrationCaptureErrorCode, so a number defined in both
            // is named from ErrorType. An unknown code prints as the bare number.
            if (code == 0)
            {
                return "0";
            }
            if (Enum.IsDefined(typeof(ErrorType), code))
            {
                return code + " (" + (ErrorType)code + ")";
            }
            if (Enum.IsDefined(typeof(CalibrationCaptureErrorCode), code))
            {
                return code + " (" + (CalibrationCaptureErrorCode)code + ")";
            }
            return code.ToString();
        }
    }
}
