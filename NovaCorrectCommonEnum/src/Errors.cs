namespace Nova.Correct.CommonEnum
{
    /// <summary>
    /// 模组校正步骤的结束码：0 成功，其余取 1280 起（与 Lct 的 774、1024~1041，数据库的 1536~1544，
    /// 采集的 1792 起，定位的 2304 起不重叠）
    /// </summary>
    public static class Errors
    {
        /// <summary>
        /// 成功
        /// </summary>
        public const uint ErrNoErr = 0u;
        /// <summary>
        /// 单色采集分析启动失败
        /// </summary>
        public const uint ErrRedFailed = 1281u;
        /// <summary>
        /// 用户取消
        /// </summary>
        public const uint ErrCancel = 1282u;
        /// <summary>
        /// 读取平均校正系数超时
        /// </summary>
        public const uint ErrRdAvgCoefTimeOut = 1283u;
        /// <summary>
        /// 采集分析配置或单色处理对象缺失
        /// </summary>
        public const uint ErrCreateCaptureAndAnalyseManageFialed = 1287u;
    }
}
