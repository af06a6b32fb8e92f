/*
 * Connects the calibration managers to a MySQL database and prints what a calibration run left
 * there. OpenDatabase creates the database object, gives the manager the matching accessor before
 * opening the connection, and returns the object even when opening fails. PrintDatabaseRows then
 * reads the data back under the database's SyncRoot lock, and prints nothing unless the connection
 * is open. Scalar, Row and Rows each run one parameterised query, with the arguments listed in the
 * order of the @p0, @p1 … placeholders in the SQL text. NewCabinetManager and WhiteOf prepare a
 * cabinet-mode manager and a white target from the primaries.
 */
using System;
using System.Collections.Generic;
using MySqlConnector;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.ModuleCorrect;
using Nova.Database;
using Nova.Database.CoefsAccessor;
using Nova.Database.MySql;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// calibrate 的 cabinet 参数不带箱体名时的箱体名
        /// </summary>
        public const string DefaultCabinetName = "cabinet1";

        /// <summary>
        /// 箱体数据库的表（每张表以箱体名为键）
        /// </summary>
        private static readonly string[] CabinetTables = { "cabinet", "cab_meas_value", "cab_avg_lum", "cab_nmse", "cab_measure_ratio", "cab_target",
            "cab_mod_lum", "cab_curve", "cab_curve_coef", "cab_area", "cab_uniformity", "cab_measure", "cab_coefficient" };

        /// <summary>
        /// 箱体校正：新数据库（测量值、目标值、亮度、面积、均匀性、GUID、像素亮度与系数都存）
        /// </summary>
        private static CabModuleCorrectManager NewCabinetManager(ICalibrationCapture capture)
        {
            // Both flags are set before the manager is returned, so callers get it already in
            // new-database cabinet mode. OpenDatabase recognises it by its type and gives it a
            // CabinetScreenAccessor.
            CabModuleCorrectManager manager = new CabModuleCorrectManager(capture);
            manager.IsNewDb = true;
            manager.IsCabinetCorrectModule = true;
            return manager;
        }

        /// <summary>
        /// 白色目标：红、绿、蓝目标的 X、Y、Z 之和
        /// </summary>
        private static LedCIEInfo WhiteOf(LedCIEInfo[] primaries)
        {
            // The chromaticity of the sum is the luminance-weighted mean of the primaries' x and
            // y. Red XYZ 20 at x 0.7, green 70 at 0.3 and blue 10 at 0.15 give XYZ 100 and x = (14
            // + 21 + 1.5) / 100 = 0.365. With an empty array or all-zero XYZ the divisions yield
            // NaN.
            double xyz = 0, x = 0, y = 0;
            foreach (LedCIEInfo primary in primaries)
            {
                xyz += primary.XYZ;
                x += primary.XYZ * primary.x;
                y += primary.XYZ * primary.y;
            }
            LedCIEInfo white = new LedCIEInfo();
            white.XYZ = xyz;
            white.x = x / xyz;
            white.y = y / xyz;
            return white;
        }

        /// <summary>
        /// 打开设置 DBConnectionString 所指的数据库并交给校正管理对象：箱体校正为 CabinetScreenAccessor，否则为 FullScreenAccessor
        /// </summary>
        public static MySqlDataBase OpenDatabase(ModuleCorrectManager manager)
        {
            MySqlDataBase dataBase = new MySqlDataBase();
            // Exactly one accessor is set: a cabinet manager gets only CabinetScreenAccessor, and
            // its FullScreenAccessor is left as it was.
            CabModuleCorrectManager cabinetManager = manager as CabModuleCorrectManager;
            if (cabinetManager != null)
            {
                cabinetManager.CabinetScreenAccessor = new CabinetScreenAccessor(dataBase);
            }
            else
            {
                manager.FullScreenAccessor = new FullScreenAccessor(dataBase);
            }
            // Open is called after the accessor is attached. A failure is only printed with
            // LastError, and the unopened object is still returned; PrintDatabaseRows detects this
            // through State.
            Console.WriteLine(dataBase.Open() ? "database open" : "database: cannot open (" + dataBase.LastError + ")");
            return dataBase;
        }

        /// <summary>
        /// 数据库中这次校正的记录：箱体的每张表的行数、平均亮度、NMSE 与 GUID；全屏的系数区域、系数行数、区域内的死灯；
        /// 以及灯板第一个灯点存下的系数
        /// </summary>
        private static void PrintDatabaseRows(MySqlDataBase dataBase, CalibrationSettings settings)
        {
            if (dataBase.State != System.Data.ConnectionState.Open)
            {
                return;
            }
            LedZoneInfo zone = settings.Zone, module = settings.Module;
            // All queries of one report run while SyncRoot is held, so they share the connection
            // without interleaving with other code that locks the same object.
            lock (dataBase.SyncRoot)
            {
                // A cabinet name selects the cabinet tables and ends the report in this branch.
                // Without one, the full-screen tables are read by area and pixel range.
                if (settings.Cabinet != null)
                {
                    List<string> counts = new List<string>();
                    foreach (string table in CabinetTables)
                    {
                        // Table names from CabinetTables are spliced into the SQL text, so each
                        // listed table must have a cabinet_name column; only the cabinet name
                        // itself is bound, as @p0.
                        counts.Add(table + " " + Scalar(dataBase, "SELECT COUNT(*) FROM " + table + " WHERE cabinet_name = @p0", settings.Cabinet));
                    }
                    Console.WriteLine("database, cabinet " + settings.Cabinet + ", rows: " + string.Join(", ", counts));
                    Console.WriteLine("  " + Row(dataBase, "SELECT CONCAT('guid ', guid) FROM cabinet WHERE cabinet_name = @p0", settings.Cabinet)
                        + ", " + Row(dataBase, "SELECT CONCAT('avg_lum ', avg_lum) FROM cab_avg_lum WHERE cabinet_name = @p0", settings.Cabinet)
                        + ", " + Row(dataBase, "SELECT CONCAT_WS(' ', 'nmse', red, green, blue) FROM cab_nmse WHERE cabinet_name = @p0", settings.Cabinet));
                    Console.WriteLine("  LED " + module.PixelBegCol + "," + module.PixelBegRow + ": " + Row(dataBase, "SELECT CONCAT_WS(' ', c0, c1, c2, c3, c4, c5, c6, c7, c8)"
                        + " FROM cab_coefficient WHERE cabinet_name = @p0 AND pix_col = @p1 AND pix_row = @p2", settings.Cabinet, module.PixelBegCol, module.PixelBegRow));
                    return;
                }
                // Pixel ranges are inclusive, so the end is the start plus the count minus one. A
                // module starting at column 64 with 64 columns checks pix_col 64 to 127.
                Console.WriteLine("database, area " + module.AreaID + ": coef_area " + Row(dataBase, "SELECT CONCAT(beg_col, ',', beg_row, '..', end_col, ',', end_row)"
                    + " FROM coef_area WHERE area_id = @p0", module.AreaID) + ", coefficient rows " + Scalar(dataBase, "SELECT COUNT(*) FROM coefficient WHERE area_id = @p0"
                    + " AND pix_col BETWEEN @p1 AND @p2 AND pix_row BETWEEN @p3 AND @p4", module.AreaID, module.PixelBegCol, module.PixelBegCol + module.PixelColCount - 1,
                    module.PixelBegRow, module.PixelBegRow + module.PixelRowCount - 1));
                Console.WriteLine("  dead_led in the zone: " + Row(dataBase, "SELECT CONCAT(pix_col, ',', pix_row, ' ', color) FROM dead_led WHERE pix_col BETWEEN @p0 AND @p1"
                    + " AND pix_row BETWEEN @p2 AND @p3 ORDER BY color, pix_row, pix_col", zone.PixelBegCol, zone.PixelBegCol + zone.PixelColCount - 1, zone.PixelBegRow,
                    zone.PixelBegRow + zone.PixelRowCount - 1));
                Console.WriteLine("  LED " + module.PixelBegCol + "," + module.PixelBegRow + ": " + Row(dataBase, "SELECT CONCAT_WS(' ', c0, c1, c2, c3, c4, c5, c6, c7, c8)"
                    + " FROM coefficient WHERE pix_col = @p0 AND pix_row = @p1", module.PixelBegCol, module.PixelBegRow));
            }
        }

        /// <summary>
        /// COUNT(*) without grouping returns one row, and its value is widened to long.
        /// </summary>
        private static long Scalar(MySqlDataBase dataBase, string sql, params object[] values)
        {
            using (MySqlCommand command = dataBase.CreateCommand(null, sql, values))
            {
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// An empty result, whether it has no rows or only NULL or empty values, becomes "(none)"
        /// so the printed field is not blank.
        /// </summary>
        private static string Row(MySqlDataBase dataBase, string sql, params object[] values)
        {
            string rows = Rows(dataBase, sql, values);
            return rows == "" ? "(none)" : rows;
        }

        /// <summary>
        /// Reads only the first column of each row, maps NULL to an empty string and joins the rows
        /// with single spaces, so several dead LEDs print on one line.
        /// </summary>
        private static string Rows(MySqlDataBase dataBase, string sql, params object[] values)
        {
            List<string> rows = new List<string>();
            using (MySqlCommand command = dataBase.CreateCommand(null, sql, values))
            using (MySqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(reader.IsDBNull(0) ? "" : reader.GetString(0));
                }
            }
            return string.Join(" ", rows);
        }
    }
}
