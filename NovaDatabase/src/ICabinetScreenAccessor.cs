using System;
using System.Collections.Generic;
using System.Data;
using Nova.Correct.Base;

namespace Nova.Database
{
    /// <summary>
    /// 箱体数据库：箱体的测量值、目标值、亮度、曲线、面积、均匀性、GUID、像素亮度与校正系数
    /// </summary>
    public interface ICabinetScreenAccessor
    {
        /// <summary>
        /// 数据库连接状态
        /// </summary>
        ConnectionState DBConnectionState { get; }

        /// <summary>
        /// 写入红、绿、蓝的测量值（亮度与色坐标）及校正模式
        /// </summary>
        CabinetDBOperateResType WriteCabMeasValues(string cabinetName, CIE_XYZ red, CIE_XYZ green, CIE_XYZ blue, CorrectModeType correctModeType);

        /// <summary>
        /// 写入箱体平均亮度；lumState为亮度状态（"0"：校正前测得）
        /// </summary>
        CabinetDBOperateResType WriteCabinetAvgLum(string cabinetName, double avgLum, string lumState);

        /// <summary>
        /// 写入红、绿、蓝的归一化均方误差；isCorrected为false时是校正前的值
        /// </summary>
        CabinetDBOperateResType WriteCabinetNMSE(string cabinetName, double redNMSE, double greenNMSE, double blueNMSE, bool isCorrected);

        /// <summary>
        /// 写入红、绿、蓝的测量比例
        /// </summary>
        CabinetDBOperateResType WriteCabinetMeasureRatio(string cabinetName, double redRatio, double greenRatio, double blueRatio);

        /// <summary>
        /// 写入红、绿、蓝、白的目标值及校正模式
        /// </summary>
        CabinetDBOperateResType WriteCabTargets(string cabinetName, CIE_XYZ red, CIE_XYZ green, CIE_XYZ blue, CIE_XYZ white, CorrectModeType correctModeType);

        /// <summary>
        /// 写入一种颜色的模组亮度：modCols×modRows个，先行后列
        /// </summary>
        CabinetDBOperateResType WriteCabModLum(string cabinetName, LEDColorType color, int modCols, int modRows, UInt32[] modLums);

        /// <summary>
        /// 写入红、绿、蓝的亮度曲线系数与曲线信息；isCorrected为false时是校正前的曲线
        /// </summary>
        CabinetDBOperateResType WriteCabinetCurveCoef(string cabinetName, double[] redCoef, double[] greenCoef, double[] blueCoef, bool isCorrected, CabinetCurveInfo curveInfo);

        /// <summary>
        /// 写入每个像素的基色面积
        /// </summary>
        CabinetDBOperateResType WriteCabinetAreaInfo(string cabinetName, CabinetAreaInfo areaInfo);

        /// <summary>
        /// 读出有模组亮度但尚未计算均匀性值的箱体（没有时为空表）
        /// </summary>
        CabinetDBOperateResType GetUnComputeValue(ref List<CabinetUniformityInfo> unComputeValues);

        /// <summary>
        /// 写入箱体的均匀性值
        /// </summary>
        CabinetDBOperateResType WriteUnValueCabinet(List<CabinetUniformityInfo> unValues);

        /// <summary>
        /// 写入箱体本次保存的GUID
        /// </summary>
        CabinetDBOperateResType WriteCabinetGuid(string cabinetName, string guid);

        /// <summary>
        /// 写入像素亮度：每个像素红、绿、蓝3个，先行后列；结束行列包含在内
        /// </summary>
        CabinetDBOperateResType WriteCabMeasures(string cabinetName, int begCol, int begRow, int endCol, int endRow, CIE_XYZ[] pixelLums);

        /// <summary>
        /// 写入箱体的校正系数
        /// </summary>
        CabinetDBOperateResType WriteModuleCoficient(CabinetScreenAccessor.CabinetCoefsInfo coefsInfo);
    }
}
