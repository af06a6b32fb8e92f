/*
 * Carries the color about to be captured to a temperature-control handler and brings back its
 * integer result; the color is fixed at construction while Result can be written by the handler.
 */
using System;
using Nova.Correct.Application;

namespace Nova.Correct.DataConvert
{
    /// <summary>
    /// 温控结果：采集前交给温控处理者的颜色，以及它给回的结果（-1 为温控失败，采集中止）
    /// </summary>
    public class SingleColorTempratureResultHandlerArgs : EventArgs
    {
        private DisplayColorType _colorType;
        /// <summary>
        /// Starts at 0, so if a handler never sets Result the value is not the -1 failure value.
        /// </summary>
        private int _result = 0;

        public SingleColorTempratureResultHandlerArgs(DisplayColorType colorType)
        {
            _colorType = colorType;
        }

        /// <summary>
        /// 将要采集的颜色
        /// </summary>
        public DisplayColorType ColorType
        {
            get { return _colorType; }
        }

        /// <summary>
        /// 温控结果，-1 为失败
        /// </summary>
        public int Result
        {
            get { return _result; }
            set { _result = value; }
        }
    }
}
