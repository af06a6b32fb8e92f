/*
 * Holds three independent flags for a capture thread, all false at construction; setting one never
 * changes another.
 */
namespace Nova.Correct.Base
{
    /// <summary>
    /// 采集线程的暂停、取消与退出标志
    /// </summary>
    public class PauseAnCancelConfig
    {
        private bool _isCancel;
        private bool _isPause;
        private bool _isExitThread;

        public bool IsCancel
        {
            get { return _isCancel; }
            set { _isCancel = value; }
        }

        public bool IsPause
        {
            get { return _isPause; }
            set { _isPause = value; }
        }

        public bool IsExitThread
        {
            get { return _isExitThread; }
            set { _isExitThread = value; }
        }
    }
}
