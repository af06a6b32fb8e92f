/*
 * Sends diagnostic text to System.Diagnostics.Trace, prefixing each message with the app domain's
 * friendly name and a marker that tells normal lines from error lines. It also exposes a per-day
 * error log file path under the user's Personal folder and a shared saver field.
 */
using System;
using System.Diagnostics;
using System.IO;
using Nova.Diagnostics;
namespace Nova.Correct.Log
{
    /// <summary>
    /// 一个功能：输出跟踪信息
    /// </summary>
    public class ErrMessageWrite
    {
        //定义一个日志存放地方，方便快速定为问题
        public static string ErrLogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "BriraRia-Screen//ErrorLog//" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt");

        /// <summary>
        /// Both tags are built once, on first use of the class, so every message carries the same
        /// friendly name.
        /// </summary>
        private static string _errorTag = AppDomain.CurrentDomain.FriendlyName + "@@@@@@@@";

        private static string _normalTag = AppDomain.CurrentDomain.FriendlyName + ">>>>>>";

        /// <summary>
        /// 输出一般性的信息 供跟踪使用
        /// </summary>

        public static void OutputTraceString(string str)
        {
            Trace.WriteLine(_normalTag + str);
        }

        /// <summary>
        /// 将异常的信息输出到Trace
        /// </summary>

        public static void OutputErrorString(string str)
        {
            try
            {
                Trace.WriteLine(_errorTag + str);
            }
            catch (Exception ex)
            {
                // If writing the tagged line throws, a second plain Trace line reports the
                // exception message.
                Trace.WriteLine("输出信息异常：" + ex.Message);
            }
        }

        public static TextNormalSaver ErrWrite = null;
    }
}
