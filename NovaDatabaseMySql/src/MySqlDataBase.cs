using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text;
using MySqlConnector;

namespace Nova.Database.MySql
{
    /// <summary>
    /// MariaDB/MySQL数据库连接：打开时设为严格模式（超出字段范围的值报错而不是被截断），
    /// 并执行程序旁的ledcalib.sql建表。所有操作在SyncRoot上串行。
    /// </summary>
    public class MySqlDataBase
    {
        /// <summary>
        /// appSettings中连接字符串的键
        /// </summary>
        public const string ConnectionSetting = "DBConnectionString";

        /// <summary>
        /// 没有设置时的连接：本机的ledcalib库（与App.config的默认值相同）
        /// </summary>
        public const string LocalConnectionString = "Server=localhost;Database=ledcalib;User ID=ledcalib;Password=ledcalib;SslMode=None";

        /// <summary>
        /// 建表脚本，位于Program.exe旁
        /// </summary>
        public const string SchemaFileName = "ledcalib.sql";

        /// <summary>
        /// 一条INSERT语句最多写入的行数
        /// </summary>
        private const int RowsPerInsert = 1000;

        private readonly string _connectionString;
        private MySqlConnection _connection;
        private readonly object _syncRoot = new object();

        public MySqlDataBase()
            : this(ConfigurationManager.AppSettings[ConnectionSetting] ?? LocalConnectionString)
        {
        }

        public MySqlDataBase(string connectionString)
        {
            _connectionString = connectionString;
        }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public ConnectionState State
        {
            get { return _connection == null ? ConnectionState.Closed : _connection.State; }
        }

        /// <summary>
        /// 最近一次打开失败的原因
        /// </summary>
        public string LastError { get; private set; }

        /// <summary>
        /// 打开连接并建表；失败时LastError给出原因
        /// </summary>
        public bool Open()
        {
            lock (_syncRoot)
            {
                if (State == ConnectionState.Open)
                {
                    return true;
                }
                try
                {
                    string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, SchemaFileName), Encoding.UTF8);
                    _connection = new MySqlConnection(_connectionString);
                    _connection.Open();
                    using (MySqlCommand command = new MySqlCommand("SET SESSION sql_mode = 'STRICT_ALL_TABLES,NO_ENGINE_SUBSTITUTION'", _connection))
                    {
                        command.ExecuteNonQuery();
                    }
                    using (MySqlCommand command = new MySqlCommand(schema, _connection))
                    {
                        command.ExecuteNonQuery();
                    }
                    LastError = null;
                    return true;
                }
                catch (Exception ex)
                {
                    if (!(ex is MySqlException || ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException))
                    {
                        throw;
                    }
                    LastError = ex.Message;
                    Close();
                    return false;
                }
            }
        }

        public void Close()
        {
            lock (_syncRoot)
            {
                if (_connection != null)
                {
                    _connection.Dispose();
                    _connection = null;
                }
            }
        }

        /// <summary>
        /// 在一个事务中执行work：全部成功才提交，异常时回滚并抛出
        /// </summary>
        public void RunInTransaction(Action<MySqlTransaction> work)
        {
            using (MySqlTransaction transaction = _connection.BeginTransaction())
            {
                work(transaction);
                transaction.Commit();
            }
        }

        /// <summary>
        /// 执行带参数的语句，参数依次为@p0、@p1……；NaN或无穷大的值抛出ArgumentOutOfRangeException（字段存不下）
        /// </summary>
        public int Execute(MySqlTransaction transaction, string sql, params object[] values)
        {
            using (MySqlCommand command = CreateCommand(transaction, sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        public MySqlCommand CreateCommand(MySqlTransaction transaction, string sql, params object[] values)
        {
            MySqlCommand command = new MySqlCommand(sql, _connection, transaction);
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is double && (double.IsNaN((double)values[i]) || double.IsInfinity((double)values[i])))
                {
                    command.Dispose();
                    throw new ArgumentOutOfRangeException("@p" + i, values[i], "No column holds NaN or infinity");
                }
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        /// <summary>
        /// 写入rowCount行（每条语句至多RowsPerInsert行），第i行的各列值由rowValues(i)给出；
        /// verb为"INSERT"或"REPLACE"
        /// </summary>
        public void InsertRows(MySqlTransaction transaction, string verb, string table, string[] columns, int rowCount, Func<int, object[]> rowValues)
        {
            for (int first = 0; first < rowCount; first += RowsPerInsert)
            {
                int count = Math.Min(RowsPerInsert, rowCount - first);
                StringBuilder sql = new StringBuilder(verb + " INTO " + table + " (" + string.Join(", ", columns) + ") VALUES ");
                object[] values = new object[count * columns.Length];
                for (int r = 0; r < count; r++)
                {
                    object[] row = rowValues(first + r);
                    sql.Append(r == 0 ? "(" : ", (");
                    for (int c = 0; c < columns.Length; c++)
                    {
                        int n = r * columns.Length + c;
                        values[n] = row[c];
                        sql.Append(c == 0 ? "@p" : ", @p").Append(n);
                    }
                    sql.Append(")");
                }
                Execute(transaction, sql.ToString(), values);
            }
        }

        /// <summary>
        /// 服务器因值超出字段范围（越界、过长、非法值）拒绝写入
        /// </summary>
        public static bool IsOverRange(MySqlException ex)
        {
            switch (ex.Number)
            {
                case 1264: // Out of range value for column
                case 1265: // Data truncated for column
                case 1292: // Truncated incorrect value
                case 1366: // Incorrect value for column
                case 1406: // Data too long for column
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 命令或锁等待超时
        /// </summary>
        public static bool IsTimeOut(MySqlException ex)
        {
            return ex.ErrorCode == MySqlErrorCode.CommandTimeoutExpired || ex.ErrorCode == MySqlErrorCode.LockWaitTimeout;
        }
    }
}
