namespace Nova.Database
{
    /// <summary>
    /// 箱体数据库操作结果
    /// </summary>
    public enum CabinetDBOperateResType
    {
        Success,
        /// <summary>
        /// 值超出字段范围（负的亮度、过长的箱体名、与区域大小不符的数组等）
        /// </summary>
        ReadWriteValueIsOverRange,
        /// <summary>
        /// 数据库连接未打开
        /// </summary>
        DBConnectionClosed,
        /// <summary>
        /// 执行超时
        /// </summary>
        ExecuteTimeOut,
        /// <summary>
        /// 其它执行错误
        /// </summary>
        ExecuteFailed,
    }
}
