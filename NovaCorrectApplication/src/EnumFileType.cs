namespace Nova.Correct.Application
{
    /// <summary>
    /// 校正数据库文件的类型
    /// </summary>
    public enum EnumFileType
    {
        Unknown,
    }
}
