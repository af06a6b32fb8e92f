using System.Drawing;

namespace Nova.Control.ColorGamut
{
    /// <summary>
    /// 色域三角形的三个顶点（红、绿、蓝的色坐标 x,y）
    /// </summary>
    public class TrianglePoint
    {
        /// <summary>
        /// PointF is a struct, so the getters return copies: to move a vertex, assign a whole new
        /// PointF rather than setting X or Y.
        /// </summary>
        private PointF _red;
        private PointF _green;
        private PointF _blue;

        public PointF Red
        {
            get { return _red; }
            set { _red = value; }
        }

        public PointF Green
        {
            get { return _green; }
            set { _green = value; }
        }

        public PointF Blue
        {
            get { return _blue; }
            set { _blue = value; }
        }

        public TrianglePoint(PointF r, PointF g, PointF b)
        {
            _red = r;
            _green = g;
            _blue = b;
        }
    }
}
