/*
 * Exercises the cabinet and full-screen database accessors against a local MariaDB. The tests
 * check range refusal of measured values and the result codes of writes on a closed connection; a
 * helper counts matching rows through its own connection.
 */
using System;
using System.Data;
using MySqlConnector;
using Nova.Correct.Application;
using Nova.Database;
using Nova.Database.CoefsAccessor;
using Nova.Database.MySql;
using Xunit;

namespace Program.Tests
{
    /// <summary>Needs the MariaDB that .ci/run starts (README "Database").</summary>
    public class DatabaseTests
    {
        private static long Count(string sql, string name)
        {
            using (MySqlConnection connection = new MySqlConnection(MySqlDataBase.LocalConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@n", name);
                // COUNT(*) comes back as one scalar, converted to long.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        [Fact]
        public void ValueOutsideItsColumnIsRefusedAsOverRange()
        {
            MySqlDataBase dataBase = new MySqlDataBase();
            CabinetScreenAccessor cabinet = new CabinetScreenAccessor(dataBase);
            // On failure, the accessor's last error becomes the assert message.
            Assert.True(cabinet.Open(), dataBase.LastError);
            CIE_XYZ green = new CIE_XYZ(400, 0.17, 0.7);
            CIE_XYZ blue = new CIE_XYZ(40, 0.14, 0.05);
            Assert.Equal(CabinetDBOperateResType.Success,
                cabinet.WriteCabMeasValues("test-overrange", new CIE_XYZ(120.5, 0.69, 0.3), green, blue, Nova.Database.CorrectModeType.Normal));

            // Negative and NaN luminances are both refused as over range.
            Assert.Equal(CabinetDBOperateResType.ReadWriteValueIsOverRange,
                cabinet.WriteCabMeasValues("test-overrange", new CIE_XYZ(-1, 0.69, 0.3), green, blue, Nova.Database.CorrectModeType.SMG));
            Assert.Equal(CabinetDBOperateResType.ReadWriteValueIsOverRange,
                cabinet.WriteCabMeasValues("test-overrange", new CIE_XYZ(double.NaN, 0.69, 0.3), green, blue, Nova.Database.CorrectModeType.SMG));
            // Counts the accepted 120.5 write in Normal mode.
            Assert.Equal(1, Count("SELECT COUNT(*) FROM cab_meas_value WHERE cabinet_name = @n AND red_lum = 120.5 AND correct_mode = 'Normal'", "test-overrange"));
            cabinet.Close();
        }

        [Fact]
        public void ClosedConnectionFailsTheWrites()
        {
            // Built without a shared database object; each accessor opens its own connection.
            CabinetScreenAccessor cabinet = new CabinetScreenAccessor();
            FullScreenAccessor fullScreen = new FullScreenAccessor();
            Assert.True(cabinet.Open() && fullScreen.Open());
            cabinet.Close();
            fullScreen.Close();

            Assert.Equal(ConnectionState.Closed, cabinet.DBConnectionState);
            Assert.Equal(CabinetDBOperateResType.DBConnectionClosed, cabinet.WriteCabinetGuid("test-closed", Guid.NewGuid().ToString()));
            Assert.False(fullScreen.IsLoadDataBase);
            DBOperationType result = fullScreen.WriteCoefficients("1", 0, 0, 0, 0, new ushort[9]);
            // A failed write on the closed full-screen connection maps to error 1542.
            Assert.Equal(1542u, DBErr.ConvertToErrType(result));
        }
    }
}
