/*
 * Stores and reads per-cabinet calibration data in MySQL. Each public method checks its arguments,
 * then passes its statements to Run. Run rejects blank cabinet names, takes the database's
 * SyncRoot lock, requires an open connection, runs the work in one transaction and maps caught
 * exceptions to a CabinetDBOperateResType. Multi-row writes either delete the cabinet's old rows
 * before inserting or use REPLACE through InsertRows. WriteCabModLum deletes a cabinet's
 * uniformity row, GetUnComputeValue returns cabinets that have module luminances but no uniformity
 * row, and WriteUnValueCabinet writes the computed values back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using Nova.Correct.Base;
using Nova.Correct.Log;
using Nova.Database.MySql;

namespace Nova.Database
{
    /// <summary>
    /// 箱体数据库（MariaDB/MySQL）：每种记录一张表（见ledcalib.sql），以箱体名为键，再次写入时替换旧值
    /// </summary>
    public class CabinetScreenAccessor : ICabinetScreenAccessor
    {
        /// <summary>
        /// 箱体的校正系数：像素矩形（结束行列包含在内）内每个像素9个系数，先行后列
        /// </summary>
        public class CabinetCoefsInfo
        {
            public string CabinetName { get; set; }
            public int BegPixCol { get; set; }
            public int BegPixRow { get; set; }
            public int EndPixCol { get; set; }
            public int EndPixRow { get; set; }
            public UInt16[] Coefficients { get; set; }
        }

        /// <summary>
        /// Matches the nine coefficient columns c0 to c8 in CoefColumns.
        /// </summary>
        private const int CoefsPerPixel = 9;

        /// <summary>
        /// WriteModuleCoficient fills rows by position: 0 is the name, 1 the column, 2 the row, and
        /// 3 to 11 the nine coefficients.
        /// </summary>
        private static readonly string[] CoefColumns = { "cabinet_name", "pix_col", "pix_row", "c0", "c1", "c2", "c3", "c4", "c5", "c6", "c7", "c8" };

        /// <summary>
        /// Every operation goes through this one object. Its SyncRoot serialises Run calls across
        /// threads.
        /// </summary>
        private readonly MySqlDataBase _dataBase;

        /// <summary>
        /// 连接设置DBConnectionString所指的数据库
        /// </summary>
        public CabinetScreenAccessor()
            : this(new MySqlDataBase())
        {
        }

        public CabinetScreenAccessor(MySqlDataBase dataBase)
        {
            _dataBase = dataBase;
        }

        public ConnectionState DBConnectionState
        {
            // Read without taking SyncRoot, so it can differ from the state Run sees once it holds
            // the lock.
            get { return _dataBase.State; }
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

        public CabinetDBOperateResType WriteCabMeasValues(string cabinetName, CIE_XYZ red, CIE_XYZ green, CIE_XYZ blue, CorrectModeType correctModeType)
        {
            // The arguments after the SQL bind in order to @p0, @p1 and so on. The correct mode is
            // stored as its enum name.
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cab_meas_value (cabinet_name, correct_mode, red_lum, red_x, red_y, green_lum, green_x, green_y, blue_lum, blue_x, blue_y)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                cabinetName, correctModeType.ToString(), red.Lum, red.Cx, red.Cy, green.Lum, green.Cx, green.Cy, blue.Lum, blue.Cx, blue.Cy));
        }

        public CabinetDBOperateResType WriteCabinetAvgLum(string cabinetName, double avgLum, string lumState)
        {
            // lumState is stored as given, without validation.
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cab_avg_lum (cabinet_name, lum_state, avg_lum) VALUES (@p0, @p1, @p2)", cabinetName, lumState, avgLum));
        }

        public CabinetDBOperateResType WriteCabinetNMSE(string cabinetName, double redNMSE, double greenNMSE, double blueNMSE, bool isCorrected)
        {
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cab_nmse (cabinet_name, is_corrected, red, green, blue) VALUES (@p0, @p1, @p2, @p3, @p4)",
                cabinetName, isCorrected, redNMSE, greenNMSE, blueNMSE));
        }

        public CabinetDBOperateResType WriteCabinetMeasureRatio(string cabinetName, double redRatio, double greenRatio, double blueRatio)
        {
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cab_measure_ratio (cabinet_name, red, green, blue) VALUES (@p0, @p1, @p2, @p3)",
                cabinetName, redRatio, greenRatio, blueRatio));
        }

        public CabinetDBOperateResType WriteCabTargets(string cabinetName, CIE_XYZ red, CIE_XYZ green, CIE_XYZ blue, CIE_XYZ white, CorrectModeType correctModeType)
        {
            // Like WriteCabMeasValues, with a fourth white target added, for 14 values in all.
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cab_target (cabinet_name, correct_mode, red_lum, red_x, red_y, green_lum, green_x, green_y, blue_lum, blue_x, blue_y, white_lum, white_x, white_y)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13)",
                cabinetName, correctModeType.ToString(), red.Lum, red.Cx, red.Cy, green.Lum, green.Cx, green.Cy, blue.Lum, blue.Cx, blue.Cy, white.Lum, white.Cx, white.Cy));
        }

        /// <summary>
        /// 新的模组亮度使该箱体已算出的均匀性值失效（删除），等待GetUnComputeValue重新计算
        /// </summary>
        public CabinetDBOperateResType WriteCabModLum(string cabinetName, LEDColorType color, int modCols, int modRows, UInt32[] modLums)
        {
            // modLums may be longer than modCols × modRows; only the first modCols × modRows
            // values are written. For example, 4 × 3 needs at least 12.
            if (modCols <= 0 || modRows <= 0 || modLums == null || modLums.Length < modCols * modRows)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            return Run(cabinetName, delegate (MySqlTransaction transaction)
            {
                // Only this colour's old module rows are removed, so the other colours stay as
                // they are.
                _dataBase.Execute(transaction, "DELETE FROM cab_mod_lum WHERE cabinet_name = @p0 AND color = @p1", cabinetName, color.ToString());
                // Deleting the cabinet's uniformity row makes GetUnComputeValue list it again.
                _dataBase.Execute(transaction, "DELETE FROM cab_uniformity WHERE cabinet_name = @p0", cabinetName);
                // Index i maps to column i % modCols and row i / modCols. With modCols 4, i = 6
                // gives column 2, row 1.
                _dataBase.InsertRows(transaction, "INSERT", "cab_mod_lum", new string[] { "cabinet_name", "color", "mod_col", "mod_row", "lum" }, modCols * modRows,
                    i => new object[] { cabinetName, color.ToString(), i % modCols, i / modCols, modLums[i] });
            });
        }

        public CabinetDBOperateResType WriteCabinetCurveCoef(string cabinetName, double[] redCoef, double[] greenCoef, double[] blueCoef, bool isCorrected, CabinetCurveInfo curveInfo)
        {
            // Empty coefficient arrays pass this check and write no coefficient rows for that
            // colour.
            if (redCoef == null || greenCoef == null || blueCoef == null || curveInfo == null)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            return Run(cabinetName, delegate (MySqlTransaction transaction)
            {
                _dataBase.Execute(transaction, "REPLACE INTO cab_curve (cabinet_name, is_corrected, min_gray, max_gray) VALUES (@p0, @p1, @p2, @p3)",
                    cabinetName, isCorrected, curveInfo.MinGray, curveInfo.MaxGray);
                // Only rows with the same is_corrected value are deleted, so corrected and
                // uncorrected curves coexist.
                _dataBase.Execute(transaction, "DELETE FROM cab_curve_coef WHERE cabinet_name = @p0 AND is_corrected = @p1", cabinetName, isCorrected);
                WriteCurve(transaction, cabinetName, isCorrected, LEDColorType.Red, redCoef);
                WriteCurve(transaction, cabinetName, isCorrected, LEDColorType.Green, greenCoef);
                WriteCurve(transaction, cabinetName, isCorrected, LEDColorType.Blue, blueCoef);
            });
        }

        private void WriteCurve(MySqlTransaction transaction, string cabinetName, bool isCorrected, LEDColorType color, double[] coefs)
        {
            // coef_index is the position in the array, so reading back in index order restores the
            // polynomial order.
            _dataBase.InsertRows(transaction, "INSERT", "cab_curve_coef", new string[] { "cabinet_name", "is_corrected", "color", "coef_index", "coef" }, coefs.Length,
                i => new object[] { cabinetName, isCorrected, color.ToString(), i, coefs[i] });
        }

        public CabinetDBOperateResType WriteCabinetAreaInfo(string cabinetName, CabinetAreaInfo areaInfo)
        {
            // The red array's length sets the row count. Empty arrays just delete the cabinet's
            // old area rows.
            if (areaInfo == null || areaInfo.CabinetRedArea == null || areaInfo.CabinetGreenArea == null || areaInfo.CabinetBlueArea == null
                || areaInfo.CabinetGreenArea.Length != areaInfo.CabinetRedArea.Length || areaInfo.CabinetBlueArea.Length != areaInfo.CabinetRedArea.Length)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            return Run(cabinetName, delegate (MySqlTransaction transaction)
            {
                _dataBase.Execute(transaction, "DELETE FROM cab_area WHERE cabinet_name = @p0", cabinetName);
                // pix_index is the array index; the pixel order is whatever the caller used.
                _dataBase.InsertRows(transaction, "INSERT", "cab_area", new string[] { "cabinet_name", "pix_index", "red_area", "green_area", "blue_area" }, areaInfo.CabinetRedArea.Length,
                    i => new object[] { cabinetName, i, areaInfo.CabinetRedArea[i], areaInfo.CabinetGreenArea[i], areaInfo.CabinetBlueArea[i] });
            });
        }

        /// <summary>
        /// 读出cab_mod_lum中有模组亮度、cab_uniformity中没有值的箱体，每种颜色的模组亮度先行后列；
        /// unComputeValues总是被设为一个表（失败时为空表）
        /// </summary>
        public CabinetDBOperateResType GetUnComputeValue(ref List<CabinetUniformityInfo> unComputeValues)
        {
            List<CabinetUniformityInfo> values = new List<CabinetUniformityInfo>();
            // Assigned before the query, so the caller always receives this list object, even on
            // failure.
            unComputeValues = values;
            Dictionary<string, CabinetUniformityInfo> byName = new Dictionary<string, CabinetUniformityInfo>();
            Dictionary<string, List<uint>> lums = new Dictionary<string, List<uint>>();
            // Passing null skips Run's cabinet-name check, since this query covers all cabinets.
            CabinetDBOperateResType result = Run(null, delegate (MySqlTransaction transaction)
            {
                // The ordering groups rows by cabinet and colour, then by row and column, so each
                // luminance list comes out row by row. Cabinets appear in cabinet_name order.
                using (MySqlCommand command = _dataBase.CreateCommand(transaction,
                    "SELECT m.cabinet_name, m.color, m.lum FROM cab_mod_lum m"
                    + " WHERE NOT EXISTS (SELECT 1 FROM cab_uniformity u WHERE u.cabinet_name = m.cabinet_name)"
                    + " ORDER BY m.cabinet_name, m.color, m.mod_row, m.mod_col"))
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        // For example, cabinet "CabA" and colour "Red" give the key "CabA\nRed".
                        string key = name + "\n" + reader.GetString(1);
                        if (!lums.ContainsKey(key))
                        {
                            lums.Add(key, new List<uint>());
                        }
                        lums[key].Add(reader.GetUInt32(2));
                        // One info per cabinet, created at the cabinet's first row.
                        if (!byName.ContainsKey(name))
                        {
                            CabinetUniformityInfo info = new CabinetUniformityInfo();
                            info.CabinetName = name;
                            byName.Add(name, info);
                            values.Add(info);
                        }
                    }
                }
            });
            if (result != CabinetDBOperateResType.Success)
            {
                // Partial results are discarded, so the caller sees an empty list together with
                // the error.
                values.Clear();
                return result;
            }
            foreach (CabinetUniformityInfo info in values)
            {
                // A colour with no stored rows gets an empty array.
                info.RedSameCabinet = ModLums(lums, info.CabinetName, LEDColorType.Red);
                info.GreenSameCabinet = ModLums(lums, info.CabinetName, LEDColorType.Green);
                info.BlueSameCabinet = ModLums(lums, info.CabinetName, LEDColorType.Blue);
            }
            return result;
        }

        private static uint[] ModLums(Dictionary<string, List<uint>> lums, string cabinetName, LEDColorType color)
        {
            List<uint> list;
            // Builds the key the same way as GetUnComputeValue, with the colour's enum name,
            // matching what WriteCabModLum stores.
            return lums.TryGetValue(cabinetName + "\n" + color, out list) ? list.ToArray() : new uint[0];
        }

        public CabinetDBOperateResType WriteUnValueCabinet(List<CabinetUniformityInfo> unValues)
        {
            // An empty list passes and writes nothing.
            if (unValues == null)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            // Run gets null, so the names inside the list are not checked for blanks. REPLACE
            // overwrites existing uniformity rows.
            return Run(null, transaction => _dataBase.InsertRows(transaction, "REPLACE", "cab_uniformity",
                new string[] { "cabinet_name", "red_value", "green_value", "blue_value" }, unValues.Count,
                i => new object[] { unValues[i].CabinetName, unValues[i].RedSameValue, unValues[i].GreenSameValue, unValues[i].BlueSameValue }));
        }

        public CabinetDBOperateResType WriteCabinetGuid(string cabinetName, string guid)
        {
            return Run(cabinetName, transaction => _dataBase.Execute(transaction,
                "REPLACE INTO cabinet (cabinet_name, guid) VALUES (@p0, @p1)", cabinetName, guid));
        }

        /// <summary>
        /// 每个像素写入红、绿、蓝三个亮度（色坐标不存）
        /// </summary>
        public CabinetDBOperateResType WriteCabMeasures(string cabinetName, int begCol, int begRow, int endCol, int endRow, CIE_XYZ[] pixelLums)
        {
            // The end bounds are inclusive: begCol 0 and endCol 3 give 4 columns.
            int cols = endCol - begCol + 1;
            int rows = endRow - begRow + 1;
            // Three entries per pixel, in red, green, blue order, so a 4 × 2 region needs exactly
            // 24.
            if (cols <= 0 || rows <= 0 || pixelLums == null || pixelLums.Length != cols * rows * 3)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            // Pixel i reads entries i*3 to i*3+2. REPLACE leaves rows outside the region
            // untouched.
            return Run(cabinetName, transaction => _dataBase.InsertRows(transaction, "REPLACE", "cab_measure",
                new string[] { "cabinet_name", "pix_col", "pix_row", "red_lum", "green_lum", "blue_lum" }, cols * rows,
                i => new object[] { cabinetName, begCol + i % cols, begRow + i / cols, pixelLums[i * 3].Lum, pixelLums[i * 3 + 1].Lum, pixelLums[i * 3 + 2].Lum }));
        }

        public CabinetDBOperateResType WriteModuleCoficient(CabinetCoefsInfo coefsInfo)
        {
            if (coefsInfo == null)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            // Inclusive bounds, as in WriteCabMeasures.
            int cols = coefsInfo.EndPixCol - coefsInfo.BegPixCol + 1;
            int rows = coefsInfo.EndPixRow - coefsInfo.BegPixRow + 1;
            UInt16[] coefs = coefsInfo.Coefficients;
            // Exactly nine coefficients per pixel are required. A 2 × 2 region needs 36.
            if (cols <= 0 || rows <= 0 || coefs == null || coefs.Length != cols * rows * CoefsPerPixel)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            return Run(coefsInfo.CabinetName, transaction => _dataBase.InsertRows(transaction, "REPLACE", "cab_coefficient", CoefColumns, cols * rows, delegate (int i)
            {
                object[] row = new object[CoefColumns.Length];
                row[0] = coefsInfo.CabinetName;
                // With cols 4, i = 5 gives column BegPixCol + 1, row BegPixRow + 1. Coefficient k
                // is read from i × 9 + k.
                row[1] = coefsInfo.BegPixCol + i % cols;
                row[2] = coefsInfo.BegPixRow + i / cols;
                for (int k = 0; k < CoefsPerPixel; k++)
                {
                    row[3 + k] = coefs[i * CoefsPerPixel + k];
                }
                return row;
            }));
        }

        /// <summary>
        /// 在一个事务中写入。空箱体名、NaN或服务器因越界拒绝的值返回ReadWriteValueIsOverRange；
        /// 连接未打开返回DBConnectionClosed；超时返回ExecuteTimeOut；其它错误返回ExecuteFailed。
        /// cabinetName为null时不检查箱体名。
        /// </summary>
        private CabinetDBOperateResType Run(string cabinetName, Action<MySqlTransaction> work)
        {
            // Whitespace-only names are rejected; null means the operation names no single
            // cabinet.
            if (cabinetName != null && cabinetName.Trim() == string.Empty)
            {
                return CabinetDBOperateResType.ReadWriteValueIsOverRange;
            }
            // The connection check and the whole transaction run under one lock, so concurrent
            // calls on the same database object do not interleave.
            lock (_dataBase.SyncRoot)
            {
                if (_dataBase.State != ConnectionState.Open)
                {
                    return CabinetDBOperateResType.DBConnectionClosed;
                }
                try
                {
                    _dataBase.RunInTransaction(work);
                    return CabinetDBOperateResType.Success;
                }
                catch (MySqlException ex)
                {
                    ErrMessageWrite.OutputTraceString("CabinetScreenAccessor: " + ex.Message);
                    // The wrapper decides which server errors count as out of range; the rest
                    // split into timeout or general failure.
                    if (MySqlDataBase.IsOverRange(ex))
                    {
                        return CabinetDBOperateResType.ReadWriteValueIsOverRange;
                    }
                    return MySqlDataBase.IsTimeOut(ex) ? CabinetDBOperateResType.ExecuteTimeOut : CabinetDBOperateResType.ExecuteFailed;
                }
                catch (ArgumentOutOfRangeException ex)
                {
                    ErrMessageWrite.OutputTraceString("CabinetScreenAccessor: " + ex.Message);
                    return CabinetDBOperateResType.ReadWriteValueIsOverRange;
                }
                catch (InvalidOperationException ex)
                {
                    // An invalid operation is reported as a closed connection.
                    ErrMessageWrite.OutputTraceString("CabinetScreenAccessor: " + ex.Message);
                    return CabinetDBOperateResType.DBConnectionClosed;
                }
            }
        }
    }
}
