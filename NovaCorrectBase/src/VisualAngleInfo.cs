/*
 * Dot spacing for capture, defaulting to 1×1 (whole screen lit); both values are plain settable
 * ints.
 */
namespace Nova.Correct.Base
{
    /// <summary>
    /// 拍照时的点阵间隔：每 PixelCol 列、PixelRow 行点亮一个灯点（1×1 为整屏点亮），决定单色采集的拍照次数
    /// </summary>
    public class VisualAngleInfo
    {
        private int _pixelCol = 1;
        private int _pixelRow = 1;

        public int PixelCol
        {
            get { return _pixelCol; }
            set { _pixelCol = value; }
        }

        public int PixelRow
        {
            get { return _pixelRow; }
            set { _pixelRow = value; }
        }
    }
}
