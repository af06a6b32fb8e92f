namespace Nova.Correct.Application
{
    /// <summary>
    /// 打屏颜色；其值即控制器分区显示（LCT3_SetDisplaySection）的颜色码：0 红，1 绿，2 蓝，4 白
    /// </summary>
    public enum DisplayColorType
    {
        Red = 0,
        Green = 1,
        Blue = 2,
        /// <summary>
        /// 单色数据：亮度与曝光取红色参数，屏上三色全亮（白，颜色码 4），与硬件打屏时一致
        /// </summary>
        SingleColorData = 4,
    }
}
