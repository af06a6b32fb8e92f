/*
 * Computes two exposure checks on a 16-bit single-channel frame. GetSaturation and GetImagingArea
 * both start from PeakLevel, a histogram-based mean of the brightest pixels. GetImagingArea also
 * needs the target box from AnalyzeCameraProportion, so that method is called first. No state is
 * kept between calls.
 */
using System;

namespace Nova.Correct.Saturability
{
    /// <summary>
    /// 相机图像的饱和度与成像大小分析（16 位单色图像，每点一个 ushort，逐行存放）。
    /// 饱和度：图像中最亮的一小部分点（灯点峰值）的平均灰度占目标灰度（满量程的 80%）的百分比，
    /// 100 即正好到目标灰度，灯点削顶（满量程）时为 125。
    /// 成像大小：亮区（不低于峰值灰度 1/4 的点）外接矩形面积占目标区域框面积的百分比。
    /// 没有亮点的图像两者都为 0。
    /// </summary>
    public class SaturabilityAndImagingArea
    {
        /// <summary>
        /// 满量程灰度（16 位相机）
        /// </summary>
        private const int FULLSCALE = ushort.MaxValue;

        /// <summary>
        /// 目标灰度占满量程的比例
        /// </summary>
        private const double TARGETRATIO = 0.8;

        /// <summary>
        /// 取平均的最亮点所占比例（千分之一，至少一个点）
        /// </summary>
        private const double PEAKFRACTION = 0.001;

        /// <summary>
        /// 亮区阈值占峰值灰度的比例
        /// </summary>
        private const double LITRATIO = 0.25;

        /// <summary>
        /// 最小成像区域：屏体按宽高比放满相机图像时的宽和高所乘的比例
        /// </summary>
        private const double MINIMAGINGRATIO = 0.6;

        /// <summary>
        /// 求目标区域框（最小成像区域）：屏体（ledCols×dlpWidth 宽，ledRows×dlpHeight 高）按宽高比
        /// 放满相机图像时的宽和高，乘以最小成像比例。参数无效时目标框为 0×0 并返回 false。
        /// </summary>
        /// <param name="cameraWidth">相机图像宽</param>
        /// <param name="cameraHeight">相机图像高</param>
        /// <param name="ledRows">箱体行数</param>
        /// <param name="ledCols">箱体列数</param>
        /// <param name="dlpHeight">单个箱体高</param>
        /// <param name="dlpWidth">单个箱体宽</param>
        /// <param name="targetWidth">目标区域框宽</param>
        /// <param name="targetHeight">目标区域框高</param>
        public bool AnalyzeCameraProportion(int cameraWidth, int cameraHeight, int ledRows, int ledCols,
            int dlpHeight, int dlpWidth, ref int targetWidth, ref int targetHeight)
        {
            targetWidth = 0;
            targetHeight = 0;
            if (cameraWidth <= 0 || cameraHeight <= 0 || ledRows <= 0 || ledCols <= 0 || dlpHeight <= 0 || dlpWidth <= 0)
            {
                return false;
            }
            double screenWidth = (double)ledCols * dlpWidth;
            double screenHeight = (double)ledRows * dlpHeight;
            // Fits the screen's aspect ratio inside the frame: a 1920×1080 camera and a 2000×1000
            // screen give scale min(0.96, 1.08) = 0.96, so the target is round(2000·0.96·0.6) =
            // 1152 by round(1000·0.96·0.6) = 576.
            double scale = Math.Min(cameraWidth / screenWidth, cameraHeight / screenHeight);
            targetWidth = (int)Math.Round(screenWidth * scale * MINIMAGINGRATIO);
            targetHeight = (int)Math.Round(screenHeight * scale * MINIMAGINGRATIO);
            return true;
        }

        /// <summary>
        /// 图像的饱和度（百分比）：最亮千分之一的点的平均灰度占目标灰度的百分比
        /// </summary>
        public int GetSaturation(ushort[] data, int width, int height)
        {
            double peak = PeakLevel(data, width, height);
            // Divides by 52428, which is 80% of 65535: a peak of 26214 gives 50, and a fully
            // clipped peak of 65535 gives 125.
            return (int)Math.Round(peak * 100 / (FULLSCALE * TARGETRATIO));
        }

        /// <summary>
        /// 图像的成像大小（百分比）：亮区外接矩形面积占目标区域框（targetWidth×targetHeight）面积的百分比；
        /// 目标框为空时为 0
        /// </summary>
        public int GetImagingArea(ushort[] data, int width, int height, int targetWidth, int targetHeight)
        {
            double peak = PeakLevel(data, width, height);
            // PeakLevel returns 0 for null or short data, so reaching the scan means data has
            // width×height entries; with peak > 0 the brightest pixel is at least the peak and so
            // above threshold, and the scan always finds a box.
            if (peak <= 0 || targetWidth <= 0 || targetHeight <= 0)
            {
                return 0;
            }
            double threshold = peak * LITRATIO;
            int left = width, top = height, right = -1, bottom = -1;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (data[y * width + x] >= threshold)
                    {
                        left = Math.Min(left, x);
                        right = Math.Max(right, x);
                        top = Math.Min(top, y);
                        bottom = Math.Max(bottom, y);
                    }
                }
            }
            // The bounds are inclusive, hence the +1: lit pixels spanning x 100..1251 and y
            // 50..625 give 1152×576, which is 100 for the target box above.
            double area = (double)(right - left + 1) * (bottom - top + 1);
            return (int)Math.Round(area * 100 / ((double)targetWidth * targetHeight));
        }

        /// <summary>
        /// 灯点峰值灰度：最亮千分之一（至少一个）点的平均灰度；图像为空时为 0
        /// </summary>
        private static double PeakLevel(ushort[] data, int width, int height)
        {
            int count = width * height;
            if (data == null || count <= 0 || data.Length < count)
            {
                return 0;
            }
            // 灰度直方图，从最亮处往下取够点数
            int[] histogram = new int[FULLSCALE + 1];
            for (int i = 0; i < count; i++)
            {
                histogram[data[i]]++;
            }
            // e.g. a 2000×1000 frame averages its brightest 2000 pixels; frames of fewer than 1000
            // pixels still use one pixel.
            int wanted = Math.Max(1, (int)(count * PEAKFRACTION));
            int taken = 0;
            double sum = 0;
            for (int level = FULLSCALE; level >= 0 && taken < wanted; level--)
            {
                // Takes only as many pixels of a level as are still needed, so ties at the cutoff
                // never push the total past wanted.
                int n = Math.Min(histogram[level], wanted - taken);
                taken += n;
                sum += (double)n * level;
            }
            // The loop always collects exactly wanted pixels, because the histogram holds count
            // pixels and wanted never exceeds count.
            return sum / wanted;
        }
    }
}
