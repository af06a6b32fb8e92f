/*
 * Runs the green and blue correction steps on the calling thread: each method starts one or more
 * single-colour managers, blocks on reset events until they are signalled, then saves the measured
 * values. With _isUseDigitalCamera set, each colour gets one unfiltered manager and its result is
 * saved through SaveRgbAndArea. Otherwise there is one manager per filter, X, Y and Z in Xyz mode
 * or only Y in other modes, and each result goes through SaveXYZAndArea. Outcomes are reported
 * through OnCurrentEndStepEvent, and each path that reports a failure or a cancel also calls
 * ClearAllSteps. Both methods share instance state with the rest of the partial class: the
 * _isPause and _isCancel flags, the capture-analysis configuration, the wait timeout, and the
 * manager and event fields.
 */
using System;
using System.Threading;
using Nova.Correct.Application;
using Nova.Correct.SingleColorHandle;
using Nova.Database;
using Nova.LCT.AccessDataBase;
using Nova.Correct.Base;
using Nova.Correct.CommonEnum;
using CorrectModeType = Nova.Correct.Application.CorrectModeType;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// ModuleCorrect模块修正过程招待处理类
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        #region Fields

        /// <summary>
        /// 步骤执行成功
        /// </summary>
        private const uint StepResultOk = ErrorCode.SUCCESS;

        /// <summary>
        /// 单色处理启动失败
        /// </summary>
        private const uint StepResultStartFailed = ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR;

        /// <summary>
        /// 采集分析配置或单色处理对象缺失
        /// </summary>
        private const uint StepResultManageMissing = ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR;

        #endregion

        #region Public Method

        #region 绿色、蓝色、红色校正过程

        /// <summary>
        /// 开始绿色校正
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected virtual void StartGreenCorrect(object sender, System.EventArgs e)
        {
            // Chooses between one unfiltered capture saved as RGB and the filter-wheel path below.
            // The flag is read once at entry, so changing it while the step runs has no effect on
            // this call.
            if (_isUseDigitalCamera)
            {
                // Clears shared static lists before the run so that entries from an earlier step
                // are not carried into this capture. Both branches clear the two
                // QSICalibrationCapture lists, but this branch clears SingleColorManage.CurrentNum
                // where the other branch clears QSISingleColorManage.CurrentObj.
                SingleColorManage.CurrentNum.Clear();
                QSICaptureImage.QSICalibrationCapture.ReCaptureList.Clear();
                QSICaptureImage.QSICalibrationCapture.LastTwoPictureList.Clear();

                // sender is cast directly to StepInfo, so the method only works when it is raised
                // with a StepInfo. Any other sender throws InvalidCastException here, before any
                // event is raised.
                var currentStep = (StepsType)((StepInfo)sender).StepValue;
                // The start event is raised before InitCalibration and before any manager exists,
                // so listeners hear of the step even if setup then fails.
                OnCurrentStartStepEvent(sender, currentStep);

                //初始化校正信息
                InitCalibration();
                #region 启动绿色校正

                // The current field is passed to the factory and replaced by what it returns.
                // FilterWheelType.None is used because this branch takes a single unfiltered
                // capture.
                _greenSingleColorManage = FactorySingleColorManage(_greenSingleColorManage, LEDColorType.Green,
                                                                   FilterWheelType.None);
                if (_greenSingleColorManage != null)
                {
                    // Each handler is removed before it is added. Removing a delegate that is not
                    // attached does nothing in C#, so the pair leaves exactly one subscription
                    // even when the factory returns an instance wired by an earlier run, and no
                    // handler runs twice per event.
                    _greenSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                    _greenSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                    _greenSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                    _greenSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                    _greenSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                    _greenSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                    // Reset comes before Start so that a signal left over from an earlier run
                    // cannot satisfy the wait below before this run has produced a result.
                    _greenManualResetEvent.Reset();
                    // Start receives the current pause flag. A false return ends the step with
                    // StepResultStartFailed and returns without entering the wait loop or reaching
                    // disposal.
                    if (!_greenSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultStartFailed);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                #endregion

                // Loops until the analysis result for the step arrives. A timed-out wait simply
                // goes round again, so the loop has no overall time limit, and only a signalled
                // event leads out of it.
                while (true)
                {
                    // In this branch a pause holds the thread here, polling every 100 ms, until
                    // the flag clears.
                    while (_isPause) //当计算过程暂停出现时，等待
                    {
                        Thread.Sleep(100);
                    }

                    //若此步骤需要分析工作 则等待返回
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        //分析结果返回 开始计算RGB值,和提示图片换挡
                        if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            //释放信号
                            _greenManualResetEvent.Reset();
                            // Cancel is checked only after the event fires, so a cancel made
                            // during a wait takes effect when the next result arrives. Returning
                            // here skips DisposeSingleManage.
                            if (_isCancel) //若取消
                            {
                                //清空未完成
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                return;
                            }

                            // The analysis result is looked up by step type in
                            // CaptureAnalyseResult. On failure the code breaks instead of
                            // returning, so unlike the other failures this path still reaches the
                            // disposal check after the loop.
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] !=
                                StepResultOk)
                            {
                                OnCurrentEndStepEvent(sender, currentStep,
                                                      _captureAnalyseConfig.CaptureAnalyseResult[
                                                          StepsType.GreenCorrect]);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                break;
                            }

                            //保存绿色色坐标
                            uint result = SaveRgbAndArea(LEDColorType.Green);
                            // SaveRgbAndArea returns an error code. Any value other than
                            // StepResultOk is passed on as the step's end result, and the return
                            // skips disposal.
                            if (result != StepResultOk)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                return;
                            }
                            // Success is reported before the managers are disposed below.
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultOk);
                            break;
                        }
                    }
                }
                #region 绿色校正完毕  清空对象

                // This point is reached only through break, that is after success or an analysis
                // failure. If _isCancel has been set in the meantime, disposal is skipped.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }

                #endregion
            }
            else//模组外调
            {
                // This branch clears QSISingleColorManage.CurrentObj in place of
                // SingleColorManage.CurrentNum, and sets SingleColorManage.AllowedNum to 2 before
                // any manager is created.
                QSISingleColorHandle.QSISingleColorManage.CurrentObj.Clear();
                QSICaptureImage.QSICalibrationCapture.ReCaptureList.Clear();
                QSICaptureImage.QSICalibrationCapture.LastTwoPictureList.Clear();
                SingleColorManage.AllowedNum = 2;

                var currentStep = (StepsType)((StepInfo)sender).StepValue;
                OnCurrentStartStepEvent(sender, currentStep);

                //初始化校正信息
                InitCalibration();

                #region 启动灰阶采集

                // The configuration is checked after the start event has been raised, so a missing
                // configuration still gives listeners a start followed by an end with
                // StepResultManageMissing.
                if (_captureAnalyseConfig == null)
                {
                    OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                    //清空没有完成的步骤
                    ClearAllSteps();
                    return;
                }
                // In Xyz mode the X manager is created and started first. In any other mode this
                // block is skipped and only the Y manager below runs.
                if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                {

                    // The X manager's subscriptions reuse the green result handler that the Y and
                    // Z managers also use; its own reset event is _greenXManualResetEvent.
                    _greenXSingleColorManage = FactorySingleColorManage(_greenXSingleColorManage, LEDColorType.Green,
                                                                       FilterWheelType.X);
                    // Unlike the camera branch, a null manager here ends the step with
                    // StepResultManageMissing.
                    if (_greenXSingleColorManage != null)
                    {
                        _greenXSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                        _greenXSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _greenXSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _greenXSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                        _greenXSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _greenXSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _greenXManualResetEvent.Reset();
                        if (!_greenXSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultStartFailed);
                            //清空没有完成的步骤
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        // A missing filter manager counts as a setup error and ends the step
                        // before any wait begins.
                        OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                // The Y manager is created in every mode: as one of three filters in Xyz mode and
                // as the only filtered capture otherwise. This is why the non-Xyz wait below saves
                // its values as FilterWheelType.Y.
                _greenSingleColorManage = FactorySingleColorManage(_greenSingleColorManage, LEDColorType.Green,
                                                                   FilterWheelType.Y);
                if (_greenSingleColorManage != null)
                {
                    _greenSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                    _greenSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                    _greenSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                    _greenSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                    _greenSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                    _greenSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                    // As with X, the event is cleared before Start so that only a result from this
                    // run can release the wait.
                    _greenManualResetEvent.Reset();
                    if (!_greenSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultStartFailed);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }
                else
                {
                    OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                    //清空没有完成的步骤
                    ClearAllSteps();
                    return;
                }

                // Z is set up last, again only in Xyz mode, so in that mode all three managers
                // have been started before the first wait.
                if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                {

                    _greenZSingleColorManage = FactorySingleColorManage(_greenZSingleColorManage, LEDColorType.Green,
                                                                       FilterWheelType.Z);
                    if (_greenZSingleColorManage != null)
                    {
                        _greenZSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                        _greenZSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _greenZSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _greenZSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                        _greenZSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _greenZSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _greenZManualResetEvent.Reset();
                        if (!_greenZSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultStartFailed);
                            //清空没有完成的步骤
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                #endregion
                // One flag per filter records that its values were saved. In Xyz mode the step
                // succeeds only when all three are true; in other modes the flags stay false and
                // are never read.
                bool xFlag = false, yFlag = false, zFlag = false;
                #region 等待处理结果
                // Cancel is checked at the top of each pass. It ends the step as cancelled and,
                // because of the check below, skips disposal.
                while (true)
                {
                    if (_isCancel)
                    {
                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                        ClearAllSteps();
                        break;
                    }
                    // Unlike the camera branch, a pause here sleeps once for 100 ms per pass and
                    // then carries on into the waits below.
                    if (_isPause) //当计算过程暂停出现时，等待
                    {
                        Thread.Sleep(100);
                    }
                    //若此步骤需要分析工作 则等待返回
                    #region 若此步骤需要分析工作
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        // Each pass waits on the X, Y and Z events in that order, each for up to
                        // _captureAndAnalyseTimes. Example: X signals in pass 1 but Y and Z time
                        // out, so the pass saves X and costs two timeouts. In pass 2 the X event,
                        // which is never reset, returns at once; its manager is already null and
                        // xFlag skips the save, so only Y and Z still block.
                        if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                        {
                            if (_greenXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                // The X manager is disposed and nulled as soon as its result
                                // arrives, before cancel or the result are checked, and GC.Collect
                                // then forces a collection. The null check makes this happen only
                                // once, because later passes find the event still set.
                                if (_greenXSingleColorManage != null)
                                {
                                    _greenXSingleColorManage.Dispose(true);
                                    _greenXSingleColorManage = null;
                                    GC.Collect();
                                }
                                // A cancel found after a wake returns directly, while one found at
                                // the top of the loop breaks. Both skip DisposeSingleManage
                                // because _isCancel is still set.
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // The flag stops the X values being saved again on later passes,
                                // when the still-set event returns at once.
                                //如果失败退出
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] != StepResultOk)
                                {
                                    // The same step-wide result is read for every filter, so one
                                    // analysis failure stops the whole colour. The break leads to
                                    // the disposal check after the loop.
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.GreenCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                if (!xFlag)
                                {
                                    //保存绿色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.X);
                                    // A save error ends the step with the code from SaveXYZAndArea
                                    // and returns before the flag is set.
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    xFlag = true;
                                }
                            }
                            // The Y wait runs in the same pass even when X timed out, so the
                            // filters are saved in whatever order their results arrive.
                            if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                if (_greenSingleColorManage != null)
                                {
                                    // Disposing the Y manager nulls _greenSingleColorManage, the
                                    // same field the camera branch uses.
                                    _greenSingleColorManage.Dispose(true);
                                    _greenSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // Same guard for the Y values as for X.
                                //如果失败退出
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.GreenCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                if (!yFlag)
                                {
                                    //保存绿色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Y);
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    yFlag = true;
                                }
                            }
                            // Z is the last of the three filters.
                            if (_greenZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                if (_greenZSingleColorManage != null)
                                {
                                    _greenZSingleColorManage.Dispose(true);
                                    _greenZSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // Each filter checks the step result before its values are saved.
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.GreenCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                // Same guard for the Z values.
                                if (!zFlag)
                                {
                                    //保存绿色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Z);
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    zFlag = true;
                                }
                            }
                            // All three filters are saved: the green step ends.
                            if (xFlag && yFlag && zFlag)
                            {
                                // The success end names GreenCorrect directly, while the
                                // analysis-failure ends above report currentStep taken from
                                // sender.
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultOk);
                                break;
                            }
                        }
                        else
                        {
                            // Outside Xyz mode only the Y manager's event is awaited. The event is
                            // not reset after the wake, but it is not needed again, because every
                            // path through this block leaves the loop.
                            if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (_greenSingleColorManage != null)
                                {
                                    // The Y manager is released before cancel or the result are
                                    // checked, as in the Xyz waits.
                                    _greenSingleColorManage.Dispose(true);
                                    _greenSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // The single-filter path reads the same step-wide result; a
                                // failure breaks to the disposal check.
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.GreenCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                //保存绿色色坐标
                                uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Y);
                                // The capture is saved as FilterWheelType.Y to match the filter
                                // the manager was created with.
                                if (result != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // In single-filter mode the green step ends here.
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, StepResultOk);
                                break;
                            }
                        }
                    }
                    #endregion
                }
                #endregion

                #region 绿色校正完毕  清空对象

                // Reached through break after success or an analysis failure. The return
                // statements above never get here.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }

                #endregion
            }
        }

        /// <summary>
        /// 开始蓝色校正
        /// </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">参数</param>
        protected virtual void StartBlueCorrect(object sender, EventArgs e)
        {
            // The blue step follows the green method step for step, but with blue managers, blue
            // events and the BlueCorrect step type.
            if (_isUseDigitalCamera)
            {
                // This state is shared with the green step, so blue starts from the same empty
                // lists rather than from anything green left behind.
                SingleColorManage.CurrentNum.Clear();
                QSICaptureImage.QSICalibrationCapture.ReCaptureList.Clear();
                QSICaptureImage.QSICalibrationCapture.LastTwoPictureList.Clear();

                // As in green, the cast needs a StepInfo sender. Its StepValue is what the start
                // event and the analysis-failure end report.
                var currentStep = (StepsType)((StepInfo)sender).StepValue;
                OnCurrentStartStepEvent(sender, currentStep);

                //初始化校正信息
                InitCalibration();
                #region 启动蓝色校正

                // Blue uses its own manager field, event and result handler, so a green manager
                // still held from the previous step is neither reused nor rewired here.
                _blueSingleColorManage = FactorySingleColorManage(_blueSingleColorManage, LEDColorType.Blue,
                                                                  FilterWheelType.None);
                if (_blueSingleColorManage != null)
                {
                    _blueSingleColorManage.SingleColorResultEvent -= _blueSingleColorManage_SingleColorResultEvent;
                    _blueSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                    _blueSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                    _blueSingleColorManage.SingleColorResultEvent += _blueSingleColorManage_SingleColorResultEvent;
                    _blueSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                    _blueSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                    // Clearing _blueManualResetEvent before Start keeps a signal from an earlier
                    // blue run from ending the wait early.
                    _blueManualResetEvent.Reset();
                    if (!_blueSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultStartFailed);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                #endregion

                // Waits with no overall limit. A timed-out wait retries, and only a signalled
                // event leads out of the loop.
                while (true)
                {
                    // A pause blocks here in 100 ms sleeps before each wait.
                    while (_isPause) //当计算过程暂停出现时，等待
                    {
                        Thread.Sleep(100);
                    }

                    //若此步骤需要分析工作 则等待返回
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        //分析结果返回 开始计算RGB值,和提示图片换挡
                        if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            _blueManualResetEvent.Reset();
                            // As in green, cancel is noticed only once the event fires, and the
                            // return skips DisposeSingleManage.
                            if (_isCancel) //若取消
                            {
                                //清空未完成
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                return;
                            }

                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] !=
                                StepResultOk)
                            {
                                // An analysis failure breaks out, so it still reaches the disposal
                                // check below; a save failure returns and does not.
                                OnCurrentEndStepEvent(sender, currentStep,
                                                      _captureAnalyseConfig.CaptureAnalyseResult[
                                                          StepsType.BlueCorrect]);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                break;
                            }
                            //保存蓝色色坐标
                            uint result = SaveRgbAndArea(LEDColorType.Blue);
                            // SaveRgbAndArea is called with LEDColorType.Blue, and any non-OK code
                            // it returns becomes the step's end result.
                            if (result != StepResultOk)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                //清空没有完成的步骤
                                ClearAllSteps();
                                return;
                            }
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultOk);
                            break;
                        }
                    }
                }

                #region 蓝色校正完毕  清空对象

                // Disposal happens only on the break paths, and only when cancel is not set.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }

                #endregion

            }
            else//模组外调
            {
                // Same setup as the green filter-wheel branch: CurrentObj and both capture lists
                // are cleared and AllowedNum is set to 2 again, so blue does not depend on what
                // green left in them.
                QSISingleColorHandle.QSISingleColorManage.CurrentObj.Clear();
                QSICaptureImage.QSICalibrationCapture.ReCaptureList.Clear();
                QSICaptureImage.QSICalibrationCapture.LastTwoPictureList.Clear();
                SingleColorManage.AllowedNum = 2;

                var currentStep = (StepsType)((StepInfo)sender).StepValue;
                OnCurrentStartStepEvent(sender, currentStep);

                //初始化校正信息
                InitCalibration();

                #region 启动灰阶采集

                // A null configuration ends the blue step with StepResultManageMissing right after
                // its start event.
                if (_captureAnalyseConfig == null)
                {
                    OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                    //清空没有完成的步骤
                    ClearAllSteps();
                    return;
                }
                // In Xyz mode the blue X, Y and Z managers are created and started in that order,
                // each with the blue result handler. A null manager or a failed start for any of
                // them ends the step at once.
                if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                {

                    _blueXSingleColorManage = FactorySingleColorManage(_blueXSingleColorManage, LEDColorType.Blue,
                                                                       FilterWheelType.X);
                    if (_blueXSingleColorManage != null)
                    {
                        _blueXSingleColorManage.SingleColorResultEvent -= _blueSingleColorManage_SingleColorResultEvent;
                        _blueXSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _blueXSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _blueXSingleColorManage.SingleColorResultEvent += _blueSingleColorManage_SingleColorResultEvent;
                        _blueXSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _blueXSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _blueXManualResetEvent.Reset();
                        if (!_blueXSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultStartFailed);
                            //清空没有完成的步骤
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                // The blue Y manager is created in every mode, and it is the only blue manager
                // outside Xyz mode.
                _blueSingleColorManage = FactorySingleColorManage(_blueSingleColorManage, LEDColorType.Blue,
                                                                  FilterWheelType.Y);
                if (_blueSingleColorManage != null)
                {
                    _blueSingleColorManage.SingleColorResultEvent -= _blueSingleColorManage_SingleColorResultEvent;
                    _blueSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                    _blueSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                    _blueSingleColorManage.SingleColorResultEvent += _blueSingleColorManage_SingleColorResultEvent;
                    _blueSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                    _blueSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                    _blueManualResetEvent.Reset();
                    if (!_blueSingleColorManage.Start(_isPause))
                    {
                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultStartFailed);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }
                else
                {
                    OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                    //清空没有完成的步骤
                    ClearAllSteps();
                    return;
                }

                if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                {

                    _blueZSingleColorManage = FactorySingleColorManage(_blueZSingleColorManage, LEDColorType.Blue,
                                                                       FilterWheelType.Z);
                    if (_blueZSingleColorManage != null)
                    {
                        _blueZSingleColorManage.SingleColorResultEvent -= _blueSingleColorManage_SingleColorResultEvent;
                        _blueZSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _blueZSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _blueZSingleColorManage.SingleColorResultEvent += _blueSingleColorManage_SingleColorResultEvent;
                        _blueZSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _blueZSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _blueZManualResetEvent.Reset();
                        if (!_blueZSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultStartFailed);
                            //清空没有完成的步骤
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, currentStep, StepResultManageMissing);
                        //清空没有完成的步骤
                        ClearAllSteps();
                        return;
                    }
                }

                #endregion

                // The flags work as in green: each turns true once its filter's values are saved,
                // and only the Xyz branch reads them.
                bool xFlag = false, yFlag = false, zFlag = false;

                #region 等待处理结果
                while (true)
                {
                    // A cancel seen here ends the step as cancelled and leaves the loop without
                    // disposal.
                    if (_isCancel)
                    {
                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                        ClearAllSteps();
                        break;
                    }
                    // A pause here only delays each pass by 100 ms.
                    if (_isPause) //当计算过程暂停出现时，等待
                    {
                        Thread.Sleep(100);
                    }
                    //若此步骤需要分析工作 则等待返回
                    #region 若此步骤需要分析工作
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        // Worked case: X and Z signal in pass 1 and Y times out, so X and Z are
                        // saved and their managers disposed. In pass 2 the X and Z waits return at
                        // once because those events were not reset, and their flags skip the
                        // saves. The pass ends only after Y signals and is saved, at which point
                        // all three flags are true.
                        if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                        {
                            if (_blueXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                // Each filter's manager is released on its first wake and its
                                // field nulled, so the checks on later passes find nothing to
                                // dispose.
                                if (_blueXSingleColorManage != null)
                                {
                                    _blueXSingleColorManage.Dispose(true);
                                    _blueXSingleColorManage = null;
                                    GC.Collect();
                                }
                                // A cancel seen after a wake returns and skips the disposal below.
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                //如果失败退出
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] != StepResultOk)
                                {
                                    // The failure end reports currentStep with the step-wide code
                                    // in CaptureAnalyseResult[BlueCorrect], which all three
                                    // filters share.
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.BlueCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                if (!xFlag)
                                {
                                    //保存蓝色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.X);
                                    // A save error ends the step with that code before xFlag is
                                    // set.
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    xFlag = true;
                                }
                            }
                            // Y is waited for in every pass, whether or not X has arrived.
                            if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                if (_blueSingleColorManage != null)
                                {
                                    _blueSingleColorManage.Dispose(true);
                                    _blueSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                //如果失败退出
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.BlueCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                if (!yFlag)
                                {
                                    //保存蓝色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Y);
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    yFlag = true;
                                }
                            }
                            // Z's event is the last wait of a pass, so the success check below
                            // sees every save made during the pass.
                            if (_blueZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                if (_blueZSingleColorManage != null)
                                {
                                    _blueZSingleColorManage.Dispose(true);
                                    _blueZSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                // Each filter checks the step result before its values are saved.
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.BlueCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }

                                if (!zFlag)
                                {
                                    //保存蓝色色坐标
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Z);
                                    if (result != StepResultOk)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        //清空没有完成的步骤
                                        ClearAllSteps();
                                        return;
                                    }
                                    zFlag = true;
                                }
                            }
                            // All three filters are saved: the blue step ends.
                            if (xFlag && yFlag && zFlag)
                            {
                                // Success is reported here, before the disposal check after the
                                // loop.
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultOk);
                                break;
                            }
                        }
                        else
                        {
                            // Outside Xyz mode only the blue Y event is awaited, and every outcome
                            // inside the block leaves the loop.
                            if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false)) //分析结果返回 开始计算XYZ值,和提示图片换挡
                            {
                                if (_blueSingleColorManage != null)
                                {
                                    _blueSingleColorManage.Dispose(true);
                                    _blueSingleColorManage = null;
                                    GC.Collect();
                                }
                                if (_isCancel) //若取消
                                {
                                    //清空未完成
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, (uint)AbortStatus.User);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, currentStep,
                                                  _captureAnalyseConfig.CaptureAnalyseResult[
                                                      StepsType.BlueCorrect]);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    break;
                                }
                                //保存蓝色色坐标
                                uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Y);
                                // The single capture is saved as FilterWheelType.Y, matching the
                                // filter the manager was created with.
                                if (result != StepResultOk)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                    //清空没有完成的步骤
                                    ClearAllSteps();
                                    return;
                                }
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, StepResultOk);
                                break;
                            }
                        }
                    }
                    #endregion
                }
                #endregion

                #region 蓝色校正完毕  清空对象

                // Only break exits reach this point; with cancel not set, DisposeSingleManage runs
                // after success or an analysis failure.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }

                #endregion
            }
        }

        #endregion

        #endregion
    }
}
