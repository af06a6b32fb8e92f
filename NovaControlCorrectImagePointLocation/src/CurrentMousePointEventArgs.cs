/*
 * Carries one mouse position as event data; the constructor sets the point and nothing else
 * changes it afterwards.
 */
using System;
using System.Drawing;

namespace Nova.Control.Correct.ImagePointLocation
{
    public class CurrentMousePointEventArgs:EventArgs
    {
        private Point _currentPoint;
        public Point CurrentPoint
        {
            get { return _currentPoint; }
        }

        public CurrentMousePointEventArgs(Point currentMousePoint)
        {
            _currentPoint = currentMousePoint;
        }

    }
}
