namespace Nova.Correct.Base
{
    /// <summary>
    /// 采集（打屏并拍照）的结果码；_SUCCESS = 0，其余取 1792 起，与 Lct、数据库、Flash 的错误码不重叠
    /// </summary>
    public enum CalibrationCaptureErrorCode : uint
    {
        CalibrationCaptureErrorCode_SUCCESS = 0,
        /// <summary>
        /// The members after _OTHER take consecutive values: _LCT_DISCONNECT is 1793 and
        /// _INIT_WHEEL_PARA_ERROR is 1806. Inserting a member in the middle renumbers every later
        /// code.
        /// </summary>
        CalibrationCaptureErrorCode_OTHER = 1792,
        CalibrationCaptureErrorCode_LCT_DISCONNECT,
        CalibrationCaptureErrorCode_LCT_TIMEOUT,
        CalibrationCaptureErrorCode_LCT_SetDisplayNotOk,
        CalibrationCaptureErrorCode_LCT_NOT_CONNECT,
        CalibrationCaptureErrorCode_CAPTURE_BUSY,
        CalibrationCaptureErrorCode_NOT_CONNECT,
        CalibrationCaptureErrorCode_ERR_CONNECT,
        CalibrationCaptureErrorCode_SETTV_ERR,
        CalibrationCaptureErrorCode_CAMERA_TAKEPHOTO_ERR,
        CalibrationCaptureErrorCode_CAMERA_TIMEOUT,
        CalibrationCaptureErrorCode_CAMERASHUTDOWN,
        CalibrationCaptureErrorCode_DISKLOWSPACE,
        CalibrationCaptureErrorCode_CAMERA_CAPTURE,
        CalibrationCaptureErrorCode_INIT_WHEEL_PARA_ERROR,
    }
}
