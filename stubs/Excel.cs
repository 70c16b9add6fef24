// Stand-in for Microsoft Excel and its interop assembly, which cannot run or be had here.
// It holds only the members that Form1.2.cs calls, and reads the workbook's first sheet
// with ExcelDataReader; a cell's displayed text is formatted with ExcelNumberFormat.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ExcelDataReader;
using ExcelNumberFormat;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        // No Excel process is started, so there is nothing to close.
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Worksheet sheet = new Worksheet();
            using (FileStream stream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                while (reader.Read())
                {
                    Cell[] row = new Cell[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = new Cell { Value = reader.GetValue(i), Format = reader.GetNumberFormatString(i) };
                    sheet.Rows.Add(row);
                }
            }
            return new Workbook { ActiveSheet = sheet };
        }
    }

    public class Workbook
    {
        public Worksheet ActiveSheet { get; internal set; }
    }

    internal class Cell
    {
        public object Value;
        public string Format;
    }

    public class Worksheet
    {
        internal readonly List<Cell[]> Rows = new List<Cell[]>();

        public Range UsedRange
        {
            get { return new Range(this, 1, 1, Rows.Count); }
        }

        public Range Cells
        {
            get { return new Range(this, 1, 1, Rows.Count); }
        }

        internal Cell GetCell(int row, int column)
        {
            if (row < 1 || row > Rows.Count || column < 1 || column > Rows[row - 1].Length)
                return null;
            return Rows[row - 1][column - 1];
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int column;
        private readonly int rowCount;

        internal Range(Worksheet sheet, int row, int column, int rowCount)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
            this.rowCount = rowCount;
        }

        // Row and column are 1-based and relative to the range's first cell, as in Excel.
        public Range this[int RowIndex, int ColumnIndex]
        {
            get { return new Range(sheet, row + RowIndex - 1, column + ColumnIndex - 1, 1); }
        }

        public Range Rows
        {
            get { return this; }
        }

        // The number of rows; the program only asks it of UsedRange.Rows.
        public int Count
        {
            get { return rowCount; }
        }

        public object Value2
        {
            get
            {
                Cell cell = sheet.GetCell(row, column);
                return cell == null ? null : cell.Value;
            }
        }

        public string Text
        {
            get
            {
                Cell cell = sheet.GetCell(row, column);
                if (cell == null || cell.Value == null)
                    return "";
                NumberFormat format = new NumberFormat(string.IsNullOrEmpty(cell.Format) ? "General" : cell.Format);
                if (!format.IsValid)
                    return System.Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
                return format.Format(cell.Value, CultureInfo.CurrentCulture);
            }
        }
    }
}
