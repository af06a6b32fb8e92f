namespace BriraRia.CombineScreen.ComputeSingle
{
    /// <summary>
    /// 一块物理屏在拼接屏中的位置与大小（像素，起点为左上角）
    /// </summary>
    public class SingleScreenInfo
    {
        /// <summary>
        /// 物理屏ID
        /// </summary>
        public string ID { get; set; } = string.Empty;

        /// <summary>
        /// 物理屏起始列
        /// </summary>
        public int ScreenX { get; set; }

        /// <summary>
        /// 物理屏起始行
        /// </summary>
        public int ScreenY { get; set; }

        /// <summary>
        /// 物理屏宽度
        /// </summary>
        public int ScreenWidth { get; set; }

        /// <summary>
        /// 物理屏高度
        /// </summary>
        public int ScreenHeight { get; set; }
    }
}
