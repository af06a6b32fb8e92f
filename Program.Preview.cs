/*
 * Hosts the camera preview and saturation analysis window against an in-memory wall and a folder
 * camera. Preview parses the screen size and settings and builds a PreviewSession, which owns the
 * window, a bound table with one PreviewRow per colour, and per-colour brightness, exposure and
 * last frame. The window asks for a frame on a pool thread; the session shows the colour and
 * captures. The camera's event then reads and stores the file on the camera thread, and Deliver
 * passes it back on the window's thread for analysis. _lock guards the state these threads share,
 * and _stopped ends the loop once the window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CameraCtrl;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Control.Correct.PreviewForm;
using Nova.Correct.Base;
using Nova.Correct.CameraInterface;
using Nova.Correct.Saturability;
using Nova.Resource.Language;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// preview [COLS ROWS]：打开相机预览（饱和度调节）窗体，屏体为 COLS×ROWS 个箱体（缺省 2×1）。
        /// 相机替身拍 CameraFramesFolder 中的帧，控制器替身显示所请求的颜色。
        /// </summary>
        private static int Preview(string[] args)
        {
            int cols = 2, rows = 1;
            // Accepts either no arguments, which keeps 2 × 1 cabinets, or exactly two positive
            // integers. Anything else prints the usage and returns 1.
            if (args.Length != 0 && (args.Length != 2 || !int.TryParse(args[0], out cols) || !int.TryParse(args[1], out rows)
                || cols <= 0 || rows <= 0))
            {
                Console.WriteLine("Usage: Program.exe preview [COLS ROWS]");
                return 1;
            }
            string language = ConfigurationManager.AppSettings["LanguageFile"];
            // The language file is resolved against the program directory only when it is set; an
            // empty setting is passed on as it is.
            if (!string.IsNullOrEmpty(language))
            {
                language = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, language);
            }
            // Exposure choices for the window's list, as texts split on commas and spaces.
            // PreviewSession picks 300 from them when it is present.
            string[] tvMode = (ConfigurationManager.AppSettings["CameraExposureTimes"] ?? "80,100,160,200,300,500,600,700,800,1000,1300,1600")
                .Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

            FolderCamera camera = new FolderCamera(false);
            InMemoryCorrection correction = new InMemoryCorrection();
            // The same camera object serves as both the controller and the image-size information,
            // so frames are read with the dimensions of the camera that took them.
            PreviewSession session = new PreviewSession(correction, camera, camera, tvMode, language,
                SettingFolder("CaptureFolder", "Captures"), SettingFolder("PreviewImageFolder", "Images"), cols, rows);
            Console.WriteLine(string.Format("preview: {0}x{1} cabinets, frames from {2}", cols, rows, camera.FramesFolder));
            System.Windows.Forms.Application.EnableVisualStyles();
            // Run blocks this thread until the preview window closes.
            System.Windows.Forms.Application.Run(session.Form);
            return 0;
        }

        /// <summary>
        /// 一种颜色在预览窗体表格中的一行（窗体按属性名绑定）
        /// </summary>
        public class PreviewRow
        {
            /// <summary>
            /// Property names must stay as they are because the form binds its grid columns by
            /// name. This code leaves Result and ImageAreaResult empty and only prints them after
            /// InitColorView.
            /// </summary>
            public string LedColor { get; set; }
            public string Lum { get; set; }
            public string ExposureTime { get; set; }
            public string Aperture { get; set; }
            public string Iso { get; set; }
            public string Analyse { get; set; }
            public int Saturation { get; set; }
            public string Result { get; set; }
            public int ImageArea { get; set; }
            public string ImageAreaResult { get; set; }
            public Image MeasImg { get; set; }
        }

        /// <summary>
        /// 宿主：按程序的用法驱动 Form_Preview。相机拍到的帧交给 SendCaptureDataEvent；窗体请求预览时在屏上
        /// 显示该颜色并拍下一帧；亮度和曝光按颜色记下；分析按钮分析该颜色最后一帧，写入表格行后调用 InitColorView。
        /// 每次拍照存为 &lt;CaptureFolder&gt;/Preview/&lt;颜色&gt;-preview，相机替身取同名的帧。
        /// </summary>
        public class PreviewSession
        {
            /// <summary>
            /// Colours in table-row order. An index into this array is both the colour's row in
            /// _rows and the colour code sent to the wall.
            /// </summary>
            private static readonly LEDColorType[] RowColors = { LEDColorType.Red, LEDColorType.Green, LEDColorType.Blue };

            private readonly ICorrection _correction;
            private readonly ICameraController _camera;
            private readonly ICameraInfo _cameraInfo;
            private readonly string _shotFolder;
            private readonly int _cabinetCols;
            private readonly int _cabinetRows;
            private readonly Form_Preview _form;
            private readonly BindingSource _rows = new BindingSource();
            /// <summary>
            /// Holds per-colour brightness, exposure in seconds as text, and the last frame with
            /// its size. The frame dictionaries are written on the camera thread and read
            /// elsewhere, so they are touched only inside _lock.
            /// </summary>
            private readonly Dictionary<LEDColorType, int> _bright = new Dictionary<LEDColorType, int>();
            private readonly Dictionary<LEDColorType, string> _exposure = new Dictionary<LEDColorType, string>();
            private readonly Dictionary<LEDColorType, ushort[]> _lastFrames = new Dictionary<LEDColorType, ushort[]>();
            private readonly Dictionary<LEDColorType, Size> _lastFrameSizes = new Dictionary<LEDColorType, Size>();
            private readonly object _lock = new object();
            /// <summary>
            /// Set from FormClosing on the window's thread and read by the pool and camera threads,
            /// hence volatile.
            /// </summary>
            private volatile bool _stopped = false;
            /// <summary>
            /// _switchTo is a colour that replaces the requested one for the next frame request and
            /// is consumed once. _rtColor is the colour under real-time analysis, or null when that
            /// analysis is off.
            /// </summary>
            private LEDColorType? _switchTo = null;
            private LEDColorType? _rtColor = null;

            public PreviewSession(ICorrection correction, ICameraController camera, ICameraInfo cameraInfo, string[] tvMode,
                string languageFile, string captureFolder, string imageFolder, int cabinetCols, int cabinetRows)
            {
                _correction = correction;
                _camera = camera;
                _cameraInfo = cameraInfo;
                _shotFolder = Path.Combine(captureFolder, "Preview");
                // Created up front so the camera can save shots there from the first request on.
                Directory.CreateDirectory(_shotFolder);
                _cabinetCols = cabinetCols;
                _cabinetRows = cabinetRows;

                Hashtable texts = null;
                MultiLanguageUtils.ReadLanguageResource(languageFile, "Form_Preview", ref texts);
                string analyse = texts.Contains("str_autoanalyse") ? (string)texts["str_autoanalyse"] : "自动分析";
                // The default exposure is 300 if offered, otherwise the first choice. The table
                // shows it as given, while _exposure keeps it divided by 1000, so "300" becomes
                // "0.3" seconds.
                string exposure = Array.IndexOf(tvMode, "300") >= 0 ? "300" : tvMode[0];
                foreach (LEDColorType color in RowColors)
                {
                    _bright[color] = 50;
                    _exposure[color] = (double.Parse(exposure, CultureInfo.InvariantCulture) / 1000).ToString();
                    _rows.Add(new PreviewRow
                    {
                        LedColor = color.ToString(), Lum = "50", ExposureTime = exposure, Aperture = "8.0", Iso = "100",
                        Analyse = analyse, Result = "", ImageAreaResult = "",
                    });
                }

                // Subscribed on the real camera. The window's handlers, added through
                // PreviewCamera, attach to the same event.
                _camera.CaptureImageEvent += Camera_CaptureImageEvent;
                _form = new Form_Preview(tvMode, languageFile, cameraInfo);
                _form.IsUseDigitalCamera = false;
                // The window gets the wrapper, not the camera itself, so that a capture without a
                // path is named after the colour on the wall.
                _form.SetCameraController(new PreviewCamera(camera, this));
                _form.setImagePath(captureFolder, imageFolder);
                _form.setLedSquare(cabinetCols, cabinetRows);
                _form.setDataSource(_rows);
                _form.OnSendLogMessage = message => Console.WriteLine("log: " + message);
                _form.OnChangeLum = ChangeLum;
                _form.OnChangeExposureTime = ChangeExposureTime;
                _form.OnRequestPreviewImage = RequestPreviewImage;
                // The bulk button analyses the last frame of all three colours in row order.
                _form.OnButtonClick = () =>
                {
                    foreach (LEDColorType color in RowColors)
                    {
                        Analyse(color);
                    }
                };
                _form.OnAnalysisModeChanged = isAuto => Console.WriteLine("analysis mode: " + (isAuto ? "auto" : "manual"));
                // A row's analyse button maps its row index to the colour through RowColors.
                _form.AnalysisClick += (sender, e) => Analyse(RowColors[e.RowIndex]);
                _form.FormClosing += (sender, e) => _stopped = true;
                // Mono's drop-down-list ComboBox raises no TextChanged when an item is picked, and the
                // form reacts to the brightness and exposure lists' TextChanged: as a drop-down (whose
                // picks change the text) the lists raise it.
                DataGridView grid = (DataGridView)_form.Controls.Find("dataGridView_saturationAnalyse", true)[0];
                grid.EditingControlShowing += (sender, e) =>
                {
                    ComboBox list = e.Control as ComboBox;
                    if (list != null && Type.GetType("Mono.Runtime") != null)
                    {
                        list.DropDownStyle = ComboBoxStyle.DropDown;
                    }
                };

                // 窗体开始时预览绿色，它的第一张照片拍屏上正显示的颜色
                ShowColor(LEDColorType.Green);
            }

            public Form_Preview Form
            {
                get { return _form; }
            }

            /// <summary>
            /// 分析该颜色最后一帧（还没有帧时各项为 0，显示 N/A）
            /// </summary>
            public void Analyse(LEDColorType color)
            {
                ushort[] frame;
                Size size;
                lock (_lock)
                {
                    // A colour with no frame yet leaves frame null and the size 0 × 0. Only the
                    // references are copied inside the lock, and the analysis runs outside it.
                    _lastFrames.TryGetValue(color, out frame);
                    _lastFrameSizes.TryGetValue(color, out size);
                }
                Analyse(color, frame, size.Width, size.Height);
            }

            /// <summary>
            /// 求一帧的饱和度和成像大小，写入该颜色的表格行，再由 InitColorView 评级
            /// </summary>
            public void Analyse(LEDColorType color, ushort[] frame, int width, int height)
            {
                SaturabilityAndImagingArea sai = new SaturabilityAndImagingArea();
                int targetWidth = 0, targetHeight = 0;
                // 与 Form_Preview.GetTargetRect 相同的箱体尺寸
                bool isSmall = _cabinetRows <= 6 && _cabinetCols <= 7;
                // With the default 2 × 1 screen, isSmall is true and 192 by 256 is passed; 8
                // columns or 7 rows make it false. AnalyzeCameraProportion fills targetWidth and
                // targetHeight, which are then passed to GetImagingArea.
                sai.AnalyzeCameraProportion(width, height, _cabinetRows, _cabinetCols, isSmall ? 192 : 330, isSmall ? 256 : 480,
                    ref targetWidth, ref targetHeight);
                int index = Array.IndexOf(RowColors, color);
                // Rows are found by the colour's position in RowColors, so the table must keep
                // that order. ResetItem makes the bound grid show the new numbers before
                // InitColorView rates the rows again.
                PreviewRow row = (PreviewRow)_rows[index];
                row.Saturation = frame == null ? 0 : sai.GetSaturation(frame, width, height);
                row.ImageArea = frame == null ? 0 : sai.GetImagingArea(frame, width, height, targetWidth, targetHeight);
                _rows.ResetItem(index);
                _form.InitColorView();
                Console.WriteLine(string.Format("analyse {0}: saturation {1}, imaging area {2} (target {3}x{4}): {5}, {6}",
                    color, row.Saturation, row.ImageArea, targetWidth, targetHeight, row.Result, row.ImageAreaResult));
            }

            private void ChangeLum(LEDColorType color, int lum)
            {
                _bright[color] = lum;
                ShowColor(color);
                // 预览转到这个颜色：正在拍的那一帧还是原来的颜色，窗体会按它再请求原来的颜色
                lock (_lock)
                {
                    _switchTo = color;
                }
                // Shown is read after ShowColor, so the log reports what the wall now displays.
                InMemoryCorrection wall = _correction as InMemoryCorrection;
                Console.WriteLine(string.Format("brightness {0}: {1}{2}", color, lum,
                    wall == null ? "" : string.Format(" (wall shows colour {0} at {1})", wall.Shown.ColorCode, wall.Shown.Bright)));
            }

            private void ChangeExposureTime(LEDColorType color, string seconds)
            {
                // The value is only stored; it reaches the camera the next time this colour's
                // frame is requested.
                _exposure[color] = seconds;
                Console.WriteLine(string.Format("exposure {0}: {1} s", color, seconds));
            }

            /// <summary>
            /// 窗体请求下一帧（在线程池上）：屏上显示该颜色（刚改过亮度时为改亮度的颜色），设该颜色的曝光，
            /// 曝光时间过后拍照；实时分析时记下该颜色，它的帧到时分析
            /// </summary>
            private void RequestPreviewImage(LEDColorType color, bool isRtAnalysis)
            {
                // Requests that arrive after the window has closed are ignored.
                if (_stopped)
                {
                    return;
                }
                lock (_lock)
                {
                    // A pending brightness change takes over this one request, so the next frame
                    // shows the colour just adjusted. Real-time analysis then follows that colour
                    // too.
                    if (_switchTo.HasValue)
                    {
                        color = _switchTo.Value;
                        _switchTo = null;
                    }
                    _rtColor = isRtAnalysis ? color : (LEDColorType?)null;
                }
                ShowColor(color);
                string tv = _exposure[color];
                // The exposure is set on every request but logged only when the camera reports a
                // different value.
                if (_camera.GetCameraTv() != tv)
                {
                    Console.WriteLine(string.Format("camera exposure {0} s for {1}", tv, color));
                }
                _camera.SetCameraTv(tv);
                double seconds;
                double.TryParse(tv, out seconds);
                // Waits for the exposure before capturing, at least 50 ms: "0.3" waits 300 ms, and
                // a text that doesn't parse waits 50 ms.
                Thread.Sleep(Math.Max(50, (int)(seconds * 1000)));
                // _stopped is checked again after the wait. A capture that returns false still
                // sends the window a null frame for that path.
                if (!_stopped && !_camera.Capture(ShotPath(color)))
                {
                    Deliver(null, ShotPath(color));
                }
            }

            /// <summary>
            /// 整屏显示一种颜色（控制器颜色码 0 红、1 绿、2 蓝），亮度为该颜色所设
            /// </summary>
            private void ShowColor(LEDColorType color)
            {
                InMemoryCorrection wall = _correction as InMemoryCorrection;
                // Without an in-memory wall, the section is 0,0 to 0,0.
                int width = wall != null ? wall.WallWidth : 1;
                int height = wall != null ? wall.WallHeight : 1;
                _correction.LCT3_SetDisplaySection(0, 0, width - 1, height - 1, _bright[color], Array.IndexOf(RowColors, color), 0);
            }

            /// <summary>
            /// 屏上正显示的颜色（未显示红绿蓝时为绿）
            /// </summary>
            private LEDColorType WallColor()
            {
                InMemoryCorrection wall = _correction as InMemoryCorrection;
                int code = wall != null ? wall.Shown.ColorCode : -1;
                // Codes outside 0 to 2 fall back to Green, which is the colour shown when the
                // session starts.
                return code >= 0 && code <= 2 ? RowColors[code] : LEDColorType.Green;
            }

            private string ShotPath(LEDColorType color)
            {
                // One file per colour is reused by every shot: Blue goes to
                // <CaptureFolder>/Preview/blue-preview. The capture handler recognises the colour
                // by comparing this exact string.
                return Path.Combine(_shotFolder, color.ToString().ToLowerInvariant() + "-preview");
            }

            /// <summary>
            /// 相机拍完（相机线程）：读出帧，记为该颜色的最后一帧，交给窗体；失败时交给窗体 null
            /// </summary>
            private void Camera_CaptureImageEvent(object sender, CaptureEventArgs e)
            {
                if (_stopped)
                {
                    return;
                }
                ushort[] frame = null;
                // A failed capture and an unreadable file both deliver null and leave the colour's
                // last frame untouched.
                if (!e.CaptureResult)
                {
                    Console.WriteLine("capture failed: " + e.ImagePath);
                }
                else if (CameraImageProcessor.ReadImageByQSI(e.ImagePath, _cameraInfo, out frame) != 0)
                {
                    Console.WriteLine("unreadable frame: " + e.ImagePath);
                    frame = null;
                }
                else
                {
                    foreach (LEDColorType color in RowColors)
                    {
                        // Only a path equal to one of the three shot paths updates a last frame.
                        // Other frames are still delivered but not stored.
                        if (ShotPath(color) == e.ImagePath)
                        {
                            lock (_lock)
                            {
                                _lastFrames[color] = frame;
                                // Width and height come from the camera information, not from the
                                // file.
                                _lastFrameSizes[color] = new Size(_cameraInfo.NImageWidth, _cameraInfo.NImageHeight);
                            }
                        }
                    }
                }
                Deliver(frame, e.ImagePath);
            }

            /// <summary>
            /// 在窗体的线程上交给 SendCaptureDataEvent，窗体关闭后不再交
            /// </summary>
            private void Deliver(ushort[] frame, string path)
            {
                try
                {
                    // BeginInvoke queues the work on the window's thread and returns at once, so
                    // the camera and pool threads don't wait on the UI.
                    _form.BeginInvoke((MethodInvoker)delegate
                    {
                        // _stopped is checked again because the window may close between queuing
                        // and running.
                        if (!_stopped)
                        {
                            _form.SendCaptureDataEvent(frame, path);
                            LEDColorType? rtColor;
                            lock (_lock)
                            {
                                rtColor = _rtColor;
                            }
                            // 实时分析：所请求颜色的每一帧一到就分析
                            if (frame != null && rtColor.HasValue && path == ShotPath(rtColor.Value))
                            {
                                // Runs only for a non-null frame whose path matches the shot path
                                // of the colour last requested with analysis on.
                                Analyse(rtColor.Value);
                            }
                        }
                    });
                }
                catch (InvalidOperationException)
                {
                    // 窗体已关闭
                }
            }

            /// <summary>
            /// 交给窗体的相机：拍照路径为空时（窗体打开时的第一张）存为屏上正显示颜色的预览照片
            /// </summary>
            private class PreviewCamera : ICameraController
            {
                private readonly ICameraController _camera;
                private readonly PreviewSession _session;

                public PreviewCamera(ICameraController camera, PreviewSession session)
                {
                    _camera = camera;
                    _session = session;
                }

                /// <summary>
                /// Events are forwarded, so the window's handlers attach directly to the wrapped
                /// camera alongside the session's own handler.
                /// </summary>
                public event CaptureEventHandler CaptureImageEvent
                {
                    add { _camera.CaptureImageEvent += value; }
                    remove { _camera.CaptureImageEvent -= value; }
                }

                public event EventHandler ShutDownEvent
                {
                    add { _camera.ShutDownEvent += value; }
                    remove { _camera.ShutDownEvent -= value; }
                }

                public bool IsConnect
                {
                    get { return _camera.IsConnect; }
                    set { _camera.IsConnect = value; }
                }

                public int Postion
                {
                    get { return _camera.Postion; }
                }

                public short GetCameraCount()
                {
                    return _camera.GetCameraCount();
                }

                public string GetCameraTv()
                {
                    return _camera.GetCameraTv();
                }

                public bool SetCameraTv(string tv)
                {
                    return _camera.SetCameraTv(tv);
                }

                public string GetTvMode()
                {
                    return _camera.GetTvMode();
                }

                public bool SetFilterWheelPosition(int position)
                {
                    return _camera.SetFilterWheelPosition(position);
                }

                public bool Capture(string imageSaveFileName)
                {
                    if (string.IsNullOrEmpty(imageSaveFileName))
                    {
                        // Only a null or empty path is rewritten, to the shot path of the colour
                        // on the wall, which makes the frame count as that colour's. Every other
                        // call passes through unchanged.
                        imageSaveFileName = _session.ShotPath(_session.WallColor());
                    }
                    return _camera.Capture(imageSaveFileName);
                }
            }
        }
    }
}
