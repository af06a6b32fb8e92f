using Nova.Correct.DataConvert;

namespace Nova.Correct.AppCaptureImage
{
    /// <summary>
    /// 每张排队采集前询问屏体温控；处理者把 Result 置为 -1 则中止采集
    /// </summary>
    public delegate void CaptureTempratureResultEventHandler(object sender, SingleColorTempratureResultHandlerArgs e);
}
