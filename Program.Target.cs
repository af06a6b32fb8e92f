using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Nova.Control.Correct.AdjustmentTarget;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// target [RL Rx Ry GL Gx Gy BL Bx By]: opens the adjustment target control with the measured
        /// red, green and blue luminance and x,y (the control's first values when none are given);
        /// the target starts from them. When the window closes, prints the target.
        /// </summary>
        private static int Target(string[] args)
        {
            float[] measured = { 900f, 0.69f, 0.30f, 1800f, 0.17f, 0.74f, 300f, 0.13f, 0.08f };
            if (args.Length != 0 && args.Length != 9)
            {
                Console.Error.WriteLine("target takes no values or 9: RL Rx Ry GL Gx Gy BL Bx By");
                return 1;
            }
            for (int i = 0; i < args.Length; i++)
            {
                if (!float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out measured[i]) || measured[i] <= 0)
                {
                    Console.Error.WriteLine("Not a positive number: " + args[i]);
                    return 1;
                }
            }

            UCAdjustmentTarget control = new UCAdjustmentTarget();
            control.MeasureGamutInfo = NewGamut(measured);
            control.TargetGamutInfo = NewGamut(measured);
            string language = ConfigurationManager.AppSettings["LanguageFile"];
            if (!string.IsNullOrEmpty(language))
            {
                control.ReloadLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, language));
            }

            TargetForm form = new TargetForm(control);
            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.Run(form);

            TargetGamutInfo target = form.Target;
            Console.WriteLine("Target (luminance, x, y):");
            Console.WriteLine(FormatColor("R", target.RLum, target.RCx, target.RCy));
            Console.WriteLine(FormatColor("G", target.GLum, target.GCx, target.GCy));
            Console.WriteLine(FormatColor("B", target.BLum, target.BCx, target.BCy));
            Console.WriteLine(FormatColor("W", target.WLum, target.WCx, target.WCy));
            return 0;
        }

        private static TargetGamutInfo NewGamut(float[] v)
        {
            TargetGamutInfo info = new TargetGamutInfo();
            info.RLum = v[0];
            info.RCx = v[1];
            info.RCy = v[2];
            info.GLum = v[3];
            info.GCx = v[4];
            info.GCy = v[5];
            info.BLum = v[6];
            info.BCx = v[7];
            info.BCy = v[8];
            return info;
        }

        private static string FormatColor(string name, float lum, float x, float y)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} {1:0.00} {2:0.0000} {3:0.0000}", name, lum, x, y);
        }
    
        /// <summary>
        /// Window holding the control. Asked to close, it first moves the focus off the box being
        /// edited (so that box validates as on a Tab). When that box keeps the focus (its validation
        /// was cancelled), the close is dropped and the window stays open. Else it reads the target,
        /// before Mono's Form validates every child control on close (which would also run the
        /// colour temperature box's handler in RGB-first mode and overwrite the target).
        /// </summary>
        private class TargetForm : Form
        {
            private const int WM_CLOSE = 0x0010;
            private readonly UCAdjustmentTarget _control;
            private readonly Button _focusSink = new Button();

            public TargetGamutInfo Target { get; private set; }

            public TargetForm(UCAdjustmentTarget control)
            {
                _control = control;
                Text = "Adjustment target";
                ClientSize = control.Size;
                FormBorderStyle = FormBorderStyle.FixedSingle;
                MaximizeBox = false;
                StartPosition = FormStartPosition.CenterScreen;
                Controls.Add(control);
                _focusSink.Bounds = new System.Drawing.Rectangle(-10, -10, 1, 1);
                _focusSink.TabStop = false;
                Controls.Add(_focusSink);
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_CLOSE && Target == null)
                {
                    if (!_focusSink.Focus())
                    {
                        return;
                    }
                    Target = _control.GetTargetGamutInfo();
                }
                base.WndProc(ref m);
            }
        }
    }
}
