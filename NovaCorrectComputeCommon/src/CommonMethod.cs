/*
 * Converts between primaries, white point and color temperature in CIE 1931 xy. The forward method
 * sums each primary's XYZ into a white point, and the inverse method solves the same 3×3 system by
 * Cramer's rule to get the primary luminances for a target white. The two temperature methods map
 * between xy and kelvin with closed-form fits. The class has no fields, so each call depends only
 * on its arguments.
 */
using System;

namespace Nova.Correct.ComputeCommon
{
    /// <summary>
    /// 色度计算公共方法：基色与白点的换算、色温与色坐标的换算（CIE 1931 x,y）
    /// </summary>
    public class CommonMethod
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public CommonMethod()
        {
        }

        /// <summary>
        /// 由红绿蓝的亮度与色坐标计算三者混合得到的白点：各基色 XYZ 相加。
        /// X = Y / y * x，Z = Y / y * (1 - x - y)；白点亮度 = 三个亮度之和。
        /// </summary>
        public void RGBCxCyToWhiteCxCy(double rLum, double rCx, double rCy, double gLum, double gCx, double gCy,
            double bLum, double bCx, double bCy, ref double wLum, ref double wCx, ref double wCy)
        {
            // Worked example: red 30 at (0.64, 0.33), green 60 at (0.30, 0.60), blue 10 at (0.15,
            // 0.06) gives X ≈ 58.18 + 30 + 25 = 113.18, Y = 100, Z ≈ 144.39, so the white is about
            // (0.3165, 0.2797).
            double x = rLum / rCy * rCx + gLum / gCy * gCx + bLum / bCy * bCx;
            double y = rLum + gLum + bLum;
            double z = rLum / rCy * (1 - rCx - rCy) + gLum / gCy * (1 - gCx - gCy) + bLum / bCy * (1 - bCx - bCy);
            double sum = x + y + z;
            wLum = y;
            // Only a positive X+Y+Z is divided by; otherwise the chromaticity is reported as 0, 0
            // and wLum still holds the summed Y.
            if (sum > 0)
            {
                wCx = x / sum;
                wCy = y / sum;
            }
            else
            {
                wCx = 0;
                wCy = 0;
            }
        }

        /// <summary>
        /// 由白点（亮度、x、y）与红绿蓝色坐标求出混合成该白点所需的红绿蓝亮度：
        /// 解 3×3 线性方程组 Σ Yi·xi/yi = Xw，Σ Yi = Yw，Σ Yi·zi/yi = Zw。
        /// 方程组无解（三个色坐标共线）时三个亮度均为 0。
        /// </summary>
        public void RGBCxCyFromWhiteCxCy(out double rLum, double rCx, double rCy, out double gLum, double gCx, double gCy,
            out double bLum, double bCx, double bCy, double wLum, double wCx, double wCy)
        {
            // 每列是一个基色单位亮度的 X、Y、Z
            double a11 = rCx / rCy, a12 = gCx / gCy, a13 = bCx / bCy;
            // The Y row is all ones because a primary's luminance is its own Y, which gives the
            // equation Σ Yi = Yw.
            double a21 = 1, a22 = 1, a23 = 1;
            double a31 = (1 - rCx - rCy) / rCy, a32 = (1 - gCx - gCy) / gCy, a33 = (1 - bCx - bCy) / bCy;
            double xw = wLum / wCy * wCx;
            double yw = wLum;
            double zw = wLum / wCy * (1 - wCx - wCy);

            // Cofactor expansion along the first row; it is 0 when the three chromaticities lie on
            // one line.
            double det = a11 * (a22 * a33 - a23 * a32) - a12 * (a21 * a33 - a23 * a31) + a13 * (a21 * a32 - a22 * a31);
            // NaN or infinity comes from a primary y of 0 in the divisions above; all three
            // luminances are then 0.
            if (det == 0 || double.IsNaN(det) || double.IsInfinity(det))
            {
                rLum = 0;
                gLum = 0;
                bLum = 0;
                return;
            }
            // 克莱姆法则
            rLum = (xw * (a22 * a33 - a23 * a32) - a12 * (yw * a33 - a23 * zw) + a13 * (yw * a32 - a22 * zw)) / det;
            gLum = (a11 * (yw * a33 - a23 * zw) - xw * (a21 * a33 - a23 * a31) + a13 * (a21 * zw - yw * a31)) / det;
            bLum = (a11 * (a22 * zw - yw * a32) - a12 * (a21 * zw - yw * a31) + xw * (a21 * a32 - a22 * a31)) / det;
        }

        /// <summary>
        /// 由色坐标计算相关色温（McCamy 公式）：
        /// n = (x - 0.3320) / (0.1858 - y)，T = 449n³ + 3525n² + 6823.3n + 5520.33
        /// </summary>
        public double GetColorTemperature(double x, double y)
        {
            // e.g. x 0.3127, y 0.3290 gives n ≈ 0.1348 and T ≈ 6505 K.
            double n = (x - 0.3320) / (0.1858 - y);
            return 449 * n * n * n + 3525 * n * n + 6823.3 * n + 5520.33;
        }

        /// <summary>
        /// 由色温求普朗克轨迹上的色坐标（Kim 等人的三次样条近似）。
        /// 色温不在 1700～25000K 之内时返回 false，x、y 为 0。
        /// </summary>
        public bool GetXYFromTemperature(double kelvin, out double x, out double y)
        {
            x = 0;
            y = 0;
            // NaN fails both range comparisons, hence the explicit IsNaN check; on rejection x and
            // y stay 0.
            if (kelvin < 1700 || kelvin > 25000 || double.IsNaN(kelvin))
            {
                return false;
            }
            double t = kelvin;
            // x comes from one cubic in 1/T up to 4000 K and from another cubic above it.
            if (t <= 4000)
            {
                x = -0.2661239e9 / (t * t * t) - 0.2343589e6 / (t * t) + 0.8776956e3 / t + 0.179910;
            }
            else
            {
                x = -3.0258469e9 / (t * t * t) + 2.1070379e6 / (t * t) + 0.2226347e3 / t + 0.240390;
            }
            // y is a cubic in x with three ranges: up to 2222 K, up to 4000 K, and above 4000 K.
            if (t <= 2222)
            {
                y = -1.1063814 * x * x * x - 1.34811020 * x * x + 2.18555832 * x - 0.20219683;
            }
            else if (t <= 4000)
            {
                y = -0.9549476 * x * x * x - 1.37418593 * x * x + 2.09137015 * x - 0.16748867;
            }
            else
            {
                // e.g. 6500 K gives x ≈ 0.3135 from the upper x fit and then y ≈ 0.3237.
                y = 3.0817580 * x * x * x - 5.87338670 * x * x + 3.75112997 * x - 0.37001483;
            }
            return true;
        }
    }
}
