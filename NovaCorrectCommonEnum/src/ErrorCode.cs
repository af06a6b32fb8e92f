namespace Nova.Correct.CommonEnum
{
    /// <summary>
    /// 拍照分析（CaptureAndAnalyse）步骤的结束码，取值同 Errors
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const uint SUCCESS = Errors.ErrNoErr;
        /// <summary>
        /// 用户取消
        /// </summary>
        public const uint CURRENT_CANCEL_MANUAL = Errors.ErrCancel;
        /// <summary>
        /// 采集分析配置或单色处理对象缺失
        /// </summary>
        public const uint CREATE_SINGLECOLORMANAGER_ERROR = Errors.ErrCreateCaptureAndAnalyseManageFialed;
        /// <summary>
        /// 单色采集分析启动失败
        /// </summary>
        public const uint SINGLECOLOR_CAPTUREANALYSE_ERROR = Errors.ErrRedFailed;
    }
}
