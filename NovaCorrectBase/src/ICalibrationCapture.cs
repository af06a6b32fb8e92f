using LCT3Lib;
using Nova.Correct.AppCaptureImage;
using Nova.Correct.Application;
using Nova.Correct.CameraInterface;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 校正采集：经控制器打屏、经相机拍照；排队采集在自己的线程上逐张进行，结果由 CaptureCompleteEvent 给出
    /// </summary>
    public interface ICalibrationCapture
    {
        /// <summary>
        /// 排队采集时打屏后、拍照前等待的毫秒数
        /// </summary>
        int DelayTime { set; }
        bool IsWaitCoefMode { get; set; }
        string LctVersion { get; set; }
        RGBCameraPro CameraProperys { get; set; }
        ICorrection LctCorrection { get; set; }
        ICameraController ICameraController { get; set; }
        /// <summary>
        /// 测试模式：不用相机，每张等待 1.5 秒后算作成功
        /// </summary>
        bool IsTest { get; set; }
        bool IsSupportHWDisplay { get; set; }
        /// <summary>
        /// 为 true 时控制器离线，由 SetDisplayNotOnLineEvent 的处理者打屏（同步采集）
        /// </summary>
        bool IsConnOffLine { get; set; }
        CorrectCoefMode CorrectCoefCoef { get; set; }

        event SetDisplayNotOnLineHandler SetDisplayNotOnLineEvent;
        event CaptureCompleteEventHandler CaptureCompleteEvent;
        event CaptureTempratureResultEventHandler CaptureTempratureResultEvent;
        event CaptureTempratureEndEventHandler CaptureTempratureEndEvent;
        event PauseOverEventHandler PauseOverEvent;
        event ReStartEventHandler ReStartEvent;

        bool AddCapture(CaptureParam captureParam);
        /// <summary>
        /// 插入采集队列的 index 处；insertToReCaptureList 为 true 时加入优先的重采列表
        /// </summary>
        bool InsertIndexCapture(int index, CaptureParam captureParam, bool insertToReCaptureList);
        bool Start();
        void StopCapture();
        /// <summary>
        /// 停止并清空采集队列与重采列表
        /// </summary>
        bool ClearCapture();
        void Pause();
        void ReStart();
        void CancelCapture();

        uint GetCalibrationImage(string imageSaveFileName, DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, ScreenViewInfo screenViewInfo, int waitTimeCapture);
        uint GetCalibrationImage(string imageSaveFileName, DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, ScreenViewInfo screenViewInfo, int waitTimeCapture, FilterWheelType filterWheelType);
        uint GetCalibrationImage(string imageSaveFileName, DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, string viewImageFileName, int waitTimeCapture);
        uint GetCalibrationImage(string imageSaveFileName, DisplayColorType colorType, LedZoneInfo getImageLedZoonInfo, int bright, bool isEnableCalibration, string viewImageFileName, int waitTimeCapture, FilterWheelType filterWheelType);
        uint GetCalibrationImage(string imageSaveFileName, int waitTimeCapture, DisplayColorType colorType, HWDisplayParameterBlock hWDisplayParameterBlock);
        uint GetCalibrationImage(string imageSaveFileName, int waitTimeCapture, DisplayColorType colorType, HWDisplayParameterBlock hWDisplayParameterBlock, FilterWheelType filterWheelType);
    }
}
