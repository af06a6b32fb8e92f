using System.Drawing;
using System.Windows.Forms;

namespace Nova.Control.Panel
{
    /// <summary>
    /// 分隔面板：左边是标题文字，文字下方是一条渐变色分隔线
    /// </summary>
    public class SeperatePanel : GradualColorPanel
    {
        private int _seperateLineHeight = 2;

        /// <summary>
        /// 分隔线高度（像素）
        /// </summary>
        public int SeperateLineHeight
        {
            get { return _seperateLineHeight; }
            set { _seperateLineHeight = value; Invalidate(); }
        }

        public SeperatePanel()
        {
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = Parent != null ? Parent.BackColor : SystemColors.Control;
            e.Graphics.Clear(back);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            int lineTop = ClientSize.Height - _seperateLineHeight;
            Rectangle textRect = new Rectangle(0, 0, ClientSize.Width, lineTop);
            TextRenderer.DrawText(e.Graphics, Text, Font, textRect, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            FillGradual(e.Graphics, new Rectangle(0, lineTop, ClientSize.Width, _seperateLineHeight));
            base.OnPaint(e);
        }
    }
}
