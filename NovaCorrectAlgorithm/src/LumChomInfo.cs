namespace Nova.Correct.Algorithm
{
    /// <summary>
    /// 一个基色的亮度与色坐标（标准值或目标值），生成系数的输入
    /// </summary>
    public class LumChomInfo
    {
        private double _lum;
        private double _cx;
        private double _cy;

        /// <summary>
        /// 亮度
        /// </summary>
        public double Lum
        {
            get { return _lum; }
            set { _lum = value; }
        }

        /// <summary>
        /// 色坐标x
        /// </summary>
        public double Cx
        {
            get { return _cx; }
            set { _cx = value; }
        }

        /// <summary>
        /// 色坐标y
        /// </summary>
        public double Cy
        {
            get { return _cy; }
            set { _cy = value; }
        }
    }
}
