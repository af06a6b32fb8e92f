/*
 * Carries the outcome of one capture to CaptureCompleteEvent subscribers: the result code, the
 * CaptureParam that was captured, and the failure text the camera gave.
 */
using System;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 一次采集结束（成功或失败）
    /// </summary>
    public delegate void CaptureCompleteEventHandler(object sender, CaptureCompleteEvengArgs e);

    /// <summary>
    /// 采集结果：结果码（0 成功，否则 CalibrationCaptureErrorCode 或 Lct 错误码）、采集参数与失败信息
    /// </summary>
    public class CaptureCompleteEvengArgs : EventArgs
    {
        private uint _captureResult;
        private CaptureParam _captureParam;
        /// <summary>
        /// Starts as an empty string, so a successful capture that never sets it still reports
        /// non-null text.
        /// </summary>
        private string _failMessageInfo = "";

        public uint CaptureResult
        {
            get { return _captureResult; }
            set { _captureResult = value; }
        }

        public CaptureParam CaptureParam
        {
            get { return _captureParam; }
            set { _captureParam = value; }
        }

        /// <summary>
        /// 相机给出的失败信息
        /// </summary>
        public string FailMessageInfo
        {
            get { return _failMessageInfo; }
            set { _failMessageInfo = value; }
        }
    }
}
