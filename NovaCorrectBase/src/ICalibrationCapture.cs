/*
 * Contract for a capture engine that drives the screen through the controller and shoots through
 * the camera, working through queued CaptureParam requests on its own thread. Results, failures
 * included, arrive asynchronously via CaptureCompleteEvent, so callers subscribe before Start.
 */
using LCT3Lib;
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
        /// Per-colour brightness and exposure used when a request's Bright is non-zero.
        /// </summary>
        RGBCameraPro CameraProperys { get; set; }
        ICorrection LctCorrection { get; set; }
        ICameraController ICameraController { get; set; }
        /// <summary>
        /// 测试模式：不用相机，每张等待 1.5 秒后算作成功
        /// </summary>
        bool IsTest { get; set; }

        event SetDisplayNotOnLineHandler SetDisplayNotOnLineEvent;
        event CaptureCompleteEventHandler CaptureCompleteEvent;

        bool AddCapture(CaptureParam captureParam);
        /// <summary>
        /// 插入采集队列的 index 处；insertToReCaptureList 为 true 时加入优先的重采列表
        /// </summary>
        bool InsertIndexCapture(int index, CaptureParam captureParam, bool insertToReCaptureList);
        bool Start();
        /// <summary>
        /// 停止并清空采集队列与重采列表
        /// </summary>
        bool ClearCapture();
        void Pause();
        void ReStart();
    }
}
