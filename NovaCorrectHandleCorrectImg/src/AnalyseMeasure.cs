/*
 * Averages the module brightness values of one cabinet to give the constant term of its brightness
 * distribution.
 */
using System;

namespace Nova.Correct.HandleCorrectImg
{
    /// <summary>
    /// 测量结果分析
    /// </summary>
    public class AnalyseMeasure
    {
        /// <summary>
        /// 箱体模组亮度（modCols×modRows个，先行后列）二维傅里叶展开的常数项A0，即网格内模组亮度的平均值；
        /// 数组短于网格时只平均已有的模组，没有模组时为0
        /// </summary>
        public double GetA0(UInt32[] sameCabinet, int modCols, int modRows)
        {
            if (sameCabinet == null || modCols <= 0 || modRows <= 0)
            {
                return 0;
            }
            // Only the overlap of array and grid is averaged: a 3×2 grid with 4 values averages
            // those 4, and values beyond the sixth are ignored.
            int count = Math.Min(sameCabinet.Length, modCols * modRows);
            if (count == 0)
            {
                return 0;
            }
            double sum = 0;
            for (int i = 0; i < count; i++)
            {
                sum += sameCabinet[i];
            }
            return sum / count;
        }
    }
}
