/*
 * Turns per-LED measurements for one zone into 3×3 colour-correction coefficients. CreateCoef is
 * the single entry point. It checks the inputs, flags dead LEDs and scales relative brightness to
 * the standard, then builds a measured matrix per LED. Next it writes the pre-correction measures
 * and per-colour NMSE into ZoneCorrectInfo and lets SetTargetEvent handlers adjust the targets.
 * Finally it inverts the matrices and packs them into coef. Callers must set CurrentLedZoneInfo
 * and ZoneCorrectInfo first, and both ZoneCorrectInfo and the public dead lists are read and
 * overwritten during a call. MeasuredLum and MeasuredXYZ are virtual so that derived classes can
 * supply other measurements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Nova.Correct.Algorithm;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.CoefDataManage.Model;
using Nova.Correct.Log;
using Nova.Correct.RegularCalibration;
using Nova.Correct.SingleColorHandle;

namespace Nova.Correct.CoefDataManage
{
    /// <summary>
    /// 数码相机的系数生成。每个基色测得的是各灯点的相对亮度（ZoneCorrectInfo 的 RLum、GLum、BLum），
    /// 按区域内正常灯点的平均亮度等于标准亮度换算成绝对亮度，色坐标取标准值；
    /// 每个灯点的系数为 (目标矩阵 × 测量矩阵的逆)的转置（矩阵一行为一个基色的 X、Y、Z），乘 4096 后取整，
    /// 先行后列存 9 个。亮度低于该颜色中值 DEADRATIO 倍或面积为 0 的灯点记为死灯，保持"不校正"（对角 4096）。
    /// </summary>
    public class CreatCoefManager : ICreatCoefManager
    {
        /// <summary>
        /// 系数 1.0
        /// </summary>
        public const ushort UNITCOEF = 4096;
        /// <summary>
        /// 亮度低于该颜色灯点亮度中值的这一比例即为死灯
        /// </summary>
        public const double DEADRATIO = 0.2;
        /// <summary>
        /// 箱体数据库中红、绿、蓝的键（DicCabinetNMSE、CabinetModAvgLum）
        /// </summary>
        private static readonly string[] ColorKeys = { "red", "green", "blue" };

        private bool _isCabinetCorrectModule;
        private LedZoneInfo _moudleLedZone;
        private GapInfo _gapInfo;
        private LedZoneInfo _currentLedZoneInfo;
        /// <summary>
        /// Partition and sub-area sizes default to 1×1, with the current partition at (0, 0).
        /// </summary>
        private int _subAreaCols = 1;
        private int _subAreaRow = 1;
        private int _partitionCols = 1;
        private int _partitionRows = 1;
        private int _currentPartCol;
        private int _currentPartRow;
        /// <summary>
        /// When false, CreateCoef leaves ListLxy as it was after any earlier call.
        /// </summary>
        private bool _isNeedLxy;
        private ConfigInfo _configInfo;
        private bool _isUseNewSurface;
        private VisualAngleInfo _visualAngleInfo;
        private ZoneCorrectInfo _zoneCorrectInfo;
        /// <summary>
        /// Replaced with a new list each time CreateCoef runs with IsNeedLxy set, so references
        /// taken earlier keep the old data.
        /// </summary>
        private List<float[]> _listLxy = new List<float[]>();
        /// <summary>
        /// Indexes into the zone in row-major order (i = row·cols + col). Each list is cleared and
        /// refilled by every CreateCoef call that passes the input checks, and the properties
        /// expose these same list instances.
        /// </summary>
        private List<int> _redListDead = new List<int>();
        private List<int> _greenListDead = new List<int>();
        private List<int> _blueListDead = new List<int>();

        public event SetTargetEventHandler SetTargetEvent;
        public event SingleNMSEResultHandler SingleNMSEResult;

        #region 属性
        public bool IsCabinetCorrectModule
        {
            get { return _isCabinetCorrectModule; }
            set { _isCabinetCorrectModule = value; }
        }
        public LedZoneInfo MoudleLedZone
        {
            get { return _moudleLedZone; }
            set { _moudleLedZone = value; }
        }
        public GapInfo GapInfo
        {
            get { return _gapInfo; }
            set { _gapInfo = value; }
        }
        public LedZoneInfo CurrentLedZoneInfo
        {
            get { return _currentLedZoneInfo; }
            set { _currentLedZoneInfo = value; }
        }
        public int SubAreaCols
        {
            get { return _subAreaCols; }
            set { _subAreaCols = value; }
        }
        public int SubAreaRow
        {
            get { return _subAreaRow; }
            set { _subAreaRow = value; }
        }
        public int PartitionCols
        {
            get { return _partitionCols; }
            set { _partitionCols = value; }
        }
        public int PartitionRows
        {
            get { return _partitionRows; }
            set { _partitionRows = value; }
        }
        public int CurrentPartCol
        {
            get { return _currentPartCol; }
            set { _currentPartCol = value; }
        }
        public int CurrentPartRow
        {
            get { return _currentPartRow; }
            set { _currentPartRow = value; }
        }
        public bool IsNeedLxy
        {
            get { return _isNeedLxy; }
            set { _isNeedLxy = value; }
        }
        public ConfigInfo ConfigInfo
        {
            get { return _configInfo; }
            set { _configInfo = value; }
        }
        public bool IsUseNewSurface
        {
            get { return _isUseNewSurface; }
            set { _isUseNewSurface = value; }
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
        public List<float[]> ListLxy
        {
            get { return _listLxy; }
        }
        public List<int> RedListDead
        {
            get { return _redListDead; }
        }
        public List<int> GreenListDead
        {
            get { return _greenListDead; }
        }
        public List<int> BlueListDead
        {
            get { return _blueListDead; }
        }
        #endregion

        public CreatCoefResult CreateCoef(LumChomInfo redStan, LumChomInfo greenStan, LumChomInfo blueStan,
            LumChomInfo redTarget, LumChomInfo greenTarget, LumChomInfo blueTarget, ref LedZoneCoefficient coef)
        {
            LumChomInfo[] stan = { redStan, greenStan, blueStan };
            // Fails before touching any state when the zone, the measurements, the output object
            // or the standards are missing. IsUsable also requires Cx + Cy < 1 so that z stays
            // positive.
            if (_currentLedZoneInfo == null || _zoneCorrectInfo == null || coef == null || !IsUsable(stan))
            {
                return CreatCoefResult.CreatCoefFailOfCorrect;
            }
            int cols = _currentLedZoneInfo.PixelColCount, rows = _currentLedZoneInfo.PixelRowCount;
            int count = cols * rows;

            // 各基色的测量亮度（Y）与面积
            double[][] lum = new double[3][];
            // Area arrays are optional: a null or wrong-length array only disables the zero-area
            // dead test for that colour.
            float[][] area = { _zoneCorrectInfo.AreaRedInfo, _zoneCorrectInfo.AreaGreenInfo, _zoneCorrectInfo.AreaBlueInfo };
            for (int color = 0; color < 3; color++)
            {
                lum[color] = MeasuredLum(color);
                // Each colour must supply exactly one brightness per LED of the zone, which is
                // cols × rows values.
                if (lum[color] == null || lum[color].Length != count)
                {
                    return CreatCoefResult.CreatCoefFailOfCaptureImage;
                }
            }

            // 死灯：比中值暗得多或没有亮像素
            bool[][] dead = new bool[3][];
            List<int>[] deadLists = { _redListDead, _greenListDead, _blueListDead };
            List<Point>[] deadPositions = { new List<Point>(), new List<Point>(), new List<Point>() };
            double[] scale = new double[3];
            for (int color = 0; color < 3; color++)
            {
                deadLists[color].Clear();
                dead[color] = new bool[count];
                // Median takes the upper middle element, so four LEDs of 1, 2, 3 and 4 give a
                // median of 3 and a dead limit of 0.6; a value equal to the limit counts as dead.
                double median = Median(lum[color]);
                double sum = 0;
                int alive = 0;
                for (int i = 0; i < count; i++)
                {
                    dead[color][i] = lum[color][i] <= DEADRATIO * median
                        || (area[color] != null && area[color].Length == count && area[color][i] <= 0);
                    if (dead[color][i])
                    {
                        deadLists[color].Add(i);
                        // Dead positions are screen coordinates. With PixelBegCol 100, PixelBegRow
                        // 50 and cols 4, index 6 maps to (102, 51).
                        deadPositions[color].Add(new Point(_currentLedZoneInfo.PixelBegCol + i % cols, _currentLedZoneInfo.PixelBegRow + i / cols));
                    }
                    else
                    {
                        sum += lum[color][i];
                        alive++;
                    }
                }
                // Every LED dead, or a non-positive total, leaves nothing to scale by. Otherwise
                // the scale maps the mean of the alive LEDs onto the standard: a standard of 500
                // over a mean of 250 gives 2, so a relative 300 becomes 600.
                if (alive == 0 || sum <= 0)
                {
                    return CreatCoefResult.CreatCoefFailOfCaptureImage;
                }
                // 正常灯点的平均亮度即为标准亮度
                scale[color] = stan[color].Lum / (sum / alive);
            }
            // These lists are replaced even if coefficient generation later fails.
            _zoneCorrectInfo.RdeadLedList = deadPositions[0];
            _zoneCorrectInfo.GdeadLedList = deadPositions[1];
            _zoneCorrectInfo.BdeadLedList = deadPositions[2];

            // 每个灯点的测量矩阵
            double[][,] measured = new double[count][,];
            // Row `color` of each matrix holds that primary's X, Y and Z. Dead LEDs get a matrix
            // too, because StoreCabinetMeasures and ListLxy report them, but that matrix is never
            // inverted.
            for (int i = 0; i < count; i++)
            {
                measured[i] = new double[3, 3];
                for (int color = 0; color < 3; color++)
                {
                    double[] xyz = MeasuredXYZ(color, i, scale[color], stan[color]);
                    for (int k = 0; k < 3; k++)
                    {
                        measured[i][color, k] = xyz[k];
                    }
                }
            }

            // For each colour there is one float[count·3] holding (Y, x, y) per LED, red first. A
            // zero or negative XYZ sum gives chromaticity 0.
            if (_isNeedLxy)
            {
                _listLxy = new List<float[]>();
                for (int color = 0; color < 3; color++)
                {
                    float[] lxy = new float[count * 3];
                    for (int i = 0; i < count; i++)
                    {
                        double x = measured[i][color, 0], y = measured[i][color, 1], z = measured[i][color, 2];
                        double total = x + y + z;
                        lxy[i * 3] = (float)y;
                        lxy[i * 3 + 1] = total > 0 ? (float)(x / total) : 0f;
                        lxy[i * 3 + 2] = total > 0 ? (float)(y / total) : 0f;
                    }
                    _listLxy.Add(lxy);
                }
            }

            // Runs before SetTargetEvent so that handlers see this zone's measures.
            StoreCabinetMeasures(measured);
            for (int color = 0; color < 3; color++)
            {
                // NMSE uses the unscaled brightness, which gives the same ratios to the mean. It
                // writes into DicCabinetNMSE, which must already exist, under the red, green and
                // blue keys.
                double nmse = Nmse(lum[color], dead[color]);
                _zoneCorrectInfo.DicCabinetNMSE[ColorKeys[color]] = nmse;
                OnSingleNMSEResult(color, nmse);
            }

            // 处理者可在此按测得的 L、x、y 修改 ZoneCorrectInfo 中的目标值
            if (SetTargetEvent != null)
            {
                // Called synchronously with no arguments; handlers work through the shared
                // ZoneCorrectInfo.
                SetTargetEvent();
            }
            LumChomInfo[] target = { redTarget, greenTarget, blueTarget };
            // Targets set on ZoneCorrectInfo override the passed-in targets only when all three
            // are present; a partial set is ignored.
            if (_zoneCorrectInfo.RLedCIEAim != null && _zoneCorrectInfo.GLedCIEAim != null && _zoneCorrectInfo.BLedCIEAim != null)
            {
                target = new LumChomInfo[] { ToLumChom(_zoneCorrectInfo.RLedCIEAim), ToLumChom(_zoneCorrectInfo.GLedCIEAim),
                    ToLumChom(_zoneCorrectInfo.BLedCIEAim) };
            }
            if (!IsUsable(target))
            {
                return CreatCoefResult.CreatCoefFailOfCorrect;
            }
            double[,] targetMatrix = new double[3, 3];
            for (int color = 0; color < 3; color++)
            {
                double[] xyz = ColorMatrix.XYZFromLxy(target[color].Lum, target[color].Cx, target[color].Cy);
                for (int k = 0; k < 3; k++)
                {
                    targetMatrix[color, k] = xyz[k];
                }
            }

            ushort[] coefficient = new ushort[count * 9];
            int corrected = 0;
            for (int i = 0; i < count; i++)
            {
                // A LED that is dead in any colour, or whose matrix Inverse rejects with null,
                // gets the identity: 4096 at positions 0, 4 and 8, with the zeros the array
                // already holds elsewhere.
                double[,] inverse = dead[0][i] || dead[1][i] || dead[2][i] ? null : ColorMatrix.Inverse(measured[i]);
                if (inverse == null)
                {
                    coefficient[i * 9] = UNITCOEF;
                    coefficient[i * 9 + 4] = UNITCOEF;
                    coefficient[i * 9 + 8] = UNITCOEF;
                    continue;
                }
                // Because of the transpose, coefficient[i·9 + r·3 + c] holds (target × inverse)[c,
                // r]. If a LED's matrix equals the target, the product is the identity and the
                // diagonal is 4096. If the matrix is exactly twice the target, the product is half
                // the identity and the diagonal becomes 2048.
                double[,] matrix = ColorMatrix.Transpose(ColorMatrix.Multiply(targetMatrix, inverse));
                for (int k = 0; k < 9; k++)
                {
                    // Rounds and clamps into 0..65535, so negative cross terms are stored as 0.
                    coefficient[i * 9 + k] = (ushort)Math.Max(0, Math.Min(ushort.MaxValue, Math.Round(matrix[k / 3, k % 3] * UNITCOEF)));
                }
                corrected++;
            }
            // With no LED corrected, coef is left untouched, although ZoneCorrectInfo, the dead
            // lists and the NMSE results have already been written.
            if (corrected == 0)
            {
                return CreatCoefResult.CreatCoefFailOfCreatCoef;
            }
            coef.Coefficient = coefficient;
            ErrMessageWrite.OutputTraceString(string.Format("生成系数：{0} 个灯点，死灯 红{1} 绿{2} 蓝{3}", count,
                _redListDead.Count, _greenListDead.Count, _blueListDead.Count));
            return CreatCoefResult.CreatCoefSucceed;
        }

        /// <summary>
        /// 一个基色各灯点测得的相对亮度：数码相机为该颜色灯点在相机同色通道的亮度
        /// </summary>
        protected virtual double[] MeasuredLum(int color)
        {
            // Any colour index other than 0 or 1 is read as blue.
            switch (color)
            {
                case 0:
                    return _zoneCorrectInfo.RLum;
                case 1:
                    return _zoneCorrectInfo.GLum;
                default:
                    return _zoneCorrectInfo.BLum;
            }
        }

        /// <summary>
        /// 灯点 index 的一个基色的 X、Y、Z：数码相机取标准色坐标，亮度为测得的相对亮度乘 scale
        /// </summary>
        protected virtual double[] MeasuredXYZ(int color, int index, double scale, LumChomInfo stan)
        {
            // Reads MeasuredLum on each call, so a derived MeasuredLum override also changes this
            // result unless MeasuredXYZ is overridden too.
            return ColorMatrix.XYZFromLxy(MeasuredLum(color)[index] * scale, stan.Cx, stan.Cy);
        }

        /// <summary>
        /// 校正前的测量值写入 ZoneCorrectInfo（CabModuleCorrectManager 存入箱体数据库）：每个灯点各基色的亮度 Y
        /// （OldRedOrgLum …，负值记为 0），箱体平均亮度（灯点红、绿、蓝亮度之和的平均），以及区域按 PixelColInMod×PixelRowInMod
        /// 分成的每块模组各基色的平均亮度（CabinetModAvgLum，先行后列；模组数为整除，与写入数据库时相同）
        /// </summary>
        private void StoreCabinetMeasures(double[][,] measured)
        {
            int count = measured.Length, cols = _currentLedZoneInfo.PixelColCount, rows = _currentLedZoneInfo.PixelRowCount;
            double[][] orgLum = { new double[count], new double[count], new double[count] };
            double sum = 0;
            for (int i = 0; i < count; i++)
            {
                for (int color = 0; color < 3; color++)
                {
                    // Column 1 of each row is Y, the primary's brightness.
                    orgLum[color][i] = Math.Max(0, measured[i][color, 1]);
                    sum += orgLum[color][i];
                }
            }
            _zoneCorrectInfo.OldRedOrgLum = orgLum[0];
            _zoneCorrectInfo.OldGreenOrgLum = orgLum[1];
            _zoneCorrectInfo.OldBlueOrgLum = orgLum[2];
            // Sums red, green and blue over all LEDs before dividing by count, so this is the mean
            // per-LED R+G+B, not a per-colour mean.
            _zoneCorrectInfo.CabinetAvgLum = sum / count;

            int colInMod = _currentLedZoneInfo.PixelColInMod, rowInMod = _currentLedZoneInfo.PixelRowInMod;
            // Integer division drops partial modules: 70 columns with 32-column modules give 2
            // module columns, and the last 6 columns are left out of the module averages.
            int modCols = colInMod > 0 ? cols / colInMod : 0, modRows = rowInMod > 0 ? rows / rowInMod : 0;
            // Cleared first so that a zone without a module size ends with null rather than a
            // previous zone's averages.
            _zoneCorrectInfo.CabinetModAvgLum = null;
            if (modCols == 0 || modRows == 0)
            {
                return;
            }
            Dictionary<string, uint[]> modAvgLum = new Dictionary<string, uint[]>();
            for (int color = 0; color < 3; color++)
            {
                uint[] values = new uint[modCols * modRows];
                for (int m = 0; m < values.Length; m++)
                {
                    double total = 0;
                    for (int r = 0; r < rowInMod; r++)
                    {
                        for (int c = 0; c < colInMod; c++)
                        {
                            // Module m sits at module row m / modCols and module column m %
                            // modCols. With cols 8, 4×2 modules and modCols 2, m = 3 starts at
                            // pixel (2·8) + 4 = 20.
                            total += orgLum[color][(m / modCols * rowInMod + r) * cols + m % modCols * colInMod + c];
                        }
                    }
                    // Math.Round uses banker's rounding here, so a mean of 2.5 is stored as 2.
                    values[m] = (uint)Math.Round(total / (colInMod * rowInMod));
                }
                modAvgLum.Add(ColorKeys[color], values);
            }
            _zoneCorrectInfo.CabinetModAvgLum = modAvgLum;
        }

        private static bool IsUsable(LumChomInfo[] values)
        {
            foreach (LumChomInfo value in values)
            {
                if (value == null || value.Lum <= 0 || value.Cx <= 0 || value.Cy <= 0 || value.Cx + value.Cy >= 1)
                {
                    return false;
                }
            }
            return true;
        }

        private static LumChomInfo ToLumChom(LedCIEInfo info)
        {
            LumChomInfo lumChom = new LumChomInfo();
            // Gives Y = (X+Y+Z)·y when XYZ holds the tristimulus sum; for example, XYZ 1000 and y
            // 0.3 give Lum 300.
            lumChom.Lum = info.XYZ * info.y;
            lumChom.Cx = info.x;
            lumChom.Cy = info.y;
            return lumChom;
        }

        private static double Median(double[] values)
        {
            double[] sorted = (double[])values.Clone();
            Array.Sort(sorted);
            // Returns the upper middle element for an even length, and sorting a copy keeps the
            // caller's array order.
            return sorted[sorted.Length / 2];
        }

        /// <summary>
        /// 正常灯点亮度与其平均值之比减一的平方的平均
        /// </summary>
        private static double Nmse(double[] lum, bool[] dead)
        {
            // Expects at least one alive LED, which CreateCoef has already checked. Alive values
            // 90 and 110 give a mean of 100 and an NMSE of (0.01 + 0.01) / 2 = 0.01.
            double sum = 0;
            int alive = 0;
            for (int i = 0; i < lum.Length; i++)
            {
                if (!dead[i])
                {
                    sum += lum[i];
                    alive++;
                }
            }
            double mean = sum / alive, error = 0;
            for (int i = 0; i < lum.Length; i++)
            {
                if (!dead[i])
                {
                    error += (lum[i] / mean - 1) * (lum[i] / mean - 1);
                }
            }
            return error / alive;
        }

        private void OnSingleNMSEResult(int color, double nmse)
        {
            if (SingleNMSEResult != null)
            {
                // Only ColorType is filled: index 0, 1 or 2 is cast to the matching LEDColorType
                // and converted for display, and the second argument is 0.
                CaptureParam captureParam = new CaptureParam();
                captureParam.ColorType = SingleColorManage.ToDisplayColorType((LEDColorType)color);
                SingleNMSEResult(this, new SingleColorResultEventArgs(captureParam, 0, nmse));
            }
        }
    }
}
