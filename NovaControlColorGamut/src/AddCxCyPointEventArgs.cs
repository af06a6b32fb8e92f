using System;
using Nova.Correct.Base;

namespace Nova.Control.ColorGamut
{
    /// <summary>
    /// 色域图上为一种颜色选出的色坐标
    /// </summary>
    public class AddCxCyPointEventArgs : EventArgs
    {
        private LEDColorType _ledColor = LEDColorType.Red;
        private double _ledCx;
        private double _ledCy;

        /// <summary>
        /// 颜色
        /// </summary>
        public LEDColorType LedColor
        {
            get { return _ledColor; }
            set { _ledColor = value; }
        }

        /// <summary>
        /// 色坐标 x
        /// </summary>
        public double LedCx
        {
            get { return _ledCx; }
            set { _ledCx = value; }
        }

        /// <summary>
        /// 色坐标 y
        /// </summary>
        public double LedCy
        {
            get { return _ledCy; }
            set { _ledCy = value; }
        }

        public AddCxCyPointEventArgs()
        {
        }
    }
}
