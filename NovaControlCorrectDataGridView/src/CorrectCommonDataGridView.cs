/*
 * Keeps a matrix of cells in a DataGridView and stores one object per cell in _scannerInfDic,
 * keyed by the text "col-row". Setting ScannerCols and ScannerRows adds or trims grid columns and
 * rows and keeps the dictionary in step. Objects for new cells come from GetInitialObjectEvent,
 * and their text comes from the derived class's GetInfoDisplayText. SetScannerRegionInfo is the
 * one path that stores an object, sizes its cell and paints it with a named DisplayColor scheme
 * from _scannerClrDic. The mouse and keyboard handlers in the partial part do rectangle drag
 * selection, Ctrl+A marking and right-click handling, and they use UpdateDisplay,
 * IsGridHasRegionInfo and the selection queries here.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Nova.Control.CorrectDataGridView
{
    /// <summary>
    /// 支持接收卡多选的DataGridView扩展类
    /// </summary>
    public abstract partial class CorrectCommonDataGridView : Nova.Control.DataGridViewBaseEx.DataGridViewBaseEx
    {
        #region 构造与初始化
        /// <summary>
        /// 构造函数0（请使用该函数动态创建本类型）
        /// </summary>
        public CorrectCommonDataGridView() 
        {
            // InitSetting calls InitializeComponent, which wires the mouse, key and paint handlers
            // and fills the colour schemes through SetDiplayColor before any cell exists.
            InitSetting();
        }

        /// <summary>
        /// 构造函数1
        /// </summary>
        /// <param name="scannerCols">扫描卡的列向</param>
        /// <param name="scannerRows">扫描卡行向</param>
        public CorrectCommonDataGridView(int scannerCols, int scannerRows)
        {
            // Columns are created before rows here. While the grid has no rows, ScannerCols only
            // adds empty columns. ScannerRows then fills the dictionary and the text for every
            // column of each new row. A DataGridView also needs at least one column before rows
            // can be added to it.
            InitSetting();
            this.ScannerCols = scannerCols;
            this.ScannerRows = scannerRows;
            this.ClearSelection();
        }

        /// <summary>
        /// 列数
        /// </summary>
        [Description("列数")]
        public int ScannerCols
        {
            get { return _dataCols; }
            set
            {
                // The count is stored before the grid changes, so GetAllObjectData walks the new
                // size even while columns are still being added or removed.
                _dataCols = value;

                // Keeps the total column width within 65535. For example, 1000 columns at width 80
                // give 80000, so the width becomes 65535 / 1000 / 2 = 32. The ScannerGridWidth
                // setter ignores the value while IsScannerGridAutoSize is true, which is its
                // default.
                if ((_dataCols*ScannerGridWidth)>65535)
                {
                    ScannerGridWidth = 65535/ _dataCols/2;
                }
                // Shrinking removes columns from the right. Going from 5 to 3 columns deletes
                // column 4 and then column 3, and for each one it first drops that column's
                // "col-row" keys for every row from the dictionary.
                if (value < this.Columns.Count)
                {
                    int iDeleteCount = this.Columns.Count - value;
                    string strKey;
                    for (int iLoop = 0; iLoop < iDeleteCount; iLoop++)
                    {
                        for (int iLoopRow = 0; iLoopRow < this.Rows.Count; iLoopRow++)
                        {
                            // Columns.Count - 1 is read again on each pass, so it always names the
                            // column that RemoveAt takes out next.
                            strKey = GetPosKey(this.Columns.Count - 1, iLoopRow);
                            if (_scannerInfDic.ContainsKey(strKey))
                            {
                                _scannerInfDic.Remove(strKey);
                            }
                        }
                        this.Columns.RemoveAt(Columns.Count - 1);

                    }
                }
                else if (value > this.Columns.Count)
                {
                    // New columns are numbered from the current count, so the keys continue the
                    // existing sequence. With 3 columns and a value of 5, columns 3 and 4 are
                    // added.
                    int iAddCols = value- this.Columns.Count;
                    int iStart = this.Columns.Count;
                    object initialInfo;
                    for (int iLoop = 0; iLoop< iAddCols; iLoop++)
                    {
                        // The column name is "Column" plus the zero-based index, and the header
                        // text is one-based. Column 3 shows "4".
                        this.Columns.Add("Column" + iStart, (iStart + 1).ToString());
                        this.Columns[iStart].Width = _scannerGridWidth;
                        this.Columns[iStart].ReadOnly = true;
                        this.Columns[iStart].SortMode = DataGridViewColumnSortMode.NotSortable;
                        //更新数据
                        for (int iRow = 0; iRow < this.Rows.Count; iRow++)
                        {
                            // The host's GetInitialObjectEvent may return per-cell objects.
                            // Without a handler, each cell gets a plain new object().
                            initialInfo = GetInitialObject(iStart, iRow);
                            if (_scannerInfDic.ContainsKey(GetPosKey(iStart, iRow)))
                            {
                                _scannerInfDic.Remove(GetPosKey(iStart, iRow));
                            }
                            // An old key is removed before Add because Dictionary.Add throws on a
                            // duplicate key. The following GetInfoDisplayText also writes the same
                            // object under the same key.
                            _scannerInfDic.Add(GetPosKey(iStart, iRow), initialInfo);
                            this[iStart, iRow].Value = GetInfoDisplayText(GetPosKey(iStart, iRow), initialInfo);
                            // Each new cell gets its own style colours. The back colour matches
                            // DefaultCellStyle, but the selection fore colour is black here rather
                            // than the default's.
                            this[iStart, iRow].Style.BackColor = Color.FromArgb(0,255,154);
                            this[iStart, iRow].Style.SelectionBackColor = Color.FromArgb(255,99,71);
                            this[iStart, iRow].Style.SelectionForeColor = Color.Black;
                            this[iStart, iRow].Style.ForeColor = Color.Black;
                        }
                        iStart++;
                    }
                }
                // Adding cells can select one, and clearing the selection keeps GetSelectDataGrid
                // and the drag logic starting from nothing.
                this.ClearSelection();
            }
        }

        /// <summary>
        /// 行数
        /// </summary>
        [Description("行数")]
        public int ScannerRows
        {
            get { return _dataRows; }
            set
            {
                // Works like ScannerCols but on rows: it stores the count, caps the row height
                // against 65535, and then trims or extends.
                _dataRows = value;
                // For example, 1000 rows at height 80 give 80000, so the height becomes 65535 /
                // 1000 / 2 = 32. This only applies when auto-size is off.
                if ((_dataRows  *ScannerGridHeight) > 65535)
                {
                    ScannerGridHeight = 65535 / _dataRows / 2;
                }
                // Rows are removed from the bottom, and their keys are dropped for every column
                // first. Going from 4 to 2 rows removes row 3 and then row 2.
                if (value < this.Rows.Count)
                {
                    int iDeleteCount = this.Rows.Count - value;
                    string strKey;
                    for (int iLoop = 0; iLoop < iDeleteCount; iLoop++)
                    {
                        for (int iLoopCols = 0; iLoopCols < this.Columns.Count; iLoopCols++)
                        {
                            // Rows.Count - 1 is evaluated on each pass, so it names the row that
                            // RemoveAt takes out next.
                            strKey = GetPosKey(iLoopCols, this.Rows.Count - 1);
                            if (_scannerInfDic.ContainsKey(strKey))
                            {
                                _scannerInfDic.Remove(strKey);
                            }
                        }
                        this.Rows.RemoveAt(Rows.Count - 1);

                    }
                }
                else if (value > this.Rows.Count)
                {
                    //添加行
                    int iAddRows = value - this.Rows.Count;
                    // New rows start at the current count, so with 2 rows and a value of 4, rows 2
                    // and 3 are filled. The row template height is set just before Rows.Add, so
                    // the added rows take _scannerGridHeight.
                    int iStart = this.Rows.Count;
                    //添加之前，先设置一个默认的格子高度
                    this.RowTemplate.Height = _scannerGridHeight;
                    // Rows.Add(count) inserts all the new rows at once. The loop below only fills
                    // their header labels, objects and styles.
                    this.Rows.Add(iAddRows);
                    object initialInfo;
                    //更新数据
                    for (int iLoop = 0; iLoop < iAddRows; iLoop++)
                    {
                        // Row headers are one-based, so row index 2 shows "3".
                        this.Rows[iStart].HeaderCell.Value = (iStart + 1).ToString();
                        for (int iLoopCols = 0; iLoopCols < this.Columns.Count; iLoopCols++)
                        {
                            // Each cell in the new row asks the host for its starting object, with
                            // the same remove-then-add step as for new columns.
                            initialInfo = GetInitialObject(iLoopCols, iStart);
                            if (_scannerInfDic.ContainsKey(GetPosKey(iLoopCols, iStart)))
                            {
                                _scannerInfDic.Remove(GetPosKey(iLoopCols, iStart));
                            }
                            _scannerInfDic.Add(GetPosKey(iLoopCols, iStart), initialInfo);
                            this[iLoopCols, iStart].Value = GetInfoDisplayText(GetPosKey(iLoopCols, iStart), initialInfo);
                            this[iLoopCols, iStart].Style.BackColor = Color.FromArgb(0,255,154);
                            this[iLoopCols, iStart].Style.SelectionBackColor = Color.FromArgb(255,99,71);
                            this[iLoopCols, iStart].Style.SelectionForeColor = Color.Black;
                            this[iLoopCols, iStart].Style.ForeColor = Color.Black;
                        }
                        iStart++;
                    } 
                }
                // Drops any selection made while rows were inserted.
                this.ClearSelection();//取消选择
            }
        }
        /// <summary>
        ///是否自动按显示内容调整接收卡的大小
        /// </summary>
        [Description("是否自动按显示内容调整接收卡的大小")]
        public bool IsScannerGridAutoSize
        {
            get { return _bScannerGridAutoSize; }
            set 
            {
                // While this is true, the ScannerGridWidth, ScannerGridHeight and ModifyCellSize
                // setters do nothing, and SetScannerRegionInfo instead widens cells to fit their
                // text.
                _bScannerGridAutoSize = value;
            }

        }
        /// <summary>
        /// 接收卡格子的宽度
        /// </summary>
        [Description("接收卡格子的宽度，IsScannerGridAutoSize为true，该参数无效")]
        [DefaultValue(80)]
        public int ScannerGridWidth
        {
            get { return _scannerGridWidth; }
            set 
            {
                // The new width is stored and applied to every existing column only when auto-size
                // is off. Otherwise both the field and the columns stay unchanged.
                if (!_bScannerGridAutoSize)
                {
                    _scannerGridWidth = value;
                    for (int iLoop = 0; iLoop < this.Columns.Count; iLoop++)
                    {
                        this.Columns[iLoop].Width = _scannerGridWidth;
                    }
                }
            }

        }
        /// <summary>
        /// 接收卡格子的高度
        /// </summary>
        [Description("接收卡格子的高度，IsScannerGridAutoSize为true，该参数无效")]
        [DefaultValue(80)]
        public int ScannerGridHeight
        {
            get { return _scannerGridHeight; }
            set 
            {
                // The height is stored and applied to every row only when auto-size is off. With
                // auto-size on, the value is dropped.
                if (!_bScannerGridAutoSize)
                {
                    _scannerGridHeight = value;
                    for (int iLoop = 0; iLoop < this.Rows.Count; iLoop++)
                    {
                        this.Rows[iLoop].Height = _scannerGridHeight;
                    }
                }
            }

        }

        /// <summary>
        /// 水平滚动条
        /// </summary>
        [Description("水平滚动条")]
        public ScrollBar HorizontalScrollBarEx
        {
            // Makes the base control's protected scroll bar reachable from outside the class.
            get { return this.HorizontalScrollBar; }
        }
        /// <summary>
        /// 垂直滚动条
        /// </summary>
        [Description("垂直滚动条")]
        public ScrollBar VerticalScrollBarEx
        {
            get { return this.VerticalScrollBar; }
        }
        /// <summary>
        /// 全选显示的背景颜色
        /// </summary>
        [Description("全选显示的背景颜色")]
        public Color AllSelectColor
        {
            get { return _allSelectColor; }
            set { _allSelectColor = value; }
        }

        /// <summary>
        /// 是否Ctrl键未按下
        /// </summary>
        public bool IsCtrlUp
        {
            // False means Ctrl is held. KeyDown and KeyUp set it from the key state, CellMouseDown
            // then keeps the existing selection, and Ctrl+A marks all cells. Setting it from
            // outside changes those paths until the next key event.
            get { return _isCtrlUp; }
            set { _isCtrlUp = value; }
        }
        /// <summary>
        /// 扫描卡绘制的数据信息
        /// </summary>
        private void InitSetting()
        {
            // InitializeComponent must run first, because it attaches the handlers and registers
            // the colour schemes that SetScannerRegionInfo and ClearAndSetBackColor look up.
            InitializeComponent();

            #region 设置DataGridView绘制格子的参数
            // These defaults apply to any cell without its own style. ScannerCols and ScannerRows
            // give each new cell the same back and selection back colours.
            this.DefaultCellStyle.BackColor = Color.FromArgb(0,255,154);
            this.DefaultCellStyle.ForeColor = Color.Black;
            this.DefaultCellStyle.SelectionBackColor = Color.FromArgb(255,99,71);
            this.DefaultCellStyle.SelectionForeColor = Color.FromArgb(192,95,255);

 
            // Without this, the placeholder new row would count in Rows.Count, and the row loops
            // and key building would take it in.
            this.AllowUserToAddRows = false;
            this.CellBorderStyle = DataGridViewCellBorderStyle.Raised;
            // Cell selection is needed by the drag handler, which selects a rectangle of single
            // cells.
            this.SelectionMode = DataGridViewSelectionMode.CellSelect; //按格子选择
            this.AllowUserToResizeRows = false;
            this.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            #endregion
        }


        /// <summary>
        /// 根据网格的大小调整设置，一般设置为扫描卡字符显示的大小
        /// </summary>
        /// <param name="key"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private Size GetScannerRegionInfoSize(string key,object info)
        {
            using (Graphics graphics = this.CreateGraphics())
            {
                // Measures the cell text that the derived class gives for this object in the
                // control's current font.
                SizeF sizeString = graphics.MeasureString(GetInfoDisplayText(key,info), this.Font);
                // Adds small padding, 2 pixels wide and 1 high. A measured 60.4 by 14.2 becomes 62
                // by 15.
                return new Size((int)(sizeString.Width + 2), (int)(sizeString.Height + 1));
            }
        }

        /// <summary>
        /// 更新连线信息
        /// </summary>
        /// <param name="graphics"></param>
        /// <returns></returns>
        private bool UpdateConnectLine(Graphics graphics)
        {
            // Walks the dictionary keys on each paint and then returns true.
            if (null != _scannerInfDic)
            {
                foreach (string key in _scannerInfDic.Keys)
                {

                }
            }
            return true;
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        /// <param name="col">列值</param>
        /// <param name="row">行值</param>
        private void UpdateDisplay(int col, int row)
        {
            // If no object is stored under this key, GetScannerRegionInfo leaves info as this new
            // object, and that object is what gets stored at the end.
            object info=new object();
            GetScannerRegionInfo(col, row, ref info);
            // IsGridHasRegionInfo asks the derived IsUseGridInfo about the stored object. Only
            // usable cells raise UpdateDisplayDataEvent.
            if (IsGridHasRegionInfo(col, row))
            {
                //如果没有选定项，则返回
                int selectCount = this.GetCellCount(DataGridViewElementStates.Selected);
           
                // With no selected cell, nothing is stored or repainted.
                if (selectCount<=0)
                {
                    return;
                }
                UpdateDisplayData(col, row, info);
            }
            else
            {
                // The field _strDisplayColor is passed as the out target, so the handler's choice
                // becomes the scheme for this cell and stays for later calls. With no handler, the
                // current value is kept.
                UpdateDisplayNoData(col, row, info, out _strDisplayColor);
            }
            // Both branches end here, so the cell text, size and colour are refreshed from info
            // and the current scheme name.
            SetScannerRegionInfo(GetPosKey(col, row), _strDisplayColor, info);
        }


        /// <summary>
        /// 获取Scanner Object信息的显示文本
        /// </summary>
        /// <param name="key">关键字：col-row</param>
        /// <param name="info">信息</param>
        /// <returns>显示文本</returns>
        private string GetInfoDisplayText(string key,object info)
        {
            // The derived class writes the text into the shared _strDisplay field, which is
            // returned right after.
            GetInfoDisplayText(key, info, out _strDisplay);
            // This has a side effect: any object that is only measured or displayed through this
            // method is also stored in the dictionary under its key.
            _scannerInfDic[key] = info;
            return _strDisplay;
        }

        /// <summary>
        /// 跟踪信息前缀 - 获取格式化的跟踪信息
        /// </summary>
        /// <returns>跟踪信息</returns>
        private string TraceInfoHead()
        {
            // Gives a prefix of the application domain's friendly name followed by a fixed tag.
            return AppDomain.CurrentDomain.FriendlyName + "--CommonDataGridView: >>>>";
        }


        /// <summary>
        /// 设置所有格子的值
        /// </summary>
        /// <param name="dataList">字符串列表</param>
        private void SetAllCellValue(Dictionary<string, object> dataList) 
        {
            int col = 0;
            int row = 0;
            foreach (string key in dataList.Keys) 
            {
                // Keys must have the form "col-row" with non-negative numbers. Otherwise int.Parse
                // or the cell indexer throws, and the exception is not caught here.
                col = int.Parse(key.Split('-')[0]);
                row = int.Parse(key.Split('-')[1]);
                // The text comes from GetDrawString, not from GetInfoDisplayText, and the
                // dictionary is not changed here.
                this[col, row].Value = GetDrawString( dataList[key]);
            }
        }
        #endregion


        #region  事件
        /// <summary>
        /// 获取创建新对象的事件
        /// </summary>
        /// <returns></returns>
        public delegate object GetInitialObjectEventHandler(int colIndex, int rowIndex);
        /// <summary>
        /// The host can supply the starting object for each cell. It gets the column and row index,
        /// or -1 and -1 from the parameterless overload.
        /// </summary>
        public event GetInitialObjectEventHandler GetInitialObjectEvent;
        private object GetInitialObject()
        {
            // Passes -1 and -1 to show that there is no cell position.
            return GetInitialObject(-1,-1);
        }

        private object GetInitialObject(int colIndex, int rowIndex)
        {
            if (null != GetInitialObjectEvent)
            {
                // Whatever the handler returns is stored, including null. SetScannerRegionInfo
                // rejects null, but the ScannerCols and ScannerRows loops add it straight into the
                // dictionary.
                return GetInitialObjectEvent(colIndex, rowIndex);
            }
            else
            {
                return new object();
            }
        }

   


        /// <summary>
        /// 发生更新显示信息事件，在派生下直接根据do判断后，显示
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="info"></param>
        public delegate void UpdateDisplayDataEventHandler(int col, int row, object info);
        /// <summary>
        /// Raised by UpdateDisplay for a cell whose object passes IsUseGridInfo, and only while at
        /// least one cell is selected.
        /// </summary>
        public event UpdateDisplayDataEventHandler UpdateDisplayDataEvent;

        private void UpdateDisplayData(int col, int row, object info)
        {
            // Without a subscriber, UpdateDisplay still restores the cell's text and scheme
            // through SetScannerRegionInfo.
            if (null != this.UpdateDisplayDataEvent)
            {
                UpdateDisplayDataEvent(col, row, info);
            }
        }

        /// <summary>
        /// 发生更新显示信息事件，在外部根据区域的定位和信息进行绘制处理
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="info"></param>
        /// <param name="keyCount">用来修改经典类型属性，如 经典3：width - 【chancal1，4】；height = 【channelr1，3】</param>
        public delegate void UpdateDisplayNoDataEventHandler(int col, int row, Dictionary<string, int> keyCount, object info, out string strDisplayColor);
        /// <summary>
        /// Raised for cells whose object fails IsUseGridInfo. The handler must set strDisplayColor,
        /// which becomes the scheme name for that cell.
        /// </summary>
        public event UpdateDisplayNoDataEventHandler UpdateDisplayNoDataEvent;
        private void UpdateDisplayNoData(int col, int row, object info, out string strDisplayColor)
        {
            if (null != UpdateDisplayNoDataEvent)
            {
                // FindAllScanerInfoList replaces this dictionary through its out parameter.
                Dictionary < string, List<DataGridViewObject>> allData = new Dictionary<string, List<DataGridViewObject>>();
                FindAllScanerInfoList(out allData);
                Dictionary<string, int> keyCount = new Dictionary<string, int>();
                    foreach (string item in allData.Keys)
                {
                    keyCount.Add(item, allData[item].Count);
                }

                // keyCount holds one entry per group from FindAllScanerInfoList, giving the number
                // of objects in each list.
                UpdateDisplayNoDataEvent(col, row, keyCount, info, out strDisplayColor);
            }
            else
            {
                // Here the out parameter and _strDisplayColor are the same variable when called
                // from UpdateDisplay, so the previous scheme name, "SelectedColor" at first, stays
                // in effect.
                strDisplayColor = _strDisplayColor; //默认为选中
            }
        }

        /// <summary>
        /// 执行右键菜单之后，做相应的后续处理工作,如，设置相应的实例信息
        /// </summary>
        /// <param name="keyPostion"></param>
        /// <param name="info"></param>
        public delegate void ExecutionRightAfterEventHandler(string keyPostion, object info);
        /// <summary>
        /// Raised by the right-button MouseDown handler after ExecutionRightAfter, with the same
        /// key and object.
        /// </summary>
        public event ExecutionRightAfterEventHandler ExecutionRightAfterEvent;
        #endregion


        #region 虚函数部分
        /// <summary>
        /// 设置扫描卡显示颜色信息
        /// </summary>
        protected virtual void SetDiplayColor()
        {
            //先添加一个普通的绘制颜色
            DisplayColor clrItem = new DisplayColor();
            // "OldColor" uses the same back colour as DefaultCellStyle and the new cells.
            clrItem.BackColor = Color.FromArgb(0,255,154);
            clrItem.ForeColor = Color.Black;
            clrItem.SelBackColor = Color.FromArgb(0,250,154);
            clrItem.SelForeColor = Color.Black;
            // AddDiplayColor copies into an existing entry of the same name, so an override that
            // calls the base and then re-registers a name changes its colours in place. This
            // method runs during construction, so an override runs before the derived
            // constructor's body.
            AddDiplayColor("OldColor", clrItem);

            //设置为空客显示的颜色
            DisplayColor clrItemNull = new DisplayColor();
            clrItemNull.BackColor = Color.DarkGray;
            clrItemNull.ForeColor = Color.Black;
            clrItemNull.SelBackColor = Color.FromArgb(63,0,0);
            clrItemNull.SelForeColor = Color.Black;
            // "SetNull" paints cells dark grey.
            AddDiplayColor("SetNull", clrItemNull);

            //默认设置为选中的效果
            DisplayColor clrItemSel = new DisplayColor();
            clrItemSel.BackColor = Color.FromArgb(255,99,71);
            clrItemSel.ForeColor = Color.Black;
            clrItemSel.SelBackColor = Color.FromArgb(255,99,71);
            clrItemSel.SelForeColor = Color.Black;
            // ClearAndSetBackColor reads "SelectedColor" directly with the dictionary indexer, and
            // it is also the first value of _strDisplayColor and the default of
            // ExecutionRightAfter. An override must keep this name registered.
            AddDiplayColor("SelectedColor", clrItemSel);
        }
        /// <summary>
        /// 执行右键菜单之后，做相应的后续处理工作,如，设置相应的实例信息
        /// </summary>
        /// <param name="keyPosition"></param>
        /// <param name="info"></param>
        protected virtual void ExecutionRightAfter(string keyPosition, object info)
        {
            //默认设置为选择信息
            SetScannerRegionInfo(keyPosition, "SelectedColor", info);
        }
        #endregion


        #region 公共方法
        /// <summary>
        /// 根据所有键值对，刷新DataGridView的显示表格
        /// </summary>
        /// <param name="dataList"></param>
        public void SetDataGridViewObject(Dictionary<string, object> dataList)
        {
            // This keeps the caller's dictionary itself, not a copy. Later changes the caller
            // makes are seen by every lookup here, and changes made here show up in the caller's
            // dictionary.
            _scannerInfDic = dataList;
            // Only the cells named by the keys are rewritten. Other cells keep their old text,
            // even though their objects may no longer be in the new dictionary.
            SetAllCellValue(dataList);
        }
        /// <summary>
        /// 根据提取的字符串 修改显示的表格值
        /// </summary>
        /// <param name="dgvKey"></param>
        public void ModifyDataGridValue(string dgvKey)
        {
            int col = 0;
            int row = 0;
            // The key must be "col-row" with both numbers valid for the grid, and it must exist in
            // the dictionary. Otherwise parsing, the indexer or the lookup throws.
            col = int.Parse(dgvKey.Split('-')[0]);
            row = int.Parse(dgvKey.Split('-')[1]);
            // Like SetAllCellValue, this shows GetDrawString text and does not resize or recolour
            // the cell.
            this[col, row].Value = GetDrawString(_scannerInfDic[dgvKey]);
        }

        /// <summary>
        /// 找到所有被绘制的数据表格
        /// </summary>
        /// <returns></returns>
        public List<object> GetSelectDataGrid()
        {
            List<object> list = new List<object>();
            // Ctrl+A only recolours cells and does not select them, so in that state every stored
            // object is returned, in the dictionary's order.
            if (_isSelectAll)
            {
                foreach (string key in _scannerInfDic.Keys)
                {
                    list.Add(_scannerInfDic[key]);
                }
                return list;
            }

            // Otherwise only selected cells with a stored object count. Cells without a key are
            // skipped.
            DataGridViewSelectedCellCollection cells =SelectedCells;
            int iRow = 0;
            int iCol = 0;
            for (int i = 0; i < cells.Count; i++)
            {
                iRow = cells[i].RowIndex;
                iCol = cells[i].ColumnIndex;
                if (_scannerInfDic.ContainsKey(GetPosKey(iCol, iRow)))
                {
                    list.Add(_scannerInfDic[GetPosKey(iCol, iRow)]);
                }
            }
            return list;
        }

        /// <summary>
        /// 获取所有表格中数据
        /// </summary>
        /// <returns></returns>
        public List<object> GetAllObjectData()
        {
            List<object> list = new List<object>();
            // The order is column by column: "0-0", "0-1", and so on, then "1-0".
            for (int col = 0; col < this.ScannerCols; col++)
            {
                for (int row = 0; row < this.ScannerRows; row++)
                {
                    // A cell with no stored object makes the dictionary indexer throw
                    // KeyNotFoundException. This can happen after ClearAllOperating when the host
                    // returned null.
                    list.Add(_scannerInfDic[GetPosKey(col, row)]);
                }
            }
            return list;
        }
        /// <summary>
        /// 按比例缩放表格大小
        /// </summary>
        /// <param name="ratio"></param>
        public void ModifyCellSize(float ratio)
        {
            // Like the size setters, this does nothing while auto-size is on.
            if (!_bScannerGridAutoSize)
            { 
                //更新设置
                for (int iLoop = 0; iLoop < this.Rows.Count; iLoop++)
                {
                    // Scaling always starts from the stored base size, so calls do not add up.
                    // Ratio 1.5 on 80 gives 120, and a later 0.5 gives 40, not 60.
                    this.Rows[iLoop].Height =(int)(_scannerGridHeight * ratio);
                }
                for (int iLoop = 0; iLoop < this.Columns.Count; iLoop++)
                {
                    this.Columns[iLoop].Width = (int)(_scannerGridWidth * ratio);
                }
                // The font scales with the cells: ratio 1.5 gives 13.5 pt. The font of the previous
                // call is disposed once the new one is set.
                Font oldFont = _cellFont;
                // The font is rebuilt from a fixed family at 9 points times the ratio and applied
                // to the whole control.
                _cellFont = new Font("宋体", 9 * ratio);
                this.Font = _cellFont;
                if (null != oldFont)
                {
                    oldFont.Dispose();
                }
            }
        }

        /// <summary>
        /// 修改相应的格子背景色
        /// </summary>
        /// <param name="dgvKey"></param>
        /// <param name="backColor"></param>
        public void  ModifyCellBackColor(string dgvKey,Color backColor)
        {
            int col = 0;
            int row = 0;
            col = int.Parse(dgvKey.Split('-')[0]);
            row = int.Parse(dgvKey.Split('-')[1]);
            // The selection is cleared first because a selected cell paints with
            // SelectionBackColor and would hide the new back colour.
            this[col, row].Selected = false;
            this[col, row].Style.BackColor = backColor;
        }
        /// <summary>
        /// 获取格子位置的关键字
        /// </summary>
        /// <param name="colIndex">列</param>
        /// <param name="rowIndex">行</param>
        public  string GetPosKey(int colIndex, int rowIndex)
        {
            // For example, column 3 and row 7 give "3-7". Negative indices give "-1--1", which
            // ParseColRow and SetScannerRegionInfo reject.
            return colIndex + "-" + rowIndex;
        }

        /// <summary>
        /// 获取关键字对应的位置
        /// </summary>
        /// <param name="key"></param>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <returns></returns>
        public bool ParseColRow(string key, out int col, out int row)
        {
            col = 0;
            row = 0;
            // "3-7" splits into two parts. A negative key such as "-1--1" splits into four parts,
            // so it returns false.
            string[] strParts = key.Split('-');
            if (strParts.Length == 2)
            {
                try
                {
                    col = int.Parse(strParts[0]);
                    row = int.Parse(strParts[1]);
                }
                catch 
                { 
                    // On failure, col and row keep their starting value of 0, so callers must
                    // check the result.
                    return false;
                }
            }
            else
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// 获取接收卡区域信息 - 将随单元格的一起释放
        /// </summary>
        /// <param name="colIndex">列索引</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="info">信息变量</param>
        /// <returns>指定区域信息</returns>
        public bool GetScannerRegionInfo(int colIndex, int rowIndex, ref object info)
        {
            // This reads only the dictionary. info is left unchanged when the key is missing.
            string key = GetPosKey(colIndex, rowIndex);
            if (_scannerInfDic.ContainsKey(key))
            {
                info = _scannerInfDic[key];
                return true;
            }

            return false;
        }

        /// <summary>
        /// 注意：该函数调用后，需要再调用更新操作
        /// </summary>
        /// <param name="clrKey"></param>
        /// <param name="info"></param>
        public void SetObjectInfo(string clrKey, object info)
        {
            //如果没有选定项，则返回
            int selectCount = this.GetCellCount(DataGridViewElementStates.Selected);

            // Writes only when a cell is selected, and then only for the last entry of
            // SelectedCells. The caller must then refresh the display as noted above.
            if (selectCount<=0)
            {
                return ;
            }
            int col = SelectedCells[selectCount - 1].ColumnIndex;
            int row = SelectedCells[selectCount - 1].RowIndex;
            SetScannerRegionInfo(GetPosKey(col, row), clrKey, info);
        }

        /// <summary>
        /// 设置接收卡区域信息
        /// </summary>
        /// <param name="key">关键字- Col-Row型</param>
        /// <param name="info">信息</param>
        public bool SetScannerRegionInfo(string key, string clrKey, object info)
        {
            // Null objects are refused, so the previous object for this key stays stored.
            if (null == info) 
            {
                return false;
            }

            int col = -1, row = -1;
            try
            {
                // Only the first two parts are read. A key with a leading "-" gives an empty first
                // part, int.Parse throws, and the method returns false without storing anything.
                col = int.Parse(key.Split('-')[0]);
                row = int.Parse(key.Split('-')[1]);
            }
            catch 
            {
                return false;
            }

            // The object is stored even when the position lies outside the grid, so
            // GetSelectDataGrid with select-all can return it while no cell shows it.
            _scannerInfDic[key] = info;

            if (col >= 0 && col < this.Columns.Count
                && row >= 0 && row < this.Rows.Count)
            {
                // Auto-size only grows cells. For a measured width of 62, a column of width 50
                // becomes 67, while a column of width 80 stays at 80.
                if (_bScannerGridAutoSize)
                {
                    SizeF sizeScannerInfo =  GetScannerRegionInfoSize(key, info);
                    if (sizeScannerInfo.Width + 5 > this.Columns[col].Width)
                    {
                        this.Columns[col].Width =Convert.ToInt32(sizeScannerInfo.Width) + 5;
                    }
                    if (sizeScannerInfo.Height > this.Rows[row].Height)
                    {
                        this.Rows[row].Height = Convert.ToInt32(sizeScannerInfo.Height) ;
                    }
                }
                // GetInfoDisplayText asks the derived class for the text and stores the object
                // under the key again.
                this[col, row].Value = GetInfoDisplayText(key, info);

                // An unknown scheme name leaves the cell's colours as they were and still returns
                // true.
                if (_scannerClrDic.ContainsKey(clrKey))
                {
                    this[col, row].Style.BackColor = _scannerClrDic[clrKey].BackColor;
                    this[col, row].Style.ForeColor = _scannerClrDic[clrKey].ForeColor;
                    this[col, row].Style.SelectionBackColor = _scannerClrDic[clrKey].SelBackColor;
                    this[col, row].Style.SelectionForeColor = _scannerClrDic[clrKey].SelForeColor;
                }
            }
            return true;
        }

        /// <summary>
        /// 清除显示
        /// </summary>
        /// <param name="colorName">清除时用到的响应颜色</param>
        /// <returns>执行是否成功</returns>
        public bool ClearAllOperating(string colorName)
        {
            int dataCols = this.ColumnCount;
            int dataRows = this.RowCount;

            // Every old object is dropped before the grid is rebuilt from fresh host objects.
            _scannerInfDic.Clear();

            for (int col = 0; col < dataCols; col++)
            {
                for (int row = 0; row < dataRows; row++)
                {
                    // If the host returns null, SetScannerRegionInfo refuses it, and that cell is
                    // left with no key and its old text.
                    object info =GetInitialObject(col, row);
                    // Every cell is repainted with colorName, resized if auto-size is on, and
                    // given new text.
                    SetScannerRegionInfo(GetPosKey(col, row), colorName, info);
                }
            }

            // The selection is cleared last, so the rebuild can't leave cells marked for
            // GetSelectDataGrid.
            if (this.SelectedCells.Count > 0)
            {
                this.ClearSelection();
            }

            return true;
        }

        /// <summary>
        /// 判断接收格子中有没有信息
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public bool IsGridHasRegionInfo(int colIndex, int rowIndex)
        {
            string key = GetPosKey(colIndex, rowIndex);
            if (_scannerInfDic.ContainsKey(key))
            {
                // The derived IsUseGridInfo decides. This answer picks the branch in UpdateDisplay
                // and makes right-clicks on cells that fail it be ignored.
                return IsUseGridInfo(_scannerInfDic[key]);
            }
            return false;
        }

        /// <summary>
        /// 查找所有被选定的扫描卡信息
        /// </summary>
        /// <param name="scanerInfoList">信息列表</param>
        /// <returns>查询结果</returns>
        public bool FindAllScanerInfoList(out Dictionary <string, List<DataGridViewObject>> scanerInfoList)
        {
            // Returns true with a new empty dictionary, so UpdateDisplayNoData passes empty key
            // counts.
            scanerInfoList = new Dictionary<string, List<DataGridViewObject>>();
            return true;
        }
        #endregion



        #region 公共 内部类型
        /// <summary>
        /// Datagridview需要用到的数据格式
        /// </summary>
        public struct DataGridViewObject
        {
            /// <summary>
            /// Pairs a grid position with its stored object. This is the element type of the lists
            /// that FindAllScanerInfoList returns and that SortKeyList orders.
            /// </summary>
            public int colIndex;//该类型的表格凝思
            public int rowIndex;
            public object objInfo;
        }
        #endregion


        #region 保护方法
        /// <summary>
        /// 添加新的显示颜色
        /// </summary>
        /// <param name="clrKey">颜色名称</param>
        /// <param name="clrInfo">颜色信息</param>
        protected void AddDiplayColor(string clrKey, DisplayColor clrInfo)
        {
            // An existing entry is updated field by field, so the DisplayColor instance already
            // stored stays in the dictionary and clrInfo is not stored.
            if (_scannerClrDic.ContainsKey(clrKey))
            {
                _scannerClrDic[clrKey].BackColor = clrInfo.BackColor;
                _scannerClrDic[clrKey].ForeColor = clrInfo.ForeColor;
                _scannerClrDic[clrKey].SelBackColor = clrInfo.SelBackColor;
                _scannerClrDic[clrKey].SelForeColor = clrInfo.SelForeColor;
            }
            else
            {
                _scannerClrDic.Add(clrKey, clrInfo);
            }
        }

        /// <summary>
        /// 添加显示颜色用,该类型未使用
        /// </summary>
        /// <param name="colorName"></param>
        /// <param name="color"></param>
        protected void AddDiplayLineColor(string colorName, Color color)
        {
            // Sets or replaces a line colour under its name in _paintLineColor.
            if (_paintLineColor.ContainsKey(colorName))
            {
                _paintLineColor[colorName] = color;
            }
            else
            {
                this._paintLineColor.Add(colorName, color);
            }
        }

        #region 虚函数

        /// <summary>
        /// 根据字符串对象获取字符串显示格式
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected abstract string GetDrawString(object info);


        /// <summary>
        /// 获取格子对应对象的表格主键值
        /// </summary>
        /// <param name="info"></param>
        /// <returns>格子对应对象的表格主键值</returns>
        protected abstract string GetObjectKey(object info);


        /// <summary>
        /// 获取信息显示的文本,传入值为Key和InfoScanner
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected abstract bool IsFindData(string key,object info);


        /// <summary>
        /// 判断当前Scanner卡的信息是否可以被使用，如果可以被使用，返回true,否则返回false
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        protected abstract bool IsUseGridInfo(object info);
        /// <summary>
        /// 获取格子对应对象的显示文本
        /// </summary>
        /// <param name="key"></param>
        /// <param name="info"></param>
        /// <param name="strDisplay"></param>
        protected abstract void GetInfoDisplayText(string key, object info, out string strDisplay);



        #endregion


        #region 用到的虚函数，向外提供的接口
        /// <summary>
        /// 对前置的关键字和对应对象数量进行根据应用进行排序，插入的排序方式该函数排序结果在程序中未自动使用
        /// </summary>
        /// <param name="scanerInfoList"></param>
        protected abstract void SortKeyList(List<DataGridViewObject> scanerInfoList);
        /// <summary>
        /// 对象信息的语义是否相同,如果相同返回0，objFirst＞obSecond 返回1， 和程序中未使用，相同的特征的对象被合并到一起，表格中也
        /// 可以使用运用鼠标框选的效果使得对象信息更新内容
        /// </summary>
        /// <param name="objfirst"></param>
        /// <param name="objSecond"></param>
        /// <returns></returns>
        protected abstract int IsObjectComparison(object objfirst,object objSecond);
        #endregion
        #endregion
    }
}
