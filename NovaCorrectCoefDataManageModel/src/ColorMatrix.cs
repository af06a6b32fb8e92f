using System;

namespace Nova.Correct.CoefDataManage.Model
{
    /// <summary>
    /// 3×3 色度矩阵运算：一行为一个基色的 X、Y、Z
    /// </summary>
    public static class ColorMatrix
    {
        /// <summary>
        /// 由亮度与色坐标得到一个基色的 X、Y、Z
        /// </summary>
        public static double[] XYZFromLxy(double lum, double x, double y)
        {
            double sum = lum / y;
            return new double[] { sum * x, lum, sum * (1 - x - y) };
        }

        public static double[,] Multiply(double[,] a, double[,] b)
        {
            double[,] result = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        result[i, j] += a[i, k] * b[k, j];
                    }
                }
            }
            return result;
        }

        public static double[,] Transpose(double[,] a)
        {
            double[,] result = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    result[j, i] = a[i, j];
                }
            }
            return result;
        }

        /// <summary>
        /// 逆矩阵；行列式相对各元素过小（三行线性相关）时为 null
        /// </summary>
        public static double[,] Inverse(double[,] a)
        {
            double det = a[0, 0] * (a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1])
                - a[0, 1] * (a[1, 0] * a[2, 2] - a[1, 2] * a[2, 0])
                + a[0, 2] * (a[1, 0] * a[2, 1] - a[1, 1] * a[2, 0]);
            double scale = 0;
            foreach (double value in a)
            {
                scale = Math.Max(scale, Math.Abs(value));
            }
            if (scale == 0 || Math.Abs(det) <= 1e-12 * scale * scale * scale)
            {
                return null;
            }
            double[,] result = new double[3, 3];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int r0 = (j + 1) % 3, r1 = (j + 2) % 3, c0 = (i + 1) % 3, c1 = (i + 2) % 3;
                    result[i, j] = (a[r0, c0] * a[r1, c1] - a[r0, c1] * a[r1, c0]) / det;
                }
            }
            return result;
        }
    }
}
