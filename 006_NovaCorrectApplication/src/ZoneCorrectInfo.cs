namespace Nova.Correct.Application
{
    /// <summary>
    /// 一个校正区域的测量数据：每种灯点颜色在三个通道上的亮度，以及每种颜色的灯点面积
    /// </summary>
    public class ZoneCorrectInfo
    {
        public double[] RLum { get; set; }
        public double[] RgLum { get; set; }
        public double[] RbLum { get; set; }
        public double[] GrLum { get; set; }
        public double[] GLum { get; set; }
        public double[] GbLum { get; set; }
        public double[] BrLum { get; set; }
        public double[] BgLum { get; set; }
        public double[] BLum { get; set; }

        public float[] AreaRedInfo { get; set; }
        public float[] AreaGreenInfo { get; set; }
        public float[] AreaBlueInfo { get; set; }
    }
}
