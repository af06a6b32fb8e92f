// Stand-in for the LED controller library's access layer (Nova.LCT.AccessDataBase): the abort
// status that ModuleCorrectManager.GreenAndBlue.cs reports when a run is cancelled. Not the maker's code.
namespace Nova.LCT.AccessDataBase
{
    /// <summary>
    /// Why an operation stopped; cast to uint it is the step's end code (User = 1282, the same code
    /// as Nova.Correct.CommonEnum.Errors.ErrCancel).
    /// </summary>
    public enum AbortStatus : uint
    {
        User = 1282,
    }
}
