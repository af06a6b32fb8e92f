namespace Nova.Correct.Application
{
    /// <summary>
    /// 校正模式：采集时控制器的系数模式（YccMode、LumMode、MtxMode、GammaMode），
    /// 以及校正流程的测量方式（Normal、SMG、NumericalRange，Xyz 为三滤片 X/Y/Z 测量）
    /// </summary>
    public enum CorrectModeType
    {
        YccMode = 0,
        LumMode,
        MtxMode,
        GammaMode,
        Normal,
        SMG,
        NumericalRange,
        /// <summary>
        /// 三滤片（X、Y、Z）测量
        /// </summary>
        Xyz,
    }
}
