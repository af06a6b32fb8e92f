/*
 * Drives CorrectDataGrideView through a subclass that raises its protected mouse and key handlers.
 * It checks that a drag selects the bounding rectangle and reports only the clicked cell, and that
 * Ctrl+A selects every cell and colours it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Nova.Control.CorrectDataGridView;
using Xunit;

public class CorrectDataGridViewTests
{
    /// <summary>The grid, with the mouse and key events a user's actions raise.</summary>
    private class Grid : CorrectDataGrideView
    {
        private static MouseEventArgs LeftButton() { return new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0); }
        public void Down(int c, int r) { OnCellMouseDown(new DataGridViewCellMouseEventArgs(c, r, 0, 0, LeftButton())); }
        public void EnterCell(int c, int r) { OnCellMouseEnter(new DataGridViewCellEventArgs(c, r)); }
        public void Up(int c, int r) { OnCellMouseUp(new DataGridViewCellMouseEventArgs(c, r, 0, 0, LeftButton())); }
        public void ClickCell(int c, int r) { OnCellMouseClick(new DataGridViewCellMouseEventArgs(c, r, 0, 0, LeftButton())); }
        public void Key(Keys keyData) { OnKeyDown(new KeyEventArgs(keyData)); }
    }

    private static Grid Show(Form form, int cols, int rows)
    {
        Grid grid = new Grid { Dock = DockStyle.Fill, StrFormatDisplay = "{0}" };
        // Each cell's object takes the ID "column,row", so selections can be compared as strings.
        grid.GetInitialObjectEvent += (c, r) => new ObjectInfo { CabColIndex = c, CabRowIndex = r, CabDBID = c + "," + r, IsShowText = true };
        grid.ScannerCols = cols;
        grid.ScannerRows = rows;
        form.Controls.Add(grid);
        form.Show();
        // Drops any selection the grid made when it was shown, so only the test's actions count.
        grid.ClearSelection();
        return grid;
    }

    private static List<string> Ids(IEnumerable<object> infos)
    {
        // Sorted, so the comparison does not depend on selection order.
        return infos.Select(o => ((ObjectInfo)o).CabDBID).OrderBy(s => s).ToList();
    }

    [Fact]
    public void DragOverCellsSelectsTheRectangleAndReportsIt()
    {
        using (Form form = new Form())
        {
            Grid grid = Show(form, 5, 4);
            List<string> reports = new List<string>();
            grid.UpdateDisplayDataEvent += (c, r, info) => reports.Add(((ObjectInfo)info).CabDBID);

            // The drag from 1,0 to 3,2 enters only five cells, but the selection is the whole
            // rectangle: columns 1–3 by rows 0–2, nine cells.
            grid.Down(1, 0);
            foreach (Point p in new[] { new Point(1, 1), new Point(2, 1), new Point(2, 2), new Point(3, 2) })
            {
                grid.EnterCell(p.X, p.Y);
            }
            grid.Up(3, 2);
            grid.ClickCell(3, 2);

            // The drag itself reports nothing; only the click at 3,2 does.
            Assert.Equal(new[] { "3,2" }, reports);
            List<string> expected = new List<string>();
            for (int c = 1; c <= 3; c++)
                for (int r = 0; r <= 2; r++)
                    expected.Add(c + "," + r);
            Assert.Equal(expected.OrderBy(s => s).ToList(), Ids(grid.GetSelectDataGrid()));
        }
    }

    [Fact]
    public void CtrlASelectsAll()
    {
        using (Form form = new Form())
        {
            Grid grid = Show(form, 3, 2);
            grid.Down(0, 0);
            grid.Up(0, 0);

            // The Control key press comes first, then A with Control held.
            grid.Key(Keys.ControlKey | Keys.Control);
            grid.Key(Keys.A | Keys.Control);

            // 3 columns × 2 rows = 6 cells.
            Assert.Equal(6, grid.GetSelectDataGrid().Count);
            // The last cell, column 2 and row 1, has the select-all colour.
            Assert.Equal(grid.AllSelectColor, grid[2, 1].Style.BackColor);
        }
    }
}
