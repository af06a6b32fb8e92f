/*
 * Holds one rectangular block of seats as start and stop row and column indices plus a string
 * identifier, all plain mutable properties with no checks between them.
 */
namespace BriraRia.CombineScreen.ComputeSingle
{
    public class AreaInfo
    {
        /// <summary>
        /// All four bounds default to 0, and nothing enforces that a start value stays at or below
        /// its stop value.
        /// </summary>
        private int _subStartRow = 0;
        /// <summary>
        /// 存放座位起始行
        /// </summary>
        public int SubStartRow { get => _subStartRow; set => _subStartRow = value; }

        private int _subStartCol = 0;
        /// <summary>
        /// 存放座位起始列
        /// </summary>
        public int SubStartCol { get => _subStartCol; set => _subStartCol = value; }

        private int _subStopRow = 0;
        /// <summary>
        /// 存放座位终止行
        /// </summary>
        public int SubStopRow { get => _subStopRow; set => _subStopRow = value; }


        private int _subStopCol = 0;
        /// <summary>
        /// 存放座位终止列
        /// </summary>
        public int SubStopCol { get => _subStopCol; set => _subStopCol = value; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _subID = string.Empty;
        /// <summary>
        /// 用于存放ScreeID，对应ScreenProperty.ID
        /// </summary>
        public string SubID { get => _subID; set => _subID = value; }
    }
}
