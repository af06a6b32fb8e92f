/*
 * Provides event-argument classes for the module correction manager and the disposal part of the
 * partial ModuleCorrectManager class. RectPointEventArgs carries a point array and a cancel flag.
 * GetAreaAvgCoefEventArgs takes two areas in its constructor and lets a handler fill the two
 * averaged coefficient arrays and set IsOk. Dispose releases the nine single-colour managers (red,
 * green and blue in plain, X and Z variants), nulls them, detaches the display-offline handler and
 * forces a garbage collection. DisposeSingleManage calls Dispose(true) on the same managers but
 * keeps the references.
 */
using System;

using System.Drawing;
using System.Runtime.Remoting.Lifetime;

using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.AppCaptureImage;
using Nova.Correct.CoefDataManage;
using Nova.CameraCtrl;


namespace Nova.Correct.ModuleCorrect
{
    public class RectPointEventArgs
    {
        private Point[] _rectPoint;
        public Point[] RectPoint
        {
            get { return _rectPoint; }
            set { _rectPoint = value; }
        }
        private bool _isCancel;
        public bool IsCancel
        {
            get { return _isCancel; }
            set { _isCancel = value; }
        }
    }

    public class GetAreaAvgCoefEventArgs : EventArgs
    {
        public GetAreaAvgCoefEventArgs(LedZoneInfo needReadArea, LedZoneInfo moduleAreaInfo)
        {
            _needReadArea = needReadArea;
            _moduleAreaInfo = moduleAreaInfo;
        }
        /// <summary>
        /// Both arrays start as nine zeros; a handler may fill them in place or replace them
        /// through the setter.
        /// </summary>
        private UInt16[] _avgBaseCoef = new UInt16[9];
        public UInt16[] AvgBaseCoef
        {
            get { return _avgBaseCoef; }
            set { _avgBaseCoef = value; }
        }
        private UInt16[] _avgModuleCoef = new UInt16[9];
        public UInt16[] AvgModuleCoef
        {
            get { return _avgModuleCoef; }
            set { _avgModuleCoef = value; }
        }

        private LedZoneInfo _needReadArea;
        public LedZoneInfo NeedReadArea
        {
            // Read-only, so the area to read can only be set through the constructor.
            get { return _needReadArea; }
        }

        private LedZoneInfo _moduleAreaInfo;
        public LedZoneInfo ModuleAreaInfo
        {
            get { return _moduleAreaInfo; }
            set { _moduleAreaInfo = value; }
        }
        /// <summary>
        /// Stays false unless a handler sets it.
        /// </summary>
        private bool _isOk = false;
        public bool IsOk
        {
            get { return _isOk; }
            set { _isOk = value; }
        }
    }


    public partial class ModuleCorrectManager : StepDispatcher, IDisposable
    {
        #region 变量及属性

        /// <summary>
        /// The pause flags and time-out values are static, so a change made through any instance
        /// applies to every manager in the process.
        /// </summary>
        public static bool _isPause = false;

        public static bool _isCameraErrorPause = false;

        public static int NUploadCoefOverTime = 300;

        public static int NOverTime = 45;
        #endregion

        #region 构造及析构函数
        /// <summary>
        /// Each manager is disposed and its field nulled, so a later call skips it; the handler
        /// removal and GC.Collect run on every call.
        /// </summary>
        public void Dispose()
        {
            if (this._redSingleColorManage != null)
            {
                _redSingleColorManage.Dispose();
                _redSingleColorManage = null;
            }
            if (this._greenSingleColorManage != null)
            {
                _greenSingleColorManage.Dispose();
                _greenSingleColorManage = null;
            }
            if (this._blueSingleColorManage != null)
            {
                _blueSingleColorManage.Dispose();
                _blueSingleColorManage = null;
            }
            if (this._redXSingleColorManage != null)
            {
                _redXSingleColorManage.Dispose();
                _redXSingleColorManage = null;
            }
            if (this._greenXSingleColorManage != null)
            {
                _greenXSingleColorManage.Dispose();
                _greenXSingleColorManage = null;
            }
            if (this._blueXSingleColorManage != null)
            {
                _blueXSingleColorManage.Dispose();
                _blueXSingleColorManage = null;
            }
            if (this._redZSingleColorManage != null)
            {
                _redZSingleColorManage.Dispose();
                _redZSingleColorManage = null;
            }
            if (this._greenZSingleColorManage != null)
            {
                _greenZSingleColorManage.Dispose();
                _greenZSingleColorManage = null;
            }
            if (this._blueZSingleColorManage != null)
            {
                _blueZSingleColorManage.Dispose();
                _blueZSingleColorManage = null;
            }
            // A newly created delegate removes the earlier subscription because delegates compare
            // equal when they share target and method.
            _calibrationCapture.SetDisplayNotOnLineEvent -= new SetDisplayNotOnLineHandler(_calibrationCapture_SetDisplayNotOnLineEvent);
            GC.Collect();
        }



        /// <summary>
        /// Unlike Dispose, this passes true and leaves the fields set, so the same managers stay
        /// reachable afterwards; what Dispose(true) does is decided by the manager class.
        /// </summary>
        private void DisposeSingleManage()
        {
            if (this._redSingleColorManage != null)
            {
                _redSingleColorManage.Dispose(true);
            }
            if (this._greenSingleColorManage != null)
            {
                _greenSingleColorManage.Dispose(true);
            }
            if (this._blueSingleColorManage != null)
            {
                _blueSingleColorManage.Dispose(true);
            }
            if (this._redXSingleColorManage != null)
            {
                _redXSingleColorManage.Dispose(true);
            }
            if (this._greenXSingleColorManage != null)
            {
                _greenXSingleColorManage.Dispose(true);
            }
            if (this._blueXSingleColorManage != null)
            {
                _blueXSingleColorManage.Dispose(true);
            }
            if (this._redZSingleColorManage != null)
            {
                _redZSingleColorManage.Dispose(true);
            }
            if (this._greenZSingleColorManage != null)
            {
                _greenZSingleColorManage.Dispose(true);
            }
            if (this._blueZSingleColorManage != null)
            {
                _blueZSingleColorManage.Dispose(true);
            }
        }
        #endregion
    }
}
