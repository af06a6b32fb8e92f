/*
 * Defines a WinForms user control for setting an adjustment target, together with the delegate and
 * enum types that go with it. The control is enabled by assigning MeasureGamutInfo and disabled by
 * ClearValue, so callers switch its availability through these two members. The MeasureGamutInfo
 * setter takes the measured red, green and blue luminance and chromaticity, derives the white
 * point through CommonMethod, and writes it back into the stored gamut object. InitializeComponent
 * builds the layout, including four attenuation scroll bars that start at 20 of 80 next to labels
 * reading "20%". ReloadLanguage only records the language file path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Nova.Correct.ComputeCommon;
using Nova.Correct.Base;
using Nova.Resource.Language;
using Nova.Control.ColorGamut;

namespace Nova.Control.Correct.AdjustmentTarget
{
    /// <summary>
    /// 目标设置的回调函数
    /// </summary>
    public delegate void TargetColorGamutHandler(object sender, TargetColorGamutEventArgs args);
    public enum TargetSetMode
    {
        WhiteFirst = 0,   //白场优先
        RGBFirst = 1,   //基色优先
    }

    public delegate void ChromaSacrificeEventHandler(object sender, ChromaSacrificeEventArgs Args);
    public delegate void LumAttenuationEventHandler(object sender, LumAttenuationEventArgs Args);
    /// <summary>
    /// UnKown is 0, so a field or array element of this type that is never assigned reads as UnKown
    /// rather than None. The assigned levels run from 0x01 to 0x04.
    /// </summary>
    public enum ChromaSacrificeType
    {
        UnKown = 0x00,
        ///<summary>
        ///不牺牲，按照标准色域计算，如果能力不够调整失败
        ///</summary>
        None = 0x01,
        ///<summary>
        ///低，色域偏小，但能量最强
        ///</summary>
        Low = 0x02,
        ///<summary>
        ///中，色域大，能量中等
        ///</summary>
        Middle = 0x03,
        ///<summary>
        ///高，色域最大 ，能量最弱
        ///</summary>
        High = 0x04
    }

    public class UCAdjustmentTargetCabinet1 : System.Windows.Forms.UserControl
    {
        private Label label_standardRed;
        private Label label_standardWhite;
        private Label label_standardBlue;
        private Label label_standardGreen;
        private GroupBox groupBox_lumAttenuation;
        private CheckBox checkBox_syn;
        /// <summary>
        /// In InitializeComponent this bar and the other three are given Maximum 80, LargeChange 1
        /// and Value 20. WinForms lets the user reach Maximum - LargeChange + 1, which here is 80.
        /// </summary>
        private HScrollBar hScrollBar_redAttennuation;
        private HScrollBar hScrollBar_greenAttennuation;
        private Label label_redAttennuation;
        private Label label_greenBrightness;
        private Label label_redBrightness;
        private Label label_greenAttennuation;
        private Label label_blueAttennuation;
        private HScrollBar hScrollBar_blueAttennuation;
        private Label label_blueBrightness;
        private Nova.Control.Panel.SeperatePanel seperatePanel2;
        private Nova.Control.Panel.SeperatePanel seperatePanel1;
        private Label label4;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private Label label5;
        private HScrollBar hScrollBar1;
        private bool _ReCompute = false;
        private CommonMethod commonMethod = new CommonMethod();
        private double _dWCx = 0;
        private double _dWCy = 0;
        private double _dTempruature = 0;

        /// <summary>
        /// Field initializers run before the constructor body, so each control instance creates
        /// these two forms before InitializeComponent builds its own child controls.
        /// </summary>
        frmAdvancedChromaImg frmAdvancedChromaImg = new frmAdvancedChromaImg();
        frmLuminanceAdjust frmLuminanceAdjust = new frmLuminanceAdjust();

        private string strLanResFile = "";
        /// <summary>
        /// Starts as a fresh object, so the getter has a value to return even before the setter is
        /// first used.
        /// </summary>
        TargetGamutInfo _measureGamutInfo = new TargetGamutInfo();

        private bool _isEnableTemprature = false;
        private bool _isSetChrama = true;

        private bool _isAdjustToolDisplay = true;

        // 构造
        public UCAdjustmentTargetCabinet1()
        {
            // 设计器支持所必需的
            InitializeComponent();
        }

        public TargetGamutInfo MeasureGamutInfo
        {   
            get
            {
                return _measureGamutInfo;
            }
            set
            {
                // The object just assigned is kept, and its W fields are then overwritten below.
                // The getter therefore returns the derived white point, not whatever W values the
                // caller supplied.
                _measureGamutInfo = value;

                //计算得到白场
                double dLum = 0, dXCx = 0, dYCy = 0;
                // Uses all three primaries' luminance and x,y coordinates to produce a white
                // luminance and chromaticity. The results come back as doubles through the ref
                // parameters and are narrowed to float for storage.
                commonMethod.RGBCxCyToWhiteCxCy(_measureGamutInfo.RLum, _measureGamutInfo.RCx, _measureGamutInfo.RCy, _measureGamutInfo.GLum, _measureGamutInfo.GCx, 
                   _measureGamutInfo.GCy, _measureGamutInfo.BLum, _measureGamutInfo.BCx, _measureGamutInfo.BCy, ref dLum, ref dXCx, ref dYCy);
                _measureGamutInfo.WLum = (float)dLum;
                _measureGamutInfo.WCx = (float)dXCx;
                _measureGamutInfo.WCy = (float)dYCy;
                
                // Pairs with ClearValue, which disables the control. Assigning a gamut is what
                // makes the control usable again.
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Plain storage with no side effect on the layout. The default is false.
        /// </summary>
        public bool IsEnableTemprature
        {
            get
            {
                return _isEnableTemprature;
            }
            set
            {
                _isEnableTemprature = value;             
            }
        }

        /// <summary>
        /// Plain storage. The default is true.
        /// </summary>
        public bool IsSetChrama
        {
            get
            {
                return _isSetChrama;
            }
            set
            {
                _isSetChrama = value;

            }
        }

        /// <summary>
        /// Plain storage. The default is true.
        /// </summary>
        public bool IsAdjustToolDisplay
        {
            get
            {
                return _isAdjustToolDisplay;
            }
            set
            {
                _isAdjustToolDisplay = value;
            }
        }


        #region 公共函数

        /// <summary>
        /// 加载多语言
        /// </summary>
        /// <param name="sLanResFile">语言文件</param>
        /// <return>无</return>
        public void ReloadLanguage(string sLanResFile)
        {
            this.strLanResFile = sLanResFile;
            Hashtable myHashtable = null;
            // The loaded table is kept only locally and the returned error string is dropped, so
            // nothing on the control is relabeled here. Only strLanResFile is stored.
            MultiLanguageUtils.ReadLanguageResource(sLanResFile, "UCAdjustmentTarget_String", ref myHashtable);
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        public void ClearValue()
        {
            // 当目标色域DataTable 为Null时需要Disable   
            this.Enabled = false;
        }

        /// <summary>
        /// 设置亮度值显示框背景色
        /// </summary>
        public void SetLumBackColor(LEDColorType ledColor, Color backColor)
        {
        }
        
        /// <summary>
        /// 设置坐标值显示框背景色
        /// </summary>
        public void setCxCyBackColor(LEDColorType ledColor, Color backColor)
        {
        }
        #endregion

        #region 事件
        // 使能色温
        private void checkBox_EnableColorTemperature_Click(object sender, System.EventArgs e)
        {
        }

        // 文本框校验
        private bool textBoxValidating(TextBox textBox, System.ComponentModel.CancelEventArgs e, double max, double min)
        {
            // 校验xy坐标，目标值不能大于白点亮度或小于0

            double value = double.Parse(textBox.Text);
            // Clamps the parsed value into [min, max] and writes it back. For example, with min 0
            // and max 0.8, "0.95" becomes "0.8000" and "-0.1" becomes "0.0000". double.Parse uses
            // the current culture and throws FormatException on non-numeric text. Because the
            // method returns true in every case and never sets e.Cancel, focus is never held in
            // the box.
            bool overflow = false;
            overflow = overflow || value < min;
            if (overflow == true)
            {
                value = min;
            }
            else
            {
                // The max test runs only when the value was not below min. If min is greater than
                // max, a value below min ends up as min.
                overflow = overflow || value > max;
                if (overflow == true)
                {
                    value = max;
                }
            }
            // Values already in range are also reformatted, so "0.3" is rewritten as "0.3000".
            textBox.Text = value.ToString("0.0000");
            return true;
        }

        private void textBox_rCx_Validated(object sender, System.EventArgs e)
        {
        }

        private void textBox_ColorTemperatureValidating()
        {
            //do nothing 
        }

        private void textBox_ColorTemperature_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            textBox_ColorTemperatureValidating();
        }

        private void textBox_wLum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void AdjustmentTarget_Click(object sender, EventArgs e)
        {
        }

        private void AdjustmentTarget_Load(object sender, EventArgs e)
        {
        }

        private void frmLuminanceAdjust_LumAttenuationEvent(object sender, LumAttenuationEventArgs Args)
        {
        }

        private void frmAdvancedChromaImg_AddCxCyPointEvent(object sender, AddCxCyPointEventArgs Args)
        {
        }

        private void textBox_rLum_Validated(object sender, EventArgs e)
        {
        }

        private void btn_chroma_Click(object sender, EventArgs e)
        {
        }

        private void crystalButton_tool_Click(object sender, EventArgs e)
        {
        }

        private void textBox_rLum_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void linkLabel_5000_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void linkLabel_6500_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void linkLabel_9300_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void trackBar_ColorTemperature_Scroll(object sender, EventArgs e)
        {
        }

        private void checkBox_EnableColorTemperature_CheckedChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Holds designer-created components. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        // 清理所有正在使用的资源。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the child controls added in InitializeComponent. It must run
            // whether or not components was null.
            base.Dispose(disposing);
        }

        // 窗体目标初始化   
        private void InitializeComponent()
        {
            this.label_standardRed = new System.Windows.Forms.Label();
            this.label_standardWhite = new System.Windows.Forms.Label();
            this.label_standardBlue = new System.Windows.Forms.Label();
            this.label_standardGreen = new System.Windows.Forms.Label();
            this.groupBox_lumAttenuation = new System.Windows.Forms.GroupBox();
            this.seperatePanel2 = new Nova.Control.Panel.SeperatePanel();
            this.seperatePanel1 = new Nova.Control.Panel.SeperatePanel();
            this.checkBox_syn = new System.Windows.Forms.CheckBox();
            this.label_greenBrightness = new System.Windows.Forms.Label();
            this.label_redBrightness = new System.Windows.Forms.Label();
            this.label_blueBrightness = new System.Windows.Forms.Label();
            this.hScrollBar_redAttennuation = new System.Windows.Forms.HScrollBar();
            this.hScrollBar_greenAttennuation = new System.Windows.Forms.HScrollBar();
            this.label_redAttennuation = new System.Windows.Forms.Label();
            this.label_greenAttennuation = new System.Windows.Forms.Label();
            this.label_blueAttennuation = new System.Windows.Forms.Label();
            this.hScrollBar_blueAttennuation = new System.Windows.Forms.HScrollBar();
            this.label4 = new System.Windows.Forms.Label();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            this.groupBox_lumAttenuation.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_standardRed
            // 
            this.label_standardRed.AutoEllipsis = true;
            this.label_standardRed.Location = new System.Drawing.Point(7, 35);
            this.label_standardRed.Name = "label_standardRed";
            this.label_standardRed.Size = new System.Drawing.Size(41, 19);
            this.label_standardRed.TabIndex = 247;
            this.label_standardRed.Text = "红色";
            // 
            // label_standardWhite
            // 
            this.label_standardWhite.AutoEllipsis = true;
            this.label_standardWhite.Location = new System.Drawing.Point(7, 140);
            this.label_standardWhite.Name = "label_standardWhite";
            this.label_standardWhite.Size = new System.Drawing.Size(41, 20);
            this.label_standardWhite.TabIndex = 248;
            this.label_standardWhite.Text = "白色";
            // 
            // label_standardBlue
            // 
            this.label_standardBlue.AutoEllipsis = true;
            this.label_standardBlue.Location = new System.Drawing.Point(7, 108);
            this.label_standardBlue.Name = "label_standardBlue";
            this.label_standardBlue.Size = new System.Drawing.Size(41, 20);
            this.label_standardBlue.TabIndex = 249;
            this.label_standardBlue.Text = "蓝色";
            // 
            // label_standardGreen
            // 
            this.label_standardGreen.AutoEllipsis = true;
            this.label_standardGreen.Location = new System.Drawing.Point(7, 69);
            this.label_standardGreen.Name = "label_standardGreen";
            this.label_standardGreen.Size = new System.Drawing.Size(41, 20);
            this.label_standardGreen.TabIndex = 250;
            this.label_standardGreen.Text = "绿色";
            // 
            // groupBox_lumAttenuation
            // 
            this.groupBox_lumAttenuation.Controls.Add(this.seperatePanel2);
            this.groupBox_lumAttenuation.Controls.Add(this.seperatePanel1);
            this.groupBox_lumAttenuation.Controls.Add(this.checkBox_syn);
            this.groupBox_lumAttenuation.Controls.Add(this.label_greenBrightness);
            this.groupBox_lumAttenuation.Controls.Add(this.label_redBrightness);
            this.groupBox_lumAttenuation.Controls.Add(this.label_blueBrightness);
            this.groupBox_lumAttenuation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox_lumAttenuation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_lumAttenuation.Location = new System.Drawing.Point(714, 140);
            this.groupBox_lumAttenuation.Name = "groupBox_lumAttenuation";
            this.groupBox_lumAttenuation.Size = new System.Drawing.Size(255, 256);
            this.groupBox_lumAttenuation.TabIndex = 278;
            this.groupBox_lumAttenuation.TabStop = false;
            this.groupBox_lumAttenuation.Text = "辅助调节";
            // 
            // seperatePanel2
            // 
            this.seperatePanel2.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.LeftToRight;
            this.seperatePanel2.GradualStartColor = System.Drawing.Color.Silver;
            this.seperatePanel2.GradualStopColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.seperatePanel2.Location = new System.Drawing.Point(6, 185);
            this.seperatePanel2.Name = "seperatePanel2";
            this.seperatePanel2.SeperateLineHeight = 2;
            this.seperatePanel2.Size = new System.Drawing.Size(231, 19);
            this.seperatePanel2.TabIndex = 268;
            this.seperatePanel2.Text = "色域调整";
            // 
            // seperatePanel1
            // 
            this.seperatePanel1.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.LeftToRight;
            this.seperatePanel1.GradualStartColor = System.Drawing.Color.DarkGray;
            this.seperatePanel1.GradualStopColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.seperatePanel1.Location = new System.Drawing.Point(6, 24);
            this.seperatePanel1.Name = "seperatePanel1";
            this.seperatePanel1.SeperateLineHeight = 2;
            this.seperatePanel1.Size = new System.Drawing.Size(231, 19);
            this.seperatePanel1.TabIndex = 267;
            this.seperatePanel1.Text = "亮度衰减";
            // 
            // checkBox_syn
            // 
            this.checkBox_syn.Location = new System.Drawing.Point(12, 51);
            this.checkBox_syn.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_syn.Name = "checkBox_syn";
            this.checkBox_syn.Size = new System.Drawing.Size(98, 16);
            this.checkBox_syn.TabIndex = 158;
            this.checkBox_syn.Text = "同步";
            this.checkBox_syn.UseVisualStyleBackColor = true;
            // 
            // label_greenBrightness
            // 
            this.label_greenBrightness.AutoSize = true;
            this.label_greenBrightness.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.label_greenBrightness.Location = new System.Drawing.Point(10, 116);
            this.label_greenBrightness.Name = "label_greenBrightness";
            this.label_greenBrightness.Size = new System.Drawing.Size(35, 12);
            this.label_greenBrightness.TabIndex = 155;
            this.label_greenBrightness.Text = "绿色:";
            // 
            // label_redBrightness
            // 
            this.label_redBrightness.AutoSize = true;
            this.label_redBrightness.ForeColor = System.Drawing.Color.Red;
            this.label_redBrightness.Location = new System.Drawing.Point(10, 80);
            this.label_redBrightness.Name = "label_redBrightness";
            this.label_redBrightness.Size = new System.Drawing.Size(35, 12);
            this.label_redBrightness.TabIndex = 142;
            this.label_redBrightness.Text = "红色:";
            // 
            // label_blueBrightness
            // 
            this.label_blueBrightness.AutoSize = true;
            this.label_blueBrightness.ForeColor = System.Drawing.Color.Blue;
            this.label_blueBrightness.Location = new System.Drawing.Point(10, 154);
            this.label_blueBrightness.Name = "label_blueBrightness";
            this.label_blueBrightness.Size = new System.Drawing.Size(35, 12);
            this.label_blueBrightness.TabIndex = 152;
            this.label_blueBrightness.Text = "蓝色:";
            // 
            // hScrollBar_redAttennuation
            // 
            this.hScrollBar_redAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar_redAttennuation.LargeChange = 1;
            this.hScrollBar_redAttennuation.Location = new System.Drawing.Point(48, 33);
            this.hScrollBar_redAttennuation.Maximum = 80;
            this.hScrollBar_redAttennuation.Name = "hScrollBar_redAttennuation";
            this.hScrollBar_redAttennuation.Size = new System.Drawing.Size(184, 18);
            this.hScrollBar_redAttennuation.TabIndex = 151;
            this.hScrollBar_redAttennuation.Value = 20;
            // 
            // hScrollBar_greenAttennuation
            // 
            this.hScrollBar_greenAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar_greenAttennuation.LargeChange = 1;
            this.hScrollBar_greenAttennuation.Location = new System.Drawing.Point(48, 67);
            this.hScrollBar_greenAttennuation.Maximum = 80;
            this.hScrollBar_greenAttennuation.Name = "hScrollBar_greenAttennuation";
            this.hScrollBar_greenAttennuation.Size = new System.Drawing.Size(184, 18);
            this.hScrollBar_greenAttennuation.TabIndex = 157;
            this.hScrollBar_greenAttennuation.Tag = "";
            this.hScrollBar_greenAttennuation.Value = 20;
            // 
            // label_redAttennuation
            // 
            this.label_redAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.label_redAttennuation.AutoSize = true;
            this.label_redAttennuation.Location = new System.Drawing.Point(241, 33);
            this.label_redAttennuation.Name = "label_redAttennuation";
            this.label_redAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_redAttennuation.TabIndex = 148;
            this.label_redAttennuation.Text = "20%";
            // 
            // label_greenAttennuation
            // 
            this.label_greenAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.label_greenAttennuation.AutoSize = true;
            this.label_greenAttennuation.Location = new System.Drawing.Point(241, 67);
            this.label_greenAttennuation.Name = "label_greenAttennuation";
            this.label_greenAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_greenAttennuation.TabIndex = 156;
            this.label_greenAttennuation.Text = "20%";
            // 
            // label_blueAttennuation
            // 
            this.label_blueAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.label_blueAttennuation.AutoSize = true;
            this.label_blueAttennuation.Location = new System.Drawing.Point(241, 106);
            this.label_blueAttennuation.Name = "label_blueAttennuation";
            this.label_blueAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_blueAttennuation.TabIndex = 153;
            this.label_blueAttennuation.Text = "20%";
            // 
            // hScrollBar_blueAttennuation
            // 
            this.hScrollBar_blueAttennuation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar_blueAttennuation.LargeChange = 1;
            this.hScrollBar_blueAttennuation.Location = new System.Drawing.Point(48, 106);
            this.hScrollBar_blueAttennuation.Maximum = 80;
            this.hScrollBar_blueAttennuation.Name = "hScrollBar_blueAttennuation";
            this.hScrollBar_blueAttennuation.Size = new System.Drawing.Size(184, 18);
            this.hScrollBar_blueAttennuation.TabIndex = 154;
            this.hScrollBar_blueAttennuation.Tag = "";
            this.hScrollBar_blueAttennuation.Value = 20;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(61, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 280;
            this.label4.Text = "亮度衰减比例";
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(716, 73);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(83, 16);
            this.radioButton1.TabIndex = 281;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "按比例衰减";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(886, 73);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(83, 16);
            this.radioButton2.TabIndex = 282;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "设置固定值";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(241, 140);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(23, 12);
            this.label5.TabIndex = 281;
            this.label5.Text = "20%";
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Location = new System.Drawing.Point(48, 140);
            this.hScrollBar1.Maximum = 80;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(184, 18);
            this.hScrollBar1.TabIndex = 282;
            this.hScrollBar1.Tag = "";
            this.hScrollBar1.Value = 20;
            // 
            // UCAdjustmentTargetCabinet1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label5);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.groupBox_lumAttenuation);
            this.Controls.Add(this.label_standardBlue);
            this.Controls.Add(this.label_standardGreen);
            this.Controls.Add(this.hScrollBar_redAttennuation);
            this.Controls.Add(this.label_standardWhite);
            this.Controls.Add(this.hScrollBar_greenAttennuation);
            this.Controls.Add(this.label_standardRed);
            this.Controls.Add(this.label_redAttennuation);
            this.Controls.Add(this.label_greenAttennuation);
            this.Controls.Add(this.label_blueAttennuation);
            this.Controls.Add(this.hScrollBar_blueAttennuation);
            this.Name = "UCAdjustmentTargetCabinet1";
            this.Size = new System.Drawing.Size(269, 172);
            this.groupBox_lumAttenuation.ResumeLayout(false);
            this.groupBox_lumAttenuation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
