using Nova.NVControl;

namespace Nova.Control.Correct.AdjustmentTarget
{
    partial class UCAdjustmentTarget
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCAdjustmentTarget));
            this.label_standardRed = new System.Windows.Forms.Label();
            this.label_standardWhite = new System.Windows.Forms.Label();
            this.label_standardBlue = new System.Windows.Forms.Label();
            this.label_standardGreen = new System.Windows.Forms.Label();
            this.lable_standardCy = new System.Windows.Forms.Label();
            this.lable_standardCx = new System.Windows.Forms.Label();
            this.lable_standardLv = new System.Windows.Forms.Label();
            this.textBox_rLum = new FloatNumberTextbox();
            this.textBox_wCy = new FloatNumberTextbox();
            this.textBox_bLum = new FloatNumberTextbox();
            this.textBox_gCy = new FloatNumberTextbox();
            this.textBox_gLum = new FloatNumberTextbox();
            this.textBox_bCy = new FloatNumberTextbox();
            this.textBox_wLum = new FloatNumberTextbox();
            this.textBox_rCy = new FloatNumberTextbox();
            this.textBox_rCx = new FloatNumberTextbox();
            this.textBox_wCx = new FloatNumberTextbox();
            this.textBox_bCx = new FloatNumberTextbox();
            this.textBox_gCx = new FloatNumberTextbox();
            this.btn_chroma = new System.Windows.Forms.Button();
            this.crystalButton_tool = new CrystalButton();
            this.label_ColorTemperature = new System.Windows.Forms.Label();
            this.textBox_ColorTemperature = new FloatNumberTextbox();
            this.checkBox_EnableColorTemperature = new System.Windows.Forms.CheckBox();
            this.trackBar_ColorTemperature = new System.Windows.Forms.TrackBar();
            this.linkLabel_5000 = new System.Windows.Forms.LinkLabel();
            this.linkLabel_9300 = new System.Windows.Forms.LinkLabel();
            this.linkLabel_6500 = new System.Windows.Forms.LinkLabel();
            this.label_lumRecommendation = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_ColorTemperature)).BeginInit();
            this.SuspendLayout();
            // 
            // label_standardRed
            // 
            this.label_standardRed.AutoEllipsis = true;
            this.label_standardRed.Location = new System.Drawing.Point(9, 34);
            this.label_standardRed.Name = "label_standardRed";
            this.label_standardRed.Size = new System.Drawing.Size(41, 19);
            this.label_standardRed.TabIndex = 213;
            this.label_standardRed.Text = "红色";
            // 
            // label_standardWhite
            // 
            this.label_standardWhite.AutoEllipsis = true;
            this.label_standardWhite.Location = new System.Drawing.Point(9, 136);
            this.label_standardWhite.Name = "label_standardWhite";
            this.label_standardWhite.Size = new System.Drawing.Size(41, 20);
            this.label_standardWhite.TabIndex = 214;
            this.label_standardWhite.Text = "白色";
            // 
            // label_standardBlue
            // 
            this.label_standardBlue.AutoEllipsis = true;
            this.label_standardBlue.Location = new System.Drawing.Point(9, 104);
            this.label_standardBlue.Name = "label_standardBlue";
            this.label_standardBlue.Size = new System.Drawing.Size(41, 20);
            this.label_standardBlue.TabIndex = 215;
            this.label_standardBlue.Text = "蓝色";
            // 
            // label_standardGreen
            // 
            this.label_standardGreen.AutoEllipsis = true;
            this.label_standardGreen.Location = new System.Drawing.Point(9, 68);
            this.label_standardGreen.Name = "label_standardGreen";
            this.label_standardGreen.Size = new System.Drawing.Size(41, 20);
            this.label_standardGreen.TabIndex = 216;
            this.label_standardGreen.Text = "绿色";
            // 
            // lable_standardCy
            // 
            this.lable_standardCy.AutoSize = true;
            this.lable_standardCy.Location = new System.Drawing.Point(216, 8);
            this.lable_standardCy.Name = "lable_standardCy";
            this.lable_standardCy.Size = new System.Drawing.Size(17, 12);
            this.lable_standardCy.TabIndex = 217;
            this.lable_standardCy.Text = "Cy";
            // 
            // lable_standardCx
            // 
            this.lable_standardCx.AutoSize = true;
            this.lable_standardCx.Location = new System.Drawing.Point(152, 8);
            this.lable_standardCx.Name = "lable_standardCx";
            this.lable_standardCx.Size = new System.Drawing.Size(17, 12);
            this.lable_standardCx.TabIndex = 218;
            this.lable_standardCx.Text = "Cx";
            // 
            // lable_standardLv
            // 
            this.lable_standardLv.AutoEllipsis = true;
            this.lable_standardLv.Location = new System.Drawing.Point(56, 4);
            this.lable_standardLv.Name = "lable_standardLv";
            this.lable_standardLv.Size = new System.Drawing.Size(70, 21);
            this.lable_standardLv.TabIndex = 219;
            this.lable_standardLv.Text = "亮度";
            this.lable_standardLv.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox_rLum
            // 
            this.textBox_rLum.Location = new System.Drawing.Point(56, 32);
            this.textBox_rLum.MaxLength = 7;
            this.textBox_rLum.Name = "textBox_rLum";
            this.textBox_rLum.Size = new System.Drawing.Size(70, 21);
            this.textBox_rLum.TabIndex = 220;
            this.textBox_rLum.Text = "900";
            this.textBox_rLum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_rLum.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_rLum_Validating);
            this.textBox_rLum.Validated += new System.EventHandler(this.textBox_rLum_Validated);
            // 
            // textBox_wCy
            // 
            this.textBox_wCy.Location = new System.Drawing.Point(195, 134);
            this.textBox_wCy.Name = "textBox_wCy";
            this.textBox_wCy.ReadOnly = true;
            this.textBox_wCy.Size = new System.Drawing.Size(65, 21);
            this.textBox_wCy.TabIndex = 231;
            this.textBox_wCy.Text = "0.3267";
            this.textBox_wCy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_wCy.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_wCy_Validating);
            this.textBox_wCy.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_bLum
            // 
            this.textBox_bLum.Location = new System.Drawing.Point(56, 99);
            this.textBox_bLum.MaxLength = 7;
            this.textBox_bLum.Name = "textBox_bLum";
            this.textBox_bLum.Size = new System.Drawing.Size(70, 21);
            this.textBox_bLum.TabIndex = 221;
            this.textBox_bLum.Text = "300";
            this.textBox_bLum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_bLum.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_rLum_Validating);
            this.textBox_bLum.Validated += new System.EventHandler(this.textBox_rLum_Validated);
            // 
            // textBox_gCy
            // 
            this.textBox_gCy.Location = new System.Drawing.Point(195, 65);
            this.textBox_gCy.Name = "textBox_gCy";
            this.textBox_gCy.Size = new System.Drawing.Size(65, 21);
            this.textBox_gCy.TabIndex = 230;
            this.textBox_gCy.Text = "0.740";
            this.textBox_gCy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_gCy.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_gCy_Validating);
            this.textBox_gCy.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_gLum
            // 
            this.textBox_gLum.Location = new System.Drawing.Point(56, 65);
            this.textBox_gLum.MaxLength = 7;
            this.textBox_gLum.Name = "textBox_gLum";
            this.textBox_gLum.Size = new System.Drawing.Size(70, 21);
            this.textBox_gLum.TabIndex = 222;
            this.textBox_gLum.Text = "1800";
            this.textBox_gLum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_gLum.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_rLum_Validating);
            this.textBox_gLum.Validated += new System.EventHandler(this.textBox_rLum_Validated);
            // 
            // textBox_bCy
            // 
            this.textBox_bCy.Location = new System.Drawing.Point(195, 99);
            this.textBox_bCy.Name = "textBox_bCy";
            this.textBox_bCy.Size = new System.Drawing.Size(65, 21);
            this.textBox_bCy.TabIndex = 229;
            this.textBox_bCy.Text = "0.080";
            this.textBox_bCy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_bCy.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_bCy_Validating);
            this.textBox_bCy.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_wLum
            // 
            this.textBox_wLum.AcceptsTab = true;
            this.textBox_wLum.Location = new System.Drawing.Point(56, 134);
            this.textBox_wLum.Name = "textBox_wLum";
            this.textBox_wLum.ReadOnly = true;
            this.textBox_wLum.Size = new System.Drawing.Size(70, 21);
            this.textBox_wLum.TabIndex = 223;
            this.textBox_wLum.Text = "3000";
            this.textBox_wLum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_wLum.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_wLum_Validating);
            this.textBox_wLum.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_rCy
            // 
            this.textBox_rCy.BackColor = System.Drawing.Color.White;
            this.textBox_rCy.Location = new System.Drawing.Point(195, 32);
            this.textBox_rCy.Name = "textBox_rCy";
            this.textBox_rCy.Size = new System.Drawing.Size(65, 21);
            this.textBox_rCy.TabIndex = 228;
            this.textBox_rCy.Text = "0.300";
            this.textBox_rCy.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_rCy.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_rCy_Validating);
            this.textBox_rCy.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_rCx
            // 
            this.textBox_rCx.Location = new System.Drawing.Point(128, 32);
            this.textBox_rCx.Name = "textBox_rCx";
            this.textBox_rCx.Size = new System.Drawing.Size(65, 21);
            this.textBox_rCx.TabIndex = 224;
            this.textBox_rCx.Text = "0.690";
            this.textBox_rCx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_rCx.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_rCx_Validating);
            this.textBox_rCx.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_wCx
            // 
            this.textBox_wCx.Location = new System.Drawing.Point(128, 134);
            this.textBox_wCx.Name = "textBox_wCx";
            this.textBox_wCx.ReadOnly = true;
            this.textBox_wCx.Size = new System.Drawing.Size(65, 21);
            this.textBox_wCx.TabIndex = 227;
            this.textBox_wCx.Text = "0.3236";
            this.textBox_wCx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_wCx.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_wCx_Validating);
            this.textBox_wCx.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_bCx
            // 
            this.textBox_bCx.Location = new System.Drawing.Point(128, 99);
            this.textBox_bCx.Name = "textBox_bCx";
            this.textBox_bCx.Size = new System.Drawing.Size(65, 21);
            this.textBox_bCx.TabIndex = 225;
            this.textBox_bCx.Text = "0.130";
            this.textBox_bCx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_bCx.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_bCx_Validating);
            this.textBox_bCx.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // textBox_gCx
            // 
            this.textBox_gCx.Location = new System.Drawing.Point(128, 65);
            this.textBox_gCx.Name = "textBox_gCx";
            this.textBox_gCx.Size = new System.Drawing.Size(65, 21);
            this.textBox_gCx.TabIndex = 226;
            this.textBox_gCx.Text = "0.170";
            this.textBox_gCx.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_gCx.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_gCx_Validating);
            this.textBox_gCx.Validated += new System.EventHandler(this.textBox_rCx_Validated);
            // 
            // btn_chroma
            // 
            this.btn_chroma.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_chroma.BackgroundImage")));
            this.btn_chroma.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btn_chroma.Location = new System.Drawing.Point(270, 112);
            this.btn_chroma.Name = "btn_chroma";
            this.btn_chroma.Size = new System.Drawing.Size(65, 44);
            this.btn_chroma.TabIndex = 235;
            this.btn_chroma.UseVisualStyleBackColor = true;
            this.btn_chroma.Click += new System.EventHandler(this.btn_chroma_Click);
            // 
            // crystalButton_tool
            // 
            this.crystalButton_tool.AutoEllipsis = true;
            this.crystalButton_tool.BackColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_tool.BottonActivatedColor = System.Drawing.SystemColors.ActiveCaption;
            this.crystalButton_tool.ButtonBusyBorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.crystalButton_tool.ButtonClickColor = System.Drawing.SystemColors.ActiveCaption;
            this.crystalButton_tool.ButtonCornorRadius = 3;
            this.crystalButton_tool.ButtonFreeBorderColor = System.Drawing.Color.LightSlateGray;
            this.crystalButton_tool.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.crystalButton_tool.ForeColor = System.Drawing.Color.MidnightBlue;
            this.crystalButton_tool.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.crystalButton_tool.IsButtonFoucs = false;
            this.crystalButton_tool.Location = new System.Drawing.Point(270, 63);
            this.crystalButton_tool.Name = "crystalButton_tool";
            this.crystalButton_tool.Size = new System.Drawing.Size(65, 43);
            this.crystalButton_tool.TabIndex = 236;
            this.crystalButton_tool.Text = "辅助工具";
            this.crystalButton_tool.Transparency = 50;
            this.crystalButton_tool.UseVisualStyleBackColor = false;
            this.crystalButton_tool.Click += new System.EventHandler(this.crystalButton_tool_Click);
            // 
            // label_ColorTemperature
            // 
            this.label_ColorTemperature.AutoSize = true;
            this.label_ColorTemperature.Location = new System.Drawing.Point(331, 191);
            this.label_ColorTemperature.Name = "label_ColorTemperature";
            this.label_ColorTemperature.Size = new System.Drawing.Size(11, 12);
            this.label_ColorTemperature.TabIndex = 239;
            this.label_ColorTemperature.Text = "K";
            // 
            // textBox_ColorTemperature
            // 
            this.textBox_ColorTemperature.Enabled = false;
            this.textBox_ColorTemperature.Location = new System.Drawing.Point(269, 187);
            this.textBox_ColorTemperature.Name = "textBox_ColorTemperature";
            this.textBox_ColorTemperature.ReadOnly = true;
            this.textBox_ColorTemperature.Size = new System.Drawing.Size(60, 21);
            this.textBox_ColorTemperature.TabIndex = 238;
            this.textBox_ColorTemperature.Text = "6000";
            this.textBox_ColorTemperature.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_ColorTemperature.Validating += new System.ComponentModel.CancelEventHandler(this.textBox_ColorTemperature_Validating);
            // 
            // checkBox_EnableColorTemperature
            // 
            this.checkBox_EnableColorTemperature.AutoEllipsis = true;
            this.checkBox_EnableColorTemperature.Location = new System.Drawing.Point(11, 161);
            this.checkBox_EnableColorTemperature.Name = "checkBox_EnableColorTemperature";
            this.checkBox_EnableColorTemperature.Size = new System.Drawing.Size(204, 23);
            this.checkBox_EnableColorTemperature.TabIndex = 237;
            this.checkBox_EnableColorTemperature.Text = "启用色温";
            this.checkBox_EnableColorTemperature.UseVisualStyleBackColor = true;
            this.checkBox_EnableColorTemperature.CheckedChanged += new System.EventHandler(this.checkBox_EnableColorTemperature_CheckedChanged);
            this.checkBox_EnableColorTemperature.Click += new System.EventHandler(this.checkBox_EnableColorTemperature_Click);
            // 
            // trackBar_ColorTemperature
            // 
            this.trackBar_ColorTemperature.LargeChange = 1;
            this.trackBar_ColorTemperature.Location = new System.Drawing.Point(3, 187);
            this.trackBar_ColorTemperature.Maximum = 25000;
            this.trackBar_ColorTemperature.Minimum = 1700;
            this.trackBar_ColorTemperature.Name = "trackBar_ColorTemperature";
            this.trackBar_ColorTemperature.Size = new System.Drawing.Size(260, 45);
            this.trackBar_ColorTemperature.TabIndex = 240;
            this.trackBar_ColorTemperature.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_ColorTemperature.Value = 5000;
            this.trackBar_ColorTemperature.Scroll += new System.EventHandler(this.trackBar_ColorTemperature_Scroll);
            // 
            // linkLabel_5000
            // 
            this.linkLabel_5000.AutoSize = true;
            this.linkLabel_5000.Cursor = System.Windows.Forms.Cursors.Hand;
            this.linkLabel_5000.DisabledLinkColor = System.Drawing.SystemColors.Control;
            this.linkLabel_5000.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_5000.Location = new System.Drawing.Point(16, 223);
            this.linkLabel_5000.Name = "linkLabel_5000";
            this.linkLabel_5000.Size = new System.Drawing.Size(29, 12);
            this.linkLabel_5000.TabIndex = 241;
            this.linkLabel_5000.TabStop = true;
            this.linkLabel_5000.Text = "5000";
            this.linkLabel_5000.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_5000_LinkClicked);
            // 
            // linkLabel_9300
            // 
            this.linkLabel_9300.AutoSize = true;
            this.linkLabel_9300.DisabledLinkColor = System.Drawing.SystemColors.Control;
            this.linkLabel_9300.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_9300.Location = new System.Drawing.Point(82, 223);
            this.linkLabel_9300.Name = "linkLabel_9300";
            this.linkLabel_9300.Size = new System.Drawing.Size(29, 12);
            this.linkLabel_9300.TabIndex = 243;
            this.linkLabel_9300.TabStop = true;
            this.linkLabel_9300.Text = "9300";
            this.linkLabel_9300.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_9300_LinkClicked);
            // 
            // linkLabel_6500
            // 
            this.linkLabel_6500.AutoSize = true;
            this.linkLabel_6500.DisabledLinkColor = System.Drawing.SystemColors.Control;
            this.linkLabel_6500.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.linkLabel_6500.Location = new System.Drawing.Point(51, 223);
            this.linkLabel_6500.Name = "linkLabel_6500";
            this.linkLabel_6500.Size = new System.Drawing.Size(29, 12);
            this.linkLabel_6500.TabIndex = 243;
            this.linkLabel_6500.TabStop = true;
            this.linkLabel_6500.Text = "6500";
            this.linkLabel_6500.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_6500_LinkClicked);
            // 
            // label_lumRecommendation
            // 
            this.label_lumRecommendation.Image = ((System.Drawing.Image)(resources.GetObject("label_lumRecommendation.Image")));
            this.label_lumRecommendation.Location = new System.Drawing.Point(41, 207);
            this.label_lumRecommendation.Name = "label_lumRecommendation";
            this.label_lumRecommendation.Size = new System.Drawing.Size(12, 27);
            this.label_lumRecommendation.TabIndex = 244;
            this.label_lumRecommendation.Tag = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(57, 210);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 245;
            this.label1.Tag = "0";
            this.label1.Text = "↑";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(85, 210);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 246;
            this.label2.Tag = "0";
            this.label2.Text = "↑";
            // 
            // UCAdjustmentTarget
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_lumRecommendation);
            this.Controls.Add(this.linkLabel_6500);
            this.Controls.Add(this.linkLabel_9300);
            this.Controls.Add(this.linkLabel_5000);
            this.Controls.Add(this.trackBar_ColorTemperature);
            this.Controls.Add(this.label_ColorTemperature);
            this.Controls.Add(this.textBox_ColorTemperature);
            this.Controls.Add(this.checkBox_EnableColorTemperature);
            this.Controls.Add(this.crystalButton_tool);
            this.Controls.Add(this.btn_chroma);
            this.Controls.Add(this.label_standardRed);
            this.Controls.Add(this.label_standardWhite);
            this.Controls.Add(this.label_standardBlue);
            this.Controls.Add(this.label_standardGreen);
            this.Controls.Add(this.lable_standardCy);
            this.Controls.Add(this.lable_standardCx);
            this.Controls.Add(this.lable_standardLv);
            this.Controls.Add(this.textBox_rLum);
            this.Controls.Add(this.textBox_wCy);
            this.Controls.Add(this.textBox_bLum);
            this.Controls.Add(this.textBox_gCy);
            this.Controls.Add(this.textBox_gLum);
            this.Controls.Add(this.textBox_bCy);
            this.Controls.Add(this.textBox_wLum);
            this.Controls.Add(this.textBox_rCy);
            this.Controls.Add(this.textBox_rCx);
            this.Controls.Add(this.textBox_wCx);
            this.Controls.Add(this.textBox_bCx);
            this.Controls.Add(this.textBox_gCx);
            this.Name = "UCAdjustmentTarget";
            this.Size = new System.Drawing.Size(353, 241);
            this.Load += new System.EventHandler(this.AdjustmentTarget_Load);
            this.Click += new System.EventHandler(this.AdjustmentTarget_Click);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_ColorTemperature)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label_standardRed;
        private System.Windows.Forms.Label label_standardWhite;
        private System.Windows.Forms.Label label_standardBlue;
        private System.Windows.Forms.Label label_standardGreen;
        private System.Windows.Forms.Label lable_standardCy;
        private System.Windows.Forms.Label lable_standardCx;
        private System.Windows.Forms.Label lable_standardLv;
        private FloatNumberTextbox textBox_rLum;
        private FloatNumberTextbox textBox_wCy;
        private FloatNumberTextbox textBox_bLum;
        private FloatNumberTextbox textBox_gCy;
        private FloatNumberTextbox textBox_gLum;
        private FloatNumberTextbox textBox_bCy;
        private FloatNumberTextbox textBox_wLum;
        private FloatNumberTextbox textBox_rCy;
        private FloatNumberTextbox textBox_rCx;
        private FloatNumberTextbox textBox_wCx;
        private FloatNumberTextbox textBox_bCx;
        private FloatNumberTextbox textBox_gCx;
        private System.Windows.Forms.Button btn_chroma;
        private CrystalButton crystalButton_tool;
        private System.Windows.Forms.Label label_ColorTemperature;
        private FloatNumberTextbox textBox_ColorTemperature;
        private System.Windows.Forms.CheckBox checkBox_EnableColorTemperature;
        private System.Windows.Forms.TrackBar trackBar_ColorTemperature;
        private System.Windows.Forms.LinkLabel linkLabel_5000;
        private System.Windows.Forms.LinkLabel linkLabel_9300;
        private System.Windows.Forms.LinkLabel linkLabel_6500;
        private System.Windows.Forms.Label label_lumRecommendation;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
