/*
 * Finds the four corners of a bright quadrilateral in an 8-bit grayscale image. LocateRect first
 * asks OtsuThreshold for a brightness split. It then scans every pixel once, using IsLit and
 * HasLitNeighbour to skip dark pixels and isolated bright ones, and keeps the pixels with the
 * extreme x+y and x−y values as the corners.
 */
using System.Drawing;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 在灰度图中定位发光区域的四个角点
    /// </summary>
    public static class LocateRectDealing
    {
        /// <summary>
        /// 亮、暗两类灰度至少相差的级数，否则认为图中没有发光区域
        /// </summary>
        private const int MINCONTRAST = 16;

        /// <summary>
        /// 定位发光区域（大致水平放置的四边形）的四个角点，依次为左上、右上、右下、左下。
        /// 用大津法求亮暗分界，忽略孤立的亮点，左上/右下为 x+y 最小/最大的亮点，右上/左下为 x-y 最大/最小的亮点。
        /// </summary>
        /// <returns>0 成功；找不到发光区域时为 ErrorType.LocateRectError，rectPoint 不变</returns>
        public static uint LocateRect(byte[] grayData, int width, int height, ref Point[] rectPoint)
        {
            // grayData must hold at least width × height bytes in row-major order; only that many
            // are read.
            int threshold = OtsuThreshold(grayData, width * height);
            if (threshold < 0)
            {
                return (uint)ErrorType.LocateRectError;
            }
            Point leftTop = Point.Empty, rightTop = Point.Empty, rightBottom = Point.Empty, leftBottom = Point.Empty;
            int minSum = int.MaxValue, maxSum = int.MinValue, maxDiff = int.MinValue, minDiff = int.MaxValue;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (!IsLit(grayData, width, height, x, y, threshold) || !HasLitNeighbour(grayData, width, height, x, y, threshold))
                    {
                        continue;
                    }
                    // Comparisons are strict, so on ties the first pixel in row-major order wins.
                    // For a lit block from (2, 3) to (9, 7): leftTop is (2, 3) with sum 5,
                    // rightBottom is (9, 7) with sum 16, rightTop is (9, 3) with difference 6, and
                    // leftBottom is (2, 7) with difference −5.
                    if (x + y < minSum)
                    {
                        minSum = x + y;
                        leftTop = new Point(x, y);
                    }
                    if (x + y > maxSum)
                    {
                        maxSum = x + y;
                        rightBottom = new Point(x, y);
                    }
                    if (x - y > maxDiff)
                    {
                        maxDiff = x - y;
                        rightTop = new Point(x, y);
                    }
                    if (x - y < minDiff)
                    {
                        minDiff = x - y;
                        leftBottom = new Point(x, y);
                    }
                }
            }
            // minSum still at int.MaxValue means no pixel qualified; the check also fails when
            // opposite corners coincide, so a collapsed result is never returned as a shape.
            if (minSum == int.MaxValue || rightTop == leftBottom || leftTop == rightBottom)
            {
                return (uint)ErrorType.LocateRectError;
            }
            rectPoint = new Point[] { leftTop, rightTop, rightBottom, leftBottom };
            return 0;
        }

        private static bool IsLit(byte[] grayData, int width, int height, int x, int y, int threshold)
        {
            return x >= 0 && y >= 0 && x < width && y < height && grayData[y * width + x] > threshold;
        }

        /// <summary>
        /// Uses only the four edge neighbours, so a lit pixel that touches others only diagonally
        /// counts as isolated.
        /// </summary>
        private static bool HasLitNeighbour(byte[] grayData, int width, int height, int x, int y, int threshold)
        {
            return IsLit(grayData, width, height, x - 1, y, threshold) || IsLit(grayData, width, height, x + 1, y, threshold)
                || IsLit(grayData, width, height, x, y - 1, threshold) || IsLit(grayData, width, height, x, y + 1, threshold);
        }

        /// <summary>
        /// 大津法阈值（灰度大于阈值为亮）；对比度不足时返回 -1
        /// </summary>
        private static int OtsuThreshold(byte[] grayData, int count)
        {
            long[] histogram = new long[256];
            int min = 255, max = 0;
            for (int i = 0; i < count; i++)
            {
                histogram[grayData[i]]++;
                if (grayData[i] < min)
                {
                    min = grayData[i];
                }
                if (grayData[i] > max)
                {
                    max = grayData[i];
                }
            }
            // Fewer than MINCONTRAST grey levels between the darkest and brightest pixel means
            // there is no usable split. A range of 40..50 is rejected, while 40..56 is accepted.
            if (max - min < MINCONTRAST)
            {
                return -1;
            }
            long total = 0;
            for (int level = 0; level < 256; level++)
            {
                total += level * histogram[level];
            }
            long darkCount = 0, darkTotal = 0;
            double bestVariance = -1;
            int threshold = min;
            // Each candidate level puts pixels ≤ level in the dark class. The score is
            // darkCount·brightCount·(difference of the class means)², which is proportional to the
            // between-class variance, and only a strictly larger score moves the threshold. With
            // half the pixels at 10 and half at 200, level 10 scores first and every higher level
            // below 200 ties with it, so the threshold is 10 and IsLit treats 200 as lit.
            for (int level = min; level < max; level++)
            {
                darkCount += histogram[level];
                darkTotal += level * histogram[level];
                long brightCount = count - darkCount;
                if (darkCount == 0 || brightCount == 0)
                {
                    continue;
                }
                double darkMean = (double)darkTotal / darkCount;
                double brightMean = (double)(total - darkTotal) / brightCount;
                double variance = (double)darkCount * brightCount * (darkMean - brightMean) * (darkMean - brightMean);
                if (variance > bestVariance)
                {
                    bestVariance = variance;
                    threshold = level;
                }
            }
            return threshold;
        }
    }
}
