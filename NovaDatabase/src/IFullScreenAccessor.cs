using System;
using System.Collections.Generic;
using Nova.Database.Coefficient;

namespace Nova.Database
{
    /// <summary>
    /// 全屏数据库：死灯位置与每个像素的校正系数
    /// </summary>
    public interface IFullScreenAccessor
    {
        /// <summary>
        /// 数据库已打开并已建表
        /// </summary>
        bool IsLoadDataBase { get; }

        /// <summary>
        /// 写入系数成功后发出
        /// </summary>
        event WriteCompletedEventHandler WriteCoefsCompletedEvent;

        /// <summary>
        /// 保存死灯位置，成功返回CabinetDB_Operate_Success
        /// </summary>
        DBOperationType AddDeadLed(List<DeadPixPos> deadPixList);

        /// <summary>
        /// 保存区域的校正系数：每个像素9个，先行后列；结束行列包含在内。成功返回CabinetDB_Operate_Success
        /// </summary>
        DBOperationType WriteCoefficients(string areaId, int begCol, int begRow, int endCol, int endRow, UInt16[] coefs);
    }
}
