/*
 * Opens a window with a grid of cols × rows cabinets and echoes the selection to the console.
 * GetInitialObjectEvent builds each cell's cabinet info on demand from its column, its row and the
 * cabinet size. Every selection report is printed through Describe, and the selected cabinets are
 * listed once more when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Nova.Control.CorrectDataGridView;

namespace Nova.Correct
{
    public static partial class Program
    {
        /// <summary>
        /// grid COLS ROWS [CABW CABH]：打开 COLS×ROWS 个箱体的网格，打印每次选择报告，关闭时打印选中的箱体
        /// </summary>
        private static int Grid(string[] args)
        {
            int cols, rows;
            int cabWidth = 128, cabHeight = 128;
            // Exactly two or four arguments are accepted. Width and height are parsed only when
            // four are given; otherwise they stay 128 × 128. Zero or negative values print the
            // usage and return 1.
            if (args.Length < 2 || !int.TryParse(args[0], out cols) || !int.TryParse(args[1], out rows)
                || cols <= 0 || rows <= 0
                || (args.Length != 2 && (args.Length != 4 || !int.TryParse(args[2], out cabWidth) || !int.TryParse(args[3], out cabHeight)
                    || cabWidth <= 0 || cabHeight <= 0)))
            {
                Console.WriteLine("Usage: Program.exe grid COLS ROWS [CABW CABH]");
                return 1;
            }

            System.Windows.Forms.Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "grid " + cols + "x" + rows;
            CorrectDataGrideView grid = new CorrectDataGrideView();
            grid.Dock = DockStyle.Fill;
            grid.StrFormatDisplay = "{0}\n{1}x{2}";
            grid.GetInitialObjectEvent += (col, row) =>
            {
                // Cabinets are numbered row by row from 1, so with 3 columns the cell at column 1,
                // row 2 is cabinet 8. Pixel starts are multiplied as long so that wide walls don't
                // overflow int.
                ObjectInfo info = new ObjectInfo(col, row, cabWidth, cabHeight, (row * cols + col + 1).ToString(),
                    Color.Black, grid.Font, grid.GetPosKey(col, row), (long)col * cabWidth, (long)row * cabHeight, false, "");
                // End pixels are inclusive: column 1 with width 128 covers pixels 128 to 255.
                info.EndPixelCols = (long)(col + 1) * cabWidth - 1;
                info.EndPixelRows = (long)(row + 1) * cabHeight - 1;
                info.IsShowText = true;
                return info;
            };
            grid.UpdateDisplayDataEvent += (col, row, info) =>
            {
                Console.WriteLine("report: " + Describe(info) + ", selected " + grid.GetSelectDataGrid().Count);
            };
            // 先设列数，再设行数（无列时不能加行）
            grid.ScannerCols = cols;
            grid.ScannerRows = rows;
            form.Controls.Add(grid);
            // The window fits the headers plus every cell with a 20-pixel margin, capped at 1200 ×
            // 900.
            form.ClientSize = new Size(Math.Min(grid.RowHeadersWidth + cols * grid.ScannerGridWidth + 20, 1200),
                Math.Min(grid.ColumnHeadersHeight + rows * grid.ScannerGridHeight + 20, 900));
            // 窗口显示时DataGridView会选中当前格子，开始时不选任何箱体
            form.Shown += (sender, e) => grid.ClearSelection();
            form.FormClosing += (sender, e) =>
            {
                List<object> selected = grid.GetSelectDataGrid();
                Console.WriteLine("selected " + selected.Count + ":");
                foreach (object info in selected)
                {
                    Console.WriteLine("  " + Describe(info));
                }
            };
            // Run blocks until the window is closed; the command then returns 0.
            System.Windows.Forms.Application.Run(form);
            return 0;
        }

        private static string Describe(object info)
        {
            // Anything that is not an ObjectInfo, including null, prints as (no cabinet). Column
            // and row are shown 1-based.
            ObjectInfo cab = info as ObjectInfo;
            if (cab == null)
            {
                return "(no cabinet)";
            }
            return string.Format("cabinet {0} at col {1} row {2}, pixels {3},{4}-{5},{6}", cab.CabDBID,
                cab.CabColIndex + 1, cab.CabRowIndex + 1, cab.StarPixelCols, cab.StarPixelRows, cab.EndPixelCols, cab.EndPixelRows);
        }
    }
}
