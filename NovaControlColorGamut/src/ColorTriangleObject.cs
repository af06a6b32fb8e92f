using System.Drawing;

namespace Nova.Control.ColorGamut
{
    /// <summary>
    /// 色域图上画的一个三角形：顶点、线的颜色和线宽
    /// </summary>
    public class ColorTriangleObject
    {
        /// <summary>
        /// Triangle stays null until a caller assigns it; this class never builds a default.
        /// </summary>
        private TrianglePoint _triangle;
        private Color _foreColor = Color.Black;
        /// <summary>
        /// Stored as given, so zero or negative widths are kept without any range check.
        /// </summary>
        private int _trigleLineWidth = 1;

        public TrianglePoint Triangle
        {
            get { return _triangle; }
            set { _triangle = value; }
        }

        public Color ForeColor
        {
            get { return _foreColor; }
            set { _foreColor = value; }
        }

        /// <summary>
        /// 线宽（像素）
        /// </summary>
        public int TrigleLineWidth
        {
            get { return _trigleLineWidth; }
            set { _trigleLineWidth = value; }
        }

        public ColorTriangleObject()
        {
        }
    }
}
