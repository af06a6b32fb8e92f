/*
 * Runs a command-line program: Main matches the first argument against the Commands table, hands
 * the remaining arguments to that entry's function and returns its result as the exit code. With
 * no arguments, or an unknown command, it prints usage built from the same table.
 */
using System;
using System.Collections.Generic;

namespace Nova.Correct
{
    /// <summary>
    /// 程序入口：Program.exe COMMAND [参数]
    /// </summary>
    public static partial class Program
    {
        /// <summary>
        /// 命令名、参数说明与执行函数（返回退出码）
        /// </summary>
        private static readonly List<Tuple<string, string, Func<string[], int>>> Commands =
            new List<Tuple<string, string, Func<string[], int>>>
            {
                Tuple.Create<string, string, Func<string[], int>>("grid", "COLS ROWS [CABW CABH]  cabinet grid: select cabinets", Grid),
                Tuple.Create<string, string, Func<string[], int>>("locate", "[--digital] [COL ROW COLS ROWS] [red|green|blue]  locate the lit zone in a photo: four corners", Locate),
                Tuple.Create<string, string, Func<string[], int>>("preview", "[COLS ROWS]  camera preview: live picture, brightness and exposure per colour, saturation analysis", Preview),
                Tuple.Create<string, string, Func<string[], int>>("target", "[RL Rx Ry GL Gx Gy BL Bx By]  set the calibration target; prints it when the window closes", Target),
                Tuple.Create<string, string, Func<string[], int>>("calibrate", "PROJECT.Nspro [camera=digital|qsi|qsi-xyz] [steps=capture|single|cancel] [zone=..] [module=..] [dots=..] [standard=..] [target=..] [frames=DIR] [cabinet[=NAME]]  calibrate one module, save it to the database", Calibrate),
            };

        /// <summary>
        /// Windows Forms windows, such as the one opened by target, need a single-threaded
        /// apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // No arguments is not an error: usage is printed and the exit code is 0.
            if (args.Length == 0)
            {
                PrintCommands();
                return 0;
            }
            foreach (Tuple<string, string, Func<string[], int>> command in Commands)
            {
                // The first matching entry wins, and case is ignored, so "TARGET" runs target.
                if (string.Equals(command.Item1, args[0], StringComparison.OrdinalIgnoreCase))
                {
                    // For "grid 4 3", rest is {"4", "3"}; for a bare "grid" it is an empty array,
                    // never null.
                    string[] rest = new string[args.Length - 1];
                    Array.Copy(args, 1, rest, 0, rest.Length);
                    return command.Item3(rest);
                }
            }
            // An unknown command goes to standard output, not the error stream, and exits with 1.
            Console.WriteLine("Unknown command: " + args[0]);
            PrintCommands();
            return 1;
        }

        private static void PrintCommands()
        {
            Console.WriteLine("Usage: Program.exe COMMAND [ARGS]");
            Console.WriteLine("Commands:");
            foreach (Tuple<string, string, Func<string[], int>> command in Commands)
            {
                Console.WriteLine("  " + command.Item1 + " " + command.Item2);
            }
        }
    }
}
