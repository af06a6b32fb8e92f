/*
 * Holds a float rectangle as four edges plus a column and row index, and converts it to integer
 * drawing rectangles. The zoomed Clone divides the edges by a ratio, and the zoomed GetRect
 * multiplies them, so the two scale in opposite directions. GetRect returns Rectangle.Empty when
 * the width or height is zero or negative.
 */
using System;
using System.Drawing;

namespace Nova.Control.Correct.ImagePointLocation
{    
    [Serializable]
    public class LocationFloatRect
    {
        private float Left;
        private float Right;
        private float Top;
        private float Bottom;

        private int Col;
        private int Row;
        
        public LocationFloatRect() { }
        public float Left1
        {
            get { return Left; }
            set { Left = value; }
        }

        public float Right1
        {
            get { return Right; }
            set { Right = value; }
        }

        public float Top1
        {
            get { return Top; }
            set { Top = value; }
        }
        public float Bottom1
        {
            get { return Bottom; }
            set { Bottom = value; }
        }

        public int Col1
        {
            get { return Col; }
            set { Col = value; }
        }

        public int Row1
        {
            get { return Row; }
            set { Row = value; }
        }
        public Point CenterPoint
        {
            get
            {
                // Each coordinate is the midpoint of its edge pair, truncated toward zero: Left 1
                // and Right 4 give 1 + 1.5 = 2.5, so X is 2.
                return new Point((int)(Left + ((Right - Left) / 2)), (int)(Top + ((Bottom - Top) / 2)));
            }
        }

        public bool IsEmpty { 
            get {
                // Only exactly zero on all four edges counts as empty; a zero-width rectangle at a
                // nonzero position does not.
                if (Left == 0 && Right == 0 && Top == 0 && Bottom == 0)
                    return true;
                return false;
            }
            set {
            
            }
        }

         public LocationFloatRect(int col, int row, float left, float right, float top, float bottom)
        {
            Col = col; Row = row;
            Left = left; Right = right; Top = top; Bottom = bottom;
        }

        public LocationFloatRect Clone()
        {
            var locationRect = new LocationFloatRect();
            locationRect.Bottom1 = Bottom; locationRect.Col1 = Col; locationRect.Left1 = Left;
            locationRect.Right1 = Right; locationRect.Row1 = Row; locationRect.Top1 = Top;
            return locationRect;
        }

        public LocationFloatRect Clone(double zoomRatio)
        {
            var locationRect = new LocationFloatRect();
            // Column and row are copied unchanged and only the edges are divided, so a ratio of 2
            // halves every coordinate.
            locationRect.Bottom1 = ((float)(Bottom / zoomRatio)); locationRect.Col1 = Col; locationRect.Left1 = ((float)(Left / zoomRatio));
            locationRect.Right1 = ((float)(Right / zoomRatio)); locationRect.Row1 = Row; locationRect.Top1 = ((float)(Top / zoomRatio));
            return locationRect;
        }

        /// <summary>
        /// 获取Rectangle位置
        /// </summary>
        public Rectangle GetRect()
        {
            // The test runs on the float edges before any cast, so a zero-size or inverted
            // rectangle yields Rectangle.Empty.
            if (Right - Left <= 0 || Bottom - Top <= 0)
            {
                return Rectangle.Empty;
            }
            return new Rectangle((int)Left, (int)Top, (int)(Right - Left), (int)(Bottom - Top));
        }

        /// <summary>
        /// 获取Rectangle位置
        /// </summary>
        public Rectangle GetRect(double zoomRatio)
        {
            if (Right - Left <= 0 || Bottom - Top <= 0)
            {
                return Rectangle.Empty;
            }
            var left = (int)(Left * zoomRatio);
            var top = (int)(Top * zoomRatio);
            // Width is the scaled right edge minus the already truncated left, which absorbs the
            // lost fraction: Left 1.5, Right 3.5 and ratio 2 give left 3 and width 7 - 3 = 4.
            var with = (int)(Right * zoomRatio - left);
            var height = (int)(Bottom * zoomRatio - top);

            return new Rectangle(left, top, with, height);
        }
    }
}
