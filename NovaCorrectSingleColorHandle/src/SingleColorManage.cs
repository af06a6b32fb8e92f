/*
 * Runs the capture and analysis of one LED colour across two threads. Start registers one
 * CaptureParam per lattice phase with the capture service. The CaptureCompleteEvent handler sorts
 * each result into a completed or a failed queue under _stateLock and signals the Work thread.
 * Work reports failures, measures completed images once this colour holds one of the first
 * AllowedNum places in the static CurrentNum list, and adds each phase into the shared _sums and
 * _area arrays. Parameters must be set before Start; Stop, Dispose or completion unsubscribes the
 * handler and gives up the colour's place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using CameraCtrl;
using Nova.Correct.Analyse;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.Log;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.RegularCalibration;

namespace Nova.Correct.SingleColorHandle
{
    /// <summary>
    /// 数码相机的单色采集分析：Start 把本颜色各点阵相位的拍照排入采集队列（不加滤片），每拍完一张，
    /// 用 dcraw 把原始图像（&lt;图像名&gt;.cr2）转为拜耳 PGM，测出该相位每个灯点在相机红、绿、蓝通道的亮度与面积；
    /// 所有相位测完后写入 ZoneCorrectInfo（红灯 RLum/RgLum/RbLum 与 AreaRedInfo，绿、蓝灯同理）并发出 ErrType 为 0
    /// 的 SingleColorResultEvent；拍照或读图失败时发出带错误码的 SingleColorResultEvent 并继续等待
    /// （恢复后重新排入的拍照仍会被处理）。
    /// 同时分析的颜色数受 AllowedNum 限制：已启动未完成的颜色按启动顺序排在 CurrentNum 中，排在前 AllowedNum 个的才分析。
    /// </summary>
    public class SingleColorManage : ISingleColorManage
    {
        /// <summary>
        /// dcraw 转换一张图像最多等待的毫秒数
        /// </summary>
        private const int DCRAWTIMEOUT = 60000;
        /// <summary>
        /// 等待一张拍照的秒数
        /// </summary>
        private const int WAITTIMECAPTURE = 30;

        /// <summary>
        /// CurrentNum、CurrentObj 与 AllowedNum 共用的锁
        /// </summary>
        protected static readonly object _slotLock = new object();
        /// <summary>
        /// Shared by every instance; with the default of 2, only the first two colours in
        /// CurrentNum analyse at a time.
        /// </summary>
        private static int _allowedNum = 2;
        /// <summary>
        /// Static order of started colours. A colour's index in this list decides whether it may
        /// analyse, so removing one colour moves the colours after it forward.
        /// </summary>
        private static List<LEDColorType> _currentNum = new List<LEDColorType>();

        protected ICalibrationCapture _calibrationCapture;
        private bool _isEnableCalibration = true;
        private int _ledMoubleHeight;
        private int _ledMoudleWidth;
        private ICameraInfo _cameraInfo;
        private ConfigInfo _config;
        private GapInfo _gapInfo;
        private int _partitionRows = 1;
        private int _partitionCols = 1;
        private int _currentPartRow;
        private int _currentPartCol;
        private LedZoneInfo _ledZoneInfo;
        private bool _isMoudleSizeSame;
        private ScreenViewInfo _screenViewInfo = new ScreenViewInfo();
        private VisualAngleInfo _visualAngleInfo;
        private ZoneCorrectInfo _zoneCorrectInfo;
        private string _fileDirectory = "";
        private bool _isHasRectPoint;
        private Point[] _rectPoint;
        private FilterWheelType _filterWheelType = FilterWheelType.None;
        private LEDColorType _ledColorType = LEDColorType.Red;
        private int _bright = 100;
        /// <summary>
        /// Number of capture results accepted per colour. ResetCount clears it in Start and
        /// CountShot increments it for each result, failed ones included.
        /// </summary>
        private Dictionary<LEDColorType, int> _currentCountDic = new Dictionary<LEDColorType, int>();
        private Dictionary<CaptureObj, int> _currentDic = new Dictionary<CaptureObj, int>();

        /// <summary>
        /// Guards _isRunning changes, the shot queues, _failedResults and subscribing or
        /// unsubscribing the completion handler, so that Stop, completion and incoming results do
        /// not interleave.
        /// </summary>
        private readonly object _stateLock = new object();
        /// <summary>
        /// Wakes Work when a result arrives or on Stop. Work also times out every 100 ms, so a
        /// missed signal only delays it.
        /// </summary>
        private readonly AutoResetEvent _workSignal = new AutoResetEvent(false);
        /// <summary>
        /// Shots created by the latest Start. The handler uses membership in this list to filter
        /// events, and a shot's index here is its slot in _isMeasured.
        /// </summary>
        private List<CaptureParam> _shots = new List<CaptureParam>();
        private Queue<CaptureParam> _completedShots = new Queue<CaptureParam>();
        private Queue<CaptureParam> _failedShots = new Queue<CaptureParam>();
        /// <summary>
        /// Error code for each failed shot. A shot that fails again overwrites its earlier code.
        /// </summary>
        private Dictionary<CaptureParam, uint> _failedResults = new Dictionary<CaptureParam, uint>();
        /// <summary>
        /// One flag per entry in _shots. Analysis is complete only when every flag is true.
        /// </summary>
        private bool[] _isMeasured;
        /// <summary>
        /// Indexed [camera channel][LED]. Each row has PixelColCount × PixelRowCount entries, for
        /// example 64 × 32 = 2048.
        /// </summary>
        private double[][] _sums;
        private float[] _area;
        private Thread _workThread;
        /// <summary>
        /// Volatile because Work reads it in its loop condition without taking _stateLock.
        /// </summary>
        private volatile bool _isRunning;
        private volatile bool _isPause;
        /// <summary>
        /// Makes LocationPointRectEvent fire only on the first successful measurement after each
        /// Start.
        /// </summary>
        private bool _isLocationReported;

        public event SingleColorResultHandler SingleColorResultEvent;
        public event LocationPointRectHandler LocationPointRectEvent;
        public event ProcessStepInfoHandler ProcessStepInfoEvent;

        public SingleColorManage(ICalibrationCapture calibrationCapture)
        {
            // A null capture service is accepted here, but Start then refuses to run.
            _calibrationCapture = calibrationCapture;
        }

        #region 静态成员
        /// <summary>
        /// 同时分析的颜色（滤片）数
        /// </summary>
        public static int AllowedNum
        {
            // Read and written without _slotLock. Changing it takes effect at Work's next IsMyTurn
            // check.
            get { return _allowedNum; }
            set { _allowedNum = value; }
        }

        /// <summary>
        /// 已启动未完成的颜色，按启动顺序
        /// </summary>
        public static List<LEDColorType> CurrentNum
        {
            // Returns the live list, not a copy. Code touching it must hold _slotLock, as
            // EnterQueue, LeaveQueue and IsMyTurn do.
            get { return _currentNum; }
        }
        #endregion

        #region 属性
        public bool IsEnableCalibration
        {
            get { return _isEnableCalibration; }
            set { _isEnableCalibration = value; }
        }
        public int LedMoubleHeight
        {
            get { return _ledMoubleHeight; }
            set { _ledMoubleHeight = value; }
        }
        public int LedMoudleWidth
        {
            get { return _ledMoudleWidth; }
            set { _ledMoudleWidth = value; }
        }
        public ICameraInfo CameraInfo
        {
            get { return _cameraInfo; }
            set { _cameraInfo = value; }
        }
        public ConfigInfo Config
        {
            get { return _config; }
            set { _config = value; }
        }
        public GapInfo GapInfo
        {
            get { return _gapInfo; }
            set { _gapInfo = value; }
        }
        public int PartitionRows
        {
            get { return _partitionRows; }
            set { _partitionRows = value; }
        }
        public int PartitionCols
        {
            get { return _partitionCols; }
            set { _partitionCols = value; }
        }
        public int CurrentPartRow
        {
            get { return _currentPartRow; }
            set { _currentPartRow = value; }
        }
        public int CurrentPartCol
        {
            get { return _currentPartCol; }
            set { _currentPartCol = value; }
        }
        public LedZoneInfo LedZoneInfo
        {
            get { return _ledZoneInfo; }
            set { _ledZoneInfo = value; }
        }
        public bool IsMoudleSizeSame
        {
            get { return _isMoudleSizeSame; }
            set { _isMoudleSizeSame = value; }
        }
        public ScreenViewInfo ScreenViewInfo
        {
            get { return _screenViewInfo; }
            set { _screenViewInfo = value; }
        }
        public VisualAngleInfo VisualAngleInfo
        {
            get { return _visualAngleInfo; }
            set { _visualAngleInfo = value; }
        }
        public ZoneCorrectInfo ZoneCorrectInfo
        {
            get { return _zoneCorrectInfo; }
            set { _zoneCorrectInfo = value; }
        }
        public string FileDirectory
        {
            get { return _fileDirectory; }
            set { _fileDirectory = value; }
        }
        public bool IsHasRectPoint
        {
            get { return _isHasRectPoint; }
            set { _isHasRectPoint = value; }
        }
        public Point[] RectPoint
        {
            get { return _rectPoint; }
            set { _rectPoint = value; }
        }
        public FilterWheelType FilterWheelType
        {
            get { return _filterWheelType; }
            set { _filterWheelType = value; }
        }
        public LEDColorType LedColorType
        {
            get { return _ledColorType; }
            set { _ledColorType = value; }
        }
        public int Bright
        {
            get { return _bright; }
            set { _bright = value; }
        }
        public Dictionary<LEDColorType, int> CurrentCountDic
        {
            get { return _currentCountDic; }
        }
        public Dictionary<CaptureObj, int> CurrentDic
        {
            get { return _currentDic; }
        }
        #endregion

        #region 启动、暂停、停止
        /// <summary>
        /// Returns false only when parameters are missing. A call while already running is treated
        /// as a resume and always returns true.
        /// </summary>
        public bool Start(bool isPause)
        {
            lock (_stateLock)
            {
                // The resume path keeps the current shots, sums and flags, and only clears the
                // pause and restarts capturing.
                if (_isRunning)
                {
                    // 已在运行：从暂停中恢复，被 ReStartProcess 移出等待队列的重新排到队尾
                    _isPause = false;
                    // Re-adds the colour at the end of CurrentNum if it was removed; if it is
                    // still present, its place is unchanged.
                    EnterQueue();
                    _workSignal.Set();
                    _calibrationCapture.ReStart();
                    return true;
                }
                // Every item is required, including exactly four corner points. A failed check
                // leaves all state untouched.
                if (_calibrationCapture == null || _ledZoneInfo == null || _ledZoneInfo.PixelColCount <= 0
                    || _ledZoneInfo.PixelRowCount <= 0 || _cameraInfo == null || _zoneCorrectInfo == null
                    || !_isHasRectPoint || _rectPoint == null || _rectPoint.Length != 4)
                {
                    ErrMessageWrite.OutputTraceString("单色采集分析参数不全，无法启动：" + Name);
                    return false;
                }
                int ledCount = _ledZoneInfo.PixelColCount * _ledZoneInfo.PixelRowCount;
                // Allocating new arrays here discards all sums and areas from a previous run.
                _sums = new double[ChannelCount][];
                for (int channel = 0; channel < ChannelCount; channel++)
                {
                    _sums[channel] = new double[ledCount];
                }
                _area = new float[ledCount];
                // _isMeasured is sized from the new shot list, so the two stay index-aligned.
                _shots = CreateShots();
                _isMeasured = new bool[_shots.Count];
                // Clearing the queues drops any results left over from an earlier run.
                _completedShots.Clear();
                _failedShots.Clear();
                _failedResults.Clear();
                _isLocationReported = false;
                ResetCount();
                _isPause = false;
                // _isRunning must be true before the handler is attached, because the handler
                // ignores events while it is false.
                _isRunning = true;
                EnterQueue();
                // Removing before adding leaves exactly one subscription, even if an earlier run
                // left the handler attached.
                _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
                _calibrationCapture.CaptureCompleteEvent += new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
                // A background thread, so it does not keep the process alive.
                _workThread = new Thread(Work);
                _workThread.IsBackground = true;
                _workThread.Name = Name;
                _workThread.Start();
            }
            // Shots are registered after _stateLock is released, so results for early shots can be
            // queued while later shots are still being added.
            foreach (CaptureParam shot in _shots)
            {
                _calibrationCapture.AddCapture(shot);
            }
            _calibrationCapture.Start();
            return true;
        }

        public void Pause()
        {
            // Only completed shots are held back by the pause. Failed shots are still reported,
            // and queued images wait until Start is called again.
            _isPause = true;
            if (_calibrationCapture != null)
            {
                _calibrationCapture.Pause();
            }
        }

        public void Stop()
        {
            lock (_stateLock)
            {
                // Repeat calls do nothing once the colour is no longer running. Sums gathered so
                // far are not written to ZoneCorrectInfo.
                if (!_isRunning)
                {
                    return;
                }
                _isRunning = false;
                _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
                // Giving up the CurrentNum place lets a waiting colour move into the first
                // AllowedNum.
                LeaveQueue();
                // Wakes Work so it sees _isRunning false and leaves its loop.
                _workSignal.Set();
            }
        }

        /// <summary>
        /// 停止处理；之后可重新设置参数并再次 Start
        /// </summary>
        public void Dispose(bool disposing)
        {
            Stop();
            // A MeasureShot that has not yet taken its local copies then returns
            // ProcessObjectNull. One that already copied them keeps writing into the old arrays.
            if (disposing)
            {
                _sums = null;
                _area = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region 供派生类（滤光轮相机）改写
        /// <summary>
        /// 日志与线程名
        /// </summary>
        protected virtual string Name
        {
            // For example, "SingleColorManage-Red".
            get { return "SingleColorManage-" + _ledColorType; }
        }

        /// <summary>
        /// 图像的通道数：拜耳数据为 3
        /// </summary>
        protected virtual int ChannelCount
        {
            // Sets the number of rows in _sums. LedImageAnalyse is told the data is Bayer when
            // this is 3.
            get { return 3; }
        }

        /// <summary>
        /// 图像名（不含扩展名）："red-0-1" 为红色点阵第 0 列、第 1 行相位
        /// </summary>
        protected virtual string ShotName(int currentCol, int currentRow)
        {
            // For example, Green at column 2, row 1 gives "green-2-1". CreateShots joins it to
            // FileDirectory.
            return string.Format("{0}-{1}-{2}", _ledColorType.ToString().ToLower(), currentCol, currentRow);
        }

        /// <summary>
        /// 读取一张拍好的图像：dcraw 把 &lt;图像名&gt;.cr2 转为 &lt;图像名&gt;.pgm 后读入
        /// </summary>
        /// <returns>0 成功，否则为 ErrorType 错误码</returns>
        protected virtual uint ReadShot(CaptureParam shot, out ushort[] image)
        {
            // The image is null on every error return.
            image = null;
            string rawFile = shot.ImageSaveFileName + ".cr2";
            if (!File.Exists(rawFile))
            {
                return (uint)ErrorType.ReadImageError;
            }
            string dcraw = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine("DCRAW", "dcraw.exe"));
            int exitCode;
            // Both paths are quoted so that spaces survive. A false return or a nonzero exit code
            // yields DcrawImageConverter. The wait is capped at DCRAWTIMEOUT, which is 60 s.
            if (!Cr2ToPgm.ExecuteCommand("\"" + dcraw + "\"", "\"" + rawFile + "\"", DCRAWTIMEOUT, out exitCode) || exitCode != 0)
            {
                return (uint)ErrorType.DcrawImageConverter;
            }
            // Reads <name>.pgm next to the raw file and passes ReadImage's code through, 0 on
            // success.
            return CameraImageProcessor.ReadImage(shot.ImageSaveFileName + ".pgm", _cameraInfo, _ledColorType, out image);
        }

        /// <summary>
        /// 灯点面积所数的通道：灯点自己的颜色
        /// </summary>
        protected virtual int LitChannel
        {
            // Red maps to 0, Green to 1, Blue to 2; any other colour falls back to 0.
            get { return _ledColorType == LEDColorType.Green ? 1 : (_ledColorType == LEDColorType.Blue ? 2 : 0); }
        }

        /// <summary>
        /// 测量结果写入 ZoneCorrectInfo：红灯 RLum/RgLum/RbLum，绿灯 GrLum/GLum/GbLum，蓝灯 BrLum/BgLum/BLum，及面积
        /// </summary>
        protected virtual void StoreResult(ZoneCorrectInfo zoneCorrectInfo, double[][] sums, float[] area)
        {
            // Each sums row is a camera channel. For a red LED, sums[1] is its response in the
            // green channel and goes to RgLum. The arrays are stored by reference, not copied, and
            // any other colour stores nothing.
            switch (_ledColorType)
            {
                case LEDColorType.Red:
                    zoneCorrectInfo.RLum = sums[0];
                    zoneCorrectInfo.RgLum = sums[1];
                    zoneCorrectInfo.RbLum = sums[2];
                    zoneCorrectInfo.AreaRedInfo = area;
                    zoneCorrectInfo.DicAreaInfo[LEDColorType.Red] = area;
                    break;
                case LEDColorType.Green:
                    zoneCorrectInfo.GrLum = sums[0];
                    zoneCorrectInfo.GLum = sums[1];
                    zoneCorrectInfo.GbLum = sums[2];
                    zoneCorrectInfo.AreaGreenInfo = area;
                    zoneCorrectInfo.DicAreaInfo[LEDColorType.Green] = area;
                    break;
                case LEDColorType.Blue:
                    zoneCorrectInfo.BrLum = sums[0];
                    zoneCorrectInfo.BgLum = sums[1];
                    zoneCorrectInfo.BLum = sums[2];
                    zoneCorrectInfo.AreaBlueInfo = area;
                    zoneCorrectInfo.DicAreaInfo[LEDColorType.Blue] = area;
                    break;
            }
        }

        /// <summary>
        /// 收到的拍照结果数清零
        /// </summary>
        protected virtual void ResetCount()
        {
            // Seeds the entry after clearing so that CountShot can index it directly.
            _currentCountDic.Clear();
            _currentCountDic[_ledColorType] = 0;
        }

        /// <summary>
        /// 收到本颜色的一个拍照结果
        /// </summary>
        protected virtual void CountShot(CaptureParam shot)
        {
            // A shot that fails and is captured again is counted once for each result.
            _currentCountDic[_ledColorType] = _currentCountDic[_ledColorType] + 1;
        }

        /// <summary>
        /// 排入 CurrentNum（已在其中则不动）
        /// </summary>
        protected virtual void EnterQueue()
        {
            lock (_slotLock)
            {
                // Ignoring duplicates lets repeated Start calls keep the colour's original place.
                if (!_currentNum.Contains(_ledColorType))
                {
                    _currentNum.Add(_ledColorType);
                }
            }
        }

        /// <summary>
        /// 移出 CurrentNum
        /// </summary>
        protected virtual void LeaveQueue()
        {
            lock (_slotLock)
            {
                // For example, with AllowedNum 2 and [Red, Green, Blue], removing Red moves Blue
                // to index 1, so Blue may analyse.
                _currentNum.Remove(_ledColorType);
            }
        }

        /// <summary>
        /// 是否轮到本颜色分析：在 CurrentNum 的前 AllowedNum 个之中
        /// </summary>
        protected virtual bool IsMyTurn()
        {
            lock (_slotLock)
            {
                int index = _currentNum.IndexOf(_ledColorType);
                // With [Red, Green, Blue] and AllowedNum 2, Blue has index 2 and must wait. A
                // colour absent from the list gets -1 and also waits.
                return index >= 0 && index < _allowedNum;
            }
        }
        #endregion

        #region 拍照与分析
        /// <summary>
        /// 点阵的每个相位一张
        /// </summary>
        private List<CaptureParam> CreateShots()
        {
            List<CaptureParam> shots = new List<CaptureParam>();
            // Zero, negative or missing phase counts become 1. A 2 × 2 lattice gives 4 shots.
            int uintCol = Math.Max(1, _screenViewInfo == null ? 1 : _screenViewInfo.UintCol);
            int uintRow = Math.Max(1, _screenViewInfo == null ? 1 : _screenViewInfo.UintRow);
            // Rows form the outer loop, so a shot's index in the list is row × uintCol + col.
            for (int currentRow = 0; currentRow < uintRow; currentRow++)
            {
                for (int currentCol = 0; currentCol < uintCol; currentCol++)
                {
                    CaptureParam shot = new CaptureParam();
                    shot.ImageSaveFileName = Path.Combine(_fileDirectory, ShotName(currentCol, currentRow));
                    shot.ColorType = ToDisplayColorType(_ledColorType);
                    shot.GetImageLedZoonInfo = _ledZoneInfo;
                    shot.Bright = _bright;
                    shot.IsEnableCalibration = _isEnableCalibration;
                    // Each shot gets its own ScreenViewInfo carrying its phase; MeasureShot passes
                    // it to the analysis.
                    ScreenViewInfo view = new ScreenViewInfo();
                    view.UintCol = uintCol;
                    view.UintRow = uintRow;
                    view.CurrentCol = currentCol;
                    view.CurrentRow = currentRow;
                    shot.ScreenViewInfo = view;
                    shot.WaitTimeCapture = WAITTIMECAPTURE;
                    shot.IsWaitCoefMode = false;
                    // 数码相机不带滤光轮（None），采集按正常位置（Y）拍照，亮度与曝光取正常值
                    shot.FilterWheelType = _filterWheelType == FilterWheelType.None ? FilterWheelType.Y : _filterWheelType;
                    shot.IsAreaLocation = false;
                    shots.Add(shot);
                }
            }
            return shots;
        }

        /// <summary>
        /// 灯点颜色对应的显示颜色
        /// </summary>
        public static DisplayColorType ToDisplayColorType(LEDColorType ledColorType)
        {
            // Any colour other than Green or Blue maps to Red.
            switch (ledColorType)
            {
                case LEDColorType.Green:
                    return DisplayColorType.Green;
                case LEDColorType.Blue:
                    return DisplayColorType.Blue;
                default:
                    return DisplayColorType.Red;
            }
        }

        /// <summary>
        /// Runs on the thread that raises CaptureCompleteEvent and does no image work itself; it
        /// only queues the shot and wakes Work.
        /// </summary>
        private void _calibrationCapture_CaptureCompleteEvent(object sender, CaptureCompleteEvengArgs e)
        {
            // 采集对每张拍照复用同一个参数对象，只取其中的拍照参数；不是本对象排入的拍照不处理
            CaptureParam shot = e.CaptureParam;
            uint captureResult = e.CaptureResult;
            lock (_stateLock)
            {
                // Results that arrive after Stop or completion are dropped.
                if (!_isRunning || shot == null || !_shots.Contains(shot))
                {
                    return;
                }
                CountShot(shot);
                // A nonzero capture code sends the shot to the failed queue together with its
                // code.
                if (captureResult != 0)
                {
                    _failedShots.Enqueue(shot);
                    _failedResults[shot] = captureResult;
                }
                else
                {
                    _completedShots.Enqueue(shot);
                }
            }
            _workSignal.Set();
        }

        /// <summary>
        /// Loops until Stop or completion clears _isRunning. It takes one shot per pass under
        /// _stateLock, then does the slow image work outside the lock.
        /// </summary>
        private void Work()
        {
            while (_isRunning)
            {
                CaptureParam shot = null;
                uint failure = 0;
                lock (_stateLock)
                {
                    // Failed shots come first and are reported even while paused or waiting for a
                    // turn. Completed shots are taken only when not paused and within the first
                    // AllowedNum places.
                    if (_failedShots.Count > 0)
                    {
                        shot = _failedShots.Dequeue();
                        failure = _failedResults[shot];
                    }
                    else if (_completedShots.Count > 0 && !_isPause && IsMyTurn())
                    {
                        shot = _completedShots.Dequeue();
                    }
                }
                if (shot == null)
                {
                    // The timeout also re-checks IsMyTurn, because another colour leaving
                    // CurrentNum does not signal this instance.
                    _workSignal.WaitOne(100);
                    continue;
                }
                // The shot stays unmeasured, so analysis waits until a later result for the same
                // shot arrives through the handler.
                if (failure != 0)
                {
                    ErrMessageWrite.OutputTraceString(Name + " 拍照失败：" + failure);
                    OnSingleColorResult(shot, failure);
                    continue;
                }
                uint err = MeasureShot(shot);
                // A read failure is handled like a capture failure: it is reported and the phase
                // stays open.
                if (err != 0)
                {
                    ErrMessageWrite.OutputTraceString(Name + " 读取图像失败：" + shot.ImageSaveFileName + "，" + err);
                    OnSingleColorResult(shot, err);
                    continue;
                }
                if (ProcessStepInfoEvent != null)
                {
                    ProcessStepInfoEvent(this, new ProcessStepInfoEventArgs());
                }
                // Completion is checked only after a successful measurement, so the last shot
                // measured triggers storing.
                if (Array.TrueForAll(_isMeasured, measured => measured))
                {
                    lock (_stateLock)
                    {
                        // If Stop ran meanwhile, nothing is stored and no success event is raised.
                        if (!_isRunning)
                        {
                            return;
                        }
                        // Locks the target object itself while the colour's arrays and area are
                        // assigned, so that code holding the same lock does not see them half
                        // written.
                        lock (_zoneCorrectInfo)
                        {
                            StoreResult(_zoneCorrectInfo, _sums, _area);
                        }
                        // Mirrors Stop: ends the run, detaches the handler and frees the
                        // CurrentNum place for the next colour.
                        _isRunning = false;
                        _calibrationCapture.CaptureCompleteEvent -= new CaptureCompleteEventHandler(_calibrationCapture_CaptureCompleteEvent);
                        LeaveQueue();
                    }
                    ErrMessageWrite.OutputTraceString(Name + " 分析完成");
                    // Success is reported with the last measured shot and error type 0.
                    OnSingleColorResult(shot, 0);
                    return;
                }
            }
        }

        /// <summary>
        /// 测量一张图像中本相位的灯点
        /// </summary>
        private uint MeasureShot(CaptureParam shot)
        {
            ushort[] image;
            uint err = ReadShot(shot, out image);
            if (err != 0)
            {
                return err;
            }
            // Dimensions come from the camera info. The last argument marks 3-channel Bayer input.
            LedImageAnalyse analyse = new LedImageAnalyse(image, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight, ChannelCount == 3);
            // Local copies guard against Dispose nulling the fields mid-measure; the null check
            // and Measure use the same references.
            double[][] sums = _sums;
            float[] area = _area;
            if (sums == null || area == null)
            {
                return (uint)ErrorType.ProcessObjectNull;
            }
            // Adds this phase's LED values into the shared sums and area. LitChannel selects the
            // channel in which lit area is counted.
            analyse.Measure(_rectPoint, _ledZoneInfo.PixelColCount, _ledZoneInfo.PixelRowCount, shot.ScreenViewInfo, LitChannel, sums, area);
            // The shot's position in _shots gives its flag.
            _isMeasured[_shots.IndexOf(shot)] = true;
            if (!_isLocationReported)
            {
                _isLocationReported = true;
                if (LocationPointRectEvent != null)
                {
                    LocationPointRectEvent(this, new LocationPointRectEventArgs());
                }
            }
            return 0;
        }

        private void OnSingleColorResult(CaptureParam shot, uint errType)
        {
            // Raised synchronously on the Work thread, so handlers delay processing of the next
            // shot.
            if (SingleColorResultEvent != null)
            {
                SingleColorResultEvent(this, new SingleColorResultEventArgs(shot, errType));
            }
        }
        #endregion
    }
}
