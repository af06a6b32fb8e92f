/*
 * Renders grid text for cabinet items and defines the ObjectInfo data holder those items use. The
 * grid subclass overrides the base view's hooks. Its two text hooks, GetDrawString and
 * GetInfoDisplayText, build the same string: StrFormatDisplay filled with CabDBID, PixColsInCab
 * and PixRowsInCab when the item is an ObjectInfo with IsShowText set, and empty text otherwise.
 * The key, search, sort and comparison hooks return fixed results. StrFormatDisplay should be set
 * before drawing.
 */
using System.Collections.Generic;
using Nova.Control.DataGridViewBaseEx;
using System.Drawing;

namespace Nova.Control.CorrectDataGridView
{
    public class CorrectDataGrideView : CorrectCommonDataGridView
    {
        /// <summary>
        /// Composite format shared by both text hooks, where {0} is CabDBID, {1} is PixColsInCab
        /// and {2} is PixRowsInCab. A null value makes string.Format throw ArgumentNullException,
        /// and an index above {2} throws FormatException.
        /// </summary>
        private string _strFormatDisplay = string.Empty;
        public string StrFormatDisplay
        {
            get { return _strFormatDisplay; }
            set { _strFormatDisplay = value; }
        }

        /// <summary>
        /// 获取显示的项目信息
        /// </summary>
        protected override string GetDrawString(object info)
        {
            // Both a non-ObjectInfo argument and an ObjectInfo whose IsShowText is false give
            // empty text. Example: with format "{0} {1}x{2}", CabDBID "A1", 128 columns and 64
            // rows, the result is "A1 128x64".
            if (info is ObjectInfo)
            {
                ObjectInfo objectInfo = info as ObjectInfo;
                if (objectInfo.IsShowText)
                {
                    return string.Format(_strFormatDisplay,
                    objectInfo.CabDBID, objectInfo.PixColsInCab, objectInfo.PixRowsInCab);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Every item gets the same empty key, so keys cannot tell items apart.
        /// </summary>
        protected override string GetObjectKey(object info)
        {
            return "";
        }

        /// <summary>
        /// Every key matches every item.
        /// </summary>
        protected override bool IsFindData(string key, object info)
        {
            return true;
        }

        /// <summary>
        /// 是不是使用网格本身的信息作为绘图依据
        /// </summary>
        protected override bool IsUseGridInfo(object info)
        {
            // Returns the same constant for every item, whatever its type.
            return true;
        }

        /// <summary>
        /// 如果使用了scanerData信息作为依据绘制图形,使用该函数索取显示字符串
        /// </summary>
        protected override void GetInfoDisplayText(string key, object info, out string strDisplay)
        {
            // An out parameter must be assigned on every path, so it is set before the type check;
            // the result then matches GetDrawString for the same item.
            strDisplay = "";
            if (info is ObjectInfo)
            {
                ObjectInfo objectInfo = info as ObjectInfo;
                if (objectInfo.IsShowText)
                {
                    strDisplay = string.Format(_strFormatDisplay,
                    objectInfo.CabDBID, objectInfo.PixColsInCab, objectInfo.PixRowsInCab);
                }
            }
            else
            {
                strDisplay = "";
            }
        }

        /// <summary>
        /// Leaves the list in the order it was given.
        /// </summary>
        protected override void SortKeyList(List<DataGridViewObject> scanerInfoList)
        {
        }

        /// <summary>
        /// Reports every pair as equal.
        /// </summary>
        protected override int IsObjectComparison(object objfirst, object objSecond)
        {
            return 0;
        }
    }

    /// <summary>
    /// Holds one cabinet cell's grid position, pixel size, on-screen pixel range, text styling and
    /// flags, with no validation of any value.
    /// </summary>
    public class ObjectInfo
    {
        int _cabRowIndex = 0;
        int _cabColIndex = 0;
        int _pixColsInCab = 0;
        int _pixRowsInCab = 0;

        /// <summary>
        /// Text colour and BackColor start as the same colour, and new items get an 8-point 宋体
        /// font.
        /// </summary>
        Color _textFontColor = Color.FromArgb(0, 255, 154);
        Font _textFont = new Font("宋体", 8f);
        string _cabDBID = string.Empty;
        /// <summary>
        /// Unlike the other string fields, _key and _canbinetID start as null.
        /// </summary>
        string _key;

        long _starPixelCols = 0;	//横坐标开始
        long _starPixelRows = 0;	//纵坐标开始
        long _endPixelCols = 0;		//横坐标结束
        long _endPixelRows = 0;		//纵坐标结束

        /// <summary>
        /// Read by both text hooks, so a new item draws no text until this is set to true.
        /// </summary>
        bool _isShowText = false;
        Color _backColor = Color.FromArgb(0, 255, 154);
        bool _isSetBlank = false;
        string _filePath = "";

        public int CabRowIndex
        {
            get { return _cabRowIndex; }
            set { _cabRowIndex = value; }
        }
        public int CabColIndex
        {
            get { return _cabColIndex; }
            set { _cabColIndex = value; }
        }

        public int PixColsInCab
        {
            get { return _pixColsInCab; }
            set { _pixColsInCab = value; }
        }
        public int PixRowsInCab
        {
            get { return _pixRowsInCab; }
            set { _pixRowsInCab = value; }
        }

        public Color TextfontColor
        {
            get { return _textFontColor; }
            set { _textFontColor = value; }
        }
        public Font Textfont
        {
            get { return _textFont; }
            set { _textFont = value; }
        }
        public string CabDBID
        {
            get { return _cabDBID; }
            set { _cabDBID = value; }
        }
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        public long StarPixelCols//屏幕列坐标(横坐标)
        {
            get { return _starPixelCols; }
            set { _starPixelCols = value; }
        }
        public long StarPixelRows////屏幕行坐标(纵坐标)
        {
            get { return _starPixelRows; }
            set { _starPixelRows = value; }
        }
        public long EndPixelCols////屏幕列(横)坐标
        {
            get { return _endPixelCols; }
            set { _endPixelCols = value; }
        }
        public long EndPixelRows////屏幕行(纵)坐标
        {
            get { return _endPixelRows; }
            set { _endPixelRows = value; }
        }

        public bool IsShowText
        {
            get { return _isShowText; }
            set { _isShowText = value; }
        }
        public Color BackColor
        {
            get { return _backColor; }
            set { _backColor = value; }
        }

        public bool IsSetBlank
        {
            get { return _isSetBlank; }
            set { _isSetBlank = value; }
        }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }
        /// <summary>
        /// No constructor sets this field, so it stays null until assigned through the property.
        /// </summary>
        string _canbinetID;
        public string CanbinetID
        {
            get { return _canbinetID; }
            set { _canbinetID = value; }
        }

        public ObjectInfo() { }
        /// <summary>
        /// The column index comes before the row index here. End coordinates, IsShowText, BackColor
        /// and CanbinetID are not set, so they keep 0, false, the default colour and null.
        /// </summary>
        public ObjectInfo(int cabColIndex, int cabRowIndex, int pixColsInCab, int pixRowsInCab, string cabDBID, Color textFontColor, Font textFont, string key, long starPixelCols, long starPixelRows,
            bool isSetBlank, string filePath)
        {
            this._cabColIndex = cabColIndex;
            this._cabRowIndex = cabRowIndex;
            this._pixColsInCab = pixColsInCab;
            this._pixRowsInCab = pixRowsInCab;
            this._cabDBID = cabDBID;
            this._textFontColor = textFontColor;
            this._textFont = textFont;
            this._key = key;
            this._starPixelCols = starPixelCols;
            this._starPixelRows = starPixelRows;
            this._isSetBlank = isSetBlank;
            this._filePath = filePath;
        }
    }
}
