// Stand-in for Excel's interop assembly (Excel is a host program that these machines don't have):
// only what TreeListView.ExportToExcel calls. Workbooks live in memory; nothing is shown or saved.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        /// <summary>
        /// The last Application made, so that what was exported to it can be read.
        /// </summary>
        public static Application LastCreated { get; private set; }

        public Application()
        {
            Workbooks = new Workbooks(this);
            LastCreated = this;
        }

        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; internal set; }
        public bool Visible { get; set; }
    }

    public class Workbooks
    {
        readonly Application application;

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// A new workbook has one sheet, "Sheet1", the active one.
        /// </summary>
        public Workbook Add(object Template)
        {
            Workbook book = new Workbook();
            application.ActiveWorkbook = book;
            return book;
        }
    }

    public class Workbook
    {
        public Workbook()
        {
            ActiveSheet = new Worksheet { Name = "Sheet1" };
            Sheets = new Sheets(new List<Worksheet> { (Worksheet)ActiveSheet });
        }

        public Sheets Sheets { get; private set; }
        public object ActiveSheet { get; private set; }
    }

    public class Sheets
    {
        readonly List<Worksheet> sheets;

        internal Sheets(List<Worksheet> sheets)
        {
            this.sheets = sheets;
        }

        public object this[object Index]
        {
            get
            {
                Worksheet sheet = sheets.Find(s => s.Name == (string)Index);
                if (sheet == null)
                    throw new ArgumentException("No sheet named " + Index);
                return sheet;
            }
        }
    }

    public class Worksheet
    {
        public Worksheet()
        {
            Cells = new Range();
        }

        public string Name { get; set; }
        public Range Cells { get; private set; }
    }

    /// <summary>
    /// The cells of a sheet, 1-based by row and column; each keeps the value given.
    /// </summary>
    public class Range
    {
        readonly Dictionary<Tuple<int, int>, object> values = new Dictionary<Tuple<int, int>, object>();

        public object this[int RowIndex, int ColumnIndex]
        {
            get
            {
                object value;
                values.TryGetValue(Tuple.Create(RowIndex, ColumnIndex), out value);
                return value;
            }
            set { values[Tuple.Create(RowIndex, ColumnIndex)] = value; }
        }
    }
}
