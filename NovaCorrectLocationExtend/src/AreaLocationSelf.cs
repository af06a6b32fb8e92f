/*
 * Locates the four corner points of an LED screen's test area from one captured image.
 * LocationAreaRect checks the capture object and its connections, fills a reused CaptureParam for
 * red, green or blue, and queues it at index 0. It then resets a wait event, makes sure a
 * background analysis thread is running and starts capture. The capture-complete handler stores
 * the result code and sets the event. The thread then loads the saved image (dcraw to .pgm for a
 * digital camera, otherwise the QSI reader), converts it to gray and locates the rectangle. It
 * raises AreaLocationParamEvent so listeners may replace the points, then AreaLocationResultEvent
 * with an error code or the points and gray data.
 */
using System;
using System.IO;
using Nova.Correct.Log;
using Nova.Correct.Base;
using CameraCtrl;
using Nova.Correct.Application;
using System.Threading;
using System.Drawing;

namespace Nova.Correct.LocationExtend
{
    /// <summary>
    /// One instance serves one area location at a time: the capture object, the wait event, the
    /// reused CaptureParam and the analysis thread are all shared across runs.
    /// </summary>
    public class AreaLocationSelf
    {
        /// <summary>
        /// Every way out of the analysis wait raises this event once, with ErrorType.Fine plus data
        /// on success or only an error code otherwise.
        /// </summary>
        public delegate void AreaLocationResultHandler(object sender, AreaLocationResultArgs args);
        public event AreaLocationResultHandler AreaLocationResultEvent;
        /// <summary>
        /// Invoked from the analysis thread, so subscribers run on that thread and not on the
        /// thread that called LocationAreaRect.
        /// </summary>
        private void OnAreaLocationResultEvent(object sender, AreaLocationResultArgs args)
        {
            if (AreaLocationResultEvent != null)
            {
                AreaLocationResultEvent(sender, args);
            }
        }

        /// <summary>
        /// Raised on success before the result event. A subscriber may assign RectPoint, and that
        /// array is copied back into this object and passed on in the result.
        /// </summary>
        public delegate void AreaLocationParamHandler(object sender, AreaLocationParamArgs args);
        public event AreaLocationParamHandler AreaLocationParamEvent;
        private void OnAreaLocationParamEvent(object sender, AreaLocationParamArgs args)
        {
            if (AreaLocationParamEvent != null)
            {
                AreaLocationParamEvent(sender, args);
            }
        }
        /// <summary>
        /// Starts with a backslash because UnZip appends it to the startup path by plain string
        /// concatenation, not Path.Combine.
        /// </summary>
        private const string STRDCRAWFILENAME = "\\DCRAW\\dcraw.exe";
        private RGBCameraPro _cameraProperys;
        private LedZoneInfo _ledZoneInfo;
        /// <summary>
        /// Passed by ref to LocateRect, which fills or replaces it. The RectPoint property returns
        /// whatever array is current.
        /// </summary>
        private Point[] _rectPoint = new Point[4];
        private bool _isTest = false;
        private string _fileDirectory;
        private bool _isUseDigitalCamera;
        private FilterWheelType _filterWheelType;
        /// <summary>
        /// Reset by LocationAreaRect before capture starts and set by the capture handler. It stays
        /// signalled until the next reset.
        /// </summary>
        private ManualResetEvent _manualWaitEvent = new ManualResetEvent(false);
        /// <summary>
        /// Seconds. It is passed to the capture as its wait time and multiplied by 1000 for
        /// WaitOne, so 30 becomes a 30000 ms wait.
        /// </summary>
        private int _captureOverTime = 30;
        /// <summary>
        /// Zero means the capture succeeded. Any other value is forwarded unchanged as the result
        /// error code.
        /// </summary>
        private uint _captureResult = 0;
        private bool _isExitThread = false;
        private ICalibrationCapture _calibrationCapture;
        private ICameraInfo _cameraInfo;
        private LEDColorType _ledColorType;
        /// <summary>
        /// A single object reused by every run. The analysis thread reads its ImageSaveFileName,
        /// and the success result hands out this same reference.
        /// </summary>
        private CaptureParam _captureParam = new CaptureParam();
        private Thread _analyseThread;

        /// <summary>
        /// Removing the handler before adding it keeps it attached once, even if the capture object
        /// already holds this instance's handler.
        /// </summary>
        public AreaLocationSelf(ICalibrationCapture calibrationCapture, ICameraInfo cameraInfo,bool isTest)
        {
            _calibrationCapture = calibrationCapture;
            _cameraInfo = cameraInfo;
            _isTest = isTest;
            _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
            _calibrationCapture.CaptureCompleteEvent += new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
        }

        /// <summary>
        /// 相机属性
        /// </summary>
        public RGBCameraPro CameraProperys
        {
            get { return _cameraProperys; }
            set { _cameraProperys = value; }
        }
        /// <summary>
        /// 区域检测区域
        /// </summary>
        public LedZoneInfo LedZoneInfo
        {
            get { return _ledZoneInfo; }
            set { _ledZoneInfo = value; }
        }
        /// <summary>
        /// 定位出的检测区域四角坐标点
        /// </summary>
        public Point[] RectPoint
        {
            get { return _rectPoint; }
        }
        /// <summary>
        /// 程序所在目录
        /// </summary>
        public string FileDirectory
        {
            get { return _fileDirectory; }
            set { _fileDirectory = value; }
        }

        /// <summary>
        /// 采集类为图像使用方式，false为使用图片，true为使用数字化图像
        /// </summary>
        public bool IsUseDigitalCamera
        {
            get { return _isUseDigitalCamera; }
            set { _isUseDigitalCamera = value; }
        }

        /// <summary>
        /// 滤光片类型
        /// </summary>
        public FilterWheelType FilterWheelType
        {
            get { return _filterWheelType; }
            set { _filterWheelType = value; }
        }

        /// <summary>
        /// 定位区域
        /// </summary>
        /// <returns></returns>
        public uint LocationAreaRect(LEDColorType ledColorType, ScreenViewInfo screenViewInfo)
        {
            // Runs before any check, so even a call that is then rejected clears the shared
            // recapture list.
            QSICaptureImage.QSICalibrationCapture.ReCaptureList.Clear();
            if (null == _calibrationCapture)
            {
                return (uint)ErrorType.ProcessObjectNull;
            }

            // In test mode the camera need not be connected, but the LCT connection is still
            // required below.
            if ((_isTest == false) && (_calibrationCapture.ICameraController.IsConnect == false))
            {
                return (uint)ErrorType.ProcessObjectNull;
            }

            if (_calibrationCapture.LctCorrection.IsConnect == false)
            {
                return (uint)ErrorType.LCTDisconnect;
            }

            _calibrationCapture.IsTest = _isTest;
            _ledColorType = ledColorType;

            DisplayColorType displaycolortype = DisplayColorType.Red;
            // Each colour takes its brightness from the matching LED entry of the capture object's
            // camera properties. It also sets a base file name with no extension, for example
            // FileDirectory\red-area. Any other colour returns before anything is queued.
            switch (ledColorType)
            {
                case LEDColorType.Red:
                    _captureParam.Bright = _calibrationCapture.CameraProperys.RLed.lum;
                    _captureParam.ImageSaveFileName = Path.Combine(_fileDirectory, "red-area");
                    displaycolortype = DisplayColorType.Red;
                    break;
                case LEDColorType.Green:
                    _captureParam.Bright = _calibrationCapture.CameraProperys.GLed.lum;
                    _captureParam.ImageSaveFileName = Path.Combine(_fileDirectory, "green-area");
                    displaycolortype = DisplayColorType.Green;
                    break;
                case LEDColorType.Blue:
                    _captureParam.Bright = _calibrationCapture.CameraProperys.BLed.lum;
                    _captureParam.ImageSaveFileName = Path.Combine(_fileDirectory, "blue-area");
                    displaycolortype = DisplayColorType.Blue;
                    break;
                default:
                    return (uint)ErrorType.TransparentCorrectTypeUnsupported;
            }
            _captureParam.ColorType = displaycolortype;
            _captureParam.GetImageLedZoonInfo = _ledZoneInfo;
            // The capture handler only reacts to completions whose parameters carry this flag.
            _captureParam.IsAreaLocation = true;
            _captureParam.IsEnableCalibration = false;
            _captureParam.IsWaitCoefMode = false;
            _captureParam.ScreenViewInfo = screenViewInfo;
            _captureParam.WaitTimeCapture = _captureOverTime;
            _captureParam.FilterWheelType = _filterWheelType;
            // The end of an earlier run detached the capture handler, so it is attached again
            // (removed first, so it stays attached once).
            _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
            _calibrationCapture.CaptureCompleteEvent += new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
            _calibrationCapture.InsertIndexCapture(0, _captureParam, false);
            // Clears a signal left from an earlier run, so the wait only ends on this run's
            // completion or timeout.
            _manualWaitEvent.Reset();
            // The exit flag an earlier run left set is cleared before a new thread can read it.
            _isExitThread = false;
            // A new thread is created only when none exists or the last one finished. The thread
            // nulls the field when it ends, so normally each call starts a fresh one.
            if ((null == _analyseThread) || (_analyseThread.ThreadState == ThreadState.Stopped))
            {
                _analyseThread = new Thread(LcationAreaRectAnalyse);
                _analyseThread.IsBackground = true;
                _analyseThread.Start();
            }
            // Capture starts last, after the handler is attached, the event is reset and the
            // waiting thread exists.
            _calibrationCapture.Start();
            return (uint)ErrorType.Fine;
        }

        /// <summary>
        /// Drops this object's references to the points, zone info and capture object. A later
        /// LocationAreaRect then returns ProcessObjectNull at its null check.
        /// </summary>
        public void Dispose()
        {
            if (_rectPoint != null)
                _rectPoint = null;
            if (_ledZoneInfo != null)
                _ledZoneInfo = null;
            if (_calibrationCapture != null)
                _calibrationCapture = null;
        }

        /// <summary>
        /// Returns true when the drive holding the directory has under 120 MB free. If reading the
        /// drive fails, it logs the error and returns false.
        /// </summary>
        private bool IsMyDocumentLowDisk(string directory)
        {
            try
            {
                string rootPath = Directory.GetDirectoryRoot(directory);        // 获取指定的目录所在的驱动器
                DriveInfo drive = new DriveInfo(rootPath);
                long totalFreespace = drive.TotalFreeSpace;             //计算出驱动器剩余大小 
                // Bytes are turned into megabytes: for example 100,000,000 bytes / 1024 / 1024 ≈
                // 95.4, which is below 120 and counts as low disk.
                if ((totalFreespace / 1024.0 / 1024.0) < 120)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ErrMessageWrite.OutputTraceString("获取我的文档所在磁盘空间异常，异常信息：" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Body of the analysis thread. Every branch inside the loop ends with a break, so it waits
        /// once and makes at most one pass.
        /// </summary>
        private void LcationAreaRectAnalyse()
        {
            ushort[] imageBuffer;
            while ((!_isExitThread))
            {
                // WaitOne returns false when the wait elapses with no area-location completion,
                // which leads to the LocateRectTimeOut result.
                if (_manualWaitEvent.WaitOne(_captureOverTime * 1000, false))
                {
                    if (0 != _captureResult)
                    {
                        _isExitThread = true;
                        OnAreaLocationResultEvent(this, new AreaLocationResultArgs(_captureResult));
                        break;
                    }
                    // Digital camera images are raw .cr2 files, so they are first converted to
                    // .pgm by UnZip before reading.
                    if (_isUseDigitalCamera)
                    {
                        bool result = false;
                        try
                        {
                            result = UnZip(_captureParam.ImageSaveFileName);
                        }
                        catch (System.IO.IOException ex)
                        {
                            _isExitThread = true;
                            ErrMessageWrite.OutputTraceString("去背景模块解压图像异常，异常信息：===============================" + ex.Message);
                            if (IsMyDocumentLowDisk(_fileDirectory))
                            {
                                OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.MyDocumentLowDisk));
                            }
                            else
                            {
                                OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.DcrawImageConverter));
                            }
                            break;
                        }
                        catch (Exception ex)
                        {
                            _isExitThread = true;
                            ErrMessageWrite.OutputTraceString("去背景模块解压图像异常，异常信息：===============================" + ex.Message);
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.DcrawImageConverter));
                            break;
                        }
                        if (!result)
                        {
                            _isExitThread = true;
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.DcrawImageConverter));
                            break;
                        }

                        // dcraw writes the .pgm next to the raw file. For example
                        // FileDirectory\red-area becomes FileDirectory\red-area.pgm.
                        string filePath = System.IO.Path.Combine(Path.GetDirectoryName(_captureParam.ImageSaveFileName), Path.GetFileNameWithoutExtension(_captureParam.ImageSaveFileName) + ".pgm");

                        // Any nonzero code from reading the image ends the run and is passed on as
                        // the result error.
                        uint resData = CameraImageProcessor.ReadImage(filePath, _cameraInfo, _ledColorType, out imageBuffer);
                        if (resData != 0)
                        {
                            _isExitThread = true;
                            imageBuffer = null;
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs(resData));
                            break;
                        }
                        byte[] grayDataBuffer = CameraImageProcessor.ColorToGray(_ledColorType,imageBuffer, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight);
                        // Image width and height come from the camera info. A nonzero return is
                        // forwarded as the error, and _rectPoint may already have been changed by
                        // the ref call.
                        resData = LocateRectDealing.LocateRect(grayDataBuffer, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight, ref _rectPoint);
                        if (resData != 0)
                        {
                            _isExitThread = true;
                            imageBuffer = null;
                            grayDataBuffer = null;
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs(resData));
                            break;
                        }

                        // The args hold the same point array and gray buffer references, not
                        // copies.
                        AreaLocationParamArgs areaLocationParamArgs = new AreaLocationParamArgs(_rectPoint,grayDataBuffer);
                        imageBuffer = null;
                        grayDataBuffer = null;
                        // The local buffer references are dropped before collecting, but the gray
                        // data stays reachable through the param args, which hand it to the result.
                        System.GC.Collect();
                        OnAreaLocationParamEvent(this, areaLocationParamArgs);
                        // Copies back the array a param-event subscriber may have assigned, so
                        // RectPoint and the result report that array.
                        _rectPoint = areaLocationParamArgs.RectPoint;


                        // The result hands out the shared CaptureParam field, which the next
                        // LocationAreaRect call fills again.
                        OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.Fine, _captureParam, _rectPoint, areaLocationParamArgs.GrayDataBuffer));
                        _isExitThread = true;
                    }
                    else
                    {
                        // The QSI reader gets the base path with no extension. Unlike the digital
                        // camera path, it is given no LED colour, and neither is the gray
                        // conversion after it.
                        string filePath = System.IO.Path.Combine(Path.GetDirectoryName(_captureParam.ImageSaveFileName), Path.GetFileNameWithoutExtension(_captureParam.ImageSaveFileName));

                        uint resData = CameraImageProcessor.ReadImageByQSI(filePath, _cameraInfo, out imageBuffer);
                        if (resData != 0)
                        {
                            _isExitThread = true;
                            imageBuffer = null;
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs(resData));
                            break;
                        }
                        byte[] grayDataBuffer = CameraImageProcessor.ColorToGrayByQSI(imageBuffer, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight);
                        resData = LocateRectDealing.LocateRect(grayDataBuffer, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight, ref _rectPoint);
                        if (resData != 0)
                        {
                            _isExitThread = true;
                            imageBuffer = null;
                            grayDataBuffer = null;
                            OnAreaLocationResultEvent(this, new AreaLocationResultArgs(resData));
                            break;
                        }

                        AreaLocationParamArgs areaLocationParamArgs = new AreaLocationParamArgs(_rectPoint,grayDataBuffer);
                        imageBuffer = null;
                        grayDataBuffer = null;
                        System.GC.Collect();
                        OnAreaLocationParamEvent(this, areaLocationParamArgs);
                        _rectPoint = areaLocationParamArgs.RectPoint;

                        OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.Fine, _captureParam, _rectPoint, areaLocationParamArgs.GrayDataBuffer));
                        _isExitThread = true;
                    }

                    // Ends the loop after either image branch, so a successful pass never waits a
                    // second time.
                    break;
                }
                else
                {
                    _isExitThread = true;
                    OnAreaLocationResultEvent(this, new AreaLocationResultArgs((uint)ErrorType.LocateRectTimeOut));
                    break;
                }
            }
            // The handler is detached when the analysis ends, so later capture completions no
            // longer reach this instance until the next LocationAreaRect attaches it again.
            if (_calibrationCapture != null)
                _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
            // Lets the next LocationAreaRect see no thread and start a new one.
            _analyseThread = null;
        }

        /// <summary>
        /// The capture object can complete captures for other callers. Every completion is logged,
        /// but only those flagged as area location are passed on to the waiting thread.
        /// </summary>
        void _calibrationCapture_CaptureCompleteEvent(object sender, CaptureCompleteEvengArgs args)
        {
            ErrMessageWrite.OutputTraceString("green-area callback:" + args.CaptureParam.IsAreaLocation.ToString() + args.CaptureParam.ImageSaveFileName);
            if (args.CaptureParam.IsAreaLocation)
            {
                // The result code is stored before the event is set, so the woken thread reads
                // this completion's code.
                _captureResult = args.CaptureResult;
                _manualWaitEvent.Set();
            }
        }

        /// <summary>
        /// 解压图像
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool UnZip(object filePath)
        {
            int exitnum;
            bool result = false;

            string file = filePath.ToString();
            string strFile = file + ".cr2";
            if (File.Exists(strFile) == false)
            {
                result = false;
            }

            //采集到的图像文件被占用了，延时30ms，如果后面没取成功文件占用状态，直接进行转化图片。
            if (IsUsingFile(strFile))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>解压前文件被占用" + strFile);
                int count = 0;
                while ((count < 300))
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(30);
                    count = count + 1;
                    if (!IsUsingFile(strFile))
                    {
                        break;
                    }
                }
                if (IsUsingFile(strFile))
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>解压前文件被占用" + strFile);
                }
            }

            // Both the executable path and the file path are quoted, so paths containing spaces
            // reach the command as single arguments.
            strFile = "\"" + strFile + "\"";
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>开始解压图像.");
            ErrMessageWrite.OutputTraceString("begin unzip");
            string exepath = System.Windows.Forms.Application.StartupPath + STRDCRAWFILENAME;         //dcraw.exe 路径
            exepath = "\"" + exepath + "\"";
            Cr2ToPgm.ExecuteCommand(exepath, strFile, -1, out exitnum);

            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>解压图像完成.结果：" + exitnum);
            ErrMessageWrite.OutputTraceString("unzip over!");

            if (0 == exitnum)
            {
                result = true;
            }
            else
            {
                result = false;
            }

            //解压后检查是否PGM文件被占用，占用下面程序会读取失败。
            string strPgmFile = file + ".pgm";
            if (IsUsingFile(strPgmFile))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>解压后文件被占用" + strFile);
                int count = 0;
                while ((count < 300))
                {
                    System.Windows.Forms.Application.DoEvents();
                    Thread.Sleep(30);
                    count = count + 1;
                    if (!IsUsingFile(strPgmFile))
                    {
                        break;
                    }
                }
                if (IsUsingFile(strPgmFile))
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>解压后文件被占用" + strFile);
                }
            }
            return result;
        }
        /// <summary>
        /// 判断文件是否被占用，如果占有返回true，否则返回false
        /// </summary>
        /// <param name="fileName">文件全名</param>
        /// <returns></returns>
        private bool IsUsingFile(string fileName)
        {
            bool inUsing = true;
            if (File.Exists(fileName))
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                    inUsing = false;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message.ToString());
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                        fs = null;
                    }
                }
                return inUsing;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Passed to AreaLocationParamEvent subscribers. RectPoint can be replaced, while the gray
    /// buffer is read-only.
    /// </summary>
    public class AreaLocationParamArgs : EventArgs
    {
        private Point[] _rectPoint;
        private byte[] _grayDataBuffer;

        public AreaLocationParamArgs(Point[] rectPoint,byte[] grayDataBuffer)
        {
            _rectPoint = rectPoint;
            _grayDataBuffer = grayDataBuffer;
        }
        public Point[] RectPoint
        {
            get { return _rectPoint; }
            set { _rectPoint = value; }
        }

        public byte[] GrayDataBuffer
        {
            get { return _grayDataBuffer; }
        }
    }

    /// <summary>
    /// Payload of AreaLocationResultEvent. ErrType is always set, and the capture parameters,
    /// points and gray buffer are filled only by the four-argument constructor used on success.
    /// </summary>
    public class AreaLocationResultArgs : EventArgs
    {
        private uint _errType;
        private CaptureParam _captureParam;
        private Point[] _rectPoint;
        private byte[] _grayDataBuffer;

        public AreaLocationResultArgs(uint errType,CaptureParam captureParam, Point[] rectPoint,byte[] grayDataBuffer)
        {
            _errType = errType;
            _captureParam = captureParam;
            _rectPoint = rectPoint;
            _grayDataBuffer = grayDataBuffer;
        }
        /// <summary>
        /// Used for every failure, so CaptureParam, RectPoint and GrayDataBuffer stay null in those
        /// results.
        /// </summary>
        public AreaLocationResultArgs(uint errType)
        {
            _errType = errType;
        }

        public uint ErrType
        {
            get { return _errType; }
        }
        public CaptureParam CaptureParam
        {
            get { return _captureParam; }
        }
        public Point[] RectPoint
        {
            get { return _rectPoint; }
            set { _rectPoint = value; }
        }
        public byte[] GrayDataBuffer
        {
            get { return _grayDataBuffer; }
        }
    }
}
