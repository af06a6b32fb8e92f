// Stand-in for the LED controller's protocol library (LCT3Lib): the interface of the sending card
// with the members that ModuleCorrectManager, CoefController and QSICalibrationCapture call.
// Not the maker's code.
using System;
using Nova.LCT.GigabitSystem.Common;

namespace LCT3Lib
{
    /// <summary>
    /// The LED controller (sending card). LCT3_* calls return a NetFreamResults as a long, 0 (NoErr)
    /// when the command was taken; results of longer work come later through the events, which
    /// are raised on the controller's own thread.
    /// </summary>
    public interface ICorrection
    {
        /// <summary>The connection to the controller was lost.</summary>
        event EventHandler DisconnectedLCT;
        /// <summary>The coefficients of an LCT3_WriteCoefficients / LCT3_CommonWriteCoefficients reached the wall.</summary>
        event UpLoadCoefficientsEventHandler LCTUploadCoefficientsResult;
        /// <summary>The controller took the coefficients of a write.</summary>
        event WriteCoefficientsEventHandler WriteCoefficientsEvent;
        /// <summary>Answer of LCT3_GetRectAverCoefs.</summary>
        event NotifyRectAverCoefsEventHandler NotifyRectAverCoefsEvent;
        /// <summary>Flash result of the modules as a whole (after LCT3_WriteFlash).</summary>
        event NotifySpecifyModuleFlashResExEventHandler NotifySpeModuleFlshResExEvent;
        /// <summary>Flash result of one module.</summary>
        event NotifySpecifyModuleFlashResEventHandler NotifySpeModuleFlshResEvent;
        /// <summary>Result of a file sent to the controller.</summary>
        event OperationFileEventHandler SendFileEvent;
        /// <summary>A dot-phase section or a custom bitmap is on the wall.</summary>
        event NotifyCustomBmpSettedEventHandler NotifyCustomBmpSettedEvent;

        bool IsConnect { get; }

        long LCT3_HWDisplayScreen(HWDisplayParameterClose parameter);
        long LCT3_HWDisplayScreen(HWDisplayParameterPattern parameter);
        long LCT3_HWDisplayScreen(HWDisplayParameterBlock parameter);

        /// <summary>Shows a section, ends inclusive; bright 0-100; colorType the controller's colour code.</summary>
        long LCT3_SetDisplaySection(int startCol, int startRow, int endCol, int endRow, int bright, int colorType, int option);
        /// <summary>Shows one dot phase of a section; confirmed by NotifyCustomBmpSettedEvent.</summary>
        long LCT3_SetDisplaySection(int startCol, int startRow, int endCol, int endRow, int bright, int colorType, DisplayInfo displayInfo);
        /// <summary>Shows a bitmap file in a section; confirmed by NotifyCustomBmpSettedEvent.</summary>
        long LCT3_SetDisplayCustomBitmap(int startCol, int startRow, int endCol, int endRow, int option, string bitmapPath);

        long LCT3_SetCorrectionMode(bool isEnable, long mode, bool option);
        /// <summary>0 uploads the coefficients once, 1 cyclically.</summary>
        long LCT3_SetUploadCoefsMode(int mode);

        /// <summary>9 coefficients per pixel, rows then columns; ends inclusive.</summary>
        long LCT3_WriteCoefficients(int begCol, int begRow, int endCol, int endRow, ushort[] coefficients);
        long LCT3_CommonWriteCoefficients(CoefficientsInfo coefficientsInfo);
        /// <summary>Ends inclusive; the nine averages come through NotifyRectAverCoefsEvent.</summary>
        long LCT3_GetRectAverCoefs(int begCol, int begRow, int endCol, int endRow);
        /// <summary>Copies the coefficients of the rectangle into flash; ends exclusive.</summary>
        long LCT3_WriteFlash(int begCol, int begRow, int endCol, int endRow);
        /// <summary>Loads the coefficients of the rectangle back from flash; ends exclusive.</summary>
        long LCT3_SetReloadCoefficients(int begCol, int begRow, int endCol, int endRow);
    }
}
