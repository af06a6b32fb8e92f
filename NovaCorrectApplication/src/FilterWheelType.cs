namespace Nova.Correct.Application
{
    /// <summary>
    /// 滤镜轮位置：None为不加滤镜，X/Y/Z为三刺激值滤镜
    /// </summary>
    public enum FilterWheelType
    {
        /// <summary>
        /// None is 0, so a default-initialized value means no filter.
        /// </summary>
        None = 0,
        X = 1,
        Y = 2,
        Z = 3,
    }
}
