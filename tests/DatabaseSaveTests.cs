/*
 * Runs calibration steps through a ModuleCorrectManager built by the program's own factory from
 * settings arguments, with an in-memory 64×32 controller, a folder camera and a MariaDB
 * connection. The tests clear their rows first, run the steps and then read the tables back with
 * their own connections. They compare row counts, coefficients in row-major order and the dim or
 * dead LEDs with what the manager holds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using LCT3Lib;
using MySqlConnector;
using Nova.CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.DataConvert;
using Nova.Correct.ModuleCorrect;
using Nova.Correct.QSICaptureImage;
using Nova.Database.MySql;
using Xunit;
using Calibration = Nova.Correct.Program;

/// <summary>
/// The SaveToDataBase step after a measured run (test mode, filter-wheel frames) of the 8×6 zone at 40,20 with
/// the 4×4 module at 42,21; needs the MariaDB that .ci/run starts.
/// </summary>
public class DatabaseSaveTests
{
    /// <summary>
    /// The full measured run; SaveToDataBase comes last.
    /// </summary>
    private static readonly List<StepsType> Run = new List<StepsType> { StepsType.ReadAvgCoefValue, StepsType.CaptureAndAnalyse,
        StepsType.CreateCoef, StepsType.SaveToDataBase };

    private static ModuleCorrectManager Manager(string cabinet, string folder, out QSICalibrationCapture capture, out MySqlDataBase dataBase)
    {
        string message;
        // Zone: 8×6 at 40,20. Module: 4×4 at 42,21. A cabinet argument is added only when one is
        // given, and it decides where SaveToDataBase writes.
        List<string> args = new List<string> { "camera=qsi", "zone=40,20,8,6", "module=42,21,4,4" };
        if (cabinet != null)
        {
            args.Add("cabinet=" + cabinet);
        }
        InMemoryCorrection lct = new InMemoryCorrection(64, 32);
        FolderCamera camera = new FolderCamera(Path.Combine(folder, "Capture"), false);
        capture = new QSICalibrationCapture(lct, camera, new RGBCameraPro());
        ModuleCorrectManager manager = Calibration.CreateModuleCorrectManager(Calibration.CalibrationSettings.Read(args, out message), lct, camera, capture, folder);
        manager.IsTest = true;
        // A fixed quadrilateral in camera pixels, which IsHasRectPoint marks as given.
        manager.RectPoint = new[] { new Point(14, 14), new Point(75, 14), new Point(75, 59), new Point(14, 59) };
        manager.IsHasRectPoint = true;
        dataBase = Calibration.OpenDatabase(manager);
        return manager;
    }

    private static uint Measure(ModuleCorrectManager manager, QSICalibrationCapture capture, string folder, Func<int, int, double> bright)
    {
        // Frames are written into the manager's folder with the given brightness per zone column
        // and row before the steps run.
        ModuleCorrectTests.WriteFrames(manager.FileDirectory, false, bright, null);
        uint result = Calibration.RunSteps(manager, Run, TextWriter.Null, 60000);
        capture.StopCapture();
        // The whole temporary folder is deleted once the run has stopped.
        Directory.Delete(folder, true);
        return result;
    }

    private static List<double> Query(string sql, string name = null)
    {
        List<double> values = new List<double>();
        using (MySqlConnection connection = new MySqlConnection(MySqlDataBase.LocalConnectionString))
        using (MySqlCommand command = new MySqlCommand(sql, connection))
        {
            connection.Open();
            // @n is always bound, as null when there is no name; SQL without @n ignores it.
            command.Parameters.AddWithValue("@n", name);
            using (MySqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        values.Add(Convert.ToDouble(reader.GetValue(i)));
                    }
                }
            }
        }
        return values;
    }

    private static List<double> Coefficients(string table, string where, string name = null)
    {
        // Ordered by row, then column, to match the layout of LedZoneCoefficient.Coefficient.
        return Query("SELECT c0, c1, c2, c3, c4, c5, c6, c7, c8 FROM " + table + " WHERE " + where + " ORDER BY pix_row, pix_col", name);
    }

    /// <summary>
    /// From the filter-wheel (Y) measurements of the zone (set here, as the colour steps leave them): CreateCoef, SaveToDataBase.
    /// </summary>
    [Fact]
    public void SaveToDataBaseLeavesTheModuleCoefficientsAndDeadLeds()
    {
        // Inclusive bounds that cover exactly the 8×6 zone at 40,20.
        const string zone = "pix_col BETWEEN 40 AND 47 AND pix_row BETWEEN 20 AND 25";
        // Rows left in the zone by earlier runs are removed first.
        Query("DELETE FROM dead_led WHERE " + zone);
        Query("DELETE FROM coefficient WHERE " + zone);
        QSICalibrationCapture capture;
        MySqlDataBase dataBase;
        ModuleCorrectManager manager = Manager(null, ModuleCorrectTests.TempFolder(), out capture, out dataBase);
        double[] lum = new double[8 * 6];
        for (int i = 0; i < lum.Length; i++)
        {
            // Index 37 (4·8 + 5) is zone column 5, row 4, which is pixel 45,24 and is set to 0.
            // Index 19 (2·8 + 3) is pixel 43,22 and is set to 800. All the rest are 1000.
            lum[i] = i == 4 * 8 + 5 ? 0 : i == 2 * 8 + 3 ? 800 : 1000;
        }
        // One array serves all three green luminance fields.
        manager.ZoneCorrectInfo.GrLum = manager.ZoneCorrectInfo.GLum = manager.ZoneCorrectInfo.GbLum = lum;

        uint result = Calibration.RunSteps(manager, new List<StepsType> { StepsType.ReadAvgCoefValue, StepsType.CreateCoef, StepsType.SaveToDataBase },
            TextWriter.Null, 10000);
        capture.StopCapture();
        dataBase.Close();

        Assert.Equal(0u, result);
        Assert.Equal(Array.ConvertAll(manager.LedZoneCoefficient.Coefficient, c => (double)c), Coefficients("coefficient", zone + " AND area_id = '1'"));
        // The zero-luminance LED at 45,24 gives three dead_led rows. The 800 LED at 43,22 gives
        // none.
        Assert.Equal(new List<double> { 45, 24, 45, 24, 45, 24 }, Query("SELECT pix_col, pix_row FROM dead_led WHERE " + zone));
    }

    [Fact]
    public void CabinetSaveWritesItsRecordsAndTheCoefficients()
    {
        const string cabinet = "test-cabinet-save", where = " WHERE cabinet_name = @n";
        // Every table the cabinet save writes, in the order of the expected counts below.
        string[] tables = { "cabinet", "cab_meas_value", "cab_avg_lum", "cab_nmse", "cab_target", "cab_mod_lum", "cab_area", "cab_uniformity", "cab_measure", "cab_coefficient" };
        foreach (string table in tables)
        {
            Query("DELETE FROM " + table + where, cabinet);
        }
        string folder = ModuleCorrectTests.TempFolder();
        QSICalibrationCapture capture;
        MySqlDataBase dataBase;
        ModuleCorrectManager manager = Manager(cabinet, folder, out capture, out dataBase);

        // Brightness is 0.8 at zone column 3, row 2, and 1 everywhere else.
        uint result = Measure(manager, capture, folder, (col, row) => col == 3 && row == 2 ? 0.8 : 1);
        dataBase.Close();

        Assert.Equal(0u, result);
        List<double> counts = new List<double>();
        foreach (string table in tables)
        {
            counts.AddRange(Query("SELECT COUNT(*) FROM " + table + where, cabinet));
        }
        // cab_mod_lum has 6 rows, cab_area 48 (8×6 zone pixels), and cab_measure and
        // cab_coefficient 16 each (4×4 module pixels). The other tables have one row each.
        Assert.Equal(new List<double> { 1, 1, 1, 1, 1, 6, 48, 1, 16, 16 }, counts);
        Assert.Equal(Array.ConvertAll(manager.LedZoneCoefficient.Coefficient, c => (double)c), Coefficients("cab_coefficient", "cabinet_name = @n", cabinet));
        // the dim LED at 3,2 of the zone is 1,1 of the module's luminances
        List<double> lums = Query("SELECT red_lum FROM cab_measure" + where + " AND pix_col = 1 AND pix_row BETWEEN 0 AND 1 ORDER BY pix_row", cabinet);
        Assert.InRange(lums[1] / lums[0], 0.75, 0.85);
    }

    [Fact]
    public void ClosedConnectionEndsTheCabinetSaveWithItsErrorCode()
    {
        string folder = ModuleCorrectTests.TempFolder();
        QSICalibrationCapture capture;
        MySqlDataBase dataBase;
        ModuleCorrectManager manager = Manager("test-cabinet-closed", folder, out capture, out dataBase);
        // Gives the manager module-sized coefficients (4×4×9 zeros), so SaveToDataBase can run
        // alone.
        manager.LedZoneCoefficient.LedZone = manager.CurrentModuleLedZoneInfo.Clone();
        manager.LedZoneCoefficient.Coefficient = new ushort[4 * 4 * 9];
        List<StepsType> save = new List<StepsType> { StepsType.SaveToDataBase };
        // Closing before the run makes the save fail at connect.
        dataBase.Close();

        Assert.Equal((uint)CorrectErrType.DBErr_DBConnectFaild, Calibration.RunSteps(manager, save, TextWriter.Null, 10000));
        // closed after the start: the first write fails, DBConnectionClosed is a failed operation (1542)
        Assert.True(dataBase.Open());
        // Closing when the step starts lets the connection succeed first, so the failure comes
        // from the first write.
        manager.CurrentStartStepEvent += (sender, e) => dataBase.Close();
        Assert.Equal(1542u, Calibration.RunSteps(manager, save, TextWriter.Null, 10000));
        capture.StopCapture();
    }
}
