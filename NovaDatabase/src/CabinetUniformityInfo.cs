namespace Nova.Database
{
    /// <summary>
    /// 尚未计算均匀性值的箱体：各颜色的模组亮度（先行后列）与由其算出的均匀性值
    /// </summary>
    public class CabinetUniformityInfo
    {
        public string CabinetName { get; set; }
        /// <summary>
        /// GetUnComputeValue sets an empty array, never null, for a color without module rows.
        /// </summary>
        public uint[] RedSameCabinet { get; set; }
        public uint[] GreenSameCabinet { get; set; }
        public uint[] BlueSameCabinet { get; set; }
        public double RedSameValue { get; set; }
        public double GreenSameValue { get; set; }
        public double BlueSameValue { get; set; }
    }
}
