/*
 * Shows a standard message box. When no owner is given, the box is parented to a temporary 1x1
 * borderless top-most form centred on screen and hidden from the taskbar. The using block disposes
 * that form once the box closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Nova.Windows.Forms
{
    /// <summary>
    /// 总在最前的消息框
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// 显示总在最前的消息框。owner 为 null 时用一个看不见的最前窗体作为所有者。
        /// </summary>
        public static DialogResult ShowTopMostCustomMessageBox(Form owner, string text, string caption, MessageBoxButtons buttons)
        {
            if (owner != null)
            {
                // With a real owner, the box is simply modal to that form and no helper window is
                // made.
                return MessageBox.Show(owner, text, caption, buttons);
            }
            using (Form topMost = new Form())
            {
                topMost.TopMost = true;
                topMost.ShowInTaskbar = false;
                topMost.FormBorderStyle = FormBorderStyle.None;
                topMost.StartPosition = FormStartPosition.CenterScreen;
                topMost.Size = new Size(1, 1);
                // Show creates and displays the helper window before it is passed as the owner.
                topMost.Show();
                return MessageBox.Show(topMost, text, caption, buttons);
            }
        }
    }
}
