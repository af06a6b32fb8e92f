using System.Windows.Forms;

namespace Nova.Control.DataGridViewBaseEx
{
    /// <summary>
    /// DataGridView扩展基类：表格控件（如接收卡网格）由此派生
    /// </summary>
    public class DataGridViewBaseEx : DataGridView
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DataGridViewBaseEx()
        {
        }
    }
}
