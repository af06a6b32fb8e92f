using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Nova.Control.CorrectDataGridView
{
    /// <summary>
    /// 支持接收卡多选的Datagridview扩展类
    /// </summary>
    partial class CorrectCommonDataGridView
    {
        #region 变量定义
        bool _isMouseLeave;
        bool _isSelectAll;
        bool _isMouseLeftUp = true;
        bool _isShiftUp = true;
        bool _bScannerGridAutoSize = true;//接收卡网格是否自动计算
        string _strDisplay = string.Empty;
        string _strDisplayColor = "SelectedColor";
        int _scannerGridWidth = 80;//扫描卡的接收卡网格宽度
        int _scannerGridHeight = 80;//扫描卡的接收卡网格高度
        int _dataCols = 5;
        //扫描卡的列向
        int _dataRows = 5;
        //扫描卡的行向
        Point _currentLeftPoint = new Point();
        //扫描卡接收卡矩阵数据
        Color _allSelectColor = Color.Red;
        Font _cellFont = null;//按比例缩放时创建的字体
        bool _isCtrlUp= true;
        Dictionary<string, DisplayColor> _scannerClrDic = new Dictionary<string, DisplayColor>();
        Dictionary<string, Color> _paintLineColor = new Dictionary<string, Color>();
        Dictionary<string, object > _scannerInfDic = new Dictionary<string, object >();
        /// <summary>
        /// 前置扫描卡显示颜色信息结构
        /// </summary>
        public class DisplayColor
        {
            /// <summary>
            /// 背景颜色
            /// </summary>
            public Color BackColor = Color.LightBlue;

            /// <summary>
            /// 前置颜色
            /// </summary>
            public Color ForeColor = Color.Green;
 
            /// <summary>
            /// 选中状态背景颜色
            /// </summary>
            public Color SelBackColor = Color.LightGreen;

            /// <summary>
            /// 选中状态前置颜色
            /// </summary>
            public Color SelForeColor = Color.Blue;
           
        }
        #endregion
        /// <summary>
        /// 动态加载所需要的数据
        /// </summary>
        private void InitializeComponent()
        {
            //扫描卡
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // CorrectCommonDataGridView
            // 
            this.RowTemplate.Height = 23;
            this.CellMouseUp += new DataGridViewCellMouseEventHandler(CorrectCommonDataGridView_CellMouseUp);
            this.Scroll += new ScrollEventHandler(CorrectCommonDataGridView_Scroll);
            this.MouseDown += new MouseEventHandler(CorrectCommonDataGridView_MouseDown);

            this.CellMouseClick += new DataGridViewCellMouseEventHandler(CorrectCommonDataGridView_CellMouseClick);
            this.CellMouseLeave += new DataGridViewCellEventHandler(CorrectCommonDataGridView_CellMouseLeave);
            this.CellMouseDown += new DataGridViewCellMouseEventHandler(CorrectCommonDataGridView_CellMouseDown);
            this.CellMouseMove += new DataGridViewCellMouseEventHandler(CorrectCommonDataGridView_CellMouseMove);
            this.CellMouseEnter += new DataGridViewCellEventHandler(CorrectCommonDataGridView_CellMouseEnter);
            this.Paint += new PaintEventHandler(CorrectCommonDataGridView_Paint);
            this.KeyDown += new KeyEventHandler(CorrectCommonDataGridView_KeyDown);
            this.KeyUp += new KeyEventHandler(CorrectCommonDataGridView_KeyUp);
            this.MouseLeave += new EventHandler(CorrectCommonDataGridView_MouseLeave);

            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);


            SetDiplayColor();
        }

        bool _isMouseLeaveGrid;
        private void CorrectCommonDataGridView_MouseLeave(object sender, EventArgs e)
        {
            _isMouseLeaveGrid = true;
        }

        /// <summary>
        /// 添加事件响应
        /// </summary>
        /// <param name="sender">事务发送者</param>
        /// <param name="e">事务参数</param>
        private void CorrectCommonDataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            //如果单击左键，更新显示
            if (e.Button == MouseButtons.Left)
            {
                this.UpdateDisplay(e.ColumnIndex, e.RowIndex);
                _isSelectAll = false;
            }
        }


        /// <summary>
        /// 鼠标左键按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            //如果按下 左键
            if (e.Button == MouseButtons.Left)
            {
                if (_isCtrlUp && _isShiftUp)
                {
                    this.ClearAndSetBackColor();
                }
                _currentLeftPoint.X = e.ColumnIndex;
                _currentLeftPoint.Y = e.RowIndex;
                _isMouseLeftUp = false;
                _isSelectAll = false;
                _isMouseLeaveGrid = false;
            }
        }

        private void ClearAndSetBackColor()
        {
            this.ClearSelection();
            for (int rowIndex = 0; rowIndex < this.RowCount; rowIndex++)
            {
                for (int colIndex = 0; colIndex < this.ColumnCount; colIndex++)
                {
                    
                    if (!this[colIndex, rowIndex].Selected)
                    {
                        ObjectInfo  info = _scannerInfDic[string.Format("{0}-{1}",colIndex,rowIndex)] as ObjectInfo;
                        this[colIndex,  rowIndex].Style.BackColor=info.BackColor;
                    
                    }else
                    {
                        this[colIndex, rowIndex].Style.BackColor = _scannerClrDic["SelectedColor"].BackColor;
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            _isMouseLeave = true;
        }

        /// <summary>
        /// 拖拽区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (!_isMouseLeftUp && _isShiftUp&&!_isMouseLeaveGrid)
            {
                if (_isCtrlUp)
                {
                    ClearAndSetBackColor();
                }
                _isSelectAll = false;
                if (e.RowIndex < _currentLeftPoint.Y || e.ColumnIndex < _currentLeftPoint.X)
                {
                    int rowStartIndex = e.RowIndex > _currentLeftPoint.Y ? _currentLeftPoint.Y : e.RowIndex;
                    int rowEndIndex = e.RowIndex > _currentLeftPoint.Y ? e.RowIndex : _currentLeftPoint.Y;

                    int colStartIndex = e.ColumnIndex > _currentLeftPoint.X ? _currentLeftPoint.X : e.ColumnIndex;
                    int colEndIndex = e.ColumnIndex > _currentLeftPoint.X ? e.ColumnIndex : _currentLeftPoint.X;
                    for (int rowIndex = rowStartIndex; rowIndex <= rowEndIndex; rowIndex++)
                    {
                        for (int colIndex = colStartIndex; colIndex <= colEndIndex; colIndex++)
                        {
                            if (!this[colIndex, rowIndex].Selected)
                            {
                                this[colIndex, rowIndex].Selected = true;
                            }
                        }
                    }
                }
                else
                {
                    for (int rowIndex = _currentLeftPoint.Y; rowIndex <= e.RowIndex; rowIndex++)
                    {
                        for (int colIndex = _currentLeftPoint.X; colIndex <= e.ColumnIndex; colIndex++)
                        {
                            if (this.ColumnCount> colIndex&&this.RowCount>rowIndex&&!this[colIndex,rowIndex].Selected)
                            {
                                this[colIndex, rowIndex].Selected = true;
                            }
                        }
                    }
                }
            }
            
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            if (!_isMouseLeave)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && !_isMouseLeftUp)
            {
                _isMouseLeave = false;
            } 
        }

        /// <summary>
        /// 松开鼠标左键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _isMouseLeftUp = true;
            }
        }

        /// <summary>
        /// 键盘按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            //如果按下的箭头键，直接从新设置选择，更新显示
            switch (e.KeyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    if (this.SelectedCells.Count > 0)
                    {
                        int col = SelectedCells[0].ColumnIndex;
                        int row = SelectedCells[0].RowIndex;
                        this.UpdateDisplay(col, row);
                    }
                    break;
                case Keys.Alt:
                    _isCtrlUp = false;
                    break;
                case Keys.A:
                    if (!_isCtrlUp)
                    {
                        e.Handled = true;
                        this._isSelectAll = true;
                        for (int rowIndex = 0; rowIndex < this.RowCount; rowIndex++)
                        {
                            for (int colIndex = 0; colIndex < this.ColumnCount; colIndex++)
                            {
                                this[colIndex, rowIndex].Style.BackColor = this._allSelectColor;
                            }
                        }
                    }
                    break;

            }
            this._isCtrlUp = !e.Control;
            this._isShiftUp = !e.Shift;
        }

        private void CorrectCommonDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            this._isCtrlUp = !e.Control;
            this._isShiftUp = !e.Shift;
       
        }

        /// <summary>
        /// 确定鼠标右击位置，以供后续创建菜单使用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hitPoint = this.HitTest(e.X, e.Y);
            object info = new object();
            if (e.Button != MouseButtons.Right || !GetScannerRegionInfo(hitPoint.ColumnIndex, hitPoint.RowIndex, ref info) ||  !IsGridHasRegionInfo(hitPoint.ColumnIndex, hitPoint.RowIndex))
            {
                return;
            }
            if (_isSelectAll)
            {
                return;
            }
            //如果未被选中，需要做相应的选中设置，将当前元素选中
            if (!this[hitPoint.ColumnIndex, hitPoint.RowIndex].Selected)
            {
                this[hitPoint.ColumnIndex, hitPoint.RowIndex].Selected = true;
            }
         
            //执行选择后操作
            ExecutionRightAfter(GetPosKey(hitPoint.ColumnIndex, hitPoint.RowIndex), info);
            if (null != ExecutionRightAfterEvent)
            {
                ExecutionRightAfterEvent(GetPosKey(hitPoint.ColumnIndex, hitPoint.RowIndex), info);
            
            }
        }

        /// <summary>
        /// 绘制背景
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CorrectCommonDataGridView_Paint(object sender, PaintEventArgs e)
        {
            UpdateConnectLine(e.Graphics);
        }

        /// <summary>
        /// 滚动前、后无效化控件 - 防止里面的内容出现重影
        /// </summary>
        /// <param name="sender">事务发送者</param>
        /// <param name="e">事务参数</param>
        private void CorrectCommonDataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate();
        }
    }
}
