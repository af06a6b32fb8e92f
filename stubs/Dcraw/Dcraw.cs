// Stand-in for dcraw.exe, the raw converter the program runs from DCRAW\ beside itself
// (AreaLocationSelf.UnZip: dcraw.exe "<base>.cr2", then reads "<base>.pgm"). It hands the files on to
// Debian's dcraw; not the maker's code.
using System;
using System.Diagnostics;
using System.Text;

namespace DcrawStandIn
{
    public static class Dcraw
    {
        private const string DCRAW = "/usr/bin/dcraw";

        /// <summary>
        /// -D: the raw sensor values, not scaled or interpolated; -4: 16-bit linear. With one colour
        /// plane dcraw writes "&lt;base&gt;.pgm" beside each input file. The exit code is dcraw's.
        /// </summary>
        public static int Main(string[] args)
        {
            StringBuilder arguments = new StringBuilder("-D -4");
            foreach (string arg in args)
            {
                arguments.Append(" \"").Append(arg).Append('"');
            }
            try
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(DCRAW, arguments.ToString());
                startInfo.UseShellExecute = false;
                using (Process process = Process.Start(startInfo))
                {
                    process.WaitForExit();
                    return process.ExitCode;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(DCRAW + ": " + ex.Message);
                return 2;
            }
        }
    }
}
