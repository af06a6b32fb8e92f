/*
 * Holds three independent flags, one per colour channel, that say whether correction data for red,
 * green or blue is analysed. Each is a plain property backed by a field that starts as false.
 */
namespace Nova.Correct.Application
{
    public class CorrectConfigInfo
    {
        private bool _isAnalyseRed;//分析校正数据开关
        private bool _isAnalyseGreen;
        private bool _isAnalyseBlue;

        /// <summary>
        /// 分析校正数据开关
        /// </summary>
        public bool IsAnalyseRed
        {
            get { return _isAnalyseRed; }
            set { _isAnalyseRed = value; }
        }

        /// <summary>
        /// 分析校正数据开关
        /// </summary>
        public bool IsAnalyseGreen
        {
            get { return _isAnalyseGreen; }
            set { _isAnalyseGreen = value; }
        }

        /// <summary>
        /// 分析校正数据开关
        /// </summary>
        public bool IsAnalyseBlue
        {
            get { return _isAnalyseBlue; }
            set { _isAnalyseBlue = value; }
        }
    }
}
