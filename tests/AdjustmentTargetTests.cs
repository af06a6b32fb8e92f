/*
 * Drives UCAdjustmentTarget the way a user would, inside a shown Form, with the measured and the
 * target gamut both set to sRGB primaries. The tests reach private fields and protected event
 * methods through reflection, by name. Enter types into a box and then raises Validating and
 * Validated. The chart and luminance dialogs are taken from fields of the control and driven
 * through their own scroll and mouse handlers. Each test gets a new form and control, which
 * Dispose throws away.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Nova.Control.ColorGamut;
using Nova.Control.Correct.AdjustmentTarget;
using Xunit;

namespace Nova.Correct.Tests
{
    /// <summary>
    /// UCAdjustmentTarget with its chart and luminance dialogs. Measured primaries are the
    /// sRGB ones with luminances that mix to the D65 white (100, 0.3127, 0.3290).
    /// </summary>
    public class AdjustmentTargetTests : IDisposable
    {
        /// <summary>
        /// Finds instance members of any visibility by name; static members are not found with
        /// these flags.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly Form _form = new Form();
        private readonly UCAdjustmentTarget _uc = new UCAdjustmentTarget();

        public AdjustmentTargetTests()
        {
            // The control is added to the form before its gamuts are set, and the form is shown
            // after that, so the boxes hold the starting values when any test begins.
            _form.Controls.Add(_uc);
            // 21.26 + 71.52 + 7.22 = 100, so the measured and target whites both start at the D65
            // point at luminance 100.
            _uc.MeasureGamutInfo = Srgb(21.26f);
            _uc.TargetGamutInfo = Srgb(21.26f);
            _form.Show();
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        /// <summary>
        /// Only red's luminance varies, so a test can move the white away from D65: 42.52 gives a
        /// sum of 42.52 + 71.52 + 7.22 = 121.26.
        /// </summary>
        private static TargetGamutInfo Srgb(float rLum)
        {
            return new TargetGamutInfo
            {
                RLum = rLum, RCx = 0.64f, RCy = 0.33f,
                GLum = 71.52f, GCx = 0.30f, GCy = 0.60f,
                BLum = 7.22f, BCx = 0.15f, BCy = 0.06f,
            };
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField returns null for a name that isn't there, so a misspelled field ends in a
            // NullReferenceException. T must match the field's type, or the cast throws.
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        private static object Call(object owner, string name, params object[] args)
        {
            // GetMethod throws AmbiguousMatchException if the name has more than one overload at
            // these bindings.
            return owner.GetType().GetMethod(name, Any).Invoke(owner, args);
        }

        private TextBox Box(string name)
        {
            return Field<TextBox>(_uc, name);
        }

        /// <summary>
        /// Types a value into a box and leaves it, as Tab does: Validating, then Validated.
        /// </summary>
        private void Enter(string box, string text)
        {
            TextBox textBox = Box(box);
            textBox.Text = text;
            // OnValidating and OnValidated are protected on Control, so they are looked up on that
            // type and invoked on the box. The CancelEventArgs is thrown away, so OnValidated runs
            // here even when validation cancels.
            typeof(System.Windows.Forms.Control).GetMethod("OnValidating", Any).Invoke(textBox, new object[] { new CancelEventArgs() });
            typeof(System.Windows.Forms.Control).GetMethod("OnValidated", Any).Invoke(textBox, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The boxes take digits, one point and a leading minus only, so a box can still be left
        /// blank or hold a lone "-".
        /// </summary>
        [Theory]
        [InlineData("textBox_rCx", "", false)]
        [InlineData("textBox_rLum", "-", false)]
        [InlineData("textBox_ColorTemperature", "", true)]
        public void BlankOrNonNumericBox_CancelsValidationAndKeepsTheTarget(string name, string text, bool whiteFirst)
        {
            // Only the colour temperature row turns on the white-first mode.
            _uc.IsEnableTemprature = whiteFirst;
            TextBox box = Box(name);
            box.Text = text;
            CancelEventArgs e = new CancelEventArgs();
            // The test keeps its own CancelEventArgs so it can read Cancel after the handler ran;
            // Enter does not return it.
            typeof(System.Windows.Forms.Control).GetMethod("OnValidating", Any).Invoke(box, new object[] { e });

            // A cancelled Validating keeps the box unaccepted. RLum and RCx are still the 21.26
            // and 0.64 from the constructor.
            Assert.True(e.Cancel);
            TargetGamutInfo target = Field<TargetGamutInfo>(_uc, "_targetGamutInfo");
            Assert.Equal(new[] { 21.26f, 0.64f }, new[] { target.RLum, target.RCx });
        }

        [Fact]
        public void RgbFirst_ChangedPrimaryRecomputesWhiteAndTemperature()
        {
            // The target red is doubled, so the target white's luminance is 121.26. Typing 21.26
            // brings the sum back to 100 and the white back to D65.
            _uc.TargetGamutInfo = Srgb(42.52f);
            Enter("textBox_rLum", "21.26");

            Assert.Equal(new[] { "100.00", "0.3127", "0.3290" },
                new[] { Box("textBox_wLum").Text, Box("textBox_wCx").Text, Box("textBox_wCy").Text });
            // A range, not one value, because the correlated colour temperature of D65 is about
            // 6504 K.
            Assert.InRange(int.Parse(Box("textBox_ColorTemperature").Text), 6490, 6520);
            // GetTargetGamutInfo carries the recomputed white as well, not only the text boxes.
            Assert.Equal(0.3127f, _uc.GetTargetGamutInfo().WCx);
        }

        [Fact]
        public void WhiteFirst_TemperatureGivesWhiteAndPrimaryLuminances()
        {
            _uc.IsEnableTemprature = true;
            // In white-first mode the temperature sets the white, and the primary luminances are
            // solved from it.
            Enter("textBox_ColorTemperature", "6500");

            // Planckian locus at 6500 K; luminances solve R+G+B = that white at 100.
            Assert.Equal(new[] { "0.3135", "0.3237" }, new[] { Box("textBox_wCx").Text, Box("textBox_wCy").Text });
            // The three luminances sum to 22.17 + 70.36 + 7.47 = 100.00, the white's luminance.
            Assert.Equal(new[] { "22.17", "70.36", "7.47" },
                new[] { Box("textBox_rLum").Text, Box("textBox_gLum").Text, Box("textBox_bLum").Text });
        }

        [Fact]
        public void UnreachableLuminance_TurnsItsBoxRed()
        {
            // 30 is more than the measured red's 21.26, so the target asks for more red than the
            // panel gave.
            Enter("textBox_rLum", "30");

            Assert.Equal(Color.Red, Box("textBox_rLum").BackColor);
            // Only the box that is out of reach is marked; green keeps its white background.
            Assert.Equal(Color.White, Box("textBox_gLum").BackColor);
        }

        [Fact]
        public void GreenMovedTowardRed_MarksTheRedChannelThatMustMakeUpForIt()
        {
            // The target green needs part of the measured red: the red channel is then over 100%.
            Enter("textBox_gCx", "0.35");

            // The mark goes on the red luminance box, not on the green x box that was edited.
            Assert.Equal(Color.Red, Box("textBox_rLum").BackColor);
            Assert.Equal(Color.White, Box("textBox_gLum").BackColor);
        }

        [Fact]
        public void LuminanceDialogAttenuation_LowersTarget()
        {
            // The luminance dialog is a field of the control, created along with it, not something
            // this test opens.
            frmLuminanceAdjust dialog = Field<frmLuminanceAdjust>(_uc, "frmLuminanceAdjust");
            HScrollBar green = Field<HScrollBar>(dialog, "hScrollBar_greenAttennuation");
            // Value is set before OnScroll is raised, as when a thumb drag ends at 25.
            green.Value = 25;
            typeof(ScrollBar).GetMethod("OnScroll", Any).Invoke(green, new object[] { new ScrollEventArgs(ScrollEventType.ThumbPosition, 25) });

            TargetGamutInfo target = _uc.GetTargetGamutInfo();
            // An attenuation of 25 cuts green to 71.52 × 0.75 = 53.64. The white becomes 21.26 +
            // 53.64 + 7.22 = 82.12.
            Assert.Equal(53.64f, target.GLum);
            Assert.Equal(82.12f, target.WLum);
        }

        [Fact]
        public void LuminanceDialogScroll_OneSliderMovedFromEqualOnesIsNotReportedInSync()
        {
            frmLuminanceAdjust dialog = Field<frmLuminanceAdjust>(_uc, "frmLuminanceAdjust");
            List<bool> synchro = new List<bool>();
            // Collects IsSynchro from every attenuation event the dialog raises.
            dialog.LumAttenuationEvent += (sender, e) => synchro.Add(e.IsSynchro);
            // All three sliders start at 20; a click on red's arrow raises Scroll while its Value is still 20.
            HScrollBar red = Field<HScrollBar>(dialog, "hScrollBar_redAttennuation");
            // Value is left at 20 on purpose. Only the event's NewValue (21) tells of the move.
            typeof(ScrollBar).GetMethod("OnScroll", Any).Invoke(red, new object[] { new ScrollEventArgs(ScrollEventType.SmallIncrement, 21) });

            // Exactly one event, and it is not flagged as in sync even though the three sliders
            // were equal.
            Assert.Equal(new[] { false }, synchro);
        }

        [Fact]
        public void ChartPick_SetsPrimaryXY()
        {
            frmAdvancedChromaImg dialog = Field<frmAdvancedChromaImg>(_uc, "frmAdvancedChromaImg");
            // The dialog's triangles come from the control's own private list builder, so the
            // chart shows the current measured and target gamuts.
            dialog.ChromaList = (List<ColorTriangleObject>)Call(_uc, "GetMeasTargetsTriList");
            dialog.Show();
            ColorGamut chart = Field<ColorGamut>(dialog, "colorGamut");
            // ToClient maps a chromaticity (x, y) to chart pixels. The drag starts on the target
            // green, 0.30, 0.60.
            PointF from = (PointF)Call(chart, "ToClient", 0.30f, 0.60f);
            PointF to = (PointF)Call(chart, "ToClient", 0.25f, 0.65f);

            // Down, move and up as one left-button drag. Positions are rounded to whole pixels, so
            // the asserts below allow ±0.002.
            Call(chart, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(from.X), (int)Math.Round(from.Y), 0));
            Call(chart, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, (int)Math.Round(to.X), (int)Math.Round(to.Y), 0));
            Call(chart, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(to.X), (int)Math.Round(to.Y), 0));
            // Hidden, not closed, because the dialog is a field that the control keeps.
            dialog.Hide();

            TargetGamutInfo target = _uc.GetTargetGamutInfo();
            Assert.InRange(target.GCx, 0.248f, 0.252f);
            Assert.InRange(target.GCy, 0.648f, 0.652f);
            // Red's chromaticity is unchanged by a drag on green.
            Assert.Equal(0.64f, target.RCx);
        }

        [Fact]
        public void LanguageFile_RelabelsTheLuminanceDialog()
        {
            frmLuminanceAdjust dialog = Field<frmLuminanceAdjust>(_uc, "frmLuminanceAdjust");
            // The language file is read from Language/en.ini under the test output folder.
            dialog.ReloadLang(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language", "en.ini"));
            dialog.Show();
            // The combo box is read after Show, while the dialog is open.
            ComboBox sacrifice = Field<ComboBox>(dialog, "comboBox_blueSacrifice");
            dialog.Hide();

            Assert.Equal("Luminance adjustment", dialog.Text);
            Assert.Equal("Sync", Field<CheckBox>(dialog, "checkBox_syn").Text);
            // The item at index 4 is compared through GetItemText, the text the combo box
            // displays.
            Assert.Equal("High", sacrifice.GetItemText(sacrifice.Items[4]));
        }
    }
}
