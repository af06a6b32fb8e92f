/*
 * Builds file paths for two stages of measurement data from four static folder strings shared by
 * every caller in the process, so those strings must be set before any getter is used. Temporary
 * per-capture names join the area ID, the integer value of the LED colour, the column, the row and
 * a suffix with no separators. The GreaterThanTen variants write a literal 0 before the column and
 * before the row. Merged luminance and area names use a colour letter and hyphens in the same
 * pattern FileDbOperation uses for its Lum and Area files. Every getter returns the extensionless
 * path if that file exists and otherwise the same path with ".txt", without checking that the .txt
 * file exists.
 */
using System.IO;

namespace Nova.Correct.RGBAreaDataOper
{
    /// <summary>
    /// 文件路径
    /// </summary>
    public class FilePathCommon
    {
        /// <summary>
        /// 临时数据
        /// Xray工具和校正程序建立共享文件夹来操作
        /// </summary>
        public static string TempSingleRGBPath = "";

        /// <summary>
        /// 临时数据
        /// Xray工具和校正程序建立共享文件夹来操作
        /// </summary>
        public static string TempSingleAreaPath = "";

        /// <summary>
        /// 合并后数据
        /// Xray工具和校正程序建立共享文件夹来操作
        /// </summary>
        public static string MergeRGBPath = "";

        /// <summary>
        /// 合并后数据
        /// Xray工具和校正程序建立共享文件夹来操作
        /// </summary>
        public static string MergeAreaPath = "";

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathOrg(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // For areaID "A1", column 2 and row 3, the name is "A1", then the colour's integer
            // value, then "23Org", placed in TempSingleRGBPath.
            string orgFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}Org", areaID, (int)ledColorType, currentCol, currentRow));

            // The extensionless file wins if it is present. Otherwise ".txt" is appended whether
            // or not that file exists, so the caller must still handle a missing file.
            if (File.Exists(orgFile))
            {
                return orgFile;
            }

            // The ".txt" is added after Path.Combine, so it extends the file name and never the
            // folder.
            orgFile += ".txt";

            return orgFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathR(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // Same scheme as the Org path with suffix R; the G and B getters below differ only in
            // the suffix letter.
            string rFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}R", areaID, (int)ledColorType, currentCol, currentRow));

            // If only the R.txt file exists, the .txt name is returned; if both exist, the
            // extensionless one is chosen.
            if (File.Exists(rFile))
            {
                return rFile;
            }

            rFile += ".txt";

            return rFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathG(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            string gFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}G", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(gFile))
            {
                return gFile;
            }

            gFile += ".txt";

            return gFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathB(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // All four temporary luminance getters for the same area, colour, column and row share
            // one prefix, so their files sit side by side in TempSingleRGBPath.
            string bFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}B", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(bFile))
            {
                return bFile;
            }

            bFile += ".txt";

            return bFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempAreaPath(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // Suffix Subpixel: for areaID "A1", column 4 and row 1, the name ends in "41Subpixel".
            string areaFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}Subpixel", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(areaFile))
            {
                return areaFile;
            }

            areaFile += ".txt";

            return areaFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetRGBPathOrg(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // Produces exactly the same path as GetTempRGBPathOrg for the same arguments,
            // including the existence check in TempSingleRGBPath.
            string orgFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}{2}{3}Org", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(orgFile))
            {
                return orgFile;
            }

            orgFile += ".txt";

            return orgFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempAreaPathGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // The column and the row each get a literal leading 0, whatever their size. Column 3,
            // row 5 gives "0305Subpixel" where GetTempAreaPath gives "35Subpixel", and column 12,
            // row 4 gives "01204Subpixel". The caller decides when to use this form.
            string areaFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}Subpixel", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(areaFile))
            {
                return areaFile;
            }

            areaFile += ".txt";

            return areaFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathOrgGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // Zero-padded counterpart of GetTempRGBPathOrg: column 1, row 2 yields "0102Org" after
            // the area ID and colour value.
            string orgFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}Org", areaID, (int)ledColorType, currentCol, currentRow));

            // If the padded extensionless file is absent, the result is the padded .txt name; the
            // method never falls back to the unpadded form.
            if (File.Exists(orgFile))
            {
                return orgFile;
            }

            orgFile += ".txt";

            return orgFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathRGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // The R, G and B zero-padded variants follow the same rule as the Org one and differ
            // only in the suffix letter.
            string rFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}R", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(rFile))
            {
                return rFile;
            }

            rFile += ".txt";

            return rFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathGGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            string gFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}G", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(gFile))
            {
                return gFile;
            }

            gFile += ".txt";

            return gFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetTempRGBPathBGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            string bFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}B", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(bFile))
            {
                return bFile;
            }

            bFile += ".txt";

            return bFile;
        }

        /// <summary>
        /// 临时数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetRGBPathOrgGreaterThanTen(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int currentCol,
            int currentRow)
        {
            // Same output as GetTempRGBPathOrgGreaterThanTen for the same arguments.
            string orgFile = Path.Combine(TempSingleRGBPath,
                string.Format("{0}{1}0{2}0{3}Org", areaID, (int)ledColorType, currentCol, currentRow));

            if (File.Exists(orgFile))
            {
                return orgFile;
            }

            orgFile += ".txt";

            return orgFile;
        }

        /// <summary>
        /// 合并后数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetRGBPathR(string areaID, Correct.Base.LEDColorType ledColorType)
        {
            // Red, Green and Blue map to R, G and B. White matches a case that keeps the default,
            // so it produces the red file names, as does any value with no case.
            string diffLedColorString = "R";

            switch (ledColorType)
            {
                case Correct.Base.LEDColorType.Red:
                    diffLedColorString = "R";
                    break;
                case Correct.Base.LEDColorType.Green:
                    diffLedColorString = "G";
                    break;
                case Correct.Base.LEDColorType.Blue:
                    diffLedColorString = "B";
                    break;
                case Correct.Base.LEDColorType.White:
                    break;
            }

            // For areaID "A1" and Green, the result is MergeRGBPath/A1-Gr-rgb, falling back to
            // A1-Gr-rgb.txt; the trailing lowercase letter picks the channel file, as in
            // FileDbOperation's Lum names.
            string rFile = Path.Combine(MergeRGBPath,
                string.Format("{0}-{1}r-rgb", areaID, diffLedColorString));

            // The existence check is made in MergeRGBPath, not in the temporary folder.
            if (File.Exists(rFile))
            {
                return rFile;
            }

            rFile += ".txt";

            return rFile;
        }

        /// <summary>
        /// 合并后数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetRGBPathG(string areaID, Correct.Base.LEDColorType ledColorType)
        {
            // Same colour mapping as GetRGBPathR; the name ends in "g-rgb", for example A1-Bg-rgb
            // for Blue.
            string diffLedColorString = "R";

            switch (ledColorType)
            {
                case Correct.Base.LEDColorType.Red:
                    diffLedColorString = "R";
                    break;
                case Correct.Base.LEDColorType.Green:
                    diffLedColorString = "G";
                    break;
                case Correct.Base.LEDColorType.Blue:
                    diffLedColorString = "B";
                    break;
                case Correct.Base.LEDColorType.White:
                    break;
            }

            string gFile = Path.Combine(MergeRGBPath,
                string.Format("{0}-{1}g-rgb", areaID, diffLedColorString));

            if (File.Exists(gFile))
            {
                return gFile;
            }

            gFile += ".txt";

            return gFile;
        }

        /// <summary>
        /// 合并后数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetRGBPathB(string areaID, Correct.Base.LEDColorType ledColorType)
        {
            // The name ends in "b-rgb": Red gives A1-Rb-rgb.
            string diffLedColorString = "R";

            switch (ledColorType)
            {
                case Correct.Base.LEDColorType.Red:
                    diffLedColorString = "R";
                    break;
                case Correct.Base.LEDColorType.Green:
                    diffLedColorString = "G";
                    break;
                case Correct.Base.LEDColorType.Blue:
                    diffLedColorString = "B";
                    break;
                case Correct.Base.LEDColorType.White:
                    break;
            }

            string bFile = Path.Combine(MergeRGBPath,
                string.Format("{0}-{1}b-rgb", areaID, diffLedColorString));

            if (File.Exists(bFile))
            {
                return bFile;
            }

            bFile += ".txt";

            return bFile;
        }

        /// <summary>
        /// 合并后数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetAreaPath(string areaID, Correct.Base.LEDColorType ledColorType)
        {
            string diffLedColorString = "R";

            // Same colour mapping as the luminance getters, so White and unmatched values give
            // "-R-area".
            switch (ledColorType)
            {
                case Correct.Base.LEDColorType.Red:
                    diffLedColorString = "R";
                    break;
                case Correct.Base.LEDColorType.Green:
                    diffLedColorString = "G";
                    break;
                case Correct.Base.LEDColorType.Blue:
                    diffLedColorString = "B";
                    break;
                case Correct.Base.LEDColorType.White:
                    break;
            }

            // Area names use MergeAreaPath and no channel letter: Blue gives A1-B-area, the same
            // form as FileDbOperation's Area files.
            string areaFile = Path.Combine(MergeAreaPath,
                string.Format("{0}-{1}-area", areaID, diffLedColorString));

            if (File.Exists(areaFile))
            {
                return areaFile;
            }

            areaFile += ".txt";

            return areaFile;
        }

        /// <summary>
        /// 合并后数据
        /// </summary>
        /// <param name="areaID"></param>
        /// <param name="ledColorType"></param>
        /// <returns></returns>
        public static string GetPointPath(
            string areaID,
            Correct.Base.LEDColorType ledColorType,
            int curentCol,
            int curentRow)
        {
            string diffLedColorString = "R";

            switch (ledColorType)
            {
                case Correct.Base.LEDColorType.Red:
                    diffLedColorString = "R";
                    break;
                case Correct.Base.LEDColorType.Green:
                    diffLedColorString = "G";
                    break;
                case Correct.Base.LEDColorType.Blue:
                    diffLedColorString = "B";
                    break;
                case Correct.Base.LEDColorType.White:
                    break;
            }

            // Point files also live in MergeAreaPath and are hyphen-separated, so the column and
            // row stay distinct. For areaID "A1", Red, column 4 and row 7, the result is
            // A1-R-4-7-Point, or A1-R-4-7-Point.txt when the extensionless file is absent. White
            // maps to R as in the other merged getters.
            string pointFile = Path.Combine(MergeAreaPath,
                string.Format("{0}-{1}-{2}-{3}-Point",
                areaID, diffLedColorString, curentCol, curentRow));

            if (File.Exists(pointFile))
            {
                return pointFile;
            }

            pointFile += ".txt";

            return pointFile;
        }
    }
}
