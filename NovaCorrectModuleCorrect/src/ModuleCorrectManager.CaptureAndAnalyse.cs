/*
 * Runs the capture-and-analyse step for the red, green and blue colours chosen in
 * _captureAnalyseConfig, then waits for each colour's job to finish and stores its data. For each
 * selected colour it creates a job through FactorySingleColorManage, wires the job's events,
 * clears its wait handle and starts it. A polling loop then waits on those handles, raises
 * per-colour end events, saves each colour's data once, and stops on completion, cancel or the
 * first failure. With _isUseDigitalCamera the jobs use no filter wheel and SaveRgbAndArea.
 * Otherwise they use the Y filter, plus X and Z in Xyz mode, and SaveXYZAndArea.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Threading;
using LCT3Lib;
using Nova.CameraCtrl;
using Nova.Correct.AppCaptureImage;
using Nova.Correct.Application;
using Nova.Correct.CoefDataManage;
using Nova.Correct.CommonEnum;
using Nova.Correct.DataConvert;
using Nova.Correct.PolynomialChroma;
using Nova.Correct.QSICaptureImage;
using Nova.Correct.QSICoefDataManage;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.RegularCalibration;
using Nova.Correct.RGBAreaDataOper;
using Nova.Correct.SingleColorHandle;
using Nova.Database;
using Nova.LCT.CorrectionProtocol;
using Nova.Correct.Log;
using Nova.Correct.Analyse;
using Nova.Correct.CoefDataManage.Model;
using Nova.Database.CoefsAccessor;
using Nova.Correct.Base;
using CorrectModeType = Nova.Correct.Application.CorrectModeType;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// 模组校正管理器类
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        /// <summary>
        /// 开始拍照分析
        /// </summary>
        protected virtual void StartCaptureAndAnalyse(object sender, EventArgs e)
        {
            // Picks one of two whole pipelines. The true path builds one job per colour with
            // FilterWheelType.None and stores data through SaveRgbAndArea. The false path builds
            // Y-filter jobs, adds X and Z jobs when the zone is in Xyz mode, and stores data
            // through SaveXYZAndArea. Both paths share the same start, cancel, pause and
            // completion rules, so a change to one usually needs the same change in the other.
            if (_isUseDigitalCamera)
            {
                // The collections on SingleColorManage and QSICalibrationCapture are reached
                // through the type, so they outlive a single call. Emptying them here, before
                // InitCalibration and before any job is built, means the jobs of this run start
                // with no entries from an earlier run. The other branch clears
                // QSISingleColorManage.CurrentObj instead of CurrentNum.
                SingleColorManage.CurrentNum.Clear();
                QSICalibrationCapture.ReCaptureList.Clear();
                QSICalibrationCapture.LastTwoPictureList.Clear();
                // AllowedNum is set to the same value on every call, in both branches, before any
                // job is created. A value changed during an earlier run therefore does not carry
                // into this one.
                SingleColorManage.AllowedNum = 2;
                // The sender must be a StepInfo, or this cast throws InvalidCastException before
                // any event is raised. Its StepValue gives the parent step that frames the whole
                // call. Its start event is raised next, and it is the step used for a missing
                // config and for some job errors below.
                StepsType stepsType = (StepsType)((StepInfo)sender).StepValue;
                // The parent start event is raised before the config check, so even the early exit
                // for a null config produces a start and end pair for the parent step.
                OnCurrentStartStepEvent(sender, stepsType);
                // Without a config there is no step list to read, so nothing is created. The
                // parent step ends with CREATE_SINGLECOLORMANAGER_ERROR, and ClearAllSteps runs
                // before the return.
                if (_captureAnalyseConfig == null)
                {
                    OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                    ClearAllSteps();
                    return;
                }
                InitCalibration();
                // Colours are handled in the fixed order red, green, blue, whatever order
                // CaptureAnalyseStep lists them in. A colour missing from the list gets no job, no
                // events and no wait in the loop below. A step list with none of the three colours
                // creates nothing, and the loop then ends on its first pass.
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                {
                    // The current field is passed in and the result is written back, so the
                    // factory may return the existing job or a new one. The loop below reads this
                    // same field to release the job later, and a null result is handled in the
                    // else branch.
                    _redSingleColorManage = FactorySingleColorManage(_redSingleColorManage, 
                                                                     LEDColorType.Red, 
                                                                     FilterWheelType.None);
                    if (_redSingleColorManage != null)
                    {
                        // Removing each handler before adding it keeps it attached exactly once.
                        // If the factory returned a job already wired on an earlier run, the
                        // removals undo that wiring; on a fresh job they do nothing. Adding
                        // without removing would make a reused job call each handler twice.
                        _redSingleColorManage.SingleColorResultEvent -= _redSingleColorManage_SingleColorResultEvent;
                        // The point-rectangle and step-info handlers are shared by every job in
                        // both branches; only the result handler is chosen per colour.
                        _redSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _redSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _redSingleColorManage.SingleColorResultEvent += _redSingleColorManage_SingleColorResultEvent;
                        _redSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _redSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        // The wait handle is cleared before the job starts, so a signal left over
                        // from an earlier run cannot be read by the loop as this run's finish.
                        _redManualResetEvent.Reset();
                        // The colour's start event comes before Start, so a Start failure just
                        // below still pairs it with an end event for the same colour.
                        OnCurrentStartStepEvent(sender, StepsType.RedCorrect);
                        // Start receives the pause flag as it stands now. A false return ends red
                        // with SINGLECOLOR_CAPTUREANALYSE_ERROR and returns at once, skipping both
                        // the wait loop and DisposeSingleManage. Green and blue are then never
                        // created in this call.
                        if (!_redSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        // When the factory returns null, this error is reported under the parent
                        // step taken from sender. The matching green and blue cases below report
                        // under their own colour step.
                        OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                // Green is created and started right after red's Start returns. This method does
                // not wait for red to finish first; all waiting happens in the loop below.
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                {
                    _greenSingleColorManage = FactorySingleColorManage(_greenSingleColorManage,
                                                                       LEDColorType.Green,
                                                                       FilterWheelType.None);
                    if (_greenSingleColorManage != null)
                    {
                        _greenSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                        _greenSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _greenSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _greenSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                        _greenSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _greenSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _greenManualResetEvent.Reset();
                        OnCurrentStartStepEvent(sender, StepsType.GreenCorrect);
                        if (!_greenSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        // A null green job is reported under GreenCorrect. No end event is raised
                        // for red here, even when red was started above.
                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                // Blue is the last colour set up. Once its block passes, every selected colour has
                // a started job with a cleared wait handle, which is the state the loop starts
                // from.
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                {
                    _blueSingleColorManage = FactorySingleColorManage(_blueSingleColorManage,
                                                                      LEDColorType.Blue,
                                                                      FilterWheelType.None);
                    if (_blueSingleColorManage != null)
                    {
                        _blueSingleColorManage.SingleColorResultEvent -= _blueSingleColorManage_SingleColorResultEvent;
                        _blueSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _blueSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _blueSingleColorManage.SingleColorResultEvent += _blueSingleColorManage_SingleColorResultEvent;
                        _blueSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _blueSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        // Each colour has its own wait handle, so the loop can tell which job
                        // finished. Clearing blue's handle here does not touch red's or green's,
                        // which were cleared just before their own starts.
                        _blueManualResetEvent.Reset();
                        OnCurrentStartStepEvent(sender, StepsType.BlueCorrect);
                        if (!_blueSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                // Holds the colours whose job reported success. Only the keys are read, so the
                // value is always true.
                Dictionary<StepsType, bool> finishedSteps = new Dictionary<StepsType, bool>();
                // Kept apart from finishedSteps so the area data of a colour is saved once, even
                // though its event keeps signalling on later passes.
                bool isSaveRgbAndAreaRed = false, isSaveRgbAndAreaGreen = false, isSaveRgbAndAreaBlue = false;
                // The loop has no overall deadline of its own. It ends only on cancel, on a failed
                // result, on a failed save, or when every selected colour is in finishedSteps.
                // Each unsignalled colour costs one full wait, so with three colours pending a
                // pass can take up to three times _captureAndAnalyseTimes before cancel and pause
                // are checked again.
                while (true)
                {
                    // Cancel is checked first, so a cancel request during a pause also ends the
                    // loop at once; each started colour not yet reported gets a cancel end event.
                    if (_isCancel)
                    {
                        foreach (StepsType colorStep in new StepsType[] { StepsType.RedCorrect, StepsType.GreenCorrect, StepsType.BlueCorrect })
                        {
                            if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(colorStep) && !finishedSteps.ContainsKey(colorStep))
                            {
                                OnCurrentEndStepEvent(sender, colorStep, ErrorCode.CURRENT_CANCEL_MANUAL);
                            }
                        }
                        ClearAllSteps();
                        break;
                    }
                    // While paused, no wait handle is read. Signals that arrive during the pause
                    // stay set and are taken on the first pass after the pause flag clears. The
                    // 100 ms sleep polls both flags ten times a second.
                    if (_isPause)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        // WaitOne returns true once red's handle is set and false when
                        // _captureAndAnalyseTimes runs out; the false argument keeps the current
                        // synchronization context during the wait. On a timeout the whole red
                        // block is skipped for this pass, and red is tried again on the next one.
                        if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            // The first signal reports success for a colour whose result is a
                            // success; a failed colour, and on later passes the same signal, still
                            // set, release the finished job.
                            if (!finishedSteps.ContainsKey(StepsType.RedCorrect) &&
                                _captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] == ErrorCode.SUCCESS)
                            {
                                // Red enters finishedSteps only on its first signal with a SUCCESS
                                // result. The ContainsKey guard keeps Add from throwing on a
                                // duplicate key when the still-set handle is read again.
                                finishedSteps.Add(StepsType.RedCorrect, true);
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect, ErrorCode.SUCCESS);
                            }
                            else
                            {
                                if (_redSingleColorManage != null)
                                {
                                    // A successful job is released only on a later pass, after the
                                    // success report and save have run on the first one; the field
                                    // is set to null so the null check stops a second Dispose.
                                    _redSingleColorManage.Dispose(true);
                                    _redSingleColorManage = null;
                                    // A full garbage collection is forced straight after each
                                    // release in this method. It runs only when a job was actually
                                    // disposed, never on a null field.
                                    GC.Collect();
                                }
                            }
                            // A cancel seen after the wait returns rather than breaks, so the
                            // loop's cancel list is not walked and DisposeSingleManage is skipped.
                            // Only red gets a cancel event here, and only if it has not already
                            // reported success.
                            if (_isCancel)
                            {
                                if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                        ErrorCode.CURRENT_CANCEL_MANUAL);
                                }
                                ClearAllSteps();
                                return;
                            }
                            // The result is read again after the release above. A colour whose
                            // recorded result is not SUCCESS ends with that code and
                            // ClearAllSteps. The break sends control to the post-loop check, where
                            // DisposeSingleManage runs unless a cancel has been set by then, and
                            // green and blue are not waited on in this pass.
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] !=
                                ErrorCode.SUCCESS)
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                                      _captureAnalyseConfig.CaptureAnalyseResult[
                                                          StepsType.RedCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            // Saving comes after the success report. A failed save therefore gives
                            // red a second end event, this time carrying the save's code, and the
                            // call returns without DisposeSingleManage. The flag is set only after
                            // a successful save.
                            if (!isSaveRgbAndAreaRed)
                            {
                                uint result = SaveRgbAndArea(LEDColorType.Red);
                                if (result != ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, result);
                                    ClearAllSteps();
                                    return;
                                }
                                isSaveRgbAndAreaRed = true;
                            }
                        }
                    }
                    // Green is waited on only after red's wait has returned or timed out. A set
                    // green handle can therefore stay unread for up to one full red timeout in a
                    // pass.
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (!finishedSteps.ContainsKey(StepsType.GreenCorrect) &&
                                _captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] == ErrorCode.SUCCESS)
                            {
                                finishedSteps.Add(StepsType.GreenCorrect, true);
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.SUCCESS);
                            }
                            else
                            {
                                if (_greenSingleColorManage != null)
                                {
                                    _greenSingleColorManage.Dispose(true);
                                    _greenSingleColorManage = null;
                                    GC.Collect();
                                }
                            }
                            if (_isCancel)
                            {
                                if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                        ErrorCode.CURRENT_CANCEL_MANUAL);
                                }
                                ClearAllSteps();
                                return;
                            }
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] !=
                                ErrorCode.SUCCESS)
                            {
                                // A failed green result is reported under the parent step from
                                // sender rather than under GreenCorrect, so listeners see this
                                // failure on the parent step. Red above uses its own colour step.
                                OnCurrentEndStepEvent(sender, stepsType,
                                                      _captureAnalyseConfig.CaptureAnalyseResult[
                                                          StepsType.GreenCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            if (!isSaveRgbAndAreaGreen)
                            {
                                // Green's data is saved through SaveRgbAndArea with
                                // LEDColorType.Green. A save error, unlike a failed result, is
                                // reported under GreenCorrect.
                                uint result = SaveRgbAndArea(LEDColorType.Green);
                                if (result != ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                    ClearAllSteps();
                                    return;
                                }
                                isSaveRgbAndAreaGreen = true;
                            }
                        }
                    }

                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        // Blue is waited on last in each pass, so a blue signal can sit set behind
                        // two full timeouts, one for red and one for green, before it is read.
                        if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                        {
                            if (!finishedSteps.ContainsKey(StepsType.BlueCorrect) &&
                                _captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] == ErrorCode.SUCCESS)
                            {
                                finishedSteps.Add(StepsType.BlueCorrect, true);
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.SUCCESS);
                            }
                            else
                            {
                                if (_blueSingleColorManage != null)
                                {
                                    _blueSingleColorManage.Dispose(true);
                                    _blueSingleColorManage = null;
                                    GC.Collect();
                                }
                            }
                            if (_isCancel)
                            {
                                if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                        ErrorCode.CURRENT_CANCEL_MANUAL);
                                }
                                ClearAllSteps();
                                return;
                            }
                            if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] !=
                                ErrorCode.SUCCESS)
                            {
                                // As with green, a failed blue result is reported under the parent
                                // step rather than under BlueCorrect.
                                OnCurrentEndStepEvent(sender, stepsType,
                                                      _captureAnalyseConfig.CaptureAnalyseResult[
                                                          StepsType.BlueCorrect]);
                                ClearAllSteps();
                                break;
                            }
                            if (!isSaveRgbAndAreaBlue)
                            {
                                uint result = SaveRgbAndArea(LEDColorType.Blue);
                                if (result != ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                    ClearAllSteps();
                                    return;
                                }
                                isSaveRgbAndAreaBlue = true;
                            }
                        }
                    }

                    // Completion is recomputed from scratch on every pass. It starts true, and any
                    // selected colour missing from finishedSteps clears it. With no colour
                    // selected it stays true, and the loop ends on its first pass.
                    bool isSingleColorAnalyseComplete = true;
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    // Example with red and blue selected. On pass one, red signals with SUCCESS,
                    // is added, reports success and saves, while blue times out, so completion is
                    // false. On pass two, red's handle is still set and red is already in
                    // finishedSteps, so its job is released. Blue then signals with SUCCESS and is
                    // added, reported and saved; completion turns true and the loop breaks.
                    if (isSingleColorAnalyseComplete)
                    {
                        break;
                    }
                }
                // DisposeSingleManage runs after a completion break, or after a failure break,
                // when no cancel has been set. Every return inside the loop, and the cancel break
                // at its top, skip it.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }
            }
            else
            {
                // This branch starts with the same resets as the digital camera branch, except
                // that QSISingleColorManage.CurrentObj is emptied instead of
                // SingleColorManage.CurrentNum. AllowedNum is still set on SingleColorManage.
                QSISingleColorManage.CurrentObj.Clear();
                QSICalibrationCapture.ReCaptureList.Clear();
                QSICalibrationCapture.LastTwoPictureList.Clear();
                SingleColorManage.AllowedNum = 2;
                StepsType stepsType = (StepsType)((StepInfo)sender).StepValue;
                OnCurrentStartStepEvent(sender, stepsType);
                if (_captureAnalyseConfig == null)
                {
                    OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                    ClearAllSteps();
                    return;
                }
                InitCalibration();
                // Y-filter jobs are built for the selected colours in every mode of this branch.
                // They reuse the same fields, handlers and wait handles as the digital camera
                // jobs, and differ only in the FilterWheelType passed to the factory.
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                {
                    _redSingleColorManage = FactorySingleColorManage(_redSingleColorManage, 
                                                                     LEDColorType.Red, 
                                                                     FilterWheelType.Y);
                    if (_redSingleColorManage != null)
                    {
                        _redSingleColorManage.SingleColorResultEvent -= _redSingleColorManage_SingleColorResultEvent;
                        _redSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _redSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _redSingleColorManage.SingleColorResultEvent += _redSingleColorManage_SingleColorResultEvent;
                        _redSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _redSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        // Y jobs clear the same wait handles the digital camera jobs use; the X
                        // and Z jobs below clear their own.
                        _redManualResetEvent.Reset();
                        OnCurrentStartStepEvent(sender, StepsType.RedCorrect);
                        if (!_redSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        // As in the other branch, a null red job is reported under the parent
                        // step, while green and blue use their colour step.
                        OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                {
                    _greenSingleColorManage = FactorySingleColorManage(_greenSingleColorManage,
                                                                       LEDColorType.Green,
                                                                       FilterWheelType.Y);
                    if (_greenSingleColorManage != null)
                    {
                        _greenSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                        _greenSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                        _greenSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                        _greenSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                        _greenSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                        _greenSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                        _greenManualResetEvent.Reset();
                        OnCurrentStartStepEvent(sender, StepsType.GreenCorrect);
                        if (!_greenSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                {
                    _blueSingleColorManage = FactorySingleColorManage(_blueSingleColorManage,
                                                                      LEDColorType.Blue,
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
                        OnCurrentStartStepEvent(sender, StepsType.BlueCorrect);
                        if (!_blueSingleColorManage.Start(_isPause))
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                            ClearAllSteps();
                            return;
                        }
                    }
                    else
                    {
                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                        ClearAllSteps();
                        return;
                    }
                }
                // Xyz mode adds two more jobs per selected colour, one with FilterWheelType.X and
                // one with Z, after all Y jobs have started, so up to nine jobs exist in one call.
                // Each has its own field and wait handle. Its result handler is the colour's own,
                // the same one wired to that colour's Y job.
                if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                {
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        // The X job for red is kept in its own field so it can be released apart
                        // from the Y job. Its factory call likewise receives the field's previous
                        // value.
                        _redXSingleColorManage = FactorySingleColorManage(_redXSingleColorManage, 
                                                                          LEDColorType.Red, 
                                                                          FilterWheelType.X);
                        if (_redXSingleColorManage != null)
                        {
                            _redXSingleColorManage.SingleColorResultEvent -= _redSingleColorManage_SingleColorResultEvent;
                            _redXSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                            _redXSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                            _redXSingleColorManage.SingleColorResultEvent += _redSingleColorManage_SingleColorResultEvent;
                            _redXSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                            _redXSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                            _redXManualResetEvent.Reset();
                            // The RedCorrect start event is raised again for the X job, and once
                            // more for the Z job below. In Xyz mode each selected colour can
                            // therefore see three start events, but it gets its success end event
                            // only from the Z signal.
                            OnCurrentStartStepEvent(sender, StepsType.RedCorrect);
                            if (!_redXSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            // Red's X and Z null cases are again reported under the parent step,
                            // while the green and blue cases use their colour step.
                            OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        _greenXSingleColorManage = FactorySingleColorManage(_greenXSingleColorManage,
                                                                            LEDColorType.Green,
                                                                            FilterWheelType.X);
                        if (_greenXSingleColorManage != null)
                        {
                            _greenXSingleColorManage.SingleColorResultEvent -= _greenSingleColorManage_SingleColorResultEvent;
                            _greenXSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                            _greenXSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                            _greenXSingleColorManage.SingleColorResultEvent += _greenSingleColorManage_SingleColorResultEvent;
                            _greenXSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                            _greenXSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                            _greenXManualResetEvent.Reset();
                            OnCurrentStartStepEvent(sender, StepsType.GreenCorrect);
                            if (!_greenXSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        _blueXSingleColorManage = FactorySingleColorManage(_blueXSingleColorManage,
                                                                           LEDColorType.Blue,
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
                            OnCurrentStartStepEvent(sender, StepsType.BlueCorrect);
                            if (!_blueXSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                    // Z jobs are created only after every X job has started. The loop treats them
                    // as the jobs that decide a colour's completion and result.
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        _redZSingleColorManage = FactorySingleColorManage(_redZSingleColorManage,
                                                                          LEDColorType.Red,
                                                                          FilterWheelType.Z);
                        if (_redZSingleColorManage != null)
                        {
                            _redZSingleColorManage.SingleColorResultEvent -= _redSingleColorManage_SingleColorResultEvent;
                            _redZSingleColorManage.LocationPointRectEvent -= singleColorManage_LocationPointRectEvent;
                            _redZSingleColorManage.ProcessStepInfoEvent -= SingleColorManage_ProcessStepInfoEvent;
                            _redZSingleColorManage.SingleColorResultEvent += _redSingleColorManage_SingleColorResultEvent;
                            _redZSingleColorManage.LocationPointRectEvent += singleColorManage_LocationPointRectEvent;
                            _redZSingleColorManage.ProcessStepInfoEvent += SingleColorManage_ProcessStepInfoEvent;
                            _redZManualResetEvent.Reset();
                            OnCurrentStartStepEvent(sender, StepsType.RedCorrect);
                            if (!_redZSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            OnCurrentEndStepEvent(sender, stepsType, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        _greenZSingleColorManage = FactorySingleColorManage(_greenZSingleColorManage,
                                                                            LEDColorType.Green,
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
                            OnCurrentStartStepEvent(sender, StepsType.GreenCorrect);
                            if (!_greenZSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        _blueZSingleColorManage = FactorySingleColorManage(_blueZSingleColorManage,
                                                                           LEDColorType.Blue,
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
                            OnCurrentStartStepEvent(sender, StepsType.BlueCorrect);
                            if (!_blueZSingleColorManage.Start(_isPause))
                            {
                                OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                    ErrorCode.SINGLECOLOR_CAPTUREANALYSE_ERROR);//创建采集分析失败
                                ClearAllSteps();
                                return;
                            }
                        }
                        else
                        {
                            OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.CREATE_SINGLECOLORMANAGER_ERROR);
                            ClearAllSteps();
                            return;
                        }
                    }
                }
                // There are nine save flags, one per colour and filter. The three named Rgb guard
                // the Y saves in both modes, and the Xyz ones guard the X and Z saves used only in
                // Xyz mode. finishedSteps has the same role as in the digital camera branch, one
                // key per colour.
                Dictionary<StepsType, bool> finishedSteps = new Dictionary<StepsType, bool>();
                bool isSaveRgbAndAreaRed = false, isSaveRgbAndAreaGreen = false, isSaveRgbAndAreaBlue = false,
                     isSaveXyzAndAreaRedX = false, isSaveXyzAndAreaGreenX = false, isSaveXyzAndAreaBlueX = false,
                     isSaveXyzAndAreaRedZ = false, isSaveXyzAndAreaGreenZ = false, isSaveXyzAndAreaBlueZ = false;
                while (true)
                {
                    // Cancel events go out per colour, not per job. A colour with Y, X and Z jobs
                    // still gets at most one CURRENT_CANCEL_MANUAL end event, and only if its Z
                    // signal, or its Y signal outside Xyz mode, has not already added it to
                    // finishedSteps.
                    if (_isCancel)
                    {
                        foreach (StepsType colorStep in new StepsType[] { StepsType.RedCorrect, StepsType.GreenCorrect, StepsType.BlueCorrect })
                        {
                            if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(colorStep) && !finishedSteps.ContainsKey(colorStep))
                            {
                                OnCurrentEndStepEvent(sender, colorStep, ErrorCode.CURRENT_CANCEL_MANUAL);
                            }
                        }
                        ClearAllSteps();
                        break;
                    }
                    // Pausing works as in the digital camera branch. In Xyz mode, the first pass
                    // after a resume may find up to nine set handles, and all of them are read on
                    // that pass.
                    if (_isPause)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    // The mode is read from _zoneCorrectInfo on every pass. In Xyz mode the wait
                    // order is all Y handles, then all X, then all Z, so a pass in which nothing
                    // is signalled can block for nine times _captureAndAnalyseTimes.
                    if (_zoneCorrectInfo.CorrectModeType == CorrectModeType.Xyz)
                    {
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                        {
                            // Y and X signals add nothing to finishedSteps in this mode and report
                            // no success, so they never count toward completion.
                            if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                // The Y job is released only once the same colour's Z job has
                                // finished and recorded the colour, since until then finishedSteps
                                // has no entry for it.
                                if (finishedSteps.ContainsKey(StepsType.RedCorrect))
                                {
                                    if (_redSingleColorManage != null)
                                    {
                                        _redSingleColorManage.Dispose(true);
                                        _redSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                // A cancel seen after the Y wait returns at once, skipping the X
                                // and Z waits of this pass and DisposeSingleManage. Red gets a
                                // cancel event only when it has not yet reported success.
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                // The Y save in Xyz mode does not read CaptureAnalyseResult, so
                                // red's Y data is saved on the first Y signal whatever result is
                                // recorded for red. A failed save ends red with the save's code.
                                // The flag stops later passes, where the handle is still set, from
                                // saving again.
                                if (!isSaveRgbAndAreaRed)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaRed = true;
                                }
                            }
                        }
                        // Green's Y job follows red's rules in this mode: it is released only
                        // after green is in finishedSteps, then comes the cancel check and a
                        // single save with no result check.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                        {
                            if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                {
                                    if (_greenSingleColorManage != null)
                                    {
                                        _greenSingleColorManage.Dispose(true);
                                        _greenSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (!isSaveRgbAndAreaGreen)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaGreen = true;
                                }
                            }
                        }
                        // Blue's Y handle is the last Y wait of the pass, so a blue Y signal may
                        // sit behind two timeouts before it is read.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                        {
                            if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                {
                                    if (_blueSingleColorManage != null)
                                    {
                                        _blueSingleColorManage.Dispose(true);
                                        _blueSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (!isSaveRgbAndAreaBlue)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaBlue = true;
                                }
                            }
                        }
                        // X handles are read after all Y handles. Since finishedSteps gains a
                        // colour only in the Z blocks further down, an X job, like a Y job, can be
                        // released no earlier than the pass after its colour's Z success.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                        {
                            if (_redXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (finishedSteps.ContainsKey(StepsType.RedCorrect))
                                {
                                    if (_redXSingleColorManage != null)
                                    {
                                        _redXSingleColorManage.Dispose(true);
                                        _redXSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                // X data is saved once through SaveXYZAndArea with
                                // FilterWheelType.X, again without a result check. This flag is
                                // separate from the Y flag, so each filter's data for red is saved
                                // once.
                                if (!isSaveXyzAndAreaRedX)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.X);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaRedX = true;
                                }
                            }
                        }
                        // Green's X handle is read after red's. Its release, cancel and single
                        // save follow the same rules as red's X block.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                        {
                            if (_greenXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                {
                                    if (_greenXSingleColorManage != null)
                                    {
                                        _greenXSingleColorManage.Dispose(true);
                                        _greenXSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (!isSaveXyzAndAreaGreenX)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.X);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaGreenX = true;
                                }
                            }
                        }
                        // Blue's X block closes the X waits. After it, only the Z waits, the ones
                        // that can finish a colour, remain in the pass.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                        {
                            if (_blueXManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                {
                                    if (_blueXSingleColorManage != null)
                                    {
                                        _blueXSingleColorManage.Dispose(true);
                                        _blueXSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (!isSaveXyzAndAreaBlueX)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.X);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaBlueX = true;
                                }
                            }
                        }
                        // Only the Z signal adds the colour to finishedSteps and reports its
                        // success, so a colour whose Y or X job never signals can still be marked
                        // done.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                        {
                            // The Z wait is the only one in Xyz mode that reads
                            // CaptureAnalyseResult. That result is keyed only by colour, so a
                            // single entry stands for red's Y, X and Z jobs together.
                            if (_redZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.RedCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.RedCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    // On the first Z signal with a failed result, or on the next
                                    // pass after red's success, the Z job is released here. Red's
                                    // Y and X jobs are released in their own blocks.
                                    if (_redZSingleColorManage != null)
                                    {
                                        _redZSingleColorManage.Dispose(true);
                                        _redZSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                // A failed Z result ends red with that code and breaks out of the
                                // loop, so the remaining Z waits of this pass are skipped.
                                // DisposeSingleManage then runs unless a cancel has been set.
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.RedCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                // Z data is saved only after the success report, as in the Y-only
                                // path, so a failed Z save gives red a second end event carrying
                                // the save's code.
                                if (!isSaveXyzAndAreaRedZ)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Z);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaRedZ = true;
                                }
                            }
                        }
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                        {
                            if (_greenZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.GreenCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.GreenCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    if (_greenZSingleColorManage != null)
                                    {
                                        _greenZSingleColorManage.Dispose(true);
                                        _greenZSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    // As in the Y-only path, a failed green Z result is reported
                                    // under the parent step rather than GreenCorrect.
                                    OnCurrentEndStepEvent(sender, stepsType,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.GreenCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                if (!isSaveXyzAndAreaGreenZ)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Z);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaGreenZ = true;
                                }
                            }
                        }
                        // Blue's Z wait is the last wait of an Xyz pass. Once it returns or times
                        // out, the shared completion test below runs.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                        {
                            if (_blueZManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.BlueCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.BlueCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    if (_blueZSingleColorManage != null)
                                    {
                                        _blueZSingleColorManage.Dispose(true);
                                        _blueZSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, stepsType,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.BlueCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                if (!isSaveXyzAndAreaBlueZ)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Z);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveXyzAndAreaBlueZ = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Outside Xyz mode this loop matches the digital camera loop step for
                        // step, except that each colour's data is stored through SaveXYZAndArea
                        // with FilterWheelType.Y. The X and Z fields and wait handles are not read
                        // here.
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                        {
                            if (_redManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.RedCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.RedCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    if (_redSingleColorManage != null)
                                    {
                                        _redSingleColorManage.Dispose(true);
                                        _redSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                // Here, unlike the Y block in Xyz mode, the Y result decides red's
                                // outcome: a failed result ends red with its code and breaks out
                                // of the loop.
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.RedCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    OnCurrentEndStepEvent(sender, StepsType.RedCorrect,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.RedCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                if (!isSaveRgbAndAreaRed)
                                {
                                    // The Y save follows the success report, so a failed save
                                    // gives red a second end event carrying the save's code, and
                                    // the call returns.
                                    uint result = SaveXYZAndArea(LEDColorType.Red, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.RedCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaRed = true;
                                }
                            }
                        }
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                        {
                            if (_greenManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.GreenCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.GreenCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    if (_greenSingleColorManage != null)
                                    {
                                        _greenSingleColorManage.Dispose(true);
                                        _greenSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.GreenCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    // A failed green result is reported under the parent step here
                                    // too, while red's failure above uses RedCorrect.
                                    OnCurrentEndStepEvent(sender, stepsType,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.GreenCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                if (!isSaveRgbAndAreaGreen)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Green, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.GreenCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaGreen = true;
                                }
                            }
                        }
                        if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                        {
                            if (_blueManualResetEvent.WaitOne(_captureAndAnalyseTimes, false))
                            {
                                if (!finishedSteps.ContainsKey(StepsType.BlueCorrect) &&
                                    _captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] == ErrorCode.SUCCESS)
                                {
                                    finishedSteps.Add(StepsType.BlueCorrect, true);
                                    OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, ErrorCode.SUCCESS);
                                }
                                else
                                {
                                    if (_blueSingleColorManage != null)
                                    {
                                        _blueSingleColorManage.Dispose(true);
                                        _blueSingleColorManage = null;
                                        GC.Collect();
                                    }
                                }
                                if (_isCancel)
                                {
                                    if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect,
                                            ErrorCode.CURRENT_CANCEL_MANUAL);
                                    }
                                    ClearAllSteps();
                                    return;
                                }
                                if (_captureAnalyseConfig.CaptureAnalyseResult[StepsType.BlueCorrect] !=
                                    ErrorCode.SUCCESS)
                                {
                                    // A failed blue result is likewise reported under the parent
                                    // step rather than BlueCorrect.
                                    OnCurrentEndStepEvent(sender, stepsType,
                                                          _captureAnalyseConfig.CaptureAnalyseResult[
                                                              StepsType.BlueCorrect]);
                                    ClearAllSteps();
                                    break;
                                }
                                if (!isSaveRgbAndAreaBlue)
                                {
                                    uint result = SaveXYZAndArea(LEDColorType.Blue, FilterWheelType.Y);
                                    if (result != ErrorCode.SUCCESS)
                                    {
                                        OnCurrentEndStepEvent(sender, StepsType.BlueCorrect, result);
                                        ClearAllSteps();
                                        return;
                                    }
                                    isSaveRgbAndAreaBlue = true;
                                }
                            }
                        }
                    }
                    // The same completion test serves both modes, since only finishedSteps is read:
                    // in spectrophotometer mode it follows the Z jobs, and otherwise the Y jobs.
                    bool isSingleColorAnalyseComplete = true;
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.RedCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.RedCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.GreenCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.GreenCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    if (_captureAnalyseConfig.CaptureAnalyseStep.Contains(StepsType.BlueCorrect))
                    {
                        if (!finishedSteps.ContainsKey(StepsType.BlueCorrect))
                        {
                            isSingleColorAnalyseComplete = false;
                        }
                    }
                    // Example in Xyz mode with only green selected. On pass one, green's Y and X
                    // handles are set, so both saves run but no release happens; green's Z wait
                    // times out, so completion stays false. On pass two, Y and X are read again
                    // without effect. Z then signals with SUCCESS, green is added, reported and
                    // its Z data saved, and the loop breaks with none of the three green jobs
                    // released inside it.
                    if (isSingleColorAnalyseComplete)
                    {
                        break;
                    }
                }
                // As in the other branch, the jobs are passed to DisposeSingleManage only when the
                // loop ended without a cancel. A return from inside the loop skips this call.
                if (!_isCancel)
                {
                    DisposeSingleManage();
                }
            }
        }
    }
}
