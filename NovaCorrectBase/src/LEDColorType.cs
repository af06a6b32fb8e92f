namespace Nova.Correct.Base
{
    /// <summary>
    /// 灯点颜色类型
    /// </summary>
    public enum LEDColorType
    {
        Red = 0,
        Green = 1,
        Blue = 2,
        White = 3,
        /// <summary>
        /// 黄色（目标检查通过时的返回值）
        /// </summary>
        Yellow = 4,
    }
}
