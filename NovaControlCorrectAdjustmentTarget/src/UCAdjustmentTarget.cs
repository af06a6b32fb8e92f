/*
 * Edits per-colour targets for red, green, blue and white, each a luminance plus x/y chromaticity,
 * with an optional colour temperature, checked against a measured set in _measureGamutInfo. The
 * temperature check box picks which side is derived. When it is cleared, the RGB boxes are edited
 * and ReComputeWhite derives the white point. When it is checked, white luminance and x/y, or a
 * temperature that CommonMethod converts to x/y, are edited and ReComputeRGBLum derives the RGB
 * luminances. Validating handlers clamp input, Validated handlers recompute the derived side,
 * UpdateTargets copies every box into _targetGamutInfo, and Check_targetLum marks a failing
 * luminance box red. Two reused modal dialogs report picks through events attached on Load, and
 * SetViewValue then rewrites all boxes.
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

namespace Nova.Control.Correct.AdjustmentTarget
{
    /// <summary>
    /// 修正目标控件
    /// </summary>
    public partial class UCAdjustmentTarget : UserControl
    {
        #region 变量定义
        /// <summary>
        /// Raised to true only while the IsEnableTemprature setter changes the check box in code.
        /// </summary>
        private bool _isLoad = false; 
        private bool _ReCompute = false;  // 是否是重新量算

        /// <summary>
        /// Supplies the colour math: white point from RGB, RGB luminance from white, and colour
        /// temperature to and from white x/y.
        /// </summary>
        private CommonMethod commonMethod = new CommonMethod();
        /// <summary>
        /// _dWCx and _dWCy cache the last white x/y seen by textBox_rCx_Validated or written by the
        /// temperature path. Zero means nothing is cached, so the first value counts as a change.
        /// </summary>
        private double _dWCx = 0;       //记录上次白色的cx值
        private double _dWCy = 0;       //记录上次白色的Cy值
        private double _dTempruature = 0;
        /// <summary>
        /// Null until the TargetGamutInfo setter receives a non-null value. Most handlers read or
        /// write it, so it has to be assigned before the user edits.
        /// </summary>
        private TargetGamutInfo _targetGamutInfo;
        /// <summary>
        /// Both dialogs are created once per control and reused on every button click. Their event
        /// handlers are attached in AdjustmentTarget_Load.
        /// </summary>
        private frmAdvancedChromaImg frmAdvancedChromaImg = new frmAdvancedChromaImg();
        private frmLuminanceAdjust frmLuminanceAdjust = new frmLuminanceAdjust();
        /// <summary>
        /// Language resource path from ReloadLanguage, passed to each dialog's ReloadLang just
        /// before the dialog is shown.
        /// </summary>
        private string strLanResFile = "";

        /// <summary>
        /// Measured reference used for the white luminance cap, the attenuation percentages and the
        /// CheckTarget comparison.
        /// </summary>
        private TargetGamutInfo _measureGamutInfo = new TargetGamutInfo();
        private bool _isEnableTemprature = false;
        private bool _isSetChrama = true;
        private bool _isAdjustToolDisplay = true;   //是否显示辅助工具
        /// <summary>
        /// Last value given to the TemperatureValue setter, after clamping. The getter reads the
        /// text box instead.
        /// </summary>
        private int _temperatureValue = 1700;

        /// <summary>
        /// 色域坐标参考列表
        /// </summary>
        private List<float[]> _listLxy = null;
        /// <summary>
        /// 色域坐标参考x轴位置
        /// </summary>
        private int xIndex = 0;
        /// <summary>
        /// 色域坐标参考y轴位置
        /// </summary>
        private int yIndex = 0;
        #endregion

        #region 属性定义
        public TargetGamutInfo MeasureGamutInfo       // 设置测量色坐
        {
            get
            {
                return _measureGamutInfo;
            }
            set
            {
                // Stores the measured set and overwrites its white fields with the white point
                // derived from its own RGB values, so white figures supplied by the caller are
                // replaced. Enabling the control reverses ClearValue.
                _measureGamutInfo = value;
                double wLv=0;
                double wCx = 0;
                double wCy = 0;
                this.commonMethod.RGBCxCyToWhiteCxCy(_measureGamutInfo.RLum, _measureGamutInfo.RCx, _measureGamutInfo.RCy,
                    _measureGamutInfo.GLum, _measureGamutInfo.GCx, _measureGamutInfo.GCy, _measureGamutInfo.BLum,
                    _measureGamutInfo.BCx, _measureGamutInfo.BCy, ref wLv, ref wCx, ref wCy);
                _measureGamutInfo.WLum = (float)wLv;
                _measureGamutInfo.WCx = (float)wCx;
                _measureGamutInfo.WCy = (float)wCy;
                this.Enabled = true;
            }
        }
        public TargetGamutInfo TargetGamutInfo     //设置目标值
        {
            get
            {
                return _targetGamutInfo;
            }
            set
            {
                // A null assignment is ignored, which leaves the previous target and all boxes
                // unchanged.
                if (value == null)
                {
                    return;
                }
                _targetGamutInfo = value;
                // SetViewValue writes every box and then recomputes the derived side for the
                // current mode.
                SetViewValue(_targetGamutInfo);
                this.Enabled = true;
            }
        }
        /// <summary>
        /// 启用色温
        /// </summary>
        public bool IsEnableTemprature
        {
            get
            {
                return _isEnableTemprature;
            }
            set
            {
                // Assigning Checked raises CheckedChanged when the value differs, which updates
                // the tool button, track bar and preset links. SetViewEnable then reapplies the
                // read-only pattern, and Check_targetLum recolours the luminance boxes.
                _isLoad = true;
                this._isEnableTemprature = value;
                this.checkBox_EnableColorTemperature.Checked = this._isEnableTemprature;
                SetViewEnable();
                Check_targetLum();
                _isLoad = false;
            }
        }
        //是否设置色度
        public bool IsSetChrama
        {
            get
            {
                return _isSetChrama;
            }
            set
            {
                _isSetChrama = value;
                SetViewEnable();
            }
        }

        public bool IsAdjustToolDisplay
        {
            get
            {
                return _isAdjustToolDisplay;
            }
            set
            {
                _isAdjustToolDisplay = value;
                crystalButton_tool.Visible = value;
            }
        }
        /// <summary>
        /// 色温值
        /// </summary>
        public int TemperatureValue
        {
            get
            {
                // Reads the text box rather than _temperatureValue. Text that is not an integer,
                // such as "6500.5" or an empty box, yields 25000, and the box is rewritten to
                // "25000".
                int rValue = 0;
                if (!int.TryParse(this.textBox_ColorTemperature.Text, out rValue))
                {
                    rValue = 25000;
                    this.textBox_ColorTemperature.Text = "25000";
                }
                return rValue;
            }
            // Clamped to the track bar range 1700..25000 before assigning
            // trackBar_ColorTemperature.Value, which throws outside that range.
            set
            {
                // For example, 1000 becomes 1700 in both the box and the track bar.
                _temperatureValue = value;
                if (_temperatureValue > 25000)
                {
                    _temperatureValue = 25000;
                }
                else if (_temperatureValue < 1700)
                {
                    _temperatureValue = 1700;
                }
                textBox_ColorTemperature.Text = _temperatureValue.ToString();
                trackBar_ColorTemperature.Value = _temperatureValue;
            }
        }
        /// <summary>
        /// 获取色坐表参考
        /// </summary>
        public List<float[]> ListLxy
        {
            get
            {
                return _listLxy;
            }
            set
            {
                _listLxy = value;
            }
        }
        /// <summary>
        /// 色坐表参考X坐标
        /// </summary>
        public int XIndex
        {
            get
            {
                return xIndex;
            }
            set
            {
                xIndex = value;
            }
        }
        /// <summary>
        /// 色坐表参考Y坐标
        /// </summary>
        public int YIndex
        {
            get
            {
                return yIndex;
            }
            set
            {
                yIndex = value;
            }
        }
        
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        public UCAdjustmentTarget()
        {
            InitializeComponent();
        }

        private void checkBox_EnableColorTemperature_Click(object sender, EventArgs e)
        {
          
        }

        /// <summary>
        /// Handles the luminance attenuation dialog. AttenuationValue is a fraction of the measured
        /// luminance: measured red 900 with 0.2 gives a red target of 900 × 0.8 = 720.
        /// </summary>
        void frmLuminanceAdjust_LumAttenuationEvent(object sender, LumAttenuationEventArgs Args)
        {
            // In synchronised mode with temperature enabled, only white luminance is scaled.
            // Otherwise only the colour named by LEDColor changes, and White or any other value
            // changes nothing.
            if ((Args.IsSynchro == true)&&(checkBox_EnableColorTemperature.Checked==true))
            {
                
                _targetGamutInfo.WLum = (float)(_measureGamutInfo.WLum * (1-Args.AttenuationValue));
                textBox_wLum.Text =_targetGamutInfo.WLum.ToString("f2");
            }        
            else
            {
                switch (Args.LEDColor)
                {
                    case LEDColorType.Red:
                        _targetGamutInfo.RLum = (float)(_measureGamutInfo.RLum*(1-Args.AttenuationValue));
                        break;
                    case LEDColorType.Green:
                        _targetGamutInfo.GLum = (float)(_measureGamutInfo.GLum*(1-Args.AttenuationValue));
                        break;
                    case LEDColorType.Blue:
                        _targetGamutInfo.BLum = (float)(_measureGamutInfo.BLum * (1 - Args.AttenuationValue));
                        break;
                }
            }
            // Rewriting every box also recomputes the derived side. A new red target moves the
            // white point in RGB mode, and a new white luminance redistributes RGB luminance in
            // temperature mode.
            SetViewValue(_targetGamutInfo);
        }

        void frmAdvancedChromaImg_AddCxCyPointEvent(object sender, AddCxCyPointEventArgs Args)
        {
            // The x/y picked in the chroma dialog replaces the target x/y of the named primary,
            // converted to float through its text form.
            switch (Args.LedColor)
            {
                case LEDColorType.Blue:
                    _targetGamutInfo.BCx = float.Parse(Args.LedCx.ToString());
                    _targetGamutInfo.BCy = float.Parse(Args.LedCy.ToString());
                    break;
                case LEDColorType.Green:
                    _targetGamutInfo.GCx = float.Parse(Args.LedCx.ToString());
                    _targetGamutInfo.GCy = float.Parse(Args.LedCy.ToString());
                    break;
                case LEDColorType.Red:
                    _targetGamutInfo.RCx = float.Parse(Args.LedCx.ToString());
                    _targetGamutInfo.RCy = float.Parse(Args.LedCy.ToString());
                    break;
            }
            SetViewValue(_targetGamutInfo);
        }

        /// <summary>
        /// Clamps the parsed value into [min, max] and rewrites it to four decimals. For example,
        /// 0.8 in a red x box (max 0.74) becomes "0.7400" and the result is true. Empty or
        /// non-numeric text cancels validation, so focus stays in the box, and the result is false.
        /// </summary>
        private bool textBoxValidating(TextBox textBox, CancelEventArgs e, double max, double min)
        {
            double dvalue;
            if (!double.TryParse(textBox.Text, out dvalue))
            {
                e.Cancel = true;
                return false;
            }
            if (dvalue < min)
            {
                dvalue = min;
            }
            else if (dvalue > max)
            {
                dvalue = max;
            }
            textBox.Text = dvalue.ToString("0.0000");

            return true;
        }
        //事件处理
        public event TargetColorGamutHandler TargetColorGamutEvent;

        private void InvokeTargetColorGamut(object sender)
        {
            if (TargetColorGamutEvent != null)
            {
                // The payload is read from the text boxes through GetTargetValue, not from
                // _targetGamutInfo.
                TargetColorGamutEventArgs arg = new TargetColorGamutEventArgs(GetTargetValue());
                TargetColorGamutEvent(sender, arg);
            }
        }

        /// <summary>
        /// Each x/y Validating handler clamps to its own range (red x here: 0.38 to 0.74). Only if
        /// the text parsed does it copy all boxes into _targetGamutInfo and recheck luminance.
        /// Derived values are recomputed afterwards in textBox_rCx_Validated, which the designer
        /// wires to every x/y box and to white luminance.
        /// </summary>
        private void textBox_rCx_Validating(object sender, CancelEventArgs e)
        {

            if (!textBoxValidating((TextBox)sender, e, 0.74, 0.38))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_rCy_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.51, 0.12))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_gCx_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.48, 0.001))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_gCy_Validating(object sender, CancelEventArgs e)
        {
            // Green y accepts up to 1, so 1.2 becomes "1.0000".
            if (!textBoxValidating((TextBox)sender, e, 1, 0.33))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_bCx_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.42, 0.03))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_bCy_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.33, 0.001))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_wCx_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.8, 0.001))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_wCy_Validating(object sender, CancelEventArgs e)
        {
            if (!textBoxValidating((TextBox)sender, e, 0.9, 0.001))
            {
                return;
            }
            UpdateTargets();
            Check_targetLum();
        }

        /// <summary>
        /// Runs after a box has passed validation. Depending on the check box, it derives white
        /// from RGB or RGB luminance from white, using the values just clamped.
        /// </summary>
        private void textBox_rCx_Validated(object sender, EventArgs e)
        {
            //重算白点值
            if (sender != null)
            {
                TextBox textBox = sender as TextBox;
                if (checkBox_EnableColorTemperature.Checked == false)
                {
                    ReComputeWhite();
                }
                else
                {
                    ReComputeRGBLum();
                }
                ///量算色温
                if (textBox.Name == "textBox_wCx")
                {
                    // An unchanged white x skips the temperature lookup and returns at once, which
                    // also skips the trailing UpdateTargets and Check_targetLum. A zero cache is
                    // treated as a change.
                    if (_dWCx != 0)
                    {
                        if (double.Parse(textBox.Text.Trim()) == _dWCx)
                        {
                            return;
                        }
                    }
                    // Caches the new white x and converts the white point back to a temperature
                    // for the box and track bar.
                    _dWCx = double.Parse(textBox.Text.Trim());
                    SetTemperature();
                }
                if (textBox.Name == "textBox_wCy")
                {
                    if (_dWCy != 0)
                    {
                        if (double.Parse(textBox.Text.Trim()) == _dWCy)
                        {
                            return;
                        }
                    }
                    _dWCy = double.Parse(textBox.Text.Trim());
                    SetTemperature();
                }
                //重算亮度值
                Check_targetLum();
            }
            // Copies the recomputed boxes into _targetGamutInfo so the stored target matches what
            // is displayed.
            UpdateTargets(); 
            Check_targetLum();
        }

        /// <summary>
        /// Shared by typed input, the track bar and the preset links. The temperature is clamped to
        /// 1700..25000, the bounds of trackBar_ColorTemperature, before assigning Value, because an
        /// out-of-range Value throws. For example, 30000 becomes 25000.
        /// </summary>
        private void textBox_ColorTemperature_ValidateAction()
        {
            // The cast truncates, so "6500.9" becomes 6500. Validating has already checked that
            // the text parses, and the track bar and link paths write an integer before calling
            // here.
            int kv = (int)double.Parse(textBox_ColorTemperature.Text);
            double wCx, wCy;
            if (kv > 25000)
            {
                kv = 25000;
            }
            if (kv < 1700)
            {
                kv = 1700;
            }
            textBox_ColorTemperature.Text = kv.ToString();
            trackBar_ColorTemperature.Value = kv;
            // The clamped text just written is parsed again here. If the conversion returns false,
            // the white boxes keep their previous values, but RGB luminance is still recomputed
            // from them.
            if (commonMethod.GetXYFromTemperature(double.Parse(this.textBox_ColorTemperature.Text.Trim()), out wCx, out wCy))
            {
                textBox_wCx.Text = wCx.ToString("0.0000");
                textBox_wCy.Text = wCy.ToString("0.0000");
                // Caching the rounded values means a later Validated on an untouched white box
                // finds them equal and skips converting x/y back to a temperature.
                _dWCx = double.Parse(textBox_wCx.Text);
                _dWCy = double.Parse(textBox_wCy.Text);
            }

            // White luminance stays as entered, and the RGB luminances are redistributed so they
            // mix to the new white point.
            ReComputeRGBLum();

            UpdateTargets();
            Check_targetLum();
        }

        /// <summary>
        /// 色温
        /// </summary>
        private void textBox_ColorTemperature_Validating(object sender, CancelEventArgs e)
        {
            // Empty or non-numeric text cancels validation, so focus stays in the box.
            double dValue;
            if (!double.TryParse(textBox_ColorTemperature.Text, out dValue))
            {
                e.Cancel = true;
                return;
            }
            textBox_ColorTemperature_ValidateAction();
        }

        /// <summary>
        /// Unparsable text leaves wLum at 0 and is handled like a zero entry.
        /// </summary>
        private void textBox_wLum_Validating(object sender, CancelEventArgs e)
        {
            double wLum = 0;
            Double.TryParse((sender as TextBox).Text.Trim(), out wLum);
            // Caps white luminance at 1% above the sum of the measured RGB luminances. With 900 +
            // 1800 + 300 = 3000 the cap is 3030, so 4000 becomes "3030".
            double maxWLum = (_measureGamutInfo.RLum + _measureGamutInfo.GLum + _measureGamutInfo.BLum) * 1.01;
            if (wLum > maxWLum)
            {
                (sender as TextBox).Text = maxWLum.ToString();
            }
            // Zero or unparsable input becomes "1", which keeps white luminance above zero.
            if ((sender as TextBox).Text.Trim() == "0" || wLum == 0)
            {
                (sender as TextBox).Text = "1";
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void AdjustmentTarget_Click(object sender, EventArgs e)
        {
            lable_standardLv.Focus();
        }
        
        private void AdjustmentTarget_Load(object sender, EventArgs e)
        {
            // Applies the read-only pattern for the current mode. The track bar and preset links
            // are then enabled to match _isEnableTemprature, which the IsEnableTemprature setter
            // may have set before load.
            SetViewEnable();
            if (_isAdjustToolDisplay)
            {
                this.crystalButton_tool.Visible = true;
            }
            else
            {
                this.crystalButton_tool.Visible = false;
            }
            
            ///色温滚动条
            if (_isEnableTemprature)
            {
                trackBar_ColorTemperature.Enabled = true;
                this.linkLabel_5000.Enabled = true;
                this.linkLabel_6500.Enabled = true;
                this.linkLabel_9300.Enabled = true;
            }
            else
            {
                trackBar_ColorTemperature.Enabled = false;
                this.linkLabel_5000.Enabled = false;
                this.linkLabel_6500.Enabled = false;
                this.linkLabel_9300.Enabled = false;
            }
            // Dialog handlers are attached here, so events raised by the dialogs reach this
            // control only once Load has run.
            this.frmAdvancedChromaImg.AddCxCyPointEvent += new frmAdvancedChromaImg.AddCxCyPointEventHandler(frmAdvancedChromaImg_AddCxCyPointEvent);

            this.frmLuminanceAdjust.LumAttenuationEvent += new LumAttenuationEventHandler(frmLuminanceAdjust_LumAttenuationEvent);
        }

        private TargetGamutInfo GetTargetValue()
        {
            TargetGamutInfo targetGamutInfo = new TargetGamutInfo();

            // Builds a new object from the boxes, not from _targetGamutInfo. float.Parse throws if
            // any box holds non-numeric text.
            targetGamutInfo.RLum = float.Parse(textBox_rLum.Text.Trim());
            targetGamutInfo.RCx = float.Parse(textBox_rCx.Text.Trim());
            targetGamutInfo.RCy = float.Parse(textBox_rCy.Text.Trim());
            targetGamutInfo.GLum = float.Parse(textBox_gLum.Text.Trim());
            targetGamutInfo.GCx = float.Parse(textBox_gCx.Text.Trim());
            targetGamutInfo.GCy = float.Parse(textBox_gCy.Text.Trim());
            targetGamutInfo.BLum = float.Parse(textBox_bLum.Text.Trim());
            targetGamutInfo.BCx = float.Parse(textBox_bCx.Text.Trim());
            targetGamutInfo.BCy = float.Parse(textBox_bCy.Text.Trim());                                                               
            targetGamutInfo.WLum = float.Parse(textBox_wLum.Text.Trim());
            targetGamutInfo.WCx = float.Parse(textBox_wCx.Text.Trim());
            targetGamutInfo.WCy = float.Parse(textBox_wCy.Text.Trim());

            return targetGamutInfo;
        }

        //设置界面属性启用
        private void SetViewEnable()
        {
            // Checked means white first: white luminance, white x/y and temperature are edited and
            // RGB luminance is derived. Unchecked means RGB first.
            if (checkBox_EnableColorTemperature.Checked == true)
            {
                SetEnable(TargetSetMode.WhiteFirst, _isSetChrama);
            }
            else
            {
                SetEnable(TargetSetMode.RGBFirst, _isSetChrama);
            }
        }

        //设置白点色温
        private void SetTemperature()
        {
            // Converts the white x/y in the boxes to a colour temperature and shows it rounded to
            // an integer.
            double kValue= commonMethod.GetColorTemperature(float.Parse(textBox_wCx.Text.Trim()), 
                float.Parse(textBox_wCy.Text.Trim()));
            textBox_ColorTemperature.Text = kValue.ToString("0");
            //整数比较->强转double

            _ReCompute = true;
            // Only the track bar value is clamped, since assigning it outside 1700..25000 throws.
            // The text box keeps the computed figure, so 30000 appears in the box while the bar
            // sits at 25000.
            int kv = (int)double.Parse(textBox_ColorTemperature.Text);
            if (kv > 25000)
            {
                kv = 25000;
            }
            if (kv < 1700)
            {
                kv = 1700;
            }
            trackBar_ColorTemperature.Value = kv;
        }

        //设置界面属性是否可编辑
        private void SetEnable(TargetSetMode targetMode,bool isChroma)
        {
            switch (targetMode)
            {
                case TargetSetMode.WhiteFirst: //白点优先
                    // White first: the RGB luminances become derived and locked, while the white
                    // fields and temperature are editable.
                    textBox_rLum.ReadOnly = true;
                    textBox_rCx.ReadOnly = false;
                    textBox_rCy.ReadOnly = false;
                    textBox_gLum.ReadOnly = true;
                    textBox_gCx.ReadOnly = false;
                    textBox_gCy.ReadOnly = false;
                    textBox_bLum.ReadOnly = true;
                    textBox_bCx.ReadOnly = false;
                    textBox_bCy.ReadOnly = false;
                    textBox_wLum.ReadOnly = false;
                    textBox_wCx.ReadOnly = false;
                    textBox_wCy.ReadOnly = false;
                    textBox_ColorTemperature.ReadOnly = false;
                    break;
                // RGB first: the white fields and temperature become derived and locked.
                case TargetSetMode.RGBFirst: //RGB优先
                    textBox_rLum.ReadOnly = false;
                    textBox_rCx.ReadOnly = false;
                    textBox_rCy.ReadOnly = false;
                    textBox_gLum.ReadOnly = false;
                    textBox_gCx.ReadOnly = false;
                    textBox_gCy.ReadOnly = false;
                    textBox_bLum.ReadOnly = false;
                    textBox_bCx.ReadOnly = false;
                    textBox_bCy.ReadOnly = false;
                    textBox_wLum.ReadOnly = true;
                    textBox_wCx.ReadOnly = true;
                    textBox_wCy.ReadOnly = true;
                    textBox_ColorTemperature.ReadOnly = true;
                    break;
            }
            // Chroma lock is applied after the mode switch so it overrides the mode's settings for
            // the RGB x/y boxes and the temperature box.
            if (!isChroma)
            {
                textBox_rCx.ReadOnly = true;
                textBox_rCy.ReadOnly = true;
                textBox_gCx.ReadOnly = true;
                textBox_gCy.ReadOnly = true;
                textBox_bCx.ReadOnly = true;
                textBox_bCy.ReadOnly = true;
                btn_chroma.Enabled = false;
                this.textBox_ColorTemperature.ReadOnly = true;
            }
            else
            {
                btn_chroma.Enabled = true;
                this.textBox_ColorTemperature.Enabled = true;
            }
            // The track bar follows the temperature flag, not the mode or the chroma lock.
            trackBar_ColorTemperature.Enabled = _isEnableTemprature;
            // Read-only boxes get the Control background and editable ones get Window. This
            // replaces colours set earlier by SetLumBackColor, setCxCyBackColor or
            // Check_targetLum, except on the white luminance box, which is not recoloured here.
            if (textBox_rLum.ReadOnly)
            {
                textBox_rLum.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_rLum.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_rCx.ReadOnly)
            {
                textBox_rCx.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_rCx.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_rCy.ReadOnly)
            {
                textBox_rCy.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_rCy.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_gLum.ReadOnly)
            {
                textBox_gLum.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_gLum.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_gCx.ReadOnly)
            {
                textBox_gCx.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_gCx.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_gCy.ReadOnly)
            {
                textBox_gCy.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_gCy.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_bLum.ReadOnly)
            {
                textBox_bLum.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_bLum.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_bCx.ReadOnly)
            {
                textBox_bCx.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_bCx.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_bCy.ReadOnly)
            {
                textBox_bCy.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_bCy.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_wCx.ReadOnly)
            {
                textBox_wCx.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_wCx.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_wCy.ReadOnly)
            {
                textBox_wCy.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_wCy.BackColor = System.Drawing.SystemColors.Window;
            }
            if (textBox_ColorTemperature.ReadOnly)
            {
                textBox_ColorTemperature.BackColor = System.Drawing.SystemColors.Control;
            }
            else
            {
                textBox_ColorTemperature.BackColor = System.Drawing.SystemColors.Window;
            }
            // Read-only boxes are also disabled, so the user cannot focus or edit them.
            this.textBox_ColorTemperature.Enabled = !textBox_ColorTemperature.ReadOnly;
            this.textBox_rLum.Enabled = !textBox_rLum.ReadOnly;
            this.textBox_rCx.Enabled = !textBox_rCx.ReadOnly;
            this.textBox_rCy.Enabled = !textBox_rCy.ReadOnly;
            this.textBox_gLum.Enabled = !textBox_gLum.ReadOnly;
            this.textBox_gCx.Enabled = !textBox_gCx.ReadOnly;
            this.textBox_gCy.Enabled = !textBox_gCy.ReadOnly;
            this.textBox_bLum.Enabled = !textBox_bLum.ReadOnly;
            this.textBox_bCx.Enabled = !textBox_bCx.ReadOnly;
            this.textBox_bCy.Enabled = !textBox_bCy.ReadOnly;
            this.textBox_wLum.Enabled = !textBox_wLum.ReadOnly;
            this.textBox_wCx.Enabled = !textBox_wCx.ReadOnly;
            this.textBox_wCy.Enabled = !textBox_wCy.ReadOnly;

        }

        //根据RGB色坐和亮度计算白点
        private void ReComputeWhite()
        {
            double wLum = 0;
            double wCx = 0;
            double wCy = 0;
            // Parses the RGB boxes with double.Parse, so each box must hold numeric text.
            this.commonMethod.RGBCxCyToWhiteCxCy(double.Parse(this.textBox_rLum.Text),
                double.Parse(this.textBox_rCx.Text), double.Parse(this.textBox_rCy.Text),
                double.Parse(this.textBox_gLum.Text), double.Parse(this.textBox_gCx.Text), double.Parse(this.textBox_gCy.Text),
                double.Parse(this.textBox_bLum.Text), double.Parse(this.textBox_bCx.Text), double.Parse(this.textBox_bCy.Text),
                ref wLum, ref wCx, ref wCy);
            textBox_wLum.Text = wLum.ToString("0.00");
            textBox_wCx.Text = wCx.ToString("0.0000");
            textBox_wCy.Text = wCy.ToString("0.0000");

            // Re-parses the rounded text so _targetGamutInfo holds exactly the displayed white
            // values. A computed 0.323649 is stored as 0.3236.
            _targetGamutInfo.WLum = float.Parse(textBox_wLum.Text.Trim());
            _targetGamutInfo.WCx = float.Parse(textBox_wCx.Text.Trim());
            _targetGamutInfo.WCy = float.Parse(textBox_wCy.Text.Trim());
        }
        /// <summary>
        /// 根据白点亮度，白点xy和色坐计算RGB xy对应的亮度
        /// </summary>
        private void ReComputeRGBLum()
        {
            double dRLum = 0;
            double dGLum = 0;
            double dBLum = 0;
            // White luminance is an input here. It is rewritten below only to bring it to two
            // decimals.
            double wLum =double.Parse(textBox_wLum.Text.Trim());
            // Takes white luminance and x/y plus each primary's x/y, and returns the three
            // luminances that mix to that white.
            commonMethod.RGBCxCyFromWhiteCxCy(out dRLum, double.Parse(textBox_rCx.Text),
                double.Parse(textBox_rCy.Text), out dGLum, double.Parse(textBox_gCx.Text),
                double.Parse(textBox_gCy.Text), out dBLum, double.Parse(textBox_bCx.Text),
                double.Parse(textBox_bCy.Text), wLum, double.Parse(textBox_wCx.Text.Trim()), double.Parse(textBox_wCy.Text.Trim()));
            textBox_wLum.Text = wLum.ToString("0.00");
            // Only the boxes change here. _targetGamutInfo is updated when UpdateTargets copies
            // the boxes into it.
            textBox_rLum.Text = dRLum.ToString("0.00");
            textBox_gLum.Text = dGLum.ToString("0.00");
            textBox_bLum.Text = dBLum.ToString("0.00");
        }

        /// <summary>
        /// 检查亮度是否超出最大亮度范围
        /// </summary>
        private void Check_targetLum()
        {
            //白颜色
            textBox_rLum.BackColor = Color.White;
            // Every RGB luminance box is reset to white first, so only the colour reported in this
            // pass ends up red.
            textBox_gLum.BackColor = Color.White;
            textBox_bLum.BackColor = Color.White;
            LEDColorType colorType = LEDColorType.White;
            // Compares target with measured values and reports one failing colour. A White result,
            // or any colour other than red, green or blue, leaves all three boxes white.
            bool isTarget = CheckTarget.CheckTargetIsOk(_measureGamutInfo, _targetGamutInfo, out colorType);
            if (!isTarget)
            {
                switch (colorType)
                {
                    case LEDColorType.Blue:
                        textBox_bLum.BackColor = Color.Red;
                        break;
                    case LEDColorType.Green:
                        textBox_gLum.BackColor = Color.Red;
                        break;
                    case LEDColorType.Red:
                        textBox_rLum.BackColor = Color.Red;
                        break;
                }
            }
            else
            {
                    if (textBox_rLum.BackColor == Color.LightPink)
                    {
                        textBox_rLum.BackColor = Color.White;
                    }
                    if (textBox_gLum.BackColor == Color.LightPink)
                    {
                        textBox_gLum.BackColor = Color.White;
                    }
                    if (textBox_bLum.BackColor == Color.LightPink)
                    {
                        textBox_bLum.BackColor = Color.White;
                    }
            }
        }
        //色度调整
        private void btn_chroma_Click(object sender, EventArgs e)
        {
            // Passes the reference list and its indices to the chroma dialog, along with two
            // triangles: measured and current target. Picks come back through
            // frmAdvancedChromaImg_AddCxCyPointEvent.
            this.frmAdvancedChromaImg.XIndex = xIndex;
            this.frmAdvancedChromaImg.YIndex = yIndex;
            this.frmAdvancedChromaImg.ListLxy = _listLxy;
            this.frmAdvancedChromaImg.ChromaList = GetMeasTargetsTriList();
            this.frmAdvancedChromaImg.ReloadLang(strLanResFile);
            this.frmAdvancedChromaImg.ShowDialog();
        }
        //辅助工具
        private void crystalButton_tool_Click(object sender, EventArgs e)
        {
            // Attenuation percent is (measured − target) / measured × 100, truncated. Measured red
            // 1000 with target 750 gives 25. A target above the measured value gives a negative
            // figure, which is clamped to 0.
            this.frmLuminanceAdjust.ReloadLang(strLanResFile);
            this.frmLuminanceAdjust.IsEnableColorTemperature = this.checkBox_EnableColorTemperature.Checked;
            int iRedLumAttenuation = (int)(((_measureGamutInfo.RLum - _targetGamutInfo.RLum) / _measureGamutInfo.RLum) * 100);
            if (iRedLumAttenuation < 0)
            {
                iRedLumAttenuation = 0;
            }
            this.frmLuminanceAdjust.RedLumAttenuation = iRedLumAttenuation;
            int iGreenLumAttenuation = (int)(((_measureGamutInfo.GLum - _targetGamutInfo.GLum) / _measureGamutInfo.GLum) * 100);
            if (iGreenLumAttenuation < 0)
            {
                iGreenLumAttenuation = 0;
            }
            this.frmLuminanceAdjust.GreenLumAttenuation = iGreenLumAttenuation;
            int iBlueLumAttenuation = (int)(((_measureGamutInfo.BLum - _targetGamutInfo.BLum) / _measureGamutInfo.BLum) * 100);
            if (iBlueLumAttenuation < 0)
            {
                iBlueLumAttenuation = 0;
            }
            this.frmLuminanceAdjust.BlueLumAttenuation = iBlueLumAttenuation;
            this.frmLuminanceAdjust.ShowDialog();
        }

        private void textBox_rLum_Validating(object sender, CancelEventArgs e)
        {
            // Blank or non-numeric input cancels validation and keeps focus in the box. Values at
            // or below 1 are raised to 1.
            bool hasText = !string.IsNullOrEmpty((sender as TextBox).Text.Trim());
            double dLum;
             if (!hasText || !double.TryParse((sender as TextBox).Text.Trim(), out dLum))
            {
                e.Cancel = true;
                return;
            }
            // No upper bound is applied here. A luminance above what the measured set allows is
            // flagged afterwards by Check_targetLum.
            if (dLum <= 1)
            {
                (sender as TextBox).Text = "1";
            }
            UpdateTargets();
            Check_targetLum();
        }

        private void textBox_rLum_Validated(object sender, EventArgs e)
        {
            // The designer wires this to all three RGB luminance boxes. A changed luminance
            // derives a new white point and temperature; in white-first mode these boxes are
            // read-only and disabled.
            ReComputeWhite();
            SetTemperature();
            UpdateTargets();

            Check_targetLum();
        }

        private void SetViewValue(TargetGamutInfo targetGamutInfo) 
        {
            // Luminances are shown to two decimals and x/y to four, the same formats the recompute
            // methods write.
            textBox_rLum.Text = targetGamutInfo.RLum.ToString("0.00");
            textBox_rCx.Text = targetGamutInfo.RCx.ToString("0.0000");
            textBox_rCy.Text = targetGamutInfo.RCy.ToString("0.0000");
            textBox_gLum.Text = targetGamutInfo.GLum.ToString("0.00");
            textBox_gCx.Text = targetGamutInfo.GCx.ToString("0.0000");
            textBox_gCy.Text = targetGamutInfo.GCy.ToString("0.0000");
            textBox_bLum.Text = targetGamutInfo.BLum.ToString("0.00");
            textBox_bCx.Text = targetGamutInfo.BCx.ToString("0.0000");
            textBox_bCy.Text = targetGamutInfo.BCy.ToString("0.0000");

            textBox_wLum.Text = targetGamutInfo.WLum.ToString("0.00");
            textBox_wCx.Text = targetGamutInfo.WCx.ToString("0.0000");
            textBox_wCy.Text = targetGamutInfo.WCy.ToString("0.0000");
            // The derived boxes are then recomputed from the displayed values, replacing the
            // incoming RGB luminances in temperature mode and the incoming white point otherwise.
            if (checkBox_EnableColorTemperature.Checked == true)
            {
                ReComputeRGBLum();
            }
            else
            {
                ReComputeWhite();
                SetTemperature();
            }
        }

        //计算目标值
        private void UpdateTargets()
        {
            // Every box is parsed with float.Parse, so all twelve must hold numeric text.
            _targetGamutInfo.WLum = float.Parse(textBox_wLum.Text.Trim());
            _targetGamutInfo.WCx = float.Parse(textBox_wCx.Text.Trim());
            _targetGamutInfo.WCy = float.Parse(textBox_wCy.Text.Trim());
            _targetGamutInfo.RLum = float.Parse(textBox_rLum.Text.Trim());
            _targetGamutInfo.RCx = float.Parse(textBox_rCx.Text.Trim());
            _targetGamutInfo.RCy = float.Parse(textBox_rCy.Text.Trim());
            _targetGamutInfo.GLum = float.Parse(textBox_gLum.Text.Trim());
            _targetGamutInfo.GCx = float.Parse(textBox_gCx.Text.Trim());
            _targetGamutInfo.GCy = float.Parse(textBox_gCy.Text.Trim());
            _targetGamutInfo.BLum = float.Parse(textBox_bLum.Text.Trim());
            _targetGamutInfo.BCx = float.Parse(textBox_bCx.Text.Trim());
            _targetGamutInfo.BCy = float.Parse(textBox_bCy.Text.Trim());
        }

        private void linkLabel_5000_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Setting Value in code does not raise Scroll, so the shared action is called
            // directly. It converts 5000 to white x/y and redistributes RGB luminance.
            int temperature = 5000;
            trackBar_ColorTemperature.Value = temperature;
            this.textBox_ColorTemperature.Text = temperature.ToString();
            textBox_ColorTemperature_ValidateAction();
        }

        private void linkLabel_6500_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int temperature = 6500;
            trackBar_ColorTemperature.Value = temperature;
            this.textBox_ColorTemperature.Text = temperature.ToString();
            textBox_ColorTemperature_ValidateAction();
        }

        private void linkLabel_9300_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            int temperature = 9300;
            trackBar_ColorTemperature.Value = temperature;
            this.textBox_ColorTemperature.Text = temperature.ToString();
            textBox_ColorTemperature_ValidateAction();
        }

        private void trackBar_ColorTemperature_Scroll(object sender, EventArgs e)
        {
            // Scroll is raised by user movement. The value is already within 1700..25000, so the
            // clamp in the shared action leaves it unchanged.
            textBox_ColorTemperature.Text = trackBar_ColorTemperature.Value.ToString();
            textBox_ColorTemperature_ValidateAction();
        }

        /// <summary>
        /// 获取目标色域
        /// </summary>
        /// <returns></returns>
        private List<ColorTriangleObject> GetMeasTargetsTriList()
        {
            // The measured triangle is drawn white with width 2 and the target triangle black with
            // width 1. The target is read from the boxes, so edits not yet stored are shown too.
            List<ColorTriangleObject> resultList = new List<ColorTriangleObject>();
            ///实测
            ColorTriangleObject colorTriangleObject = new ColorTriangleObject();
            colorTriangleObject.Triangle = new TrianglePoint(
                new PointF(_measureGamutInfo.RCx, _measureGamutInfo.RCy),
                new PointF(_measureGamutInfo.GCx, _measureGamutInfo.GCy),
                new PointF(_measureGamutInfo.BCx, _measureGamutInfo.BCy)
            );
            colorTriangleObject.ForeColor = Color.White;
            colorTriangleObject.TrigleLineWidth = 2;
            resultList.Add(colorTriangleObject);
            ///目标       
            colorTriangleObject = new ColorTriangleObject();
            colorTriangleObject.Triangle = new TrianglePoint(
                new PointF(float.Parse(textBox_rCx.Text.Trim()), float.Parse(textBox_rCy.Text.Trim())),
                new PointF(float.Parse(textBox_gCx.Text.Trim()), float.Parse(textBox_gCy.Text.Trim())),
                new PointF(float.Parse(textBox_bCx.Text.Trim()), float.Parse(textBox_bCy.Text.Trim()))
            );
            colorTriangleObject.ForeColor = Color.Black;
            colorTriangleObject.TrigleLineWidth = 1;
            resultList.Add(colorTriangleObject);

            return resultList;
        }
        private void checkBox_EnableColorTemperature_CheckedChanged(object sender, EventArgs e)
        {
            // Checking disables the luminance tool and enables the temperature controls, and
            // clearing does the reverse. SetViewEnable then swaps which side is editable, but no
            // value is recomputed until the next edit.
            if (checkBox_EnableColorTemperature.Checked)
            {
                crystalButton_tool.Enabled = false;
                _isEnableTemprature = true;
                ///滚动条色温
                trackBar_ColorTemperature.Enabled = true;
                this.linkLabel_5000.Enabled = true;
                this.linkLabel_6500.Enabled = true;
                this.linkLabel_9300.Enabled = true;
            }
            else
            {
                crystalButton_tool.Enabled = true;
                _isEnableTemprature = false;
                trackBar_ColorTemperature.Enabled = false;
                this.linkLabel_5000.Enabled = false;
                this.linkLabel_6500.Enabled = false;
                this.linkLabel_9300.Enabled = false;
            }
            SetViewEnable();
        }

        /// <summary>
        /// 改变语言
        /// </summary>
        /// <param name="sLanResFile"></param>
        public void ReloadLanguage(string sLanResFile)
        {
            // The path is stored for btn_chroma_Click and crystalButton_tool_Click, which reload
            // each dialog's language before showing it.
            strLanResFile = sLanResFile;

            Hashtable htRes = null;
            MultiLanguageUtils.ReadLanguageResource(sLanResFile, "UCAdjustmentTarget_String", ref htRes);
        }

        /// <summary>
        /// 获取设置的目标值
        /// </summary>
        /// <returns></returns>
        public TargetGamutInfo GetTargetGamutInfo()
        {
            // Returns a new object built from the text boxes, separate from _targetGamutInfo.
            return GetTargetValue();
        }

        /// <summary>
        /// 清除值
        /// </summary>
        public void ClearValue()
        {
            // Disables the whole control without changing any value. Assigning MeasureGamutInfo or
            // TargetGamutInfo enables it again.
            this.Enabled = false;
        }

        /// <summary>
        /// 设置亮度框颜色
        /// </summary>
        /// <param name="ledColor"></param>
        /// <param name="backColor"></param>
        public void SetLumBackColor(LEDColorType ledColor, Color backColor)
        {
            // Red, green and blue colours set here last only until the next SetEnable or
            // Check_targetLum, since both reset those luminance backgrounds.
            switch (ledColor)
            {
                case LEDColorType.Red:
                    textBox_rLum.BackColor = backColor;
                    break;
                case LEDColorType.Green:
                    textBox_gLum.BackColor = backColor;
                    break;
                case LEDColorType.Blue:
                    textBox_bLum.BackColor = backColor;
                    break;
                case LEDColorType.White:
                    textBox_wLum.BackColor = backColor;
                    break;
            }
        }

        /// <summary>
        /// 设置Cx和Cy框颜色
        /// </summary>
        /// <param name="ledColor"></param>
        /// <param name="backColor"></param>
        public void setCxCyBackColor(LEDColorType ledColor, Color backColor)
        {
            // These colours are overwritten by the next SetEnable, which recolours every x/y box
            // by its read-only state.
            switch (ledColor)
            {
                case LEDColorType.Red:
                    textBox_rCx.BackColor = backColor;
                    textBox_rCy.BackColor = backColor;
                    break;
                case LEDColorType.Green:
                    textBox_gCx.BackColor = backColor;
                    textBox_gCy.BackColor = backColor;
                    break;
                case LEDColorType.Blue:
                    textBox_bCx.BackColor = backColor;
                    textBox_bCy.BackColor = backColor;
                    break;
                case LEDColorType.White:
                    textBox_wCx.BackColor = backColor;
                    textBox_wCy.BackColor = backColor;
                    break;
            }
        }

        #endregion

        private void textBox_rCx_Validating_1(object sender, CancelEventArgs e)
        {
           
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }
    }
}
