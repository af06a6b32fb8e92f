/*
 * Runs the coefficient steps of module correction and holds their helpers. CreateCoef builds nine
 * coefficients per pixel for the current zone through a camera-specific manager, then rescales
 * them and cuts them down to the module rectangle, storing the result in the shared
 * _ledZoneCoefficient. UpLoadCoefficient, SaveToFlash and SaveToDatabase all read that shared
 * object and end their step with an error when its Coefficient is null, and CancelCoef asks the
 * LCT to reload the zone's coefficients. Each step handler reads its StepsType from the StepInfo
 * sender, raises start and end events, and calls ClearAllSteps after any failure. The private
 * helpers configure single-colour measurement managers, map a numbered sub-area to a row and
 * column, and save per-colour luminance and area data through FileDbOperation.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Drawing.Imaging;

using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Database;
using Nova.Correct.DataConvert;
using Nova.Correct.Log;
using Nova.Correct.CoefDataManage;
using Nova.Correct.QSICoefDataManage;
using Nova.Correct.SingleColorHandle;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.RGBAreaDataOper;
using System.Data.OleDb;
using Nova.Database.Coefficient;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// 灯板校正管理类
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher,
        IDisposable
    {

        #region 事件处理

        /// <summary>
        /// 生成系数
        /// </summary>    
        /// <param name="sender">生成系的线程句柄</param>
        /// <param name="e">生成系数的步骤值</param>
        protected virtual void CreateCoef(object sender, EventArgs e)
        {

            // The sender must be a StepInfo; any other object makes this cast throw before a start
            // event is raised. The same cast opens every step handler below.
            StepsType steps = (StepsType)(((StepInfo)sender).StepValue);

            OnCurrentStartStepEvent(sender, steps);

            // The zone is recorded here as the full current zone. After a successful run it is
            // replaced by the module zone, and UpLoadCoefficient checks against that module zone.
            _ledZoneCoefficient.LedZone = _currentLedZoneInfo.Clone(); //保存校正系数的区域信息

            int i = 0, j = 0;

            // Coefficient generation always works on a single 1x1 partition at index 0,0. This
            // overwrites the partition fields that FactorySingleColorManage copied from the
            // sub-area layout.
            partitionRows = 1;
            partitionCols = 1;
            currentPartRow = i;
            currentPartCol = j;

            CreatCoefResult coefResult;

            uint errorCode = (uint)CorrectErrType.EnumCorrectSuccess;


            // A manager left from an earlier run is detached first, so its events can no longer
            // reach this instance's handlers.
            if (null != _coefManage)
            {
                _coefManage.SetTargetEvent -= new SetTargetEventHandler(_coefManage_SetTargetEvent);
                _coefManage.SingleNMSEResult -= new SingleNMSEResultHandler(_coefManage_SingleNMSEResult);
                _coefManage = null;
            }
            // The digital-camera flag picks between the two manager types. Both expose the same
            // properties and the same CreateCoef call used below.
            if (_isUseDigitalCamera)
            {
                _coefManage = new CreatCoefManager();
            }
            else
            {
                _coefManage = new QSICreatCoefManager();
            }


            // Removing the handlers before adding them keeps exactly one subscription of each. On
            // the freshly created manager the removals do nothing.
            _coefManage.SetTargetEvent -= new SetTargetEventHandler(_coefManage_SetTargetEvent);
            _coefManage.SingleNMSEResult -= new SingleNMSEResultHandler(_coefManage_SingleNMSEResult);
            _coefManage.SetTargetEvent += new SetTargetEventHandler(_coefManage_SetTargetEvent);
            _coefManage.SingleNMSEResult += new SingleNMSEResultHandler(_coefManage_SingleNMSEResult);
            _coefManage.IsCabinetCorrectModule = _isCabinetCorrectModule;
            // The module and zone rectangles are passed as Clone() results rather than as the live
            // fields.
            _coefManage.MoudleLedZone = _currentModuleLedZoneInfo.Clone();
            _coefManage.GapInfo = _gapInfo;
            _coefManage.CurrentLedZoneInfo = _currentLedZoneInfo.Clone();
            _coefManage.SubAreaCols = subAreaCols;
            _coefManage.SubAreaRow = subAreaRow;
            _coefManage.IsNeedLxy = false;

            _coefManage.PartitionCols = partitionCols;
            _coefManage.PartitionRows = partitionRows;
            _coefManage.CurrentPartCol = currentPartCol;
            _coefManage.CurrentPartRow = currentPartRow;

            //是否需要计算lxy的校正，以解决无缝情况下亮度不一致的问题
            _coefManage.ConfigInfo = _configInfo;
            _coefManage.IsNeedLxy = true;

            if (_isHasGapArea && _isMoudleSizeSame)
            {
                _coefManage.IsUseNewSurface = false;
            }
            else
            {
                _coefManage.IsUseNewSurface = false;
            }

            _coefManage.VisualAngleInfo = _visualAngleInfo;
            _coefManage.ZoneCorrectInfo = _zoneCorrectInfo;

            // Standard luminance is the XYZ field times the y chromaticity, while Cx and Cy are x
            // and y as they stand. For example, XYZ 500 with y 0.3 gives Lum 150.
            redStan.Lum = (_zoneCorrectInfo.RLedCIEStan.XYZ * _zoneCorrectInfo.RLedCIEStan.y);
            redStan.Cx = _zoneCorrectInfo.RLedCIEStan.x;
            redStan.Cy = _zoneCorrectInfo.RLedCIEStan.y;

            greenStan.Lum = (_zoneCorrectInfo.GLedCIEStan.XYZ * _zoneCorrectInfo.GLedCIEStan.y);
            greenStan.Cx = _zoneCorrectInfo.GLedCIEStan.x;
            greenStan.Cy = _zoneCorrectInfo.GLedCIEStan.y;

            blueStan.Lum = (_zoneCorrectInfo.BLedCIEStan.XYZ * _zoneCorrectInfo.BLedCIEStan.y);
            blueStan.Cx = _zoneCorrectInfo.BLedCIEStan.x;
            blueStan.Cy = _zoneCorrectInfo.BLedCIEStan.y;

            // Target values use the same formula, taken from the Aim entries instead of the Stan
            // entries.
            redTarget.Lum = (_zoneCorrectInfo.RLedCIEAim.XYZ * _zoneCorrectInfo.RLedCIEAim.y);
            redTarget.Cx = _zoneCorrectInfo.RLedCIEAim.x;
            redTarget.Cy = _zoneCorrectInfo.RLedCIEAim.y;

            greenTarget.Lum = (_zoneCorrectInfo.GLedCIEAim.XYZ * _zoneCorrectInfo.GLedCIEAim.y);
            greenTarget.Cx = _zoneCorrectInfo.GLedCIEAim.x;
            greenTarget.Cy = _zoneCorrectInfo.GLedCIEAim.y;

            blueTarget.Lum = (_zoneCorrectInfo.BLedCIEAim.XYZ * _zoneCorrectInfo.BLedCIEAim.y);
            blueTarget.Cx = _zoneCorrectInfo.BLedCIEAim.x;
            blueTarget.Cy = _zoneCorrectInfo.BLedCIEAim.y;

            // The manager fills _ledZoneCoefficient through the ref argument. Any result other
            // than CreatCoefSucceed takes the failure path below.
            coefResult = _coefManage.CreateCoef(redStan,
                greenStan,
                blueStan,
                redTarget,
                greenTarget,
                blueTarget,
                ref _ledZoneCoefficient);

            // CreatCoefSucceed maps to success and CreatCoefFailOfCorrect maps to
            // EnumCorrectSetLedFail. Every other result, including unknown values through default,
            // maps to EnumCorrectCaptureImageFail.
            switch (coefResult)
            {
                case CreatCoefResult.CreatCoefSucceed:
                    errorCode = (uint)CorrectErrType.EnumCorrectSuccess;
                    break;
                case CreatCoefResult.CreatCoefFailOfCorrect:
                    errorCode = (uint)CorrectErrType.EnumCorrectSetLedFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfDistance:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCameraTemper:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCameraMotion:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCaptureImage:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCameraTemprue:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCameraMotionCheckFail:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                case CreatCoefResult.CreatCoefFailOfCreatCoef:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
                default:
                    errorCode = (uint)CorrectErrType.EnumCorrectCaptureImageFail;
                    break;
            }
            //生成相关系数失败
            if (coefResult != CreatCoefResult.CreatCoefSucceed)
            {
                // On failure the manager is detached and dropped, and Coefficient is set to null.
                // The upload, flash and database steps each test for that null, so they end with a
                // check failure instead of using stale data.
                _coefManage.SetTargetEvent -= new SetTargetEventHandler(_coefManage_SetTargetEvent);
                _coefManage.SingleNMSEResult -= new SingleNMSEResultHandler(_coefManage_SingleNMSEResult);
                _coefManage = null;
                _ledZoneCoefficient.Coefficient = null;
                OnCurrentEndStepEvent(sender, steps, errorCode);
                ClearAllSteps();
                return;
            }

            // The dead-LED lists are read from the manager into fields before the manager
            // reference is dropped.
            redListDead = _coefManage.RedListDead;
            greenListDead = _coefManage.GreenListDead;
            blueListDead = _coefManage.BlueListDead;
            _coefManage.SetTargetEvent -= new SetTargetEventHandler(_coefManage_SetTargetEvent);
            _coefManage.SingleNMSEResult -= new SingleNMSEResultHandler(_coefManage_SingleNMSEResult);
            _coefManage = null;
            try
            {

                // _avgNewOutCoef is a field, reallocated as zeros on every run. avgBaseNum is
                // local to this run.
                _avgNewOutCoef = new float[9];
                float[] avgBaseNum = new float[9];

                int indexCoef = 0;
                int totalNumb = 0;
                // The coefficient array holds 9 values per pixel in row-major order over the whole
                // current zone. indexCoef therefore advances by 9 for every visited pixel in
                // either branch.
                for (j = _currentLedZoneInfo.PixelBegRow; j < _currentLedZoneInfo.PixelBegRow + _currentLedZoneInfo.PixelRowCount; j++)
                {
                    for (int i1 = _currentLedZoneInfo.PixelBegCol; i1 < _currentLedZoneInfo.PixelBegCol + _currentLedZoneInfo.PixelColCount; i1++)
                    {
                        // This tests whether zone pixel (col i1, row j) lies in the module
                        // rectangle. Both rectangles use the same pixel coordinates, and the
                        // module bounds are half-open.
                        if (((i1 >= _currentModuleLedZoneInfo.PixelBegCol) && (j >= _currentModuleLedZoneInfo.PixelBegRow) &&
                            i1 < _currentModuleLedZoneInfo.PixelBegCol + _currentModuleLedZoneInfo.PixelColCount &&
                            j < _currentModuleLedZoneInfo.PixelBegRow + _currentModuleLedZoneInfo.PixelRowCount))
                        {
                            avgBaseNum[0] += _ledZoneCoefficient.Coefficient[indexCoef];
                            avgBaseNum[1] += _ledZoneCoefficient.Coefficient[indexCoef + 1];
                            avgBaseNum[2] += _ledZoneCoefficient.Coefficient[indexCoef + 2];
                            avgBaseNum[3] += _ledZoneCoefficient.Coefficient[indexCoef + 3];
                            avgBaseNum[4] += _ledZoneCoefficient.Coefficient[indexCoef + 4];
                            avgBaseNum[5] += _ledZoneCoefficient.Coefficient[indexCoef + 5];
                            avgBaseNum[6] += _ledZoneCoefficient.Coefficient[indexCoef + 6];
                            avgBaseNum[7] += _ledZoneCoefficient.Coefficient[indexCoef + 7];
                            avgBaseNum[8] += _ledZoneCoefficient.Coefficient[indexCoef + 8];
                            indexCoef += 9;
                        }
                        else
                        {
                            _avgNewOutCoef[0] += _ledZoneCoefficient.Coefficient[indexCoef];
                            _avgNewOutCoef[1] += _ledZoneCoefficient.Coefficient[indexCoef + 1];
                            _avgNewOutCoef[2] += _ledZoneCoefficient.Coefficient[indexCoef + 2];
                            _avgNewOutCoef[3] += _ledZoneCoefficient.Coefficient[indexCoef + 3];
                            _avgNewOutCoef[4] += _ledZoneCoefficient.Coefficient[indexCoef + 4];
                            _avgNewOutCoef[5] += _ledZoneCoefficient.Coefficient[indexCoef + 5];
                            _avgNewOutCoef[6] += _ledZoneCoefficient.Coefficient[indexCoef + 6];
                            _avgNewOutCoef[7] += _ledZoneCoefficient.Coefficient[indexCoef + 7];
                            _avgNewOutCoef[8] += _ledZoneCoefficient.Coefficient[indexCoef + 8];
                            indexCoef += 9;
                            // totalNumb counts only pixels outside the module and is used only in
                            // the trace message below.
                            totalNumb++;
                        }
                    }
                }
                // One is added to each sum before dividing by the module pixel count. For example,
                // a sum of 16384 over 16 pixels gives 16385 / 16 = 1024.0625.
                for (int m = 0; m < avgBaseNum.Length; m++)
                {
                    avgBaseNum[m] += 1;
                    avgBaseNum[m] = avgBaseNum[m] / (_currentModuleLedZoneInfo.PixelColCount * _currentModuleLedZoneInfo.PixelRowCount);
                }

                for (int m = 0; m < _avgNewOutCoef.Length; m++)
                {
                    _avgNewOutCoef[m] += 1;

                    // When the module covers as many pixels as the zone there are no outside
                    // pixels. Each entry then stays at 0 + 1 = 1, which keeps the divisions by
                    // _avgNewOutCoef below from dividing by zero.
                    if (((_currentLedZoneInfo.PixelRowCount * _currentLedZoneInfo.PixelColCount) - _currentModuleLedZoneInfo.PixelColCount * _currentModuleLedZoneInfo.PixelRowCount) == 0)
                    {
                        continue;
                    }

                    // This averages over the outside pixels and then adds one again. For example,
                    // with a 16-pixel zone, a 4-pixel module and an outside sum of 12000: (12000 +
                    // 1) / 12 + 1 ≈ 1001.08.
                    _avgNewOutCoef[m] = _avgNewOutCoef[m] /
                        ((_currentLedZoneInfo.PixelRowCount * _currentLedZoneInfo.PixelColCount) - _currentModuleLedZoneInfo.PixelColCount * _currentModuleLedZoneInfo.PixelRowCount);
                    _avgNewOutCoef[m] += 1;
                }

                ErrMessageWrite.OutputTraceString("个数:" + totalNumb);
                // This trace prints the _avgModuleBaseCoef field, not the avgBaseNum computed
                // above.
                ErrMessageWrite.OutputTraceString(string.Format("灯板平均校正系数:{0}、{1}、{2}、{3}、{4}、{5}、{6}、{7}、{8}",
                    _avgModuleBaseCoef[0],
                    _avgModuleBaseCoef[1],
                    _avgModuleBaseCoef[2],
                    _avgModuleBaseCoef[3],
                    _avgModuleBaseCoef[4],
                    _avgModuleBaseCoef[5],
                    _avgModuleBaseCoef[6],
                    _avgModuleBaseCoef[7],
                    _avgModuleBaseCoef[8]
                ));

                ErrMessageWrite.OutputTraceString(string.Format("新灯板之外平均校正系数:{0}、{1}、{2}、{3}、{4}、{5}、{6}、{7}、{8}",
                    _avgNewOutCoef[0],
                    _avgNewOutCoef[1],
                    _avgNewOutCoef[2],
                    _avgNewOutCoef[3],
                    _avgNewOutCoef[4],
                    _avgNewOutCoef[5],
                    _avgNewOutCoef[6],
                    _avgNewOutCoef[7],
                    _avgNewOutCoef[8]
                ));

                indexCoef = 0;
                int indexCoefNew = 0;
                // The new array holds nine values for each module pixel only, filled in the same
                // row-major order as the zone loop.
                ushort[] newCoefValue = new ushort[_currentModuleLedZoneInfo.PixelColCount
                    * _currentModuleLedZoneInfo.PixelRowCount * 9];
                for (j = _currentLedZoneInfo.PixelBegRow; j < _currentLedZoneInfo.PixelBegRow + _currentLedZoneInfo.PixelRowCount; j++)
                {
                    for (int i1 = _currentLedZoneInfo.PixelBegCol; i1 < _currentLedZoneInfo.PixelBegCol + _currentLedZoneInfo.PixelColCount; i1++)
                    {
                        if (((i1 >= _currentModuleLedZoneInfo.PixelBegCol) && (j >= _currentModuleLedZoneInfo.PixelBegRow) &&
                            i1 < _currentModuleLedZoneInfo.PixelBegCol + _currentModuleLedZoneInfo.PixelColCount &&
                            j < _currentModuleLedZoneInfo.PixelBegRow + _currentModuleLedZoneInfo.PixelRowCount))
                        {
                            // Entries 0, 4 and 8 are rescaled by module average over outside
                            // average. For example, a coefficient of 4000 with
                            // _avgModuleBaseCoef[0] 4096 and _avgNewOutCoef[0] 4200 gives 3900.95,
                            // and the ushort cast truncates it to 3900.
                            newCoefValue[indexCoefNew] = (ushort)(_ledZoneCoefficient.Coefficient[indexCoef] * _avgModuleBaseCoef[0] / _avgNewOutCoef[0]);
                            newCoefValue[indexCoefNew + 4] = (ushort)(_ledZoneCoefficient.Coefficient[indexCoef + 4] * _avgModuleBaseCoef[4] / _avgNewOutCoef[4]);
                            newCoefValue[indexCoefNew + 8] = (ushort)(_ledZoneCoefficient.Coefficient[indexCoef + 8] * _avgModuleBaseCoef[8] / _avgNewOutCoef[8]);

                            // Entries 1 and 2 take _avgBaseCoef values scaled by this pixel's
                            // entry 0 over the outside average of entry 0. Entries 3 and 5 use
                            // entry 4, and entries 6 and 7 use entry 8, so each group of three
                            // shares one scale.
                            newCoefValue[indexCoefNew + 1] = (ushort)(_avgBaseCoef[1] * _ledZoneCoefficient.Coefficient[indexCoef]
                                / _avgNewOutCoef[0]);

                            newCoefValue[indexCoefNew + 2] = (ushort)(_avgBaseCoef[2] * _ledZoneCoefficient.Coefficient[indexCoef]
                                / _avgNewOutCoef[0]);

                            newCoefValue[indexCoefNew + 3] = (ushort)(_avgBaseCoef[3] * _ledZoneCoefficient.Coefficient[indexCoef + 4]
                                / _avgNewOutCoef[4]);
                            newCoefValue[indexCoefNew + 5] = (ushort)(_avgBaseCoef[5] * _ledZoneCoefficient.Coefficient[indexCoef + 4]
                                / _avgNewOutCoef[4]);
                            newCoefValue[indexCoefNew + 6] = (ushort)(_avgBaseCoef[6] * _ledZoneCoefficient.Coefficient[indexCoef + 8]
                                / _avgNewOutCoef[8]);
                            newCoefValue[indexCoefNew + 7] = (ushort)(_avgBaseCoef[7] * _ledZoneCoefficient.Coefficient[indexCoef + 8]
                                / _avgNewOutCoef[8]);


                            indexCoefNew += 9;
                        }

                        // indexCoef advances for every zone pixel, inside or outside the module, so
                        // it stays aligned with the full-zone coefficient array. indexCoefNew
                        // advances only for module pixels.
                        indexCoef += 9;
                    }
                }

                // From here on, _ledZoneCoefficient describes only the module rectangle. The
                // zone-equality check in UpLoadCoefficient and the rectangle written by
                // SaveToDatabase both rely on this.
                _ledZoneCoefficient.LedZone = _currentModuleLedZoneInfo.Clone();
                _ledZoneCoefficient.Coefficient = newCoefValue;

            }
            catch (Exception ex)
            {
                // This catches anything thrown while rescaling, including an index past the end of
                // the coefficient array when it holds fewer than nine values per zone pixel.
                ErrMessageWrite.OutputTraceString("灯板校正生成校正系数失败，异常信息：" + ex.Message);
                // As on the failure path above, the coefficients are cleared so later steps fail
                // their null check.
                _ledZoneCoefficient.Coefficient = null;
                // The failure is reported with StepsType.CreateCoef rather than the step value
                // read from the sender.
                OnCurrentEndStepEvent(sender, StepsType.CreateCoef, (uint)CorrectErrType.EnumCorrectCreatCoefFail);
                ClearAllSteps();
                return;
            }
            OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSuccess);
            // isCreateCoef is set only on this fully successful path, after the end event has been
            // raised.
            isCreateCoef = true;// 区域生成系数成功
        }

        /// <summary>
        /// 上传系数
        /// </summary>
        /// <param name="sender">上传系数的线程句柄</param>
        /// <param name="e">上传系数的步骤值</param>
        protected virtual void UpLoadCoefficient(object sender, EventArgs e)
        {
            uint errorCode;
            long ret;
            // Both checks below end the step without a preceding start event.
            StepsType steps = (StepsType)(((StepInfo)sender).StepValue);

            //检查系数是否已生成
            if (_ledZoneCoefficient.Coefficient == null)
            {
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveFlashCheckCoefFail);
                ClearAllSteps();
                return;
            }
            //如果当前校正的区域和生成系数的区域不相等，则认为系数已失效
            if (!_ledZoneCoefficient.LedZone.Equals(_currentModuleLedZoneInfo))
            {
                // Because CreateCoef stores the module zone, changing the current module after
                // generation makes the upload refuse to run.
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveFlashCheckCoefAreaFail);
                ClearAllSteps();
                return;
            }

            if (_ledZoneCoefficient.Coefficient == null)
            {
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveFlashCheckCoefFail);
                ClearAllSteps();
                return;
            }

            // The start event is raised only after the coefficient checks pass.
            OnCurrentStartStepEvent(sender, steps);

            if (_configInfo.IsUploadCoefSteady)
            {
                ret = _lctCorrection.LCT3_SetUploadCoefsMode(1); //1 循环上传
                if (ret != 0)
                {
                    OnCurrentEndStepEvent(sender, steps, LctErr.ConvertToErrType((Nova.LCT.CorrectionProtocol.NetFreamResults)ret));
                    ClearAllSteps();
                    return;
                }
                // baseTime scales the upload timeout computed below: 84 for the looping mode, 2
                // for a single upload.
                baseTime = 84;
            }
            else
            {
                ret = _lctCorrection.LCT3_SetUploadCoefsMode(0); //0 默认的方式，一次上传
                if (ret != 0)
                {
                    OnCurrentEndStepEvent(sender, steps, LctErr.ConvertToErrType((Nova.LCT.CorrectionProtocol.NetFreamResults)ret));
                    ClearAllSteps();
                    return;
                }
                baseTime = 2;
            }

            // A new CoefController is created on every upload and kept in the coefController
            // field.
            coefController = new CoefController(_lctCorrection);
            coefController.IsSupportHWDisplay = _isSupportHWDisplay;
            int overTime = 2;

            // For an LCT whose version string contains novalct-pluto, matched in lower case,
            // baseTime becomes 90 whichever upload mode was chosen.
            if (_lctTypeVersion.Trim().ToLower().IndexOf("novalct-pluto") >= 0)
            {
                baseTime = 90;
            }

            // The timeout grows with the coefficient count. For example, 96x96 module pixels give
            // 82944 values, which is 0.5625 of 147456; with baseTime 84 that is 47.25, truncated
            // to 47, and with baseTime 2 it is 1.125, truncated to 1.
            overTime = (int)((_ledZoneCoefficient.Coefficient.Length / (96 * 96 * 16.0)) * baseTime);

            // The clamp keeps small modules at one or more before NUploadCoefOverTime is added.
            if (overTime < 1)
            {
                overTime = 1;
            }

            ErrMessageWrite.OutputTraceString("上传系数超时时间：" + (overTime + NUploadCoefOverTime));

            // WriteCoef returns zero on success. Any other value is passed on as the step's error
            // code.
            errorCode = coefController.WriteCoef(_ledZoneCoefficient, overTime + NUploadCoefOverTime);
            if (errorCode != 0)  //如果上传失败
            {
                OnCurrentEndStepEvent(sender, steps, errorCode);
                ClearAllSteps();
                return;
            }

            OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSuccess);
        }

        /// <summary>
        /// 固化Flash
        /// </summary>
        /// <param name="sender">固化Flash的线程句柄</param>
        /// <param name="e">固化Flash的步骤值</param>
        protected virtual void SaveToFlash(object sender, EventArgs e)
        {
            StepsType steps = (StepsType)(((StepInfo)sender).StepValue);

            if (_ledZoneCoefficient.Coefficient == null)
            {
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveFlashCheckCoefFail);//校正系数检查失败
                ClearAllSteps();
                return;
            }

            OnCurrentStartStepEvent(sender, steps);
            // The flash write covers the current zone, not the module zone stored with the
            // coefficients. The end column and row are begin plus count, one past the last pixel.
            long result = _lctCorrection.LCT3_WriteFlash(_currentLedZoneInfo.PixelBegCol, _currentLedZoneInfo.PixelBegRow,
                _currentLedZoneInfo.PixelBegCol + _currentLedZoneInfo.PixelColCount, _currentLedZoneInfo.PixelBegRow + _currentLedZoneInfo.PixelRowCount);
            if (result != 0x00)
            {
                OnCurrentEndStepEvent(sender, steps, LctErr.ConvertToErrType((Nova.LCT.CorrectionProtocol.NetFreamResults)result));
                ClearAllSteps();
                return;
            }

            // The worker thread is blocked for ten seconds after a successful write, before
            // success is reported.
            Thread.Sleep(10000);

            OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSuccess);
        }

        /// <summary>
        /// 保存到数据库
        /// </summary>
        /// <param name="sender">保存到数据库的线程句柄</param>
        /// <param name="e">保存到数据库的步骤值</param>
        protected virtual void SaveToDatabase(object sender, EventArgs e)
        {
            StepsType steps = (StepsType)(((StepInfo)sender).StepValue);

            if (_ledZoneCoefficient.Coefficient == null)
            {
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveFlashCheckCoefFail);//校正系数检查失败
                ClearAllSteps();
                return;
            }

            {
                DBOperationType dbResult = DBOperationType.CabinetDB_Operate_Success;
                // The step fails without a start event when the full-screen database has not been
                // loaded.
                if (!_fullScreenAccessor.IsLoadDataBase)
                {

                    OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSaveDBCheckCoefFail);
                    ClearAllSteps();
                    return;
                }

                OnCurrentStartStepEvent(sender, steps);

                //按区域存储死灯位置到数据库
                List<DeadPixPos> deadList = new List<DeadPixPos>();

                // Red, green and blue dead LEDs are merged into one list, each tagged with its
                // colour. Null or empty lists add nothing.
                if (_zoneCorrectInfo.RdeadLedList != null && _zoneCorrectInfo.RdeadLedList.Count != 0)
                {
                    for (int m = 0; m < _zoneCorrectInfo.RdeadLedList.Count; m++)
                    {
                        deadList.Add(new DeadPixPos(_zoneCorrectInfo.RdeadLedList[m].X,
                            _zoneCorrectInfo.RdeadLedList[m].Y, LEDColorType.Red));
                    }
                }
                if (_zoneCorrectInfo.GdeadLedList != null && _zoneCorrectInfo.GdeadLedList.Count != 0)
                {
                    for (int m = 0; m < _zoneCorrectInfo.GdeadLedList.Count; m++)
                    {
                        deadList.Add(new DeadPixPos(_zoneCorrectInfo.GdeadLedList[m].X,
                            _zoneCorrectInfo.GdeadLedList[m].Y, LEDColorType.Green));
                    }
                }
                if (_zoneCorrectInfo.BdeadLedList != null && _zoneCorrectInfo.BdeadLedList.Count != 0)
                {
                    for (int m = 0; m < _zoneCorrectInfo.BdeadLedList.Count; m++)
                    {
                        deadList.Add(new DeadPixPos(_zoneCorrectInfo.BdeadLedList[m].X,
                            _zoneCorrectInfo.BdeadLedList[m].Y, LEDColorType.Blue));
                    }
                }

                if (deadList != null && deadList.Count != 0)
                {
                    // AddDeadLed is called only when at least one dead LED exists. A non-success
                    // result ends the step before any coefficients are written.
                    dbResult = _fullScreenAccessor.AddDeadLed(deadList);
                    deadList = null;
                    if (dbResult != DBOperationType.CabinetDB_Operate_Success)
                    {
                        OnCurrentEndStepEvent(sender, steps, DBErr.ConvertToErrType(dbResult));
                        ClearAllSteps();
                        return;
                    }
                }

                // Removing the completion handler before adding it keeps a single subscription
                // across repeated runs.
                _fullScreenAccessor.WriteCoefsCompletedEvent -= new WriteCompletedEventHandler(_fullScreenAccessor_WriteCoefsCompletedEvent);
                _fullScreenAccessor.WriteCoefsCompletedEvent += new WriteCompletedEventHandler(_fullScreenAccessor_WriteCoefsCompletedEvent);

                // The database takes inclusive last indices. For example, a module starting at
                // column 32 and 64 pixels wide is written as columns 32 to 95.
                dbResult = _fullScreenAccessor.WriteCoefficients(_ledZoneCoefficient.LedZone.AreaID,
                    _ledZoneCoefficient.LedZone.PixelBegCol,
                    _ledZoneCoefficient.LedZone.PixelBegRow,
                    _ledZoneCoefficient.LedZone.PixelBegCol + _ledZoneCoefficient.LedZone.PixelColCount - 1,
                    _ledZoneCoefficient.LedZone.PixelBegRow + _ledZoneCoefficient.LedZone.PixelRowCount - 1,
                    _ledZoneCoefficient.Coefficient);
                // On success this method raises no end-of-step event of its own. It returns with
                // the WriteCoefsCompletedEvent handler still subscribed.
                if (dbResult != DBOperationType.CabinetDB_Operate_Success)
                {
                    OnCurrentEndStepEvent(sender, steps, DBErr.ConvertToErrType(dbResult));
                    ClearAllSteps();
                    return;
                }
            }
        }

        /// <summary>
        /// 覆盖校正系数
        /// </summary>
        /// <param name="sender">覆盖校正系数的线程句柄</param>
        /// <param name="e">覆盖校正系数的步骤值</param>
        protected virtual void CancelCoef(object sender, EventArgs e)
        {
            StepsType steps = (StepsType)((StepInfo)sender).StepValue;

            OnCurrentStartStepEvent(sender, steps);
            // The LCT is asked to reload the coefficients of the current zone. The ends are begin
            // plus count, as in SaveToFlash.
            long ret = _lctCorrection.LCT3_SetReloadCoefficients(_currentLedZoneInfo.PixelBegCol, _currentLedZoneInfo.PixelBegRow,
                _currentLedZoneInfo.PixelBegCol + _currentLedZoneInfo.PixelColCount, _currentLedZoneInfo.PixelBegRow + _currentLedZoneInfo.PixelRowCount);
            if (ret != 0)
            {
                OnCurrentEndStepEvent(sender, steps, LctErr.ConvertToErrType((Nova.LCT.CorrectionProtocol.NetFreamResults)ret));
                ClearAllSteps();
            }
            else
            {
                Thread.Sleep(5000);//添加辅助相机移除调整屏挡光片时间
                OnCurrentEndStepEvent(sender, steps, (uint)CorrectErrType.EnumCorrectSuccess);
            }
        }
        #endregion 事件处理

        #region 透明传输相关操作函数的实现

        /// <summary>
        /// 计算出外部计算LED灯板新系数
        /// </summary>
        private float ComputeOutAvg(float coefValue, float baseValue)
        {
            // This derives the average outside the module from a whole-zone average and a module
            // average; the 0.1 keeps the divisor above zero when both areas match. For example,
            // zone 16 pixels at 1000 and module 4 pixels at 1200 give (16000 - 4800) / 12.1 ≈
            // 925.6.
            return (float)((coefValue * (_currentLedZoneInfo.PixelRowCount * _currentLedZoneInfo.PixelColCount) -
                baseValue * _currentModuleLedZoneInfo.PixelColCount * _currentModuleLedZoneInfo.PixelRowCount) /
                (_currentLedZoneInfo.PixelRowCount * _currentLedZoneInfo.PixelColCount -
                _currentModuleLedZoneInfo.PixelColCount * _currentModuleLedZoneInfo.PixelRowCount + 0.1));
        }

        private void InitCalibration()
        {
            // _calibrationCapture is the object handed to every single-colour manager that
            // FactorySingleColorManage creates, so these settings reach those managers through it.
            _calibrationCapture.IsTest = _isTest;
            _calibrationCapture.LctCorrection = _lctCorrection;
            _calibrationCapture.CameraProperys = _cameraProperys;
            _calibrationCapture.ICameraController = _iCameraController;
        }

        /// <summary>
        /// 创建一个单色管理类
        /// </summary>
        /// <param name="ledColorType">LED颜色类型</param>
        /// <returns>单色管理类</returns>
        private ISingleColorManage FactorySingleColorManage(ISingleColorManage singleColorManage, LEDColorType ledColorType,
            FilterWheelType filterWheelType)
        {
            int iNum;
            int jNum;
            ScreenViewInfo screenViewInfo;
            // A manager passed in is reconfigured and returned. Null creates a new one of the type
            // matching the camera kind.
            if (null == singleColorManage)
            {
                if (_isUseDigitalCamera)
                {
                    singleColorManage = new SingleColorManage(_calibrationCapture);
                }
                else
                {
                    singleColorManage = new QSISingleColorManage(_calibrationCapture);
                }
            }

            singleColorManage.IsEnableCalibration = true;

            singleColorManage.LedMoubleHeight = ledMoudleHeight;
            singleColorManage.LedMoudleWidth = ledMoudleWidth;
            singleColorManage.CameraInfo = _cameraInfo;
            singleColorManage.Config = _configInfo;
            singleColorManage.GapInfo = _gapInfo;

            iNum = 0; jNum = 0;
            // The current area ID is turned into a zero-based row and column within the subAreaRow
            // by subAreaCols layout.
            GetSubAreaLocation(_currentLedZoneInfo.AreaID, out iNum, out jNum);

            singleColorManage.PartitionRows = subAreaRow;
            singleColorManage.PartitionCols = subAreaCols;
            singleColorManage.CurrentPartRow = iNum;
            singleColorManage.CurrentPartCol = jNum;

            // The manager's partition values are copied back into fields. CreateCoef later resets
            // them to a 1x1 partition at 0,0.
            partitionCols = singleColorManage.PartitionCols;
            partitionRows = singleColorManage.PartitionRows;
            currentPartCol = singleColorManage.CurrentPartCol;
            currentPartRow = singleColorManage.CurrentPartRow;

            singleColorManage.LedZoneInfo = _currentLedZoneInfo;//设置当前的LED区域信息
            singleColorManage.IsMoudleSizeSame = _isMoudleSizeSame;
            // The screen view is sized from the visual-angle pixel counts and always starts at
            // position 0,0.
            screenViewInfo = new ScreenViewInfo();
            screenViewInfo.UintCol = _visualAngleInfo.PixelCol;
            screenViewInfo.UintRow = _visualAngleInfo.PixelRow;
            screenViewInfo.CurrentCol = 0;
            screenViewInfo.CurrentRow = 0;
            singleColorManage.ScreenViewInfo = screenViewInfo;
            singleColorManage.VisualAngleInfo = _visualAngleInfo;
            singleColorManage.ZoneCorrectInfo = _zoneCorrectInfo;

            singleColorManage.FileDirectory = _fileDirectory;
            singleColorManage.IsHasRectPoint = _isHasRectPoint;
            singleColorManage.RectPoint = _rectPoint;
            singleColorManage.FilterWheelType = filterWheelType;

            // Each colour takes its brightness from the matching camera LED settings. Any other
            // colour leaves LedColorType and Bright as they were on the manager.
            switch (ledColorType)
            {
                case LEDColorType.Blue:
                    singleColorManage.LedColorType = LEDColorType.Blue;
                    singleColorManage.Bright = _cameraProperys.BLed.lum;
                    break;
                case LEDColorType.Green:
                    singleColorManage.LedColorType = LEDColorType.Green;
                    singleColorManage.Bright = _cameraProperys.GLed.lum;
                    break;
                case LEDColorType.Red:
                    singleColorManage.LedColorType = LEDColorType.Red;
                    singleColorManage.Bright = _cameraProperys.RLed.lum;
                    break;
            }
            return singleColorManage;
        }

        /// <summary>
        /// 将亮度采集的结果和数据库的初始次数组联系更新
        /// </summary>
        private uint SaveRgbAndArea(LEDColorType ledColorType)
        {
            // 项目目录下 Lum、Area 中以区域编号命名的文件；测量数据缺失时不写
            FileDbOperation fileDbOperation = new FileDbOperation(_projectPath);
            switch (ledColorType)
            {
                case LEDColorType.Red:
                    return SaveRgbAndArea(fileDbOperation, ledColorType, _zoneCorrectInfo.RLum, _zoneCorrectInfo.RgLum,
                        _zoneCorrectInfo.RbLum, _zoneCorrectInfo.AreaRedInfo);
                case LEDColorType.Green:
                    return SaveRgbAndArea(fileDbOperation, ledColorType, _zoneCorrectInfo.GrLum, _zoneCorrectInfo.GLum,
                        _zoneCorrectInfo.GbLum, _zoneCorrectInfo.AreaGreenInfo);
                // Blue, and any colour other than red or green, uses the blue-row arrays and
                // AreaBlueInfo.
                default:
                    return SaveRgbAndArea(fileDbOperation, ledColorType, _zoneCorrectInfo.BrLum, _zoneCorrectInfo.BgLum,
                        _zoneCorrectInfo.BLum, _zoneCorrectInfo.AreaBlueInfo);
            }
        }

        private uint SaveRgbAndArea(FileDbOperation fileDbOperation, LEDColorType ledColorType, double[] rData,
            double[] gData, double[] bData, float[] areaData)
        {
            // If any of the four arrays is null, nothing is written and a capture failure code is
            // returned. Otherwise the result comes from FileDbOperation, keyed by the current area
            // ID.
            if (rData == null || gData == null || bData == null || areaData == null)
            {
                return (uint)CorrectErrType.EnumCorrectCaptureImageFail;
            }
            return fileDbOperation.SaveRgbAndArea(ledColorType, _currentLedZoneInfo.AreaID, rData, gData, bData, areaData);
        }

        private void GetSubAreaLocation(string num, out int iNum, out int jNum)
        {
            // A cabinet module correction always maps to row 0, column 0 without parsing the ID.
            if (IsCabinetCorrectModule)
            {
                iNum = 0;
                jNum = 0;
                return;
            }

            int numInt = int.Parse(num);

            // The area number is taken as 1-based in row-major order. For example, with 3 columns,
            // area 5 gives row (5 - 1) / 3 = 1 and column 5 - 3 - 1 = 1. A non-numeric ID makes
            // int.Parse throw, and zero columns makes the division throw.
            iNum = (numInt - 1) / subAreaCols;

            jNum = numInt - iNum * subAreaCols - 1;
        }

        /// <summary>
        /// Saves one colour's measurement under one filter through FileDbOperation: X goes to the
        /// R* files, Y to the G* files with the area, Z to the B* files (see ZoneCorrectInfo).
        /// </summary>
        private uint SaveXYZAndArea(LEDColorType ledColorType, FilterWheelType filterWheelType)
        {
            double[][] lum;
            switch (filterWheelType)
            {
                case FilterWheelType.X:
                    lum = new double[][] { _zoneCorrectInfo.RLum, _zoneCorrectInfo.RgLum, _zoneCorrectInfo.RbLum };
                    break;
                case FilterWheelType.Z:
                    lum = new double[][] { _zoneCorrectInfo.BrLum, _zoneCorrectInfo.BgLum, _zoneCorrectInfo.BLum };
                    break;
                default:
                    lum = new double[][] { _zoneCorrectInfo.GrLum, _zoneCorrectInfo.GLum, _zoneCorrectInfo.GbLum };
                    break;
            }
            // The colour index is 0 for red, 1 for green and 2 for blue; any other colour counts
            // as red. The same index picks the area array.
            int color = ledColorType == LEDColorType.Green ? 1 : (ledColorType == LEDColorType.Blue ? 2 : 0);
            float[] area = color == 0 ? _zoneCorrectInfo.AreaRedInfo : (color == 1 ? _zoneCorrectInfo.AreaGreenInfo : _zoneCorrectInfo.AreaBlueInfo);
            // Only the array for this colour must be present. The area is also required under the
            // Y filter, while other filters pass it on even if it is null.
            if (lum[color] == null || (filterWheelType == FilterWheelType.Y && area == null))
            {
                return (uint)CorrectErrType.EnumCorrectCaptureImageFail;
            }
            FileDbOperation fileDbOperation = new FileDbOperation(_projectPath);
            // Only the array at the colour's index is passed on and the other two are null. For
            // example, green under the X filter sends RgLum as the second array.
            return fileDbOperation.SaveXYZAndArea(ledColorType, filterWheelType, _currentLedZoneInfo.AreaID,
                color == 0 ? lum[0] : null, color == 1 ? lum[1] : null, color == 2 ? lum[2] : null, area);
        }

        #endregion //透明传输相关操作函数的实现

    }
}
