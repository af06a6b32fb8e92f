// Stand-in for the LED controller (sending card) and its wall: an in-memory controller behind
// LCT3Lib.ICorrection. Not the maker's code.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using Nova.LCT.CorrectionProtocol;
using Nova.LCT.GigabitSystem.Common;

namespace LCT3Lib
{
    /// <summary>
    /// A wall of WallWidth × WallHeight pixels with 9 coefficients per pixel (the 3×3 colour matrix,
    /// row by row) and a flash copy of them. Every answer is computed from the calls; events are
    /// raised in order on the controller's own thread, as a device's would be.
    /// </summary>
    public class InMemoryCorrection : ICorrection
    {
        /// <summary>Coefficient meaning gain 1.0; "no correction" is this on the diagonal (0, 4, 8), 0 elsewhere.</summary>
        public const ushort UnitCoef = 4096;
        public const int CoefsPerPixel = 9;

        private readonly ushort[] _coefs;
        private readonly ushort[] _flash;
        private readonly object _lock = new object();
        private readonly BlockingCollection<Action> _answers = new BlockingCollection<Action>();
        private volatile bool _isConnect = true;
        private NetFreamResults? _nextUploadResult;

        public event EventHandler DisconnectedLCT;
        public event UpLoadCoefficientsEventHandler LCTUploadCoefficientsResult;
        public event WriteCoefficientsEventHandler WriteCoefficientsEvent;
        public event NotifyRectAverCoefsEventHandler NotifyRectAverCoefsEvent;
        public event NotifySpecifyModuleFlashResExEventHandler NotifySpeModuleFlshResExEvent;
        public event NotifySpecifyModuleFlashResEventHandler NotifySpeModuleFlshResEvent;
        public event OperationFileEventHandler SendFileEvent;
        public event NotifyCustomBmpSettedEventHandler NotifyCustomBmpSettedEvent;

        /// <summary>Wall size from the appSettings WallWidth and WallHeight (512 × 256 if missing).</summary>
        public InMemoryCorrection()
            : this(Setting("WallWidth", 512), Setting("WallHeight", 256))
        {
        }

        public InMemoryCorrection(int wallWidth, int wallHeight)
        {
            WallWidth = wallWidth;
            WallHeight = wallHeight;
            _coefs = new ushort[wallWidth * wallHeight * CoefsPerPixel];
            for (int i = 0; i < _coefs.Length; i += CoefsPerPixel)
            {
                _coefs[i] = UnitCoef;
                _coefs[i + 4] = UnitCoef;
                _coefs[i + 8] = UnitCoef;
            }
            _flash = (ushort[])_coefs.Clone();
            Shown = new WallPicture("Dark", Rectangle.Empty, -1, 0, 0, 0, 0);
            Thread thread = new Thread(AnswerLoop);
            thread.IsBackground = true;
            thread.Name = "InMemoryCorrection";
            thread.Start();
        }

        public int WallWidth { get; private set; }
        public int WallHeight { get; private set; }
        public bool IsConnect { get { return _isConnect; } }
        /// <summary>What the wall shows now.</summary>
        public WallPicture Shown { get; private set; }
        public bool CorrectionEnabled { get; private set; }
        public long CorrectionMode { get; private set; }
        public bool CorrectionModeOption { get; private set; }
        public int UploadCoefsMode { get; private set; }

        /// <summary>Drops the connection: IsConnect turns false, DisconnectedLCT follows, answers not yet given are lost.</summary>
        public void Disconnect()
        {
            _isConnect = false;
            _answers.Add(delegate { Raise(DisconnectedLCT, h => h(this, EventArgs.Empty)); });
        }

        /// <summary>The next coefficient upload fails with this result; nothing of it is stored.</summary>
        public void FailNextUpload(NetFreamResults result)
        {
            lock (_lock)
            {
                _nextUploadResult = result;
            }
        }

        /// <summary>The 9 coefficients of one pixel.</summary>
        public ushort[] GetCoefficients(int col, int row)
        {
            ushort[] pixel = new ushort[CoefsPerPixel];
            lock (_lock)
            {
                Array.Copy(_coefs, (row * WallWidth + col) * CoefsPerPixel, pixel, 0, CoefsPerPixel);
            }
            return pixel;
        }

        public long LCT3_HWDisplayScreen(HWDisplayParameterClose parameter)
        {
            return Show(new WallPicture("Dark", Rectangle.Empty, -1, 0, 0, 0, 0), false);
        }

        public long LCT3_HWDisplayScreen(HWDisplayParameterPattern parameter)
        {
            Rectangle rect = parameter.DisplayRectInfo;
            if (!Inside(rect.Left, rect.Top, rect.Right, rect.Bottom) || parameter.IntervalPixelsX < 1 || parameter.IntervalPixelsY < 1)
            {
                return Answer(NetFreamResults.ParameterError);
            }
            WallPicture picture = new WallPicture("Pattern", rect, -1, parameter.RedBrightValue,
                parameter.GreenBrightValue, parameter.BlueBrightValue, parameter.BrightValue);
            picture.StepCols = parameter.IntervalPixelsX;
            picture.StepRows = parameter.IntervalPixelsY;
            picture.PhaseCol = parameter.Position.X;
            picture.PhaseRow = parameter.Position.Y;
            return Show(picture, false);
        }

        public long LCT3_HWDisplayScreen(HWDisplayParameterBlock parameter)
        {
            return Show(new WallPicture("Block", new Rectangle(0, 0, WallWidth, WallHeight), -1, 0, 0, 0, 0), false);
        }

        public long LCT3_SetDisplaySection(int startCol, int startRow, int endCol, int endRow, int bright, int colorType, int option)
        {
            WallPicture picture = Section(startCol, startRow, endCol, endRow, bright, colorType);
            return picture == null ? Answer(NetFreamResults.ParameterError) : Show(picture, false);
        }

        public long LCT3_SetDisplaySection(int startCol, int startRow, int endCol, int endRow, int bright, int colorType, DisplayInfo displayInfo)
        {
            WallPicture picture = Section(startCol, startRow, endCol, endRow, bright, colorType);
            if (picture == null || displayInfo.UintCol < 1 || displayInfo.UintRow < 1)
            {
                return Answer(NetFreamResults.ParameterError);
            }
            picture.StepCols = displayInfo.UintCol;
            picture.StepRows = displayInfo.UintRow;
            picture.PhaseCol = displayInfo.CurrentCol;
            picture.PhaseRow = displayInfo.CurrentRow;
            return Show(picture, true);
        }

        public long LCT3_SetDisplayCustomBitmap(int startCol, int startRow, int endCol, int endRow, int option, string bitmapPath)
        {
            if (!Inside(startCol, startRow, endCol + 1, endRow + 1) || !File.Exists(bitmapPath))
            {
                return Answer(NetFreamResults.ParameterError);
            }
            WallPicture picture = new WallPicture("Bitmap", Rectangle.FromLTRB(startCol, startRow, endCol + 1, endRow + 1), -1, 0, 0, 0, 0);
            picture.BitmapPath = bitmapPath;
            return Show(picture, true);
        }

        public long LCT3_SetCorrectionMode(bool isEnable, long mode, bool option)
        {
            if (!_isConnect)
            {
                return (long)NetFreamResults.Wrong;
            }
            CorrectionEnabled = isEnable;
            CorrectionMode = mode;
            CorrectionModeOption = option;
            return (long)NetFreamResults.NoErr;
        }

        public long LCT3_SetUploadCoefsMode(int mode)
        {
            if (!_isConnect || (mode != 0 && mode != 1))
            {
                return Answer(NetFreamResults.ParameterError);
            }
            UploadCoefsMode = mode;
            return (long)NetFreamResults.NoErr;
        }

        public long LCT3_WriteCoefficients(int begCol, int begRow, int endCol, int endRow, ushort[] coefficients)
        {
            if (!_isConnect)
            {
                return (long)NetFreamResults.Wrong;
            }
            if (!Inside(begCol, begRow, endCol + 1, endRow + 1))
            {
                return (long)NetFreamResults.ParameterError;
            }
            if (coefficients == null || coefficients.Length != (endCol - begCol + 1) * (endRow - begRow + 1) * CoefsPerPixel)
            {
                return (long)NetFreamResults.LenError;
            }
            ushort[] copy = (ushort[])coefficients.Clone();
            NetFreamResults result;
            lock (_lock)
            {
                result = _nextUploadResult ?? NetFreamResults.NoErr;
                _nextUploadResult = null;
            }
            Later(delegate { Raise(WriteCoefficientsEvent, h => h(this, new WriteCoefficientsEventArgs())); });
            Later(delegate
            {
                if (result == NetFreamResults.NoErr)
                {
                    CopyRect(copy, begCol, begRow, endCol + 1, endRow + 1);
                }
                Raise(LCTUploadCoefficientsResult, h => h(this, new UpLoadCoefficientEventArgs(result)));
            });
            return (long)NetFreamResults.NoErr;
        }

        public long LCT3_CommonWriteCoefficients(CoefficientsInfo coefficientsInfo)
        {
            return LCT3_WriteCoefficients(coefficientsInfo.begPixelCol, coefficientsInfo.begPixelRow,
                coefficientsInfo.endPixelCol, coefficientsInfo.endPixelRow, coefficientsInfo.coefArray);
        }

        public long LCT3_GetRectAverCoefs(int begCol, int begRow, int endCol, int endRow)
        {
            if (!_isConnect)
            {
                return (long)NetFreamResults.Wrong;
            }
            float[] averages = new float[0];
            NetFreamResults result = NetFreamResults.ParameterError;
            if (Inside(begCol, begRow, endCol + 1, endRow + 1))
            {
                double[] sums = new double[CoefsPerPixel];
                lock (_lock)
                {
                    for (int row = begRow; row <= endRow; row++)
                    {
                        for (int col = begCol; col <= endCol; col++)
                        {
                            int at = (row * WallWidth + col) * CoefsPerPixel;
                            for (int k = 0; k < CoefsPerPixel; k++)
                            {
                                sums[k] += _coefs[at + k];
                            }
                        }
                    }
                }
                int count = (endCol - begCol + 1) * (endRow - begRow + 1);
                averages = new float[CoefsPerPixel];
                for (int k = 0; k < CoefsPerPixel; k++)
                {
                    averages[k] = (float)(sums[k] / count);
                }
                result = NetFreamResults.NoErr;
            }
            Later(delegate { Raise(NotifyRectAverCoefsEvent, h => h(this, new NotifyRectAverCoefsEventArgs(result, averages))); });
            return (long)result;
        }

        public long LCT3_WriteFlash(int begCol, int begRow, int endCol, int endRow)
        {
            if (!_isConnect || !Inside(begCol, begRow, endCol, endRow))
            {
                return Answer(NetFreamResults.ParameterError);
            }
            lock (_lock)
            {
                CopyBetween(_coefs, _flash, begCol, begRow, endCol, endRow);
            }
            ModuleFlashResExParams flashResult = new ModuleFlashResExParams();
            flashResult.IsAllOK = true;
            Later(delegate { Raise(NotifySpeModuleFlshResExEvent, h => h(this, new NotifySpecifyModuleFlashResExEventArgs(flashResult))); });
            return (long)NetFreamResults.NoErr;
        }

        public long LCT3_SetReloadCoefficients(int begCol, int begRow, int endCol, int endRow)
        {
            if (!_isConnect || !Inside(begCol, begRow, endCol, endRow))
            {
                return Answer(NetFreamResults.ParameterError);
            }
            lock (_lock)
            {
                CopyBetween(_flash, _coefs, begCol, begRow, endCol, endRow);
            }
            return (long)NetFreamResults.NoErr;
        }

        private static int Setting(string key, int defaultValue)
        {
            int value;
            return int.TryParse(ConfigurationManager.AppSettings[key], out value) && value > 0 ? value : defaultValue;
        }

        /// <summary>Right and bottom exclusive.</summary>
        private bool Inside(int left, int top, int right, int bottom)
        {
            return left >= 0 && top >= 0 && right > left && bottom > top && right <= WallWidth && bottom <= WallHeight;
        }

        /// <summary>Without a connection every command fails as Wrong.</summary>
        private long Answer(NetFreamResults result)
        {
            return (long)(_isConnect ? result : NetFreamResults.Wrong);
        }

        /// <summary>Colour code 0 red, 1 green, 2 blue, 4 white; ends inclusive.</summary>
        private WallPicture Section(int startCol, int startRow, int endCol, int endRow, int bright, int colorType)
        {
            if (!Inside(startCol, startRow, endCol + 1, endRow + 1))
            {
                return null;
            }
            int level = 255 * bright / 100;
            bool red = colorType == 0 || colorType == 4;
            bool green = colorType == 1 || colorType == 4;
            bool blue = colorType == 2 || colorType == 4;
            return new WallPicture("Section", Rectangle.FromLTRB(startCol, startRow, endCol + 1, endRow + 1), colorType,
                red ? level : 0, green ? level : 0, blue ? level : 0, bright);
        }

        private long Show(WallPicture picture, bool confirm)
        {
            if (!_isConnect)
            {
                return (long)NetFreamResults.Wrong;
            }
            Shown = picture;
            if (confirm)
            {
                Later(delegate { Raise(NotifyCustomBmpSettedEvent, h => h(this, new NotifyCustomBmpSettedEventArgs(NetFreamResults.NoErr))); });
            }
            return (long)NetFreamResults.NoErr;
        }

        /// <summary>Copies the rectangle (right and bottom exclusive) between two coefficient memories of the wall.</summary>
        private void CopyBetween(ushort[] from, ushort[] to, int left, int top, int right, int bottom)
        {
            int length = (right - left) * CoefsPerPixel;
            for (int row = top; row < bottom; row++)
            {
                int at = (row * WallWidth + left) * CoefsPerPixel;
                Array.Copy(from, at, to, at, length);
            }
        }

        /// <summary>Copies a rectangle's own coefficient array into the wall's memory.</summary>
        private void CopyRect(ushort[] rectCoefs, int left, int top, int right, int bottom)
        {
            int length = (right - left) * CoefsPerPixel;
            lock (_lock)
            {
                for (int row = top; row < bottom; row++)
                {
                    Array.Copy(rectCoefs, (row - top) * length, _coefs, (row * WallWidth + left) * CoefsPerPixel, length);
                }
            }
        }

        /// <summary>Queues an answer of the device; answers due after a lost connection never come.</summary>
        private void Later(Action answer)
        {
            _answers.Add(delegate
            {
                if (_isConnect)
                {
                    answer();
                }
            });
        }

        private void Raise<T>(T handler, Action<T> call) where T : class
        {
            if (handler == null)
            {
                return;
            }
            try
            {
                call(handler);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("InMemoryCorrection: event handler failed: " + ex.Message);
            }
        }

        private void AnswerLoop()
        {
            foreach (Action answer in _answers.GetConsumingEnumerable())
            {
                answer();
            }
        }
    }
}
