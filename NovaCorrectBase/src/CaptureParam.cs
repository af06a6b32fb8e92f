/*
 * Describes one display-and-shoot request: which colour, zone, brightness, dot pattern, filter and
 * correction state to use, where to save the image and how long to wait for the result. It is a
 * plain settable holder with defaults, so any field may be changed after construction and no
 * combination of values is checked here.
 */
using Nova.Correct.Application;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 一次采集（打屏并拍照）的参数
    /// </summary>
    public class CaptureParam
    {
        private string _imageSaveFileName;
        /// <summary>
        /// Defaults to red, so a request that never sets ColorType displays red.
        /// </summary>
        private DisplayColorType _colorType = DisplayColorType.Red;
        private LedZoneInfo _getImageLedZoonInfo;
        /// <summary>
        /// Starts at 0, which under the property's rule means a black screen unless the caller sets
        /// a brightness.
        /// </summary>
        private int _bright;
        private bool _isEnableCalibration;
        /// <summary>
        /// Null until set; a 1×1 ScreenViewInfo is the full-screen case.
        /// </summary>
        private ScreenViewInfo _screenViewInfo;
        /// <summary>
        /// Defaults to 0 seconds; set it to give the camera time to return a result.
        /// </summary>
        private int _waitTimeCapture;
        /// <summary>
        /// Starts as YccMode, so only captures that need another correction mode have to set it.
        /// </summary>
        private CorrectModeType _correctCoefCoef = CorrectModeType.YccMode;
        /// <summary>
        /// Only meaningful together with IsEnableCalibration, since its description is about
        /// waiting after calibration is switched on.
        /// </summary>
        private bool _isWaitCoefMode;
        private FilterWheelType _filterWheelType;
        private bool _isAreaLocation;

        /// <summary>
        /// 图像保存路径
        /// </summary>
        public string ImageSaveFileName
        {
            get { return _imageSaveFileName; }
            set { _imageSaveFileName = value; }
        }

        /// <summary>
        /// 打屏颜色
        /// </summary>
        public DisplayColorType ColorType
        {
            get { return _colorType; }
            set { _colorType = value; }
        }

        /// <summary>
        /// 打屏区域
        /// </summary>
        public LedZoneInfo GetImageLedZoonInfo
        {
            get { return _getImageLedZoonInfo; }
            set { _getImageLedZoonInfo = value; }
        }

        /// <summary>
        /// 亮度：0 为黑屏，其他值时采用相机参数中该颜色与滤片的亮度
        /// </summary>
        public int Bright
        {
            get { return _bright; }
            set { _bright = value; }
        }

        /// <summary>
        /// 拍照时是否开启校正
        /// </summary>
        public bool IsEnableCalibration
        {
            get { return _isEnableCalibration; }
            set { _isEnableCalibration = value; }
        }

        /// <summary>
        /// 点阵显示信息（1×1 为整屏）
        /// </summary>
        public ScreenViewInfo ScreenViewInfo
        {
            get { return _screenViewInfo; }
            set { _screenViewInfo = value; }
        }

        /// <summary>
        /// 等待拍照结果的时间（秒）
        /// </summary>
        public int WaitTimeCapture
        {
            get { return _waitTimeCapture; }
            set { _waitTimeCapture = value; }
        }

        /// <summary>
        /// 校正模式
        /// </summary>
        public CorrectModeType CorrectCoefCoef
        {
            get { return _correctCoefCoef; }
            set { _correctCoefCoef = value; }
        }

        /// <summary>
        /// 开启校正后是否等待系数生效（5 秒）
        /// </summary>
        public bool IsWaitCoefMode
        {
            get { return _isWaitCoefMode; }
            set { _isWaitCoefMode = value; }
        }

        /// <summary>
        /// 滤光片
        /// </summary>
        public FilterWheelType FilterWheelType
        {
            get { return _filterWheelType; }
            set { _filterWheelType = value; }
        }

        /// <summary>
        /// 是否为区域定位的采集
        /// </summary>
        public bool IsAreaLocation
        {
            get { return _isAreaLocation; }
            set { _isAreaLocation = value; }
        }
    }
}
