/*
 * Builds calibration settings from the app configuration and command-line key=value arguments,
 * runs a list of calibration steps through a ModuleCorrectManager, then prints the results.
 * Calibrate drives the whole path. CalibrationSettings.Read validates the input, and the project
 * file is opened or created. An InMemoryCorrection, FolderCamera and QSICalibrationCapture are
 * then built and handed to CreateModuleCorrectManager, whose AreaLocateEvent handler runs
 * LocateZone. CalibrationSteps picks the step list, and RunSteps blocks on the manager's events
 * until the steps finish, fail or time out. Afterwards module coefficients, dead LEDs and database
 * rows are printed; the exit code is 0 on success, 1 for bad arguments or project, and 2 for a
 * failed or timed-out run.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using BriraRia.Screen;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.LocationExtend;
using Nova.Correct.ModuleCorrect;
using Nova.Correct.QSICaptureImage;
using Nova.Correct.RegularCalibration;
using Nova.Correct.SingleColorHandle;
using Nova.Database.MySql;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// 校正的设置：相机、区域、灯板、点阵、标准值、目标值与步骤。默认取 Program.exe.config 的
        /// Calibrate* 设置，命令行的 key=value 覆盖之
        /// </summary>
        public class CalibrationSettings
        {
            /// <summary>
            /// digital（数码相机）、qsi（滤光轮相机，只拍 Y）或 qsi-xyz（滤光轮相机，拍 X、Y、Z）
            /// </summary>
            public string Camera = "digital";
            /// <summary>
            /// Pixel rectangles; Read also stores the module size in Zone's PixelColInMod and
            /// PixelRowInMod.
            /// </summary>
            public LedZoneInfo Zone;
            public LedZoneInfo Module;
            /// <summary>
            /// After a successful Read both are at least 1; they become the VisualAngleInfo pixel
            /// counts.
            /// </summary>
            public int DotCols = 1;
            public int DotRows = 1;
            /// <summary>
            /// 红、绿、蓝的标准值与目标值（亮度、x、y）
            /// </summary>
            public LedCIEInfo[] Standard;
            /// <summary>
            /// Equals Standard when no target is configured or given.
            /// </summary>
            public LedCIEInfo[] Target;
            /// <summary>
            /// capture（CaptureAndAnalyse）、single（RedCorrect、GreenCorrect、BlueCorrect）或 cancel（CancelCoef）
            /// </summary>
            public string Steps = "capture";
            /// <summary>
            /// 相机替身取图的文件夹（空：CameraFramesFolder 设置）
            /// </summary>
            public string Frames = "";
            /// <summary>
            /// 箱体名（cabinet 或 cabinet=NAME）：以 CabModuleCorrectManager 校正并存入箱体数据库；null 为全屏数据库
            /// </summary>
            public string Cabinet = null;

            public bool IsDigitalCamera
            {
                get { return Camera == "digital"; }
            }

            /// <summary>
            /// 设置文件中的值，再按 key=value 参数（camera、zone、module、dots、standard、target、steps、frames，以及 cabinet[=NAME]）修改；
            /// 值不对时为 null，message 说明原因
            /// </summary>
            public static CalibrationSettings Read(IEnumerable<string> arguments, out string message)
            {
                // Each value comes from the argument if given, else a non-empty config setting,
                // else the literal default here.
                Dictionary<string, string> values = new Dictionary<string, string>();
                values["camera"] = Setting("CalibrateCamera", "digital");
                values["zone"] = Setting("CalibrateZone", "0,0,24,16");
                values["module"] = Setting("CalibrateModule", "8,4,8,8");
                values["dots"] = Setting("CalibrateDots", "1,1");
                values["standard"] = Setting("CalibrateStandard", "100,0.69,0.30/300,0.17,0.71/50,0.14,0.05");
                values["target"] = Setting("CalibrateTarget", "");
                // Steps and frames have no config setting; only arguments change them.
                values["steps"] = "capture";
                values["frames"] = "";
                string cabinet = null;
                foreach (string argument in arguments)
                {
                    int at = argument.IndexOf('=');
                    // Matches "cabinet" with or without "=" in any case; the bare form takes
                    // DefaultCabinetName, and "cabinet=" yields an empty name that is rejected
                    // below.
                    if (argument.ToLowerInvariant() == "cabinet" || (at > 0 && argument.Substring(0, at).ToLowerInvariant() == "cabinet"))
                    {
                        cabinet = at > 0 ? argument.Substring(at + 1).Trim() : DefaultCabinetName;
                        continue;
                    }
                    // An argument without '=' or starting with '=' gets key "", which is never in
                    // the table, so it is reported as unknown.
                    string key = at > 0 ? argument.Substring(0, at).ToLowerInvariant() : "";
                    if (!values.ContainsKey(key))
                    {
                        message = "unknown argument " + argument;
                        return null;
                    }
                    // A repeated key keeps the last value; camera and steps are lowercased below.
                    values[key] = argument.Substring(at + 1);
                }
                // Also covers an explicit "target=", which likewise falls back to the standard
                // values.
                if (values["target"] == "")
                {
                    values["target"] = values["standard"];
                }
                CalibrationSettings settings = new CalibrationSettings();
                settings.Camera = values["camera"].ToLowerInvariant();
                settings.Steps = values["steps"].ToLowerInvariant();
                settings.Frames = values["frames"];
                // Numbers returns null for a wrong count, a negative or non-integer part, or a
                // zero width or height.
                int[] zone = Numbers(values["zone"], 4), module = Numbers(values["module"], 4), dots = Numbers(values["dots"], 2);
                settings.Standard = Colors(values["standard"]);
                settings.Target = Colors(values["target"]);
                message = null;
                // The checks run in order and only the first failure is reported.
                if (settings.Camera != "digital" && settings.Camera != "qsi" && settings.Camera != "qsi-xyz")
                {
                    message = "camera must be digital, qsi or qsi-xyz";
                }
                else if (settings.Steps != "capture" && settings.Steps != "single" && settings.Steps != "cancel")
                {
                    message = "steps must be capture, single or cancel";
                }
                else if (zone == null || module == null || dots == null || dots[0] < 1 || dots[1] < 1)
                {
                    message = "zone and module are COL,ROW,COLS,ROWS, dots is COLS,ROWS";
                }
                else if (module[0] < zone[0] || module[1] < zone[1] || module[0] + module[2] > zone[0] + zone[2]
                    || module[1] + module[3] > zone[1] + zone[3] || module[2] * module[3] >= zone[2] * zone[3])
                {
                    message = "the module must lie inside the zone and be smaller than it";
                }
                else if (settings.Standard == null || settings.Target == null)
                {
                    message = "standard and target are L,x,y/L,x,y/L,x,y (red/green/blue)";
                }
                else if (cabinet == "" || (cabinet != null && cabinet.Length > 64))
                {
                    message = "the cabinet name must have 1 to 64 characters";
                }
                if (message != null)
                {
                    return null;
                }
                settings.Cabinet = cabinet;
                // AreaID is the cabinet name, or "1" without a cabinet.
                settings.Zone = NewZone(cabinet ?? "1", zone);
                settings.Module = NewZone(cabinet ?? "1", module);
                // 区域由灯板大小的模组组成（箱体数据库的模组亮度按它分块）
                settings.Zone.PixelColInMod = module[2];
                settings.Zone.PixelRowInMod = module[3];
                settings.DotCols = dots[0];
                settings.DotRows = dots[1];
                return settings;
            }

            private static string Setting(string key, string defaultValue)
            {
                string value = ConfigurationManager.AppSettings[key];
                // A missing or empty setting gives the default.
                return string.IsNullOrEmpty(value) ? defaultValue : value;
            }

            private static int[] Numbers(string text, int count)
            {
                string[] parts = text.Split(',');
                int[] numbers = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    // One bad part rejects the whole list.
                    if (!int.TryParse(parts[i].Trim(), out numbers[i]) || numbers[i] < 0)
                    {
                        return null;
                    }
                }
                // For the 4-number rectangles the third and fourth values must be positive;
                // "0,0,0,16" is rejected, while dots only need two numbers here and are checked
                // for at least 1 in Read.
                return parts.Length == count && (count != 4 || (numbers[2] > 0 && numbers[3] > 0)) ? numbers : null;
            }

            private static LedCIEInfo[] Colors(string text)
            {
                // Exactly three groups, in red, green, blue order.
                string[] colors = text.Split('/');
                if (colors.Length != 3)
                {
                    return null;
                }
                LedCIEInfo[] result = new LedCIEInfo[3];
                for (int i = 0; i < 3; i++)
                {
                    string[] parts = colors[i].Split(',');
                    double lum, x, y;
                    // Invariant culture, so "0.69" parses in any locale; "100,0.69,0.30" passes
                    // since all values are positive and 0.69+0.30 = 0.99 < 1.
                    if (parts.Length != 3 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lum)
                        || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                        || !double.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                        || lum <= 0 || x <= 0 || y <= 0 || x + y >= 1)
                    {
                        return null;
                    }
                    result[i] = new LedCIEInfo(lum, x, y);
                }
                return result;
            }

            private static LedZoneInfo NewZone(string areaId, int[] numbers)
            {
                // Copies column, row, columns and rows in the order Numbers returned them.
                LedZoneInfo zone = new LedZoneInfo();
                zone.AreaID = areaId;
                zone.PixelBegCol = numbers[0];
                zone.PixelBegRow = numbers[1];
                zone.PixelColCount = numbers[2];
                zone.PixelRowCount = numbers[3];
                return zone;
            }
        }

        /// <summary>
        /// 校正管理对象：控制器、相机与采集对象之外的所有设置来自 settings，图像存在项目目录的 Capture 中，
        /// 测量文件存在项目目录的 Lum、Area 中；LocateArea 步骤由 AreaLocationSelf 定位区域的四个角点
        /// </summary>
        public static ModuleCorrectManager CreateModuleCorrectManager(CalibrationSettings settings, ICorrection lctCorrection,
            FolderCamera camera, ICalibrationCapture capture, string projectDirectory)
        {
            // One camera-properties object is shared by capture and manager, and LocateZone reads
            // it back from capture.
            RGBCameraPro cameraProperys = new RGBCameraPro();
            capture.CameraProperys = cameraProperys;
            // A cabinet name selects the manager from NewCabinetManager; otherwise a plain
            // ModuleCorrectManager is used.
            ModuleCorrectManager manager = settings.Cabinet == null ? new ModuleCorrectManager(capture) : NewCabinetManager(capture);
            manager.LctCorrection = lctCorrection;
            manager.ICameraController = camera;
            manager.CameraInfo = camera;
            manager.CameraProperys = cameraProperys;
            manager.ConfigInfo = new ConfigInfo();
            // The runtime type name of the correction object, e.g. "InMemoryCorrection" when
            // called from Calibrate.
            manager.LctTypeVersion = lctCorrection.GetType().Name;
            manager.IsUseDigitalCamera = settings.IsDigitalCamera;
            manager.CurrentLedZoneInfo = settings.Zone;
            manager.CurrentModuleLedZoneInfo = settings.Module;
            VisualAngleInfo visualAngleInfo = new VisualAngleInfo();
            visualAngleInfo.PixelCol = settings.DotCols;
            visualAngleInfo.PixelRow = settings.DotRows;
            manager.VisualAngleInfo = visualAngleInfo;
            ZoneCorrectInfo zoneCorrectInfo = new ZoneCorrectInfo();
            // Only qsi-xyz selects Xyz mode; digital and qsi use Normal.
            zoneCorrectInfo.CorrectModeType = settings.Camera == "qsi-xyz" ? CorrectModeType.Xyz : CorrectModeType.Normal;
            zoneCorrectInfo.RLedCIEStan = settings.Standard[0];
            zoneCorrectInfo.GLedCIEStan = settings.Standard[1];
            zoneCorrectInfo.BLedCIEStan = settings.Standard[2];
            zoneCorrectInfo.RLedCIEAim = settings.Target[0];
            zoneCorrectInfo.GLedCIEAim = settings.Target[1];
            zoneCorrectInfo.BLedCIEAim = settings.Target[2];
            zoneCorrectInfo.WLedCIEAim = WhiteOf(settings.Target);
            manager.ZoneCorrectInfo = zoneCorrectInfo;
            manager.LedZoneCoefficient = new LedZoneCoefficient();
            CaptureAnalyseConfig captureAnalyseConfig = new CaptureAnalyseConfig();
            captureAnalyseConfig.CaptureAnalyseStep = new List<StepsType> { StepsType.RedCorrect, StepsType.GreenCorrect, StepsType.BlueCorrect };
            manager.CaptureAnalyseConfig = captureAnalyseConfig;
            manager.ProjectPath = projectDirectory;
            // LocateZone receives this same folder for its locating image.
            manager.FileDirectory = Path.Combine(projectDirectory, "Capture");
            // Added at creation, before the handler RunSteps adds, which reads the IsCancel set
            // here. It runs LocateZone synchronously and stores the corners both in the event args
            // and on the manager. null corners mark the request as cancelled.
            manager.AreaLocateEvent += delegate (object sender, RectPointEventArgs e)
            {
                Point[] rectPoint = LocateZone(settings, capture, camera, manager.FileDirectory);
                e.RectPoint = rectPoint;
                e.IsCancel = rectPoint == null;
                manager.RectPoint = rectPoint;
                manager.IsHasRectPoint = rectPoint != null;
            };
            return manager;
        }

        /// <summary>
        /// 整个区域点亮红色拍一张（red-area），求区域在图像中的四个角点；失败时为 null
        /// </summary>
        private static Point[] LocateZone(CalibrationSettings settings, ICalibrationCapture capture, FolderCamera camera, string fileDirectory)
        {
            // Lights the whole zone in red and locates it through the Y filter.
            AreaLocationSelf areaLocation = new AreaLocationSelf(capture, camera, false);
            areaLocation.LedZoneInfo = settings.Zone;
            areaLocation.FileDirectory = fileDirectory;
            areaLocation.IsUseDigitalCamera = settings.IsDigitalCamera;
            areaLocation.FilterWheelType = FilterWheelType.Y;
            areaLocation.CameraProperys = capture.CameraProperys;
            Point[] rectPoint = null;
            uint errType = uint.MaxValue;
            // Bridges the result event, whenever it fires, back to this waiting call.
            ManualResetEvent located = new ManualResetEvent(false);
            areaLocation.AreaLocationResultEvent += delegate (object sender, AreaLocationResultArgs e)
            {
                errType = e.ErrType;
                rectPoint = e.RectPoint;
                located.Set();
            };
            // A nonzero return from LocationAreaRect, or no result within 60000 ms (60 s), gives
            // null.
            if (areaLocation.LocationAreaRect(LEDColorType.Red, new ScreenViewInfo()) != 0 || !located.WaitOne(60000))
            {
                Console.WriteLine("LocateArea: no answer");
                return null;
            }
            Console.WriteLine(errType == 0 && rectPoint != null
                ? "LocateArea: corners " + string.Join(" ", Array.ConvertAll(rectPoint, p => p.X + "," + p.Y))
                : "LocateArea: failed, code " + errType);
            // A nonzero error code discards any corners that came with it.
            return errType == 0 ? rectPoint : null;
        }

        /// <summary>
        /// 各种步骤组合的步骤表
        /// </summary>
        public static List<StepsType> CalibrationSteps(string steps)
        {
            // Any other string falls to the capture list; Read only lets the three names through.
            switch (steps)
            {
                case "cancel":
                    return new List<StepsType> { StepsType.CancelCoef };
                case "single":
                    // Same as capture, but the three separate colour steps replace
                    // CaptureAndAnalyse.
                    return new List<StepsType> { StepsType.ReadAvgCoefValue, StepsType.LocateArea, StepsType.RedCorrect,
                        StepsType.GreenCorrect, StepsType.BlueCorrect, StepsType.CreateCoef, StepsType.UpdateCoef, StepsType.SaveToFlash,
                        StepsType.SaveToDataBase };
                default:
                    return new List<StepsType> { StepsType.ReadAvgCoefValue, StepsType.LocateArea, StepsType.CaptureAndAnalyse,
                        StepsType.CreateCoef, StepsType.UpdateCoef, StepsType.SaveToFlash, StepsType.SaveToDataBase };
            }
        }

        /// <summary>
        /// 执行步骤表，把每个步骤的开始与结束码写到 log，直到最后一个步骤结束（SaveToDataBase 成功时不发结束事件，
        /// 以 WriteCoefsCompletedEvent 为结束）、某个步骤以错误码结束、定位被取消或超时（超时则取消校正）
        /// </summary>
        /// <returns>第一个错误码，全部成功为 0，超时为 uint.MaxValue</returns>
        public static uint RunSteps(ModuleCorrectManager manager, List<StepsType> steps, TextWriter log, int timeout)
        {
            // Written by the handlers; the first nonzero step error wins.
            uint result = 0;
            ManualResetEvent finished = new ManualResetEvent(false);
            // The final step decides completion; an empty list throws here.
            StepsType lastStep = steps[steps.Count - 1];
            CurrentStepStartEventHandler onStart = delegate (object sender, CurrentStepStartEventArgs e)
            {
                log.WriteLine("start " + e.StepType);
            };
            CurrentStepEndEventHandler onEnd = delegate (object sender, CurrentStepEndEventArgs e)
            {
                log.WriteLine("end   " + e.StepType + " " + e.ErrType);
                // Later errors are only logged and cannot replace the first code.
                if (e.ErrType != 0 && result == 0)
                {
                    result = e.ErrType;
                    finished.Set();
                }
                // Signals at the end of the final step whatever its code.
                if (e.StepType == lastStep)
                {
                    finished.Set();
                }
            };
            // Logs each colour's error code, or its NMSE with four decimals.
            SingleColorResultHandler onResult = delegate (object sender, SingleColorResultEventArgs e)
            {
                log.WriteLine(e.ErrType != 0
                    ? "error " + e.CaptureParam.ColorType + " " + e.CaptureParam.FilterWheelType + " " + e.ErrType
                    : "NMSE  " + e.CaptureParam.ColorType + " " + e.NMSE.ToString("0.0000", CultureInfo.InvariantCulture));
            };
            ModuleCorrectManager.AreaLocateDEL onLocate = delegate (object sender, RectPointEventArgs e)
            {
                // A cancelled locate ends the run with LocateRectError.
                if (e.IsCancel)
                {
                    result = (uint)ErrorType.LocateRectError;
                    finished.Set();
                }
            };
            Nova.Database.WriteCompletedEventHandler onWritten = delegate (object sender, Nova.Database.WriteCompletedEventArgs e)
            {
                log.WriteLine("written " + e.OperationType);
                // Only step lists ending in SaveToDataBase finish here; for the cancel list, write
                // events are only logged.
                if (lastStep == StepsType.SaveToDataBase)
                {
                    finished.Set();
                }
            };
            // Subscribed before AddSteps and StartProcess so no early event is missed.
            manager.CurrentStartStepEvent += onStart;
            manager.CurrentEndStepEvent += onEnd;
            manager.SingleColorResultEvent += onResult;
            manager.AreaLocateEvent += onLocate;
            manager.WriteCoefsCompletedEvent += onWritten;
            manager.AddSteps(steps);
            manager.StartProcess();
            // timeout is in milliseconds. Every path that sets result also sets finished, so a
            // timeout always comes with result still 0, and it is replaced by uint.MaxValue.
            if (!finished.WaitOne(timeout))
            {
                log.WriteLine("timeout: cancelled");
                manager.Cancel();
                result = uint.MaxValue;
            }
            // Removed so handlers holding this call's locals do not fire on later runs of the same
            // manager.
            manager.CurrentStartStepEvent -= onStart;
            manager.CurrentEndStepEvent -= onEnd;
            manager.SingleColorResultEvent -= onResult;
            manager.AreaLocateEvent -= onLocate;
            manager.WriteCoefsCompletedEvent -= onWritten;
            return result;
        }

        /// <summary>
        /// calibrate PROJECT.Nspro [camera=digital|qsi|qsi-xyz] [steps=capture|single|cancel] [zone=C,R,W,H]
        /// [module=C,R,W,H] [dots=C,R] [standard=L,x,y/L,x,y/L,x,y] [target=...] [frames=DIR] [cabinet[=NAME]]：
        /// 打开或新建项目，在控制器与相机的替身上校正一个灯板并存入数据库（cabinet：箱体数据库），打印每个步骤的
        /// 开始与结束码、控制器中灯板的系数和数据库中写入的记录
        /// </summary>
        private static int Calibrate(string[] args)
        {
            string message = null;
            // args[0] is the project file and the rest go to Read; with no arguments, message
            // stays null and the usage is printed.
            CalibrationSettings settings = args.Length == 0 ? null
                : CalibrationSettings.Read(new List<string>(args).GetRange(1, args.Length - 1), out message);
            if (settings == null)
            {
                Console.WriteLine(message ?? "a project file is needed");
                Console.WriteLine("Usage: Program.exe calibrate PROJECT.Nspro [camera=digital|qsi|qsi-xyz] [steps=capture|single|cancel]"
                    + " [zone=C,R,W,H] [module=C,R,W,H] [dots=C,R] [standard=L,x,y/L,x,y/L,x,y] [target=L,x,y/L,x,y/L,x,y] [frames=DIR] [cabinet[=NAME]]");
                return 1;
            }
            ProjectInfo project;
            string projectFile = Path.GetFullPath(args[0]);
            // 新项目建在同名文件夹中（xxx\Demo.Nspro 即 xxx\Demo\Demo.Nspro），再次给出同一路径时打开它
            string newProjectFile = new ProjectInfo(projectFile).ProjectFilePath.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(projectFile) && File.Exists(newProjectFile))
            {
                projectFile = newProjectFile;
            }
            // An existing file is read; otherwise a new project is created at ProjectInfo's own
            // path.
            if (File.Exists(projectFile))
            {
                if (!ScreenProject.ReadProject(projectFile, out project))
                {
                    Console.WriteLine("cannot read project " + projectFile);
                    return 1;
                }
                Console.WriteLine("project " + project.ProjectFilePath);
            }
            else
            {
                project = new ProjectInfo(projectFile);
                // CreateDirectory does nothing if the folder already exists.
                Directory.CreateDirectory(project.ProjectDirectory);
                if (!ScreenProject.SaveProject(project))
                {
                    Console.WriteLine("cannot create project " + project.ProjectFilePath);
                    return 1;
                }
                Console.WriteLine("new project " + project.ProjectFilePath);
            }

            InMemoryCorrection lctCorrection = new InMemoryCorrection();
            // Without frames, the FolderCamera constructor chooses the folder itself.
            FolderCamera camera = settings.Frames == "" ? new FolderCamera(settings.IsDigitalCamera)
                : new FolderCamera(settings.Frames, settings.IsDigitalCamera);
            // The same lctCorrection instance goes to capture and manager and is read after the
            // run by PrintModuleCoefficients.
            QSICalibrationCapture capture = new QSICalibrationCapture(lctCorrection, camera, new RGBCameraPro());
            // 项目路径以 \ 分隔（ProjectInfo），交给外部程序（dcraw）的图像路径须是本机的分隔符
            string projectDirectory = project.ProjectDirectory.Replace('\\', Path.DirectorySeparatorChar);
            ModuleCorrectManager manager = CreateModuleCorrectManager(settings, lctCorrection, camera, capture, projectDirectory);
            // Opened before the run and closed only after the rows are printed.
            MySqlDataBase dataBase = OpenDatabase(manager);
            Console.WriteLine(string.Format("{0} camera, frames from {1}; zone {2},{3} {4}x{5}, module {6},{7} {8}x{9}",
                settings.Camera, camera.FramesFolder, settings.Zone.PixelBegCol, settings.Zone.PixelBegRow, settings.Zone.PixelColCount,
                settings.Zone.PixelRowCount, settings.Module.PixelBegCol, settings.Module.PixelBegRow, settings.Module.PixelColCount,
                settings.Module.PixelRowCount));
            // 600000 ms, i.e. ten minutes, for the whole step list.
            uint result = RunSteps(manager, CalibrationSteps(settings.Steps), Console.Out, 600000);
            capture.ClearCapture();
            manager.Dispose();

            PrintModuleCoefficients(lctCorrection, settings.Module);
            ZoneCorrectInfo zoneCorrectInfo = manager.ZoneCorrectInfo;
            string[] colors = { "red", "green", "blue" };
            // One list per colour; null or empty lists print nothing.
            List<Point>[] deadLists = { zoneCorrectInfo.RdeadLedList, zoneCorrectInfo.GdeadLedList, zoneCorrectInfo.BdeadLedList };
            for (int i = 0; i < 3; i++)
            {
                if (deadLists[i] != null && deadLists[i].Count != 0)
                {
                    Console.WriteLine("dead " + colors[i] + ": " + string.Join(" ", deadLists[i].ConvertAll(p => p.X + "," + p.Y)));
                }
            }
            // The cancel step list ends with CancelCoef and has no SaveToDataBase step, so no rows
            // are printed for it.
            if (settings.Steps != "cancel")
            {
                PrintDatabaseRows(dataBase, settings);
            }
            dataBase.Close();
            Console.WriteLine(result == 0 ? "done" : "failed, code " + result);
            // Every nonzero code, including the timeout's uint.MaxValue, exits with 2.
            return result == 0 ? 0 : 2;
        }

        /// <summary>
        /// 控制器中灯板的系数：9 个系数各自的范围，红、绿、蓝增益（0、4、8）各一张表（每行一行灯点），
        /// 以及前三个灯点的全部系数
        /// </summary>
        private static void PrintModuleCoefficients(InMemoryCorrection lctCorrection, LedZoneInfo module)
        {
            // Nine values per LED, one per 3x3 position; min starts at ushort.MaxValue so the
            // first LED sets it.
            ushort[] min = new ushort[9], max = new ushort[9];
            List<int[]> leds = new List<int[]>();
            for (int k = 0; k < 9; k++)
            {
                min[k] = ushort.MaxValue;
            }
            // Walks the module rectangle row by row, so leds is in row-major order from the
            // top-left LED.
            for (int row = module.PixelBegRow; row < module.PixelBegRow + module.PixelRowCount; row++)
            {
                for (int col = module.PixelBegCol; col < module.PixelBegCol + module.PixelColCount; col++)
                {
                    ushort[] coefs = lctCorrection.GetCoefficients(col, row);
                    for (int k = 0; k < 9; k++)
                    {
                        min[k] = Math.Min(min[k], coefs[k]);
                        max[k] = Math.Max(max[k], coefs[k]);
                    }
                    leds.Add(new int[] { col, row });
                }
            }
            Console.WriteLine("module coefficients (4096 = 1.0), per position 0..8 of the 3x3 matrix:");
            for (int k = 0; k < 9; k++)
            {
                Console.WriteLine(string.Format("  c{0}: {1}..{2}", k, min[k], max[k]));
            }
            string[] gains = { "red gain c0", "green gain c4", "blue gain c8" };
            for (int g = 0; g < 3; g++)
            {
                Console.WriteLine("  " + gains[g] + ", row by row from " + module.PixelBegCol + "," + module.PixelBegRow + ":");
                for (int row = module.PixelBegRow; row < module.PixelBegRow + module.PixelRowCount; row++)
                {
                    List<string> line = new List<string>();
                    for (int col = module.PixelBegCol; col < module.PixelBegCol + module.PixelColCount; col++)
                    {
                        // Index g*4 picks the diagonal entries 0, 4 and 8 for red, green and blue.
                        line.Add(lctCorrection.GetCoefficients(col, row)[g * 4].ToString());
                    }
                    Console.WriteLine("    " + string.Join(" ", line));
                }
            }
            // Modules with fewer than three LEDs show all of them.
            List<int[]> shown = leds.GetRange(0, Math.Min(3, leds.Count));
            foreach (int[] led in shown)
            {
                Console.WriteLine(string.Format("  LED {0},{1}: {2}", led[0], led[1], string.Join(" ", lctCorrection.GetCoefficients(led[0], led[1]))));
            }
        }
    }
}
