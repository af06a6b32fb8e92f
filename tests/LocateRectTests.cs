using System;
using System.Drawing;
using System.IO;
using System.Text;
using CameraCtrl;
using Nova.Correct.Base;
using Xunit;

public class LocateRectTests
{
    private class FrameInfo : ICameraInfo
    {
        public int NImageWidth { get; set; }
        public int NImageHeight { get; set; }
    }

    /// <summary>
    /// 16-bit binary PGM of a dark, noisy frame with a bright convex quadrilateral on it.
    /// </summary>
    internal static void WriteQuadPgm(string path, int width, int height, Point[] quad)
    {
        Random random = new Random(1);
        byte[] header = Encoding.ASCII.GetBytes("P5\n" + width + " " + height + "\n65535\n");
        byte[] data = new byte[header.Length + 2 * width * height];
        header.CopyTo(data, 0);
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                bool inside = true;
                for (int i = 0; i < 4; i++)
                {
                    Point a = quad[i], b = quad[(i + 1) % 4];
                    inside &= (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X) >= 0;
                }
                int value = (inside ? 30000 : 800) + random.Next(400);
                int at = header.Length + 2 * (y * width + x);
                data[at] = (byte)(value >> 8);
                data[at + 1] = (byte)value;
            }
        }
        File.WriteAllBytes(path, data);
    }

    [Fact]
    public void LocateRectFindsTheCornersOfABrightQuadrilateral()
    {
        Point[] quad = { new Point(22, 14), new Point(101, 19), new Point(97, 76), new Point(18, 70) };
        string path = Path.Combine(Path.GetTempPath(), "locate-" + Guid.NewGuid().ToString("N"));
        WriteQuadPgm(path, 120, 90, quad);
        FrameInfo info = new FrameInfo { NImageWidth = 120, NImageHeight = 90 };

        ushort[] buffer;
        Assert.Equal(0u, CameraImageProcessor.ReadImageByQSI(path, info, out buffer));
        File.Delete(path);
        byte[] gray = CameraImageProcessor.ColorToGrayByQSI(buffer, info.NImageWidth, info.NImageHeight);
        Point[] corners = new Point[4];
        Assert.Equal(0u, LocateRectDealing.LocateRect(gray, info.NImageWidth, info.NImageHeight, ref corners));

        for (int i = 0; i < 4; i++)
        {
            Assert.InRange(corners[i].X, quad[i].X - 1, quad[i].X + 1);
            Assert.InRange(corners[i].Y, quad[i].Y - 1, quad[i].Y + 1);
        }
    }
}
