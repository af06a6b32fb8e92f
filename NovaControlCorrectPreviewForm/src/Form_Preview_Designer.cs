/*
 * Declares and lays out the form's two tabs: a live preview panel with zoom bar and number box, a
 * parameter grid and tip images on the first, and color radio buttons over panel1 on the second.
 * The eleven grid columns added here are cleared and replaced at run time by
 * AddColsRowsToDatagridView, so changes to them do not survive form construction. The zoom bar and
 * number box both span 15 to 3200, the percent form of the viewers' 0.15 to 32 zoom range.
 * panel_Color and panel_ share one position and are swapped by the real-time checkbox.
 */
namespace Nova.Control.Correct.PreviewForm
{
    partial class Form_Preview
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes only the designer-owned components; the viewers and bitmaps are released in
            // FormClosing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl_Preview = new System.Windows.Forms.TabControl();
            this.tabPage_Preview = new System.Windows.Forms.TabPage();
            this.groupBox_Tip = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label_NotSynechia = new System.Windows.Forms.Label();
            this.label_Synechia = new System.Windows.Forms.Label();
            this.label_Infor = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numericUpDown_Preview = new System.Windows.Forms.NumericUpDown();
            this.label_Preview = new System.Windows.Forms.Label();
            this.panel_Preview = new System.Windows.Forms.Panel();
            this.trackBar_Preview = new System.Windows.Forms.TrackBar();
            this.label_Tip = new System.Windows.Forms.Label();
            this.groupBox_Param = new System.Windows.Forms.GroupBox();
            this.checkBox_RtAnalysis = new System.Windows.Forms.CheckBox();
            this.dataGridView_saturationAnalyse = new System.Windows.Forms.DataGridView();
            this.Column_color = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_lum = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column_exposure = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column_DisplayLum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_DisplayExposureTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_diaphragm = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.Column_action = new System.Windows.Forms.DataGridViewButtonColumn();
            this.Column_saturation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_result = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_Area = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_View = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel_Color = new System.Windows.Forms.Panel();
            this.radioButton_AnalysisGreen = new System.Windows.Forms.RadioButton();
            this.radioButton_AnalysisBlue = new System.Windows.Forms.RadioButton();
            this.radioButton_AnalysisRed = new System.Windows.Forms.RadioButton();
            this.panel_ = new System.Windows.Forms.Panel();
            this.cbtnAllAuto = new Nova.NVControl.CrystalButton();
            this.rbtnManual = new System.Windows.Forms.RadioButton();
            this.rbtnAuto = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox_imgColorSwitch = new System.Windows.Forms.GroupBox();
            this.label_measImgOperateTips = new System.Windows.Forms.Label();
            this.label_imgColor = new System.Windows.Forms.Label();
            this.radioButton_BlueColor = new System.Windows.Forms.RadioButton();
            this.radioButton_GreenColor = new System.Windows.Forms.RadioButton();
            this.radioButton_RedColor = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox_Preview = new System.Windows.Forms.PictureBox();
            this.tabControl_Preview.SuspendLayout();
            this.tabPage_Preview.SuspendLayout();
            this.groupBox_Tip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Preview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_Preview)).BeginInit();
            this.groupBox_Param.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_saturationAnalyse)).BeginInit();
            this.panel_Color.SuspendLayout();
            this.panel_.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox_imgColorSwitch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl_Preview
            // 
            this.tabControl_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl_Preview.Controls.Add(this.tabPage_Preview);
            this.tabControl_Preview.Controls.Add(this.tabPage2);
            this.tabControl_Preview.Location = new System.Drawing.Point(3, 12);
            this.tabControl_Preview.Name = "tabControl_Preview";
            this.tabControl_Preview.SelectedIndex = 0;
            this.tabControl_Preview.Size = new System.Drawing.Size(1335, 686);
            this.tabControl_Preview.TabIndex = 0;
            // 
            // tabPage_Preview
            // 
            this.tabPage_Preview.BackColor = System.Drawing.Color.AliceBlue;
            this.tabPage_Preview.Controls.Add(this.groupBox_Tip);
            this.tabPage_Preview.Controls.Add(this.groupBox1);
            this.tabPage_Preview.Controls.Add(this.groupBox_Param);
            this.tabPage_Preview.Location = new System.Drawing.Point(4, 22);
            this.tabPage_Preview.Name = "tabPage_Preview";
            this.tabPage_Preview.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage_Preview.Size = new System.Drawing.Size(1327, 660);
            this.tabPage_Preview.TabIndex = 0;
            this.tabPage_Preview.Text = "相机预览";
            // 
            // groupBox_Tip
            // 
            this.groupBox_Tip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Tip.Controls.Add(this.pictureBox2);
            this.groupBox_Tip.Controls.Add(this.pictureBox1);
            this.groupBox_Tip.Controls.Add(this.label_NotSynechia);
            this.groupBox_Tip.Controls.Add(this.label_Synechia);
            this.groupBox_Tip.Controls.Add(this.label_Infor);
            this.groupBox_Tip.Location = new System.Drawing.Point(826, 188);
            this.groupBox_Tip.Name = "groupBox_Tip";
            this.groupBox_Tip.Size = new System.Drawing.Size(495, 460);
            this.groupBox_Tip.TabIndex = 9;
            this.groupBox_Tip.TabStop = false;
            this.groupBox_Tip.Text = "提示";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox2.Image = global::Nova.Control.Correct.PreviewForm.Properties.Resources.notOverlapped;
            this.pictureBox2.Location = new System.Drawing.Point(17, 260);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(471, 194);
            this.pictureBox2.TabIndex = 4;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.Image = global::Nova.Control.Correct.PreviewForm.Properties.Resources.overlapped;
            this.pictureBox1.Location = new System.Drawing.Point(18, 63);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(471, 179);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label_NotSynechia
            // 
            this.label_NotSynechia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_NotSynechia.AutoSize = true;

            this.label_NotSynechia.ForeColor = System.Drawing.Color.Black;
            this.label_NotSynechia.Location = new System.Drawing.Point(15, 245);
            this.label_NotSynechia.Name = "label_NotSynechia";
            this.label_NotSynechia.Size = new System.Drawing.Size(71, 12);
            this.label_NotSynechia.TabIndex = 2;
            this.label_NotSynechia.Text = "不黏连图例:";
            // 
            // label_Synechia
            // 
            this.label_Synechia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Synechia.AutoSize = true;

            this.label_Synechia.ForeColor = System.Drawing.Color.Black;
            this.label_Synechia.Location = new System.Drawing.Point(15, 48);
            this.label_Synechia.Name = "label_Synechia";
            this.label_Synechia.Size = new System.Drawing.Size(59, 12);
            this.label_Synechia.TabIndex = 1;
            this.label_Synechia.Text = "黏连图例:";
            // 
            // label_Infor
            // 
            this.label_Infor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Infor.AutoEllipsis = true;
            this.label_Infor.ForeColor = System.Drawing.Color.Red;
            this.label_Infor.Location = new System.Drawing.Point(15, 25);
            this.label_Infor.Name = "label_Infor";
            this.label_Infor.Size = new System.Drawing.Size(459, 14);
            this.label_Infor.TabIndex = 0;
            this.label_Infor.Text = "饱和度分析完成后，请务必确保灯点间不黏连！";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.numericUpDown_Preview);
            this.groupBox1.Controls.Add(this.label_Preview);
            this.groupBox1.Controls.Add(this.panel_Preview);
            this.groupBox1.Controls.Add(this.trackBar_Preview);
            this.groupBox1.Controls.Add(this.label_Tip);
            this.groupBox1.Location = new System.Drawing.Point(9, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(810, 654);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            // 
            // numericUpDown_Preview
            // 
            this.numericUpDown_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDown_Preview.Location = new System.Drawing.Point(731, 13);
            this.numericUpDown_Preview.Maximum = new decimal(new int[] {
            3200,
            0,
            0,
            0});
            this.numericUpDown_Preview.Minimum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDown_Preview.Name = "numericUpDown_Preview";
            this.numericUpDown_Preview.Size = new System.Drawing.Size(46, 21);
            this.numericUpDown_Preview.TabIndex = 10;
            this.numericUpDown_Preview.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numericUpDown_Preview.ValueChanged += new System.EventHandler(this.numericUpDown_Preview_ValueChanged);
            this.numericUpDown_Preview.Scroll += new System.Windows.Forms.ScrollEventHandler(this.numericUpDown_Preview_Scroll);
            // 
            // label_Preview
            // 
            this.label_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Preview.AutoSize = true;
            this.label_Preview.Location = new System.Drawing.Point(781, 17);
            this.label_Preview.Name = "label_Preview";
            this.label_Preview.Size = new System.Drawing.Size(11, 12);
            this.label_Preview.TabIndex = 9;
            this.label_Preview.Text = "%";
            // 
            // panel_Preview
            // 
            this.panel_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Preview.BackColor = System.Drawing.Color.White;
            this.panel_Preview.Location = new System.Drawing.Point(9, 40);
            this.panel_Preview.Name = "panel_Preview";
            this.panel_Preview.Size = new System.Drawing.Size(795, 608);
            this.panel_Preview.TabIndex = 7;
            this.panel_Preview.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Preview_Paint);
            // 
            // trackBar_Preview
            // 
            this.trackBar_Preview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBar_Preview.AutoSize = false;
            this.trackBar_Preview.Location = new System.Drawing.Point(574, 15);
            this.trackBar_Preview.Maximum = 3200;
            this.trackBar_Preview.Minimum = 15;
            this.trackBar_Preview.Name = "trackBar_Preview";
            this.trackBar_Preview.Size = new System.Drawing.Size(157, 23);
            this.trackBar_Preview.TabIndex = 8;
            this.trackBar_Preview.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar_Preview.Value = 15;
            this.trackBar_Preview.Scroll += new System.EventHandler(this.trackBar_Preview_Scroll);
            this.trackBar_Preview.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_Preview_MouseUp);
            // 
            // label_Tip
            // 
            this.label_Tip.AutoEllipsis = true;
            this.label_Tip.ForeColor = System.Drawing.Color.Red;
            this.label_Tip.Location = new System.Drawing.Point(7, 13);
            this.label_Tip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_Tip.Name = "label_Tip";
            this.label_Tip.Size = new System.Drawing.Size(560, 23);
            this.label_Tip.TabIndex = 5;
            this.label_Tip.Text = "注：该红色区域为最小图像的成像区域占比，请调整图像大于或者等于该区域。";
            this.label_Tip.Visible = false;
            // 
            // groupBox_Param
            // 
            this.groupBox_Param.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_Param.Controls.Add(this.checkBox_RtAnalysis);
            this.groupBox_Param.Controls.Add(this.dataGridView_saturationAnalyse);
            this.groupBox_Param.Controls.Add(this.panel_Color);
            this.groupBox_Param.Controls.Add(this.panel_);
            this.groupBox_Param.Location = new System.Drawing.Point(826, 6);
            this.groupBox_Param.Name = "groupBox_Param";
            this.groupBox_Param.Size = new System.Drawing.Size(495, 176);
            this.groupBox_Param.TabIndex = 7;
            this.groupBox_Param.TabStop = false;
            this.groupBox_Param.Text = "参数调整";
            // 
            // checkBox_RtAnalysis
            // 
            this.checkBox_RtAnalysis.AutoEllipsis = true;
            this.checkBox_RtAnalysis.Location = new System.Drawing.Point(8, 29);
            this.checkBox_RtAnalysis.Name = "checkBox_RtAnalysis";
            this.checkBox_RtAnalysis.Size = new System.Drawing.Size(135, 17);
            this.checkBox_RtAnalysis.TabIndex = 124;
            this.checkBox_RtAnalysis.Text = "实时分析";
            this.checkBox_RtAnalysis.UseVisualStyleBackColor = true;
            this.checkBox_RtAnalysis.CheckedChanged += new System.EventHandler(this.checkBox_RtAnalysis_CheckedChanged);
            // 
            // dataGridView_saturationAnalyse
            // 
            this.dataGridView_saturationAnalyse.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView_saturationAnalyse.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_saturationAnalyse.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_saturationAnalyse.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_saturationAnalyse.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_saturationAnalyse.ColumnHeadersHeight = 38;
            this.dataGridView_saturationAnalyse.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_saturationAnalyse.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_color,
            this.Column_lum,
            this.Column_exposure,
            this.Column_DisplayLum,
            this.Column_DisplayExposureTime,
            this.Column_diaphragm,
            this.Column_action,
            this.Column_saturation,
            this.Column_result,
            this.Column_Area,
            this.Column_View});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView_saturationAnalyse.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView_saturationAnalyse.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dataGridView_saturationAnalyse.Location = new System.Drawing.Point(6, 58);
            this.dataGridView_saturationAnalyse.Name = "dataGridView_saturationAnalyse";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.AliceBlue;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_saturationAnalyse.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView_saturationAnalyse.RowHeadersVisible = false;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView_saturationAnalyse.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView_saturationAnalyse.RowTemplate.Height = 23;
            this.dataGridView_saturationAnalyse.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dataGridView_saturationAnalyse.Size = new System.Drawing.Size(482, 112);
            this.dataGridView_saturationAnalyse.TabIndex = 76;
            this.dataGridView_saturationAnalyse.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_saturationAnalyse_CellClick);
            this.dataGridView_saturationAnalyse.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_saturationAnalyse_CellContentClick);
            this.dataGridView_saturationAnalyse.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridView_saturationAnalyse_DataError);
            this.dataGridView_saturationAnalyse.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_saturationAnalyse_EditingControlShowing);
            // 
            // Column_color
            // 
            this.Column_color.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_color.DataPropertyName = "Color";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_color.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column_color.FillWeight = 35.86408F;
            this.Column_color.HeaderText = "颜色";
            this.Column_color.Name = "Column_color";
            this.Column_color.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_color.Width = 40;
            // 
            // Column_lum
            // 
            this.Column_lum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_lum.DataPropertyName = "Lum";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_lum.DefaultCellStyle = dataGridViewCellStyle7;
            this.Column_lum.FillWeight = 84.30281F;
            this.Column_lum.HeaderText = "校正亮度";
            this.Column_lum.Name = "Column_lum";
            this.Column_lum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_lum.Width = 94;
            // 
            // Column_exposure
            // 
            this.Column_exposure.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_exposure.DataPropertyName = "ExposureTime";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_exposure.DefaultCellStyle = dataGridViewCellStyle8;
            this.Column_exposure.FillWeight = 60.90577F;
            this.Column_exposure.HeaderText = "曝光时间";
            this.Column_exposure.Name = "Column_exposure";
            this.Column_exposure.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_exposure.Width = 67;
            // 
            // Column_DisplayLum
            // 
            this.Column_DisplayLum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_DisplayLum.DataPropertyName = "Lum";
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_DisplayLum.DefaultCellStyle = dataGridViewCellStyle9;
            this.Column_DisplayLum.FillWeight = 84.30281F;
            this.Column_DisplayLum.HeaderText = "校正亮度";
            this.Column_DisplayLum.Name = "Column_DisplayLum";
            this.Column_DisplayLum.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_DisplayLum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_DisplayLum.Visible = false;
            this.Column_DisplayLum.Width = 94;
            // 
            // Column_DisplayExposureTime
            // 
            this.Column_DisplayExposureTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_DisplayExposureTime.DataPropertyName = "ExposureTime";
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_DisplayExposureTime.DefaultCellStyle = dataGridViewCellStyle10;
            this.Column_DisplayExposureTime.FillWeight = 60.90577F;
            this.Column_DisplayExposureTime.HeaderText = "曝光时间";
            this.Column_DisplayExposureTime.Name = "Column_DisplayExposureTime";
            this.Column_DisplayExposureTime.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_DisplayExposureTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_DisplayExposureTime.Visible = false;
            this.Column_DisplayExposureTime.Width = 67;
            // 
            // Column_diaphragm
            // 
            this.Column_diaphragm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_diaphragm.DataPropertyName = "Diaphragm";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_diaphragm.DefaultCellStyle = dataGridViewCellStyle11;
            this.Column_diaphragm.FillWeight = 60.90577F;
            this.Column_diaphragm.HeaderText = "光圈大小";
            this.Column_diaphragm.Name = "Column_diaphragm";
            this.Column_diaphragm.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_diaphragm.Width = 68;
            // 
            // Column_action
            // 
            this.Column_action.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_action.DataPropertyName = "Action";
            this.Column_action.FillWeight = 110F;
            this.Column_action.HeaderText = "分析";
            this.Column_action.Name = "Column_action";
            this.Column_action.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_action.Text = "分析";
            this.Column_action.UseColumnTextForButtonValue = true;
            this.Column_action.Width = 65;
            // 
            // Column_saturation
            // 
            this.Column_saturation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_saturation.DataPropertyName = "{0}(1)Saturation";
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_saturation.DefaultCellStyle = dataGridViewCellStyle12;
            this.Column_saturation.FillWeight = 60.90577F;
            this.Column_saturation.HeaderText = "饱和度";
            this.Column_saturation.Name = "Column_saturation";
            this.Column_saturation.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_saturation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_saturation.Width = 66;
            // 
            // Column_result
            // 
            this.Column_result.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column_result.DataPropertyName = "Result";
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_result.DefaultCellStyle = dataGridViewCellStyle13;
            this.Column_result.FillWeight = 35.86408F;
            this.Column_result.HeaderText = "结果";
            this.Column_result.Name = "Column_result";
            this.Column_result.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_result.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_result.Width = 40;
            // 
            // Column_Area
            // 
            this.Column_Area.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_Area.DefaultCellStyle = dataGridViewCellStyle14;
            this.Column_Area.FillWeight = 60.90577F;
            this.Column_Area.HeaderText = "成像大小";
            this.Column_Area.Name = "Column_Area";
            this.Column_Area.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_Area.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_Area.Width = 66;
            // 
            // Column_View
            // 
            this.Column_View.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_View.DefaultCellStyle = dataGridViewCellStyle15;
            this.Column_View.FillWeight = 60.90577F;
            this.Column_View.HeaderText = "查看图像";
            this.Column_View.Name = "Column_View";
            this.Column_View.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column_View.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_View.Visible = false;
            this.Column_View.Width = 60;
            // 
            // panel_Color
            // 
            this.panel_Color.Controls.Add(this.radioButton_AnalysisGreen);
            this.panel_Color.Controls.Add(this.radioButton_AnalysisBlue);
            this.panel_Color.Controls.Add(this.radioButton_AnalysisRed);
            this.panel_Color.Location = new System.Drawing.Point(146, 20);
            this.panel_Color.Name = "panel_Color";
            this.panel_Color.Size = new System.Drawing.Size(301, 32);
            this.panel_Color.TabIndex = 128;
            this.panel_Color.Visible = false;
            // 
            // radioButton_AnalysisGreen
            // 
            this.radioButton_AnalysisGreen.AutoEllipsis = true;
            this.radioButton_AnalysisGreen.ForeColor = System.Drawing.Color.Green;
            this.radioButton_AnalysisGreen.Location = new System.Drawing.Point(119, 7);
            this.radioButton_AnalysisGreen.Name = "radioButton_AnalysisGreen";
            this.radioButton_AnalysisGreen.Size = new System.Drawing.Size(102, 22);
            this.radioButton_AnalysisGreen.TabIndex = 126;
            this.radioButton_AnalysisGreen.Text = "绿色";
            this.radioButton_AnalysisGreen.UseVisualStyleBackColor = true;
            this.radioButton_AnalysisGreen.CheckedChanged += new System.EventHandler(this.radioButton_AnalysisGreen_CheckedChanged);
            // 
            // radioButton_AnalysisBlue
            // 
            this.radioButton_AnalysisBlue.AutoEllipsis = true;
            this.radioButton_AnalysisBlue.ForeColor = System.Drawing.Color.Blue;
            this.radioButton_AnalysisBlue.Location = new System.Drawing.Point(227, 8);
            this.radioButton_AnalysisBlue.Name = "radioButton_AnalysisBlue";
            this.radioButton_AnalysisBlue.Size = new System.Drawing.Size(74, 16);
            this.radioButton_AnalysisBlue.TabIndex = 127;
            this.radioButton_AnalysisBlue.Text = "蓝色";
            this.radioButton_AnalysisBlue.UseVisualStyleBackColor = true;
            this.radioButton_AnalysisBlue.CheckedChanged += new System.EventHandler(this.radioButton_AnalysisBlue_CheckedChanged);
            // 
            // radioButton_AnalysisRed
            // 
            this.radioButton_AnalysisRed.AutoEllipsis = true;
            this.radioButton_AnalysisRed.Checked = true;
            this.radioButton_AnalysisRed.ForeColor = System.Drawing.Color.Red;
            this.radioButton_AnalysisRed.Location = new System.Drawing.Point(12, 8);
            this.radioButton_AnalysisRed.Name = "radioButton_AnalysisRed";
            this.radioButton_AnalysisRed.Size = new System.Drawing.Size(101, 16);
            this.radioButton_AnalysisRed.TabIndex = 125;
            this.radioButton_AnalysisRed.TabStop = true;
            this.radioButton_AnalysisRed.Text = "红色";
            this.radioButton_AnalysisRed.UseVisualStyleBackColor = true;
            this.radioButton_AnalysisRed.CheckedChanged += new System.EventHandler(this.radioButton_AnalysisRed_CheckedChanged);
            // 
            // panel_
            // 
            this.panel_.Controls.Add(this.cbtnAllAuto);
            this.panel_.Controls.Add(this.rbtnManual);
            this.panel_.Controls.Add(this.rbtnAuto);
            this.panel_.Location = new System.Drawing.Point(146, 20);
            this.panel_.Name = "panel_";
            this.panel_.Size = new System.Drawing.Size(328, 32);
            this.panel_.TabIndex = 129;
            // 
            // cbtnAllAuto
            // 
            this.cbtnAllAuto.BackColor = System.Drawing.Color.DodgerBlue;
            this.cbtnAllAuto.BottonActivatedColor = System.Drawing.SystemColors.ActiveCaption;
            this.cbtnAllAuto.ButtonBusyBorderColor = System.Drawing.SystemColors.ActiveCaption;
            this.cbtnAllAuto.ButtonClickColor = System.Drawing.SystemColors.ActiveCaption;
            this.cbtnAllAuto.ButtonCornorRadius = 3;
            this.cbtnAllAuto.ButtonFreeBorderColor = System.Drawing.Color.LightSlateGray;
            this.cbtnAllAuto.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
            this.cbtnAllAuto.ForeColor = System.Drawing.Color.MidnightBlue;
            this.cbtnAllAuto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cbtnAllAuto.IsButtonFoucs = false;
            this.cbtnAllAuto.Location = new System.Drawing.Point(241, 0);
            this.cbtnAllAuto.Name = "cbtnAllAuto";
            this.cbtnAllAuto.Size = new System.Drawing.Size(84, 32);
            this.cbtnAllAuto.TabIndex = 123;
            this.cbtnAllAuto.Text = "全自动调节";
            this.cbtnAllAuto.UseVisualStyleBackColor = false;
            this.cbtnAllAuto.Click += new System.EventHandler(this.cbtnAllAuto_Click);
            // 
            // rbtnManual
            // 
            this.rbtnManual.AutoEllipsis = true;
            this.rbtnManual.Location = new System.Drawing.Point(119, 8);
            this.rbtnManual.Name = "rbtnManual";
            this.rbtnManual.Size = new System.Drawing.Size(116, 21);
            this.rbtnManual.TabIndex = 121;
            this.rbtnManual.Text = "手动调节";
            this.rbtnManual.UseVisualStyleBackColor = true;
            // 
            // rbtnAuto
            // 
            this.rbtnAuto.AutoEllipsis = true;
            this.rbtnAuto.Checked = true;
            this.rbtnAuto.Location = new System.Drawing.Point(3, 8);
            this.rbtnAuto.Name = "rbtnAuto";
            this.rbtnAuto.Size = new System.Drawing.Size(110, 21);
            this.rbtnAuto.TabIndex = 122;
            this.rbtnAuto.TabStop = true;
            this.rbtnAuto.Text = "自动调节";
            this.rbtnAuto.UseVisualStyleBackColor = true;
            this.rbtnAuto.CheckedChanged += new System.EventHandler(this.rbtnAuto_CheckedChanged);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.Color.AliceBlue;
            this.tabPage2.Controls.Add(this.groupBox_imgColorSwitch);
            this.tabPage2.Controls.Add(this.panel1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1327, 660);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "图像查看";
            // 
            // groupBox_imgColorSwitch
            // 
            this.groupBox_imgColorSwitch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox_imgColorSwitch.Controls.Add(this.label_measImgOperateTips);
            this.groupBox_imgColorSwitch.Controls.Add(this.label_imgColor);
            this.groupBox_imgColorSwitch.Controls.Add(this.radioButton_BlueColor);
            this.groupBox_imgColorSwitch.Controls.Add(this.radioButton_GreenColor);
            this.groupBox_imgColorSwitch.Controls.Add(this.radioButton_RedColor);
            this.groupBox_imgColorSwitch.Location = new System.Drawing.Point(5, 5);
            this.groupBox_imgColorSwitch.Name = "groupBox_imgColorSwitch";
            this.groupBox_imgColorSwitch.Size = new System.Drawing.Size(1316, 56);
            this.groupBox_imgColorSwitch.TabIndex = 2;
            this.groupBox_imgColorSwitch.TabStop = false;
            this.groupBox_imgColorSwitch.Text = "图像颜色切换";
            // 
            // label_measImgOperateTips
            // 
            this.label_measImgOperateTips.AutoEllipsis = true;

            this.label_measImgOperateTips.Location = new System.Drawing.Point(338, 26);
            this.label_measImgOperateTips.Name = "label_measImgOperateTips";
            this.label_measImgOperateTips.Size = new System.Drawing.Size(972, 15);
            this.label_measImgOperateTips.TabIndex = 16;
            this.label_measImgOperateTips.Text = "提示：鼠标左键点击放大，右键点击缩小，左键或右键按下均可拖动";
            this.label_measImgOperateTips.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_imgColor
            // 
            this.label_imgColor.AutoEllipsis = true;

            this.label_imgColor.Location = new System.Drawing.Point(19, 27);
            this.label_imgColor.Name = "label_imgColor";
            this.label_imgColor.Size = new System.Drawing.Size(83, 14);
            this.label_imgColor.TabIndex = 14;
            this.label_imgColor.Text = "图像颜色：";
            // 
            // radioButton_BlueColor
            // 
            this.radioButton_BlueColor.AutoEllipsis = true;
            this.radioButton_BlueColor.ForeColor = System.Drawing.Color.Blue;
            this.radioButton_BlueColor.Location = new System.Drawing.Point(261, 25);
            this.radioButton_BlueColor.Name = "radioButton_BlueColor";
            this.radioButton_BlueColor.Size = new System.Drawing.Size(71, 16);
            this.radioButton_BlueColor.TabIndex = 13;
            this.radioButton_BlueColor.Text = "蓝色";
            this.radioButton_BlueColor.UseVisualStyleBackColor = true;
            this.radioButton_BlueColor.Click += new System.EventHandler(this.radioButton_BlueColor_Click);
            // 
            // radioButton_GreenColor
            // 
            this.radioButton_GreenColor.AutoEllipsis = true;
            this.radioButton_GreenColor.Checked = true;
            this.radioButton_GreenColor.ForeColor = System.Drawing.Color.Green;
            this.radioButton_GreenColor.Location = new System.Drawing.Point(185, 25);
            this.radioButton_GreenColor.Name = "radioButton_GreenColor";
            this.radioButton_GreenColor.Size = new System.Drawing.Size(70, 16);
            this.radioButton_GreenColor.TabIndex = 12;
            this.radioButton_GreenColor.TabStop = true;
            this.radioButton_GreenColor.Text = "绿色";
            this.radioButton_GreenColor.UseVisualStyleBackColor = true;
            this.radioButton_GreenColor.Click += new System.EventHandler(this.radioButton_GreenColor_Click);
            // 
            // radioButton_RedColor
            // 
            this.radioButton_RedColor.AutoEllipsis = true;
            this.radioButton_RedColor.ForeColor = System.Drawing.Color.Red;
            this.radioButton_RedColor.Location = new System.Drawing.Point(108, 25);
            this.radioButton_RedColor.Name = "radioButton_RedColor";
            this.radioButton_RedColor.Size = new System.Drawing.Size(71, 16);
            this.radioButton_RedColor.TabIndex = 11;
            this.radioButton_RedColor.Text = "红色";
            this.radioButton_RedColor.UseVisualStyleBackColor = true;
            this.radioButton_RedColor.Click += new System.EventHandler(this.radioButton_RedColor_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.ForeColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(5, 67);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1316, 607);
            this.panel1.TabIndex = 3;
            // 
            // pictureBox_Preview
            // 
            this.pictureBox_Preview.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_Preview.Name = "pictureBox_Preview";
            this.pictureBox_Preview.Size = new System.Drawing.Size(360, 234);
            this.pictureBox_Preview.TabIndex = 0;
            this.pictureBox_Preview.TabStop = false;
            // 
            // Form_Preview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(1350, 710);
            this.Controls.Add(this.tabControl_Preview);
            this.Name = "Form_Preview";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "饱和度调节";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Preview_FormClosing);
            this.Load += new System.EventHandler(this.Form_Preview_Load);
            this.tabControl_Preview.ResumeLayout(false);
            this.tabPage_Preview.ResumeLayout(false);
            this.groupBox_Tip.ResumeLayout(false);
            this.groupBox_Tip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Preview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar_Preview)).EndInit();
            this.groupBox_Param.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_saturationAnalyse)).EndInit();
            this.panel_Color.ResumeLayout(false);
            this.panel_.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.groupBox_imgColorSwitch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Preview)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl_Preview;
        private System.Windows.Forms.TabPage tabPage_Preview;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label_Tip;
        private System.Windows.Forms.PictureBox pictureBox_Preview;
        private System.Windows.Forms.GroupBox groupBox_Param;
        /// <summary>
        /// Its CellClick, CellContentClick, EditingControlShowing and DataError events are wired
        /// here, while its columns are rebuilt in code.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView_saturationAnalyse;
        private System.Windows.Forms.RadioButton rbtnAuto;
        private System.Windows.Forms.RadioButton rbtnManual;
        private System.Windows.Forms.CheckBox checkBox_RtAnalysis;
        private Nova.NVControl.CrystalButton cbtnAllAuto;
        private System.Windows.Forms.GroupBox groupBox_imgColorSwitch;
        private System.Windows.Forms.Label label_measImgOperateTips;
        private System.Windows.Forms.Label label_imgColor;
        private System.Windows.Forms.RadioButton radioButton_BlueColor;
        private System.Windows.Forms.RadioButton radioButton_GreenColor;
        private System.Windows.Forms.RadioButton radioButton_RedColor;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioButton_AnalysisBlue;
        private System.Windows.Forms.RadioButton radioButton_AnalysisGreen;
        private System.Windows.Forms.RadioButton radioButton_AnalysisRed;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Holds the auto and manual radio buttons and the all-auto button; hidden while real-time
        /// analysis is on.
        /// </summary>
        private System.Windows.Forms.Panel panel_;
        /// <summary>
        /// Holds the analysis color radio buttons; shown only while real-time analysis is on.
        /// </summary>
        private System.Windows.Forms.Panel panel_Color;
        /// <summary>
        /// Host panel for the live preview viewer.
        /// </summary>
        private System.Windows.Forms.Panel panel_Preview;
        private System.Windows.Forms.TrackBar trackBar_Preview;
        private System.Windows.Forms.Label label_Preview;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_color;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column_lum;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column_exposure;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_DisplayLum;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_DisplayExposureTime;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column_diaphragm;
        private System.Windows.Forms.DataGridViewButtonColumn Column_action;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_saturation;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_result;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_Area;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_View;
        private System.Windows.Forms.NumericUpDown numericUpDown_Preview;
        private System.Windows.Forms.GroupBox groupBox_Tip;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label_NotSynechia;
        private System.Windows.Forms.Label label_Synechia;
        private System.Windows.Forms.Label label_Infor;
    }
}
