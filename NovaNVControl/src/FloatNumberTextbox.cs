/*
 * Text box that drops any typed character other than control keys, digits, one decimal separator
 * of the current culture, and a leading minus sign.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Nova.NVControl
{
    /// <summary>
    /// 浮点数输入框：只接受数字、一个小数点和开头的负号
    /// </summary>
    public class FloatNumberTextbox : TextBox
    {
        public FloatNumberTextbox()
        {
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            string point = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            char c = e.KeyChar;
            if (!char.IsControl(c) && !char.IsDigit(c))
            {
                // 已有的小数点或负号若在选中部分里，会被这次输入替换
                string rest = this.Text.Remove(this.SelectionStart, this.SelectionLength);
                // Counts as a point only if no separator is left once the selection is removed; so
                // "1.5" with ".5" selected accepts a new point.
                bool isPoint = c.ToString() == point && !rest.Contains(point);
                // Minus counts only at the caret start and only if the kept text does not already
                // begin with one.
                bool isMinus = c == '-' && this.SelectionStart == 0 && !rest.StartsWith("-");
                if (!isPoint && !isMinus)
                {
                    // Handled suppresses the character, so it never reaches the text.
                    e.Handled = true;
                }
            }
            // Subscribers to KeyPress are still raised, including for characters rejected above.
            base.OnKeyPress(e);
        }
    }
}
