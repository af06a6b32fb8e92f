/*
 * Declares the result codes of coefficient generation, and a delegate that reports one color's
 * brightness uniformity through SingleColorResultEventArgs, whose NMSE property carries the value.
 */
using Nova.Correct.SingleColorHandle;

namespace Nova.Correct.CoefDataManage
{
    /// <summary>
    /// 生成系数的结果
    /// </summary>
    public enum CreatCoefResult
    {
        /// <summary>
        /// First member with no explicit value, so it is 0, the value a default-initialized
        /// CreatCoefResult holds.
        /// </summary>
        CreatCoefSucceed,
        /// <summary>
        /// 标准值或目标值不可用
        /// </summary>
        CreatCoefFailOfCorrect,
        CreatCoefFailOfDistance,
        CreatCoefFailOfCameraTemper,
        CreatCoefFailOfCameraMotion,
        /// <summary>
        /// 测量数据缺失、长度不符或全为零
        /// </summary>
        CreatCoefFailOfCaptureImage,
        CreatCoefFailOfCameraTemprue,
        CreatCoefFailOfCameraMotionCheckFail,
        /// <summary>
        /// 没有一个灯点能生成系数
        /// </summary>
        CreatCoefFailOfCreatCoef,
    }

    /// <summary>
    /// 一个颜色的亮度均匀性（NMSE）
    /// </summary>
    public delegate void SingleNMSEResultHandler(object sender, SingleColorResultEventArgs e);
}
