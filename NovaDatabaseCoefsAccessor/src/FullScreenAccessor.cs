using System;
using System.Collections.Generic;
using MySqlConnector;
using Nova.Correct.Log;
using Nova.Database.Coefficient;
using Nova.Database.MySql;

namespace Nova.Database.CoefsAccessor
{
    /// <summary>
    /// 全屏数据库（MariaDB/MySQL）：死灯位置写入dead_led，系数按区域写入coef_area与coefficient
    /// </summary>
    public class FullScreenAccessor : IFullScreenAccessor
    {
        private const int CoefsPerPixel = 9;

        /// <summary>
        /// The row array follows this order: 0 is the column, 1 the row, 2 the area id, and 3 + k
        /// is coefficient k.
        /// </summary>
        private static readonly string[] CoefColumns = { "pix_col", "pix_row", "area_id", "c0", "c1", "c2", "c3", "c4", "c5", "c6", "c7", "c8" };

        private readonly MySqlDataBase _dataBase;

        /// <summary>
        /// 连接设置DBConnectionString所指的数据库
        /// </summary>
        public FullScreenAccessor()
            : this(new MySqlDataBase())
        {
        }

        public FullScreenAccessor(MySqlDataBase dataBase)
        {
            _dataBase = dataBase;
        }

        public event WriteCompletedEventHandler WriteCoefsCompletedEvent;

        public bool IsLoadDataBase
        {
            // Only the connection state is checked here.
            get { return _dataBase.State == System.Data.ConnectionState.Open; }
        }

        /// <summary>
        /// 打开数据库并建表
        /// </summary>
        public bool Open()
        {
            return _dataBase.Open();
        }

        public void Close()
        {
            _dataBase.Close();
        }

        public DBOperationType AddDeadLed(List<DeadPixPos> deadPixList)
        {
            // A null or empty list returns NoData without touching the database, even when it is
            // closed.
            if (deadPixList == null || deadPixList.Count == 0)
            {
                return DBOperationType.CabinetDB_Operate_NoData;
            }
            return Run(delegate (MySqlTransaction transaction)
            {
                _dataBase.InsertRows(transaction, "REPLACE", "dead_led", new string[] { "pix_col", "pix_row", "color" }, deadPixList.Count,
                    i => new object[] { deadPixList[i].X, deadPixList[i].Y, deadPixList[i].Color.ToString() });
            });
        }

        public DBOperationType WriteCoefficients(string areaId, int begCol, int begRow, int endCol, int endRow, UInt16[] coefs)
        {
            // Empty coefficients give NoData before the rectangle is checked, not Failed.
            if (coefs == null || coefs.Length == 0)
            {
                return DBOperationType.CabinetDB_Operate_NoData;
            }
            int cols = endCol - begCol + 1;
            int rows = endRow - begRow + 1;
            // Inclusive bounds: columns 0 to 3 and rows 0 to 1 need 4 × 2 × 9 = 72 coefficients.
            if (cols <= 0 || rows <= 0 || coefs.Length != cols * rows * CoefsPerPixel)
            {
                ErrMessageWrite.OutputTraceString("WriteCoefficients: " + coefs.Length + " coefficients do not fit columns " + begCol + ".." + endCol + ", rows " + begRow + ".." + endRow);
                return DBOperationType.CabinetDB_Operate_Failed;
            }
            DBOperationType result = Run(delegate (MySqlTransaction transaction)
            {
                // The area row and its coefficient rows are written in one transaction.
                _dataBase.Execute(transaction, "REPLACE INTO coef_area (area_id, beg_col, beg_row, end_col, end_row) VALUES (@p0, @p1, @p2, @p3, @p4)",
                    areaId, begCol, begRow, endCol, endRow);
                _dataBase.InsertRows(transaction, "REPLACE", "coefficient", CoefColumns, cols * rows, delegate (int i)
                {
                    object[] row = new object[CoefColumns.Length];
                    row[0] = begCol + i % cols;
                    row[1] = begRow + i / cols;
                    row[2] = areaId;
                    for (int k = 0; k < CoefsPerPixel; k++)
                    {
                        row[3 + k] = coefs[i * CoefsPerPixel + k];
                    }
                    return row;
                });
            });
            // Raised only on success, after Run has returned and released the lock.
            if (result == DBOperationType.CabinetDB_Operate_Success && WriteCoefsCompletedEvent != null)
            {
                WriteCoefsCompletedEvent(this, new WriteCompletedEventArgs(DBOperationType.WriteCoefs, new ZoneBaseInfo()));
            }
            return result;
        }

        /// <summary>
        /// 在一个事务中写入；连接未打开或写入失败返回CabinetDB_Operate_Failed，超时返回CabinetDB_Operate_ExecuteTimeOut
        /// </summary>
        private DBOperationType Run(Action<MySqlTransaction> work)
        {
            lock (_dataBase.SyncRoot)
            {
                if (!IsLoadDataBase)
                {
                    // DBOperationType has no closed-connection member, so a closed connection is
                    // reported as Failed.
                    return DBOperationType.CabinetDB_Operate_Failed;
                }
                try
                {
                    _dataBase.RunInTransaction(work);
                    return DBOperationType.CabinetDB_Operate_Success;
                }
                catch (MySqlException ex)
                {
                    ErrMessageWrite.OutputTraceString("FullScreenAccessor: " + ex.Message);
                    return MySqlDataBase.IsTimeOut(ex) ? DBOperationType.CabinetDB_Operate_ExecuteTimeOut : DBOperationType.CabinetDB_Operate_Failed;
                }
                catch (InvalidOperationException ex)
                {
                    ErrMessageWrite.OutputTraceString("FullScreenAccessor: " + ex.Message);
                    return DBOperationType.CabinetDB_Operate_Failed;
                }
            }
        }
    }
}
