namespace Nova.Correct.Application
{
    /// <summary>
    /// 模组校正的步骤类型，也是采集分析步骤（CaptureAnalyseStep）与其结果（CaptureAnalyseResult）的键：
    /// RedCorrect/GreenCorrect/BlueCorrect 既是单色校正步骤，也是该颜色的采集分析结果
    /// </summary>
    public enum StepsType
    {
        /// <summary>
        /// 读取区域与灯板的平均校正系数
        /// </summary>
        ReadAvgCoefValue,
        /// <summary>
        /// 区域定位
        /// </summary>
        LocateArea,
        /// <summary>
        /// 红色采集分析
        /// </summary>
        RedCorrect,
        /// <summary>
        /// 绿色采集分析
        /// </summary>
        GreenCorrect,
        /// <summary>
        /// 蓝色采集分析
        /// </summary>
        BlueCorrect,
        /// <summary>
        /// 红绿蓝一起采集分析
        /// </summary>
        CaptureAndAnalyse,
        /// <summary>
        /// 生成系数
        /// </summary>
        CreateCoef,
        /// <summary>
        /// 上传系数
        /// </summary>
        UpdateCoef,
        /// <summary>
        /// 固化Flash
        /// </summary>
        SaveToFlash,
        /// <summary>
        /// 保存到数据库
        /// </summary>
        SaveToDataBase,
        /// <summary>
        /// 从Flash重新加载原系数
        /// </summary>
        CancelCoef,
        ReLocateSmallArea,
        EnableLctBrt,
        WritePixUniProps,
        CloseOtherCMModule,
        GetCaptureMirrortype,
        WriteFilterInfoToLCT,
        RegularCalibration,
        /// <summary>
        /// 箱体参数比屏
        /// </summary>
        CanshuBieping,
    }
}
