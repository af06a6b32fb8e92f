/*
 * Hosts a ColorGamut chart in a fixed-size dialog and passes the chromaticity points the chart
 * reports on to the form's own subscribers. Callers set ChromaList, ListLxy, XIndex and YIndex
 * before the form loads, and the Load handler hands them to the chart and redraws it. ReloadLang
 * swaps the UI text and picks a font from the resource file name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Nova.Control.ColorGamut;
using Nova.Correct.ComputeCommon;
using Nova.Correct.Base;
using Nova.Resource.Language;
using Nova.Correct.Log;

namespace Nova.Control.Correct.AdjustmentTarget
{
    /// <summary>
    /// Carries a TargetGamutInfo that is fixed at construction and exposed read-only.
    /// </summary>
    public class TargetColorGamutEventArgs : EventArgs
    {
        private TargetGamutInfo _targetGamutInfo;

        public TargetGamutInfo TargetGamutInfo
        {
            get
            {
                return _targetGamutInfo;
            }
        }

        public TargetColorGamutEventArgs(TargetGamutInfo targetGamutInfo)
        {
            _targetGamutInfo = targetGamutInfo;
        }
    }

    public class frmAdvancedChromaImg : Form
    {
        private IContainer components = null;
        private Nova.Control.ColorGamut.ColorGamut colorGamut;
        private System.Windows.Forms.Label label_TriangleTip;
        List<ColorTriangleObject> _chromaList;

        public List<ColorTriangleObject> ChromaList
        {
            get { return _chromaList; }
            set { _chromaList = value; }
        }

        private List<float[]> _listLxy = null;

        public List<float[]> ListLxy
        {
            get { return _listLxy; }
            set { _listLxy = value; }
        }

        private int xIndex;

        public int XIndex
        {
            get { return xIndex; }
            set { xIndex = value; }
        }

        private int yIndex;

        public int YIndex
        {
            get { return yIndex; }
            set { yIndex = value; }
        }

        public frmAdvancedChromaImg()
        {
            this.InitializeComponent();
            // This must come after InitializeComponent, because colorGamut is created there and is
            // null before that call.
            colorGamut.AddCxCyPointEvent += new Nova.Control.ColorGamut.ColorGamut.AddCxCyPointEventHandler(this.colorGamut_AddCxCyPointEvent);
        }

        private void colorGamut_AddCxCyPointEvent(object sender, AddCxCyPointEventArgs Args)
        {
            OnAddCxCyPointEvent(sender, Args);
        }

        private void frmAdvancedChromaImg_Load(object sender, EventArgs e)
        {
            // Values set before Load reach the chart here; this code does not push later changes
            // to the chart.
            colorGamut.XIndex = xIndex;
            colorGamut.YIndex = YIndex;
            colorGamut.ListLxy = _listLxy;
            colorGamut.ChromaList = _chromaList;
            // Overrides the designer's IsMoveWhite = true, so the white point cannot be moved in
            // this dialog.
            colorGamut.IsMoveWhite = false;
            
            colorGamut.RefreshArea();
        }

        public void ReloadLang(string langResFile)
        {
            // A null or empty name returns early and leaves the text and fonts unchanged.
            if (string.IsNullOrEmpty(langResFile))
            {
                return;
            }

            Hashtable langMap = null;

            //多语言切换
            MultiLanguageUtils.UpdateLanguage(langResFile, this);                                                  //UI控件
            MultiLanguageUtils.ReadLanguageResource(langResFile, "frmAdvancedChromaImg_String", ref langMap);       //信息传递

            // This is a case-insensitive substring test on the whole string. A name such as
            // "lang_ru.xml" selects Arial 8.5, and any name without "ru" gets the 9-point font.
            if (langResFile.ToLower().Contains("ru"))
            {
                this.Font = new Font("Arial", 8.5f);
                label_TriangleTip.Font = new Font("Arial", 8.5f);
            }
            else
            {
                this.Font = new Font("宋体", 9);
                label_TriangleTip.Font = new Font("宋体", 9);
            }
        }

        public delegate void AddCxCyPointEventHandler(object sender, AddCxCyPointEventArgs Args);

        public event AddCxCyPointEventHandler AddCxCyPointEvent;

        private void OnAddCxCyPointEvent(object sender, AddCxCyPointEventArgs Args)
        {
            // With no subscribers the incoming point is dropped.
            if (AddCxCyPointEvent != null)
            {
                AddCxCyPointEventArgs e = new AddCxCyPointEventArgs();

                // Only these four colours are copied. Any other LedColor value leaves e.LedColor
                // at its default.
                switch (Args.LedColor)
                {
                    case LEDColorType.Red:
                        e.LedColor = LEDColorType.Red;
                        break;
                    case LEDColorType.Green:
                        e.LedColor = LEDColorType.Green;
                        break;
                    case LEDColorType.Blue:
                        e.LedColor = LEDColorType.Blue;
                        break;
                    case LEDColorType.White:
                        e.LedColor = LEDColorType.White;
                        break;
                }

                e.LedCx = Args.LedCx;
                e.LedCy = Args.LedCy;
                // The sender passed on is the chart control that raised the original event, not
                // this form.
                AddCxCyPointEvent(sender, e);
            }
        }

        /// <summary>
        /// Releases the designer's component container before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Places the 512x512 chart at the origin, with the tip label below it at y=525, in a
        /// 507x550 client area. The Load handler is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.colorGamut = new Nova.Control.ColorGamut.ColorGamut();
            this.label_TriangleTip = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // colorGamut
            // 
            this.colorGamut.BigCircle = 12F;
            this.colorGamut.CommonColorT = new int[0];
            this.colorGamut.DragType = Nova.Control.ColorGamut.ColorGamut.ControlDragType.None;
            this.colorGamut.IsDrawBlackBodyLine = true;
            this.colorGamut.IsDrawColorTempertureValue = false;
            this.colorGamut.IsDrawRectCoordinateSystem = true;
            this.colorGamut.IsDrawWavelength = true;
            this.colorGamut.IsMoveWhite = true;
            this.colorGamut.ListLxy = null;
            this.colorGamut.Location = new System.Drawing.Point(0, 0);
            this.colorGamut.MagnificationTimes = 1F;
            this.colorGamut.MaxMultiple = 1.5F;
            this.colorGamut.MixMultiple = 0.5F;
            this.colorGamut.MouserHoverColor = System.Drawing.Color.White;
            this.colorGamut.MultiplyingPower = 0.1F;
            this.colorGamut.Name = "colorGamut";
            this.colorGamut.SetFunctionKey = Nova.Control.ColorGamut.ColorGamut.FunctionKeyShortcuts.None;
            this.colorGamut.Size = new System.Drawing.Size(512, 512);
            this.colorGamut.SmallCircle = 6F;
            this.colorGamut.TabIndex = 238;
            this.colorGamut.XIndex = 0;
            this.colorGamut.YIndex = 0;
            // 
            // label_TriangleTip
            // 
            this.label_TriangleTip.AutoSize = true;
            this.label_TriangleTip.Location = new System.Drawing.Point(6, 525);
            this.label_TriangleTip.Name = "label_TriangleTip";
            this.label_TriangleTip.Size = new System.Drawing.Size(329, 12);
            this.label_TriangleTip.TabIndex = 239;
            this.label_TriangleTip.Text = "说明：白色三角形表示原始色域，黑色三角形代表目标色域！";
            // 
            // frmAdvancedChromaImg
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(507, 550);
            this.Controls.Add(this.label_TriangleTip);
            this.Controls.Add(this.colorGamut);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAdvancedChromaImg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "色域";
            this.Load += new System.EventHandler(this.frmAdvancedChromaImg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
