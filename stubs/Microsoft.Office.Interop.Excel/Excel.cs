// Stand-in for Microsoft Excel and its interop assembly (Microsoft.Office.Interop.Excel), which can't be had here.
// It holds only the members that StudentsDetails calls, and writes real .xlsx workbooks through ClosedXML.
using System.Drawing;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public _Worksheet ActiveSheet { get; internal set; }

        // Excel would show its window; here there is nothing to show.
        public bool Visible { get; set; }

        // Excel would ask before it replaces a file; here nothing asks.
        public bool DisplayAlerts { get; set; }

        public void Quit()
        {
            ActiveSheet?.Sheet.Workbook.Dispose();
            ActiveSheet = null;
        }
    }

    public class Workbooks
    {
        private readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// The template argument is ignored here, unlike Excel, which bases the new workbook on a
        /// template file when it is given one.
        /// </summary>
        public void Add(object template)
        {
            application.ActiveSheet = new _Worksheet(new XLWorkbook().AddWorksheet("Sheet1"));
        }

        public void Open(string filename)
        {
            application.ActiveSheet = new _Worksheet(new XLWorkbook(filename).Worksheet(1));
        }
    }

    public class _Worksheet
    {
        internal readonly IXLWorksheet Sheet;

        internal _Worksheet(IXLWorksheet sheet)
        {
            Sheet = sheet;
            Cells = new Range(sheet.Range(1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber));
        }

        public Range Cells { get; }

        public Range Range => Cells;

        // From the first used cell to the last; A1 on an empty sheet.
        public Range UsedRange => new Range(Sheet.RangeUsed() ?? Sheet.Range(1, 1, 1, 1));

        // The other arguments (file format, passwords, ...) are always Type.Missing here: a plain .xlsx workbook.
        public void SaveAs(object filename, params object[] options)
        {
            string path = Path.GetFullPath((string)filename);
            // A missing folder gives DirectoryNotFoundException in this stub, where Excel raises a
            // COM error.
            if (!Directory.Exists(Path.GetDirectoryName(path)))
            {
                throw new DirectoryNotFoundException("Cannot access '" + path + "': its folder does not exist.");
            }
            Sheet.Workbook.SaveAs(path);
        }
    }

    public class Range
    {
        private readonly IXLRange range;
        private readonly bool byRows;

        internal Range(IXLRange range, bool byRows = false)
        {
            this.range = range;
            this.byRows = byRows;
            Interior = new Interior(range);
            Font = new Font(range);
        }

        public Range this[int row, int column] => new Range(range.Cell(row, column).AsRange());

        public Range this[Range cell1, Range cell2] => new Range(range.Worksheet.Range(cell1.range.FirstCell(), cell2.range.LastCell()));

        public Interior Interior { get; }

        public Font Font { get; }

        // The same cells, counted by rows.
        public Range Rows => new Range(range, true);

        public int Count => byRows ? range.RowCount() : range.RowCount() * range.ColumnCount();

        // A one-dimensional array fills the first row, a two-dimensional one the block from the first cell on.
        public object Value
        {
            set
            {
                if (value is object[] row)
                {
                    for (int c = 0; c < row.Length; c++)
                    {
                        range.Cell(1, c + 1).Value = row[c];
                    }
                    return;
                }
                object[,] block = (object[,])value;
                for (int r = 0; r < block.GetLength(0); r++)
                {
                    for (int c = 0; c < block.GetLength(1); c++)
                    {
                        range.Cell(r + 1, c + 1).Value = block[r, c];
                    }
                }
            }
        }
    }

    public class Interior
    {
        private readonly IXLRange range;

        internal Interior(IXLRange range)
        {
            this.range = range;
        }

        // An OLE colour, as ColorTranslator.ToOle gives it.
        public int Color
        {
            set { range.Style.Fill.BackgroundColor = XLColor.FromColor(ColorTranslator.FromOle(value)); }
        }
    }

    public class Font
    {
        private readonly IXLRange range;

        internal Font(IXLRange range)
        {
            this.range = range;
        }

        public bool Bold
        {
            set { range.Style.Font.Bold = value; }
        }
    }
}
