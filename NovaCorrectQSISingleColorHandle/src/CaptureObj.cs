/*
 * Value key pairing a filter with an LED color for dictionaries and lists, so two instances
 * holding the same pair are equal and hash alike.
 */
using Nova.Correct.Application;
using Nova.Correct.Base;

namespace Nova.Correct.QSISingleColorHandle
{
    /// <summary>
    /// 滤光轮相机的一个采集对象：滤片与灯点颜色，按值比较
    /// </summary>
    public class CaptureObj
    {
        /// <summary>
        /// Both fields are settable, so changing one after the object is stored as a key changes
        /// its equality and hash.
        /// </summary>
        private FilterWheelType _filterWheel;
        private LEDColorType _ledcolor;

        public FilterWheelType FilterWheel
        {
            get { return _filterWheel; }
            set { _filterWheel = value; }
        }

        public LEDColorType Ledcolor
        {
            get { return _ledcolor; }
            set { _ledcolor = value; }
        }

        public override bool Equals(object obj)
        {
            CaptureObj other = obj as CaptureObj;
            return other != null && other._filterWheel == _filterWheel && other._ledcolor == _ledcolor;
        }

        public override int GetHashCode()
        {
            // While LED color values stay below 16, different pairs get different hashes; e.g.
            // filter value 2 and color value 1 give 33.
            return (int)_filterWheel * 16 + (int)_ledcolor;
        }

        public override string ToString()
        {
            return _ledcolor + "-" + _filterWheel;
        }
    }
}
