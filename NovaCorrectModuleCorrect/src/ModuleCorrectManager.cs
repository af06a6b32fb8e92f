/*
 * Holds the shared state of a module correction run and the events it raises. The run derives from
 * StepDispatcher and implements IDisposable. The constructor binds an ICalibrationCapture and
 * subscribes to its SetDisplayNotOnLineEvent. The LctCorrection setter then hands the chosen
 * ICorrection to that same capture and wires three of its events, so both objects drive one
 * correction object. The remaining members are mostly plain get/set properties over per-primary
 * handlers, camera and configuration objects, layout numbers and output settings. The event
 * raisers share the _isPause and _isCancel flags: most block the calling thread while paused, and
 * all stay silent once cancelled.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Threading;
using System.IO;
using CameraCtrl;
using Nova.Database;
using Nova.Correct.Log;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.QSICaptureImage;
using Nova.Correct.RegularCalibration;
using Nova.Correct.CameraInterface;

using Nova.Correct.SingleColorHandle;
using Nova.Correct.Application;
using Nova.Correct.PolynomialChroma;
using Nova.Correct.Base;
using Nova.LCT.CorrectionProtocol;
using NovaErrMessage;
using Nova.Correct.Algorithm;
using Nova.Database.MySql;
using LCT3Lib;
using System.Drawing;
namespace Nova.Correct.ModuleCorrect
{
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        #region 成员变量

        /// <summary>
        /// Nine single-color managers in three sets of red, green and blue: one set with no suffix,
        /// one with X and one with Z. Each pairs by name with one of the ManualResetEvents declared
        /// further down. All start null and are public fields, so any caller can replace them.
        /// </summary>
        public ISingleColorManage _redSingleColorManage = null;
        public ISingleColorManage _greenSingleColorManage = null;
        public ISingleColorManage _blueSingleColorManage = null;
        public ISingleColorManage _redXSingleColorManage = null;
        public ISingleColorManage _greenXSingleColorManage = null;
        public ISingleColorManage _blueXSingleColorManage = null;
        public ISingleColorManage _redZSingleColorManage = null;
        public ISingleColorManage _greenZSingleColorManage = null;
        public ISingleColorManage _blueZSingleColorManage = null;

        protected CoefController coefController = null;
        protected ICalibrationCapture _calibrationCapture;

        /// <summary>
        /// Three averaged coefficient arrays; only _avgBaseCoef is exposed, through AvgBaseCoef.
        /// Arrays are reference types, so the setter stores the caller's array itself and later
        /// writes by either side are seen by both.
        /// </summary>
        private float[] _avgBaseCoef;
        private float[] _avgModuleBaseCoef;
        private float[] _avgNewOutCoef;

        /// <summary>
        /// Of these four fields only _gapInfo is created up front, so GapInfo returns a non-null
        /// object until someone assigns null; the two zone infos and _visualAngleInfo start null.
        /// </summary>
        protected GapInfo _gapInfo = new GapInfo();
        protected LedZoneInfo _currentModuleLedZoneInfo;
        protected LedZoneInfo _currentLedZoneInfo;
        protected VisualAngleInfo _visualAngleInfo;

        protected ICreatCoefManager _coefManage;

        /// <summary>
        /// Standard and target luminance/chroma per primary, filled by CreateCoef.
        /// </summary>
        private LumChomInfo redStan = new LumChomInfo(), redTarget = new LumChomInfo(), greenStan = new LumChomInfo(), greenTarget = new LumChomInfo(), blueStan = new LumChomInfo(), blueTarget = new LumChomInfo();

        protected ICorrection _lctCorrection;
        protected ICameraInfo _cameraInfo;
        protected ICameraController _iCameraController;
        protected ConfigInfo _configInfo;

        /// <summary>
        /// Defaults to false; IsConnOffLine reads and writes it with no other effect.
        /// </summary>
        protected bool _isConnOffLine = false;

        protected LedZoneCoefficient _ledZoneCoefficient;
        protected ZoneCorrectInfo _zoneCorrectInfo;
        protected RGBCameraPro _cameraProperys;
        protected ImageDataInfo _imageDataInfo;

        protected string _lctTypeVersion;

        protected bool _isTest = false;
        /// <summary>
        /// RectPoint and IsHasRectPoint are independent: storing points does not set the flag, and
        /// clearing the flag keeps the points, so callers must keep the two consistent.
        /// </summary>
        private Point[] _rectPoint = null;
        private bool _isHasRectPoint = false;

        private bool _isHasPoint = false;

        /// <summary>
        /// _dbName starts as an empty string rather than null, and _fileType starts at
        /// EnumFileType.Unknown until a caller sets FileType.
        /// </summary>
        private string _dbName = "";
        private EnumFileType _fileType = EnumFileType.Unknown;
        /// <summary>
        /// Evaluated once per instance, when the object is created: the user's Personal folder
        /// combined with a backslash-separated relative path. FileDirectory can replace it
        /// afterwards, and no directory is created here.
        /// </summary>
        private string _fileDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            "BriraRia-Cabinet\\CorrectFile");

        protected IFullScreenAccessor _fullScreenAccessor;

        private bool _isMoudleSizeSame = false;
        private bool _isHasGapArea = false;

        private string _projectPath = "";
        private CaptureAnalyseConfig _captureAnalyseConfig;
        /// <summary>
        /// Layout numbers with no range checks in their setters. The module size, the partition
        /// counts and the current part indices start at 0, while the sub-area rows and columns
        /// start at 1, so an unset sub-area grid counts as one cell.
        /// </summary>
        private int ledMoudleWidth = 0;
        private int ledMoudleHeight = 0;
        private int subAreaCols = 1;
        private int subAreaRow = 1;
        private int partitionRows = 0;
        private int partitionCols = 0;
        private int currentPartRow = 0;
        private int currentPartCol = 0;
        /// <summary>
        /// Starts false; IsCreateCoef exposes it unchanged.
        /// </summary>
        private bool isCreateCoef = false;

        private bool _isCabinetCorrectModule = false;

        /// <summary>
        /// The only flag here that defaults to true, so a digital camera is assumed until
        /// IsUseDigitalCamera is set to false; hardware display support defaults to off.
        /// </summary>
        private bool _isUseDigitalCamera = true;
        private bool _isSupportHWDisplay = false;
        #endregion

        #region 属性方法

        public float[] AvgBaseCoef
        {
            get { return _avgBaseCoef; }
            set { _avgBaseCoef = value; }
        }
        /// <summary>
        /// Virtual pass-through properties like this one let a derived class substitute its own
        /// storage or side effects; here the getter and setter only touch the backing field.
        /// </summary>
        public virtual LedZoneInfo CurrentModuleLedZoneInfo
        {
            get { return _currentModuleLedZoneInfo; }
            set { _currentModuleLedZoneInfo = value; }
        }
        public virtual LedZoneInfo CurrentLedZoneInfo
        {
            get { return _currentLedZoneInfo; }
            set { _currentLedZoneInfo = value; }
        }
        public VisualAngleInfo VisualAngleInfo
        {
            get { return _visualAngleInfo; }
            set { _visualAngleInfo = value; }
        }
        public virtual ICorrection LctCorrection
        {
            get { return _lctCorrection; }
            // The handlers are removed from the old value before the new value is stored and
            // wired. _calibrationCapture is set by the constructor and is used here without a
            // check. Assigning null stores it and passes it on, then throws at the first +=.
            set
            {
                // Each handler is removed before it is added, so setting the same ICorrection
                // again leaves exactly one subscription, and a replaced one keeps none.
                if (this._lctCorrection != null)
                {
                    this._lctCorrection.NotifySpeModuleFlshResExEvent -= new NotifySpecifyModuleFlashResExEventHandler(_lctCorrection_NotifySpeModuleFlshResExEvent);
                    this._lctCorrection.NotifySpeModuleFlshResEvent -= new NotifySpecifyModuleFlashResEventHandler(_lctCorrection_NotifySpeModuleFlshResEvent);
                    this._lctCorrection.SendFileEvent -= new OperationFileEventHandler(_lctCorrection_SendFileEvent);
                }
                _lctCorrection = value;
                // The capture is given the new reference before the handlers are attached, so
                // capture and manager always point at the same ICorrection after the setter
                // returns normally.
                _calibrationCapture.LctCorrection = _lctCorrection;
                this._lctCorrection.NotifySpeModuleFlshResExEvent += new NotifySpecifyModuleFlashResExEventHandler(_lctCorrection_NotifySpeModuleFlshResExEvent);
                this._lctCorrection.NotifySpeModuleFlshResEvent += new NotifySpecifyModuleFlashResEventHandler(_lctCorrection_NotifySpeModuleFlshResEvent);
                this._lctCorrection.SendFileEvent += new OperationFileEventHandler(_lctCorrection_SendFileEvent);
            }
        }
        public virtual ICameraInfo CameraInfo
        {
            get { return _cameraInfo; }
            set { _cameraInfo = value; }
        }
        public virtual ICameraController ICameraController
        {
            get { return _iCameraController; }
            set { _iCameraController = value; }
        }
        public virtual ConfigInfo ConfigInfo
        {
            get { return _configInfo; }
            set { _configInfo = value; }
        }
        public virtual LedZoneCoefficient LedZoneCoefficient
        {
            get { return _ledZoneCoefficient; }
            set { _ledZoneCoefficient = value; }
        }
        public virtual ZoneCorrectInfo ZoneCorrectInfo
        {
            get { return _zoneCorrectInfo; }
            set { _zoneCorrectInfo = value; }
        }
        public virtual GapInfo GapInfo
        {
            get { return _gapInfo; }
            set { _gapInfo = value; }
        }
        public virtual RGBCameraPro CameraProperys
        {
            get { return _cameraProperys; }
            set { _cameraProperys = value; }
        }
        public virtual ImageDataInfo ImageDataInfo
        {
            get { return _imageDataInfo; }
            set { _imageDataInfo = value; }
        }
        public bool IsConnOffLine
        {
            get { return _isConnOffLine; }
            set { _isConnOffLine = value; }
        }
        public string LctTypeVersion
        {
            get { return _lctTypeVersion; }
            set { _lctTypeVersion = value; }
        }
        public bool IsTest
        {
            get { return _isTest; }
            set { _isTest = value; }
        }
        public Point[] RectPoint
        {
            get { return _rectPoint; }
            set { _rectPoint = value; }
        }
        public bool IsHasRectPoint
        {
            get { return _isHasRectPoint; }
            set { _isHasRectPoint = value; }
        }
        public bool IsHasPoint
        {
            get { return _isHasPoint; }
            set { _isHasPoint = value; }
        }
        public virtual IFullScreenAccessor FullScreenAccessor
        {
            get { return _fullScreenAccessor; }
            set { _fullScreenAccessor = value; }
        }
        public string DbName
        {
            get { return _dbName; }
            set { _dbName = value; }
        }
        public EnumFileType FileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }
        public string FileDirectory
        {
            get { return _fileDirectory; }
            set { _fileDirectory = value; }
        }
        public bool IsMoudleSizeSame
        {
            get { return _isMoudleSizeSame; }
            set { _isMoudleSizeSame = value; }
        }
        public bool IsHasGapArea
        {
            get { return _isHasGapArea; }
            set { _isHasGapArea = value; }
        }
        public CaptureAnalyseConfig CaptureAnalyseConfig
        {
            get { return _captureAnalyseConfig; }
            set { _captureAnalyseConfig = value; }
        }
        public string ProjectPath
        {
            get { return _projectPath; }
            set { _projectPath = value; }
        }

        public int LedMoudleWidth
        {
            get { return ledMoudleWidth; }
            set { ledMoudleWidth = value; }
        }
        public int LedMoudleHeight
        {
            get { return ledMoudleHeight; }
            set { ledMoudleHeight = value; }
        }
        public int SubAreaCols
        {
            get { return subAreaCols; }
            set { subAreaCols = value; }
        }
        public int SubAreaRow
        {
            get { return subAreaRow; }
            set { subAreaRow = value; }
        }
        public int PartitionRows
        {
            get { return partitionRows; }
            set { partitionRows = value; }
        }
        public int PartitionCols
        {
            get { return partitionCols; }
            set { partitionCols = value; }
        }
        public int CurrentPartRow
        {
            get { return currentPartRow; }
            set { currentPartRow = value; }
        }
        public int CurrentPartCol
        {
            get { return currentPartCol; }
            set { currentPartCol = value; }
        }
        public bool IsCreateCoef
        {
            get { return isCreateCoef; }
            set { isCreateCoef = value; }
        }

        public bool IsCabinetCorrectModule
        {
            get { return _isCabinetCorrectModule; }
            set { _isCabinetCorrectModule = value; }
        }

        public bool IsUseDigitalCamera
        {
            get { return _isUseDigitalCamera; }
            set { _isUseDigitalCamera = value; }
        }

        public bool IsSupportHWDisplay
        {
            get { return _isSupportHWDisplay; }
            set { _isSupportHWDisplay = value; }
        }

        #endregion

        #region 事件定义
        public event CurrentStepStartEventHandler CurrentStartStepEvent;
        /// <summary>
        /// Raised directly with no pause wait or cancel check, so step-start notices reach
        /// subscribers even after a cancel.
        /// </summary>
        protected virtual void OnCurrentStartStepEvent(object sender, StepsType stepType)
        {
            if (null != CurrentStartStepEvent)
            {
                CurrentStartStepEvent(sender, new CurrentStepStartEventArgs(stepType));
            }
        }
        public event CurrentStepEndEventHandler CurrentEndStepEvent;
        /// <summary>
        /// Passes errType through unchanged inside CurrentStepEndEventArgs; like the start event it
        /// ignores _isPause and _isCancel.
        /// </summary>
        protected virtual void OnCurrentEndStepEvent(object sender, StepsType stepType, uint errType)
        {
            if (null != CurrentEndStepEvent)
            {
                CurrentEndStepEvent(sender, new CurrentStepEndEventArgs(stepType, errType));
            }
        }

        public delegate void GetAreaAvgCoefDel(object sender, GetAreaAvgCoefEventArgs e);
        public event GetAreaAvgCoefDel GetAreaAvgCoefEvent;
        /// <summary>
        /// Raises GetAreaAvgCoefEvent unless the run is cancelled. While paused, the calling thread
        /// blocks and polls every 100 ms. A cancel issued during a pause ends the wait, and the
        /// event is then not raised.
        /// </summary>
        private void OnGetAreaAvgCoef(object sender, GetAreaAvgCoefEventArgs e)
        {
            while (_isPause && !_isCancel)
            {
                System.Threading.Thread.Sleep(100);
            }
            if (_isCancel)
                return;
            if (null != GetAreaAvgCoefEvent)
            {
                GetAreaAvgCoefEvent(sender, e);
            }
        }
        public event WriteCompletedEventHandler WriteCoefsCompletedEvent;
        /// <summary>
        /// Same pause-then-cancel gate as OnGetAreaAvgCoef. Because it is protected virtual, an
        /// override replaces the gate unless it calls this base method.
        /// </summary>
        protected virtual void OnWriteCoefsCompleted(object sender, WriteCompletedEventArgs e)
        {
            while (_isPause && !_isCancel)
            {
                System.Threading.Thread.Sleep(100);
            }
            if (_isCancel)
                return;
            if (null != WriteCoefsCompletedEvent)
            {
                WriteCoefsCompletedEvent(sender, e);
            }
        }
        public event LocationPointRectHandler LocationPointRectEvent;
        /// <summary>
        /// Checks only _isCancel and never waits on _isPause, so point-rectangle results are
        /// delivered immediately even while the run is paused.
        /// </summary>
        protected virtual void OnLocationPointRect(object sender, LocationPointRectEventArgs e)
        {
            if (_isCancel)
                return;
            if (null != LocationPointRectEvent)
            {
                LocationPointRectEvent(sender, e);
            }
        }
        public event SetDisplayNotOnLineHandler SetDisplayNotOnLineEvent;
        /// <summary>
        /// Blocks the caller in 100 ms sleeps while paused. If a cancel arrives during the wait,
        /// the loop ends and the event is skipped.
        /// </summary>
        protected virtual void OnSetDisplayNotOnLine(object sender, SetDisplayNotOnLineEventArgs e)
        {
            while (_isPause && !_isCancel)
            {
                System.Threading.Thread.Sleep(100);
            }
            if (_isCancel)
                return;
            if (null != SetDisplayNotOnLineEvent)
            {
                SetDisplayNotOnLineEvent(sender, e);
            }
        }
        public delegate void AreaLocateDEL(object sender, RectPointEventArgs rectPoint);
        public event AreaLocateDEL AreaLocateEvent;
        /// <summary>
        /// Same gate as the other pausing raisers: wait while paused and not cancelled, then return
        /// without raising if cancelled.
        /// </summary>
        private void OnAreaLocate(object sender, RectPointEventArgs rectPoint)
        {
            while (_isPause && !_isCancel)
            {
                System.Threading.Thread.Sleep(100);
            }
            if (_isCancel)
                return;
            if (null != AreaLocateEvent)
            {
                AreaLocateEvent(sender, rectPoint);
            }
        }
        public event ProcessStepInfoHandler ProcessStepInfoEvent;
        /// <summary>
        /// No pause wait, only a cancel check, so progress information keeps flowing to subscribers
        /// while the run is paused.
        /// </summary>
        private void OnProcessStepInfoEvent(object sender, ProcessStepInfoEventArgs e)
        {
            if (_isCancel)
                return;
            if (null != ProcessStepInfoEvent)
            {
                ProcessStepInfoEvent(sender, e);
            }
        }

        public event SingleColorResultHandler SingleColorResultEvent;
        /// <summary>
        /// This raiser uses a different pause loop from the others. It checks _isCancel before each
        /// 100 ms sleep and _isCameraErrorPause after it. For example, with _isPause and
        /// _isCameraErrorPause both true and no cancel, it sleeps once and returns, and the result
        /// is dropped. If _isPause is false, the loop is skipped and _isCameraErrorPause is never
        /// consulted.
        /// </summary>
        private void OnSingleColorResulEvent(object sender, SingleColorResultEventArgs e)
        {
            while (_isPause)
            {
                if (_isCancel)
                    return;
                System.Threading.Thread.Sleep(100);
                if (_isCameraErrorPause)
                    return;
            }

            if (_isCancel)
                return;
            if (null != SingleColorResultEvent)
            {
                SingleColorResultEvent(sender, e);
            }
        }

        public event SetTargetEventHandler SetTargetEvent;

        #endregion

        #region 变量定义

        /// <summary>
        /// Read by every event raiser above. Setting it true makes each of them return without
        /// raising, and it also ends any pause wait in progress.
        /// </summary>
        protected bool _isCancel = false;

        private bool _bIsCancel = false;
        protected int nBeginTick = 0;
        protected int baseTime = 2;
        protected bool _moduleFlashOperationRes = false;
        protected NotifySpecifyModuleFlashResExEventArgs _notifySpecifyModuleFlashResExEventArgs = null;
        /// <summary>
        /// Starts at NetFreamResults.Wrong, so a read before any send result is stored sees Wrong
        /// rather than a success value.
        /// </summary>
        protected NetFreamResults _sendFileResult = NetFreamResults.Wrong;
        /// <summary>
        /// All of these start unsignaled, so a WaitOne on any of them blocks until Set is called.
        /// Being manual-reset, each stays signaled until explicitly Reset, which must happen before
        /// it can be waited on again.
        /// </summary>
        protected ManualResetEvent _manualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _redManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _greenManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _blueManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _redXManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _greenXManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _blueXManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _redZManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _greenZManualResetEvent = new ManualResetEvent(false);
        protected ManualResetEvent _blueZManualResetEvent = new ManualResetEvent(false);

        protected int _captureAndAnalyseTimes = 500;

        /// <summary>
        /// Private lock objects, so only code inside this class can take them and no outside lock
        /// can contend with them.
        /// </summary>
        private object _locationPointRectObj = new object();

        private object _lockSingleColorStop = new object();

        /// <summary>
        /// 对模组矫正方案需要进行的步骤类型，不同硬件类型情况不同
        /// </summary>
        private List<StepsType> _moduleCorrectStepTypes = new List<StepsType>();

        /// <summary>
        /// Both read flags start false, and _netFreamResults starts at Wrong like _sendFileResult.
        /// </summary>
        private bool isReadAllAvg = false;
        private bool isReadAvg = false;
        private NetFreamResults _netFreamResults = NetFreamResults.Wrong;
        /// <summary>
        /// Created unsignaled like the per-color events, so waiting on it blocks until it is Set.
        /// </summary>
        private ManualResetEvent _manualWaitEvent = new ManualResetEvent(false);
        /// <summary>
        /// Each manager owns its own capture parameters and PolynomialChroma instance. The current
        /// LED color starts at Red.
        /// </summary>
        private CaptureParam _captureParam = new CaptureParam();
        private LEDColorType _currectLedColorType = LEDColorType.Red;
        private PolynomialChroma.PolynomialChroma polynomialChroma = new Nova.Correct.PolynomialChroma.PolynomialChroma();

        /// <summary>
        /// Public mutable lists that start empty: one per primary plus ListLxy with no color in its
        /// name. Callers get the same list instances, not copies, so additions and clears are
        /// shared.
        /// </summary>
        public List<float[]> redListLxy = new List<float[]>();
        public List<float[]> ListLxy = new List<float[]>();
        public List<float[]> greenListLxy = new List<float[]>();
        public List<float[]> blueListLxy = new List<float[]>();

        /// <summary>
        /// Per-primary integer lists, also public and starting empty; like the Lxy lists they are
        /// never replaced here, only shared.
        /// </summary>
        public List<int> redListDead = new List<int>();
        public List<int> greenListDead = new List<int>();
        public List<int> blueListDead = new List<int>();
        #endregion

        #region 构造函数定义
        public ModuleCorrectManager(ICalibrationCapture calibrationCapture)
        {
            // No null check: a null argument is stored, and the next line then throws
            // NullReferenceException when it touches the event.
            _calibrationCapture = calibrationCapture;
            // The handler is removed before it is added, so exactly one subscription from this
            // instance exists afterwards. Through that subscription the capture holds a reference
            // to this manager, which keeps the manager reachable for as long as the capture is.
            _calibrationCapture.SetDisplayNotOnLineEvent -= new SetDisplayNotOnLineHandler(_calibrationCapture_SetDisplayNotOnLineEvent);
            _calibrationCapture.SetDisplayNotOnLineEvent += new SetDisplayNotOnLineHandler(_calibrationCapture_SetDisplayNotOnLineEvent);
        }
        #endregion

    }
}
