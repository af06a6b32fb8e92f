using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LCT3Lib;
using Nova.CameraCtrl;
using PreviewSession = Nova.Correct.Program.PreviewSession;
using Nova.Correct.Base;
using Xunit;

public class PreviewFormTests
{
    private const int W = 64, H = 48;

    /// <summary>A camera frame: LED dots every 4 pixels over the middle of the picture (less inset pixels each side), peaking at peak.</summary>
    private static ushort[] Dots(ushort peak, int inset = 0)
    {
        ushort[] frame = new ushort[W * H];
        for (int y = 8 + inset; y < 40 - inset; y += 4)
            for (int x = 8 + inset; x < 56 - inset; x += 4)
                frame[y * W + x] = peak;
        return frame;
    }

    /// <summary>
    /// The preview host analyses a frame with clipped dots and one without (of a fitting imaging size);
    /// InitColorView rates them high (in red) and normal (saturation and size no longer red after the
    /// N/A they started with).
    /// </summary>
    [Fact]
    public void SaturatedFrameRatesHighAndUnsaturatedFrameNormal()
    {
        string folder = Path.Combine(Path.GetTempPath(), "preview-test");
        Directory.CreateDirectory(folder);
        FolderCamera camera = new FolderCamera(folder, false);
        PreviewSession session = new PreviewSession(new InMemoryCorrection(W, H), camera, camera,
            new[] { "300" }, null, folder, folder, 2, 1);
        DataGridView grid = (DataGridView)session.Form.Controls.Find("dataGridView_saturationAnalyse", true)[0];

        session.Analyse(LEDColorType.Red, Dots(65535), W, H);
        session.Analyse(LEDColorType.Green, Dots(40000, 6), W, H);

        Assert.Equal("偏高(125)", grid["Result", 0].Value);
        Assert.Equal(Color.Red, grid["Result", 0].Style.ForeColor);
        Assert.Equal("正常(76)", grid["Result", 1].Value);
        Assert.NotEqual(Color.Red, grid["Result", 1].Style.ForeColor);
        Assert.Equal("合适(105)", grid["ImageAreaResult", 1].Value);
        Assert.NotEqual(Color.Red, grid["ImageAreaResult", 1].Style.ForeColor);
        session.Form.Dispose();
    }

    /// <summary>
    /// With real-time analysis ticked, each frame taken for the previewed colour (green) rates its
    /// row without an Analyse click.
    /// </summary>
    [Fact]
    public void RealTimeAnalysisRatesEachFrameOfThePreviewedColour()
    {
        string folder = Path.Combine(Path.GetTempPath(), "preview-rt-test");
        Directory.CreateDirectory(folder);
        ushort[] dots = Dots(40000);
        byte[] header = System.Text.Encoding.ASCII.GetBytes("P5\n" + W + " " + H + "\n65535\n");
        byte[] pgm = new byte[header.Length + 2 * dots.Length];
        header.CopyTo(pgm, 0);
        for (int i = 0; i < dots.Length; i++)
        {
            pgm[header.Length + 2 * i] = (byte)(dots[i] >> 8);
            pgm[header.Length + 2 * i + 1] = (byte)dots[i];
        }
        File.WriteAllBytes(Path.Combine(folder, "green-preview"), pgm);
        FolderCamera camera = new FolderCamera(folder, false);
        PreviewSession session = new PreviewSession(new InMemoryCorrection(W, H), camera, camera,
            new[] { "300" }, null, folder, folder, 2, 1);
        DataGridView grid = (DataGridView)session.Form.Controls.Find("dataGridView_saturationAnalyse", true)[0];
        session.Form.Show();
        ((CheckBox)session.Form.Controls.Find("checkBox_RtAnalysis", true)[0]).Checked = true;

        System.DateTime end = System.DateTime.Now.AddSeconds(15);
        while (!"正常(76)".Equals(grid["Result", 1].Value) && System.DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }

        Assert.Equal("正常(76)", grid["Result", 1].Value);
        session.Form.Close();
        session.Form.Dispose();
    }
}
