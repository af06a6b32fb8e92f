/*
 * Drives three steps of a module correction run. Each handler gets a StepInfo as sender, reports
 * through OnCurrentStartStepEvent and OnCurrentEndStepEvent, and calls ClearAllSteps when it
 * fails. GetAvgCoefFromLCT fills _avgBaseCoef and _avgModuleBaseCoef and blends them. In offline
 * mode the values come from an event subscriber. Otherwise it makes two rectangle reads on
 * _lctCorrection, and each read is awaited on _manualWaitEvent. LocateArea hands area locating to
 * AreaLocateEvent subscribers. StartRedCorrect starts red single-colour capture managers, one per
 * filter wheel position in use, and polls their reset events until every result is saved, the step
 * fails or it is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nova.Correct.Application;
using System.Threading;
using LCT3Lib;
using Nova.Correct.DataConvert;
using Nova.LCT.CorrectionProtocol;
using Nova.Correct.CommonEnum;
using Nova.Database;
using Nova.Correct.Log;
using Nova.Correct.SingleColorHandle;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.QSICaptureImage;
using Nova.Correct.Base;
using CorrectModeType = Nova.Correct.Application.CorrectModeType;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// 模组的校正管理类
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        #region 取当前模组的校正系数
        /// <summary>
        /// 取当前模组的校正系数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void GetAvgCoefFromLCT(object sender, EventArgs e)
        {
            // The dispatcher passes the StepInfo as sender, and its StepValue gives the step type
            // used in every start and end event below.
            StepsType currentType = (StepsType)((StepInfo)sender).StepValue;
            OnCurrentStartStepEvent(sender, currentType);
            // This cancel check comes before any request is sent or any handler is attached, so a
            // cancelled run ends here with ErrCancel and leaves the coefficient arrays untouched.
            if (_bIsCancel)
            {
                OnCurrentEndStepEvent(sender, currentType, Errors.ErrCancel);
                return;
            }
            // Offline, no controller read is made. The zone and module-zone infos are handed to
            // the OnGetAreaAvgCoef subscriber, which is expected to fill AvgBaseCoef and
            // AvgModuleCoef and set IsOk.
            if (_isConnOffLine)
            {
                GetAreaAvgCoefEventArgs areaAvgCoef = new GetAreaAvgCoefEventArgs(_currentLedZoneInfo,
                    _currentModuleLedZoneInfo);
                OnGetAreaAvgCoef(this, areaAvgCoef);
                // If the subscriber does not set IsOk, the step ends as cancelled and the
                // remaining steps are cleared. The arrays keep whatever they held before.
                if (!areaAvgCoef.IsOk)
                {
                    OnCurrentEndStepEvent(sender, currentType, Errors.ErrCancel);
                    ClearAllSteps();
                    return;
                }
                // The array is reallocated only when it is null or its length differs from the
                // supplied one. Otherwise the same array is reused and overwritten in place.
                if (_avgBaseCoef == null || _avgBaseCoef.Length != areaAvgCoef.AvgBaseCoef.Length)
                {
                    _avgBaseCoef = null;
                    _avgBaseCoef = new float[areaAvgCoef.AvgBaseCoef.Length];
                }
                for (int i = 0; i < areaAvgCoef.AvgBaseCoef.Length; i++)
                {
                    _avgBaseCoef[i] = areaAvgCoef.AvgBaseCoef[i];
                }
                areaAvgCoef.AvgBaseCoef.CopyTo(_avgBaseCoef, 0);
                // The module-average array follows the same rule: it is reused when its length
                // already matches and rebuilt when it does not.
                if (_avgModuleBaseCoef == null || _avgModuleBaseCoef.Length != areaAvgCoef.AvgModuleCoef.Length)
                {
                    _avgModuleBaseCoef = null;
                    _avgModuleBaseCoef = new float[areaAvgCoef.AvgModuleCoef.Length];
                }
                // The blending below indexes both arrays at 0 through 8. The subscriber must
                // therefore supply at least nine values in each. Each slot i of _avgBaseCoef
                // becomes ComputeOutAvg of itself and slot i of the module array.
                for (int i = 0; i < areaAvgCoef.AvgModuleCoef.Length; i++)
                {
                    _avgModuleBaseCoef[i] = areaAvgCoef.AvgModuleCoef[i];
                }
                // 校正系数求平均 通过Re和OUTAvg，译为平均后的OUTAvg
                _avgBaseCoef[0] = ComputeOutAvg(_avgBaseCoef[0], _avgModuleBaseCoef[0]);
                _avgBaseCoef[4] = ComputeOutAvg(_avgBaseCoef[4], _avgModuleBaseCoef[4]);
                _avgBaseCoef[8] = ComputeOutAvg(_avgBaseCoef[8], _avgModuleBaseCoef[8]);
                _avgBaseCoef[1] = ComputeOutAvg(_avgBaseCoef[1], _avgModuleBaseCoef[1]);
                _avgBaseCoef[2] = ComputeOutAvg(_avgBaseCoef[2], _avgModuleBaseCoef[2]);
                _avgBaseCoef[3] = ComputeOutAvg(_avgBaseCoef[3], _avgModuleBaseCoef[3]);
                _avgBaseCoef[5] = ComputeOutAvg(_avgBaseCoef[5], _avgModuleBaseCoef[5]);
                _avgBaseCoef[6] = ComputeOutAvg(_avgBaseCoef[6], _avgModuleBaseCoef[6]);
                _avgBaseCoef[7] = ComputeOutAvg(_avgBaseCoef[7], _avgModuleBaseCoef[7]);
            }
            else
            {
                // These two flags mark the first request as the whole-zone read. The checks after
                // this read look at _avgBaseCoef, and the checks after the second read (when the
                // flags are swapped) look at _avgModuleBaseCoef.
                isReadAllAvg = true;
                isReadAvg = false;
                // The event is reset before the request goes out, so the wait below can only
                // succeed on a notification that arrives after this point.
                _manualWaitEvent.Reset();
                ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                // Removing the handler before adding it keeps exactly one subscription even if an
                // earlier run left it attached. Removing a delegate that is not attached does
                // nothing on a C# event.
                _lctCorrection.NotifyRectAverCoefsEvent -=
                    new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                ErrMessageWrite.OutputTraceString("挂接读取平均校正系数成功事件----------------");
                _lctCorrection.NotifyRectAverCoefsEvent +=
                    new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                // The request takes inclusive start and end pixel coordinates. The end is start
                // plus count minus one, so a zone with PixelBegCol 16 and PixelColCount 64 asks
                // for columns 16 to 79.
                _lctCorrection.LCT3_GetRectAverCoefs(_currentLedZoneInfo.PixelBegCol,
                    _currentLedZoneInfo.PixelBegRow, _currentLedZoneInfo.PixelBegCol +
                    _currentLedZoneInfo.PixelColCount - 1, _currentLedZoneInfo.PixelBegRow
                    + _currentLedZoneInfo.PixelRowCount - 1);
                ErrMessageWrite.OutputTraceString("读取平均校正系数，起始列：" + _currentLedZoneInfo.PixelBegCol +
                    "+起始行：" + _currentLedZoneInfo.PixelBegRow + "+宽度：" + _currentLedZoneInfo.PixelColCount +
                    "+高度：" + _currentLedZoneInfo.PixelRowCount);
                // 等待20处理完读取到的数据
                if (!_manualWaitEvent.WaitOne(20000, false))
                {
                    // WaitOne takes milliseconds, so 20000 gives the controller 20 seconds. On
                    // timeout the step ends with ErrRdAvgCoefTimeOut, the steps are cleared and
                    // the handler is detached before returning.
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值超时！");
                    OnCurrentEndStepEvent(sender, currentType, Errors.ErrRdAvgCoefTimeOut);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                // 如果读取失败
                if (_netFreamResults != NetFreamResults.NoErr)
                {
                    // A signalled wait is not yet success. The frame result recorded for the read
                    // is checked, and any value other than NoErr is mapped by
                    // LctErr.ConvertToErrType into the error code the step ends with.
                    uint err = LctErr.ConvertToErrType(_netFreamResults);
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值失败！" + _netFreamResults.ToString());
                    OnCurrentEndStepEvent(sender, currentType, err);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                // 如果读取的值为空则报错此模组不支持应该模组的起始坐标
                if (_avgBaseCoef == null || _avgBaseCoef.Length != 9)
                {
                    // The read counts as complete only when _avgBaseCoef holds exactly nine
                    // values. A null or differently sized array ends the step with the fixed code
                    // 1027u, as the same step does after the module read.
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值失败！" + _netFreamResults.ToString());
                    OnCurrentEndStepEvent(sender, currentType, 1027u);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                //下次执行单独处理
                isReadAllAvg = false;
                // The flags are swapped for the second request, the module-zone read. The handler
                // stays subscribed from the first request, so it is not attached again here.
                isReadAvg = true;
                // The first read left the event signalled. Resetting it again stops the next
                // WaitOne from returning at once on that old signal.
                _manualWaitEvent.Reset();
                // Same inclusive rectangle rule as the first read, but over the module zone. For
                // example, PixelBegRow 8 with PixelRowCount 32 asks for rows 8 to 39.
                _lctCorrection.LCT3_GetRectAverCoefs(_currentModuleLedZoneInfo.PixelBegCol,
                    _currentModuleLedZoneInfo.PixelBegRow, _currentModuleLedZoneInfo.PixelBegCol +
                    _currentModuleLedZoneInfo.PixelColCount - 1, _currentModuleLedZoneInfo.PixelBegRow
                    + _currentModuleLedZoneInfo.PixelRowCount - 1);
                ErrMessageWrite.OutputTraceString("读取平均校正系数，起始列：" + _currentModuleLedZoneInfo.PixelBegCol +
                    "+起始行：" + _currentModuleLedZoneInfo.PixelBegRow + "+宽度：" +
                    _currentModuleLedZoneInfo.PixelColCount +
                    "+高度：" + _currentModuleLedZoneInfo.PixelRowCount);
                // 等待20处理完读取到的数据
                if (!_manualWaitEvent.WaitOne(20000, false))
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值超时！");
                    // The timeout, frame-error and array-size checks repeat for the module read.
                    // Each failure path detaches the handler itself, because it returns before the
                    // common detach at the end.
                    OnCurrentEndStepEvent(sender, currentType, Errors.ErrRdAvgCoefTimeOut);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                // 如果读取失败
                if (_netFreamResults != NetFreamResults.NoErr)
                {
                    uint err = LctErr.ConvertToErrType(_netFreamResults);
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值失败！" + _netFreamResults.ToString());
                    OnCurrentEndStepEvent(sender, currentType, err);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                // 如果读取的值为空则报错此模组不支持应该模组的起始坐标
                if (_avgModuleBaseCoef == null || _avgModuleBaseCoef.Length != 9)
                {
                    // Here the nine-value rule applies to _avgModuleBaseCoef, which the blending
                    // below reads slot by slot.
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() +
                        "读取校正系数平均值失败！" + _netFreamResults.ToString());
                    OnCurrentEndStepEvent(sender, currentType, 1027u);
                    ClearAllSteps();
                    ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
                    _lctCorrection.NotifyRectAverCoefsEvent -=
                        new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
                    return;
                }
                // 校正系数求平均 通过Re和OUTAvg，译为平均后的OUTAvg
                _avgBaseCoef[0] = ComputeOutAvg(_avgBaseCoef[0], _avgModuleBaseCoef[0]);
                _avgBaseCoef[4] = ComputeOutAvg(_avgBaseCoef[4], _avgModuleBaseCoef[4]);
                _avgBaseCoef[8] = ComputeOutAvg(_avgBaseCoef[8], _avgModuleBaseCoef[8]);
                _avgBaseCoef[1] = ComputeOutAvg(_avgBaseCoef[1], _avgModuleBaseCoef[1]);
                _avgBaseCoef[2] = ComputeOutAvg(_avgBaseCoef[2], _avgModuleBaseCoef[2]);
                _avgBaseCoef[3] = ComputeOutAvg(_avgBaseCoef[3], _avgModuleBaseCoef[3]);
                _avgBaseCoef[5] = ComputeOutAvg(_avgBaseCoef[5], _avgModuleBaseCoef[5]);
                _avgBaseCoef[6] = ComputeOutAvg(_avgBaseCoef[6], _avgModuleBaseCoef[6]);
                _avgBaseCoef[7] = ComputeOutAvg(_avgBaseCoef[7], _avgModuleBaseCoef[7]);
                // After blending, the module average takes a copy of the blended values; the two
                // fields stay separate arrays, so a later read into one leaves the other alone.
                _avgBaseCoef.CopyTo(_avgModuleBaseCoef, 0);
            }
            // Both the offline and the online path reach this detach. In the offline path the
            // handler was never attached, so the removal has no effect.
            ErrMessageWrite.OutputTraceString("取消读取平均校正系数成功事件----------------");
            _lctCorrection.NotifyRectAverCoefsEvent -=
                new NotifyRectAverCoefsEventHandler(_lctCorrection_NotifyRectAverCoefsEvent);
            // Cancellation is checked again after the reads, so a cancel raised while waiting
            // still ends the step as cancelled, and _ledZoneCoefficient is left unchanged.
            if (_bIsCancel)
            {
                OnCurrentEndStepEvent(sender, currentType, Errors.ErrCancel);
            }
            else
            {
                // The stored LedZone is a clone of the current zone info. Later changes to
                // _currentLedZoneInfo do not alter the zone recorded with these coefficients.
                _ledZoneCoefficient.LedZone = _currentLedZoneInfo.Clone();
                OnCurrentEndStepEvent(sender, currentType, Errors.ErrNoErr);
            }
        }
        #endregion

        #region 区域定位
        /// <summary>
        /// 先回去模组区域信息然后定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void LocateArea(object sender, EventArgs e)
        {
            // Locating runs only when AreaLocateEvent has a subscriber. When it has none, this step
            // does nothing and raises no start or end event.
            if (AreaLocateEvent != null)
            {
                // The subscriber receives fresh event args and reports through IsCancel whether
                // the run should stop.
                RectPointEventArgs eventArgs = new RectPointEventArgs();
                OnAreaLocate(sender, eventArgs);
                // A cancel from the locating handler clears the queued steps and stops
                // dispatching. No end-step event is raised for this step.
                if (eventArgs.IsCancel)
                {
                    ClearAllSteps();
                    StopDispatch();
                }
            }
        }
        #endregion

        #region 红通道校正
        /// <summary>
        /// 红通道校正
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void StartRedCorrect(object sender, EventArgs e)
        {
            // With a digital camera, one red manager with FilterWheelType.None does the whole
            // capture, and its result is saved through SaveRgbAndArea rather than per filter.
            if (_isUseDigitalCamera)
            {
                //清空以前的数据
                SingleColorManage.CurrentNum.Clear();
                // The recapture lists and the last-two-picture list are static and shared, so they
                // are emptied before a new capture so results from an earlier run are not mixed
                // in.
                QSICalibrationCapture.ReCaptureList.Clear();
                QSICalibrationCapture.LastTwoPictureList.Clear();
                StepsType type = (StepsType)((StepInfo)sender).StepValue;
                OnCurrentStartStepEvent(sender, type);
                InitCalibration();
                // The factory receives the current field, and its return value replaces that
                // field. A null return skips the event wiring and Start call below.
                _redSingleColorManage = FactorySingleColorManage(_redSingleColorManage, LEDColorType.Red,
                    FilterWheelType.None);
                if (_redSingleColorManage != null)
                {
                    // Each handler is removed before it is added again, so reusing a manager from
                    // an earlier run does not raise the same event twice.
                    _redSingleColorManage.SingleColorResultEvent -=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redSingleColorManage.LocationPointRectEvent -=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redSingleColorManage.ProcessStepInfoEvent -=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);

                    _redSingleColorManage.SingleColorResultEvent +=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redSingleColorManage.LocationPointRectEvent +=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redSingleColorManage.ProcessStepInfoEvent +=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);
                    // The reset comes before Start, so only a signal raised by this run can end
                    // the wait in the loop below.
                    _redManualResetEvent.Reset();
                    // Start receives the current pause flag. If it returns false, the step ends
                    // with ErrRedFailed before any waiting begins.
                    if (!_redSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrRedFailed);
                        ClearAllSteps();
                        return;
                    }
                }
                //开始
                while (true)
                {
                    // While paused the loop sleeps in 100 ms slices and does not wait on the reset
                    // event at all.
                    while (_isPause)
                    {
                        Thread.Sleep(100);
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        // Each wait lasts at most _captureAndAnalyseTimes. On a timeout the loop
                        // simply starts another pass. The step only ends once the event is
                        // signalled.
                        if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            // The event is reset right after it is signalled, before cancel and
                            // result are checked.
                            _redManualResetEvent.Reset();
                            if (_isCancel)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                                ClearAllSteps();
                                break;
                            }
                            //如果失败则退出
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] != Errors.ErrNoErr)
                            {
                                // A failed capture or analysis ends the step with the error code
                                // recorded for RedCorrect in the capture-analyse config.
                                OnCurrentEndStepEvent(sender, type,
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            //红通道返回区域块信息
                            uint err = SaveRgbAndArea(LEDColorType.Red);
                            // SaveRgbAndArea stores the red channel result and area blocks. A
                            // non-zero code ends the step and returns at once.
                            if (err != Errors.ErrNoErr)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, err);
                                ClearAllSteps();
                                return;
                            }
                            //读取平均系数等
                            OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrNoErr);
                            // The step ends successfully after the first signalled result that
                            // passes the checks and saves without error.
                            break;
                        }
                    }
                }
                // The single-colour managers are released only when the run was not cancelled.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }
                return;
            }
            //清空以前的数据
            QSISingleColorManage.CurrentObj.Clear();
            QSICalibrationCapture.ReCaptureList.Clear();
            QSICalibrationCapture.LastTwoPictureList.Clear();
            // The shared recapture lists are cleared and SingleColorManage.AllowedNum is set
            // before the start event is raised and calibration is initialised.
            SingleColorManage.AllowedNum = 2;
            StepsType currentType = (StepsType)((StepInfo)sender).StepValue;
            OnCurrentStartStepEvent(sender, currentType);
            InitCalibration();
            //检测采图是否正常，如果不正常返回
            if (_captureAnalyseConfig == null)
            {
                // Without a capture-analyse config there is nothing to poll for results, so the
                // step fails at once with ErrCreateCaptureAndAnalyseManageFialed.
                OnCurrentEndStepEvent(sender, currentType, Errors.ErrCreateCaptureAndAnalyseManageFialed);
                ClearAllSteps();
                return;
            }
            //需要XYZ三种模式校正
            if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
            {
                // In XYZ mode the X-filter manager is built and started first, then Y, then Z.
                // Each has its own reset event, and all three share the same result, locate and
                // progress handlers.
                _redXSingleColorManage = FactorySingleColorManage(_redXSingleColorManage, LEDColorType.Red,
                    FilterWheelType.X);
                if (_redXSingleColorManage != null)
                {
                    _redXSingleColorManage.SingleColorResultEvent -=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redXSingleColorManage.LocationPointRectEvent -=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redXSingleColorManage.ProcessStepInfoEvent -=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);

                    _redXSingleColorManage.SingleColorResultEvent +=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redXSingleColorManage.LocationPointRectEvent +=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redXSingleColorManage.ProcessStepInfoEvent +=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);
                    _redXManualResetEvent.Reset();
                    if (!_redXSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrRedFailed);
                        ClearAllSteps();
                        return;
                    }
                }
                else
                {
                    // If the factory returns no X manager, the step fails with the
                    // manager-creation error before Y or Z are created.
                    OnCurrentEndStepEvent(sender, currentType, Errors.ErrCreateCaptureAndAnalyseManageFialed);
                    ClearAllSteps();
                    return;
                }
            }
            // The Y-filter manager is created in every mode. In single-filter mode it is the only
            // manager, and its result is saved with FilterWheelType.Y.
            _redSingleColorManage = FactorySingleColorManage(_redSingleColorManage, LEDColorType.Red,
                FilterWheelType.Y);
            if (_redSingleColorManage != null)
            {
                _redSingleColorManage.SingleColorResultEvent -=
                    new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                _redSingleColorManage.LocationPointRectEvent -=
                    new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                _redSingleColorManage.ProcessStepInfoEvent -=
                    new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);

                _redSingleColorManage.SingleColorResultEvent +=
                    new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                _redSingleColorManage.LocationPointRectEvent +=
                    new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                _redSingleColorManage.ProcessStepInfoEvent +=
                    new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);
                _redManualResetEvent.Reset();
                if (!_redSingleColorManage.Start(_isPause))
                {
                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrRedFailed);
                    ClearAllSteps();
                    return;
                }
            }
            else
            {
                OnCurrentEndStepEvent(sender, currentType, Errors.ErrCreateCaptureAndAnalyseManageFialed);
                ClearAllSteps();
                return;
            }
            if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
            {
                // The Z manager is only added in XYZ mode, after Y has started. A null result from
                // the factory fails the step like the X case.
                _redZSingleColorManage = FactorySingleColorManage(_redZSingleColorManage, LEDColorType.Red,
                    FilterWheelType.Z);
                if (_redZSingleColorManage != null)
                {
                    _redZSingleColorManage.SingleColorResultEvent -=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redZSingleColorManage.LocationPointRectEvent -=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redZSingleColorManage.ProcessStepInfoEvent -=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);

                    _redZSingleColorManage.SingleColorResultEvent +=
                        new SingleColorResultHandler(_redSingleColorManage_SingleColorResultEvent);
                    _redZSingleColorManage.LocationPointRectEvent +=
                        new LocationPointRectHandler(singleColorManage_LocationPointRectEvent);
                    _redZSingleColorManage.ProcessStepInfoEvent +=
                        new ProcessStepInfoHandler(SingleColorManage_ProcessStepInfoEvent);
                    _redZManualResetEvent.Reset();
                    if (!_redZSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrRedFailed);
                        ClearAllSteps();
                        return;
                    }
                }
                else
                {
                    OnCurrentEndStepEvent(sender, currentType, Errors.ErrCreateCaptureAndAnalyseManageFialed);
                    ClearAllSteps();
                    return;
                }
            }
            // These flags record which filter results are already saved. They keep each filter
            // from being saved more than once across passes, however many of its waits succeed.
            bool isX = false, isY = false, isZ = false;
            //开始
            while (true)
            {
                // Cancellation is checked at the top of every pass, so a cancel ends the loop and
                // the step even when no wait is signalled.
                if (_isCancel)
                {
                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                    ClearAllSteps();
                    break;
                }
                if (_isPause)
                {
                    Thread.Sleep(100);
                    continue;
                }
                //校正参数包含红
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                {
                    // In XYZ mode one pass waits on X, Y and Z in turn. With
                    // _captureAndAnalyseTimes at 5000 ms, a pass where no event is signalled
                    // blocks for up to 15 seconds before the cancel check runs again.
                    if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                    {
                        // Unlike the camera branch, the X event is not reset after the wait
                        // succeeds. Only the isX flag stops the X result from being saved again.
                        if (_redXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (_redXSingleColorManage != null)
                            {
                                // The X manager is disposed and set to null once its result is in.
                                // The null check makes later passes skip disposal, even if the
                                // wait succeeds again.
                                _redXSingleColorManage.Dispose(true);
                                _redXSingleColorManage = null;
                                GC.Collect();
                            }                       
                            if (_isCancel)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                                ClearAllSteps();
                                break;
                            }
                            //如果失败退出
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] != Errors.ErrNoErr)
                            {
                                // All three filters report into the same RedCorrect entry of
                                // CaptureAnalyseResult, so a failure from any filter ends the
                                // whole red step.
                                OnCurrentEndStepEvent(sender, currentType, _captureAnalyseConfig
                                    .CaptureAnalyseResult[StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            // SaveXYZAndArea is called with the filter that produced this result.
                            // A non-zero code ends the step and returns.
                            if (!isX)
                            {
                                //红通道返回区域块信息
                                uint err = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.X);
                                if (err != Errors.ErrNoErr)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, err);
                                    ClearAllSteps();
                                    return;
                                }
                                isX = true;
                            }
                        }
                        // The Y wait follows the X wait in the same pass. It runs whether or not X
                        // was signalled, so the three results can finish in any order.
                        if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (_redSingleColorManage != null)
                            {
                                _redSingleColorManage.Dispose(true);
                                _redSingleColorManage = null;
                                GC.Collect();
                            }            
                            if (_isCancel)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                                ClearAllSteps();
                                break;
                            }
                            //如果失败退出
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] != Errors.ErrNoErr)
                            {
                                OnCurrentEndStepEvent(sender, currentType, _captureAnalyseConfig
                                    .CaptureAnalyseResult[StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            if (!isY)
                            {
                                //红通道返回区域块信息
                                uint err = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Y);
                                if (err != Errors.ErrNoErr)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, err);
                                    ClearAllSteps();
                                    return;
                                }
                                isY = true;
                            }
                        }
                        // The Z wait and save follow the same pattern, using _redZManualResetEvent
                        // and isZ.
                        if (_redZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (_redZSingleColorManage != null)
                            {
                                _redZSingleColorManage.Dispose(true);
                                _redZSingleColorManage = null;
                                GC.Collect();
                            }                          
                            if (_isCancel)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                                ClearAllSteps();
                                break;
                            }
                            //如果失败退出
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] != Errors.ErrNoErr)
                            {
                                OnCurrentEndStepEvent(sender, currentType, _captureAnalyseConfig
                                    .CaptureAnalyseResult[StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            if (!isZ)
                            {
                                //红通道返回区域块信息
                                uint err = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Z);
                                if (err != Errors.ErrNoErr)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, err);
                                    ClearAllSteps();
                                    return;
                                }
                                isZ = true;
                            }
                        }
                        // All three filters are saved: the red step ends.
                        if (isX && isY && isZ)
                        {
                            OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrNoErr);
                            break;
                        }
                    }
                    else
                    {
                        // In single-filter mode only the Y manager runs. The step ends with the
                        // first signalled result that passes the cancel and result checks and
                        // saves.
                        if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (_redSingleColorManage != null)
                            {
                                _redSingleColorManage.Dispose(true);
                                _redSingleColorManage = null;
                                GC.Collect();
                            }                     
                            if (_isCancel)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrCancel);
                                ClearAllSteps();
                                break;
                            }
                            //如果失败退出
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] != Errors.ErrNoErr)
                            {
                                OnCurrentEndStepEvent(sender, currentType, _captureAnalyseConfig
                                    .CaptureAnalyseResult[StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            //红通道返回区域块信息
                            uint err = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Y);
                            // Save failures return straight out of the method. Cancel and result
                            // failures break out of the loop instead and reach the disposal check
                            // below.
                            if (err != Errors.ErrNoErr)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, err);
                                ClearAllSteps();
                                return;
                            }
                            //读取平均系数等
                            OnCurrentEndStepEvent(sender, StepsType.RedCorrect, Errors.ErrNoErr);
                            break;
                        }
                    }
                }
            }
            // DisposeSingleManage runs after a normal end or a failure that breaks out of the
            // loop, and is skipped when the run was cancelled.
            if (!_isCancel)
            {
                DisposeSingleManage();
            }
        }
        #endregion
        

    }
}
