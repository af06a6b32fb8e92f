/*
 * A dialog for setting luminance attenuation for red, green and blue, plus a hidden group for a
 * per-color chroma sacrifice level. Scroll bars and combo boxes raise LumAttenuationEvent or
 * ChromaSacrificeEvent. Each event carries a color, a fraction (bar value divided by 100) or a
 * sacrifice type, and an IsSynchro flag. The _isLoadSet flag is held true around the form's own
 * updates, in the attenuation setters and in Load, so the user-input handlers return early.
 * ReloadLang reads language texts into _infoTable, but they only reach the combo boxes when Load
 * rebuilds their bindings, so ReloadLang must run before the form loads.
 */
namespace Nova.Control.Correct.AdjustmentTarget
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Collections;

    using Nova.Correct.ComputeCommon;
    using Nova.Correct.Base;
    using Nova.Correct.Log;

    public class frmLuminanceAdjust : Form
    {
        /// <summary>
        /// Display texts by index, matching the order of the ChromaSacrificeType keys added in the
        /// constructor and Load: index 0 for UnKown, then None, Low, Middle and High. Load
        /// overwrites entries 1 to 4 when _infoTable holds their keys.
        /// </summary>
        private string[] Str_ChromaSacrifice = { "","无", "低", "中", "高" };

        /// <summary>
        /// Shared source for all three sacrifice combo boxes: the enum key is the selected value
        /// and the string is the displayed text.
        /// </summary>
        private Dictionary<ChromaSacrificeType, string> _chromaSacrificeList = new Dictionary<ChromaSacrificeType, string>();

        // 是否是亮度校正
        private bool _bLumCorrect = false;

        /// <summary>
        /// Write-only; the chroma group is disabled while this is true. Load applies the same rule
        /// again, so the setting holds whether it is made before or after the form loads.
        /// </summary>
        public bool IsLumCorrect
        {
            set
            {
                _bLumCorrect = value;
                groupBox_chromaSacrifice.Enabled = !_bLumCorrect;
            }
        }

        /// <summary>
        /// Held under _isLoadSet for the whole update. The label shows the value as given, but the
        /// bar is clamped to its Maximum of 99: for example, 120 shows "120%" with the bar at 99.
        /// </summary>
        public int RedLumAttenuation
        {
            set
            {
                _isLoadSet = true;
                label_redAttennuation.Text = value + "%";
                if (value > hScrollBar_redAttennuation.Maximum)
                {
                    value = hScrollBar_redAttennuation.Maximum;
                }
                hScrollBar_redAttennuation.Value = value;
                _isLoadSet = false;
            }
        }

        /// <summary>
        /// Same steps as RedLumAttenuation, for the green bar and label.
        /// </summary>
        public int GreenLumAttenuation
        {
            set
            {
                _isLoadSet = true;
                label_greenAttennuation.Text = value + "%";
                if (value > hScrollBar_greenAttennuation.Maximum)
                {
                    value = hScrollBar_greenAttennuation.Maximum;
                }
                hScrollBar_greenAttennuation.Value = value;
                _isLoadSet = false;
            }
        }

        /// <summary>
        /// Same steps as RedLumAttenuation, for the blue bar and label.
        /// </summary>
        public int BlueLumAttenuation
        {
            set
            {
                _isLoadSet = true;
                label_blueAttennuation.Text = value + "%";
                if (value > hScrollBar_blueAttennuation.Maximum)
                {
                    value = hScrollBar_blueAttennuation.Maximum;
                }
                hScrollBar_blueAttennuation.Value = value;
                _isLoadSet = false;
            }
        }

        private Hashtable _infoTable = null;//语言列表表格

        /// <summary>
        /// True while the form changes its own controls. Every Scroll and SelectedIndexChanged
        /// handler returns at once while it is set, so those changes raise no event.
        /// </summary>
        private bool _isLoadSet = false;


        /// <summary>
        /// Read only in Load. When true, the sync box is forced checked and disabled, so every
        /// scroll moves all three bars together. Changing it after Load leaves the check box as it
        /// is.
        /// </summary>
        private bool _isEnableColorTemperature = false;
        public bool IsEnableColorTemperature
        {
            get { return _isEnableColorTemperature; }
            set { _isEnableColorTemperature = value; }
        }
        // 定义亮度衰减事件
        public event LumAttenuationEventHandler LumAttenuationEvent;
        // 定义色度牺牲事件
        public event ChromaSacrificeEventHandler ChromaSacrificeEvent;

        /// <summary>
        /// Binds each combo box to its own BindingSource over the shared dictionary using the
        /// default texts. Load rebuilds the same bindings once language texts are known.
        /// </summary>
        public frmLuminanceAdjust()
        {
            InitializeComponent();
            _chromaSacrificeList.Clear();
            _chromaSacrificeList.Add(ChromaSacrificeType.UnKown, Str_ChromaSacrifice[0]);
            _chromaSacrificeList.Add(ChromaSacrificeType.None, Str_ChromaSacrifice[1]);
            _chromaSacrificeList.Add(ChromaSacrificeType.Low, Str_ChromaSacrifice[2]);
            _chromaSacrificeList.Add(ChromaSacrificeType.Middle, Str_ChromaSacrifice[3]);
            _chromaSacrificeList.Add(ChromaSacrificeType.High, Str_ChromaSacrifice[4]);

            comboBox_redSacrifice.ValueMember = "Key";
            comboBox_redSacrifice.DisplayMember = "Value";
            comboBox_redSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

            comboBox_greenSacrifice.ValueMember = "Key";
            comboBox_greenSacrifice.DisplayMember = "Value";
            comboBox_greenSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

            comboBox_blueSacrifice.ValueMember = "Key";
            comboBox_blueSacrifice.DisplayMember = "Value";
            comboBox_blueSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

        }
        /// <summary>
        /// Runs with _isLoadSet raised, so the rebinding below, which can change the combo
        /// selections, raises no ChromaSacrificeEvent.
        /// </summary>
        private void Form_luminanceAdjust_Load(object sender, EventArgs e)
        {
            _isLoadSet = true;
            groupBox_chromaSacrifice.Enabled = !_bLumCorrect;
            if (_isEnableColorTemperature)
            {
                checkBox_syn.Checked = _isEnableColorTemperature;
                checkBox_syn.Enabled = false;
            }
            else
            {
                checkBox_syn.Enabled = true;
            }
            // The current selections are saved and each box is unbound before the dictionary it
            // reads is cleared and refilled.
            var redSelectedValue = comboBox_redSacrifice.SelectedValue;
            comboBox_redSacrifice.DataSource = null;

            var greenSelectedValue = comboBox_greenSacrifice.SelectedValue;
            comboBox_greenSacrifice.DataSource = null;

            var blueSelectedValue = comboBox_blueSacrifice.SelectedValue;
            comboBox_blueSacrifice.DataSource = null;

            //语言加载
            if (_infoTable != null && _infoTable.Contains("str_None".ToLower()))
            {
                // Keys are looked up in lower case, for example "str_none" and "str_hight". A
                // missing key leaves the default text at that index.
                Str_ChromaSacrifice[1] = (string)_infoTable["str_None".ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains("str_Low".ToLower()))
            {
                Str_ChromaSacrifice[2] = (string)_infoTable["str_Low".ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains("str_Middle".ToLower()))
            {
                Str_ChromaSacrifice[3] = (string)_infoTable["str_Middle".ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains("str_Hight".ToLower()))
            {
                Str_ChromaSacrifice[4] = (string)_infoTable["str_Hight".ToLower()];
            }
            
            // Refilled in the same key order as the constructor, so each enum key keeps its text
            // index.
            _chromaSacrificeList.Clear();
            _chromaSacrificeList.Add(ChromaSacrificeType.UnKown, Str_ChromaSacrifice[0]);
            _chromaSacrificeList.Add(ChromaSacrificeType.None, Str_ChromaSacrifice[1]);
            _chromaSacrificeList.Add(ChromaSacrificeType.Low, Str_ChromaSacrifice[2]);
            _chromaSacrificeList.Add(ChromaSacrificeType.Middle, Str_ChromaSacrifice[3]);
            _chromaSacrificeList.Add(ChromaSacrificeType.High, Str_ChromaSacrifice[4]);

            // Fresh BindingSource objects are created so the boxes read the rebuilt dictionary and
            // show the new texts.
            comboBox_redSacrifice.ValueMember = "Key";
            comboBox_redSacrifice.DisplayMember = "Value";
            comboBox_redSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

            comboBox_greenSacrifice.ValueMember = "Key";
            comboBox_greenSacrifice.DisplayMember = "Value";
            comboBox_greenSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

            comboBox_blueSacrifice.ValueMember = "Key";
            comboBox_blueSacrifice.DisplayMember = "Value";
            comboBox_blueSacrifice.DataSource = new System.Windows.Forms.BindingSource(_chromaSacrificeList, null);

            comboBox_redSacrifice.SelectedValue = redSelectedValue;
            comboBox_greenSacrifice.SelectedValue = greenSelectedValue;
            comboBox_blueSacrifice.SelectedValue = blueSelectedValue;
            // Index 0 is the UnKown entry, so each box shows it after Load. Because _isLoadSet is
            // still true, these selections raise no event.
            this.comboBox_redSacrifice.SelectedIndex = 0;
            this.comboBox_greenSacrifice.SelectedIndex = 0;
            this.comboBox_blueSacrifice.SelectedIndex = 0;
            _isLoadSet = false;
        }

        /// <summary>
        /// 刷新用户窗体语言
        /// </summary>
        public void ReloadLang(string langResFile)
        {
            //语言文件格式错误
            if (string.IsNullOrEmpty(langResFile))
            {
                // A null or empty path changes nothing, so the previous _infoTable and font stay
                // in place.
                return;
            }

            //多语言
            Hashtable infoTable = null;

            Nova.Resource.Language.MultiLanguageUtils.UpdateLanguage(langResFile, this);

            // Reads the "frmLuminanceAdjust_String" section into a table. Only Load uses it, so
            // calling this after Load leaves the combo box texts unchanged until Load runs again.
            Nova.Resource.Language.MultiLanguageUtils.ReadLanguageResource(langResFile, "frmLuminanceAdjust_String", ref infoTable);
            _infoTable = infoTable;

            // Any path whose lower-cased text contains "ru" anywhere gets Arial 8.5; every other
            // path gets 宋体 at size 9.
            if (langResFile.ToLower().Contains("ru"))
            {
                this.Font = new System.Drawing.Font("Arial", 8.5F);
            }
            else
            {
                this.Font = new System.Drawing.Font("宋体", 9);
            }
        }
        // 处理红色亮度滚动条事件
        private void hScrollBar_redAttennuation_Scroll(object sender, ScrollEventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            ErrMessageWrite.OutputTraceString("红：" + e.NewValue);
            // With sync checked, the value is copied to all three bars and three events are
            // raised; otherwise only the red bar, its label and one Red event change.
            if (checkBox_syn.Checked)
            {
                UniformAdjustLum(e.NewValue);
            }
            else
            {
                label_redAttennuation.Text = e.NewValue.ToString() + "%";
                // The bar takes the new value only after Scroll returns, so it is set here for the
                // equal-values check in OnLumAttenuationEvent.
                hScrollBar_redAttennuation.Value = e.NewValue;
                // The event carries a fraction: a bar value of 35 becomes 0.35.
                OnLumAttenuationEvent(LEDColorType.Red, ((double)e.NewValue) / 100);
            }
        }
        // 处理绿色亮度滚动条事件
        private void hScrollBar_greenAttennuation_Scroll(object sender, ScrollEventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            ErrMessageWrite.OutputTraceString("绿：" + e.NewValue);
            if (checkBox_syn.Checked)
            {
                UniformAdjustLum(e.NewValue);
            }
            else
            {
                label_greenAttennuation.Text = e.NewValue.ToString() + "%";
                // As in the red handler, the bar is set before the event, so the equal-values
                // check sees the new green value.
                hScrollBar_greenAttennuation.Value = e.NewValue;
                OnLumAttenuationEvent(LEDColorType.Green, ((double)e.NewValue) / 100);
            }
        }
        // 处理蓝色亮度滚动条事件
        private void hScrollBar_blueAttennuation_Scroll(object sender, ScrollEventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            ErrMessageWrite.OutputTraceString("蓝：" + e.NewValue);
            if (checkBox_syn.Checked)
            {
                UniformAdjustLum(e.NewValue);
            }
            else
            {
              label_blueAttennuation.Text = e.NewValue.ToString() + "%";
                // Set before the event for the same equal-values check as the red and green
                // handlers.
                hScrollBar_blueAttennuation.Value = e.NewValue;
                OnLumAttenuationEvent(LEDColorType.Blue, ((double)e.NewValue) / 100);
            }

        }
        /// <summary>
        /// The bound key is turned into its name and parsed back with Enum.Parse, so the event
        /// receives the ChromaSacrificeType stored as the key. The null check skips the event when
        /// the box has no selected value.
        /// </summary>
        private void comboBox_redSacrifice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            if (comboBox_redSacrifice.SelectedValue!=null)
            {
                OnChromaSacrificeEvent(LEDColorType.Red, (ChromaSacrificeType)Enum.Parse(typeof(ChromaSacrificeType), comboBox_redSacrifice.SelectedValue.ToString()));
            }
        }

        /// <summary>
        /// Same conversion and null check as the red handler, for green.
        /// </summary>
        private void comboBox_greenSacrifice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            if (comboBox_greenSacrifice.SelectedValue != null)
            {
                OnChromaSacrificeEvent(LEDColorType.Green, (ChromaSacrificeType)Enum.Parse(typeof(ChromaSacrificeType), comboBox_greenSacrifice.SelectedValue.ToString()));
            }
        }

        /// <summary>
        /// Same conversion and null check as the red handler, for blue.
        /// </summary>
        private void comboBox_blueSacrifice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoadSet)
            {
                return;
            }
            if (comboBox_blueSacrifice.SelectedValue != null)
            {
                OnChromaSacrificeEvent(LEDColorType.Blue, (ChromaSacrificeType)Enum.Parse(typeof(ChromaSacrificeType), comboBox_blueSacrifice.SelectedValue.ToString()));
            }
        }


        /// <summary>
        /// Gives the red bar keyboard focus once the form is shown, so arrow keys move it at once.
        /// </summary>
        private void Form_AuxiliaryAdjust_Shown(object sender, EventArgs e)
        {
            hScrollBar_redAttennuation.Focus();
        }

        /// <summary>
        /// Nothing is built when no handler is attached. IsSynchro is true when the sync box is
        /// checked or when all three bars hold the same value. For example, with red and green at
        /// 30, moving blue to 30 gives true even when the box is unchecked.
        /// </summary>
        private void OnLumAttenuationEvent(LEDColorType LedColor, double AttenuationValue)
        {
          if (null != LumAttenuationEvent)
          {
           LumAttenuationEventArgs e = new LumAttenuationEventArgs(LedColor, AttenuationValue);
           e.IsSynchro=checkBox_syn.Checked;
           if (hScrollBar_redAttennuation.Value == hScrollBar_greenAttennuation.Value && hScrollBar_greenAttennuation.Value == hScrollBar_blueAttennuation.Value)
           {
               e.IsSynchro = true;
           }
            LumAttenuationEvent(this, e);
          }
        }
        /// <summary>
        /// Uses the same synchro rule as OnLumAttenuationEvent. When the bars are equal, it also
        /// passes their common value as a fraction: 40 gives 0.4, and dividing by 100.0 keeps the
        /// division from being integer, which would give 0.
        /// </summary>
        private void OnChromaSacrificeEvent(LEDColorType LedColor, ChromaSacrificeType SacrificeType)
        {
            if (null != ChromaSacrificeEvent)
            {
                ChromaSacrificeEventArgs e = new ChromaSacrificeEventArgs(LedColor, SacrificeType);
                e.IsSynchro = checkBox_syn.Checked;
                if (hScrollBar_redAttennuation.Value == hScrollBar_greenAttennuation.Value && hScrollBar_greenAttennuation.Value == hScrollBar_blueAttennuation.Value)
                {
                    e.IsSynchro = true;
                    e.AttenuationValue = hScrollBar_redAttennuation.Value / 100.0;
                }
                ChromaSacrificeEvent(this, e);
            }
        }

        /// <summary>
        /// 同步处理亮度衰减
        /// </summary>
        /// <param name="IntensityValue">亮度衰减值</param>
        private void UniformAdjustLum(int IntensityValue)
        {
            // All three bars are set before any event is raised, so each of the three events below
            // sees equal bars and reports IsSynchro true. For example, 50 sends three events, Red,
            // Green and Blue in that order, each with 0.5.
            hScrollBar_redAttennuation.Value = IntensityValue;
            hScrollBar_greenAttennuation.Value = IntensityValue;
            hScrollBar_blueAttennuation.Value = IntensityValue;

            label_redAttennuation.Text = IntensityValue.ToString() + "%";
            OnLumAttenuationEvent(LEDColorType.Red, ((double)IntensityValue) / 100);

            label_greenAttennuation.Text = IntensityValue.ToString() + "%";
            OnLumAttenuationEvent(LEDColorType.Green, ((double)IntensityValue) / 100);

            label_blueAttennuation.Text = IntensityValue.ToString() + "%";
            OnLumAttenuationEvent(LEDColorType.Blue, ((double)IntensityValue) / 100);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer's component container only when managed resources are being
        /// released, then lets the base form dispose itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each bar runs from 0 to 99 with LargeChange 1 and starts at 20, matching its "20%"
        /// label. The chroma group starts hidden and sits at y 196, below the 141-pixel-high client
        /// area. The combo boxes get fixed text items here, and the constructor then binds them to
        /// a data source.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLuminanceAdjust));
            this.label_redBrightness = new System.Windows.Forms.Label();
            this.label_redAttennuation = new System.Windows.Forms.Label();
            this.hScrollBar_redAttennuation = new System.Windows.Forms.HScrollBar();
            this.hScrollBar_blueAttennuation = new System.Windows.Forms.HScrollBar();
            this.label_blueBrightness = new System.Windows.Forms.Label();
            this.label_blueAttennuation = new System.Windows.Forms.Label();
            this.hScrollBar_greenAttennuation = new System.Windows.Forms.HScrollBar();
            this.label_greenBrightness = new System.Windows.Forms.Label();
            this.label_greenAttennuation = new System.Windows.Forms.Label();
            this.groupBox_lumAttenuation = new System.Windows.Forms.GroupBox();
            this.checkBox_syn = new System.Windows.Forms.CheckBox();
            this.groupBox_chromaSacrifice = new System.Windows.Forms.GroupBox();
            this.comboBox_blueSacrifice = new System.Windows.Forms.ComboBox();
            this.comboBox_greenSacrifice = new System.Windows.Forms.ComboBox();
            this.comboBox_redSacrifice = new System.Windows.Forms.ComboBox();
            this.label_greenSacrifice = new System.Windows.Forms.Label();
            this.label_redSacrifice = new System.Windows.Forms.Label();
            this.label_blueSacrifice = new System.Windows.Forms.Label();
            this.groupBox_lumAttenuation.SuspendLayout();
            this.groupBox_chromaSacrifice.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_redBrightness
            // 
            this.label_redBrightness.AutoEllipsis = true;
            this.label_redBrightness.ForeColor = System.Drawing.Color.Red;
            this.label_redBrightness.Location = new System.Drawing.Point(8, 20);
            this.label_redBrightness.Name = "label_redBrightness";
            this.label_redBrightness.Size = new System.Drawing.Size(40, 18);
            this.label_redBrightness.TabIndex = 142;
            this.label_redBrightness.Text = "红色:";
            this.label_redBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_redAttennuation
            // 
            this.label_redAttennuation.AutoSize = true;
            this.label_redAttennuation.Location = new System.Drawing.Point(333, 22);
            this.label_redAttennuation.Name = "label_redAttennuation";
            this.label_redAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_redAttennuation.TabIndex = 148;
            this.label_redAttennuation.Text = "20%";
            // 
            // hScrollBar_redAttennuation
            // 
            this.hScrollBar_redAttennuation.LargeChange = 1;
            this.hScrollBar_redAttennuation.Location = new System.Drawing.Point(55, 18);
            this.hScrollBar_redAttennuation.Maximum = 99;
            this.hScrollBar_redAttennuation.Name = "hScrollBar_redAttennuation";
            this.hScrollBar_redAttennuation.Size = new System.Drawing.Size(270, 18);
            this.hScrollBar_redAttennuation.TabIndex = 151;
            this.hScrollBar_redAttennuation.Value = 20;
            this.hScrollBar_redAttennuation.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_redAttennuation_Scroll);
            // 
            // hScrollBar_blueAttennuation
            // 
            this.hScrollBar_blueAttennuation.LargeChange = 1;
            this.hScrollBar_blueAttennuation.Location = new System.Drawing.Point(55, 73);
            this.hScrollBar_blueAttennuation.Maximum = 99;
            this.hScrollBar_blueAttennuation.Name = "hScrollBar_blueAttennuation";
            this.hScrollBar_blueAttennuation.Size = new System.Drawing.Size(270, 18);
            this.hScrollBar_blueAttennuation.TabIndex = 154;
            this.hScrollBar_blueAttennuation.Tag = "";
            this.hScrollBar_blueAttennuation.Value = 20;
            this.hScrollBar_blueAttennuation.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_blueAttennuation_Scroll);
            // 
            // label_blueBrightness
            // 
            this.label_blueBrightness.AutoEllipsis = true;
            this.label_blueBrightness.ForeColor = System.Drawing.Color.Blue;
            this.label_blueBrightness.Location = new System.Drawing.Point(8, 71);
            this.label_blueBrightness.Name = "label_blueBrightness";
            this.label_blueBrightness.Size = new System.Drawing.Size(40, 18);
            this.label_blueBrightness.TabIndex = 152;
            this.label_blueBrightness.Text = "蓝色";
            this.label_blueBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_blueAttennuation
            // 
            this.label_blueAttennuation.AutoSize = true;
            this.label_blueAttennuation.Location = new System.Drawing.Point(333, 77);
            this.label_blueAttennuation.Name = "label_blueAttennuation";
            this.label_blueAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_blueAttennuation.TabIndex = 153;
            this.label_blueAttennuation.Text = "20%";
            // 
            // hScrollBar_greenAttennuation
            // 
            this.hScrollBar_greenAttennuation.LargeChange = 1;
            this.hScrollBar_greenAttennuation.Location = new System.Drawing.Point(55, 46);
            this.hScrollBar_greenAttennuation.Maximum = 99;
            this.hScrollBar_greenAttennuation.Name = "hScrollBar_greenAttennuation";
            this.hScrollBar_greenAttennuation.Size = new System.Drawing.Size(270, 18);
            this.hScrollBar_greenAttennuation.TabIndex = 157;
            this.hScrollBar_greenAttennuation.Tag = "";
            this.hScrollBar_greenAttennuation.Value = 20;
            this.hScrollBar_greenAttennuation.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_greenAttennuation_Scroll);
            // 
            // label_greenBrightness
            // 
            this.label_greenBrightness.AutoEllipsis = true;
            this.label_greenBrightness.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.label_greenBrightness.Location = new System.Drawing.Point(8, 46);
            this.label_greenBrightness.Name = "label_greenBrightness";
            this.label_greenBrightness.Size = new System.Drawing.Size(40, 18);
            this.label_greenBrightness.TabIndex = 155;
            this.label_greenBrightness.Text = "绿色:";
            this.label_greenBrightness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_greenAttennuation
            // 
            this.label_greenAttennuation.AutoSize = true;
            this.label_greenAttennuation.Location = new System.Drawing.Point(333, 48);
            this.label_greenAttennuation.Name = "label_greenAttennuation";
            this.label_greenAttennuation.Size = new System.Drawing.Size(23, 12);
            this.label_greenAttennuation.TabIndex = 156;
            this.label_greenAttennuation.Text = "20%";
            // 
            // groupBox_lumAttenuation
            // 
            this.groupBox_lumAttenuation.Controls.Add(this.checkBox_syn);
            this.groupBox_lumAttenuation.Controls.Add(this.hScrollBar_redAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.hScrollBar_greenAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.label_redAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.label_greenBrightness);
            this.groupBox_lumAttenuation.Controls.Add(this.label_redBrightness);
            this.groupBox_lumAttenuation.Controls.Add(this.label_greenAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.label_blueAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.hScrollBar_blueAttennuation);
            this.groupBox_lumAttenuation.Controls.Add(this.label_blueBrightness);
            this.groupBox_lumAttenuation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox_lumAttenuation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_lumAttenuation.Location = new System.Drawing.Point(12, 12);
            this.groupBox_lumAttenuation.Name = "groupBox_lumAttenuation";
            this.groupBox_lumAttenuation.Size = new System.Drawing.Size(364, 118);
            this.groupBox_lumAttenuation.TabIndex = 158;
            this.groupBox_lumAttenuation.TabStop = false;
            this.groupBox_lumAttenuation.Text = "亮度调节(按衰减比例)";
            // 
            // checkBox_syn
            // 
            this.checkBox_syn.AutoSize = true;
            this.checkBox_syn.Location = new System.Drawing.Point(10, 97);
            this.checkBox_syn.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_syn.Name = "checkBox_syn";
            this.checkBox_syn.Size = new System.Drawing.Size(48, 16);
            this.checkBox_syn.TabIndex = 158;
            this.checkBox_syn.Text = "同步";
            this.checkBox_syn.UseVisualStyleBackColor = true;
            // 
            // groupBox_chromaSacrifice
            // 
            this.groupBox_chromaSacrifice.Controls.Add(this.comboBox_blueSacrifice);
            this.groupBox_chromaSacrifice.Controls.Add(this.comboBox_greenSacrifice);
            this.groupBox_chromaSacrifice.Controls.Add(this.comboBox_redSacrifice);
            this.groupBox_chromaSacrifice.Controls.Add(this.label_greenSacrifice);
            this.groupBox_chromaSacrifice.Controls.Add(this.label_redSacrifice);
            this.groupBox_chromaSacrifice.Controls.Add(this.label_blueSacrifice);
            this.groupBox_chromaSacrifice.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox_chromaSacrifice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox_chromaSacrifice.Location = new System.Drawing.Point(22, 196);
            this.groupBox_chromaSacrifice.Name = "groupBox_chromaSacrifice";
            this.groupBox_chromaSacrifice.Size = new System.Drawing.Size(355, 49);
            this.groupBox_chromaSacrifice.TabIndex = 159;
            this.groupBox_chromaSacrifice.TabStop = false;
            this.groupBox_chromaSacrifice.Text = "色度调节(按色域牺牲程度)";
            this.groupBox_chromaSacrifice.Visible = false;
            // 
            // comboBox_blueSacrifice
            // 
            this.comboBox_blueSacrifice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_blueSacrifice.FormattingEnabled = true;
            this.comboBox_blueSacrifice.Items.AddRange(new object[] {
            "无",
            "低",
            "中",
            "高"});
            this.comboBox_blueSacrifice.Location = new System.Drawing.Point(288, 17);
            this.comboBox_blueSacrifice.Name = "comboBox_blueSacrifice";
            this.comboBox_blueSacrifice.Size = new System.Drawing.Size(52, 20);
            this.comboBox_blueSacrifice.TabIndex = 158;
            this.comboBox_blueSacrifice.SelectedIndexChanged += new System.EventHandler(this.comboBox_blueSacrifice_SelectedIndexChanged);
            // 
            // comboBox_greenSacrifice
            // 
            this.comboBox_greenSacrifice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_greenSacrifice.FormattingEnabled = true;
            this.comboBox_greenSacrifice.Items.AddRange(new object[] {
            "无",
            "低",
            "中",
            "高"});
            this.comboBox_greenSacrifice.Location = new System.Drawing.Point(167, 18);
            this.comboBox_greenSacrifice.Name = "comboBox_greenSacrifice";
            this.comboBox_greenSacrifice.Size = new System.Drawing.Size(52, 20);
            this.comboBox_greenSacrifice.TabIndex = 157;
            this.comboBox_greenSacrifice.SelectedIndexChanged += new System.EventHandler(this.comboBox_greenSacrifice_SelectedIndexChanged);
            // 
            // comboBox_redSacrifice
            // 
            this.comboBox_redSacrifice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_redSacrifice.FormattingEnabled = true;
            this.comboBox_redSacrifice.Items.AddRange(new object[] {
            "无",
            "低",
            "中",
            "高"});
            this.comboBox_redSacrifice.Location = new System.Drawing.Point(51, 17);
            this.comboBox_redSacrifice.Name = "comboBox_redSacrifice";
            this.comboBox_redSacrifice.Size = new System.Drawing.Size(52, 20);
            this.comboBox_redSacrifice.TabIndex = 156;
            this.comboBox_redSacrifice.SelectedIndexChanged += new System.EventHandler(this.comboBox_redSacrifice_SelectedIndexChanged);
            // 
            // label_greenSacrifice
            // 
            this.label_greenSacrifice.AutoSize = true;
            this.label_greenSacrifice.ForeColor = System.Drawing.Color.FromArgb(0, 192, 0);
            this.label_greenSacrifice.Location = new System.Drawing.Point(124, 21);
            this.label_greenSacrifice.Name = "label_greenSacrifice";
            this.label_greenSacrifice.Size = new System.Drawing.Size(35, 12);
            this.label_greenSacrifice.TabIndex = 155;
            this.label_greenSacrifice.Text = "绿色:";
            // 
            // label_redSacrifice
            // 
            this.label_redSacrifice.AutoSize = true;
            this.label_redSacrifice.ForeColor = System.Drawing.Color.Red;
            this.label_redSacrifice.Location = new System.Drawing.Point(8, 21);
            this.label_redSacrifice.Name = "label_redSacrifice";
            this.label_redSacrifice.Size = new System.Drawing.Size(35, 12);
            this.label_redSacrifice.TabIndex = 142;
            this.label_redSacrifice.Text = "红色:";
            // 
            // label_blueSacrifice
            // 
            this.label_blueSacrifice.AutoSize = true;
            this.label_blueSacrifice.ForeColor = System.Drawing.Color.Blue;
            this.label_blueSacrifice.Location = new System.Drawing.Point(248, 21);
            this.label_blueSacrifice.Name = "label_blueSacrifice";
            this.label_blueSacrifice.Size = new System.Drawing.Size(35, 12);
            this.label_blueSacrifice.TabIndex = 152;
            this.label_blueSacrifice.Text = "蓝色:";
            // 
            // frmLuminanceAdjust
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.AliceBlue;
            this.ClientSize = new System.Drawing.Size(388, 141);
            this.Controls.Add(this.groupBox_chromaSacrifice);
            this.Controls.Add(this.groupBox_lumAttenuation);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLuminanceAdjust";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "亮度调节";
            this.Load += new System.EventHandler(this.Form_luminanceAdjust_Load);
            this.Shown += new System.EventHandler(this.Form_AuxiliaryAdjust_Shown);
            this.groupBox_lumAttenuation.ResumeLayout(false);
            this.groupBox_lumAttenuation.PerformLayout();
            this.groupBox_chromaSacrifice.ResumeLayout(false);
            this.groupBox_chromaSacrifice.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Controls created in InitializeComponent; the handlers and setters above read and write
        /// them directly.
        /// </summary>
        private System.Windows.Forms.Label label_redBrightness;
        private System.Windows.Forms.Label label_redAttennuation;
        private System.Windows.Forms.HScrollBar hScrollBar_redAttennuation;
        private System.Windows.Forms.HScrollBar hScrollBar_blueAttennuation;
        private System.Windows.Forms.Label label_blueBrightness;
        private System.Windows.Forms.Label label_blueAttennuation;
        private System.Windows.Forms.HScrollBar hScrollBar_greenAttennuation;
        private System.Windows.Forms.Label label_greenBrightness;
        private System.Windows.Forms.Label label_greenAttennuation;
        private System.Windows.Forms.GroupBox groupBox_lumAttenuation;
        private System.Windows.Forms.GroupBox groupBox_chromaSacrifice;
        private System.Windows.Forms.Label label_greenSacrifice;
        private System.Windows.Forms.Label label_redSacrifice;
        private System.Windows.Forms.Label label_blueSacrifice;
        private System.Windows.Forms.ComboBox comboBox_greenSacrifice;
        private System.Windows.Forms.ComboBox comboBox_redSacrifice;
        private System.Windows.Forms.ComboBox comboBox_blueSacrifice;
        private System.Windows.Forms.CheckBox checkBox_syn;
    }
}
