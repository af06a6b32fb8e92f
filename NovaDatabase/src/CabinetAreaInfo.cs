/*
 * Per-pixel red, green and blue LED areas of one cabinet; WriteCabinetAreaInfo requires all three
 * arrays of equal length.
 */
namespace Nova.Database
{
    /// <summary>
    /// 箱体每个像素红、绿、蓝灯点的面积（区域内先行后列）
    /// </summary>
    public class CabinetAreaInfo
    {
        public string CabinetName { get; set; }
        public double[] CabinetRedArea { get; set; }
        public double[] CabinetGreenArea { get; set; }
        public double[] CabinetBlueArea { get; set; }
    }
}
