namespace Nova.Correct.Application
{
    /// <summary>
    /// 一个基色的 CIE 值：XYZ 为三刺激值之和 X+Y+Z，x、y 为色坐标，亮度 Y = XYZ·y
    /// </summary>
    public class LedCIEInfo
    {
        private double _xyz;
        private double _x;
        private double _y;

        public LedCIEInfo()
        {
        }

        /// <summary>
        /// 由亮度与色坐标构造
        /// </summary>
        public LedCIEInfo(double lum, double x, double y)
        {
            _x = x;
            _y = y;
            // XYZ is lum divided by y, so lum 300 with y 0.3 gives 1000. A y of zero or below
            // gives 0 instead of dividing.
            _xyz = y > 0 ? lum / y : 0;
        }

        public double XYZ
        {
            get { return _xyz; }
            set { _xyz = value; }
        }

        public double x
        {
            get { return _x; }
            set { _x = value; }
        }

        public double y
        {
            get { return _y; }
            set { _y = value; }
        }
    }
}
