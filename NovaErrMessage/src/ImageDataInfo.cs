namespace NovaErrMessage
{
    /// <summary>
    /// 校正图像数据的信息（模组校正管理类的属性）
    /// </summary>
    public class ImageDataInfo
    {
    }
}
