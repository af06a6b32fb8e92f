/*
 * Runs an external converter synchronously with no console window and reports whether it finished
 * within the time limit. The exit code comes back through an out parameter.
 */
using System.Diagnostics;

namespace Nova.Correct.Base
{
    /// <summary>
    /// 运行外部转换程序（dcraw）把相机原始图像转为 PGM
    /// </summary>
    public static class Cr2ToPgm
    {
        /// <summary>
        /// 运行程序并等待其结束
        /// </summary>
        /// <param name="exePath">程序路径（可带引号）</param>
        /// <param name="arguments">命令行参数</param>
        /// <param name="timeout">最多等待的毫秒数，-1 为一直等待；超时则结束该程序</param>
        /// <param name="exitCode">程序的退出码；超时为 -1</param>
        /// <returns>程序是否在时限内结束</returns>
        public static bool ExecuteCommand(string exePath, string arguments, int timeout, out int exitCode)
        {
            // Preset so that the timeout path leaves exitCode at -1.
            exitCode = -1;
            // Surrounding quotes are stripped because the path is passed as FileName directly
            // rather than through a shell command line.
            ProcessStartInfo startInfo = new ProcessStartInfo(exePath.Trim('"'), arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            using (Process process = Process.Start(startInfo))
            {
                if (!process.WaitForExit(timeout))
                {
                    process.Kill();
                    return false;
                }
                exitCode = process.ExitCode;
                return true;
            }
        }
    }
}
