// Stand-in for the LED controller's protocol library (Nova.LCT.GigabitSystem.Common): the
// parameter of LCT3_CommonWriteCoefficients. Not the maker's code.
namespace Nova.LCT.GigabitSystem.Common
{
    /// <summary>Kind of coefficients in CoefficientsInfo.coefArray.</summary>
    public enum CoefType
    {
        /// <summary>9 per pixel: the 3×3 colour matrix.</summary>
        RGB,
    }

    /// <summary>Coefficients of a rectangle (ends inclusive), 9 per pixel, rows then columns.</summary>
    public class CoefficientsInfo
    {
        public int begPixelCol;
        public int begPixelRow;
        public int endPixelCol;
        public int endPixelRow;
        public ushort[] coefArray;
        public CoefType CurrCoefType;
    }
}
