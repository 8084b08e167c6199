// Stands in for an Excel worksheet (Microsoft.Office.Interop.Excel.Worksheet) and its column ranges
// (Microsoft.Office.Interop.Excel.Range): the cells are kept as text; AutoFit sets a column's width to its longest text.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        internal readonly List<string[]> rows = new List<string[]>();
        internal readonly Dictionary<int, double> columnWidths = new Dictionary<int, double>();

        public Worksheet()
        {
            Columns = new Range(this, 0);
        }

        public Range Columns { get; }

        internal void AddRow(string[] cells)
        {
            rows.Add(cells);
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int column;

        internal Range(Worksheet sheet, int column)
        {
            this.sheet = sheet;
            this.column = column;
        }

        // Excel counts columns from 1.
        public Range this[int columnIndex] => new Range(sheet, columnIndex);

        public double ColumnWidth
        {
            get => sheet.columnWidths.TryGetValue(column, out double width) ? width : 8.43;
            set => sheet.columnWidths[column] = value;
        }

        public void AutoFit()
        {
            int width = 0;
            foreach (string[] cells in sheet.rows)
            {
                if (column >= 1 && column <= cells.Length && cells[column - 1].Length > width)
                    width = cells[column - 1].Length;
            }
            ColumnWidth = width;
        }
    }
}
