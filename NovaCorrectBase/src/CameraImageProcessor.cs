using System;
using System.IO;
using System.Text;
using CameraCtrl;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 相机图像读取与灰度转换。图像为二进制 PGM（P5，最大值大于 255 时每点两字节、高位在前）：
    /// 数码相机为 dcraw 输出的 RGGB 拜耳原始数据，滤光轮（QSI）相机为单色数据。
    /// </summary>
    public static class CameraImageProcessor
    {
        /// <summary>
        /// 读取数码相机图像（dcraw 转出的拜耳原始 PGM），颜色须为红、绿、蓝之一
        /// </summary>
        /// <returns>0 成功，否则为 ErrorType 错误码</returns>
        public static uint ReadImage(string filePath, ICameraInfo cameraInfo, LEDColorType ledColorType, out ushort[] imageBuffer)
        {
            imageBuffer = null;
            // White and Yellow are rejected before the file is read, and imageBuffer stays null.
            if (ledColorType != LEDColorType.Red && ledColorType != LEDColorType.Green && ledColorType != LEDColorType.Blue)
            {
                return (uint)ErrorType.TransparentCorrectTypeUnsupported;
            }
            return ReadPgm(filePath, cameraInfo, out imageBuffer);
        }

        /// <summary>
        /// 读取滤光轮（QSI）相机图像，文件名不带扩展名
        /// </summary>
        /// <returns>0 成功，否则为 ErrorType 错误码</returns>
        public static uint ReadImageByQSI(string filePath, ICameraInfo cameraInfo, out ushort[] imageBuffer)
        {
            return ReadPgm(filePath, cameraInfo, out imageBuffer);
        }

        /// <summary>
        /// 拜耳（RGGB）原始数据取出一种颜色转为 8 位灰度图：每个 2×2 单元的四个点都取该单元中此颜色的值
        /// （绿色取两点平均），再按全图最大值拉伸到 0~255
        /// </summary>
        public static byte[] ColorToGray(LEDColorType ledColorType, ushort[] imageBuffer, int width, int height)
        {
            ushort[] plane = new ushort[width * height];
            for (int y = 0; y < height; y++)
            {
                // Clearing the low bit gives the top row of the 2×2 cell; for example, y = 5 gives
                // top 4 and bottom 5.
                int top = y & ~1;
                // With an odd height the last row has no partner. For height 5 and y = 4, bottom
                // is clamped to 4.
                int bottom = Math.Min(top + 1, height - 1);
                for (int x = 0; x < width; x++)
                {
                    int left = x & ~1;
                    int right = Math.Min(left + 1, width - 1);
                    int value;
                    switch (ledColorType)
                    {
                        case LEDColorType.Red:
                            // In RGGB the red value is at the top left and blue at the bottom
                            // right. Green and every other colour fall to the default case.
                            value = imageBuffer[top * width + left];
                            break;
                        case LEDColorType.Blue:
                            value = imageBuffer[bottom * width + right];
                            break;
                        default:
                            // The sum is taken in int, so two values of 65535 do not overflow
                            // before halving.
                            value = (imageBuffer[top * width + right] + imageBuffer[bottom * width + left]) / 2;
                            break;
                    }
                    plane[y * width + x] = (ushort)value;
                }
            }
            return ColorToGrayByQSI(plane, width, height);
        }

        /// <summary>
        /// 单色数据转为 8 位灰度图，按全图最大值拉伸到 0~255
        /// </summary>
        public static byte[] ColorToGrayByQSI(ushort[] imageBuffer, int width, int height)
        {
            int count = width * height;
            int max = 0;
            for (int i = 0; i < count; i++)
            {
                // One bright pixel sets the scale for the whole image.
                max = Math.Max(max, imageBuffer[i]);
            }
            byte[] gray = new byte[count];
            // An all-zero image gives an all-zero result, which avoids dividing by zero.
            if (max == 0)
            {
                return gray;
            }
            for (int i = 0; i < count; i++)
            {
                // Multiplying before dividing keeps precision, and 65535 × 255 fits in an int.
                // With max 1000, a value of 500 gives 127.
                gray[i] = (byte)(imageBuffer[i] * 255 / max);
            }
            return gray;
        }

        /// <summary>
        /// 读取二进制 PGM，尺寸须与相机图像尺寸一致
        /// </summary>
        private static uint ReadPgm(string filePath, ICameraInfo cameraInfo, out ushort[] imageBuffer)
        {
            imageBuffer = null;
            if (!File.Exists(filePath))
            {
                return (uint)ErrorType.ReadImageError;
            }
            byte[] data = File.ReadAllBytes(filePath);
            int position = 0;
            string magic = ReadToken(data, ref position);
            int width, height, maxValue;
            if (magic != "P5"
                || !int.TryParse(ReadToken(data, ref position), out width)
                || !int.TryParse(ReadToken(data, ref position), out height)
                || !int.TryParse(ReadToken(data, ref position), out maxValue)
                || width != cameraInfo.NImageWidth || height != cameraInfo.NImageHeight)
            {
                return (uint)ErrorType.ReadImageError;
            }
            // Skips the single whitespace byte that PGM puts after the maximum value; the pixel
            // data starts right after it.
            position++;
            int bytesPerValue = maxValue > 255 ? 2 : 1;
            int count = width * height;
            // A file shorter than its header claims is rejected, and no partial buffer is
            // returned.
            if (data.Length - position < count * bytesPerValue)
            {
                return (uint)ErrorType.ReadImageError;
            }
            imageBuffer = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                imageBuffer[i] = bytesPerValue == 2
                    ? (ushort)((data[position + 2 * i] << 8) | data[position + 2 * i + 1])
                    : data[position + i];
            }
            return 0;
        }

        /// <summary>
        /// PGM 头中的下一个字段（跳过空白与 # 注释）
        /// </summary>
        private static string ReadToken(byte[] data, ref int position)
        {
            while (position < data.Length && (char.IsWhiteSpace((char)data[position]) || data[position] == '#'))
            {
                // A '#' comment runs to the end of its line, and the newline is then skipped as
                // whitespace.
                if (data[position] == '#')
                {
                    while (position < data.Length && data[position] != '\n')
                    {
                        position++;
                    }
                }
                else
                {
                    position++;
                }
            }
            int start = position;
            while (position < data.Length && !char.IsWhiteSpace((char)data[position]))
            {
                position++;
            }
            // At the end of the data this yields an empty token, which then fails to parse.
            return Encoding.ASCII.GetString(data, start, position - start);
        }
    }
}
