/*
 * Holds one correction zone's measurements and targets as plain settable properties that other
 * code fills in and reads. FileDbOperation.ReadRgb and ReadArea, in their ZoneCorrectInfo
 * overloads, assign the nine luminance arrays and three area arrays, and set an array to null when
 * its file is missing. Dispose only drops references and empties two dictionaries, so the object
 * can be filled again afterwards and readers must expect null arrays.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Nova.Correct.Base;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 一个校正区域的测量数据：每种灯点颜色在三个通道上的亮度，以及每种颜色的灯点面积。
    /// 数码相机时 RLum/RgLum/RbLum 为红灯在相机红、绿、蓝通道的亮度（绿、蓝灯同理）；
    /// 滤光轮相机时 R*、G*、B* 依次为 X、Y、Z 滤片，后一个字母为灯点颜色（RLum 红灯 X，RgLum 绿灯 X，GrLum 红灯 Y …），
    /// 与 FileDbOperation 的文件一一对应。数组按区域内先行后列排列。
    /// 另有校正模式、各基色的标准值与目标值和死灯位置，以及箱体数据库所存的校正前测量值（CabModuleCorrectManager）。
    /// </summary>
    public class ZoneCorrectInfo : IDisposable
    {
        /// <summary>
        /// ReadRgb(ref) sets these three at a time for one LED colour: Red fills RLum, RgLum and
        /// RbLum, Green fills GrLum, GLum and GbLum, and Blue fills BrLum, BgLum and BLum. A null
        /// array means its file did not exist.
        /// </summary>
        public double[] RLum { get; set; }
        public double[] RgLum { get; set; }
        public double[] RbLum { get; set; }
        public double[] GrLum { get; set; }
        public double[] GLum { get; set; }
        public double[] GbLum { get; set; }
        public double[] BrLum { get; set; }
        public double[] BgLum { get; set; }
        public double[] BLum { get; set; }

        /// <summary>
        /// Areas are float[], matching the float[] the save methods write and ReadArea(ref) reads
        /// back; ReadArea(ref) sets each one to null before reading it.
        /// </summary>
        public float[] AreaRedInfo { get; set; }
        public float[] AreaGreenInfo { get; set; }
        public float[] AreaBlueInfo { get; set; }

        /// <summary>
        /// 校正模式（滤光轮相机是否分 X、Y、Z 三个滤片测量）
        /// </summary>
        public CorrectModeType CorrectModeType { get; set; }

        /// <summary>
        /// 红、绿、蓝灯的标准值（灯点的标称亮度与色坐标）
        /// </summary>
        public LedCIEInfo RLedCIEStan { get; set; }
        public LedCIEInfo GLedCIEStan { get; set; }
        public LedCIEInfo BLedCIEStan { get; set; }

        /// <summary>
        /// 红、绿、蓝的校正目标
        /// </summary>
        public LedCIEInfo RLedCIEAim { get; set; }
        public LedCIEInfo GLedCIEAim { get; set; }
        public LedCIEInfo BLedCIEAim { get; set; }
        /// <summary>
        /// 白色的校正目标（红、绿、蓝目标之和）
        /// </summary>
        public LedCIEInfo WLedCIEAim { get; set; }

        /// <summary>
        /// 红、绿、蓝死灯在屏上的像素位置（列、行）
        /// </summary>
        public List<Point> RdeadLedList { get; set; }
        public List<Point> GdeadLedList { get; set; }
        public List<Point> BdeadLedList { get; set; }

        /// <summary>
        /// 校正前每个灯点红、绿、蓝的亮度（区域内先行后列），由生成系数算出
        /// </summary>
        public double[] OldRedOrgLum { get; set; }
        public double[] OldGreenOrgLum { get; set; }
        public double[] OldBlueOrgLum { get; set; }

        /// <summary>
        /// 箱体校正前的平均亮度（灯点红、绿、蓝亮度之和的平均）
        /// </summary>
        public double CabinetAvgLum { get; set; }

        /// <summary>
        /// 各基色的 NMSE，键 "red"、"green"、"blue"
        /// </summary>
        public Dictionary<string, double> DicCabinetNMSE { get; set; } = new Dictionary<string, double>();

        /// <summary>
        /// 各基色的测量比例（没有测量时为空）
        /// </summary>
        public Dictionary<LEDColorType, double> DicCabinetMesasureRatio { get; set; } = new Dictionary<LEDColorType, double>();

        /// <summary>
        /// 每块模组各基色的平均亮度（先行后列），键 "red"、"green"、"blue"；区域没有模组大小时为 null
        /// </summary>
        public Dictionary<string, UInt32[]> CabinetModAvgLum { get; set; }

        /// <summary>
        /// 红、绿、蓝的亮度曲线系数与曲线信息（没有测量曲线时为空）
        /// </summary>
        public double[] RedCurveCoef { get; set; } = new double[0];
        public double[] GreenCurveCoef { get; set; } = new double[0];
        public double[] BlueCurveCoef { get; set; } = new double[0];
        /// <summary>
        /// These start as empty arrays and a new instance, so they are non-null unless a caller
        /// assigns null; Dispose leaves them as they are.
        /// </summary>
        public Nova.Database.CabinetCurveInfo CabinetCurveInfo { get; set; } = new Nova.Database.CabinetCurveInfo();

        /// <summary>
        /// 已测得面积的基色及其面积（与 AreaRedInfo、AreaGreenInfo、AreaBlueInfo 相同）
        /// </summary>
        public Dictionary<LEDColorType, float[]> DicAreaInfo { get; set; } = new Dictionary<LEDColorType, float[]>();

        /// <summary>
        /// 释放测量数据与死灯位置，校正模式、标准值与目标值保留
        /// </summary>
        public void Dispose()
        {
            RLum = RgLum = RbLum = GrLum = GLum = GbLum = BrLum = BgLum = BLum = null;
            AreaRedInfo = AreaGreenInfo = AreaBlueInfo = null;
            RdeadLedList = GdeadLedList = BdeadLedList = null;
            OldRedOrgLum = OldGreenOrgLum = OldBlueOrgLum = null;
            CabinetModAvgLum = null;
            // The dictionaries are cleared rather than set to null, so these properties stay
            // non-null after Dispose; DicCabinetMesasureRatio, CabinetAvgLum and the curve data
            // are not touched.
            DicCabinetNMSE.Clear();
            DicAreaInfo.Clear();
        }
    }
}
