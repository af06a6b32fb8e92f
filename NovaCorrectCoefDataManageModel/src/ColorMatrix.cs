/*
 * Thin wrapper over MathNet.Numerics dense matrices for 3×3 chromaticity work. Each call copies
 * the 2-D array into a matrix, does one operation and copies the result back, so callers only
 * handle plain double[,] arrays. XYZFromLxy builds one row of such a matrix.
 */
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace Nova.Correct.CoefDataManage.Model
{
    /// <summary>
    /// 3×3 色度矩阵运算（交给 MathNet.Numerics）：一行为一个基色的 X、Y、Z
    /// </summary>
    public static class ColorMatrix
    {
        private static readonly MatrixBuilder<double> Build = Matrix<double>.Build;

        /// <summary>
        /// 由亮度与色坐标得到一个基色的 X、Y、Z
        /// </summary>
        public static double[] XYZFromLxy(double lum, double x, double y)
        {
            // sum is X+Y+Z, since Y = lum = sum·y; e.g. lum 100, x 0.64, y 0.33 gives sum ≈
            // 303.03, X ≈ 193.94, Z ≈ 9.09.
            double sum = lum / y;
            return new double[] { sum * x, lum, sum * (1 - x - y) };
        }

        public static double[,] Multiply(double[,] a, double[,] b)
        {
            return (Build.DenseOfArray(a) * Build.DenseOfArray(b)).ToArray();
        }

        public static double[,] Transpose(double[,] a)
        {
            return Build.DenseOfArray(a).Transpose().ToArray();
        }

        /// <summary>
        /// 逆矩阵；行列式相对各元素过小（三行线性相关）时为 null
        /// </summary>
        public static double[,] Inverse(double[,] a)
        {
            Matrix<double> m = Build.DenseOfArray(a);
            // The threshold scales with the cube of the largest absolute entry, so the test does
            // not depend on the units of the values; an all-zero matrix returns null.
            double scale = m.Enumerate().Max(value => Math.Abs(value));
            if (scale == 0 || Math.Abs(m.Determinant()) <= 1e-12 * scale * scale * scale)
            {
                return null;
            }
            return m.Inverse().ToArray();
        }
    }
}
