/*
 * Runs a queue of calibration shots on a background thread. For each shot it has the display
 * controller (_lctCorrection) light an LED zone, optionally switches the correction mode, sets the
 * camera exposure and filter wheel, triggers a capture and waits for the camera to finish. The
 * controller and camera report back through event handlers, each of which records flags and then
 * calls Set on the one shared _manualWaitEvent. Because of that, every GetCalibrationImage variant
 * Resets the event before a request and reads those flags after it wakes. Start subscribes the
 * handlers and starts Capture, which takes items added by AddCapture or InsertIndexCapture.
 * StopCapture, ClearCapture, Pause and ReStart steer the loop through shared flags. A successful
 * shot is reported through CaptureCompleteEvent on the capture thread; a failure is reported on a
 * separate thread by CaptureFalied.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.CameraInterface;
using LCT3Lib;
using Nova.Correct.Log;
using Nova.LCT.CorrectionProtocol;

using Nova.Correct.DataConvert;
using System.IO;
using System.Text;

using Nova.Correct.AppCaptureImage;
using System.Drawing;
using Nova.Correct.QSICaptureImage;
using System.Windows.Forms;

namespace Nova.Correct.QSICaptureImage
{
    /// <summary>
    /// Drives one display controller and one camera through a queued sequence of calibration shots.
    /// Shared per-shot state (flags, _manualWaitEvent, _currentCaptureParam) assumes only one shot
    /// runs at a time.
    /// </summary>
    public class QSICalibrationCapture : ICalibrationCapture, IDisposable
    {
        /// <summary>
        /// Leaves the controller, the camera and the camera properties null. LctCorrection and
        /// ICameraController must be assigned before Start, because Start adds handlers to both
        /// without a null check. CameraProperys must be assigned before any shot that resolves a
        /// brightness or an exposure from it.
        /// </summary>
        public QSICalibrationCapture()
        {
        }

        #region 相关变量
        /// <summary>
        /// 执行多少毫秒之后截屏
        /// </summary>
        private int _delayTime = 500;
        /// <summary>
        /// Write-only. The new delay takes effect at the next queued shot that reaches the delay
        /// step.
        /// </summary>
        public int DelayTime
        {
            set { _delayTime = value; }
        }
        /// <summary>
        /// Per-colour settings (Av, Tv, Iso, per-filter Tv and per-filter luminance) read by every
        /// working GetCalibrationImage overload, both to replace a non-zero brightness and to pick
        /// the exposure.
        /// </summary>
        RGBCameraPro _cameraProperys;
        ICorrection _lctCorrection;
        ICameraController _iCameraController;
        /// <summary>
        /// Manual-reset, so one Set releases the current wait and the event stays signalled until
        /// the next Reset. Four handlers Set it: bitmap set, capture done, camera shutdown and
        /// controller disconnect. Any of them wakes whichever wait is pending. For that reason each
        /// waiter decides what happened from the flags below, not from the wake itself.
        /// </summary>
        private ManualResetEvent _manualWaitEvent = new ManualResetEvent(false);

        /// <summary>
        /// Set by the capture handler only when the camera reports a failed capture with
        /// IsDiskLowSpace. The camera stage clears it before each shot, and the handler clears it
        /// on every event, so it reflects only the latest capture event.
        /// </summary>
        private bool _bLowSpace = false;
        /// <summary>
        /// True only when a capture event reports success and its ImagePath equals
        /// _currentFileName. A successful event for some other path leaves it false, and the shot
        /// then decodes as CAMERA_CAPTURE.
        /// </summary>
        private bool _bCaptureOK = false;
        /// <summary>
        /// Serves two purposes. At the start of the camera stage, true means another capture is
        /// pending, and the call returns CAPTURE_BUSY. After the camera wait, it tells whether the
        /// capture handler ran: the handler clears it, so a value still true after waking means
        /// something else woke the wait.
        /// </summary>
        private bool _bCapturing = false;
        /// <summary>
        /// Set by StopCapture, ClearCapture and CancelCapture and cleared by Start. The public
        /// overloads also clear it when they enter the camera stage, so they only see a cancel that
        /// arrives after that point. The private overload does not clear it, so once it is set,
        /// every later queued shot returns ERR_CONNECT at the camera stage.
        /// </summary>
        private bool _bCancelCapture = false;
        /// <summary>
        /// The shutdown handler sets it, but each camera stage overwrites it with JudgeCameraState
        /// after the wait. The returned result therefore depends on the camera-count query, not on
        /// the event.
        /// </summary>
        private bool _cameraIsShutDown = false;
        /// <summary>
        /// Set by the disconnect handler and cleared by Start.
        /// </summary>
        private bool _lctIsDisConnect = false;
        /// <summary>
        /// Status carried by the last NotifyCustomBmpSettedEvent accepted while _isThisSetBmp was
        /// true. It is read after a bitmap or section wait; any value other than NoErr is converted
        /// with LctErr and returned.
        /// </summary>
        private NetFreamResults _netFreamResultsSetBmp = NetFreamResults.NoErr;
        /// <summary>
        /// Gates the bitmap-set handler. Notifications arriving while this is false are ignored
        /// entirely: no status is stored and the wait event is not Set. The display paths raise it
        /// just before a request they will wait on, and lower it after the wait or on entry to the
        /// camera stage.
        /// </summary>
        private bool _isThisSetBmp = false;
        /// <summary>
        /// When true, each overload performs its display step, sleeps 1500 ms and returns SUCCESS
        /// without touching the camera.
        /// </summary>
        private bool _isTest = false;
        /// <summary>
        /// Chooses between two display calls. When true, LCT3_HWDisplayScreen is called with a
        /// pattern and nothing waits for a notification. When false, LCT3_SetDisplaySection is
        /// used; in the interval case that call is followed by a 15 s wait for
        /// NotifyCustomBmpSettedEvent.
        /// </summary>
        private bool _isSupportHWDisplay = false;

        /// <summary>
        /// Used by the public overloads. When true, they skip the controller and raise
        /// SetDisplayNotOnLineEvent, and a subscriber is expected to light the display. The private
        /// overload ignores this field and asks _lctCorrection.IsConnect instead.
        /// </summary>
        private bool _isConnOffLine = false;
        /// <summary>
        /// Main FIFO queue of shots. The static ReCaptureList is drained first. Adding, inserting,
        /// clearing and taking items all lock _objCapture, but Capture's idle test reads both
        /// counts without the lock and checks again inside it.
        /// </summary>
        private List<CaptureParam> _captureList = new List<CaptureParam>();
        private object _objCapture = new object();
        /// <summary>
        /// Polled by Capture at the top of each pass, after each pause point and after each shot.
        /// It also ends the PauseHandler wait. StopCapture and ClearCapture set it; Start clears
        /// it.
        /// </summary>
        private bool _captureThreadExit = false;
        /// <summary>
        /// On a failed capture event this holds the event's ImagePath, which is copied into
        /// _failedCaptureArgs.FailMessageInfo when the run stops on a failure.
        /// </summary>
        private string _failMessageInfo = "";

        /// <summary>
        /// Pause flag for PauseHandler between shots. _pauseAnCancelConfig.IsPause drives the waits
        /// inside a shot. Pause, ReStart, Start, StopCapture and ClearCapture write both flags
        /// together.
        /// </summary>
        private bool _isPause = false;

        /// <summary>
        /// Cast to long and passed to LCT3_SetCorrectionMode by the public overloads. The private
        /// overload maps the CorrectModeType carried by each CaptureParam instead.
        /// </summary>
        private CorrectCoefMode _correctCoefMode = CorrectCoefMode.YccMode;

        /// <summary>
        /// Cancel, exit and pause flags handed to the private overload. That overload polls them at
        /// several points inside a shot, so a Stop or Pause can take effect between the display and
        /// camera steps.
        /// </summary>
        private PauseAnCancelConfig _pauseAnCancelConfig = new PauseAnCancelConfig();
 
        /// <summary>
        /// Read by the public overloads. When true, they sleep 5000 ms after setting the correction
        /// mode. The ScreenViewInfo and bitmap overloads do this only if calibration is enabled;
        /// the hardware-block overload does it always. Queued shots use their own
        /// CaptureParam.IsWaitCoefMode instead.
        /// </summary>
        private bool isWaitCoefMode = false;

        private string _lctVersion = string.Empty;

        /// <summary>
        /// Target path of the shot in progress. The capture handler compares each event's ImagePath
        /// with it before treating the event as this shot's success.
        /// </summary>
        private string _currentFileName;

        /// <summary>
        /// Start tick for the timing written by TimeCountOutPut.WriteTickTime. It is reset before
        /// each display and before each camera wait, and the bitmap-set handler measures from
        /// whatever value it holds when the notification arrives.
        /// </summary>
        private int nBeginTick;

        /// <summary>
        /// Set to null in four places: at the normal end of Capture, by CaptureFalied, by
        /// StopCapture and ClearCapture after joining or aborting, and by the disconnect handler
        /// after aborting. Start creates a new thread whenever it finds null or a stopped thread.
        /// </summary>
        private Thread _threadCapture;

        /// <summary>
        /// Scratch field holding the result code being returned. It is shared by all overloads
        /// rather than local to a call.
        /// </summary>
        private uint errType = 0;

        /// <summary>
        /// Holds the last status from a controller call; zero counts as success. It is a field, so
        /// a value left by one step is what the later non-zero checks in the same call see.
        /// </summary>
        private long lctErr = 0;

        public bool IsWaitCoefMode
        {
            get { return isWaitCoefMode; }
            set { isWaitCoefMode = value; }
        }

        /// <summary>
        /// LCT版本号
        /// </summary>
        public string LctVersion
        {
            get { return _lctVersion; }
            set { _lctVersion = value; }
        }
        /// <summary>
        /// True from the start of Capture until either its normal end or CaptureFalied. The
        /// disconnect handler uses it to decide whether a run must be reported as failed.
        /// </summary>
        private bool _isThreadRunning = false;

        /// <summary>
        /// 当前采集失败，捕获的信息
        /// </summary>
        CaptureCompleteEvengArgs _failedCaptureArgs = new CaptureCompleteEvengArgs();

        #endregion

        public RGBCameraPro CameraProperys
        {
            get
            {
                return _cameraProperys;
            }
            set
            {
                _cameraProperys = value;
            }
        }

        public ICorrection LctCorrection
        {
            get
            {
                return _lctCorrection;
            }
            set
            {
                // Removing the handlers before adding them keeps one subscription per handler when
                // the same controller is assigned again. Delegates built from the same target and
                // method compare equal, so the removal finds the earlier ones.
                _lctCorrection = value;

                _lctCorrection.NotifyCustomBmpSettedEvent -= new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
                _lctCorrection.DisconnectedLCT -= new EventHandler(_lctCorrection_DisconnectedLCT);
                _lctCorrection.NotifyCustomBmpSettedEvent += new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
                _lctCorrection.DisconnectedLCT += new EventHandler(_lctCorrection_DisconnectedLCT);
            }
        }

        public ICameraController ICameraController
        {
            get
            {
                return _iCameraController;
            }
            set
            {
                // Only the capture-completion handler is attached here. The shutdown handler is
                // attached by the parameterised constructor and by Start.
                _iCameraController = value;

                _iCameraController.CaptureImageEvent -= new CaptureEventHandler(_iCameraController_CaptureImageEvent);
                _iCameraController.CaptureImageEvent += new CaptureEventHandler(_iCameraController_CaptureImageEvent);
            }
        }

        public bool IsTest
        {
            get
            {
                return _isTest;
            }
            set
            {
                // Makes every later shot a dry run: the display step runs, the camera does not,
                // and SUCCESS is returned after 1500 ms.
                _isTest = value;
            }
        }

        public bool IsSupportHWDisplay
        {
            get
            {
                return _isSupportHWDisplay;
            }

            set
            {
                // Takes effect from the next display step. Any shot already waiting keeps the path
                // it chose.
                _isSupportHWDisplay = value;
            }
        }

        /// <summary>
        /// 是否联机
        /// </summary>
        public bool IsConnOffLine
        {
            get
            {
                return _isConnOffLine;
            }

            set
            {
                _isConnOffLine = value;
            }
        }

        public CorrectCoefMode CorrectCoefCoef
        {
            get
            {
                return _correctCoefMode;
            }

            set
            {
                // Used from the next public GetCalibrationImage call onwards. Queued shots carry
                // their own mode in CaptureParam.CorrectCoefCoef.
                _correctCoefMode = value;
            }
        }

        /// <summary>
        /// Raised on the display-offline path with the colour, brightness and, in most overloads,
        /// the zone. The handler must set IsSetDisplayOk to true; otherwise the overload returns
        /// LCT_SetDisplayNotOk and no photo is taken.
        /// </summary>
        public event SetDisplayNotOnLineHandler SetDisplayNotOnLineEvent;
        private void OnSetDisplayNotOnLine(object sender, SetDisplayNotOnLineEventArgs e)
        {
            if (SetDisplayNotOnLineEvent != null)
                SetDisplayNotOnLineEvent(sender, e);
        }

        /// <summary>
        /// Raised in two ways. For each successful queued shot it is raised on the capture thread,
        /// with an args object Capture reuses for every shot. When a run stops on a failure it is
        /// raised once from a new thread, with _failedCaptureArgs.
        /// </summary>
        public event CaptureCompleteEventHandler CaptureCompleteEvent;
        private void OnCaptureComplete(object sender, CaptureCompleteEvengArgs e)
        {
            if (CaptureCompleteEvent != null)
                CaptureCompleteEvent(sender, e);

        }


        /// <summary>
        /// Raised on the capture thread before each queued shot, with the shot's colour type. The
        /// handler reports through e.Result, and a value of -1 ends the run.
        /// </summary>
        public event CaptureTempratureResultEventHandler CaptureTempratureResultEvent;
        private void OnCaptureTempratureResultEvent(object sender, SingleColorTempratureResultHandlerArgs e)
        {
            if (CaptureTempratureResultEvent != null)
                CaptureTempratureResultEvent(sender, e);

        }

        /// <summary>
        /// Raised only when the temperature handler returns -1, just before the queues are cleared.
        /// </summary>
        public event CaptureTempratureEndEventHandler CaptureTempratureEndEvent;
        private void OnCaptureTempratureEndEvent(object sender, EventArgs e)
        {
            if (CaptureTempratureEndEvent != null)
                CaptureTempratureEndEvent(sender, e);

        }

        /// <summary>
        /// Raised immediately by Pause, and again by PauseHandler when the capture thread reaches a
        /// pause point while paused. Subscribers can therefore see it more than once for one pause.
        /// </summary>
        public event PauseOverEventHandler PauseOverEvent;
        private void OnPauseOverEvent(object sender, EventArgs e)
        {
            if (PauseOverEvent != null)
                PauseOverEvent(sender, e);
        }


        /// <summary>
        /// Raised by ReStart, after both pause flags have been cleared.
        /// </summary>
        public event ReStartEventHandler ReStartEvent;
        private void OnReStartEvent(object sender, EventArgs e)
        {
            if (ReStartEvent != null)
                ReStartEvent(sender, e);
        }

        /// <summary>
        /// Attaches the capture and shutdown handlers to the camera and the bitmap-set handler to
        /// the controller. The disconnect handler is attached later, by Start or by the
        /// LctCorrection setter.
        /// </summary>
        public QSICalibrationCapture(ICorrection lctCorrection, ICameraController iCameraController, RGBCameraPro cameraProperys)
        {
            _lctCorrection = lctCorrection;
            _iCameraController = iCameraController;
            _cameraProperys = cameraProperys;

            _iCameraController.CaptureImageEvent -= new CaptureEventHandler(_iCameraController_CaptureImageEvent);
            _iCameraController.CaptureImageEvent += new CaptureEventHandler(_iCameraController_CaptureImageEvent);

            _iCameraController.ShutDownEvent -= new EventHandler(_iCameraController_ShutDownEvent);
            _iCameraController.ShutDownEvent += new EventHandler(_iCameraController_ShutDownEvent);

            // LCT事件
            _lctCorrection.NotifyCustomBmpSettedEvent -= new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
            _lctCorrection.NotifyCustomBmpSettedEvent += new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
        }
        /// <summary>
        /// LCT断开事件。出现断开，强制退出采集线程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _lctCorrection_DisconnectedLCT(object sender, EventArgs e)
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT断开事件");
            try
            {
                // Thread.Abort raises ThreadAbortException inside Capture, so the loop's own end
                // code, which clears _threadCapture and _isThreadRunning, may not run. Any
                // exception from the abort is discarded by the empty catch.
                if (_threadCapture != null && _threadCapture.IsAlive)
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT断开事件后强制终止采集线程");
                    _threadCapture.Abort();
                    _threadCapture = null;
                }
            }
            catch
            { }
            finally
            {
                // If a run was active, reports it as an LCT_DISCONNECT failure with the current
                // parameters. The report goes through CaptureFalied on a new thread, which also
                // clears the thread reference and the running flag.
                if (_isThreadRunning)
                {
                    _failedCaptureArgs.CaptureResult = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_DISCONNECT;
                    _failedCaptureArgs.CaptureParam = _currentCaptureParam;
                    new Thread(CaptureFalied).Start();
                }
            }
            // Wakes any call blocked on _manualWaitEvent, such as a public overload called outside
            // the queue. That call then decides its result from the other flags.
            _lctIsDisConnect = true;
            _manualWaitEvent.Set();
        }

        private void _lctCorrection_NotifyCustomBmpSettedEvent(object sender, NotifyCustomBmpSettedEventArgs e)
        {
            // Acts only while a display path has asked for a notification. Every other
            // notification is dropped without waking anyone.
            if (_isThisSetBmp)
            {
                ErrMessageWrite.OutputTraceString("LCT打屏完成......");
                TimeCountOutPut.WriteTickTime("打屏时间：", Environment.TickCount, nBeginTick);
                // Stored before the Set, so the waiter reads this notification's status once it
                // wakes.
                _netFreamResultsSetBmp = e.NetResult;
                _manualWaitEvent.Set();
            }
        }

        /// <summary>
        /// 相机断开事件,重写相机断开时处理方法。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _iCameraController_ShutDownEvent(object sender, EventArgs e)
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "相机断开事件");
            // Waking the waiter here ends a camera wait early. The waiter then asks
            // JudgeCameraState whether the camera is gone and, if so, returns CAMERASHUTDOWN.
            _cameraIsShutDown = true;
            _manualWaitEvent.Set();
        }


        /// <summary>
        /// 相机拍完成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _iCameraController_CaptureImageEvent(object sender, CaptureEventArgs e)
        {
            ErrMessageWrite.OutputTraceString("新对象拍照完成" + e.CaptureResult + "图像名称" + e.ImagePath);
            // Clearing the busy flag is how the waiting camera stage learns that this event, and
            // not some other Set, woke it.
            _bCapturing = false;
            _bLowSpace = false;
            if (e.CaptureResult)
            {
                // Checking the path keeps a late event from an earlier shot from marking the
                // current shot as good. For example, an event for "a.bmp" arriving while "b.bmp"
                // is pending leaves _bCaptureOK false.
                if (e.ImagePath == _currentFileName)
                {
                    _bCaptureOK = true;
                }
            }
            else
            {
                if (e.IsDiskLowSpace)
                {
                    _bLowSpace = true;
                }
                // On failure the event's ImagePath is kept as the failure text later copied into
                // _failedCaptureArgs.
                _failMessageInfo = e.ImagePath;
            }
            _manualWaitEvent.Set();
        }
        #region ICalibrationCapture 成员
        /// <summary>
        /// 增加捕捉操作到捕捉列表
        /// </summary>
        /// <param name="captureParam"></param>
        /// <returns></returns>
        public bool AddCapture(CaptureParam captureParam)
        {
            // Appends under the queue lock and always returns true. A running Capture loop picks
            // the item up on its next pass, after any ReCaptureList items.
            lock (_objCapture)
            {
                _captureList.Add(captureParam);
            }
            return true;
        }

        /// <summary>
        /// When insertToReCaptureList is true, index is ignored and the item goes to the end of the
        /// static ReCaptureList, which Capture drains first. Otherwise List.Insert places it at
        /// index and throws ArgumentOutOfRangeException if index is below 0 or above the count.
        /// </summary>
        public bool InsertIndexCapture(int index, CaptureParam captureParam, bool insertToReCaptureList)
        {
            lock (_objCapture)
            {
                if (insertToReCaptureList)
                {
                    ReCaptureList.Add(captureParam);
                }
                else
                {
                    _captureList.Insert(index, captureParam);
                }
            }
            return true;
        }
        /// <summary>
        /// 开始采集
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            ErrMessageWrite.OutputTraceString("_lastTwoPictureList清除所有值");
            // Replaces the static history list, so the last-two record starts empty for every run,
            // in every instance.
            LastTwoPictureList = new List<CaptureParam>();
            // Resets every stop, cancel and pause flag before the thread starts, so a previous
            // Stop or Clear does not end the new run at once.
            _bLowSpace = false;
            _captureThreadExit = false;
            _bCancelCapture = false;
            _bCapturing = false;
            _isPause = false;
            _pauseAnCancelConfig.IsCancel = false;
            _pauseAnCancelConfig.IsPause = false;
            _pauseAnCancelConfig.IsExitThread = false;

            // 采集线程开启，恢复LCT标识
            _lctIsDisConnect = false;

            // Removing all four handlers before adding them back leaves exactly one subscription
            // each, however many times Start, the constructor or the setters have run.
            _lctCorrection.NotifyCustomBmpSettedEvent -= new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
            _lctCorrection.DisconnectedLCT -= new EventHandler(_lctCorrection_DisconnectedLCT);
            _iCameraController.CaptureImageEvent -= new CaptureEventHandler(_iCameraController_CaptureImageEvent);
            _iCameraController.ShutDownEvent -= new EventHandler(_iCameraController_ShutDownEvent);

            _lctCorrection.NotifyCustomBmpSettedEvent += new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
            _lctCorrection.DisconnectedLCT += new EventHandler(_lctCorrection_DisconnectedLCT);
            _iCameraController.CaptureImageEvent += new CaptureEventHandler(_iCameraController_CaptureImageEvent);
            _iCameraController.ShutDownEvent += new EventHandler(_iCameraController_ShutDownEvent);

            // Keeps a thread object that is alive or unstarted. The state check before Start does
            // not catch a live thread that is sleeping in its idle poll, because that thread
            // reports WaitSleepJoin, not Running. Thread.Start then throws ThreadStateException,
            // the catch only logs it, and the existing loop carries on with the reset flags.
            if (_threadCapture == null ||  _threadCapture.ThreadState == ThreadState.Stopped)
            {
                _threadCapture = new Thread(new ThreadStart(Capture));
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "Capture 线程启动");
            try
            {
                if (_threadCapture.ThreadState != ThreadState.Running)
                {
                    _threadCapture.Start();
                }
            }
            catch (Exception ex)
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ":Capture\r\n" + ex.StackTrace);
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "Capture 线程启动完成");
            // Returns true even when starting the thread threw.
            return true;
        }
        /// <summary>
        /// 停止采集
        /// </summary>
        public void StopCapture()
        {
            // Sets both the field flags and _pauseAnCancelConfig, so the thread stops at its next
            // check, whether between shots or inside one. Unlike ClearCapture, it leaves both
            // queues intact.
            _bCancelCapture = true;
            _bCapturing = false;
            _captureThreadExit = true;
            _isPause = false;
            _pauseAnCancelConfig.IsCancel = true;
            _pauseAnCancelConfig.IsPause = false;
            _pauseAnCancelConfig.IsExitThread = true;
            try
            {
                if (_threadCapture != null && _threadCapture.ThreadState != ThreadState.Stopped)
                {
                    // A shot blocked in a 15 s display wait or a camera wait does not see the
                    // flags within one second, so in that case the thread is aborted.
                    if (!_threadCapture.Join(1000))
                    {
                        _threadCapture.Abort();
                    }
                    _threadCapture = null;
                }
            }
            catch (Exception ex)
            {
                ErrMessageWrite.OutputTraceString("采集线程停止异常：" + ex.Message);
            }

        }
        /// <summary>
        /// Stops the run like StopCapture, and also empties the main queue and the static
        /// ReCaptureList under the lock. It returns false only if joining or aborting throws.
        /// </summary>
        public bool ClearCapture()
        {
            _bCancelCapture = true;
            _bCapturing = false;
            _captureThreadExit = true;
            _isPause = false;
            _pauseAnCancelConfig.IsCancel = true;
            _pauseAnCancelConfig.IsPause = false;
            _pauseAnCancelConfig.IsExitThread = true;
            lock (_objCapture)
            {
                _captureList.Clear();
                ReCaptureList.Clear();
            }
            try
            {
                // Called on the capture thread itself (a temperature failure), it neither joins nor
                // aborts it: the thread ends at its next exit check.
                if (_threadCapture != null && _threadCapture != Thread.CurrentThread && _threadCapture.ThreadState != ThreadState.Stopped)
                {
                    if (!_threadCapture.Join(1000))
                    {
                        _threadCapture.Abort();
                    }
                    _threadCapture = null;
                }
            }
            catch (Exception ex)
            {
                ErrMessageWrite.OutputTraceString("采集线程停止异常：" + ex.Message);
                return false;
            }
            return true;
        }

        public void Pause()
        {
            // The thread notices the pause only at its next pause point: between shots in
            // PauseHandler, or at one of the IsPause polls inside the private overload. A camera
            // or display wait already in progress runs to its end.
            _isPause = true;
            _pauseAnCancelConfig.IsPause = true;
            OnPauseOverEvent(this, null);
        }
        public void ReStart()
        {
            // Releases both pause loops. PauseHandler and the private overload's loops poll every
            // 100 or 200 ms, so the thread resumes within that time.
            _isPause = false;
            _pauseAnCancelConfig.IsPause = false;
            OnReStartEvent(this, null);
        }

        /// <summary>
        /// 取消采集
        /// </summary>
        public void CancelCapture()
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "取消拍照");
            // Touches neither the exit flags nor _pauseAnCancelConfig, so the queue keeps running.
            // Because the private overload never clears _bCancelCapture, every later queued shot
            // returns ERR_CONNECT at its camera stage, which stops the run as a failure.
            _bCancelCapture = true;
            _bCapturing = false;
        }

        /// <summary>
        /// 获取校正图像
        /// </summary>
        /// <param name="imageSaveFileName"></param>
        /// <param name="colorType"></param>
        /// <param name="getImageLedZoonInfo"></param>
        /// <param name="bright"></param>
        /// <param name="isEnableCalibration"></param>
        /// <param name="screenViewInfo"></param>
        /// <param name="waitTimeCapture"></param>
        /// <returns></returns>
        public uint GetCalibrationImage(string imageSaveFileName, Application.DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, ScreenViewInfo screenViewInfo, int waitTimeCapture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 画面显示
        /// </summary>
        /// <param name="imageSaveFileName"></param>
        /// <param name="colorType"></param>
        /// <param name="getImageLedZoonInfo"></param>
        /// <param name="bright"></param>
        /// <param name="isEnableCalibration"></param>
        /// <param name="screenViewInfo"></param>
        /// <param name="waitTimeCapture"></param>
        /// <param name="filterWheelType"></param>
        /// <returns></returns>
        public uint GetCalibrationImage(string imageSaveFileName, Application.DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, ScreenViewInfo screenViewInfo, int waitTimeCapture,FilterWheelType filterWheelType)
        {       
            // A non-zero brightness is replaced by the configured luminance for the colour and
            // filter. For example, Green with filter Y and GLed.lum of 60 gives 60.
            // SingleColorData is treated as red. Any other colour returns OTHER before the display
            // is touched. A filter other than X, Y or Z leaves the caller's value unchanged.
            if (bright != 0)
            {
                switch (colorType)
                {
                    case DisplayColorType.Red:
                    case DisplayColorType.SingleColorData://单色显示，采集红。
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.RLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.RLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.RLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Green:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.GLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.GLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.GLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Blue:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.BLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.BLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.BLed.ZLum;
                                break;
                        }
                        break;
                    default:
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
                }
                ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "曝光时间：颜色:{0};滤片:{1};曝光时间:{2}", colorType, filterWheelType, bright));
            }

            // The online branch drives the controller directly. The else branch asks a
            // SetDisplayNotOnLineEvent subscriber to light the display.
            if (!_isConnOffLine)
            {
                // Inclusive corners of the zone, inset by the structural border. For example,
                // PixelBegCol 10, PixelColCount 100, Left 2 and Right 3 give sx 12 and ex 106.
                // That is 95 columns, the same width the hardware rectangle computes from the
                // counts.
                int sx = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.StructBorder.Left;
                int sy = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.StructBorder.Top;
                int ex = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.PixelColCount - 1 - getImageLedZoonInfo.StructBorder.Right;
                int ey = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.PixelRowCount - 1 - getImageLedZoonInfo.StructBorder.Bottom;
                // This overload sets the correction mode before lighting the display. The bitmap
                // overload and the private overload set it afterwards.
                lctErr = _lctCorrection.LCT3_SetCorrectionMode(isEnableCalibration, (long)_correctCoefMode, true);
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "启用亮色度校正模式" + _correctCoefMode.ToString());
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }

                // A 1 by 1 unit means the whole zone is lit at once with no notification wait. Any
                // other unit size uses the interval display below.
                if (screenViewInfo.UintCol == 1 && screenViewInfo.UintRow == 1)
                {
                    nBeginTick = Environment.TickCount;
                    if (_isSupportHWDisplay)
                    {
                        HWDisplayParameterPattern displayParameter = new HWDisplayParameterPattern();
                        // Scales the brightness percentage to 0 to 255 with integer division: 60
                        // gives 15300 / 100 = 153, and 100 gives 255. Red, Green and Blue then
                        // zero the other two channels. Any other colour, SingleColorData included,
                        // keeps the scaled value on all three.
                        displayParameter.BlueBrightValue = 255 * bright / 100;
                        displayParameter.GreenBrightValue = 255 * bright / 100;
                        displayParameter.RedBrightValue = 255 * bright / 100;
                        switch (colorType)
                        {
                            case DisplayColorType.Red:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 255 * bright / 100;
                                break;
                            case DisplayColorType.Green:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 255 * bright / 100;
                                displayParameter.RedBrightValue = 0;
                                break;
                            case DisplayColorType.Blue:
                                displayParameter.BlueBrightValue = 255 * bright / 100;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 0;
                                break;
                        }
                        // BrightValue carries the unscaled percentage alongside the scaled channel
                        // values.
                        displayParameter.BrightValue = bright;

                        displayParameter.DisplayRectInfo = new Rectangle(sx, sy, getImageLedZoonInfo.PixelColCount - getImageLedZoonInfo.StructBorder.Right - getImageLedZoonInfo.StructBorder.Left, getImageLedZoonInfo.PixelRowCount - getImageLedZoonInfo.StructBorder.Bottom - getImageLedZoonInfo.StructBorder.Top);
                        displayParameter.IntervalPixelsX = 1;
                        displayParameter.IntervalPixelsY = 1;
                        displayParameter.Position = new Point(0, 0);
                        lctErr = _lctCorrection.LCT3_HWDisplayScreen(displayParameter);
                       
                    }
                    else
                    {
                        ErrMessageWrite.OutputTraceString(">>常规打屏开始:" + bright + "," + colorType.ToString());
                        // The full-zone section request passes 0 as display info and does not
                        // raise _isThisSetBmp, so nothing waits for a notification. Its status is
                        // checked by the common lctErr test after the branch.
                        lctErr = _lctCorrection.LCT3_SetDisplaySection(sx, sy, ex, ey, bright, (int)colorType, 0);//打屏
                        ErrMessageWrite.OutputTraceString(">>常规打屏结束:" + bright + "," + colorType.ToString());

                    }
                    TimeCountOutPut.WriteTickTime("常规打屏时间：", Environment.TickCount, nBeginTick);
                }
                else                   
                {
                    // 屏体隔点采集、隔帧采集基于此分支实现
                    nBeginTick = Environment.TickCount;
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏开始,ScreenViewInfo打屏");
                    nBeginTick = Environment.TickCount;
                    // Raised before the request so that a notification arriving while the request
                    // is still being sent is accepted.
                    _isThisSetBmp = true;

                    if (_isSupportHWDisplay)
                    {
                        HWDisplayParameterPattern displayParameter = new HWDisplayParameterPattern();
                        displayParameter.BlueBrightValue = 255 * bright / 100;
                        displayParameter.GreenBrightValue = 255 * bright / 100;
                        displayParameter.RedBrightValue = 255 * bright / 100;
                        switch (colorType)
                        {
                            case DisplayColorType.Red:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 255 * bright / 100;
                                break;
                            case DisplayColorType.Green:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 255 * bright / 100;
                                displayParameter.RedBrightValue = 0;
                                break;
                            case DisplayColorType.Blue:
                                displayParameter.BlueBrightValue = 255 * bright / 100;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 0;
                                break;
                        }
                        displayParameter.BrightValue = bright;

                        displayParameter.DisplayRectInfo = new Rectangle(sx, sy, getImageLedZoonInfo.PixelColCount - getImageLedZoonInfo.StructBorder.Right - getImageLedZoonInfo.StructBorder.Left, getImageLedZoonInfo.PixelRowCount - getImageLedZoonInfo.StructBorder.Bottom - getImageLedZoonInfo.StructBorder.Top);
                        // The interval and the current position come straight from ScreenViewInfo.
                        // For example, unit 2 by 2 at position (1, 0) passes intervals 2 and 2 and
                        // Point(1, 0).
                        displayParameter.IntervalPixelsX = screenViewInfo.UintCol;
                        displayParameter.IntervalPixelsY = screenViewInfo.UintRow;
                        displayParameter.Position = new Point(screenViewInfo.CurrentCol, screenViewInfo.CurrentRow);
                        lctErr = _lctCorrection.LCT3_HWDisplayScreen(displayParameter);
                       
                    }
                    else
                    {
                        // Reset only on the path that waits. It is done before the request, so a
                        // notification that arrives quickly is kept and not lost.
                        _manualWaitEvent.Reset();
                        DisplayInfo displayInfo = new DisplayInfo();
                        displayInfo.UintCol = screenViewInfo.UintCol;
                        displayInfo.UintRow = screenViewInfo.UintRow;
                        displayInfo.CurrentCol = screenViewInfo.CurrentCol;
                        displayInfo.CurrentRow = screenViewInfo.CurrentRow;
                        lctErr = _lctCorrection.LCT3_SetDisplaySection(sx, sy, ex, ey, bright, (int)colorType, displayInfo);
                    }
                    if (lctErr != 0)
                    {
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                    if (!_isSupportHWDisplay)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "等待打屏完毕。。。。。。。");
                        // Waits up to 15 s for the bitmap-set notification and returns LCT_TIMEOUT
                        // if none arrives. A Set from any other handler also ends this wait, and
                        // the stored bitmap status is then read as it stands.
                        if (!_manualWaitEvent.WaitOne(15 * 1000, true))
                        {
                            _bCapturing = false;
                            _isThisSetBmp = false;
                            return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_TIMEOUT; //set bmp timeout
                        }
                        _isThisSetBmp = false;
                        if (_netFreamResultsSetBmp != NetFreamResults.NoErr)
                        {
                            errType = LctErr.ConvertToErrType(_netFreamResultsSetBmp);
                            _bCapturing = false;
                            return errType;
                        }
                    }
                    if (lctErr != 0)
                    {
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                }

                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }

                // Adds 5 s after the display when correction is enabled and IsWaitCoefMode is set.
                if (isEnableCalibration)
                {
                    if (IsWaitCoefMode)
                    {
                        Thread.Sleep(5000);
                    }
                }
            }
            else
            {
                // Offline display: the subscriber gets the LED colour for Red, Green or Blue, the
                // resolved brightness and the zone. For any other colour, CurrectLedColorType
                // keeps its default.
                SetDisplayNotOnLineEventArgs notOnLineArgs = new SetDisplayNotOnLineEventArgs();
                switch (colorType)
                {
                    case DisplayColorType.Red:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Red;
                        break;
                    case DisplayColorType.Green:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Green;
                        break;
                    case DisplayColorType.Blue:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Blue;
                        break;
                }
                notOnLineArgs.Bright = bright;
                notOnLineArgs.CurrentCorrectInfo = getImageLedZoonInfo;
                OnSetDisplayNotOnLine(this, notOnLineArgs);
                if (!notOnLineArgs.IsSetDisplayOk)
                {
                    _bCapturing = false;
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式,打屏未完成，步骤结束");
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_SetDisplayNotOk;
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式");
            }
            // A dry run returns here, after the display step and before any camera work.
            if (_isTest)
            {
                Thread.Sleep(1500);
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }
            _isThisSetBmp = false;
            // Recorded before the busy test, so the capture handler compares incoming events
            // against this shot's path from here on.
            _currentFileName = imageSaveFileName;
            // A pending capture from another caller makes this one return CAPTURE_BUSY. The flag
            // is also cleared here, so the next call is not refused for the same reason.
            if (_bCapturing)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAPTURE_BUSY; //正在采集中
            }
            _bLowSpace = false;
            _bCancelCapture = false;
            _bCapturing = true;
            bool bRes = false;
            // Creates the missing folder and pauses 1 s before capturing. imageSaveFileName must
            // contain a folder: a bare file name gives an empty folder name, and
            // Directory.CreateDirectory rejects it with ArgumentException.
            if (!Directory.Exists(Path.GetDirectoryName(imageSaveFileName)))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "文件路径不存在：" + imageSaveFileName);
                Directory.CreateDirectory(Path.GetDirectoryName(imageSaveFileName));//创建路径
                Thread.Sleep(1000);
            }
            ErrMessageWrite.OutputTraceString(">>获取相机个数");

            if (_iCameraController != null)
            {
                ErrMessageWrite.OutputTraceString(">>判断相机是否连接");
                if (!_iCameraController.IsConnect)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                }
            }
            // A count of zero is treated as a disconnected camera, even when IsConnect reported
            // true.
            short count = _iCameraController.GetCameraCount();
            if (count == 0)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>相机是否连接");
            if (!_iCameraController.IsConnect)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>是否离线");
            // Cleared before the wait so that only a shutdown during this shot counts. After the
            // wait it is recomputed by JudgeCameraState.
            _cameraIsShutDown = false;
            if (_bCancelCapture)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            // Fallback strings replaced by the colour's Av, Tv and Iso. Filter X uses XTv, Y uses
            // Tv and Z uses ZTv. Av and Iso are only logged; Tv is the only setting sent to the
            // camera.
            string avP = "10";
            string tvP = "300";
            string isoP = "100";
            switch (colorType)
            {
                case DisplayColorType.Red:
                case DisplayColorType.SingleColorData:
                    avP = _cameraProperys.RLed.Av;
                    tvP = _cameraProperys.RLed.Tv;
                    isoP = _cameraProperys.RLed.Iso;

                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.RLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.RLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.RLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Green:
                    avP = _cameraProperys.GLed.Av;
                    tvP = _cameraProperys.GLed.Tv;
                    isoP = _cameraProperys.GLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.GLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.GLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.GLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Blue:
                    avP = _cameraProperys.BLed.Av;
                    tvP = _cameraProperys.BLed.Tv;
                    isoP = _cameraProperys.BLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.BLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.BLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.BLed.ZTv;
                            break;
                    }
                    break;
                default:
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }
            ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "相机参数：av:{0};tv:{1};iso:{2}", avP, tvP, isoP));
            // The configured Tv is read as milliseconds and sent in seconds: "300" becomes 0.3,
            // sent as "0.3". The comparison is against the camera's current string, so the setting
            // is written only when it differs.
            if (_iCameraController.GetCameraTv() != tvP)
            {
                bRes = _iCameraController.SetCameraTv((Double.Parse(tvP) / 1000).ToString());
                if (!bRes)
                {
                    errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SETTV_ERR;
                    _bCapturing = false;
                    return errType;
                }
            }
            
            // Clears the success flag, waits the configured WaitTime delay, then Resets the event.
            // Resetting before the capture means that a Set left over from the display step cannot
            // satisfy the camera wait below.
            _bCaptureOK = false;
            WaitTime();
            _manualWaitEvent.Reset();
            // Wheel positions are X=0, Y=1, Z=2. The result of setting the wheel is not
            // checked before the capture.
            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    _iCameraController.SetFilterWheelPosition(0);
                    break;
                case FilterWheelType.Y:
                    _iCameraController.SetFilterWheelPosition(1);
                    break;
                case FilterWheelType.Z:
                    _iCameraController.SetFilterWheelPosition(2);
                    break;
                default:
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }

            // Returns as soon as the capture is triggered. The actual result arrives later through
            // CaptureImageEvent, which Sets _manualWaitEvent.
            bRes = _iCameraController.Capture(imageSaveFileName);
            if (!bRes)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TAKEPHOTO_ERR;
                _bCapturing = false;
                return errType;
            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "采图使用滤片位置：" + _iCameraController.Postion); 
            }
            // A cancel that arrived while the capture was being triggered returns ERR_CONNECT
            // without waiting for the photo.
            if (_bCancelCapture)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
                _bCapturing = false;
                return errType;
            }
            nBeginTick = Environment.TickCount;
            // waitTimeCapture is in seconds: 30 gives a 30000 ms wait. Zero only tests whether the
            // event is already set. A negative value yields a negative timeout other than -1,
            // which WaitOne rejects with ArgumentOutOfRangeException.
            if (!_manualWaitEvent.WaitOne(waitTimeCapture * 1000, false))
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT; //拍照超时
            }

            // Counts the cameras after the wake. A count of zero, or a failed query, returns
            // CAMERASHUTDOWN whatever the capture event said.
            _cameraIsShutDown = JudgeCameraState();
            if (_cameraIsShutDown)
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERASHUTDOWN;
            }
            // Decodes the wake. Busy still true means a handler other than capture-done woke the
            // wait, and the result is CAMERA_TIMEOUT. Otherwise the result is SUCCESS for a
            // matching successful event, DISKLOWSPACE for a low-space failure and CAMERA_CAPTURE
            // for the rest.
            if (!_bCapturing)
            {
                if (_bCaptureOK)
                {
                    _bCapturing = false;
                   
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                }
                else
                {
                    _bCapturing = false;
                    if (_bLowSpace)
                    {
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_DISKLOWSPACE;
                    }
                    else
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE;
                }
            }
            else
            {
                _bCapturing = false;

                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT;
            }
        }

        public uint GetCalibrationImage(string imageSaveFileName, Application.DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, string viewImageFileName, int waitTimeCapture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 按图片打屏后采集图像，亮度为0时打黑屏
        /// </summary>
        /// <param name="imageSaveFileName"></param>
        /// <param name="colorType"></param>
        /// <param name="getImageLedZoonInfo"></param>
        /// <param name="bright"></param>
        /// <param name="isEnableCalibration"></param>
        /// <param name="viewImageFileName"></param>
        /// <param name="waitTimeCapture"></param>
        /// <param name="filterWheelType"></param>
        /// <returns></returns>
        public uint GetCalibrationImage(string imageSaveFileName, Application.DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, string viewImageFileName, int waitTimeCapture, FilterWheelType filterWheelType)
        {
            // Resolves the brightness exactly like the ScreenViewInfo overload. Here, though, a
            // non-zero value reaches only the log and the offline event, because the bitmap
            // request does not take a brightness.
            if (bright != 0)
            {
                switch (colorType)
                {
                    case DisplayColorType.Red:
                    case DisplayColorType.SingleColorData:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.RLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.RLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.RLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Green:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.GLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.GLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.GLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Blue:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.BLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.BLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.BLed.ZLum;
                                break;
                        }
                        break;
                    default:
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
                }
                ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "曝光时间：颜色:{0};滤片:{1};曝光时间:{2}", colorType, filterWheelType, bright));
            }

            if (!_isConnOffLine)
            {
                // Same inset zone corners as in the ScreenViewInfo overload, used for the black
                // screen and for the bitmap area.
                int sx = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.StructBorder.Left;
                int sy = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.StructBorder.Top;
                int ex = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.PixelColCount - 1 - getImageLedZoonInfo.StructBorder.Right;
                int ey = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.PixelRowCount - 1 - getImageLedZoonInfo.StructBorder.Bottom;

                nBeginTick = Environment.TickCount;//设置新的开始计时时间

                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏开始");
                nBeginTick = Environment.TickCount;
                // Raised and Reset before either display path, although only the bitmap path
                // waits. A notification that arrives during the black-screen path is therefore
                // stored and sets the event, until the flag drops on entry to the camera stage.
                _isThisSetBmp = true;
                _manualWaitEvent.Reset();
                // Zero brightness lights the zone black: all hardware channels at 0, or a section
                // request with brightness 0. Nothing waits for a notification on this path.
                if (bright == 0)
                {
                    #region 显示控制
                    if (_isSupportHWDisplay)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "新硬件打屏,黑图");
                        HWDisplayParameterPattern displayParameter = new HWDisplayParameterPattern();
                        displayParameter.BlueBrightValue = 0;
                        displayParameter.GreenBrightValue = 0;
                        displayParameter.RedBrightValue = 0;
                        displayParameter.BrightValue = 0;

                        displayParameter.DisplayRectInfo = new Rectangle(sx, sy, getImageLedZoonInfo.PixelColCount - getImageLedZoonInfo.StructBorder.Right - getImageLedZoonInfo.StructBorder.Left, getImageLedZoonInfo.PixelRowCount - getImageLedZoonInfo.StructBorder.Bottom - getImageLedZoonInfo.StructBorder.Top);
                        displayParameter.IntervalPixelsX = 1;
                        displayParameter.IntervalPixelsY = 1;
                        displayParameter.Position = new Point(0, 0);
                        lctErr = _lctCorrection.LCT3_HWDisplayScreen(displayParameter);
                       
                    }
                    else
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏开始,黑图");
                        lctErr = _lctCorrection.LCT3_SetDisplaySection(sx, sy, ex, ey, bright, (int)colorType, 0);
                    }

                    #endregion
                }
                else
                {  
                    #region 加载显示图片
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏开始,viewImageFileName地址：" + viewImageFileName);
                    // Shows the file at viewImageFileName across the zone. A non-zero status is
                    // returned at once; otherwise the method waits up to 15 s for the controller's
                    // confirmation.
                    lctErr = _lctCorrection.LCT3_SetDisplayCustomBitmap(sx, sy, ex, ey, 0, viewImageFileName);

                    if (lctErr != 0)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏失败，lctErr：" + lctErr);
                        
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                        
                    // 打屏处理过、锁的含义是等待打屏是否成功的确认。
                    if (!_manualWaitEvent.WaitOne(15 * 1000, false))
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏失败，10S未等到事件");

                        _bCapturing = false;
                        _isThisSetBmp = false;
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_TIMEOUT; //set bmp timeout
                    }
                    _isThisSetBmp = false;
                    // The notification's own status decides success. A confirmed notification
                    // carrying an error is converted and returned even though the request itself
                    // returned zero.
                    if (_netFreamResultsSetBmp != NetFreamResults.NoErr)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏失败，_netFreamResultsSetBmp=" + _netFreamResultsSetBmp);
                        errType = LctErr.ConvertToErrType(_netFreamResultsSetBmp);
                        _bCapturing = false;
                        return errType;
                    }
                    #endregion
               }
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }
                // In this overload the correction mode is switched after the picture is shown,
                // using _correctCoefMode.
                lctErr = _lctCorrection.LCT3_SetCorrectionMode(isEnableCalibration, (long)_correctCoefMode, true);
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "启用亮色度校正模式" + _correctCoefMode.ToString());
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }

                if (isEnableCalibration)
                {
                    if (IsWaitCoefMode)
                    {
                        Thread.Sleep(5000);
                    }
                }
            }
            else
            {
                // Offline path of the bitmap overload. Unlike the ScreenViewInfo overload, it
                // passes no zone to the subscriber, only the colour and brightness.
                SetDisplayNotOnLineEventArgs notOnLineArgs = new SetDisplayNotOnLineEventArgs();
                switch (colorType)
                {
                    case DisplayColorType.Red:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Red;
                        break;
                    case DisplayColorType.Green:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Green;
                        break;
                    case DisplayColorType.Blue:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Blue;
                        break;
                }
                notOnLineArgs.Bright = bright;
                OnSetDisplayNotOnLine(this, notOnLineArgs);
                if (!notOnLineArgs.IsSetDisplayOk)
                {
                    _bCapturing = false;
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式,打屏未完成，步骤结束");
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_SetDisplayNotOk;
                    
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式");
            }
            if (_isTest)
            {
                Thread.Sleep(1500);
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }
            // Camera stage, the same sequence as in the ScreenViewInfo overload: busy guard,
            // folder creation, camera checks, exposure, wheel, capture, then the wait and decode.
            _isThisSetBmp = false;
            _currentFileName = imageSaveFileName;
            if (_bCapturing)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAPTURE_BUSY; //正在采集中
            }
            _bLowSpace = false;
            _bCancelCapture = false;
            _bCapturing = true;
            bool bRes = false;
            if (!Directory.Exists(Path.GetDirectoryName(imageSaveFileName)))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "文件路径不存在：" + imageSaveFileName);
                Directory.CreateDirectory(Path.GetDirectoryName(imageSaveFileName));//创建路径
                Thread.Sleep(1000);
            }
            ErrMessageWrite.OutputTraceString(">>获取相机个数");

            if (_iCameraController != null)
            {
                ErrMessageWrite.OutputTraceString(">>判断相机是否连接");
                if (!_iCameraController.IsConnect)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                }
            }
            short count = _iCameraController.GetCameraCount();
            if (count == 0)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>相机是否连接");
            if (!_iCameraController.IsConnect)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>是否离线");
            _cameraIsShutDown = false;
            if (_bCancelCapture)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            string avP = "10";
            string tvP = "300";
            string isoP = "100";
            switch (colorType)
            {
                case DisplayColorType.Red:
                case DisplayColorType.SingleColorData:
                    avP = _cameraProperys.RLed.Av;
                    tvP = _cameraProperys.RLed.Tv;
                    isoP = _cameraProperys.RLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.RLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.RLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.RLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Green:
                    avP = _cameraProperys.GLed.Av;
                    tvP = _cameraProperys.GLed.Tv;
                    isoP = _cameraProperys.GLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.GLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.GLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.GLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Blue:
                    avP = _cameraProperys.BLed.Av;
                    tvP = _cameraProperys.BLed.Tv;
                    isoP = _cameraProperys.BLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.BLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.BLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.BLed.ZTv;
                            break;
                    }
                    break;
                default:
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }
            ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "相机参数：av:{0};tv:{1};iso:{2}", avP, tvP, isoP));
            if (_iCameraController.GetCameraTv() != tvP)
            {
                bRes = _iCameraController.SetCameraTv((Double.Parse(tvP) / 1000).ToString());
                if (!bRes)
                {
                    errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SETTV_ERR;
                    _bCapturing = false;
                    return errType;
                }
            }
            
            _bCaptureOK = false;
            // Reset before the WaitTime delay rather than after it. Either order leaves the event
            // cleared before Capture is called.
            _manualWaitEvent.Reset();
            WaitTime();

            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    _iCameraController.SetFilterWheelPosition(0);
                    break;
                case FilterWheelType.Y:
                    _iCameraController.SetFilterWheelPosition(1);
                    break;
                case FilterWheelType.Z:
                    _iCameraController.SetFilterWheelPosition(2);
                    break;
                default:
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }
            // Triggers the capture into imageSaveFileName. The outcome arrives through the capture
            // handler.
            bRes = _iCameraController.Capture(imageSaveFileName);
            if (!bRes)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TAKEPHOTO_ERR;
                _bCapturing = false;
                return errType;
            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "采图使用滤片位置：" + _iCameraController.Postion);
            }

            nBeginTick = Environment.TickCount;
            if (!_manualWaitEvent.WaitOne(waitTimeCapture * 1000, false))
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT; //拍照超时
            }
            _cameraIsShutDown = JudgeCameraState();
            if (_cameraIsShutDown)
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERASHUTDOWN;
            }
            if (!_bCapturing)
            {
                if (_bCaptureOK)
                {
                 
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                }
                else
                {
                    _bCapturing = false;
                    if (_bLowSpace)
                    {
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_DISKLOWSPACE;
                    }
                    else
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE;
                }
            }
            else
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT;
            }
        }

        public uint GetCalibrationImage(string imageSaveFileName, int waitTimeCapture, Application.DisplayColorType colorType, HWDisplayParameterBlock hWDisplayParameterBlock)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public uint GetCalibrationImage(string imageSaveFileName, int waitTimeCapture, Application.DisplayColorType colorType, HWDisplayParameterBlock hWDisplayParameterBlock,FilterWheelType filterWheelType)
        {
            // The hardware-block overload sends the caller's block unchanged, then enables
            // correction with mode value 0 rather than _correctCoefMode. The 5 s sleep for
            // IsWaitCoefMode here does not depend on an enable flag.
            if (!_isConnOffLine)
            {
                // Raised although this path does not wait, so a notification arriving before the
                // camera stage is still stored. The flag drops on entry to the camera stage.
                _isThisSetBmp = true;

                lctErr = _lctCorrection.LCT3_HWDisplayScreen(hWDisplayParameterBlock);
               
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }
                lctErr = _lctCorrection.LCT3_SetCorrectionMode(true, 0, true);
                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }
                if (IsWaitCoefMode)
                {
                    Thread.Sleep(5000);
                }
            }

            // In offline mode this overload skips the display step completely and raises no event
            // before the camera stage.
            if (_isTest)
            {
                Thread.Sleep(1500);
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }
            _isThisSetBmp = false;
            _currentFileName = imageSaveFileName;
            if (_bCapturing)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAPTURE_BUSY; //正在采集中
            }
            _bLowSpace = false;
            _bCancelCapture = false;
            _bCapturing = true;
            bool bRes = false;
            if (!Directory.Exists(Path.GetDirectoryName(imageSaveFileName)))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "文件路径不存在：" + imageSaveFileName);
                Directory.CreateDirectory(Path.GetDirectoryName(imageSaveFileName));//创建路径
                Thread.Sleep(1000);
            }
            ErrMessageWrite.OutputTraceString(">>获取相机个数");

            if (_iCameraController != null)
            {
                ErrMessageWrite.OutputTraceString(">>判断相机是否连接");
                if (!_iCameraController.IsConnect)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                }
            }
            short count = _iCameraController.GetCameraCount();
            if (count == 0)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>相机是否连接");
            if (!_iCameraController.IsConnect)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>是否离线");
            _cameraIsShutDown = false;
            if (_bCancelCapture)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            string avP = "10";
            string tvP = "300";
            string isoP = "100";

            // colorType only selects which LED settings supply the exposure here. The displayed
            // colour comes entirely from hWDisplayParameterBlock.
            switch (colorType)
            {
                case DisplayColorType.Red:
                case DisplayColorType.SingleColorData:
                    avP = _cameraProperys.RLed.Av;
                    tvP = _cameraProperys.RLed.Tv;
                    isoP = _cameraProperys.RLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.RLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.RLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.RLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Green:
                    avP = _cameraProperys.GLed.Av;
                    tvP = _cameraProperys.GLed.Tv;
                    isoP = _cameraProperys.GLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.GLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.GLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.GLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Blue:
                    avP = _cameraProperys.BLed.Av;
                    tvP = _cameraProperys.BLed.Tv;
                    isoP = _cameraProperys.BLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.BLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.BLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.BLed.ZTv;
                            break;
                    }
                    break;
                default:
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }
            ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "相机参数：av:{0};tv:{1};iso:{2}", avP, tvP, isoP));
            if (_iCameraController.GetCameraTv() != tvP)
            {
                bRes = _iCameraController.SetCameraTv((Double.Parse(tvP) / 1000).ToString());
                if (!bRes)
                {
                    errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SETTV_ERR;
                    _bCapturing = false;
                    return errType;
                }
            }
            // Resets before the WaitTime delay, so only events raised after this point can end the
            // camera wait.
            _bCaptureOK = false;
            _manualWaitEvent.Reset();
            WaitTime();
            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    _iCameraController.SetFilterWheelPosition(0);
                    break;
                case FilterWheelType.Y:
                    _iCameraController.SetFilterWheelPosition(1);
                    break;
                case FilterWheelType.Z:
                    _iCameraController.SetFilterWheelPosition(2);
                    break;
                default:
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }

            bRes = _iCameraController.Capture(imageSaveFileName);
            if (!bRes)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TAKEPHOTO_ERR;
                _bCapturing = false;
                return errType;
            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "采图使用滤片位置：" + _iCameraController.Postion);
            }
            nBeginTick = Environment.TickCount;
            // Same seconds-to-milliseconds wait and decode as in the other public overloads.
            if (!_manualWaitEvent.WaitOne(waitTimeCapture * 1000, false))
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT; //拍照超时
            }

            _cameraIsShutDown = JudgeCameraState();
            if (_cameraIsShutDown)
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERASHUTDOWN;
            }
            if (!_bCapturing)
            {
                if (_bCaptureOK)
                {  
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                }
                else
                {
                    _bCapturing = false;
                    if (_bLowSpace)
                    {
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_DISKLOWSPACE;
                    }
                    else
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE;
                }
            }
            else
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT;
            }
        }

        /// <summary>
        /// Reads the delay in milliseconds from the first line of waitTime.txt next to the
        /// executable. A missing or empty file, or a first line that is not a number, gives the
        /// 200 ms default.
        /// </summary>
        private void WaitTime()
        {
            // Re-read on every shot, so editing waitTime.txt changes the delay without restarting.
            // The file is decoded with Encoding.Default.
            string path = Path.Combine(System.Windows.Forms.Application.StartupPath, "waitTime.txt");
            int time = 200;
            if (File.Exists(path))
            {
                using (StreamReader sr = new StreamReader(path, Encoding.Default))
                {
                    String line;
                    // Only the first line counts, because the loop breaks after one pass. TryParse
                    // leaves 0 on failure, hence the explicit 200.
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!int.TryParse(line.Trim(), out time))
                        {
                            time = 200;
                        }
                        break;
                    }
                }
            }
            // A parsed value of -1 sleeps forever. Any other negative value makes Thread.Sleep
            // throw ArgumentOutOfRangeException.
            Thread.Sleep(time);
        }
        /// <summary>
        /// 判断相机是否是连接状态
        /// </summary>
        /// <returns></returns>
        private bool JudgeCameraState()
        {
            // Returns true, meaning the camera is gone, when the count is zero or the query
            // throws. Only a successful query with a positive count returns false.
            try
            {
                short count = _iCameraController.GetCameraCount();
                if (count == 0)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                ErrMessageWrite.OutputTraceString("JudgeCameraState Exception:" + e.Message);
                return true;
            }
        }
        #endregion
        /// <summary>
        /// 采集线程
        /// </summary>
        private void Capture()
        {
            bool isFalied = false;
            _isThreadRunning = true;
            CaptureCompleteEvengArgs completeArgs = new CaptureCompleteEvengArgs();
            // Each pass checks for exit, polls every 200 ms while both queues are empty, passes a
            // pause point, takes one item, runs the temperature check, takes the shot, and then
            // either reports success or stops on failure.
            while (true)
            {
                if (_captureThreadExit)
                {
                    break;
                }
                // Read without the lock as a cheap idle test. The locked section below checks
                // again before removing anything.
                if ((_captureList.Count == 0) && (ReCaptureList.Count == 0))
                {
                    Thread.Sleep(200);
                    continue;
                }
                // A pause requested while the thread was idle is honoured here, before the next
                // item leaves the queue.
                PauseHandler();
                if (_captureThreadExit)
                {
                    break;
                }
                try
                {
                    lock (_objCapture)
                    {
                        // Re-capture items take priority. For example, with A and B queued and R
                        // in ReCaptureList, the order is R, A, B. Remove drops the first equal
                        // element, which is the one just read at index 0.
                        if (ReCaptureList.Count != 0)
                        {
                            _currentCaptureParam = ReCaptureList[0];
                            ReCaptureList.Remove(_currentCaptureParam);
                        }
                        else
                        {
                            // Covers a main queue emptied by ClearCapture between the unlocked
                            // test and taking the lock. continue leaves the lock, because lock
                            // releases on any exit from its block.
                            if (_captureList.Count <= 0)
                            {
                                Thread.Sleep(200);
                                continue;
                            }
                            _currentCaptureParam = _captureList[0];
                             _captureList.Remove(_currentCaptureParam);
                        }

                        if (_captureList != null)
                        {
                            // Each taken item is added to the history. When the list reaches
                            // three, the oldest is dropped, so after shots A, B and C it holds B
                            // and C.
                            LastTwoPictureList.Add(_currentCaptureParam);
                           ErrMessageWrite.OutputTraceString("_lastTwoPictureList添加一个新的对象"+_currentCaptureParam.ColorType.ToString()+_currentCaptureParam.ScreenViewInfo.CurrentRow);
                        }
                        if(LastTwoPictureList.Count==3)
                        {
                            LastTwoPictureList.Remove(LastTwoPictureList[0]);
                        }
                    }
                    
                }
                catch
                {
                    // An exception while taking an item ends the loop through the normal-end path.
                    // No failure is reported.
                    break;
                }
                // completeArgs here is the thread-local args for successful shots. The failure path
                // below fills the field _failedCaptureArgs instead, because CaptureFalied reports
                // from that field on a separate thread.
                completeArgs.CaptureParam = _currentCaptureParam;
                PauseHandler();
                if (_captureThreadExit)
                {
                    break;
                }
                SingleColorTempratureResultHandlerArgs e = new SingleColorTempratureResultHandlerArgs(_currentCaptureParam.ColorType);
                // The temperature handler runs synchronously on this thread before the shot, so a
                // slow handler delays the shot.
                OnCaptureTempratureResultEvent(this, e);
                // A result of -1 from the temperature handler stops the run. ClearCapture is
                // called from this thread, so it does not join it; the thread then ends as after a
                // stop, without a failure report.
                if (e.Result == -1)
                {
                    ErrMessageWrite.OutputTraceString("屏体升降温处理失败！");
                    OnCaptureTempratureEndEvent(this, null);
                    ClearCapture();
                    break;
                }
                ErrMessageWrite.OutputTraceString("屏体升降温处理正常结束！");

                uint captureResult = 0;

                ErrMessageWrite.OutputTraceString("_threadCapture唯一标识：" + _threadCapture.ManagedThreadId);

                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "开始执行Step:" + _currentCaptureParam.ImageSaveFileName.ToString());
                // Runs the private overload with the item's parameters and the shared pause,
                // cancel and exit flags. The item's own correction and wait settings are used
                // instead of the instance properties.
                captureResult = GetCalibrationImage(_currentCaptureParam.ImageSaveFileName, _currentCaptureParam.ColorType, _currentCaptureParam.GetImageLedZoonInfo, _currentCaptureParam.Bright, _currentCaptureParam.IsEnableCalibration, _currentCaptureParam.ScreenViewInfo, _currentCaptureParam.WaitTimeCapture, _currentCaptureParam.CorrectCoefCoef, _currentCaptureParam.IsWaitCoefMode, _pauseAnCancelConfig,_currentCaptureParam.FilterWheelType);
                // Cleared after every shot, whichever path the call took, so the busy guard of the
                // next shot starts from false.
                _bCapturing = false;
                completeArgs.CaptureResult = captureResult;
                // A shot that returns after Stop or Clear is reported neither as a success nor as
                // a failure. This includes the SUCCESS the private overload returns when it sees
                // IsExitThread.
                if (_captureThreadExit)
                {
                    break;
                }

                // Any code other than SUCCESS fills the shared failure args and ends the run.
                // Items still in the queues stay there for a later Start.
                if (captureResult != (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS)
                {
                    ErrMessageWrite.OutputTraceString("采集图像失败====================="+captureResult);
                    _failedCaptureArgs.FailMessageInfo = _failMessageInfo;
                    _failedCaptureArgs.CaptureResult = captureResult;
                    _failedCaptureArgs.CaptureParam = _currentCaptureParam;
                    isFalied = true;
                    break;
                }
                else
                {
                    // If a pause arrived during the shot, the success report waits in PauseHandler
                    // until ReStart or exit.
                    PauseHandler();
                    OnCaptureComplete(this, completeArgs);
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "完成执行Step:" + _currentCaptureParam.ImageSaveFileName.ToString());
            }//end while

            // A failure is reported from a new thread, which also marks the run ended. After a
            // normal end, this thread clears the reference and the running flag itself.
            if (isFalied)
            {
                new Thread(CaptureFalied).Start();
            }
            else
            {
                _threadCapture = null;
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "步骤完成。。。。");
                _isThreadRunning = false;
            }
        }


        /// <summary>
        /// The item now being worked. Capture sets it when it takes an item, and the disconnect
        /// handler reads it to name the failed shot.
        /// </summary>
        CaptureParam _currentCaptureParam;
        private void CaptureFalied()
        {
            // The run is marked ended before the report, so a handler that calls Start keeps the
            // new thread and its running flag.
            _threadCapture = null;
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "步骤完成。。。。");
            _isThreadRunning = false;
            OnCaptureComplete(this, _failedCaptureArgs);
        }

        #region 细化操作

        /// <summary>
        /// 带暂停与取消控制的采图流程
        /// </summary>
        /// <param name="imageSaveFileName"></param>
        /// <param name="colorType"></param>
        /// <param name="getImageLedZoonInfo"></param>
        /// <param name="bright"></param>
        /// <param name="isEnableCalibration"></param>
        /// <param name="screenViewInfo"></param>
        /// <param name="waitTimeCapture"></param>
        /// <returns></returns>
        private uint GetCalibrationImage(string imageSaveFileName, Application.DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, ScreenViewInfo screenViewInfo, int waitTimeCapture,CorrectModeType correctCoefMode,bool isWaitCoefMode,PauseAnCancelConfig pauseAnCancelConfig,FilterWheelType filterWheelType)
        {
            // Queue-driven variant. It decides between the online and offline display by asking
            // the controller whether it is connected, polls the pause, cancel and exit flags at
            // several points, maps the item's correction mode, applies _delayTime, and requires a
            // non-empty Tv mode before capturing. The brightness is resolved as in the public
            // overloads.
            if (bright != 0)
            {
                switch (colorType)
                {
                    case DisplayColorType.Red:
                    case DisplayColorType.SingleColorData:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.RLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.RLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.RLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Green:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.GLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.GLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.GLed.ZLum;
                                break;
                        }
                        break;
                    case DisplayColorType.Blue:
                        switch (filterWheelType)
                        {
                            case FilterWheelType.X:
                                bright = _cameraProperys.BLed.XLum;
                                break;
                            case FilterWheelType.Y:
                                bright = _cameraProperys.BLed.lum;
                                break;
                            case FilterWheelType.Z:
                                bright = _cameraProperys.BLed.ZLum;
                                break;
                        }
                        break;
                    default:
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
                }
                ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "曝光时间：颜色:{0};滤片:{1};曝光时间:{2}", colorType, filterWheelType, bright));
            }

            // A disconnected controller sends the shot down the SetDisplayNotOnLineEvent path,
            // whatever IsConnOffLine says.
            if (_lctCorrection.IsConnect)
            {
                int sx = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.StructBorder.Left;
                int sy = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.StructBorder.Top;
                int ex = getImageLedZoonInfo.PixelBegCol + getImageLedZoonInfo.PixelColCount - 1 - getImageLedZoonInfo.StructBorder.Right;
                int ey = getImageLedZoonInfo.PixelBegRow + getImageLedZoonInfo.PixelRowCount - 1 - getImageLedZoonInfo.StructBorder.Bottom;

                // Full-zone display, as in the public overload. This branch has no pause or cancel
                // check before the display request.
                if (screenViewInfo.UintCol == 1 && screenViewInfo.UintRow == 1)
                {
                    nBeginTick = Environment.TickCount;
                    if (_isSupportHWDisplay)
                    {
                        HWDisplayParameterPattern displayParameter = new HWDisplayParameterPattern();
                        displayParameter.BlueBrightValue = 255 * bright / 100;
                        displayParameter.GreenBrightValue = 255 * bright / 100;
                        displayParameter.RedBrightValue = 255 * bright / 100;
                        switch (colorType)
                        {
                            case DisplayColorType.Red:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 255 * bright / 100;
                                break;
                            case DisplayColorType.Green:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 255 * bright / 100;
                                displayParameter.RedBrightValue = 0;
                                break;
                            case DisplayColorType.Blue:
                                displayParameter.BlueBrightValue = 255 * bright / 100;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 0;
                                break;
                        }
                        displayParameter.BrightValue = bright;

                        displayParameter.DisplayRectInfo = new Rectangle(sx, sy, getImageLedZoonInfo.PixelColCount - getImageLedZoonInfo.StructBorder.Right - getImageLedZoonInfo.StructBorder.Left, getImageLedZoonInfo.PixelRowCount - getImageLedZoonInfo.StructBorder.Bottom - getImageLedZoonInfo.StructBorder.Top);
                        displayParameter.IntervalPixelsX = 1;
                        displayParameter.IntervalPixelsY = 1;
                        displayParameter.Position = new Point(0, 0);
                        lctErr = _lctCorrection.LCT3_HWDisplayScreen(displayParameter);
                        
                    }
                    else
                    {
                        lctErr = _lctCorrection.LCT3_SetDisplaySection(sx, sy, ex, ey, bright, (int)colorType, 0);//打屏
                    }
                    TimeCountOutPut.WriteTickTime("常规打屏时间：", Environment.TickCount, nBeginTick);
                }
                else
                {
                    nBeginTick = Environment.TickCount;
                    // In the interval branch, a cancel returns ERR_CONNECT and an exit returns
                    // SUCCESS before anything is displayed. Capture discards that SUCCESS because
                    // _captureThreadExit is set at the same time as IsExitThread.
                    if (pauseAnCancelConfig.IsCancel)
                    {
                        _bCapturing = false;
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
                    }
                    if (pauseAnCancelConfig.IsExitThread)
                    {
                        _bCapturing = false;
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                    }
                    // Holds the shot before the display while paused, polling every 200 ms until
                    // ReStart, Stop or Clear.
                    while (pauseAnCancelConfig.IsPause == true && pauseAnCancelConfig.IsExitThread == false)
                    {
                        Thread.Sleep(200);
                    }

                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "bmp打屏开始");
                    nBeginTick = Environment.TickCount;
                    _isThisSetBmp = true;
                    if (_isSupportHWDisplay)
                    {
                        HWDisplayParameterPattern displayParameter = new HWDisplayParameterPattern();
                        displayParameter.BlueBrightValue = 255 * bright / 100;
                        displayParameter.GreenBrightValue = 255 * bright / 100;
                        displayParameter.RedBrightValue = 255 * bright / 100;
                        switch (colorType)
                        {
                            case DisplayColorType.Red:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 255 * bright / 100;
                                break;
                            case DisplayColorType.Green:
                                displayParameter.BlueBrightValue = 0;
                                displayParameter.GreenBrightValue = 255 * bright / 100;
                                displayParameter.RedBrightValue = 0;
                                break;
                            case DisplayColorType.Blue:
                                displayParameter.BlueBrightValue = 255 * bright / 100;
                                displayParameter.GreenBrightValue = 0;
                                displayParameter.RedBrightValue = 0;
                                break;
                        }
                        displayParameter.BrightValue = bright;

                        displayParameter.DisplayRectInfo = new Rectangle(sx, sy, getImageLedZoonInfo.PixelColCount - getImageLedZoonInfo.StructBorder.Right - getImageLedZoonInfo.StructBorder.Left, getImageLedZoonInfo.PixelRowCount - getImageLedZoonInfo.StructBorder.Bottom - getImageLedZoonInfo.StructBorder.Top);
                        displayParameter.IntervalPixelsX = screenViewInfo.UintCol;
                        displayParameter.IntervalPixelsY = screenViewInfo.UintRow;
                        displayParameter.Position = new Point(screenViewInfo.CurrentCol, screenViewInfo.CurrentRow);
                        lctErr = _lctCorrection.LCT3_HWDisplayScreen(displayParameter);
                       
                    }
                    else
                    {
                        _manualWaitEvent.Reset();
                        DisplayInfo displayInfo = new DisplayInfo();
                        displayInfo.UintCol = screenViewInfo.UintCol;
                        displayInfo.UintRow = screenViewInfo.UintRow;
                        displayInfo.CurrentCol = screenViewInfo.CurrentCol;
                        displayInfo.CurrentRow = screenViewInfo.CurrentRow;
                        lctErr = _lctCorrection.LCT3_SetDisplaySection(sx, sy, ex, ey, bright, (int)colorType, displayInfo);
                    }
                    ErrMessageWrite.OutputTraceString("隔点位置：" + screenViewInfo.CurrentCol + "," + screenViewInfo.CurrentRow);
                    if (lctErr != 0)
                    {
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                    if (!_isSupportHWDisplay)
                    {
                        ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "等待打屏完毕。。。。。。。");
                        // Waits up to 15 s for the section notification, as in the public
                        // overload. Any other Set of the event also ends the wait.
                        if (!_manualWaitEvent.WaitOne(15 * 1000, true))
                        {
                            _bCapturing = false;
                            _isThisSetBmp = false;
                            return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_TIMEOUT; //set bmp timeout
                        }

                        _isThisSetBmp = false;
                        if (_netFreamResultsSetBmp != NetFreamResults.NoErr)
                        {
                            errType = LctErr.ConvertToErrType(_netFreamResultsSetBmp);
                            _bCapturing = false;
                            return errType;
                        }
                    }
                    // Checks again that the controller is still connected once the display step is
                    // over. If it dropped meanwhile, the shot returns LCT_NOT_CONNECT.
                    if (!_lctCorrection.IsConnect)
                    {
                        _bCapturing = false;
                        _bCaptureOK = false;
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_NOT_CONNECT;
                    }
                    if (lctErr != 0)
                    {
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                }

                if (lctErr != 0)
                {
                    errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                    _bCapturing = false;
                    return errType;
                }

                // Pause point between the display step and the correction mode switch.
                if (pauseAnCancelConfig.IsCancel)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
                }
                if (pauseAnCancelConfig.IsExitThread)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                }
                while (pauseAnCancelConfig.IsPause == true && pauseAnCancelConfig.IsExitThread == false)
                {
                    Thread.Sleep(200);
                }
                // Maps the item's mode: YccMode to YccMode, LumMode and GammaMode to LumMode.
                // MtxMode, and any value not listed, keeps the YccMode default.
                CorrectCoefMode coefMode = CorrectCoefMode.YccMode;
                switch (correctCoefMode)
                {
                    case CorrectModeType.YccMode:
                        coefMode = CorrectCoefMode.YccMode;
                        break;
                    case CorrectModeType.LumMode:
                        coefMode = CorrectCoefMode.LumMode;
                        break;
                    case CorrectModeType.MtxMode:
                        break;
                    case CorrectModeType.GammaMode:
                        coefMode = CorrectCoefMode.LumMode;
                        break;
                }
                // The correction mode is sent only when the application-wide PublicData.IsEnable
                // flag is on. Otherwise the controller keeps its current mode.
                if (Application.PublicData.IsEnable)
                {
                    lctErr = _lctCorrection.LCT3_SetCorrectionMode(isEnableCalibration, (long)coefMode, true);
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "启用亮色度校正模式" + correctCoefMode);
                    if (lctErr != 0)
                    {
                        errType = LctErr.ConvertToErrType((NetFreamResults)lctErr);
                        _bCapturing = false;
                        return errType;
                    }
                }
                // Lets the display settle for _delayTime ms, 500 by default, before the optional 5
                // s wait for the correction mode.
                if (_delayTime > 0)
                {
                    Thread.Sleep(_delayTime);
                }
                if (isEnableCalibration)
                {
                    if (isWaitCoefMode)
                    {
                        Thread.Sleep(5000);
                    }
                }
            }
            else
            {
                SetDisplayNotOnLineEventArgs notOnLineArgs = new SetDisplayNotOnLineEventArgs();
                switch (colorType)
                {
                    case DisplayColorType.Red:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Red;
                        break;
                    case DisplayColorType.Green:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Green;
                        break;
                    case DisplayColorType.Blue:
                        notOnLineArgs.CurrectLedColorType = LEDColorType.Blue;
                        break;
                }
                notOnLineArgs.Bright = bright;
                notOnLineArgs.CurrentCorrectInfo = getImageLedZoonInfo;
                OnSetDisplayNotOnLine(this, notOnLineArgs);
                if (!notOnLineArgs.IsSetDisplayOk)
                {
                    _bCapturing = false;
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式,打屏未完成，步骤结束");
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_LCT_SetDisplayNotOk;
                    
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "LCT离线校正模式");
            }
            if (_isTest)
            {
                Thread.Sleep(1500);
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }

            // Last cancel, exit and pause checks before the camera stage. These early returns
            // leave _bCapturing as it is; Capture clears it afterwards.
            if (pauseAnCancelConfig.IsCancel)
            {
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            if (pauseAnCancelConfig.IsExitThread)
            {
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }
            while (pauseAnCancelConfig.IsPause == true && pauseAnCancelConfig.IsExitThread == false)
            {
                Thread.Sleep(200);
            }
            _isThisSetBmp = false;
            _currentFileName = imageSaveFileName;
            if (_bCapturing)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAPTURE_BUSY; //正在采集中
            }
            _bCapturing = true;
            // An empty Tv mode string from the camera returns INIT_WHEEL_PARA_ERROR before any
            // folder or exposure work.
            if (_iCameraController.GetTvMode().Length <= 0)
            {
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_INIT_WHEEL_PARA_ERROR;
            }
            bool bRes = false;
            if (!Directory.Exists(Path.GetDirectoryName(imageSaveFileName)))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "文件路径不存在：" + imageSaveFileName);
                Directory.CreateDirectory(Path.GetDirectoryName(imageSaveFileName));//创建路径
                Thread.Sleep(1000);
            }
            if (_iCameraController != null)
            {
                ErrMessageWrite.OutputTraceString(">>判断相机是否连接");
                if (!_iCameraController.IsConnect)
                {
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                }
            }
            ErrMessageWrite.OutputTraceString(">>获取相机个数");

            short count = _iCameraController.GetCameraCount();
            if (count == 0)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>相机是否连接");
            if (!_iCameraController.IsConnect)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_NOT_CONNECT;
                _bCapturing = false;
                return errType;
            }

            ErrMessageWrite.OutputTraceString(">>是否离线");
            _cameraIsShutDown = false;
            // This overload never clears _bCancelCapture, so a CancelCapture from any earlier
            // point in the run fails the shot here.
            if (_bCancelCapture)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            string avP = "10";
            string tvP = "300";
            string isoP = "100";
            switch (colorType)
            {
                case DisplayColorType.Red:
                case DisplayColorType.SingleColorData:
                    avP = _cameraProperys.RLed.Av;
                    tvP = _cameraProperys.RLed.Tv;
                    isoP = _cameraProperys.RLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.RLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.RLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.RLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Green:
                    avP = _cameraProperys.GLed.Av;
                    tvP = _cameraProperys.GLed.Tv;
                    isoP = _cameraProperys.GLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.GLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.GLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.GLed.ZTv;
                            break;
                    }
                    break;
                case DisplayColorType.Blue:
                    avP = _cameraProperys.BLed.Av;
                    tvP = _cameraProperys.BLed.Tv;
                    isoP = _cameraProperys.BLed.Iso;
                    switch (filterWheelType)
                    {
                        case FilterWheelType.X:
                            tvP = _cameraProperys.BLed.XTv;
                            break;
                        case FilterWheelType.Y:
                            tvP = _cameraProperys.BLed.Tv;
                            break;
                        case FilterWheelType.Z:
                            tvP = _cameraProperys.BLed.ZTv;
                            break;
                    }
                    break;
                default:
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }
            ErrMessageWrite.OutputTraceString(string.Format(AppDomain.CurrentDomain.FriendlyName.ToString() + "相机参数：av:{0};tv:{1};iso:{2}", avP, tvP, isoP));
            if (_iCameraController.GetCameraTv() != tvP)
            {
                bRes = _iCameraController.SetCameraTv((Double.Parse(tvP) / 1000).ToString());
                if (!bRes)
                {
                    errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SETTV_ERR;
                    _bCapturing = false;
                    return errType;
                }
            }
            _bCaptureOK = false;

            // Final pause point before the wheel moves. A Stop here returns SUCCESS, which Capture
            // discards.
            if (pauseAnCancelConfig.IsCancel)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_ERR_CONNECT;
            }
            if (pauseAnCancelConfig.IsExitThread)
            {
                _bCapturing = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
            }
            while (pauseAnCancelConfig.IsPause == true && pauseAnCancelConfig.IsExitThread == false)
            {
                Thread.Sleep(200);
            }
            // Reset just before the delay and the capture, so only the capture handler, or another
            // Set raised after this point, can end the wait below.
            _manualWaitEvent.Reset();
            WaitTime();

            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    _iCameraController.SetFilterWheelPosition(0);
                    break;
                case FilterWheelType.Y:
                    _iCameraController.SetFilterWheelPosition(1);
                    break;
                case FilterWheelType.Z:
                    _iCameraController.SetFilterWheelPosition(2);
                    break;
                default:
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_OTHER;
            }

            bRes = _iCameraController.Capture(imageSaveFileName);
            if (!bRes)
            {
                errType = (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TAKEPHOTO_ERR;
                _bCapturing = false;
                return errType;
            }
            nBeginTick = Environment.TickCount;
            // Waits waitTimeCapture seconds with exitContext true, as the public bitmap and block
            // overloads do not. The decode after the wake is the same as in the public overloads.
            if (!_manualWaitEvent.WaitOne(waitTimeCapture * 1000, true))
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT; //拍照超时
            }

            _cameraIsShutDown = JudgeCameraState();
            if (_cameraIsShutDown)
            {
                _bCapturing = false;
                _bCaptureOK = false;
                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERASHUTDOWN;
            }
            if (!_bCapturing)
            {
                if (_bCaptureOK)
                {
                    _bCapturing = false;
                    return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_SUCCESS;
                }
                else
                {
                    _bCapturing = false;
                    if (_bLowSpace)
                    {
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_DISKLOWSPACE;
                    }
                    else
                        return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_CAPTURE;
                }
            }
            else
            {
                _bCapturing = false;

                return (uint)CalibrationCaptureErrorCode.CalibrationCaptureErrorCode_CAMERA_TIMEOUT;
            }
        }

        private void PauseHandler()
        {
            // Announces the pause as soon as the thread reaches a pause point, then blocks.
            // Subscribers can rely on the capture thread being idle from this event until ReStart.
            if (_isPause)
            {
                OnPauseOverEvent(this, null);
            }
            // Polls every 100 ms. The loop also ends on Stop or Clear, so a paused run can still
            // be stopped.
            while (_isPause && (_captureThreadExit == false))
            {
                Thread.Sleep(100);
            }
        }

        #endregion
        #region IDisposable 成员
        public void Dispose()
        {
            // Removes the four handlers this object attached. Afterwards, controller and camera
            // events no longer Set _manualWaitEvent, so a wait still pending ends only by timing
            // out.
            if (_lctCorrection != null)
            {
                _lctCorrection.NotifyCustomBmpSettedEvent -= new NotifyCustomBmpSettedEventHandler(_lctCorrection_NotifyCustomBmpSettedEvent);
                _lctCorrection.DisconnectedLCT -= new EventHandler(_lctCorrection_DisconnectedLCT);
            }
            if (_iCameraController != null)
            {
                _iCameraController.CaptureImageEvent -= new CaptureEventHandler(_iCameraController_CaptureImageEvent);
                _iCameraController.ShutDownEvent -= new EventHandler(_iCameraController_ShutDownEvent);
            }
        }

        #endregion

        /// <summary>
        /// Static, so shared by every instance. Each Capture loop takes from it before its own
        /// queue, and ClearCapture on any instance empties it.
        /// </summary>
        public static List<CaptureParam> ReCaptureList = new List<CaptureParam>();
        /// <summary>
        /// Static history of the last two shots taken, written by every running Capture loop and
        /// replaced with a new empty list by each Start.
        /// </summary>
        public static List<CaptureParam> LastTwoPictureList = new List<CaptureParam>();
    }
    
}
