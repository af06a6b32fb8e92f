using System;

namespace Nova.Database
{
    /// <summary>
    /// 写数据库完成事件
    /// </summary>
    public delegate void WriteCompletedEventHandler(object sender, WriteCompletedEventArgs e);

    /// <summary>
    /// 写数据库完成事件参数：操作类型
    /// </summary>
    public class WriteCompletedEventArgs : EventArgs
    {
        public WriteCompletedEventArgs(DBOperationType operationType, ZoneBaseInfo zoneInfo)
        {
            OperationType = operationType;
        }

        /// <summary>
        /// The private setter fixes the operation type at construction for every handler.
        /// </summary>
        public DBOperationType OperationType { get; private set; }
    }
}
