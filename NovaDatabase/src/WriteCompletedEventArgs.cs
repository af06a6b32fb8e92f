using System;

namespace Nova.Database
{
    /// <summary>
    /// 写数据库完成事件
    /// </summary>
    public delegate void WriteCompletedEventHandler(object sender, WriteCompletedEventArgs e);

    /// <summary>
    /// 写数据库完成事件参数：操作类型与所写区域
    /// </summary>
    public class WriteCompletedEventArgs : EventArgs
    {
        public WriteCompletedEventArgs(DBOperationType operationType, ZoneBaseInfo zoneInfo)
        {
            OperationType = operationType;
            ZoneInfo = zoneInfo;
        }

        public DBOperationType OperationType { get; private set; }
        public ZoneBaseInfo ZoneInfo { get; private set; }
    }
}
