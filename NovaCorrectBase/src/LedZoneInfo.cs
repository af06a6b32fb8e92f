/*
 * Describes a rectangular LED zone in screen pixels, plus its module size and structural border;
 * System.Windows.Forms supplies the Padding type used for the border.
 */
using System.Windows.Forms;

namespace Nova.Correct.Base
{
    /// <summary>
    /// LED区域信息：区域在屏上的起始列、行与列数、行数（像素），区域编号，模组大小与结构边框
    /// </summary>
    public class LedZoneInfo
    {
        /// <summary>
        /// 区域编号（数字文本，从1起）
        /// </summary>
        public string AreaID { get; set; }
        public int PixelBegCol { get; set; }
        public int PixelBegRow { get; set; }
        public int PixelColCount { get; set; }
        public int PixelRowCount { get; set; }
        /// <summary>
        /// 一个模组的列数、行数（像素）
        /// </summary>
        public int PixelColInMod { get; set; }
        public int PixelRowInMod { get; set; }
        /// <summary>
        /// 区域四周不显示的结构边框（像素）
        /// </summary>
        public Padding StructBorder { get; set; }

        /// <summary>
        /// A shallow copy is enough: every member is a string, an int or the Padding struct, so the
        /// clone shares nothing mutable with the original.
        /// </summary>
        public LedZoneInfo Clone()
        {
            return (LedZoneInfo)MemberwiseClone();
        }

        /// <summary>
        /// 按值比较：克隆出的区域与原区域相等
        /// </summary>
        public override bool Equals(object obj)
        {
            LedZoneInfo other = obj as LedZoneInfo;
            return other != null && other.AreaID == AreaID
                && other.PixelBegCol == PixelBegCol && other.PixelBegRow == PixelBegRow
                && other.PixelColCount == PixelColCount && other.PixelRowCount == PixelRowCount
                && other.PixelColInMod == PixelColInMod && other.PixelRowInMod == PixelRowInMod
                && other.StructBorder == StructBorder;
        }

        public override int GetHashCode()
        {
            // Hashes only the start and size, which Equals also compares, so equal zones always
            // hash equally. For example, (0, 0, 64, 32) gives ((0·31+0)·31+64)·31+32 = 2016.
            return ((PixelBegCol * 31 + PixelBegRow) * 31 + PixelColCount) * 31 + PixelRowCount;
        }
    }
}
