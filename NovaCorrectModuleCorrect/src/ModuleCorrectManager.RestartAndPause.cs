/*
 * Resumes and pauses a module correction run by passing each call to the step dispatcher, the
 * calibration capture and up to nine per-color managers. These are the X, plain and Z groups for
 * red, green and blue, and any that is null is skipped. Pause sets _isPause, and ReStartProcess
 * reads that flag to decide whether to do its resume work. That work trims the pending colors when
 * one thread is requested, restarts each color manager with the pause state and can requeue the
 * last captured pictures. On every path ReStartProcess ends by clearing the pause,
 * camera-error-pause and cancel flags, then starts the dispatcher and then the capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Nova.Correct.Application;
using Nova.Correct.Base;
using LCT3Lib;
using Nova.Correct.SingleColorHandle;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.QSICaptureImage;

namespace Nova.Correct.ModuleCorrect
{
    /// <summary>
    /// 模组linearity校正传递管理类
    /// </summary>
    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        #region 方法

        /// <summary>
        /// 开始校正处理
        /// </summary>
        public void ReStartProcess(bool _isAddCapture, bool _isOneThread)
        {
            // Holds the incoming pause state so the color managers can be told they are resuming;
            // it is assigned and read only inside the branch below.
            bool _pause;
            // The whole block runs only when resuming after Pause; on a plain start it is skipped
            // and both arguments have no effect.
            if (_isPause) //判断如果是刚从暂停状态过来首先保存这个值 刚从暂停过来这个值是True
            {
                _pause = _isPause;
                _isPause = false;
                if (_isUseDigitalCamera)
                {
                    // With one thread only one color may be processed at a time, so the pending
                    // digital-camera colors are cut down to one: red wins over green and blue, and
                    // green wins over blue.
                    if (_isOneThread)
                    {
                        SingleColorManage.AllowedNum = 1;
                        // A null list or a single entry needs no trimming. Example: {Red, Blue}
                        // becomes {Red} and {Green, Blue} becomes {Green}; a list holding only
                        // green or only blue is left as it is.
                        if (SingleColorManage.CurrentNum != null && SingleColorManage.CurrentNum.Count != 1)
                        {
                            if (SingleColorManage.CurrentNum.Contains(LEDColorType.Red))
                            {
                                if (SingleColorManage.CurrentNum.Contains(LEDColorType.Green))//红绿同时校正只需要红色即可
                                {
                                    SingleColorManage.CurrentNum.Remove(LEDColorType.Green);
                                }
                                if (SingleColorManage.CurrentNum.Contains(LEDColorType.Blue))//红蓝同时校正只需要红色即可
                                {
                                    SingleColorManage.CurrentNum.Remove(LEDColorType.Blue);
                                }
                            }
                            else if (SingleColorManage.CurrentNum.Contains(LEDColorType.Green) && SingleColorManage.CurrentNum.Contains(LEDColorType.Blue))
                            {
                                SingleColorManage.CurrentNum.Remove(LEDColorType.Blue);
                            }
                        }
                    }
                    else
                    {
                        // Two colors may run side by side, so the pending list is left untouched.
                        SingleColorManage.AllowedNum = 2;
                    }
                }
                else
                {
                    if (_isOneThread)
                    {
                        SingleColorManage.AllowedNum = 1;
                        // The branches test the fixed order X-red, X-green, X-blue, Y-red,
                        // Y-green, Y-blue, Z-red, Z-green and keep the first combination found,
                        // removing the ones later in that order. Contains matches by CaptureObj's
                        // equality, so a fresh instance can serve as the probe. Example: [Y-green,
                        // Y-blue, Z-red] has no X entry and no Y-red, so the Y-green branch drops
                        // Z-red and Y-blue and leaves [Y-green].
                        if (QSISingleColorManage.CurrentObj != null && QSISingleColorManage.CurrentObj.Count != 1)
                        {
                            if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.X, Ledcolor = LEDColorType.Red }))
                            {
                                // Removes every entry that is not X-red. RemoveAt shifts later
                                // items down, so j is stepped back to test the element that moved
                                // into slot j. Example: for [X-red, Y-red, Z-blue], j=1 removes
                                // Y-red, j returns to 1 and Z-blue is removed too; without j--
                                // Z-blue would be skipped.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel != FilterWheelType.X || QSISingleColorManage.CurrentObj[j].Ledcolor != LEDColorType.Red)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.X, Ledcolor = LEDColorType.Green }))
                            {
                                // X-red is absent here, so dropping every non-X entry and any
                                // X-blue leaves X-green as the only red, green or blue entry.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel != FilterWheelType.X || QSISingleColorManage.CurrentObj[j].Ledcolor == LEDColorType.Blue)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.X, Ledcolor = LEDColorType.Blue }))
                            {
                                // Neither X-red nor X-green is present, so keeping only X entries
                                // leaves X-blue as the only red, green or blue entry.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel != FilterWheelType.X)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.Y, Ledcolor = LEDColorType.Red }))
                            {
                                // No X entry of red, green or blue is present. Z entries and
                                // non-red Y entries are dropped, which leaves Y-red.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Z)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                        // Needed here: after j-- the index can be -1, and without
                                        // continue the Y test below would read index -1 or recheck
                                        // the previous, already kept element.
                                        continue;
                                    }
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Y && QSISingleColorManage.CurrentObj[j].Ledcolor != LEDColorType.Red)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.Y, Ledcolor = LEDColorType.Green }))
                            {
                                // Y-red is absent, so dropping Z entries and Y-blue leaves
                                // Y-green.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Z)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                        continue;
                                    }
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Y && QSISingleColorManage.CurrentObj[j].Ledcolor == LEDColorType.Blue)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.Y, Ledcolor = LEDColorType.Blue }))
                            {
                                // Y-red and Y-green are absent, so dropping Z entries leaves
                                // Y-blue; one test per pass means no continue is needed.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Z)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.Z, Ledcolor = LEDColorType.Red }))
                            {
                                // No X or Y entry of red, green or blue is present, so only the Z
                                // entries other than red need removing.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Z && QSISingleColorManage.CurrentObj[j].Ledcolor != LEDColorType.Red)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                            else if (QSISingleColorManage.CurrentObj.Contains(new CaptureObj() { FilterWheel = FilterWheelType.Z, Ledcolor = LEDColorType.Green }))
                            {
                                // Z-red is absent, so removing Z-blue leaves Z-green. When only
                                // Z-blue entries remain, no branch applies and the list stays
                                // unchanged.
                                for (int j = 0; j < QSISingleColorManage.CurrentObj.Count; j++)
                                {
                                    if (QSISingleColorManage.CurrentObj[j].FilterWheel == FilterWheelType.Z && QSISingleColorManage.CurrentObj[j].Ledcolor == LEDColorType.Blue)
                                    {
                                        QSISingleColorManage.CurrentObj.RemoveAt(j);
                                        j--;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        SingleColorManage.AllowedNum = 2;
                    }
                }
                // The capture receives the current _lctCorrection before any color manager starts.
                if (_calibrationCapture != null)
                {
                    _calibrationCapture.LctCorrection = _lctCorrection;
                }

                // Each existing manager gets Start with the saved pause state, which is always
                // true on this path; the order is X, plain, then Z.
                if (_redXSingleColorManage != null) _redXSingleColorManage.Start(_pause);
                if (_greenXSingleColorManage != null) _greenXSingleColorManage.Start(_pause);
                if (_blueXSingleColorManage != null) _blueXSingleColorManage.Start(_pause);
                if (_redSingleColorManage != null) _redSingleColorManage.Start(_pause);
                if (_greenSingleColorManage != null) _greenSingleColorManage.Start(_pause);
                if (_blueSingleColorManage != null) _blueSingleColorManage.Start(_pause);
                if (_redZSingleColorManage != null) _redZSingleColorManage.Start(_pause);
                if (_greenZSingleColorManage != null) _greenZSingleColorManage.Start(_pause);
                if (_blueZSingleColorManage != null) _blueZSingleColorManage.Start(_pause);

                // When requested, the pictures in LastTwoPictureList are inserted at index 0 of
                // the calibration capture.
                if (_isAddCapture)
                {
                    // Walking backwards while inserting each picture at index 0 keeps the list's
                    // order. For [A, B], B goes to 0 first, then A goes to 0 in front of it,
                    // giving [A, B, ...].
                    for (int _iSave = QSICalibrationCapture.LastTwoPictureList.Count - 1; _iSave >= 0; _iSave--)
                    {
                        //历史信息可能出现错误 为0直接过滤
                        if (QSICalibrationCapture.LastTwoPictureList[_iSave].Bright != 0)
                        {
                            // Each requeued picture lowers by one the count its color manager
                            // keeps for that color. A DisplayColorType other than red, green or
                            // blue matches no case and changes no count, but the picture is still
                            // inserted below.
                            switch (QSICalibrationCapture.LastTwoPictureList[_iSave].ColorType)
                            {
                                case DisplayColorType.Red://red
                                    if (IsUseDigitalCamera == true)
                                    {
                                        // Digital-camera counts are keyed by LED color and live
                                        // only on the plain manager for that color.
                                        if (_redSingleColorManage != null) _redSingleColorManage.CurrentCountDic[LEDColorType.Red] -= 1;
                                    }
                                    else
                                    {
                                        // QSI counts are keyed by filter wheel plus LED color, and
                                        // the wheel picks which of the three red managers owns the
                                        // count: Y the plain one, X the X one, Z the Z one.
                                        CaptureObj captureObj = new CaptureObj();
                                        captureObj.FilterWheel = QSICalibrationCapture.LastTwoPictureList[_iSave].FilterWheelType;
                                        captureObj.Ledcolor = LEDColorType.Red;
                                        if (captureObj.FilterWheel == FilterWheelType.Y)
                                        {
                                            if (_redSingleColorManage != null) _redSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.X)
                                        {
                                            if (_redXSingleColorManage != null) _redXSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.Z)
                                        {
                                            if (_redZSingleColorManage != null) _redZSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                    }
                                    break;
                                case DisplayColorType.Green://green
                                    if (IsUseDigitalCamera == true)
                                    {
                                        if (_greenSingleColorManage != null) _greenSingleColorManage.CurrentCountDic[LEDColorType.Green] -= 1;
                                    }
                                    else
                                    {
                                        // Same wheel-to-manager mapping as the red case, with
                                        // green as the LED color.
                                        CaptureObj captureObj = new CaptureObj();
                                        captureObj.FilterWheel = QSICalibrationCapture.LastTwoPictureList[_iSave].FilterWheelType;
                                        captureObj.Ledcolor = LEDColorType.Green;
                                        if (captureObj.FilterWheel == FilterWheelType.Y)
                                        {
                                            if (_greenSingleColorManage != null) _greenSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.X)
                                        {
                                            if (_greenXSingleColorManage != null) _greenXSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.Z)
                                        {
                                            if (_greenZSingleColorManage != null) _greenZSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                    }
                                    break;
                                case DisplayColorType.Blue://blue
                                    if (IsUseDigitalCamera == true)
                                    {
                                        if (_blueSingleColorManage != null) _blueSingleColorManage.CurrentCountDic[LEDColorType.Blue] -= 1;
                                    }
                                    else
                                    {
                                        // Same wheel-to-manager mapping as the red case, with blue
                                        // as the LED color.
                                        CaptureObj captureObj = new CaptureObj();
                                        captureObj.FilterWheel = QSICalibrationCapture.LastTwoPictureList[_iSave].FilterWheelType;
                                        captureObj.Ledcolor = LEDColorType.Blue;
                                        if (captureObj.FilterWheel == FilterWheelType.Y)
                                        {
                                            if (_blueSingleColorManage != null) _blueSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.X)
                                        {
                                            if (_blueXSingleColorManage != null) _blueXSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                        if (captureObj.FilterWheel == FilterWheelType.Z)
                                        {
                                            if (_blueZSingleColorManage != null) _blueZSingleColorManage.CurrentDic[captureObj] -= 1;
                                        }
                                    }
                                    break;
                            }
                            // Runs for every picture with a nonzero Bright value, whatever its
                            // color, after the count has been adjusted.
                            _calibrationCapture.InsertIndexCapture(0, QSICalibrationCapture.LastTwoPictureList[_iSave], true);
                        }
                    }
                }
            }
            // These resets run whether or not a pause was pending, so restarting after a cancel or
            // a camera error also clears those flags.
            _isCameraErrorPause = false;
            _isPause = false;
            _isCancel = false;
            // The dispatcher is started before the capture.
            this.StartDispatch();
            if (_calibrationCapture != null) _calibrationCapture.Start();
        }
        /// <summary>
        /// 暂停计算
        /// </summary>
        public void Pause()
        {
            // Set before anything is paused; ReStartProcess later reads this flag to choose its
            // resume path.
            _isPause = true;
            this.PauseDispatch();
            // Pausing goes through the plain, X and Z managers in that order, and any that is null
            // is skipped.
            if (_redSingleColorManage != null) _redSingleColorManage.Pause();
            if (_greenSingleColorManage != null) _greenSingleColorManage.Pause();
            if (_blueSingleColorManage != null) _blueSingleColorManage.Pause();

            if (_redXSingleColorManage != null) _redXSingleColorManage.Pause();
            if (_greenXSingleColorManage != null) _greenXSingleColorManage.Pause();
            if (_blueXSingleColorManage != null) _blueXSingleColorManage.Pause();

            if (_redZSingleColorManage != null) _redZSingleColorManage.Pause();
            if (_greenZSingleColorManage != null) _greenZSingleColorManage.Pause();
            if (_blueZSingleColorManage != null) _blueZSingleColorManage.Pause();
        }
        #endregion 方法
    }
}
