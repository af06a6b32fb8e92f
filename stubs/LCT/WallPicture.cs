// Stand-in for the LED wall behind the controller: what InMemoryCorrection shows on it after a
// display call. Not the maker's code.
using System.Drawing;

namespace LCT3Lib
{
    /// <summary>
    /// What the wall shows: the lit rectangle, colour levels, brightness and dot phase.
    /// </summary>
    public class WallPicture
    {
        /// <summary>"Dark", "Section", "Bitmap", "Pattern" or "Block".</summary>
        public string Kind { get; internal set; }
        /// <summary>Lit rectangle (column, row, width, height).</summary>
        public Rectangle Rect { get; internal set; }
        /// <summary>Colour code of a section display (0 red, 1 green, 2 blue, 4 white), -1 for the others.</summary>
        public int ColorCode { get; internal set; }
        /// <summary>Levels 0-255 of the lit pixels.</summary>
        public int Red { get; internal set; }
        public int Green { get; internal set; }
        public int Blue { get; internal set; }
        /// <summary>Brightness 0-100.</summary>
        public int Bright { get; internal set; }
        /// <summary>Dot grid: every StepCols-th column and StepRows-th row, from PhaseCol/PhaseRow of the rectangle.</summary>
        public int StepCols { get; internal set; }
        public int StepRows { get; internal set; }
        public int PhaseCol { get; internal set; }
        public int PhaseRow { get; internal set; }
        /// <summary>Bitmap file of a custom-bitmap display.</summary>
        public string BitmapPath { get; internal set; }

        internal WallPicture(string kind, Rectangle rect, int colorCode, int red, int green, int blue, int bright)
        {
            Kind = kind;
            Rect = rect;
            ColorCode = colorCode;
            Red = red;
            Green = green;
            Blue = blue;
            Bright = bright;
            StepCols = 1;
            StepRows = 1;
        }
    }
}
