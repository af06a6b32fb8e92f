/*
 * Maps database operation results onto numeric error codes in the 1536 to 1544 block, with one
 * overload per result enum. The DBOperationType overload gives each listed member its own
 * consecutive code, while the CabinetDBOperateResType overload collapses results into three codes
 * from the same block.
 */
using Nova.Database;

namespace Nova.Correct.Application
{
    /// <summary>
    /// 与数据库操作结果相关的错误类型转化操作
    /// </summary>
    public class DBErr
    {
        /// <summary>
        /// 数据库操作类型DBOperationType转化为错误类型
        /// </summary>
        public static uint ConvertToErrType(DBOperationType dbType)
        {
            // Starting at 1544 keeps the result defined whichever branch the switch takes.
            uint errType = 1544u;
            switch (dbType)
            {
                case DBOperationType.CabinetDB_Operate_Success:
                    errType = 1536u;
                    break;
                case DBOperationType.CabinetDB_Operate_InsertSuccess:
                    errType = 1537u;
                    break;
                case DBOperationType.CabinetDB_Operate_UpdateSuccess:
                    errType = 1538u;
                    break;
                case DBOperationType.CabinetDB_Operate_DeleteSuccess:
                    errType = 1539u;
                    break;
                case DBOperationType.CabinetDB_Operate_NoData:
                    errType = 1540u;
                    break;
                case DBOperationType.CabinetDB_Operate_DataExist:
                    errType = 1541u;
                    break;
                case DBOperationType.CabinetDB_Operate_Failed:
                    errType = 1542u;
                    break;
                case DBOperationType.CabinetDB_Operate_ExecuteTimeOut:
                    errType = 1543u;
                    break;
                // The unknown member and the default branch both give 1544, so a caller cannot
                // tell them apart by code.
                case DBOperationType.CabinetDB_Operate_Unkown:
                    errType = 1544u;
                    break;
                default:
                    errType = 1544u;
                    break;

            }

            return errType;
        }

        /// <summary>
        /// 训练室数据库操作类型CabinetDBOperateResType转化为错误类型
        /// （与上面同一段：成功1536，执行超时1543，其它失败1542）
        /// </summary>
        public static uint ConvertToErrType(CabinetDBOperateResType dbType)
        {
            // Only Success and ExecuteTimeOut are told apart; any other value yields 1542, the
            // code the other overload gives CabinetDB_Operate_Failed.
            return dbType == CabinetDBOperateResType.Success ? 1536u : (dbType == CabinetDBOperateResType.ExecuteTimeOut ? 1543u : 1542u);
        }
    }
}
