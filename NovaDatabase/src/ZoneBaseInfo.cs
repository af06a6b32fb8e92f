namespace Nova.Database
{
    /// <summary>
    /// 数据库中一个区域的基本信息：区域编号与像素矩形（结束行列包含在内）
    /// </summary>
    public class ZoneBaseInfo
    {
        public string AreaID { get; set; }
        public int BegCol { get; set; }
        public int BegRow { get; set; }
        public int EndCol { get; set; }
        public int EndRow { get; set; }
    }
}
