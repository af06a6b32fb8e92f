namespace Nova.Database
{
    /// <summary>
    /// 数据库中一个区域的基本信息（写完成事件参数的构造用）
    /// </summary>
    public class ZoneBaseInfo
    {
    }
}
