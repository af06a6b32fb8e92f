// Stand-in for the camera SDK's capture event (Nova.Correct.CameraInterface); not the maker's code.
using System;

namespace Nova.Correct.CameraInterface
{
    public delegate void CaptureEventHandler(object sender, CaptureEventArgs e);

    /// <summary>
    /// 拍照结果
    /// </summary>
    public class CaptureEventArgs : EventArgs
    {
        private bool _captureResult;
        private string _imagePath;
        private bool _isDiskLowSpace;

        public CaptureEventArgs(bool captureResult, string imagePath, bool isDiskLowSpace)
        {
            _captureResult = captureResult;
            _imagePath = imagePath;
            _isDiskLowSpace = isDiskLowSpace;
        }

        /// <summary>
        /// 是否拍照成功
        /// </summary>
        public bool CaptureResult
        {
            get { return _captureResult; }
        }

        /// <summary>
        /// 成功时为请求保存的图像路径，失败时为失败信息
        /// </summary>
        public string ImagePath
        {
            get { return _imagePath; }
        }

        /// <summary>
        /// 失败是否因磁盘空间不足
        /// </summary>
        public bool IsDiskLowSpace
        {
            get { return _isDiskLowSpace; }
        }
    }
}
