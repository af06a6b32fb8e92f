// Stand-in for the LED controller's protocol library (LCT3Lib): the display parameters and the
// correction modes that the callers hand to ICorrection. Not the maker's code.
using System.Drawing;

namespace LCT3Lib
{
    /// <summary>Switches the hardware pattern off (the wall goes dark).</summary>
    public class HWDisplayParameterClose
    {
    }

    /// <summary>
    /// A hardware pattern: levels 0-255 per colour, brightness 0-100, the rectangle, and a dot grid
    /// (every IntervalPixelsX-th column and IntervalPixelsY-th row, starting at Position).
    /// </summary>
    public class HWDisplayParameterPattern
    {
        public int RedBrightValue { get; set; }
        public int GreenBrightValue { get; set; }
        public int BlueBrightValue { get; set; }
        public int BrightValue { get; set; }
        public Rectangle DisplayRectInfo { get; set; }
        public int IntervalPixelsX { get; set; }
        public int IntervalPixelsY { get; set; }
        public Point Position { get; set; }
    }

    /// <summary>A hardware block pattern.</summary>
    public class HWDisplayParameterBlock
    {
    }

    /// <summary>One dot phase of a section: every UintCol-th column and UintRow-th row from (CurrentCol, CurrentRow).</summary>
    public class DisplayInfo
    {
        public int UintCol { get; set; }
        public int UintRow { get; set; }
        public int CurrentCol { get; set; }
        public int CurrentRow { get; set; }
    }

    /// <summary>How the controller applies the coefficients (LCT3_SetCorrectionMode's mode).</summary>
    public enum CorrectCoefMode
    {
        YccMode = 0,
        LumMode = 1,
    }
}
