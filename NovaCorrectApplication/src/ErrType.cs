namespace Nova.Correct.Application
{
    /// <summary>
    /// 通讯错误码
    /// </summary>
    public class ErrType
    {
        /// <summary>
        /// 与LCT通讯失败（连接断开），即LctErr对无法识别的回复给出的774
        /// </summary>
        public const uint ERR_NETERR = 774u;
        /// <summary>
        /// 等待LCT回复超时
        /// </summary>
        public const uint ERR_NETTIMEOUT = 775u;
    }
}
