// Stand-in for the LED controller's protocol library (Nova.LCT.CorrectionProtocol): the result
// codes that the controller and its modules answer with. Not the maker's code.
namespace Nova.LCT.CorrectionProtocol
{
    /// <summary>
    /// Result of a frame sent to the controller; LCT3_* calls return it as a long.
    /// </summary>
    public enum NetFreamResults
    {
        NoErr = 0,
        CmdError,
        CheckCodeError,
        LenError,
        ParameterError,
        InitMemoryFailed,
        ModuleJustConnected,
        ModuleBusy,
        OverMaxColTime,
        ShadeMechanismRunningErr,
        OverRunningTime,
        /// <summary>
        /// No answer of the controller yet, or no connection to it.
        /// </summary>
        Wrong,
    }

    /// <summary>
    /// Reply of a module to a package.
    /// </summary>
    public enum ReplyPackageResult
    {
        CheckCodeError,
        CommandCodeUnknown,
        UartTimeout,
        PackageMissed,
        PackageLost,
        ModuleJustConnected,
        Uploadfailed,
    }

    /// <summary>
    /// Result of a module flash operation.
    /// </summary>
    public enum ModuleFlashOperationRes
    {
        ModuleFlashOperationOK = 0,
        ReadSeted,
        UnReadSeted,
        EventNotFound,
        EventDataRepetition,
        EventDataFull,
        OtherErr,
    }
}
