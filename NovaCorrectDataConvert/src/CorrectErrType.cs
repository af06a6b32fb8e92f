namespace Nova.Correct.DataConvert
{
    /// <summary>
    /// 生成、上传、固化与保存系数的结束码：EnumCorrectSuccess = 0，其余取 1288 起（与 Errors 同一段）
    /// </summary>
    public enum CorrectErrType : uint
    {
        EnumCorrectSuccess = 0,
        /// <summary>
        /// 校正目标不可用
        /// </summary>
        EnumCorrectSetLedFail = 1288,
        /// <summary>
        /// 测量数据缺失或不可用
        /// </summary>
        EnumCorrectCaptureImageFail,
        /// <summary>
        /// 生成系数失败
        /// </summary>
        EnumCorrectCreatCoefFail,
        /// <summary>
        /// 系数尚未生成
        /// </summary>
        EnumCorrectSaveFlashCheckCoefFail,
        /// <summary>
        /// 系数所属区域与当前灯板不符
        /// </summary>
        EnumCorrectSaveFlashCheckCoefAreaFail,
        /// <summary>
        /// 数据库未加载
        /// </summary>
        EnumCorrectSaveDBCheckCoefFail,
        /// <summary>
        /// 系数值不可用
        /// </summary>
        CoefValueError,
        /// <summary>
        /// 数据库连接失败
        /// </summary>
        DBErr_DBConnectFaild,
    }
}
