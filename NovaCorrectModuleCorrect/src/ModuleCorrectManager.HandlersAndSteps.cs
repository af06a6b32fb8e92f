/*
 * Wires the module-correction manager's event handlers and builds its step queue. Notifications
 * come from the LCT correction link, the single-colour managers, the coefficient manager and the
 * calibration capture. Each one either stores a result in a field and sets a wait handle, or is
 * passed on through this class's own events. AddSteps maps each StepsType to its step procedure
 * and queues it on the dispatcher. StartProcess clears the pause and cancel flags and starts
 * dispatch and capture, while Cancel stops dispatch and tears down the single-colour managers. The
 * three colour result handlers and the location handler all lock _locationPointRectObj, so they
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using LCT3Lib;
using Nova.Correct.Application;
using Nova.Correct.DataConvert;
using Nova.Correct.CommonEnum;
using Nova.Correct.SingleColorHandle;
using Nova.Correct.PolynomialChroma;
using Nova.LCT.CorrectionProtocol;
using Nova.Correct.Log;
using Nova.Database;
using CorrectModeType = Nova.Correct.Application.CorrectModeType;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// 灯板校正
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        /// <summary>
        /// Runs when the LCT side reports the rectangle average coefficients. The values are copied
        /// into _avgModuleBaseCoef when isReadAvg is set, otherwise into _avgBaseCoef when
        /// isReadAllAvg is set. With neither flag set they are only logged.
        /// </summary>
        private void _lctCorrection_NotifyRectAverCoefsEvent(object sender, NotifyRectAverCoefsEventArgs e)
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "读取校正系数平均值完成！");
            // The net result is kept before the flags are checked, so the waiting step can read it
            // whichever array was filled.
            _netFreamResults = e.NetResult;
            for (int i = 0; i < e.AverCoefs.Length; i++)
            {
                ErrMessageWrite.OutputTraceString("平均校正系数" + e.AverCoefs[i]);
            }

            if (isReadAvg)
            {
                // The buffer is reused when its length matches and reallocated otherwise. An
                // existing 3-element array takes 3 new values in place, while 4 values replace it
                // with a new 4-element array.
                if (_avgModuleBaseCoef == null || _avgModuleBaseCoef.Length != e.AverCoefs.Length)
                {
                    _avgModuleBaseCoef = null;
                    _avgModuleBaseCoef = new float[e.AverCoefs.Length];
                }
                for (int i = 0; i < e.AverCoefs.Length; i++)
                {
                    _avgModuleBaseCoef[i] = e.AverCoefs[i];
                }
            }
            else if (isReadAllAvg)
            {
                if (_avgBaseCoef == null || _avgBaseCoef.Length != e.AverCoefs.Length)
                {
                    _avgBaseCoef = null;
                    _avgBaseCoef = new float[e.AverCoefs.Length];
                }
                for (int i = 0; i < e.AverCoefs.Length; i++)
                {
                    _avgBaseCoef[i] = e.AverCoefs[i];
                }
            }
            // Set in every case and only after the copy, so the waiting step resumes even when
            // nothing was stored, and a filled array is complete once it wakes.
            _manualWaitEvent.Set();
        }

        /// <summary>
        /// Removes itself from WriteCoefsCompletedEvent before forwarding, so it reacts to one
        /// completion only. A later write needs it subscribed again, or OnWriteCoefsCompleted is
        /// not raised for that write.
        /// </summary>
        private void _fullScreenAccessor_WriteCoefsCompletedEvent(object sender, WriteCompletedEventArgs Args)
        {
            _fullScreenAccessor.WriteCoefsCompletedEvent -= new WriteCompletedEventHandler(_fullScreenAccessor_WriteCoefsCompletedEvent);
            OnWriteCoefsCompleted(sender, Args);
        }

        /// <summary>
        /// LocationPointRectEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void singleColorManage_LocationPointRectEvent(object sender, LocationPointRectEventArgs e)
        {
            // Shares _locationPointRectObj with the three colour result handlers, so a location
            // notice and a colour result are never handled at the same time.
            lock (_locationPointRectObj)
            {
                if (_isCancel)
                {
                    return;
                }

                // Spins until _isPause is cleared while still holding the lock, so the colour
                // result handlers wait as well. Cancel and StartProcess both clear _isPause, which
                // ends the loop.
                while (_isPause)
                {
                }

                // Forwarded only when something subscribes; with no subscriber the notice is
                // dropped.
                if (LocationPointRectEvent != null)
                {
                    LocationPointRectEvent(sender, e);
                }
            }
        }

        /// <summary>
        /// 蓝色单色校正
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">蓝色单色结果事件参数</param>
        private void _blueSingleColorManage_SingleColorResultEvent(object sender, SingleColorResultEventArgs e)
        {
            lock (_locationPointRectObj)
            {
                // Results whose ColorType is not Blue are ignored, so only blue results are
                // written under StepsType.BlueCorrect and only blue handles are set.
                if (e.CaptureParam.ColorType != DisplayColorType.Blue)
                {
                    return;
                }

                if (_isUseDigitalCamera == true)
                {
                    // Removing before Add overwrites an entry left by an earlier result for this
                    // step instead of adding the same key twice.
                    if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.BlueCorrect) == true)
                    {
                        _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.BlueCorrect);
                    }
                    _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.BlueCorrect, e.ErrType);
                }
                else
                {
                    // In NumericalRange mode with a filter wheel, only the Z-filter capture
                    // records the step's result. The X and Y captures still release their wait
                    // handles below but leave the recorded result untouched.
                    if (ZoneCorrectInfo.CorrectModeType == CorrectModeType.NumericalRange)
                    {
                        if (e.CaptureParam.FilterWheelType == FilterWheelType.Z)//XZ滤色片的亮度采集
                        {
                            if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.BlueCorrect))
                            {
                                _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.BlueCorrect);
                            }

                            _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.BlueCorrect, e.ErrType);
                        }
                    }
                    else
                    {
                        if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.BlueCorrect))
                        {
                            _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.BlueCorrect);
                        }

                        _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.BlueCorrect, e.ErrType);
                    }
                }

                // A non-zero ErrType is reported to subscribers. In both cases the wait handle of
                // the colour (and filter) is set below, so the waiting step reads the recorded
                // result and ends. After a cancel, the error is not reported and nothing is set.
                if (e.ErrType != 0)
                {
                    // Only an error result is gated by the cancel check. A result with ErrType 0
                    // still reaches the handle-setting block after a cancel.
                    if (_isCancel)
                    {
                        return;
                    }
                    OnSingleColorResulEvent(sender, e);
                }
                {
                    if (_isUseDigitalCamera)
                    {
                        _blueManualResetEvent.Set();
                    }
                    else
                    {
                        // Each filter position has its own wait handle: X sets the X handle, Y
                        // sets the plain handle, and Z sets the Z handle. With a digital camera
                        // there is no filter, so only the plain handle is used.
                        switch (e.CaptureParam.FilterWheelType)
                        {
                            case FilterWheelType.X:
                                _blueXManualResetEvent.Set();
                                break;
                            case FilterWheelType.Y:
                                _blueManualResetEvent.Set();
                                break;
                            case FilterWheelType.Z:
                                _blueZManualResetEvent.Set();
                                break;
                        }
                    }
                    // Logged after the set, naming the filter position whose handle was released.
                    ErrMessageWrite.OutputTraceString("-----------蓝色 set" + e.CaptureParam.FilterWheelType);
                }
            }
        }

        /// <summary>
        /// 绿色单色校正
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">绿色单色结果事件参数</param>
        private void _greenSingleColorManage_SingleColorResultEvent(object sender, SingleColorResultEventArgs e)
        {
            lock (_locationPointRectObj)
            {
                // Same recording and release rules as the blue handler, keyed on
                // StepsType.GreenCorrect and the green wait handles.
                if (e.CaptureParam.ColorType != DisplayColorType.Green)
                {
                    return;
                }

                if (_isUseDigitalCamera == true)
                {
                    if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.GreenCorrect) == true)
                    {
                        _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.GreenCorrect);
                    }
                    _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.GreenCorrect, e.ErrType);
                }
                else
                {
                    // In NumericalRange mode only the Z-filter capture records GreenCorrect; X and
                    // Y results still set their handles below.
                    if (ZoneCorrectInfo.CorrectModeType == CorrectModeType.NumericalRange)
                    {
                        if (e.CaptureParam.FilterWheelType == FilterWheelType.Z)//XZ滤色片的亮度采集
                        {
                            if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.GreenCorrect))
                            {
                                _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.GreenCorrect);
                            }

                            _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.GreenCorrect, e.ErrType);
                        }
                    }
                    else
                    {
                        if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.GreenCorrect))
                        {
                            _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.GreenCorrect);
                        }

                        _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.GreenCorrect, e.ErrType);
                    }
                }

                // An error is forwarded unless cancelled, then the matching green handle is set. A
                // cancelled error returns before any handle is set.
                if (e.ErrType != 0)
                {
                    if (_isCancel)
                    {
                        return;
                    }
                    OnSingleColorResulEvent(sender, e);

                }
                {
                    if (_isUseDigitalCamera)
                    {
                        _greenManualResetEvent.Set();
                    }
                    else
                    {
                        // X sets the X handle, Y the plain green handle and Z the Z handle. Any
                        // other FilterWheelType value sets nothing, so its waiter is not released
                        // here.
                        switch (e.CaptureParam.FilterWheelType)
                        {
                            case FilterWheelType.X:
                                _greenXManualResetEvent.Set();
                                break;
                            case FilterWheelType.Y:
                                _greenManualResetEvent.Set();
                                break;
                            case FilterWheelType.Z:
                                _greenZManualResetEvent.Set();
                                break;
                        }
                    }
                    ErrMessageWrite.OutputTraceString("-----------绿色 set" + e.CaptureParam.FilterWheelType);
                }
            }
        }

        /// <summary>
        /// 红色单色校正
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">红色单色结果事件参数</param>
        private void _redSingleColorManage_SingleColorResultEvent(object sender, SingleColorResultEventArgs e)
        {
            lock (_locationPointRectObj)
            {
                // Unlike the blue and green handlers, this one checks e and e.CaptureParam for
                // null first and returns without recording or setting a handle.
                if (e == null)
                {
                    return;
                }
                if (e.CaptureParam == null)
                {
                    return;
                }
                if (e.CaptureParam.ColorType != DisplayColorType.Red)
                {
                    return;
                }

                // From here the rules match the blue handler, keyed on StepsType.RedCorrect and
                // the red wait handles.
                if (_isUseDigitalCamera == true)
                {
                    if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.RedCorrect) == true)
                    {
                        _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.RedCorrect);
                    }
                    _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.RedCorrect, e.ErrType);
                }
                else
                {
                    if (ZoneCorrectInfo.CorrectModeType == CorrectModeType.NumericalRange)
                    {
                        if (e.CaptureParam.FilterWheelType == FilterWheelType.Z)//XZ滤色片的亮度采集
                        {
                            if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.RedCorrect))
                            {
                                _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.RedCorrect);
                            }

                            _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.RedCorrect, e.ErrType);
                        }
                    }
                    else
                    {
                        if (_captureAnalyseConfig.CaptureAnalyseResult.ContainsKey(StepsType.RedCorrect))
                        {
                            _captureAnalyseConfig.CaptureAnalyseResult.Remove(StepsType.RedCorrect);
                        }

                        _captureAnalyseConfig.CaptureAnalyseResult.Add(StepsType.RedCorrect, e.ErrType);
                    }
                }

                // A cancelled error returns here with no red handle set; a non-error result goes
                // on to set one even after a cancel.
                if (e.ErrType != 0)
                {
                    if (_isCancel)
                    {
                        return;
                    }
                    OnSingleColorResulEvent(sender, e);
                }
                {
                    if (_isUseDigitalCamera)
                    {
                        _redManualResetEvent.Set();
                    }
                    else
                    {
                        // A FilterWheelType outside X, Y and Z falls through the switch, so no red
                        // handle is set for it.
                        switch (e.CaptureParam.FilterWheelType)
                        {
                            case FilterWheelType.X:
                                _redXManualResetEvent.Set();
                                break;
                            case FilterWheelType.Y:
                                _redManualResetEvent.Set();
                                break;
                            case FilterWheelType.Z:
                                _redZManualResetEvent.Set();
                                break;
                        }
                    }
                    ErrMessageWrite.OutputTraceString("-----------红色 set" + e.CaptureParam.FilterWheelType);
                }
            }
        }


        /// <summary>
        /// Forwards step progress to ProcessStepInfoEvent unless cancelled. It takes no lock, so it
        /// is not held up by the pause loop in the location handler.
        /// </summary>
        private void SingleColorManage_ProcessStepInfoEvent(object sender, ProcessStepInfoEventArgs e)
        {
            if (_isCancel)
            {
                return;
            }

            if (ProcessStepInfoEvent != null)
            {
                ProcessStepInfoEvent(sender, e);
            }
        }

        /// <summary>
        /// Rebuilds the dispatcher queue from stepTypes. The list is stored in
        /// _moduleCorrectStepTypes, queued steps are cleared, then each supported type is queued in
        /// list order with its procedure. For example, [LocateArea, EnableLctBrt, RedCorrect] with
        /// parameters p0, p1, p2 queues LocateArea with p0 and RedCorrect with p2. A type listed
        /// twice is queued twice.
        /// </summary>
        public void AddSteps(List<StepsType> stepTypes, params StepParamValue[] stepParamValues)
        {
            _moduleCorrectStepTypes = stepTypes;
            // Clearing before adding means a second call replaces the earlier plan instead of
            // appending to it.
            ClearAllSteps();

            for (int i = 0; i < stepTypes.Count; i++)
            {
                StepInfo stepInfo = new StepInfo();
                switch (stepTypes[i])
                {
                    case StepsType.ReadAvgCoefValue:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.ReadAvgCoefValue;
                        stepInfo.StepProcedure = new EventHandler(GetAvgCoefFromLCT);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.LocateArea:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.LocateArea;
                        stepInfo.StepProcedure = new EventHandler(LocateArea);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.RedCorrect:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.RedCorrect;
                        stepInfo.StepProcedure = new EventHandler(StartRedCorrect);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.GreenCorrect:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.GreenCorrect;
                        stepInfo.StepProcedure = new EventHandler(StartGreenCorrect);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.BlueCorrect:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.BlueCorrect;
                        stepInfo.StepProcedure = new EventHandler(StartBlueCorrect);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.CaptureAndAnalyse:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.CaptureAndAnalyse;
                        stepInfo.StepProcedure = new EventHandler(StartCaptureAndAnalyse);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.CreateCoef:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.CreateCoef;
                        stepInfo.StepProcedure = new EventHandler(CreateCoef);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.UpdateCoef:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.UpdateCoef;
                        stepInfo.StepProcedure = new EventHandler(UpLoadCoefficient);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.SaveToFlash:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.SaveToFlash;
                        stepInfo.StepProcedure = new EventHandler(SaveToFlash);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.SaveToDataBase:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.SaveToDataBase;
                        stepInfo.StepProcedure = new EventHandler(SaveToDatabase);
                        this.AddStep(stepInfo);
                        break;
                    case StepsType.CancelCoef:
                        stepInfo = new StepInfo();
                        stepInfo.StepValue = StepsType.CancelCoef;
                        stepInfo.StepProcedure = new EventHandler(CancelCoef);
                        this.AddStep(stepInfo);
                        break;
                    // These types queue no step in this method, and neither does any type not
                    // listed in the switch.
                    case StepsType.ReLocateSmallArea:
                        break;
                    case StepsType.EnableLctBrt:
                        break;
                    case StepsType.WritePixUniProps:
                        break;
                    case StepsType.CloseOtherCMModule:
                        break;
                    case StepsType.GetCaptureMirrortype:
                        break;
                    case StepsType.WriteFilterInfoToLCT:
                        break;
                    case StepsType.RegularCalibration:
                        break;
                    default:
                        break;
                }

                // Parameters are matched to stepTypes by position. When a type adds no step,
                // stepInfo is a StepInfo that is not queued, so that position's parameter is
                // dropped. Extra parameters beyond stepTypes.Count are ignored.
                if (i < stepParamValues.Length)
                {
                    stepInfo.StepParamValue = stepParamValues[i];
                }
            }
        }

        /// <summary>
        /// Changes only the stored type list, placing the given types at its front; the dispatcher
        /// queue that AddSteps built is not touched.
        /// </summary>
        public void InsertSteps(List<StepsType> stepTypes, params StepParamValue[] stepParamValues)
        {
            for (int count = 0; count < stepTypes.Count; count++)
            {
                // Each type is inserted at its own index, so the inserted types keep their order.
                // For example, inserting [A, B] into [C] gives [A, B, C].
                _moduleCorrectStepTypes.Insert(count, stepTypes[count]);
            }
        }

        /// <summary>
        /// Stops the run and releases the single-colour managers. The early return makes a second
        /// call do nothing until StartProcess clears _isCancel again.
        /// </summary>
        public void Cancel()
        {
            try
            {
                if (_isCancel)
                {
                    return;
                }
                // _isCancel is raised before teardown, so the event handlers stop forwarding
                // errors and progress while the managers below are stopped.
                _isCancel = true;
                StopDispatch();
                ClearAllSteps();
                // Clearing both pause flags ends the spin loop in the location handler, which
                // would otherwise keep holding _locationPointRectObj.
                _isCameraErrorPause = false;
                _isPause = false;
                if (_calibrationCapture != null)
                {
                    _calibrationCapture.ClearCapture();
                }

                // Each of the nine managers (plain, X and Z for red, green and blue) is stopped,
                // disposed and set to null under _lockSingleColorStop. No disposed manager stays
                // reachable through these fields.
                lock (_lockSingleColorStop)
                {
                    if (_redSingleColorManage != null)
                    {
                        _redSingleColorManage.Stop();
                        _redSingleColorManage.Dispose(true);
                        _redSingleColorManage = null;
                    }

                    if (_greenSingleColorManage != null)
                    {
                        _greenSingleColorManage.Stop();
                        _greenSingleColorManage.Dispose(true);
                        _greenSingleColorManage = null;
                    }

                    if (_blueSingleColorManage != null)
                    {
                        _blueSingleColorManage.Stop();
                        _blueSingleColorManage.Dispose(true);
                        _blueSingleColorManage = null;
                    }


                    if (_redXSingleColorManage != null)
                    {
                        _redXSingleColorManage.Stop();
                        _redXSingleColorManage.Dispose(true);
                        _redXSingleColorManage = null;
                    }

                    if (_greenXSingleColorManage != null)
                    {
                        _greenXSingleColorManage.Stop();
                        _greenXSingleColorManage.Dispose(true);
                        _greenXSingleColorManage = null;
                    }

                    if (_blueXSingleColorManage != null)
                    {
                        _blueXSingleColorManage.Stop();
                        _blueXSingleColorManage.Dispose(true);
                        _blueXSingleColorManage = null;
                    }

                    if (_redZSingleColorManage != null)
                    {
                        _redZSingleColorManage.Stop();
                        _redZSingleColorManage.Dispose(true);
                        _redZSingleColorManage = null;
                    }

                    if (_greenZSingleColorManage != null)
                    {
                        _greenZSingleColorManage.Stop();
                        _greenZSingleColorManage.Dispose(true);
                        _greenZSingleColorManage = null;
                    }

                    if (_blueZSingleColorManage != null)
                    {
                        _blueZSingleColorManage.Stop();
                        _blueZSingleColorManage.Dispose(true);
                        _blueZSingleColorManage = null;
                    }
                }
                if (_zoneCorrectInfo != null)
                {
                    _zoneCorrectInfo.Dispose();
                }
                _isCancel = true;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Coefficient-manager NMSE results reuse the single-colour result path, so subscribers
        /// receive them through OnSingleColorResulEvent like capture errors.
        /// </summary>
        private void _coefManage_SingleNMSEResult(object sender, SingleColorResultEventArgs e)
        {
            OnSingleColorResulEvent(sender, e);
        }

        /// <summary>
        /// Runs when the coefficient manager asks for its target. ListLxy is copied from
        /// _coefManage and SetTargetEvent raised only when someone subscribes. The layout,
        /// partition, configuration, viewing-angle and zone settings are then pushed into
        /// _coefManage in every case, and IsNeedLxy is left true.
        /// </summary>
        private void _coefManage_SetTargetEvent()
        {
            if (SetTargetEvent != null)
            {
                ListLxy = _coefManage.ListLxy;
                SetTargetEvent();
            }

            _coefManage.GapInfo = _gapInfo;
            _coefManage.CurrentLedZoneInfo = this._currentLedZoneInfo.Clone();
            _coefManage.SubAreaCols = this.subAreaCols;
            _coefManage.SubAreaRow = this.subAreaRow;
            _coefManage.IsNeedLxy = false;
            _coefManage.PartitionCols = this.partitionCols;
            _coefManage.PartitionRows = this.partitionRows;
            _coefManage.CurrentPartCol = this.currentPartCol;
            _coefManage.CurrentPartRow = this.currentPartRow;
            _coefManage.ConfigInfo = this._configInfo;
            _coefManage.IsNeedLxy = true;

            // IsUseNewSurface is true only when a gap area exists and the module sizes match; if
            // either is false, it is false.
            if (_isHasGapArea && _isMoudleSizeSame)
            {
                _coefManage.IsUseNewSurface = true;
            }
            else
            {
                _coefManage.IsUseNewSurface = false;
            }

            _coefManage.VisualAngleInfo = _visualAngleInfo;
            _coefManage.ZoneCorrectInfo = _zoneCorrectInfo;
        }

        /// <summary>
        /// Forwarded unchanged to OnSetDisplayNotOnLine.
        /// </summary>
        private void _calibrationCapture_SetDisplayNotOnLineEvent(object sender, SetDisplayNotOnLineEventArgs e)
        {
            OnSetDisplayNotOnLine(sender, e);
        }

        /// <summary>
        /// Stores the file-send results and releases _manualResetEvent. The flash notifications set
        /// the same handle, so the waiter reads whichever field its own request fills.
        /// </summary>
        private void _lctCorrection_SendFileEvent(object sender, OperationFileEventArgs e)
        {
            _sendFileResult = e.Results;
            _manualResetEvent.Set();
        }

        private void _lctCorrection_NotifySpeModuleFlshResEvent(object sender, NotifySpecifyModuleFlashResEventArgs args)
        {
            ErrMessageWrite.OutputTraceString("写入灯板flash完成。 事件 NotifySpeModuleFlshResEvent");
            // Only ModuleFlashOperationOK counts as success; any other result code stores false.
            if (args.NotifyParams.Result == ModuleFlashOperationRes.ModuleFlashOperationOK)
            {
                _moduleFlashOperationRes = true;
            }
            else
            {
                _moduleFlashOperationRes = false;
            }
            _manualResetEvent.Set();
        }

        /// <summary>
        /// Extended flash notice: success is taken from IsAllOK, and the whole argument object is
        /// kept in _notifySpecifyModuleFlashResExEventArgs.
        /// </summary>
        private void _lctCorrection_NotifySpeModuleFlshResExEvent(object sender, NotifySpecifyModuleFlashResExEventArgs args)
        {
            ErrMessageWrite.OutputTraceString("写入灯板flash完成");
            _moduleFlashOperationRes = args.NotifyParams.IsAllOK;
            _notifySpecifyModuleFlashResExEventArgs = args;
            // Set after both fields are written, so the woken step reads this notice's values.
            _manualResetEvent.Set();
        }

        /// <summary>
        /// Starts a run. The flags are cleared before StartDispatch, so steps and handlers do not
        /// see a cancel or pause left over from an earlier Cancel. InitCalibration then runs before
        /// the capture is started.
        /// </summary>
        public void StartProcess()
        {
            _isPause = false;
            _isCameraErrorPause = false;
            _isCancel = false;
            StartDispatch();
            InitCalibration();
            // The capture is started only when a capture object exists; without one, dispatch runs
            // with no capture started.
            if (_calibrationCapture != null)
            {
                _calibrationCapture.Start();
            }
        }
    }
}
