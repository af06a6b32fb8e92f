/*
 * Shows a camera preview and a per-color saturation table for an LED correction step, and forwards
 * the user's brightness, exposure and analysis choices to the host through public delegates. The
 * host supplies the camera info and controller, binds a data source whose rows the grid turns into
 * result text, and pushes captured frames into SendCaptureDataEvent. Each accepted frame is
 * copied, converted to an 8-bit palette bitmap tinted by LED color, shown in the preview panel and
 * followed by an asynchronous OnRequestPreviewImage call. A second tab shows saved measurement
 * JPEGs per color. The _isStop flag, set on closing, stops frame handling once the viewers are
 * disposed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using CameraCtrl;
using Nova.Resource.Language;
using Nova.Correct.Saturability;
using Nova.Correct.Base;
using System.Threading;
using Nova.Windows.Forms;

namespace Nova.Control.Correct.PreviewForm
{
    public partial class Form_Preview : Form
    {
        /// <summary>
        /// Log sink used by logSend; when no handler is attached, messages are dropped.
        /// </summary>
        public delegate void SendLogMessage(string logInfo);
        public SendLogMessage OnSendLogMessage = null;

        /// <summary>
        /// Raised from the brightness combo cell with the edited row's color and a level that has
        /// already been checked to lie between 0 and 100.
        /// </summary>
        public delegate void ChangeLum(Nova.Correct.Base.LEDColorType color, int iLum);
        public ChangeLum OnChangeLum = null;

        /// <summary>
        /// Raised from the exposure combo cell; the string is the chosen value divided by 1000, so
        /// a choice of "300" is passed as "0.3".
        /// </summary>
        public delegate void ChangeExposureTime(Nova.Correct.Base.LEDColorType color, string strExposureTime);
        public ChangeExposureTime OnChangeExposureTime = null;

        /// <summary>
        /// Raised by the all-auto button.
        /// </summary>
        public delegate void buttonClick();
        public buttonClick OnButtonClick = null;

        /// <summary>
        /// Raised from SetAnalyseView with true when the auto radio button is checked.
        /// </summary>
        public delegate void AnalysisModeChanged(bool isAuto);
        public AnalysisModeChanged OnAnalysisModeChanged = null;

        /// <summary>
        /// Raised only for clicks on column 7, the Analyse button column, in a data row.
        /// </summary>
        public event DataGridViewCellEventHandler AnalysisClick;

        /// <summary>
        /// Called with BeginInvoke after each shown frame unless the frame's file name contains
        /// "black"; the bool carries the real-time analysis checkbox state.
        /// </summary>
        public delegate void RequestPreviewImage(Nova.Correct.Base.LEDColorType color, bool isRtAnalysis);
        /// <summary>
        /// 请求预览图像按钮响应处理
        /// </summary>
        public RequestPreviewImage OnRequestPreviewImage = null;

        /// <summary>
        /// Viewer for saved measurement images on the second tab, hosted in panel1.
        /// </summary>
        private netPicview _viewer;
        /// <summary>
        /// Measurement bitmap shown by _viewer; RefreshShow disposes the previous one before
        /// loading the next.
        /// </summary>
        private Bitmap _measImage;
        private string _strLangResFile;
        private string _strFileFloder;
        private string _strImageSavePath;
        /// <summary>
        /// Current preview frame; SendCaptureDataEvent disposes the prior frame only after the new
        /// one has been handed to the viewer.
        /// </summary>
        private Bitmap bmp;
        /// <summary>
        /// Viewer for live frames in panel_Preview; its zoom is kept in step with trackBar_Preview,
        /// which counts in percent.
        /// </summary>
        private netPicview _viewerPreview;
        /// <summary>
        /// Reusable copy of the latest frame, reallocated only when the frame length changes;
        /// DrawImageData converts it to gray bytes.
        /// </summary>
        private ushort[] data; //图像数据
        /// <summary>
        /// Holds a reference to the last accepted frame array; cleared on closing.
        /// </summary>
        private ushort[] receivedDatas = null;
        /// <summary>
        /// Filled by GetTargetRect through AnalyzeCameraProportion.
        /// </summary>
        private int _targetWidth = 0; //目标区域框宽
        private int _targetHeight = 0; //目标区域框高
        private LEDColorType _ledColor = LEDColorType.Green;
        /// <summary>
        /// Supplies NImageWidth and NImageHeight, which fix the expected frame length and the
        /// bitmap size.
        /// </summary>
        private ICameraInfo _cameraInfo;
        private string[] currentGetTvMode; //当前相机支持的曝光时间
        private BindingSource _bindingSource;
        private bool _isUsingDigital = true;
        /// <summary>
        /// Must be set with SetCameraController before the form loads, because Load captures
        /// through it.
        /// </summary>
        private Nova.Correct.CameraInterface.ICameraController _cameraController;

        /// <summary>
        /// Language entries read by RelaodLangMsg, keyed by lower-case names; null until then, so
        /// columns built in the constructor keep their default headers.
        /// </summary>
        private Hashtable _infoTable = null;
        private ManualResetEvent _manualWaitEvent = new ManualResetEvent(false);

        private string strSaveDirectory = Application.StartupPath;
        /// <summary>
        /// Set by setLedSquare; GetTargetRect reads the width as the column count and the height as
        /// the row count.
        /// </summary>
        private int _ledWidth = 0;
        private int _ledHeight = 0;

        /// <summary>
        /// Items of the brightness combo column.
        /// </summary>
        private string[] _lum = { "5", "7", "9", "11", "14", "18", "20", "22", "24", "26", "28", "30", "35", "40", "45", "50", 
                                  "55", "60", "65", "70", "75", "80", "85", "90", "95", "100" }; //亮度档位
        /// <summary>
        /// Items of the exposure combo column, replaced by the constructor's tvMode argument;
        /// chosen values are divided by 1000 before they reach the host or camera.
        /// </summary>
        private string[] _tvMode = { "80", "100", "160", "200", "300", "500", "600", "700", "800", "1000", "1300", "1600" };//用来存储曝光数
        /// <summary>
        /// Items of the aperture combo column, which is hidden after the columns are built.
        /// </summary>
        private string[] _avMode = { "4.5", "5.0", "5.6", "6.3", "7.1", "8.0", "9.0", "10", "11", "13", "14", "16", "18", "20", "22", "25", "29" }; //光圈
        /// <summary>
        /// Items of the ISO combo column, which is hidden after the columns are built.
        /// </summary>
        private string[] _isoMode = { "100", "200", "400", "800", "1600" };

        //图像分析调节参数
        private int _nMinImageArea = 50;//最小成像区域
        /// <summary>
        /// With _nMinImageArea above, bounds the image area judged normal by InitColorView: 50 to
        /// 150 inclusive; anything outside is shown in red.
        /// </summary>
        private int _nMaxImageArea = 150;//最大成像区域
        /// <summary>
        /// Saturation from 60 to 100 inclusive is normal; below is low and above is high.
        /// </summary>
        private int _nMinSaturation = 60;//最小饱和度
        private int _nMaxSaturation = 100;//最大饱和度

        /// <summary>
        /// Color used to tint the next preview bitmap and sent with OnRequestPreviewImage; set from
        /// frame file names, from the analysis radio buttons in real-time mode, or from the last
        /// edited brightness row.
        /// </summary>
        private LEDColorType _currentPreviewColor = LEDColorType.Green;

        /// <summary>
        /// Set at closing; ShowPIC and SendCaptureDataEvent then skip their work so they never
        /// touch the disposed viewers.
        /// </summary>
        private bool _isStop = false;

        //针对图像查看页的界面参数
        private bool _isCabinet = true;//标示当前显示的模式，为箱柜模式时，该变量为true

        //Localization字符串变量
        string str_Camera_LowSat = "偏低";
        string str_Camera_NormalSat = "正常";
        string str_Camera_HighSat = "偏高";
        string str_AutoAnalyse = "自动分析";
        string str_Analyse = "分析";
        string str_ImageArea = "成像大小";
        string str_MeasImg = "查看图像";
        string str_AreaSmall = "偏小";
        string str_AreaNormal = "合适";
        string str_AreaLarge = "偏大";
        string Err_Camera_Error = "相机未连接，请检查相机！";
        string str_TitleInfo = "提示";
        string str_CaptureFailed = "采集图像失败，请重试！";
        #region MergeRCBBegin
        /// <summary>
        /// 设置LED颜色
        /// </summary>
        public LEDColorType LedColor
        {
            // Only SetColorIndex reads this to pick the measurement radio button; RefreshShow also
            // overwrites it.
            set
            {
                this._ledColor = value;
            }
        }

        /// <summary>
        /// 是否使用数字相机
        /// </summary>
        public bool IsUseDigitalCamera
        {
            get
            {
                return this._isUsingDigital;
            }
            set
            {
                this._isUsingDigital = value;
            }
        }
        #endregion

        /// <summary>
        /// With real-time analysis on, only the row of the selected analysis color stays editable
        /// (rows 0, 1 and 2 are red, green and blue); otherwise all three rows are editable. A grid
        /// with fewer than three rows throws here, and the catch only writes a debug line.
        /// </summary>
        public void setGridViewEnable()
        {
            try
            {
                if (this.checkBox_RtAnalysis.Checked)
                {
                    this.dataGridView_saturationAnalyse.Rows[0].ReadOnly = !this.radioButton_AnalysisRed.Checked;
                    this.dataGridView_saturationAnalyse.Rows[1].ReadOnly = !this.radioButton_AnalysisGreen.Checked;
                    this.dataGridView_saturationAnalyse.Rows[2].ReadOnly = !this.radioButton_AnalysisBlue.Checked;
                }
                else
                {
                    this.dataGridView_saturationAnalyse.Rows[0].ReadOnly = false;
                    this.dataGridView_saturationAnalyse.Rows[1].ReadOnly = false;
                    this.dataGridView_saturationAnalyse.Rows[2].ReadOnly = false;
                }
            }
            catch (Exception ee)
            {
                System.Diagnostics.Debug.WriteLine("设置饱和度分析结果异常，可能原因，相机已断开" + ee.Message);
            }
        }

        /// <summary>
        /// Marshals to the UI thread with BeginInvoke, so a worker thread queues the close and
        /// returns at once instead of waiting for it.
        /// </summary>
        private void CloseForm()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new CloseFormDelegate(CloseForm));
            }
            else
                this.Close();
        }

        /// <summary>
        /// Row and column of the last clicked cell, recorded by CellClick and read by
        /// cbo_TextChanged to tell which color and setting an edit targets; -1 until the first
        /// click.
        /// </summary>
        private int _iSelectRow = -1;
        private int _iSelectCol = -1;

        private delegate void ShowPICDelegate();
        /// <summary>
        /// Pushes bmp into the preview viewer on the UI thread. Invoke blocks the calling thread
        /// until the update finishes, and DoEvents lets pending messages, including paints, run
        /// right away. Does nothing once closing has begun.
        /// </summary>
        private void ShowPIC()
        {
            if (_isStop)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.Invoke(new ShowPICDelegate(ShowPIC));
            }
            else
            {
                if (bmp != null)
                {
                    _viewerPreview.Image = bmp;
                    this.panel_Preview.Refresh();
                }
                Application.DoEvents();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tvMode"></param>
        /// <param name="strLangResFile"></param>
        /// <param name="cameraInfo"></param>
        /// <param name="isCabinet">默认值为true</param>
        public Form_Preview(string[] tvMode, string strLangResFile, ICameraInfo cameraInfo, bool isCabinet = true)
        {
            // The designer builds the controls first; everything below configures them.
            InitializeComponent();

            this._isCabinet = isCabinet;

            this._isStop = false;

            // Must be set before AddColsRowsToDatagridView, which loads this list into the
            // exposure column.
            this._tvMode = tvMode;
            this._strLangResFile = strLangResFile;
            this._cameraInfo = cameraInfo;

            // AutoGenerateColumns is off, so only the columns built in code appear, and they bind
            // to the data source through DataPropertyName.
            this.dataGridView_saturationAnalyse.EnableHeadersVisualStyles = false;
            this.dataGridView_saturationAnalyse.AutoSize = false;
            this.dataGridView_saturationAnalyse.AutoGenerateColumns = false;
            this.dataGridView_saturationAnalyse.AllowUserToResizeColumns = false;
            this.dataGridView_saturationAnalyse.AllowUserToResizeRows = false;
            this.dataGridView_saturationAnalyse.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView_saturationAnalyse.ColumnHeadersHeight = 38;
            this.dataGridView_saturationAnalyse.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // Replaces the designer's columns with the runtime set; _infoTable is still null here,
            // so headers use their default texts until RelaodLangMsg runs.
            this.AddColsRowsToDatagridView();
            foreach (DataGridViewColumn column in this.dataGridView_saturationAnalyse.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            this.AutoScaleMode = AutoScaleMode.None;

            _viewer = new netPicview(panel1, null);
            _viewer.ZoomChanged += new netPicview.ZoomChangedEventHandler(view_ZoomChanged);
            // Zoom limits 0.15 to 32 equal the trackbar's 15 to 3200 divided by 100, so
            // view_ZoomChanged can copy the zoom into the bar without leaving its range.
            _viewer.MinZoom = 0.15f;
            _viewer.MaxZoom = 32f;

            _viewerPreview = new netPicview(panel_Preview, null);
            _viewerPreview.ZoomChanged += new netPicview.ZoomChangedEventHandler(view_ZoomChanged);
            _viewerPreview.CurZoom = 0.15f;
            _viewerPreview.MinZoom = 0.15f;
            _viewerPreview.MaxZoom = 32f;
            // 15 matches the preview viewer's starting zoom of 0.15.
            trackBar_Preview.Value = 15;
        }

        /// <summary>
        /// Startup capture: requires at least one camera, moves the filter wheel to position 1,
        /// sets exposure to "0.3" and calls Capture with an empty path. Each failure shows
        /// Err_Camera_Error and closes the form; the first two also mark the controller
        /// disconnected.
        /// </summary>
        private void CaptureImageWithData()
        {
            var cameraCount = _cameraController.GetCameraCount();
            if (cameraCount == 0)
            {
                MessageBoxShow(Err_Camera_Error, str_TitleInfo);
                _cameraController.IsConnect = false;
                Close();
                return;
            }
            _cameraController.SetFilterWheelPosition(1);
            var isSucceed = _cameraController.SetCameraTv("0.3");
            if (!isSucceed)
            {
                MessageBoxShow(Err_Camera_Error, str_TitleInfo);
                _cameraController.IsConnect = false;
                Close();
                return;
            }

            isSucceed = _cameraController.Capture(string.Empty);
            if (!isSucceed)
            {
                MessageBoxShow(Err_Camera_Error, str_TitleInfo);
                Close();
            }
        }

        public void SetCameraController(Nova.Correct.CameraInterface.ICameraController cameraController)
        {
            this._cameraController = cameraController;
        }

        /// <summary>
        /// Binds the host's rows, resets the bindings so the grid re-reads every value, then
        /// formats the result cells through InitColorView.
        /// </summary>
        public void setDataSource(BindingSource bindingSource)
        {
            this._bindingSource = bindingSource;
            this.dataGridView_saturationAnalyse.DataSource = this._bindingSource;
            this._bindingSource.ResetBindings(false);
            this.InitColorView(); //初始化色彩分析的文本
        }

        #region MergeRCBBegin
        /// <summary>
        /// 显示图像
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="color"></param>
        private void DrawImageData(ref Bitmap bmp, LEDColorType color)
        {
            // Converts this.data to one gray byte per pixel with ColorToGrayByQSI at camera size
            // and builds a tinted bitmap without the brightness boost. bmp is replaced through the
            // ref parameter, so the caller must keep the old bitmap itself if it is to be
            // disposed.
            bmp = CreatGrayImage(_cameraInfo.NImageWidth, _cameraInfo.NImageHeight, color,
                Nova.Correct.Base.CameraImageProcessor.ColorToGrayByQSI(this.data, _cameraInfo.NImageWidth, _cameraInfo.NImageHeight), false);
        }

        /// <summary>
        /// Builds an 8bpp indexed bitmap from one byte per pixel in row-major order, returning null
        /// when there is no buffer. The buffer must hold at least width × height bytes, since each
        /// pixel is read by its index.
        /// </summary>
        private unsafe Bitmap CreatGrayImage(int nImageWidth, int nImageHeight, LEDColorType nCurrentLedColor, Byte[] PlayDataBuffer, bool improveBrightness)
        {
            if (PlayDataBuffer == null)
            {
                return null;
            }

            // Scales each byte by 1.6 in place and caps it at 255: 100 becomes 160 and 200 becomes
            // 255.
            if (improveBrightness)
            {
                for (int n = 0; n < PlayDataBuffer.Length; n++)
                {
                    double dvalue = PlayDataBuffer[n] * 1.6;
                    if (dvalue > 255)
                        PlayDataBuffer[n] = 255;
                    else
                        PlayDataBuffer[n] = (byte)dvalue;
                }
            }

            // Rounds the bitmap width up to a multiple of 4: 1366 becomes (1366 / 4 + 1) × 4 =
            // 1368, while 1368 stays as it is. Only the first nImageWidth columns of each row are
            // filled below.
            int paddedWidth = nImageWidth;
            if ((paddedWidth % 4) != 0)
            {
                paddedWidth = (paddedWidth / 4 + 1) * 4;
            }

            Bitmap grayBmp = new Bitmap(paddedWidth, nImageHeight, PixelFormat.Format8bppIndexed);
            Rectangle rect = new Rectangle(0, 0, paddedWidth, nImageHeight);
            BitmapData bmpData = grayBmp.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);

            //根据传进来的颜色设置调色板
            #region 根据灯光颜色设置调色板
            int red = 0, blue = 0, green = 0;
            // Chooses which RGB channels the palette ramps on: one channel for Red, Green or Blue,
            // all three for White, giving a gray ramp. Any other value leaves all three at zero,
            // so every entry is black.
            switch (nCurrentLedColor)
            {
                case LEDColorType.Blue://蓝色
                    blue = 1;
                    break;
                case LEDColorType.Green://绿色
                    green = 1;
                    break;
                case LEDColorType.Red://红色
                    red = 1;
                    break;
                case LEDColorType.White://混合
                    blue = 1; green = 1; red = 1;
                    break;
            }//end

            // Palette returns a copy. Edits only take effect once the whole palette is assigned
            // back below.
            ColorPalette palette = grayBmp.Palette;   // 注意不能直接赋值，要先把 Bitmap.Palette 赋值后，修改该属性再赋值回去
            // Entry n becomes (n × red, n × green, n × blue); for Green, index 128 maps to (0,
            // 128, 0).
            for (int n = 0; n < 256; n++)
            {
                palette.Entries[n] = Color.FromArgb(n * red, n * green, n * blue);
            }
            grayBmp.Palette = palette;
            #endregion

            #region 颜色处理
            // Copies each source row into the locked bits; after nImageWidth bytes the pointer
            // skips Stride − nImageWidth bytes to reach the next row start, since Stride can
            // exceed the image width.
            byte* ptr = (byte*)bmpData.Scan0.ToPointer();
            for (int h = 0; h < nImageHeight; ++h)
            {
                for (int w = 0; w < nImageWidth; ++w)
                {
                    *ptr++ = PlayDataBuffer[h * nImageWidth + w];
                }
                ptr += (bmpData.Stride - nImageWidth);
            }
            #endregion
            // The bits must be unlocked before the bitmap is drawn or returned.
            grayBmp.UnlockBits(bmpData);
            return grayBmp;
        }
        #endregion

        #region Form初始化调用事件

        /// <summary>
        /// 初始化色彩分析的文本
        /// </summary>
        public void InitColorView()
        {
            // For each row, turns the raw ImageArea and Saturation cells into "label(value)" text,
            // red when out of range; cells whose text is not an integer are left alone. For
            // example, saturation 45 gives str_Camera_LowSat + "(45)" in red, and 80 gives
            // str_Camera_NormalSat + "(80)" in the default color.
            if (dataGridView_saturationAnalyse.Rows.Count > 0)
            {
                string resultFormat = "{0}({1})";
                string strImageResult = "正常";

                int imageArea;
                int saturation;

                for (int i = 0; i < dataGridView_saturationAnalyse.Rows.Count; i++)
                {
                    #region 成像大小
                    if (int.TryParse(dataGridView_saturationAnalyse["ImageArea", i].Value.ToString(), out imageArea))//成像大小
                    {
                        //设置单元格字体颜色
                        DataGridViewCellStyle style = this.dataGridView_saturationAnalyse["ImageAreaResult", i].Style;

                        // The cell's style is edited here and assigned back after the text is set.
                        if (imageArea < this._nMinImageArea)
                        {
                            strImageResult = str_AreaSmall;
                            style.ForeColor = Color.Red;
                        }
                        else if (imageArea > this._nMaxImageArea)
                        {
                            strImageResult = str_AreaLarge;
                            style.ForeColor = Color.Red;
                        }
                        else
                        {
                            strImageResult = str_AreaNormal;
                            // Normal values go back to the grid's default fore color.
                            style.ForeColor = Color.Empty;
                        }

                        this.dataGridView_saturationAnalyse["ImageArea", i].Value = imageArea; 
                        // A zero area is still classified as small above, but it is shown as
                        // "N/A".
                        if (imageArea == 0)
                        {
                            this.dataGridView_saturationAnalyse["ImageAreaResult", i].Value = "N/A";
                        }
                        else
                        {
                            this.dataGridView_saturationAnalyse["ImageAreaResult", i].Value = string.Format(resultFormat, strImageResult, imageArea);
                            
                        }
                        this.dataGridView_saturationAnalyse["ImageAreaResult", i].Style = style;
                    }
                    #endregion

                    #region 饱和度
                    if (int.TryParse(dataGridView_saturationAnalyse["Saturation", i].Value.ToString(), out saturation))
                    {
                        DataGridViewCellStyle style = dataGridView_saturationAnalyse["Result", i].Style;
                        string strResult = "正常";
                        // A negative value matches none of the three ranges, so it keeps the
                        // initial result text and the cell's current color.
                        if (saturation >= 0 && saturation < this._nMinSaturation)
                        {
                            strResult = this.str_Camera_LowSat;
                            style.ForeColor = Color.Red;
                        }
                        if (saturation >= this._nMinSaturation && saturation <= this._nMaxSaturation)
                        {
                            strResult = this.str_Camera_NormalSat;
                            style.ForeColor = Color.Empty;
                        }
                        if (saturation > this._nMaxSaturation)
                        {
                            strResult = this.str_Camera_HighSat;
                            style.ForeColor = Color.Red;
                        }
                        //设置值 
                        dataGridView_saturationAnalyse["Saturation", i].Value = saturation;
                        // As with the area, a zero saturation is shown as "N/A" rather than as a
                        // labelled value.
                        if (saturation == 0)
                        {
                            dataGridView_saturationAnalyse["Result", i].Value = "N/A";
                        }
                        else
                        {
                            dataGridView_saturationAnalyse["Result", i].Value = string.Format(resultFormat, strResult, saturation);
                        }
                        dataGridView_saturationAnalyse["Result", i].Style = style;
                    }
                    #endregion
                }
            }
        }//end InitColorView

        /// <summary>
        /// Shows a top-most message box owned by ParentForm; from another thread it uses Invoke, so
        /// the caller waits until the call has returned on the UI thread.
        /// </summary>
        public void MessageBoxShow(string message, string strTitle)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MessageBoxShowDel(MessageBoxShow), new object[] { message, strTitle });
            }
            else
                CustomMessageBox.ShowTopMostCustomMessageBox(this.ParentForm, message, strTitle, MessageBoxButtons.OK);
        }

        /// <summary>
        /// 根据DLP_Width和DLP_Height求的目标区域框，存储在_targetWidth和_targetHeight中
        /// </summary>
        private void GetTargetRect()
        {
            // Chooses a per-cabinet size by screen size: up to 6 rows and up to 7 columns uses 256
            // × 192, anything larger uses 480 × 330, so 6 rows by 8 columns takes the larger one.
            // AnalyzeCameraProportion then computes the target box from camera resolution, rows,
            // columns and that size, writing _targetWidth and _targetHeight by reference.
            // setLedSquare must run first, or rows and columns are 0.
            Nova.Correct.Saturability.SaturabilityAndImagingArea sai = new SaturabilityAndImagingArea();

            {
                long Position_Col = _ledWidth;
                long Position_Row = _ledHeight;
                int DLP_Height = 192; //由于DLP单组箱柜尺寸为256*192，拼接换算时需要除以8
                int DLP_Width = 256; //DLP_Width，用来读拼接屏的999.99格式表述的尺寸

                //屏体列数在6个及以下，SaturationView的设置参数不相同，小于均为原型DLP，大于均为曲面
                if (Position_Row <= 6 && Position_Col <= 7)
                {
                    DLP_Height = 192;
                    DLP_Width = 256;
                }
                else
                {
                    DLP_Height = 330;
                    DLP_Width = 480;
                }

                sai.AnalyzeCameraProportion(_cameraInfo.NImageWidth, _cameraInfo.NImageHeight,
                 (int)Position_Row, (int)Position_Col, DLP_Height, DLP_Width, ref _targetWidth, ref _targetHeight);
                logSend("currentRow:" + Position_Row + "--------------currentCol:" + Position_Col);
                logSend("目标区域框（宽*高）：" + _targetWidth + "--------------" + _targetHeight);
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// Real-time analysis swaps the color radio panel in for the auto/manual panel, which sits
        /// at the same spot, hides the Analyse button column, and then refreshes which rows are
        /// editable.
        /// </summary>
        private void checkBox_RtAnalysis_CheckedChanged(object sender, EventArgs e)
        {
            bool isOnline = this.checkBox_RtAnalysis.Checked;
            this.panel_Color.Visible = isOnline;
            this.panel_.Visible = !isOnline;
            if (this.dataGridView_saturationAnalyse.Columns.Contains("Analyse"))
            {
                this.dataGridView_saturationAnalyse.Columns["Analyse"].Visible = !isOnline;
            }
            this.setGridViewEnable();
        }

        /// <summary>
        /// 为DataGridView增加行和列
        /// </summary>
        private void AddColsRowsToDatagridView()
        {
            // Rebuilds the thirteen columns in a fixed order that other code depends on: 0 color,
            // 1 brightness combo, 2 exposure combo, 3 and 4 hidden read-only copies of brightness
            // and exposure, 5 aperture, 6 ISO, 7 Analyse button, 8 saturation, 9 result text, 10
            // raw area, 11 area text, 12 measurement image. CellContentClick uses 7,
            // cbo_TextChanged uses 1 and 2, and the end of this method hides 5, 6 and 12.
            try
            {
                this.dataGridView_saturationAnalyse.Columns.Clear();

                #region 添加列

                //颜色列
                if (!_isCabinet)
                {
                    DataGridViewTextBoxColumn ColumnColor = new DataGridViewTextBoxColumn();
                    ColumnColor.DataPropertyName = "Color";
                    ColumnColor.ReadOnly = true;
                    ColumnColor.Name = "Color";
                    string strColor = "颜色";
                    if (_infoTable != null && _infoTable.Contains(("str_color").ToLower()))
                    {
                        strColor = (string)_infoTable[("str_color").ToLower()];
                    }
                    ColumnColor.HeaderText = strColor;
                    ColumnColor.DisplayIndex = 0;
                    ColumnColor.FillWeight = 70;
                    dataGridView_saturationAnalyse.Columns.Add(ColumnColor);
                }
                else
                {
                    DataGridViewTextBoxColumn ColumnColor = new DataGridViewTextBoxColumn();
                    ColumnColor.DataPropertyName = "LedColor";
                    ColumnColor.ReadOnly = true;
                    ColumnColor.Name = "LedColor";
                    string strColor = "颜色";
                    if (_infoTable != null && _infoTable.Contains(("str_color").ToLower()))
                    {
                        strColor = (string)_infoTable[("str_color").ToLower()];
                    }
                    ColumnColor.HeaderText = strColor;
                    ColumnColor.DisplayIndex = 0;
                    ColumnColor.FillWeight = 70;
                    dataGridView_saturationAnalyse.Columns.Add(ColumnColor);
                }

                //校正亮度列
                DataGridViewComboBoxColumn ColumnLum = new DataGridViewComboBoxColumn();
                ColumnLum.Items.AddRange(_lum);
                ColumnLum.DataPropertyName = "Lum";
                ColumnLum.Name = "Lum";
                string strlum = "校正亮度";
                if (_infoTable != null && _infoTable.Contains(("str_correctLim").ToLower()))
                {
                    strlum = (string)_infoTable[("str_correctLim").ToLower()];
                }
                ColumnLum.HeaderText = strlum;
                ColumnLum.DisplayIndex = 1;
                ColumnLum.Resizable = DataGridViewTriState.False;
                ColumnLum.FillWeight = 135;
                dataGridView_saturationAnalyse.Columns.Add(ColumnLum);

                //曝光时间列
                DataGridViewComboBoxColumn ColumnExposureTime = new DataGridViewComboBoxColumn();
                ColumnExposureTime.Items.AddRange(_tvMode);
                ColumnExposureTime.DataPropertyName = "ExposureTime";
                ColumnExposureTime.Name = "Tv";
                ColumnExposureTime.FillWeight = 100;
                string strExposuring = "曝光时间";
                if (_infoTable != null && _infoTable.Contains(("str_ExposureTime").ToLower()))
                {
                    strExposuring = (string)_infoTable[("str_ExposureTime").ToLower()];
                }
                ColumnExposureTime.HeaderText = strExposuring;
                ColumnExposureTime.DisplayIndex = 2;
                ColumnExposureTime.Resizable = DataGridViewTriState.False;
                dataGridView_saturationAnalyse.Columns.Add(ColumnExposureTime);


                // Hidden, read-only column bound to the same Lum property as column 1.
                DataGridViewTextBoxColumn ColumnDisplayLum = new DataGridViewTextBoxColumn();
                ColumnDisplayLum.DataPropertyName = "Lum";
                ColumnDisplayLum.Name = "Lum";
                string strlumDisplay = "校正亮度";
                if (_infoTable != null && _infoTable.Contains(("str_correctLim").ToLower()))
                {
                    strlumDisplay = (string)_infoTable[("str_correctLim").ToLower()];
                }
                ColumnDisplayLum.HeaderText = strlumDisplay;
                ColumnDisplayLum.DisplayIndex = 3;
                ColumnDisplayLum.ReadOnly = true;
                ColumnDisplayLum.Visible = false;
                this.dataGridView_saturationAnalyse.Columns.Add(ColumnDisplayLum);

                // Hidden, read-only column bound to the same ExposureTime property as column 2.
                DataGridViewTextBoxColumn ColumnDisplayExposureTime = new DataGridViewTextBoxColumn();
                ColumnDisplayExposureTime.DataPropertyName = "ExposureTime";
                ColumnDisplayExposureTime.Name = "Tv";
                ColumnDisplayExposureTime.ReadOnly = true;
                string strExposuringDisPlay = "曝光时间";
                if (_infoTable != null && _infoTable.Contains(("str_ExposureTime").ToLower()))
                {
                    strExposuringDisPlay = (string)_infoTable[("str_ExposureTime").ToLower()];
                }
                ColumnDisplayExposureTime.HeaderText = strExposuringDisPlay;
                ColumnDisplayExposureTime.DisplayIndex = 4;
                ColumnDisplayExposureTime.FillWeight = 120;
                ColumnDisplayExposureTime.Visible = false;
                this.dataGridView_saturationAnalyse.Columns.Add(ColumnDisplayExposureTime);

                //光圈列
                DataGridViewComboBoxColumn ColumnDiaphragm = new DataGridViewComboBoxColumn();
                ColumnDiaphragm.Items.AddRange(_avMode);
                ColumnDiaphragm.DataPropertyName = "Aperture";
                ColumnDiaphragm.Name = "Av";
                ColumnDiaphragm.FillWeight = 100;
                string strAperture = "光圈大小";
                if (_infoTable != null && _infoTable.Contains(("str_Aperture").ToLower()))
                {
                    strAperture = (string)_infoTable[("str_Aperture").ToLower()];
                }
                ColumnDiaphragm.HeaderText = strAperture;
                ColumnDiaphragm.DisplayIndex = 5;
                ColumnDiaphragm.Resizable = DataGridViewTriState.False;
                ColumnDiaphragm.Visible = true;
                dataGridView_saturationAnalyse.Columns.Add(ColumnDiaphragm);

                //iso列
                DataGridViewComboBoxColumn ColumnIso = new DataGridViewComboBoxColumn();
                ColumnIso.Items.AddRange(_isoMode);
                ColumnIso.DataPropertyName = "Iso";
                ColumnIso.Name = "ISO";
                ColumnIso.FillWeight = 75;
                ColumnIso.HeaderText = "ISO";
                ColumnIso.DisplayIndex = 6;
                ColumnIso.Resizable = DataGridViewTriState.False;
                ColumnIso.Visible = true;
                dataGridView_saturationAnalyse.Columns.Add(ColumnIso);


                //分析列
                DataGridViewButtonColumn ColumnAnalyse = new DataGridViewButtonColumn();
                ColumnAnalyse.DataPropertyName = "Analyse";
                ColumnAnalyse.Name = "Analyse";
                ColumnAnalyse.HeaderText = str_Analyse;
                ColumnAnalyse.DisplayIndex = 7;
                ColumnAnalyse.FlatStyle = FlatStyle.Standard;
                ColumnAnalyse.ValueType = typeof(string);
                ColumnAnalyse.UseColumnTextForButtonValue = false;
                ColumnAnalyse.FillWeight = 100;
                dataGridView_saturationAnalyse.Columns.Add(ColumnAnalyse);

                //饱和度列
                DataGridViewTextBoxColumn ColumnSaturation = new DataGridViewTextBoxColumn();
                ColumnSaturation.DataPropertyName = "Saturation";
                ColumnSaturation.Name = "Saturation";
                string strSaturatrion = "饱和度";
                if (_infoTable != null && _infoTable.Contains(("str_Saturatrion").ToLower()))
                {
                    strSaturatrion = (string)_infoTable[("str_Saturatrion").ToLower()];
                }
                ColumnSaturation.HeaderText = strSaturatrion;
                ColumnSaturation.DisplayIndex = 8;
                ColumnSaturation.ReadOnly = true;
                ColumnSaturation.Visible = false;
                dataGridView_saturationAnalyse.Columns.Add(ColumnSaturation);

                //结果列
                DataGridViewTextBoxColumn ColumnResult = new DataGridViewTextBoxColumn();
                ColumnResult.DataPropertyName = "Result";
                ColumnResult.Name = "Result";
                ColumnResult.ReadOnly = true;
                string strResult = "结果";

                if (_infoTable != null && _infoTable.Contains(("str_Result").ToLower()))
                {
                    strResult = (string)_infoTable[("str_Result").ToLower()];
                }

                ColumnResult.HeaderText = strSaturatrion;
                ColumnResult.DisplayIndex = 9;
                ColumnResult.FillWeight = 120;
                dataGridView_saturationAnalyse.Columns.Add(ColumnResult);

                //成像大小列
                DataGridViewTextBoxColumn ColumnArea = new DataGridViewTextBoxColumn();
                ColumnArea.DataPropertyName = "ImageArea";
                ColumnArea.Name = "ImageArea";
                ColumnArea.HeaderText = this.str_ImageArea;
                ColumnArea.DisplayIndex = 10;
                ColumnArea.ReadOnly = true;
                ColumnArea.FillWeight = 100;
                ColumnArea.Visible = false;
                dataGridView_saturationAnalyse.Columns.Add(ColumnArea);
                //成像大小显示列
                DataGridViewTextBoxColumn ColumnImageAreaResult = new DataGridViewTextBoxColumn(); ;
                ColumnImageAreaResult.DataPropertyName = "ImageAreaResult";
                ColumnImageAreaResult.Name = "ImageAreaResult";
                ColumnImageAreaResult.HeaderText = this.str_ImageArea;
                ColumnImageAreaResult.DisplayIndex = 11;
                ColumnImageAreaResult.ReadOnly = true;
                ColumnImageAreaResult.FillWeight = 100;
                ColumnImageAreaResult.Visible = true;
                ColumnImageAreaResult.DataPropertyName = "ImageAreaResult";
                dataGridView_saturationAnalyse.Columns.Add(ColumnImageAreaResult);

                //查看图像列
                DataGridViewImageColumn ColumnMeasImg = new DataGridViewImageColumn();
                ColumnMeasImg.DataPropertyName = "MeasImg";
                ColumnMeasImg.Name = "MeasImg";
                ColumnMeasImg.HeaderText = this.str_MeasImg;
                ColumnMeasImg.DisplayIndex = 12;
                ColumnMeasImg.ValueType = typeof(System.Drawing.Image);
                ColumnMeasImg.Visible = true;
                ColumnMeasImg.ImageLayout = DataGridViewImageCellLayout.Zoom;
                ColumnMeasImg.FillWeight = 100;
                dataGridView_saturationAnalyse.Columns.Add(ColumnMeasImg);

                #endregion

                // Leaves the grid unbound until setDataSource supplies rows.
                this.dataGridView_saturationAnalyse.DataSource = null;

                // Hides the aperture and ISO columns by index.
                this.dataGridView_saturationAnalyse.Columns[5].Visible = false;
                this.dataGridView_saturationAnalyse.Columns[6].Visible = false;

                this.dataGridView_saturationAnalyse.Columns[12].Visible = false; //表格中隐藏该列
            }
            catch (Exception ex)
            {
                logSend(AppDomain.CurrentDomain.FriendlyName + ">>>>>>:Tab_Camera--AddColsRowsToDatagridView--ERROR!!" + ex.ToString());
                return;
            }
        }

        /// <summary>
        /// Both viewers report zoom changes here; only while the preview tab, index 0, is selected
        /// is the zoom copied into the bar and number box as percent, so 0.5 becomes 50.
        /// </summary>
        private void view_ZoomChanged(float CurZoom)
        {
            if (this.tabControl_Preview.SelectedIndex == 0)
            {
                this.trackBar_Preview.Value = (int)(CurZoom * 100);
                this.numericUpDown_Preview.Text = this.trackBar_Preview.Value.ToString();
            }
        }

        /// <summary>
        /// Checks the measurement-tab radio button for _ledColor; White and other values leave the
        /// selection as it is.
        /// </summary>
        public void SetColorIndex()
        {
            switch (this._ledColor)
            {
                case LEDColorType.Red:
                    this.radioButton_RedColor.Checked = true;
                    break;
                case LEDColorType.Green:
                    this.radioButton_GreenColor.Checked = true;
                    break;
                case LEDColorType.Blue:
                    this.radioButton_BlueColor.Checked = true;
                    break;
                case LEDColorType.White:
                    break;
                default:
                    break;
            }
        }

        public void setImagePath(string strFileFloder, string strImageSavePath)
        {
            this._strFileFloder = strFileFloder;
            this._strImageSavePath = strImageSavePath;
        }

        public void setLedSquare(int width, int height)
        {
            this._ledWidth = width;
            this._ledHeight = height;
        }


        /// <summary>
        /// Loads "&lt;Color&gt;.jpg" from _strImageSavePath into the measurement viewer, creating
        /// the folder if it is missing. The file is copied over "show.jpg" and read fully into
        /// memory, so the Bitmap keeps no handle on the file; the MemoryStream stays open because a
        /// stream-based Bitmap needs its stream for as long as it lives. A missing file clears the
        /// viewer; any exception is logged and swallowed.
        /// </summary>
        private void RefreshShow(LEDColorType ledColor)
        {
            try
            {
                this._ledColor = ledColor;
                string path = _strFileFloder + "\\";
                string strSaveDirectory = _strImageSavePath;

                //判断图片保存的目录是否存在
                if (!System.IO.Directory.Exists(_strImageSavePath))
                {
                    System.IO.Directory.CreateDirectory(strSaveDirectory);
                }

                path = strSaveDirectory;
                string strPath = "red";

                switch (this._ledColor)
                {
                    case LEDColorType.Red:
                        strPath = "Red";
                        break;
                    case LEDColorType.Green:
                        strPath = "Green";
                        break;
                    case LEDColorType.Blue:
                        strPath = "Blue";
                        break;
                    case LEDColorType.White:
                        break;
                }

                strPath = System.IO.Path.Combine(path, strPath + ".jpg");
                string newfilepath = System.IO.Path.Combine(path, "show.jpg");
                if (System.IO.File.Exists(strPath))
                {
                    // The viewer lets go of the image before the old _measImage is disposed below,
                    // so it never paints a disposed bitmap.
                    this._viewer.Image = null;
                    //复制文件获得图片
                    System.IO.File.Copy(strPath, newfilepath, true);
                    System.IO.FileStream fs = new System.IO.FileStream(newfilepath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    int length = (int)fs.Length;
                    byte[] images = new byte[length];
                    fs.Read(images, 0, length);
                    fs.Close();
                    fs.Dispose();
                    if (this._measImage != null)
                    {
                        this._measImage.Dispose();
                    }
                    _measImage = (Bitmap)Bitmap.FromStream(new System.IO.MemoryStream(images));
                    this._viewer.Image = this._measImage;
                    // Each newly loaded image starts at the minimum zoom of 0.15.
                    this._viewer.CurZoom = 0.15f;
                    fs.Close();
                    fs.Dispose();
                }
                else
                {
                    this._viewer.Image = null;
                    this.panel1.Refresh();
                    return;
                }

            }
            catch (Exception ex)
            {
                this.logSend(AppDomain.CurrentDomain.FriendlyName + ">>>>>>Form_MeasImg:测量图像RefreshShow" + ex.ToString());
                return;
            }
        }
       
        private void logSend(string strMessage)
        {
            if (OnSendLogMessage != null)
            {
                OnSendLogMessage(strMessage);
            }
        }

        #endregion

        #region Form默认事件

        /// <summary>
        /// The order matters: language resources are applied, RelaodLangMsg relabels columns and
        /// strings, InitColorView uses the translated labels, the green measurement image is shown,
        /// the target box is computed from setLedSquare's values, and the camera capture runs last,
        /// so a missing camera closes the form only after setup.
        /// </summary>
        private void Form_Preview_Load(object sender, EventArgs e)
        {
            cbtnAllAuto.Enabled = true;

            MultiLanguageUtils.UpdateLanguage(_strLangResFile, this);

            RelaodLangMsg();

            InitColorView(); //调用色彩分析文本初始化事件

            // Changing these values fires their CheckedChanged handlers, which update the panels
            // and the editable rows.
            checkBox_RtAnalysis.Checked = false;
            this.radioButton_AnalysisGreen.Checked = true;
            SetColorIndex();
            RefreshShow(LEDColorType.Green);
            GetTargetRect();

            _viewerPreview.TargetHeight = 0;
            _viewerPreview.TargetWidth = 0;

            CaptureImageWithData();
        }

        /// <summary>
        /// The stop flag is set before anything is disposed, so frame handling that runs later
        /// finds it set and leaves the viewers alone.
        /// </summary>
        private void Form_Preview_FormClosing(object sender, FormClosingEventArgs e)
        {
            this._isStop = true;
            _viewerPreview.Dispose();
            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
            _viewer.Dispose();
            if (this._measImage != null)
            {
                this._measImage.Dispose();
            }
            if (receivedDatas != null)
            {
                receivedDatas = null;
            }
        }

        /// <summary>
        /// Takes a captured frame and the path it came with. Null data, or any call after closing
        /// has begun, shows str_CaptureFailed instead. ShowPIC and MessageBoxShow marshal to the UI
        /// thread when needed.
        /// </summary>
        public void SendCaptureDataEvent(ushort[] datas, string path)
        {
            if (_isStop)
            {
                datas = null;
            }
            if (datas == null)
            {
                MessageBoxShow(str_CaptureFailed, str_TitleInfo);
            }
            else
            {
                receivedDatas = datas;
                if (!_isStop)
                {
                    // A frame must hold exactly width × height samples, one per pixel; anything
                    // else, including an empty array, is dropped without a message.
                    if (datas == null || datas.Length != _cameraInfo.NImageWidth*_cameraInfo.NImageHeight || datas.Length == 0)
                    {
                        return;
                    }

                    // The frame is copied into the form's own buffer, reallocated only when the
                    // length differs, so later changes to the caller's array do not reach the
                    // image.
                    if (this.data == null || this.data.Length != datas.Length)
                    {
                        this.data = new ushort[datas.Length];
                    }
                    datas.CopyTo(this.data, 0);
                    bool isBlack = false;
                    if (!string.IsNullOrEmpty(path))
                    {
                        var fileName = System.IO.Path.GetFileName(path);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            // A file name starting with "red", "green" or "blue" sets the tint
                            // color; the match is case-sensitive, so "Red..." does not count.
                            // Other names keep the previous color.
                            if (fileName.IndexOf("red") == 0)
                            {
                                this._currentPreviewColor = LEDColorType.Red;
                            }
                            else if (fileName.IndexOf("green") == 0)
                            {
                                this._currentPreviewColor = LEDColorType.Green;
                            }
                            else if (fileName.IndexOf("blue") == 0)
                            {
                                this._currentPreviewColor = LEDColorType.Blue;
                            }

                            // "black" anywhere in the name still shows the frame but suppresses
                            // the OnRequestPreviewImage call below.
                            if (fileName.IndexOf("black") >= 0)
                            {
                                isBlack = true;
                            }
                        }
                    }
                    Bitmap lastBmp = bmp; //上一帧的位图，新帧显示后释放
                    DrawImageData(ref bmp, this._currentPreviewColor);
                    ShowPIC();
                    if (lastBmp != null)
                    {
                        lastBmp.Dispose();
                    }
                    if (OnRequestPreviewImage != null && !isBlack)
                    {
                        // In real-time analysis the checked analysis radio button overrides the
                        // color taken from the file name.
                        if (this.checkBox_RtAnalysis.Checked)
                        {
                            if (this.radioButton_AnalysisRed.Checked)
                            {
                                this._currentPreviewColor = LEDColorType.Red;
                            }
                            else if (this.radioButton_AnalysisGreen.Checked)
                            {
                                this._currentPreviewColor = LEDColorType.Green;
                            }
                            else if (this.radioButton_AnalysisBlue.Checked)
                            {
                                this._currentPreviewColor = LEDColorType.Blue;
                            }
                        }
                        // BeginInvoke on the delegate runs the handler asynchronously, so this
                        // method returns without waiting for it.
                        this.OnRequestPreviewImage.BeginInvoke(this._currentPreviewColor, this.checkBox_RtAnalysis.Checked, null, null);
                    }
                }
            }
        }

        private void cbtnAllAuto_Click(object sender, EventArgs e)
        {
            if (OnButtonClick != null)
            {
                OnButtonClick();
            }
        }

        /// <summary>
        /// Row -1 is the header row, so header clicks never raise AnalysisClick.
        /// </summary>
        private void dataGridView_saturationAnalyse_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 7 && e.RowIndex != -1)    //点击：“分析按钮”
            {
                if (this.AnalysisClick != null)
                {
                    this.AnalysisClick(sender, e);
                }
            }
        }

        private void rbtnAuto_CheckedChanged(object sender, EventArgs e)
        {
            // rbtnAuto's CheckedChanged fires on both checking and unchecking, so every switch
            // between auto and manual lands here.
            this.SetAnalyseView();

        }
        /// <summary>
        /// Sets every row's Analyse button text to the auto or manual label, shows the all-auto
        /// button only in auto mode, and reports the mode to the host.
        /// </summary>
        private void SetAnalyseView()
        {
            this.cbtnAllAuto.Visible = rbtnAuto.Checked;
            if (rbtnAuto.Checked)
            {
                for (int i = 0; i < this.dataGridView_saturationAnalyse.Rows.Count; i++)
                {
                    this.dataGridView_saturationAnalyse["Analyse", i].Value = this.str_AutoAnalyse;
                }
            }
            else
            {
                for (int i = 0; i < this.dataGridView_saturationAnalyse.Rows.Count; i++)
                {
                    this.dataGridView_saturationAnalyse["Analyse", i].Value = this.str_Analyse;
                }
            }
            if (this.OnAnalysisModeChanged != null)
            {
                this.OnAnalysisModeChanged(rbtnAuto.Checked);
            }
        }

        /// <summary>
        /// Each analysis radio button fires on both check and uncheck, so one switch refreshes the
        /// editable rows twice with the same result.
        /// </summary>
        private void radioButton_AnalysisRed_CheckedChanged(object sender, EventArgs e)
        {
            this.setGridViewEnable();
        }

        private void radioButton_AnalysisGreen_CheckedChanged(object sender, EventArgs e)
        {
            this.setGridViewEnable();
        }

        private void radioButton_AnalysisBlue_CheckedChanged(object sender, EventArgs e)
        {
            this.setGridViewEnable();
        }

        private ComboBox cbo;
        private string cboText;
        /// <summary>
        /// For combo cells, records the starting text and hooks TextChanged so that the first
        /// change can be compared with it. This runs for every editing session, which is why the
        /// handler unhooks itself when it fires.
        /// </summary>
        private void dataGridView_saturationAnalyse_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            cbo = e.Control as ComboBox;

            if (null != cbo)
            {
                cboText = cbo.Text;

                cbo.TextChanged += new EventHandler(cbo_TextChanged); //当单元格状态值改变时进行事件处理
            }
        }

        /// <summary>
        /// Applies a combo edit to the color chosen by _iSelectRow (0 red, 1 green, 2 blue,
        /// anything else green) and to the setting chosen by _iSelectCol. Brightness must parse as
        /// an integer in 0 to 100; exposure must parse as a positive number and is sent divided by
        /// 1000, so "500" becomes "0.5".
        /// </summary>
        private void cbo_TextChanged(object sender, EventArgs e)
        {
            // Unhooks first, so each editing session reacts to at most one text change.
            this.cbo.TextChanged -= new EventHandler(cbo_TextChanged);

            ComboBox cbo = sender as ComboBox;

            // Text that equals the starting text is no change and does nothing.
            if (cbo.Text.Equals(cboText))
            {
                return;
            }
            else
            {
                cboText = cbo.Text;


                LEDColorType ledColor = LEDColorType.Green;
                if (_iSelectRow == 1)
                {
                    ledColor = LEDColorType.Green;
                }
                else if (_iSelectRow == 2)
                {
                    ledColor = LEDColorType.Blue;
                }
                else if (_iSelectRow == 0)
                {
                    ledColor = LEDColorType.Red;
                }

                if (_iSelectCol == 1) //亮度
                {
                    int iLum = -1;

                    if (int.TryParse(cboText, out iLum))
                    {
                        if (iLum >= 0 && iLum <= 100)
                        {
                            if (OnChangeLum != null)
                            {
                                this.OnChangeLum(ledColor, iLum);
                                _currentPreviewColor = ledColor; //防止刚设置完亮度，就点击了曝光时间变换还是用原来的颜色进行拍摄Bug。
                            }
                        }
                    }
                }
                else if (_iSelectCol == 2)//曝光
                {
                    double exposureTime = 0;

                    if (double.TryParse(cboText, out exposureTime))
                    {
                        if (exposureTime > 0)
                        {
                            if (OnChangeExposureTime != null)
                            {
                                this.OnChangeExposureTime(ledColor, (exposureTime / 1000).ToString());

                                // The camera is set directly only when the edited row's color is
                                // the one being previewed; editing another row only notifies the
                                // host.
                                if (this._cameraController.IsConnect && this._currentPreviewColor == ledColor)
                                {
                                    this._cameraController.SetCameraTv((exposureTime / 1000).ToString());//设置相机曝光时间
                                }
                            }


                        }
                    }
                }
            }
        }

        private void cbo_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void dataGridView_saturationAnalyse_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // These indexes are what cbo_TextChanged uses to know which row and column are being
            // edited.
            _iSelectRow = e.RowIndex;
            _iSelectCol = e.ColumnIndex;
        }

        private void trackBar_Preview_MouseUp(object sender, MouseEventArgs e)
        {
            // The bar counts zoom in percent: 200 gives a zoom of 2.0.
            _viewerPreview.CurZoom = (float)this.trackBar_Preview.Value / 100;
            this.numericUpDown_Preview.Text = trackBar_Preview.Value.ToString();
        }

        //传感器曝光--红色图片预览
        private void radioButton_RedColor_Click(object sender, EventArgs e)
        {
            RefreshShow(LEDColorType.Red);
        }

        //传感器曝光--绿色图片预览
        private void radioButton_GreenColor_Click(object sender, EventArgs e)
        {
            RefreshShow(LEDColorType.Green);
        }

        //传感器曝光--蓝色图片预览
        private void radioButton_BlueColor_Click(object sender, EventArgs e)
        {
            RefreshShow(LEDColorType.Blue);
        }

        /// <summary>
        /// Having a handler at all keeps the grid from showing its default error dialog for bad
        /// cell values; the errors are ignored.
        /// </summary>
        private void dataGridView_saturationAnalyse_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Reads the "Form_Preview" section into _infoTable, then replaces column headers and
        /// message texts with any entries it finds; keys are looked up lower-cased and missing keys
        /// keep the current text. Columns are found by name, so this must run after
        /// AddColsRowsToDatagridView.
        /// </summary>
        public void RelaodLangMsg()
        {
            #region 得到语言包中的值
            //语言变更
            MultiLanguageUtils.ReadLanguageResource(_strLangResFile, "Form_Preview", ref _infoTable);

            //某列名称
            string strColor = "颜色";
            if (_infoTable != null && _infoTable.Contains(("str_color").ToLower()))
            {
                strColor = (string)_infoTable[("str_color").ToLower()];
            }
            if (!_isCabinet)
            {
                dataGridView_saturationAnalyse.Columns["Color"].HeaderText = strColor;
            }
            else
            {
                dataGridView_saturationAnalyse.Columns["LedColor"].HeaderText = strColor;
            }


            //某列名称
            string strlum = "校正亮度";
            if (_infoTable != null && _infoTable.Contains(("str_correctLim").ToLower()))
            {
                strlum = (string)_infoTable[("str_correctLim").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Lum"].HeaderText = strlum;

            //某列名称
            string strExposuring = "曝光时间";
            if (_infoTable != null && _infoTable.Contains(("str_ExposureTime").ToLower()))
            {
                strExposuring = (string)_infoTable[("str_ExposureTime").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Tv"].HeaderText = strExposuring;

            //某列名称
            string strAperture = "光圈大小";
            if (_infoTable != null && _infoTable.Contains(("str_Aperture").ToLower()))
            {
                strAperture = (string)_infoTable[("str_Aperture").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Av"].HeaderText = strAperture;

            //某列名称
            string strSaturatrion = "饱和度";
            if (_infoTable != null && _infoTable.Contains(("str_Saturatrion").ToLower()))
            {
                strSaturatrion = (string)_infoTable[("str_Saturatrion").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Saturation"].HeaderText = strSaturatrion;

            //某列名称
            if (_infoTable != null && _infoTable.Contains(("str_Analyse").ToLower()))
            {
                str_Analyse = (string)_infoTable[("str_Analyse").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Analyse"].HeaderText = str_Analyse;

            //某列名称
            string strResult = "结果";
            if (_infoTable != null && _infoTable.Contains(("str_Result").ToLower()))
            {
                strResult = (string)_infoTable[("str_Result").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["Result"].HeaderText = strResult;

            //成像大小列
            if (_infoTable != null && _infoTable.Contains(("str_ImageArea").ToLower()))
            {
                this.str_ImageArea = (string)_infoTable[("str_ImageArea").ToLower()];
            }
            this.dataGridView_saturationAnalyse.Columns["ImageArea"].HeaderText = this.str_ImageArea;
            dataGridView_saturationAnalyse.Columns["ImageAreaResult"].HeaderText = this.str_ImageArea;

            //查看图像列
            if (_infoTable != null && _infoTable.Contains(("str_MeasImg").ToLower()))
            {
                this.str_MeasImg = (string)_infoTable[("str_MeasImg").ToLower()];
            }
            dataGridView_saturationAnalyse.Columns["MeasImg"].HeaderText = this.str_MeasImg;


            //自动分析字样
            if (_infoTable != null && _infoTable.Contains(("str_AutoAnalyse").ToLower()))
            {
                this.str_AutoAnalyse = (string)_infoTable[("str_AutoAnalyse").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_Analyse").ToLower()))
            {
                this.str_Analyse = (string)_infoTable[("str_Analyse").ToLower()];
            }

            //一些非列名称
            if (_infoTable != null && _infoTable.Contains(("str_Camera_LowSat").ToLower()))
            {
                this.str_Camera_LowSat = (string)_infoTable[("str_Camera_LowSat").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_Camera_NormalSat").ToLower()))
            {
                this.str_Camera_NormalSat = (string)_infoTable[("str_Camera_NormalSat").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_Camera_HighSat").ToLower()))
            {
                this.str_Camera_HighSat = (string)_infoTable[("str_Camera_HighSat").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_AreaSmall").ToLower()))
            {
                this.str_AreaSmall = (string)_infoTable[("str_AreaSmall").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_AreaNormal").ToLower()))
            {
                this.str_AreaNormal = (string)_infoTable[("str_AreaNormal").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_AreaLarge").ToLower()))
            {
                this.str_AreaLarge = (string)_infoTable[("str_AreaLarge").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("Err_Camera_Error").ToLower()))
            {
                this.Err_Camera_Error = (string)_infoTable[("Err_Camera_Error").ToLower()];
            }
            if (_infoTable != null && _infoTable.Contains(("str_TitleInfo").ToLower()))
            {
                this.str_TitleInfo = (string)_infoTable[("str_TitleInfo").ToLower()];
            }

            if (_infoTable != null && _infoTable.Contains(("str_CaptureFailed").ToLower()))
            {
                this.str_CaptureFailed = (string)_infoTable[("str_CaptureFailed").ToLower()];
            }
            #endregion
        }
        #endregion

        /// <summary>
        /// The number box shares the bar's 15 to 3200 range, so its value can be assigned to the
        /// bar directly before the zoom is set from it.
        /// </summary>
        private void numericUpDown_Preview_ValueChanged(object sender, EventArgs e)
        {
            trackBar_Preview.Value = (int)numericUpDown_Preview.Value;
            _viewerPreview.CurZoom = (float)this.trackBar_Preview.Value / 100;
        }

        private void panel_Preview_Paint(object sender, PaintEventArgs e)
        {

        }

        private void trackBar_Preview_Scroll(object sender, EventArgs e)
        {
            _viewerPreview.CurZoom = (float)this.trackBar_Preview.Value / 100;
            this.numericUpDown_Preview.Text = trackBar_Preview.Value.ToString();
        }

        private void numericUpDown_Preview_Scroll(object sender, ScrollEventArgs e)
        {
            trackBar_Preview.Value = (int)numericUpDown_Preview.Value;
            _viewerPreview.CurZoom = (float)this.trackBar_Preview.Value / 100;
        }

        private delegate void MessageBoxShowDel(string message, string strTitle);

        private delegate void CloseFormDelegate();

        /// <summary>
        /// Setting rbtnAuto fires its CheckedChanged when the value actually changes, so this call
        /// leads to SetAnalyseView and OnAnalysisModeChanged.
        /// </summary>
        public void SetAutoAnalysisState(bool isAuto)
        {
            rbtnAuto.Checked = isAuto;
            rbtnManual.Checked = !isAuto;
        }

        /// <summary>
        /// Each control gets the font set explicitly, not only through the form.
        /// </summary>
        public void UpdateFont(Font font)
        {
            this.Font = font;
            this.tabControl_Preview.Font = font;
            this.tabPage_Preview.Font = font;
            this.tabPage2.Font = font;
            this.label_Tip.Font = font;
            this.pictureBox_Preview.Font = font;
            this.groupBox_Param.Font = font;
            this.dataGridView_saturationAnalyse.Font = font;
            this.rbtnAuto.Font = font;
            this.rbtnManual.Font = font;
            this.checkBox_RtAnalysis.Font = font;
            this.cbtnAllAuto.Font = font;
            this.groupBox_imgColorSwitch.Font = font;
            this.label_measImgOperateTips.Font = font;
            this.label_imgColor.Font = font;
            this.radioButton_BlueColor.Font = font;
            this.radioButton_GreenColor.Font = font;
            this.radioButton_RedColor.Font = font;
            this.panel1.Font = font;
            this.radioButton_AnalysisBlue.Font = font;
            this.radioButton_AnalysisGreen.Font = font;
            this.radioButton_AnalysisRed.Font = font;
            this.groupBox1.Font = font;
            this.panel_.Font = font;
            this.panel_Color.Font = font;
            this.panel_Preview.Font = font;
            this.trackBar_Preview.Font = font;
            this.label_Preview.Font = font;
            this.numericUpDown_Preview.Font = font;
            this.groupBox_Tip.Font = font;
            this.pictureBox2.Font = font;
            this.pictureBox1.Font = font;
            this.label_NotSynechia.Font = font;
            this.label_Synechia.Font = font;
            this.label_Infor.Font = font;
        }
    }
}
