/*
 * Four corner positions, numbered clockwise from top-left starting at zero.
 */
using System;

namespace Nova.Control.Correct.ImagePointLocation
{
    [Serializable]
    public enum DirectionLocation
    {
        LeftTop = 0,
        RightTop=1,
        RightBottom =2,
        LeftBottom =3
    }
}
