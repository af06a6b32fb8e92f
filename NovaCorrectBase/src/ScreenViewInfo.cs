/*
 * Dot-pattern display settings. Both spacings default to 1 with phase (0, 0), which is the
 * full-screen case. With UintCol = UintRow = 2, one LED in four lights, and CurrentCol and
 * CurrentRow pick which of those four offsets is shown.
 */
namespace Nova.Correct.Base
{
    /// <summary>
    /// 点阵（隔点）显示信息：每 UintCol×UintRow 个灯点亮一个，当前相位为 (CurrentCol, CurrentRow)；1×1 为整屏显示
    /// </summary>
    public class ScreenViewInfo
    {
        private int _uintCol = 1;
        private int _uintRow = 1;
        private int _currentCol;
        private int _currentRow;

        public int UintCol
        {
            get { return _uintCol; }
            set { _uintCol = value; }
        }

        public int UintRow
        {
            get { return _uintRow; }
            set { _uintRow = value; }
        }

        public int CurrentCol
        {
            get { return _currentCol; }
            set { _currentCol = value; }
        }

        public int CurrentRow
        {
            get { return _currentRow; }
            set { _currentRow = value; }
        }
    }
}
