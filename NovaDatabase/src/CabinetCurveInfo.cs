/*
 * Gray range written to cab_curve alongside the cabinet's curve coefficients.
 */
namespace Nova.Database
{
    /// <summary>
    /// 箱体亮度曲线信息：曲线拟合所用的灰度范围
    /// </summary>
    public class CabinetCurveInfo
    {
        public int MinGray { get; set; }
        public int MaxGray { get; set; }
    }
}
