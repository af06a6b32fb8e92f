/*
 * Saves the results of a cabinet correction to the cabinet database through the assigned
 * ICabinetScreenAccessor. SaveToDatabase first checks that coefficients exist and that the
 * connection is open. When IsNewDb is set, it then writes a chain of per-cabinet records: measured
 * and target colours, average and module luminance, NMSE, measure ratio, curve coefficients, area
 * info, uniformity values, a new GUID and per-pixel luminance. It stops at the first failed write
 * and ends the step with that error. In both modes it then writes the correction coefficients and
 * raises the write-completed event, with private helpers reshaping base-class zone data into the
 * arrays each accessor call takes.
 */
using System;
using System.Collections.Generic;



using System.Data;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.CoefDataManage;
using Nova.Correct.HandleCorrectImg;
using Nova.Correct.DataConvert;


using Nova.Database;
using Nova.Correct.SingleColorHandle;
using Nova.Correct.Log;
using Nova.Correct.RGBAreaDataOper;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// Overrides only CreateCoef, which just calls the base, and SaveToDatabase; the zone,
    /// coefficient and correction-info fields it reads are inherited from ModuleCorrectManager.
    /// </summary>
    public class CabModuleCorrectManager : ModuleCorrectManager
    {
        #region 变量定义

        /// <summary>
        /// When false, SaveToDatabase skips the whole new-database block and writes only the
        /// coefficient record.
        /// </summary>
        private bool _isNewDb = false;
        /// <summary>
        /// 是否新数据库（单箱体-新（新数据库,新修正）,单箱体-旧（新数据库,老修正），多箱体-新（老数据库，新修正））
        /// </summary>
        public bool IsNewDb
        {
            get { return _isNewDb; }
            set { _isNewDb = value; }
        }

        /// <summary>
        /// Both maps are keyed by area ID; SaveToDatabase removes the current area's entries under
        /// _writeDBObj before writing pixel luminance, so no result from an earlier save of that
        /// area is left behind.
        /// </summary>
        private Dictionary<string, CabinetDBOperateResType> _dicWriteCoefDataResult = new Dictionary<string, CabinetDBOperateResType>();//子区域名也不要重了
        private Dictionary<string, CabinetDBOperateResType> _dicWriteLumDataResult = new Dictionary<string, CabinetDBOperateResType>();

        /// <summary>
        /// Lock object taken around changes to the two result maps above.
        /// </summary>
        private Object _writeDBObj = new Object();

        /// <summary>
        /// Copies of the zone's old per-pixel luminance per colour, laid out row by row over the
        /// current zone; they are kept between saves and reallocated only when the source length
        /// changes.
        /// </summary>
        private double[] _oldRedOrgLum = null;
        private double[] _oldGreenOrgLum = null;
        private double[] _oldBlueOrgLum = null;

        /// <summary>
        /// Passes the capture object straight to the base; the cabinet accessor is not set here.
        /// </summary>
        public CabModuleCorrectManager(ICalibrationCapture calibrationCapture)
            : base(calibrationCapture)
        {
        }

        #region ICabinetScreenAccessor
        /// <summary>
        /// SaveToDatabase reads this without a null check, so it must be assigned before any save
        /// runs.
        /// </summary>
        protected ICabinetScreenAccessor _cabinetScreenAccessor;
        public virtual ICabinetScreenAccessor CabinetScreenAccessor
        {
            get { return _cabinetScreenAccessor; }
            set { _cabinetScreenAccessor = value; }
        }
        #endregion


        #endregion

        #region 采集

        #region 修正计算

        /// <summary>
        /// 修正计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void CreateCoef(object sender, EventArgs e)
        {
            base.CreateCoef(sender, e);
        }
        #endregion

        #region 保存系数到数据库

        /// <summary>
        /// 保存系数到数据库
        /// </summary>
        protected override void SaveToDatabase(object sender, EventArgs e)
        {
            // sender must be a StepInfo; its StepValue gives the step type used in the start and
            // end events raised below.
            StepInfo info = sender as StepInfo;
            StepsType type = (StepsType)info.StepValue;

            // The two precondition failures end the step with an error and also call
            // ClearAllSteps; failures of later writes only end the step and return.
            if (_ledZoneCoefficient.Coefficient == null)
            {
                OnCurrentEndStepEvent(sender, type, (ushort)CorrectErrType.CoefValueError);
                ClearAllSteps();
                return;
            }

            if (_cabinetScreenAccessor.DBConnectionState != ConnectionState.Open)
            {
                OnCurrentEndStepEvent(sender, type, (ushort)CorrectErrType.DBErr_DBConnectFaild);
                ClearAllSteps();
                return;

            }

            // The start event fires only after both checks pass, so a failed precondition raises
            // an end event with no matching start.
            OnCurrentStartStepEvent(sender, type);
            CabinetDBOperateResType writeResult = CabinetDBOperateResType.Success;

            #region 新数据库信息存贮

            // Each write in this block returns early on failure, turning the accessor result into
            // an error code with DBErr.ConvertToErrType, so every later record and the coefficient
            // write are skipped.
            if (_isNewDb)
            {
                // Each standard colour becomes a CIE_XYZ whose first argument is the stored XYZ
                // value multiplied by its own y coordinate, followed by x and y unchanged; the
                // target colours below are built the same way.
                CIE_XYZ redLedCIEStan = new CIE_XYZ(_zoneCorrectInfo.RLedCIEStan.XYZ * _zoneCorrectInfo.RLedCIEStan.y, _zoneCorrectInfo.RLedCIEStan.x, _zoneCorrectInfo.RLedCIEStan.y);
                CIE_XYZ greenLedCIEStan = new CIE_XYZ(_zoneCorrectInfo.GLedCIEStan.XYZ * _zoneCorrectInfo.GLedCIEStan.y, _zoneCorrectInfo.GLedCIEStan.x, _zoneCorrectInfo.GLedCIEStan.y);
                CIE_XYZ blueLedCIEStan = new CIE_XYZ(_zoneCorrectInfo.BLedCIEStan.XYZ * _zoneCorrectInfo.BLedCIEStan.y, _zoneCorrectInfo.BLedCIEStan.x, _zoneCorrectInfo.BLedCIEStan.y);

                // Normal and SMG map across by name and any other mode becomes RDDI; the same
                // mapped mode is passed to both the measured-values and the targets write.
                Nova.Database.CorrectModeType correctModeType = Nova.Database.CorrectModeType.Normal;
                switch (_zoneCorrectInfo.CorrectModeType)
                {
                    case Nova.Correct.Application.CorrectModeType.Normal:
                        correctModeType = Nova.Database.CorrectModeType.Normal;
                        break;
                    case Nova.Correct.Application.CorrectModeType.SMG:
                        correctModeType = Nova.Database.CorrectModeType.SMG;
                        break;
                    default:
                        correctModeType = Nova.Database.CorrectModeType.RDDI;
                        break;
                }
                writeResult = _cabinetScreenAccessor.WriteCabMeasValues(_currentLedZoneInfo.AreaID, redLedCIEStan, greenLedCIEStan, blueLedCIEStan, correctModeType);
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }
                writeResult = _cabinetScreenAccessor.WriteCabinetAvgLum(_currentLedZoneInfo.AreaID, _zoneCorrectInfo.CabinetAvgLum, "0");
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }
                // NMSE and measure ratio are written only when their dictionaries hold exactly
                // three entries, otherwise they are skipped without a log; NMSE is keyed by the
                // strings "red", "green", "blue", the ratio by LEDColorType.
                if (_zoneCorrectInfo.DicCabinetNMSE.Count == 3)
                {
                    writeResult = _cabinetScreenAccessor.WriteCabinetNMSE(_currentLedZoneInfo.AreaID, _zoneCorrectInfo.DicCabinetNMSE["red"], _zoneCorrectInfo.DicCabinetNMSE["green"], _zoneCorrectInfo.DicCabinetNMSE["blue"], false);
                    if (writeResult != CabinetDBOperateResType.Success)
                    {
                        OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                        return;
                    }
                }
                if (_zoneCorrectInfo.DicCabinetMesasureRatio.Count == 3)
                {
                    writeResult = _cabinetScreenAccessor.WriteCabinetMeasureRatio(_currentLedZoneInfo.AreaID, _zoneCorrectInfo.DicCabinetMesasureRatio[LEDColorType.Red], _zoneCorrectInfo.DicCabinetMesasureRatio[LEDColorType.Green], _zoneCorrectInfo.DicCabinetMesasureRatio[LEDColorType.Blue]);
                    if (writeResult != CabinetDBOperateResType.Success)
                    {
                        OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                        return;
                    }
                }

                CIE_XYZ redLedCIEAim = new CIE_XYZ(_zoneCorrectInfo.RLedCIEAim.XYZ * _zoneCorrectInfo.RLedCIEAim.y, _zoneCorrectInfo.RLedCIEAim.x, _zoneCorrectInfo.RLedCIEAim.y);
                CIE_XYZ greenLedCIEAim = new CIE_XYZ(_zoneCorrectInfo.GLedCIEAim.XYZ * _zoneCorrectInfo.GLedCIEAim.y, _zoneCorrectInfo.GLedCIEAim.x, _zoneCorrectInfo.GLedCIEAim.y);
                CIE_XYZ blueLedCIEAim = new CIE_XYZ(_zoneCorrectInfo.BLedCIEAim.XYZ * _zoneCorrectInfo.BLedCIEAim.y, _zoneCorrectInfo.BLedCIEAim.x, _zoneCorrectInfo.BLedCIEAim.y);
                CIE_XYZ whiteLedCIEAim = new CIE_XYZ(_zoneCorrectInfo.WLedCIEAim.XYZ * _zoneCorrectInfo.WLedCIEAim.y, _zoneCorrectInfo.WLedCIEAim.x, _zoneCorrectInfo.WLedCIEAim.y);

                writeResult = _cabinetScreenAccessor.WriteCabTargets(_currentLedZoneInfo.AreaID, redLedCIEAim, greenLedCIEAim, blueLedCIEAim, whiteLedCIEAim, correctModeType);
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }

                // Passes pixel counts and pixels per module; WriteModLumsInToDB turns them into
                // module counts by integer division.
                writeResult = WriteModLumsInToDB(_currentLedZoneInfo.AreaID, _currentLedZoneInfo.PixelColCount, _currentLedZoneInfo.PixelRowCount, _currentLedZoneInfo.PixelColInMod, _currentLedZoneInfo.PixelRowInMod, _zoneCorrectInfo.CabinetModAvgLum);
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }

                writeResult = _cabinetScreenAccessor.WriteCabinetCurveCoef(_currentLedZoneInfo.AreaID, _zoneCorrectInfo.RedCurveCoef, _zoneCorrectInfo.GreenCurveCoef, _zoneCorrectInfo.BlueCurveCoef, false, _zoneCorrectInfo.CabinetCurveInfo);
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }

                // Length of the zero array added for a missing colour: the coefficient zone's
                // pixel count, so 32 columns by 32 rows gives 1024 entries.
                int areaLen = _ledZoneCoefficient.LedZone.PixelColCount * _ledZoneCoefficient.LedZone.PixelRowCount;
                // Runs only when some area info exists. A missing colour key is traced and filled
                // with zeros, a present key is replaced by the matching AreaRedInfo, AreaGreenInfo
                // or AreaBlueInfo, so all three colour keys exist afterwards as
                // WriteCabinetAreaInfo requires.
                if (_zoneCorrectInfo.DicAreaInfo.Count > 0)
                {

                    if (!_zoneCorrectInfo.DicAreaInfo.ContainsKey(LEDColorType.Red))
                    {
                        ErrMessageWrite.OutputTraceString("不存在红色面积信息");
                        _zoneCorrectInfo.DicAreaInfo.Add(LEDColorType.Red, new float[areaLen]);
                    }
                    else
                    {
                        _zoneCorrectInfo.DicAreaInfo[LEDColorType.Red] = _zoneCorrectInfo.AreaRedInfo;
                    }

                    if (!_zoneCorrectInfo.DicAreaInfo.ContainsKey(LEDColorType.Green))
                    {
                        ErrMessageWrite.OutputTraceString("不存在绿色面积信息");
                        _zoneCorrectInfo.DicAreaInfo.Add(LEDColorType.Green, new float[areaLen]);
                    }
                    else
                    {
                        _zoneCorrectInfo.DicAreaInfo[LEDColorType.Green] = _zoneCorrectInfo.AreaGreenInfo;
                    }

                    if (!_zoneCorrectInfo.DicAreaInfo.ContainsKey(LEDColorType.Blue))
                    {
                        ErrMessageWrite.OutputTraceString("不存在蓝色面积信息");
                        _zoneCorrectInfo.DicAreaInfo.Add(LEDColorType.Blue, new float[areaLen]);
                    }
                    else
                    {
                        _zoneCorrectInfo.DicAreaInfo[LEDColorType.Blue] = _zoneCorrectInfo.AreaBlueInfo;
                    }
                    writeResult = WriteCabinetAreaInfo(_currentLedZoneInfo.AreaID, _zoneCorrectInfo.DicAreaInfo);
                    if (writeResult != CabinetDBOperateResType.Success)
                    {
                        OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                        return;
                    }
                }

                List<CabinetUniformityInfo> unComputeValues = null;
                // The accessor fills the list through the ref argument.
                _cabinetScreenAccessor.GetUnComputeValue(ref unComputeValues);
                AnalyseMeasure analyseMeasure = new AnalyseMeasure();
                // Module grid counts round to nearest: 130 columns at 32 per module gives 4.06 +
                // 0.5, truncated to 4, and 144 gives 4.5 + 0.5 = 5; WriteModLumsInToDB truncates
                // instead.
                int modCols = (int)(1.0 * _currentLedZoneInfo.PixelColCount / _currentLedZoneInfo.PixelColInMod + 0.5);
                int modRows = (int)(1.0 * _currentLedZoneInfo.PixelRowCount / _currentLedZoneInfo.PixelRowInMod + 0.5);
                // For each uncomputed cabinet, each colour's value is replaced by GetA0 over that
                // module grid, and the updated list is written back in one call.
                for (int i = 0; i < unComputeValues.Count; i++)
                {
                    unComputeValues[i].RedSameValue = analyseMeasure.GetA0(unComputeValues[i].RedSameCabinet, modCols, modRows);
                    unComputeValues[i].GreenSameValue = analyseMeasure.GetA0(unComputeValues[i].GreenSameCabinet, modCols, modRows);
                    unComputeValues[i].BlueSameValue = analyseMeasure.GetA0(unComputeValues[i].BlueSameCabinet, modCols, modRows);
                }

                _cabinetScreenAccessor.WriteUnValueCabinet(unComputeValues);

                #region 存贮Guid

                // A new GUID is generated on every save that reaches this point, so the cabinet
                // gets a fresh identifier each time.
                writeResult = _cabinetScreenAccessor.WriteCabinetGuid(_currentLedZoneInfo.AreaID, Guid.NewGuid().ToString());
                if (writeResult != CabinetDBOperateResType.Success)
                {
                    OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }
                #endregion


                #region 写入前先清空保存结果的Dictionary
                // Taken under _writeDBObj so this removal does not interleave with other access to
                // the maps under the same lock.
                lock (_writeDBObj)
                {
                    if (_dicWriteCoefDataResult.ContainsKey(_currentLedZoneInfo.AreaID))
                    {
                        _dicWriteCoefDataResult.Remove(_currentLedZoneInfo.AreaID);
                    }
                    if (_dicWriteLumDataResult.ContainsKey(_currentLedZoneInfo.AreaID))
                    {
                        _dicWriteLumDataResult.Remove(_currentLedZoneInfo.AreaID);
                    }
                }
                #endregion

                #region 像素点亮度存贮

                // The buffer is reallocated only when missing or of a different length, then the
                // zone's array is copied in, so WritePixelLum reads a snapshot taken here; green
                // and blue follow the same rule.
                if (_oldRedOrgLum == null || _oldRedOrgLum.Length != _zoneCorrectInfo.OldRedOrgLum.Length)
                {
                    _oldRedOrgLum = new double[_zoneCorrectInfo.OldRedOrgLum.Length];
                }
                _zoneCorrectInfo.OldRedOrgLum.CopyTo(_oldRedOrgLum, 0);

                if (_oldGreenOrgLum == null || _oldGreenOrgLum.Length != _zoneCorrectInfo.OldGreenOrgLum.Length)
                {
                    _oldGreenOrgLum = new double[_zoneCorrectInfo.OldGreenOrgLum.Length];
                }
                _zoneCorrectInfo.OldGreenOrgLum.CopyTo(_oldGreenOrgLum, 0);

                if (_oldBlueOrgLum == null || _oldBlueOrgLum.Length != _zoneCorrectInfo.OldBlueOrgLum.Length)
                {
                    _oldBlueOrgLum = new double[_zoneCorrectInfo.OldBlueOrgLum.Length];
                }
                _zoneCorrectInfo.OldBlueOrgLum.CopyTo(_oldBlueOrgLum, 0);

                // Uses the coefficient zone's area ID, whereas the earlier writes in this block
                // use the current zone's ID.
                writeResult = WritePixelLum(_ledZoneCoefficient.LedZone.AreaID);

                if (writeResult != CabinetDBOperateResType.Success)
                {
                    ErrMessageWrite.OutputTraceString("调用写入亮度失败。。。。。。。。。。。");
                    // Traces the failure and reports it under StepsType.CanshuBieping, not the
                    // step type read from sender.
                    OnCurrentEndStepEvent(sender, StepsType.CanshuBieping, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                    return;
                }
                #endregion


            }
            #endregion


            #region 修正系数存贮

            // The record holds an inclusive pixel range from the coefficient zone: a start column
            // of 64 with 32 columns gives an end column of 64 + 32 − 1 = 95; the cabinet name is
            // that zone's area ID.
            Nova.Database.CabinetScreenAccessor.CabinetCoefsInfo cabinetCoefInfo = new Nova.Database.CabinetScreenAccessor.CabinetCoefsInfo();
            cabinetCoefInfo.BegPixCol = _ledZoneCoefficient.LedZone.PixelBegCol;
            cabinetCoefInfo.BegPixRow = _ledZoneCoefficient.LedZone.PixelBegRow;
            cabinetCoefInfo.EndPixCol = _ledZoneCoefficient.LedZone.PixelBegCol + _ledZoneCoefficient.LedZone.PixelColCount - 1;
            cabinetCoefInfo.EndPixRow = _ledZoneCoefficient.LedZone.PixelBegRow + _ledZoneCoefficient.LedZone.PixelRowCount - 1;
            cabinetCoefInfo.CabinetName = _ledZoneCoefficient.LedZone.AreaID;

            cabinetCoefInfo.Coefficients = _ledZoneCoefficient.Coefficient;

            // Runs in both the old and the new database mode.
            writeResult = _cabinetScreenAccessor.WriteModuleCoficient(cabinetCoefInfo);
            if (writeResult != CabinetDBOperateResType.Success)
            {
                OnCurrentEndStepEvent(sender, type, Nova.Correct.Application.DBErr.ConvertToErrType(writeResult));
                return;
            }
            #endregion

            // Raised only when every write above succeeded; it carries a newly constructed
            // ZoneBaseInfo rather than the saved zone.
            OnWriteCoefsCompleted(sender, new WriteCompletedEventArgs(DBOperationType.WriteCoefs, new ZoneBaseInfo()));

        }


        /// <summary>
        /// 写入区域像素点亮度信息        
        /// </summary>
        /// <returns></returns>
        private CabinetDBOperateResType WritePixelLum(string cabinetName)
        {

            // Three entries per pixel of the coefficient zone, interleaved red, green, blue, so a
            // 32 by 32 zone needs 3072; only Lum is set on each entry.
            CIE_XYZ[] pixelLums = new CIE_XYZ[(_ledZoneCoefficient.LedZone.PixelRowCount * _ledZoneCoefficient.LedZone.PixelColCount) * 3];

            int curPos = 0;
            int writePos = 0;
            // The loops use the coefficient zone's offset inside the current zone, and the index
            // uses the current zone's width as the row stride (the luminance arrays cover the
            // current zone).
            for (int i = (_ledZoneCoefficient.LedZone.PixelBegRow - _currentLedZoneInfo.PixelBegRow); i < (_ledZoneCoefficient.LedZone.PixelBegRow + _ledZoneCoefficient.LedZone.PixelRowCount - _currentLedZoneInfo.PixelBegRow); i++)
            {
                // writePos grows by three per pixel in row-major order, so the output stays dense
                // however the zone sits inside the current zone.
                for (int j = (_ledZoneCoefficient.LedZone.PixelBegCol - _currentLedZoneInfo.PixelBegCol); j < (_ledZoneCoefficient.LedZone.PixelBegCol + _ledZoneCoefficient.LedZone.PixelColCount - _currentLedZoneInfo.PixelBegCol); j++)
                {
                    // With a current zone 256 pixels wide starting at row 0, column 0, and a
                    // coefficient zone starting at row 64, column 128, the first pixel has i = 64,
                    // j = 128 and curPos = 64 × 256 + 128 = 16512.
                    curPos = (i * _currentLedZoneInfo.PixelColCount + j);
                    pixelLums[writePos].Lum = _oldRedOrgLum[curPos];
                    writePos++;
                    pixelLums[writePos].Lum = _oldGreenOrgLum[curPos];
                    writePos++;
                    pixelLums[writePos].Lum = _oldBlueOrgLum[curPos];
                    writePos++;
                }
            }

            // Writes with zone-local bounds 0..cols−1 and 0..rows−1 under the given cabinet name,
            // not screen positions, and returns the accessor's result unchanged.
            CabinetDBOperateResType ret = _cabinetScreenAccessor.WriteCabMeasures(cabinetName, 0, 0, _ledZoneCoefficient.LedZone.PixelColCount - 1, _ledZoneCoefficient.LedZone.PixelRowCount - 1, pixelLums);
            pixelLums = null;
            return ret;
        }

        /// <summary>
        /// 写入基色面积信息到数据库
        /// </summary>
        /// <param name="cabinetName"></param>
        /// <param name="dicAreaInfo"></param>
        /// <returns></returns>
        private CabinetDBOperateResType WriteCabinetAreaInfo(string cabinetName, Dictionary<LEDColorType, float[]> dicAreaInfo)
        {
            // An empty or whitespace name, or a map without exactly three entries, is rejected as
            // ReadWriteValueIsOverRange before anything is written.
            if (cabinetName.Trim() == string.Empty)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            if (dicAreaInfo.Count != 3)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            CabinetAreaInfo cabinetAreaInfo = new CabinetAreaInfo();
            // All three arrays take the red array's length, and the loop below indexes green and
            // blue by the same positions.
            cabinetAreaInfo.CabinetRedArea = new double[dicAreaInfo[LEDColorType.Red].Length];
            cabinetAreaInfo.CabinetGreenArea = new double[dicAreaInfo[LEDColorType.Red].Length];
            cabinetAreaInfo.CabinetBlueArea = new double[dicAreaInfo[LEDColorType.Red].Length];

            for (int i = 0; i < dicAreaInfo[LEDColorType.Red].Length; i++)//此处注意位置关系！！！！
            {
                // Each float is rounded to four decimals into a double, e.g. 0.123456 becomes
                // 0.1235.
                cabinetAreaInfo.CabinetRedArea[i] = Math.Round(dicAreaInfo[LEDColorType.Red][i], 4);
                cabinetAreaInfo.CabinetGreenArea[i] = Math.Round(dicAreaInfo[LEDColorType.Green][i], 4);
                cabinetAreaInfo.CabinetBlueArea[i] = Math.Round(dicAreaInfo[LEDColorType.Blue][i], 4);
            }

            cabinetAreaInfo.CabinetName = cabinetName;
            return _cabinetScreenAccessor.WriteCabinetAreaInfo(cabinetName, cabinetAreaInfo);
        }

        /// <summary>
        /// 写入区域的修正模组亮度信息        
        /// </summary>
        /// <returns></returns>
        private CabinetDBOperateResType WriteModLumsInToDB(string cabinetName, int pixleCol, int pixelRow, int modCols, int modRows, Dictionary<string, UInt32[]> cabinetModAvgLum)
        {
            // Invalid input returns ReadWriteValueIsOverRange without writing; the map needs at
            // least three entries, and the indexer lookups below need the keys "red", "green" and
            // "blue".
            if (cabinetName.Trim() == string.Empty)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            if (cabinetModAvgLum == null || cabinetModAvgLum.Count < 3)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }

            // The parameters arrive as pixels per module and are overwritten with module counts by
            // integer division: 128 pixel columns at 32 per module gives 4, and 130 also gives 4.
            modCols = pixleCol / modCols;
            modRows = pixelRow / modRows;

            // Colours are written red, green, blue; the first failing write returns its result and
            // skips the rest, while a null array is only traced and the next colour is still
            // tried, so Success can come back with a colour unwritten.
            if (cabinetModAvgLum.Count > 0 && cabinetModAvgLum["red"] != null)
            {

                CabinetDBOperateResType operateResult = _cabinetScreenAccessor.WriteCabModLum(cabinetName,LEDColorType.Red, modCols, modRows, cabinetModAvgLum["red"]);

                if (operateResult != CabinetDBOperateResType.Success)
                {
                    return operateResult;
                }

            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:Tab_Correct---GetOriginalModLum:RedLum-------Error!!!!");
            }

            if (cabinetModAvgLum.Count > 0 && cabinetModAvgLum["green"] != null)
            {
                CabinetDBOperateResType operateResult = _cabinetScreenAccessor.WriteCabModLum(cabinetName, LEDColorType.Green, modCols, modRows, cabinetModAvgLum["green"]);

                if (operateResult != CabinetDBOperateResType.Success)
                {
                    return operateResult;
                }


            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:Tab_Correct---GetOriginalModLum:GreenLum-------Error!!!!");
            }

            if (cabinetModAvgLum.Count > 0 && cabinetModAvgLum["blue"] != null)
            {
                CabinetDBOperateResType operateResult = _cabinetScreenAccessor.WriteCabModLum(cabinetName, LEDColorType.Blue, modCols, modRows, cabinetModAvgLum["blue"]);

                if (operateResult != CabinetDBOperateResType.Success)
                {
                    return operateResult;
                }


            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + ">>>>>>:Tab_Correct---GetOriginalModLum:BlueLum-------Error!!!!");
            }

            return CabinetDBOperateResType.Success;
        }

        #endregion

        #endregion
    }
}
