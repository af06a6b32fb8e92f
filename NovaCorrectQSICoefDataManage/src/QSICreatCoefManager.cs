/*
 * Adapts coefficient generation to a filter-wheel camera by overriding two lookups. MeasuredLum
 * returns each primary's Y-filter array. MeasuredXYZ builds a lamp's X, Y and Z from the X, Y and
 * Z filter arrays, scaled by the same factor. It uses the base computation instead when the X or Z
 * array is missing or its length differs from Y.
 */
using Nova.Correct.Algorithm;
using Nova.Correct.CoefDataManage;
using Nova.Correct.CoefDataManage.Model;

namespace Nova.Correct.QSICoefDataManage
{
    /// <summary>
    /// 滤光轮（QSI）相机的系数生成：与数码相机相同，但基色的亮度取 Y 滤片的测量
    /// （红灯 GrLum，绿灯 GLum，蓝灯 GbLum）；X、Z 滤片也测了时（红灯 RLum、BrLum，绿灯 RgLum、BgLum，
    /// 蓝灯 RbLum、BLum），X、Y、Z 都取测量值（与 Y 同一换算比例），否则色坐标取标准值。
    /// </summary>
    public class QSICreatCoefManager : CreatCoefManager
    {
        protected override double[] MeasuredLum(int color)
        {
            // 0 is red, 1 green, and any other value is treated as blue.
            switch (color)
            {
                case 0:
                    return ZoneCorrectInfo.GrLum;
                case 1:
                    return ZoneCorrectInfo.GLum;
                default:
                    return ZoneCorrectInfo.GbLum;
            }
        }

        protected override double[] MeasuredXYZ(int color, int index, double scale, LumChomInfo stan)
        {
            double[] x = Filter(color, true);
            double[] z = Filter(color, false);
            double[] y = MeasuredLum(color);
            // Both lengths are compared with Y so that an index valid for the Y array is also
            // valid for X and Z.
            if (x == null || z == null || x.Length != y.Length || z.Length != y.Length)
            {
                return base.MeasuredXYZ(color, index, scale, stan);
            }
            return new double[] { x[index] * scale, y[index] * scale, z[index] * scale };
        }

        /// <summary>
        /// 一个基色在 X（isX）或 Z 滤片下的测量
        /// </summary>
        private double[] Filter(int color, bool isX)
        {
            switch (color)
            {
                case 0:
                    return isX ? ZoneCorrectInfo.RLum : ZoneCorrectInfo.BrLum;
                case 1:
                    return isX ? ZoneCorrectInfo.RgLum : ZoneCorrectInfo.BgLum;
                default:
                    return isX ? ZoneCorrectInfo.RbLum : ZoneCorrectInfo.BLum;
            }
        }
    }
}
