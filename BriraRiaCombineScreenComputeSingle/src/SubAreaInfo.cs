namespace BriraRia.CombineScreen.ComputeSingle
{
    /// <summary>
    /// 拼接区域范围信息（GetLocationInfo1使用），与AreaInfo相同的行列范围，可复制
    /// </summary>
    public class SubAreaInfo : AreaInfo
    {
        /// <summary>
        /// 复制一份区域信息
        /// </summary>
        public SubAreaInfo Clone()
        {
            return (SubAreaInfo)MemberwiseClone();
        }
    }
}
