using Nova.Correct.Base;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 一个区域的校正系数：每个像素9个系数，先行后列
    /// </summary>
    public class LedZoneCoefficient
    {
        public LedZoneInfo LedZone { get; set; }
        /// <summary>
        /// Length is 9 per pixel, so a 4-pixel zone holds 36 entries.
        /// </summary>
        public ushort[] Coefficient { get; set; }
    }
}
