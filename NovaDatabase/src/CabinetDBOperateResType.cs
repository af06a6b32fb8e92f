namespace Nova.Database
{
    /// <summary>
    /// 箱体数据库操作结果
    /// </summary>
    public enum CabinetDBOperateResType
    {
        Success,
        ReadWriteValueIsOverRange,
    }
}
