namespace Nova.Database
{
    /// <summary>
    /// 数据库操作结果，错误码1536~1544依次对应前九项（见DBErr）
    /// </summary>
    public enum DBOperationType
    {
        /// <summary>
        /// 操作成功（全屏数据库的AddDeadLed、WriteCoefficients成功时也返回它）
        /// </summary>
        CabinetDB_Operate_Success,
        CabinetDB_Operate_InsertSuccess,
        CabinetDB_Operate_UpdateSuccess,
        CabinetDB_Operate_DeleteSuccess,
        CabinetDB_Operate_NoData,
        CabinetDB_Operate_DataExist,
        CabinetDB_Operate_Failed,
        CabinetDB_Operate_ExecuteTimeOut,
        /// <summary>
        /// WriteCoefs must stay after the first nine members. Adding a member before it shifts
        /// codes 1536 to 1544.
        /// </summary>
        CabinetDB_Operate_Unkown,
        /// <summary>
        /// 写系数操作（WriteCompletedEventArgs的操作类型）
        /// </summary>
        WriteCoefs,
    }
}
