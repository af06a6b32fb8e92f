using Nova.Correct.Base;

namespace Nova.Database.Coefficient
{
    /// <summary>
    /// 死灯位置：屏上的像素列、行（与写系数的起始列、行同一坐标）和死灯颜色
    /// </summary>
    public class DeadPixPos
    {
        /// <summary>
        /// x is the pixel column and y the pixel row. They are stored as pix_col and pix_row.
        /// </summary>
        public DeadPixPos(int x, int y, LEDColorType color)
        {
            X = x;
            Y = y;
            Color = color;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
        public LEDColorType Color { get; private set; }
    }
}
