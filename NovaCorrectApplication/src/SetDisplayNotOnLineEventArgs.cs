using System;
using Nova.Correct.Base;

namespace Nova.Correct.Application
{
    /// <summary>
    /// LCT离线时请求程序自行打屏
    /// </summary>
    public delegate void SetDisplayNotOnLineHandler(object sender, SetDisplayNotOnLineEventArgs e);

    /// <summary>
    /// 离线打屏请求：颜色、亮度与区域；处理者打屏后置 IsSetDisplayOk
    /// </summary>
    public class SetDisplayNotOnLineEventArgs : EventArgs
    {
        /// <summary>
        /// Red is the default color when the requester does not set one.
        /// </summary>
        private LEDColorType _currectLedColorType = LEDColorType.Red;
        private int _bright;
        private LedZoneInfo _currentCorrectInfo;
        /// <summary>
        /// This starts false, so the requester can read it after raising the event to learn whether
        /// a handler displayed anything.
        /// </summary>
        private bool _isSetDisplayOk = false;

        /// <summary>
        /// 打屏颜色
        /// </summary>
        public LEDColorType CurrectLedColorType
        {
            get { return _currectLedColorType; }
            set { _currectLedColorType = value; }
        }

        /// <summary>
        /// 亮度（0~100）
        /// </summary>
        public int Bright
        {
            // Bright is not clamped, so values outside 0 to 100 are stored as given.
            get { return _bright; }
            set { _bright = value; }
        }

        /// <summary>
        /// 打屏区域
        /// </summary>
        public LedZoneInfo CurrentCorrectInfo
        {
            get { return _currentCorrectInfo; }
            set { _currentCorrectInfo = value; }
        }

        /// <summary>
        /// 是否已打屏
        /// </summary>
        public bool IsSetDisplayOk
        {
            get { return _isSetDisplayOk; }
            set { _isSetDisplayOk = value; }
        }
    }
}
