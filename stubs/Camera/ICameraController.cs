// Stand-in for the camera SDK's controller interface (Nova.Correct.CameraInterface), written from
// its callers (QSICalibrationCapture, Form_Preview, AreaLocationSelf); not the maker's code.
using System;

namespace Nova.Correct.CameraInterface
{
    /// <summary>
    /// 相机控制接口
    /// </summary>
    public interface ICameraController
    {
        /// <summary>
        /// 拍照完成（成功或失败），在相机的线程上触发
        /// </summary>
        event CaptureEventHandler CaptureImageEvent;

        /// <summary>
        /// 相机断开
        /// </summary>
        event EventHandler ShutDownEvent;

        /// <summary>
        /// 相机是否连接
        /// </summary>
        bool IsConnect { get; set; }

        /// <summary>
        /// 滤光轮当前位置
        /// </summary>
        int Postion { get; }

        /// <summary>
        /// 连接的相机个数
        /// </summary>
        short GetCameraCount();

        /// <summary>
        /// 当前曝光时间（秒，文本）
        /// </summary>
        string GetCameraTv();

        /// <summary>
        /// 设置曝光时间（秒，文本）
        /// </summary>
        bool SetCameraTv(string tv);

        /// <summary>
        /// 当前曝光模式；未连接时为空
        /// </summary>
        string GetTvMode();

        /// <summary>
        /// 转动滤光轮：0 = X，1 = 正常（Y），2 = Z
        /// </summary>
        bool SetFilterWheelPosition(int position);

        /// <summary>
        /// 拍照并保存到 imageSaveFileName；返回是否已开始拍照，结果由 CaptureImageEvent 给出
        /// </summary>
        bool Capture(string imageSaveFileName);
    }
}
