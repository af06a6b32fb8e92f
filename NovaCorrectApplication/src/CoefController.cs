/*
 * Uploads one zone's correction coefficient table over an ICorrection connection and blocks the
 * caller until that connection reports the upload result, a disconnect or a timeout. The
 * constructor subscribes the disconnect and result handlers. Each write method first resets the
 * shared state (_netResult, _bIsUploadOver, _bIsLctDisConnect and the manual-reset event), then
 * starts the write and waits on the event that either handler sets. After a successful upload,
 * WriteCoef and WriteCoefBlue light the zone and switch correction mode on, while
 * WriteCoefNoDisplay stops after the upload. Dispose closes the event and removes the handlers.
 */
using LCT3Lib;
using Nova.Correct;
using Nova.Correct.Log;
using Nova.LCT.CorrectionProtocol;
using Nova.LCT.GigabitSystem.Common;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Nova.Correct.Application
{
    public class CoefController : IDisposable
    {
        /// <summary>
        /// Connection passed in by the caller; every device call and event goes through it. Dispose
        /// only unsubscribes from it and does not dispose it.
        /// </summary>
        private ICorrection _lctCorrection;
        /// <summary>
        /// Manual-reset, so once a handler sets it, it stays signalled until the next write method
        /// calls Reset. Both the result handler and the disconnect handler set it, so a signalled
        /// wait must be followed by a check of the flags.
        /// </summary>
        private ManualResetEvent _manualWaitEvent;

        /// <summary>
        /// When true, the write methods switch the hardware display off before the upload, and
        /// WriteCoef and WriteCoefBlue show a hardware pattern afterwards; when false, those two
        /// call LCT3_SetDisplaySection instead.
        /// </summary>
        public bool IsSupportHWDisplay
        {
            get { return _isSupportHWDisplay; }
            set
            {
                _isSupportHWDisplay = value;
            }
        }

        public CoefController(ICorrection lctCorrection)
        {
            ErrMessageWrite.OutputTraceString(System.AppDomain.CurrentDomain.FriendlyName.ToString() + "系数上传对象初始化。");
            // Created unsignalled, so a wait blocks until a handler sets it.
            _manualWaitEvent = new ManualResetEvent(false);
            _lctCorrection = lctCorrection;
            // Removing each handler before adding it keeps a single subscription per handler;
            // removing one that is not attached does nothing.
            _lctCorrection.DisconnectedLCT -= new EventHandler(_lctCorrection_DisconnectedLCT);
            _lctCorrection.DisconnectedLCT += new EventHandler(_lctCorrection_DisconnectedLCT);
            _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _lctCorrection.LCTUploadCoefficientsResult += new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
        }
        private bool _isSupportHWDisplay = false;//是否支持硬件打亮点
        //上传完成，控制标志；断开连接，控制标志系数上传过程中断开了，结束整个校正流程；系数上传的结果
        private NetFreamResults _netResult = NetFreamResults.NoErr;
        /// <summary>
        /// Set only by the result handler; cleared by the disconnect handler and at the start of
        /// each write.
        /// </summary>
        private bool _bIsUploadOver = false;
        /// <summary>
        /// Set by the disconnect handler and cleared only at the start of each write, so it tells a
        /// disconnect apart from a timeout after the wait.
        /// </summary>
        private bool _bIsLctDisConnect = false;
        /// <summary>
        /// Clears the upload flag before waking the waiting write, so the wakeup is not taken as a
        /// finished upload.
        /// </summary>
        void _lctCorrection_DisconnectedLCT(object sender, EventArgs e)
        {
            _bIsLctDisConnect = true;
            _bIsUploadOver = false;
            _manualWaitEvent.Set();
        }

        /// <summary>
        /// Unsubscribes itself, so only the first result after each write is recorded; every write
        /// method subscribes it again before starting. The flags are stored before Set, so the
        /// woken thread reads this call's values.
        /// </summary>
        void _lctCorrection_LCTUploadCoefficientsResult(object sender, UpLoadCoefficientEventArgs e)
        {
            _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            ErrMessageWrite.OutputTraceString(System.AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成");
            _bIsUploadOver = true;
            _netResult = e.Results;
            if (_manualWaitEvent != null)
            {
                _manualWaitEvent.Set();
            }

        }

        //此函数可以看成是上传系数和打屏 
        /// <summary>
        /// 上传系数
        /// </summary>
        /// <param name="zoneCoefficient">系数表</param>
        /// <param name="waitTimeWriteCoef">等待时间，s</param>
        /// <returns>错误码，0-上传完成</returns>
        public uint WriteCoef(LedZoneCoefficient zoneCoefficient, int waitTimeWriteCoef)
        {
            // Stays 0 unless an exception is caught; every other failure returns its own code
            // directly.
            uint err = 0;
            ErrMessageWrite.OutputTraceString("上传系数Normal-Start；");
            try
            {
                // The state is reset before the write starts, so values left by an earlier call or
                // by a late event are not read as this call's result.
                _netResult = NetFreamResults.NoErr;
                _bIsUploadOver = false;
                _bIsLctDisConnect = false;
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "开始写入校正系数-上传");
                // The handler for this event only writes a log line.
                _lctCorrection.WriteCoefficientsEvent -= new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);
                _lctCorrection.WriteCoefficientsEvent += new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);

                _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
                _lctCorrection.LCTUploadCoefficientsResult += new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
                // Reset comes before LCT3_WriteCoefficients, because the result event can arrive
                // while that call is still running; resetting later could drop the signal and end
                // in a timeout.
                _manualWaitEvent.Reset();

                if (_isSupportHWDisplay)//专门用于关闭显示，完成上传后打开显示
                {
                    ErrMessageWrite.OutputTraceString("关闭硬件打屏HWDisplayParameterClose disp = new HWDisplayParameterClose();\r\n                                                _lctCorrection.LCT3_HWDisplayScreen(disp);");
                    HWDisplayParameterClose disp = new HWDisplayParameterClose();
                    _lctCorrection.LCT3_HWDisplayScreen(disp);
                }
                // Logs the table size in KB: element count × 2 bytes / 1024, using integer
                // division; for example, 1,048,576 elements gives 2048.
                ErrMessageWrite.OutputTraceString("打印系数大小（tester）：" + zoneCoefficient.Coefficient.Length * Marshal.SizeOf(typeof(System.UInt16)) / 1024);
                // End coordinates are inclusive, begin + count − 1; for example, begin column 0
                // with 128 columns gives end column 127. A nonzero return means the write failed
                // to start, and it is converted to an error code.
                long retVal = _lctCorrection.LCT3_WriteCoefficients(zoneCoefficient.LedZone.PixelBegCol,
                   zoneCoefficient.LedZone.PixelBegRow,
                    zoneCoefficient.LedZone.PixelBegCol + zoneCoefficient.LedZone.PixelColCount - 1,
                    zoneCoefficient.LedZone.PixelBegRow + zoneCoefficient.LedZone.PixelRowCount - 1,
                    zoneCoefficient.Coefficient);
                if (retVal != (long)NetFreamResults.NoErr)
                {
                    ErrMessageWrite.OutputTraceString("_lctCorrection.LCT3_WriteCoefficients上传失败");
                    return LctErr.ConvertToErrType((NetFreamResults)retVal);
                }
                // A disconnect can arrive during the write call itself; checking before the wait
                // returns at once instead of waiting out the timeout.
                if (_bIsLctDisConnect)//上传系数过程中连接断开时直接停止整个校正过程
                {
                    ErrMessageWrite.OutputTraceString("ErrType.ERR_NETERR");
                    return ErrType.ERR_NETERR;
                }

                // The wait time is in seconds and is converted to milliseconds, so 10 gives 10000.
                // A value of 0 returns at once unless the event is already set. A negative value
                // such as −1 gives −1000 ms; WaitOne throws on that, and the catch below returns
                // ERR_NETERR.
                if (_manualWaitEvent.WaitOne(waitTimeWriteCoef * 1000, false))
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。" + _netResult.ToString());
                    // The device's reported result is mapped through LctErr when it is anything
                    // other than NoErr.
                    if (_netResult != NetFreamResults.NoErr)//校正系数上传失败
                    {
                        return LctErr.ConvertToErrType(_netResult);
                    }
                }
                else
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。超时--1");
                    return ErrType.ERR_NETTIMEOUT;
                }
                // The event is also set on disconnect, so a signalled wait alone does not prove
                // the upload finished; a disconnect during the wait gives the network error.
                if (!_bIsUploadOver)//校正系数上传失败
                {
                    ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。超时--2");
                    return _bIsLctDisConnect ? ErrType.ERR_NETERR : ErrType.ERR_NETTIMEOUT;
                }
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "系数上传完成，开始打屏");
                // Reached only when the upload finished with NoErr and no disconnect happened
                // first.
                if (_isSupportHWDisplay)//上传成功后，进行打屏
                {
                    HWDisplayParameterPattern displayPatternInfo = new HWDisplayParameterPattern();
                    displayPatternInfo.BlueBrightValue = 76;
                    displayPatternInfo.GreenBrightValue = 76;
                    displayPatternInfo.RedBrightValue = 76;
                    displayPatternInfo.BrightValue = 30;
                    // Rectangle takes a width and a height, so the counts are passed here rather
                    // than the inclusive end coordinates that the other calls use.
                    displayPatternInfo.DisplayRectInfo = new Rectangle(zoneCoefficient.LedZone.PixelBegCol,
                                                        zoneCoefficient.LedZone.PixelBegRow,
                                                        zoneCoefficient.LedZone.PixelColCount,
                                                        zoneCoefficient.LedZone.PixelRowCount);
                    displayPatternInfo.IntervalPixelsX = 1;
                    displayPatternInfo.IntervalPixelsY = 1;
                    displayPatternInfo.Position = new Point(0, 0);
                    retVal = _lctCorrection.LCT3_HWDisplayScreen(displayPatternInfo);
                    ErrMessageWrite.OutputTraceString("上传校正系数成功后打白屏，硬件打屏");
                }
                else
                {
                    // Uses the same inclusive end coordinates as the upload call.
                    retVal = _lctCorrection.LCT3_SetDisplaySection(zoneCoefficient.LedZone.PixelBegCol,
                                        zoneCoefficient.LedZone.PixelBegRow,
                                        zoneCoefficient.LedZone.PixelBegCol + zoneCoefficient.LedZone.PixelColCount - 1,
                                        zoneCoefficient.LedZone.PixelBegRow + zoneCoefficient.LedZone.PixelRowCount - 1,
                                        30, //默认为30，亮度值
                                        4,//校正时打开线屏
                                        0);
                    ErrMessageWrite.OutputTraceString("_lctCorrection.LCT3_SetDisplaySection非硬件打屏");
                }
                // Correction mode is switched on after either display path; the method then
                // returns err, which is 0 here.
                retVal = _lctCorrection.LCT3_SetCorrectionMode(true, 0, true);
            }
            catch (Exception ex)
            {
                // An exception is logged and ends the upload as a communication failure, not as
                // success.
                ErrMessageWrite.OutputTraceString("上传系数异常；" + ex.Message.ToString());
                err = ErrType.ERR_NETERR;
            }
            ErrMessageWrite.OutputTraceString("上传系数Normal-End；");
            return err;
        }

        /// <summary>
        /// Follows the same reset, write, wait and display sequence as WriteCoef, but sends the
        /// table through LCT3_CommonWriteCoefficients as CoefType.RGB. It has no try/catch, so an
        /// exception from the connection reaches the caller.
        /// </summary>
        public uint WriteCoefBlue(LedZoneCoefficient zoneCoefficient, int waitTimeWriteCoef)
        {
            uint err = 0;
            _netResult = NetFreamResults.NoErr;
            _bIsUploadOver = false;
            _bIsLctDisConnect = false;
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "开始写入校正系数-上传");
            _lctCorrection.WriteCoefficientsEvent -= new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);
            _lctCorrection.WriteCoefficientsEvent += new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);

            _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _lctCorrection.LCTUploadCoefficientsResult += new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _manualWaitEvent.Reset();

            if (_isSupportHWDisplay)//专门用于关闭显示，完成上传后打开显示
            {
                ErrMessageWrite.OutputTraceString("关闭硬件打屏HWDisplayParameterClose disp = new HWDisplayParameterClose();\r\n            _lctCorrection.LCT3_HWDisplayScreen(disp);");
                HWDisplayParameterClose disp = new HWDisplayParameterClose();
                _lctCorrection.LCT3_HWDisplayScreen(disp);
            }

            // Carries the same inclusive bounds as the other upload call, for example columns 0 to
            // 127 for a 128-column zone starting at 0.
            CoefficientsInfo coefInfo = new CoefficientsInfo();
            coefInfo.begPixelCol = zoneCoefficient.LedZone.PixelBegCol;
            coefInfo.begPixelRow = zoneCoefficient.LedZone.PixelBegRow;
            coefInfo.endPixelCol = zoneCoefficient.LedZone.PixelBegCol + zoneCoefficient.LedZone.PixelColCount - 1;
            coefInfo.endPixelRow = zoneCoefficient.LedZone.PixelBegRow + zoneCoefficient.LedZone.PixelRowCount - 1;
            coefInfo.coefArray = zoneCoefficient.Coefficient;
            coefInfo.CurrCoefType = CoefType.RGB;

            long retVal = _lctCorrection.LCT3_CommonWriteCoefficients(coefInfo);

            if (retVal != (long)NetFreamResults.NoErr)
            {
                return LctErr.ConvertToErrType((NetFreamResults)retVal);
            }
            if (_bIsLctDisConnect)//上传系数过程中连接断开时直接停止整个校正过程
            {
                return ErrType.ERR_NETERR;
            }

            // Same seconds-to-milliseconds wait as in WriteCoef; here a negative time throws to
            // the caller instead of being caught.
            if (_manualWaitEvent.WaitOne(waitTimeWriteCoef * 1000, false))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。" + _netResult.ToString());
                if (_netResult != NetFreamResults.NoErr)//校正系数上传失败
                {
                    return LctErr.ConvertToErrType(_netResult);
                }
            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。超时");
                return ErrType.ERR_NETTIMEOUT;
            }
            // A signalled wait without a finished upload means that the disconnect handler fired.
            if (!_bIsUploadOver)//校正系数上传失败
            {
                return _bIsLctDisConnect ? ErrType.ERR_NETERR : ErrType.ERR_NETTIMEOUT;
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "系数上传完成，开始打屏");
            if (_isSupportHWDisplay)//上传成功后，进行打屏
            {
                HWDisplayParameterPattern displayPatternInfo = new HWDisplayParameterPattern();
                displayPatternInfo.BlueBrightValue = 76;
                displayPatternInfo.GreenBrightValue = 76;
                displayPatternInfo.RedBrightValue = 76;
                displayPatternInfo.BrightValue = 30;
                displayPatternInfo.DisplayRectInfo = new Rectangle(zoneCoefficient.LedZone.PixelBegCol,
                                                    zoneCoefficient.LedZone.PixelBegRow,
                                                    zoneCoefficient.LedZone.PixelColCount,
                                                    zoneCoefficient.LedZone.PixelRowCount);
                displayPatternInfo.IntervalPixelsX = 1;
                displayPatternInfo.IntervalPixelsY = 1;
                displayPatternInfo.Position = new Point(0, 0);
                retVal = _lctCorrection.LCT3_HWDisplayScreen(displayPatternInfo);
                ErrMessageWrite.OutputTraceString("上传校正系数成功后打白屏，硬件打屏");
            }
            else
            {
                retVal = _lctCorrection.LCT3_SetDisplaySection(zoneCoefficient.LedZone.PixelBegCol,
                                zoneCoefficient.LedZone.PixelBegRow,
                                zoneCoefficient.LedZone.PixelBegCol + zoneCoefficient.LedZone.PixelColCount - 1,
                                zoneCoefficient.LedZone.PixelBegRow + zoneCoefficient.LedZone.PixelRowCount - 1,
                                30, //默认为30，亮度值
                                4,//校正时打开线屏
                                0);
            }
            retVal = _lctCorrection.LCT3_SetCorrectionMode(true, 0, true);
            // No path sets err, so success always returns 0.
            return err;
        }

        /// <summary>
        /// 上传整屏系数(没有硬件打屏功能)
        /// </summary>
        /// <param name="zoneCoefficient">系数表</param>
        /// <param name="waitTimeWriteCoef">等待时间，s</param>
        /// <returns>错误码，0-上传完成</returns>
        public uint WriteCoefNoDisplay(LedZoneCoefficient zoneCoefficient, int waitTimeWriteCoef)
        {
            // Uploads only: it runs the same reset, write and wait sequence as WriteCoef, without
            // lighting the zone or switching on correction mode, and exceptions reach the caller.
            uint err = 0;
            _netResult = NetFreamResults.NoErr;
            _bIsUploadOver = false;
            _bIsLctDisConnect = false;
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "开始写入校正系数-上传");
            _lctCorrection.WriteCoefficientsEvent -= new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);
            _lctCorrection.WriteCoefficientsEvent += new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);

            _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _lctCorrection.LCTUploadCoefficientsResult += new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _manualWaitEvent.Reset();

            // When hardware display is supported, the display is switched off here, and this
            // method does not switch it back on.
            if (_isSupportHWDisplay)
            {
                ErrMessageWrite.OutputTraceString("关闭硬件打屏HWDisplayParameterClose disp = new HWDisplayParameterClose();\r\n            _lctCorrection.LCT3_HWDisplayScreen(disp);");
                HWDisplayParameterClose disp = new HWDisplayParameterClose();
                _lctCorrection.LCT3_HWDisplayScreen(disp);
            }
            long retVal = _lctCorrection.LCT3_WriteCoefficients(zoneCoefficient.LedZone.PixelBegCol,
                zoneCoefficient.LedZone.PixelBegRow,
                zoneCoefficient.LedZone.PixelBegCol + zoneCoefficient.LedZone.PixelColCount - 1,
                zoneCoefficient.LedZone.PixelBegRow + zoneCoefficient.LedZone.PixelRowCount - 1,
                zoneCoefficient.Coefficient);

            if (retVal != (long)NetFreamResults.NoErr)
            {
                return LctErr.ConvertToErrType((NetFreamResults)retVal);
            }
            if (_bIsLctDisConnect)//上传系数过程中连接断开时直接停止整个校正过程
            {
                return ErrType.ERR_NETERR;
            }

            // Converts seconds to milliseconds the same way as WriteCoef.
            if (_manualWaitEvent.WaitOne(waitTimeWriteCoef * 1000, false))
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。" + _netResult.ToString());
                if (_netResult != NetFreamResults.NoErr)//校正系数上传失败
                {
                    return LctErr.ConvertToErrType(_netResult);
                }
            }
            else
            {
                ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "上传校正系数完成。。。。超时");
                return ErrType.ERR_NETTIMEOUT;
            }
            // Returns ERR_NETERR if a disconnect woke the wait, otherwise ERR_NETTIMEOUT.
            if (!_bIsUploadOver)//校正系数上传失败
            {
                return _bIsLctDisConnect ? ErrType.ERR_NETERR : ErrType.ERR_NETTIMEOUT;
            }
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "系数上传完成");
            // Always 0 when the upload succeeds.
            return err;
        }

        /// <summary>
        /// Only logs; it has no effect on the flags or on the event.
        /// </summary>
        void OnlctCorrection_WriteCoefficientsEvent(object sender, WriteCoefficientsEventArgs e)
        {
            ErrMessageWrite.OutputTraceString(AppDomain.CurrentDomain.FriendlyName.ToString() + "校正系数写入完成");
        }

        public void Dispose()
        {
            // The event is closed and set to null. The result handler checks for null so that a
            // late callback does not throw.
            if (_manualWaitEvent != null)
            {
                _manualWaitEvent.Close();
            }
            _manualWaitEvent = null;
            // Removes all three handlers from the connection so it no longer calls into this
            // object; removing one that is not attached does nothing.
            _lctCorrection.DisconnectedLCT -= new EventHandler(_lctCorrection_DisconnectedLCT);
            _lctCorrection.LCTUploadCoefficientsResult -= new UpLoadCoefficientsEventHandler(_lctCorrection_LCTUploadCoefficientsResult);
            _lctCorrection.WriteCoefficientsEvent -= new WriteCoefficientsEventHandler(OnlctCorrection_WriteCoefficientsEvent);
        }

        //写入文件
        public bool WriteToFile(string fileName, ushort[] dataList)
        {
            // Writes each value on its own line as a number followed by a space; for example, 1234
            // gives "1234 ". FileMode.Create replaces an existing file, and an empty array leaves
            // an empty file. The method returns true, and I/O errors reach the caller.
            int dataCount = dataList.Length;
            using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Create the writer for data.
                TextWriter writer = new StreamWriter(fileStream);
                for (int i = 0; i < dataCount; i++)
                {
                    StringBuilder dataStr = new StringBuilder();
                    dataStr.Append(System.Convert.ToDouble(dataList[i]));
                    dataStr.Append(" ");
                    writer.WriteLine(dataStr.ToString());
                }
                // Closing the writer flushes its buffered text into the stream; if only the stream
                // were disposed, the buffered tail would be lost.
                writer.Close();
            }
            return true;
        }
        /// <summary>
        /// Appends str as one line, creating the file if it is missing; FileShare.None makes
        /// another open of the file fail while this one is in progress.
        /// </summary>
        public void WriteLogData(string fileName, string str)
        {
            using (FileStream fileStream = new FileStream(fileName, FileMode.Append, FileAccess.Write, FileShare.None))
            {
                // Create the writer for data.
                TextWriter writer = new StreamWriter(fileStream);
                writer.WriteLine(str.ToString());
                // Flushes the buffered line before the stream is disposed.
                writer.Close();
            }
        }
    }
}
