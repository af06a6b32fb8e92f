/*
 * Value-type luminance plus x, y chromaticity, passed to CabinetScreenAccessor writes;
 * WriteCabMeasures keeps only Lum.
 */
namespace Nova.Database
{
    /// <summary>
    /// 一个颜色的亮度与色坐标x、y
    /// </summary>
    public struct CIE_XYZ
    {
        public CIE_XYZ(double lum, double cx, double cy)
        {
            Lum = lum;
            Cx = cx;
            Cy = cy;
        }

        public double Lum { get; set; }
        public double Cx { get; set; }
        public double Cy { get; set; }
    }
}
