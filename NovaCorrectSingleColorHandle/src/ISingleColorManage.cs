/*
 * Declares the contract for capturing and analysing one color or one filter. A caller sets the
 * zone, dot-matrix layout, camera, color and filter, then calls Start; it may Pause and later
 * resume with Start again, and ends with Stop. Progress and the final outcome arrive through the
 * three events. Separate count dictionaries serve digital cameras, keyed by LED color, and
 * filter-wheel cameras, keyed by filter and color.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CameraCtrl;
using Nova.Correct.Application;
using Nova.Correct.Base;
using Nova.Correct.QSISingleColorHandle;
using Nova.Correct.RegularCalibration;

namespace Nova.Correct.SingleColorHandle
{
    /// <summary>
    /// 单色采集分析：按点阵相位拍下一个颜色（一个滤片）的所有图像，测出区域内每个灯点的亮度与面积，
    /// 写入 ZoneCorrectInfo，完成或出错时发出 SingleColorResultEvent
    /// </summary>
    public interface ISingleColorManage : IDisposable
    {
        /// <summary>
        /// Carries the outcome: ErrType 0 means the color finished, and any other value is an error
        /// code.
        /// </summary>
        event SingleColorResultHandler SingleColorResultEvent;
        event LocationPointRectHandler LocationPointRectEvent;
        /// <summary>
        /// Raised after each analysed image.
        /// </summary>
        event ProcessStepInfoHandler ProcessStepInfoEvent;

        /// <summary>
        /// 拍照时是否打开校正（显示带当前系数）
        /// </summary>
        bool IsEnableCalibration { get; set; }
        int LedMoubleHeight { get; set; }
        int LedMoudleWidth { get; set; }
        ICameraInfo CameraInfo { get; set; }
        ConfigInfo Config { get; set; }
        GapInfo GapInfo { get; set; }
        int PartitionRows { get; set; }
        int PartitionCols { get; set; }
        int CurrentPartRow { get; set; }
        int CurrentPartCol { get; set; }
        /// <summary>
        /// 测量的区域，每个像素一个灯点
        /// </summary>
        LedZoneInfo LedZoneInfo { get; set; }
        bool IsMoudleSizeSame { get; set; }
        /// <summary>
        /// 点阵：UintCol×UintRow 个相位，每个相位拍一张
        /// </summary>
        ScreenViewInfo ScreenViewInfo { get; set; }
        VisualAngleInfo VisualAngleInfo { get; set; }
        ZoneCorrectInfo ZoneCorrectInfo { get; set; }
        /// <summary>
        /// 图像保存目录
        /// </summary>
        string FileDirectory { get; set; }
        bool IsHasRectPoint { get; set; }
        /// <summary>
        /// 区域在图像中的四个角点：左上、右上、右下、左下
        /// </summary>
        Point[] RectPoint { get; set; }
        /// <summary>
        /// FilterWheelType and LedColorType together identify the run; the filter-wheel
        /// implementation builds its queue and count key from them on every access, so changing
        /// them mid-run changes that key.
        /// </summary>
        FilterWheelType FilterWheelType { get; set; }
        LEDColorType LedColorType { get; set; }
        /// <summary>
        /// 显示亮度 0~100
        /// </summary>
        int Bright { get; set; }
        /// <summary>
        /// 已收到的拍照结果数（数码相机，按颜色）
        /// </summary>
        Dictionary<LEDColorType, int> CurrentCountDic { get; }
        /// <summary>
        /// 已收到的拍照结果数（滤光轮相机，按滤片与颜色）
        /// </summary>
        Dictionary<CaptureObj, int> CurrentDic { get; }

        /// <summary>
        /// 第一次调用时把各相位的拍照排入采集队列；之后的调用从暂停中恢复
        /// </summary>
        /// <returns>参数不全或采集对象为空时为 false</returns>
        bool Start(bool isPause);
        void Pause();
        /// <summary>
        /// 停止：不再处理拍照结果，也不再发出事件
        /// </summary>
        void Stop();
        void Dispose(bool disposing);
    }
}
