using System.Collections.Generic;
using Nova.Correct.Algorithm;
using Nova.Correct.Base;
using Nova.Correct.CoefDataManage;
using Nova.Correct.RegularCalibration;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 生成系数前发出：测得的 L、x、y 已在 ListLxy 中，处理者可据此修改 ZoneCorrectInfo 中的目标值
    /// </summary>
    public delegate void SetTargetEventHandler();

    /// <summary>
    /// 由区域内每个灯点测得的红、绿、蓝亮度（色度）生成该灯点的校正系数
    /// </summary>
    public interface ICreatCoefManager
    {
        event SetTargetEventHandler SetTargetEvent;
        /// <summary>
        /// 每个颜色的亮度均匀性（NMSE）
        /// </summary>
        event SingleNMSEResultHandler SingleNMSEResult;

        bool IsCabinetCorrectModule { get; set; }
        /// <summary>
        /// 灯板区域
        /// </summary>
        LedZoneInfo MoudleLedZone { get; set; }
        GapInfo GapInfo { get; set; }
        /// <summary>
        /// 测量并生成系数的区域，每个像素一个灯点
        /// </summary>
        LedZoneInfo CurrentLedZoneInfo { get; set; }
        int SubAreaCols { get; set; }
        int SubAreaRow { get; set; }
        int PartitionCols { get; set; }
        int PartitionRows { get; set; }
        int CurrentPartCol { get; set; }
        int CurrentPartRow { get; set; }
        /// <summary>
        /// 是否计算测得的 L、x、y（ListLxy）
        /// </summary>
        bool IsNeedLxy { get; set; }
        ConfigInfo ConfigInfo { get; set; }
        bool IsUseNewSurface { get; set; }
        VisualAngleInfo VisualAngleInfo { get; set; }
        /// <summary>
        /// 测量数据、标准值与目标值，生成系数时写入死灯位置
        /// </summary>
        ZoneCorrectInfo ZoneCorrectInfo { get; set; }
        /// <summary>
        /// 红、绿、蓝各一项：区域内每个灯点依次的 L、x、y
        /// </summary>
        List<float[]> ListLxy { get; }
        /// <summary>
        /// 太暗无法校正的灯点在区域内的序号（先行后列）
        /// </summary>
        List<int> RedListDead { get; }
        List<int> GreenListDead { get; }
        List<int> BlueListDead { get; }

        /// <summary>
        /// 生成系数：每个灯点 9 个（3×3 矩阵，先行后列），4096 为 1.0
        /// </summary>
        CreatCoefResult CreateCoef(LumChomInfo redStan, LumChomInfo greenStan, LumChomInfo blueStan,
            LumChomInfo redTarget, LumChomInfo greenTarget, LumChomInfo blueTarget, ref LedZoneCoefficient coef);
    }
}
