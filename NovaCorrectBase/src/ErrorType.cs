namespace Nova.Correct.Base
{
    /// <summary>
    /// 区域定位与图像读取的错误码（Fine = 0 为成功；其余取 2304 起，与 Lct、数据库、Flash 的错误码不重叠）
    /// </summary>
    public enum ErrorType : uint
    {
        Fine = 0,
        /// <summary>
        /// 处理对象为空
        /// </summary>
        ProcessObjectNull = 2304,
        /// <summary>
        /// LCT未连接
        /// </summary>
        LCTDisconnect,
        /// <summary>
        /// 不支持的颜色
        /// </summary>
        TransparentCorrectTypeUnsupported,
        /// <summary>
        /// 图像所在磁盘空间不足
        /// </summary>
        MyDocumentLowDisk,
        /// <summary>
        /// dcraw转换图像失败
        /// </summary>
        DcrawImageConverter,
        /// <summary>
        /// 等待拍照结果超时
        /// </summary>
        LocateRectTimeOut,
        /// <summary>
        /// 图像文件缺失、格式不对或尺寸与相机不符
        /// </summary>
        ReadImageError,
        /// <summary>
        /// 图像中找不到发光区域
        /// </summary>
        LocateRectError,
    }
}
