/*
 * Defines the three event signatures of single-color capture and their argument types. The result
 * arguments carry the capture parameters, an error code and an optional NMSE. The location and
 * progress arguments carry no data, so their events only signal that a step happened.
 */
using System;
using Nova.Correct.Application;
using Nova.Correct.Base;

namespace Nova.Correct.SingleColorHandle
{
    /// <summary>
    /// 单色采集分析结果
    /// </summary>
    public delegate void SingleColorResultHandler(object sender, SingleColorResultEventArgs e);

    /// <summary>
    /// 灯点在图像中的位置已确定
    /// </summary>
    public delegate void LocationPointRectHandler(object sender, LocationPointRectEventArgs e);

    /// <summary>
    /// 单色采集分析的进度（每分析完一张图像）
    /// </summary>
    public delegate void ProcessStepInfoHandler(object sender, ProcessStepInfoEventArgs e);

    /// <summary>
    /// 单色采集分析结果：ErrType 为 0 表示该颜色（该滤片）分析完成，否则为错误码；
    /// 生成系数时也用它报告一个颜色的亮度均匀性 NMSE
    /// </summary>
    public class SingleColorResultEventArgs : EventArgs
    {
        private CaptureParam _captureParam;
        private uint _errType;
        /// <summary>
        /// Left at 0 when the two-argument constructor is used, so NMSE reads 0 for plain capture
        /// results.
        /// </summary>
        private double _nmse;

        public SingleColorResultEventArgs(CaptureParam captureParam, uint errType)
        {
            _captureParam = captureParam;
            _errType = errType;
        }

        public SingleColorResultEventArgs(CaptureParam captureParam, uint errType, double nmse)
            : this(captureParam, errType)
        {
            _nmse = nmse;
        }

        /// <summary>
        /// 结果所属的拍照参数（颜色与滤片）
        /// </summary>
        public CaptureParam CaptureParam
        {
            get { return _captureParam; }
        }

        public uint ErrType
        {
            get { return _errType; }
        }

        /// <summary>
        /// 亮度的归一化均方误差：各灯点亮度与平均亮度之比减一的平方的平均
        /// </summary>
        public double NMSE
        {
            // e.g. lamp brightnesses 90, 100 and 110 with mean 100 give ratios minus one of −0.1,
            // 0 and 0.1, and NMSE (0.01 + 0 + 0.01) / 3 ≈ 0.0067.
            get { return _nmse; }
        }
    }

    /// <summary>
    /// 灯点位置已确定
    /// </summary>
    public class LocationPointRectEventArgs : EventArgs
    {
    }

    /// <summary>
    /// 单色采集分析进度
    /// </summary>
    public class ProcessStepInfoEventArgs : EventArgs
    {
    }
}
