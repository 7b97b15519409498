// Stand-in for Excel's interop assembly: Excel is a host program that can't be had here.
// Workbooks live in memory. Open and SaveAs read and write a plain text form: a line "[sheet name]"
// per sheet (followed by " widths w1 w2 ..." once its columns are auto-fitted), then its rows,
// cells separated by tabs. Making the application visible prints the open workbooks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        private bool visible;

        public Application() { Workbooks = new Workbooks(); }

        public Workbooks Workbooks { get; private set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (visible)
                    foreach (Workbook wb in Workbooks.open) Console.Write("Workbook " + wb.Name + "\n" + wb.ToText());
            }
        }

        public void Quit() { Workbooks.open.Clear(); }
    }

    public class Workbooks
    {
        internal List<Workbook> open = new List<Workbook>();

        public Workbook Add()
        {
            Workbook wb = new Workbook(this, "Book" + (open.Count + 1));
            wb.Worksheets.Add();
            open.Add(wb);
            return wb;
        }

        public Workbook Open(string Filename)
        {
            Workbook wb = new Workbook(this, Path.GetFileName(Filename));
            foreach (string line in File.ReadAllLines(Filename))
            {
                if (line.StartsWith("["))
                {
                    Worksheet ws = wb.Worksheets.Add(After: wb.ActiveSheet);
                    ws.Name = line.Substring(1, line.IndexOf(']') - 1);
                    string[] widths = line.Substring(line.IndexOf(']') + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (widths.Length > 0) ws.widths = widths.Skip(1).Select(int.Parse).ToList();
                }
                else
                    wb.ActiveSheet.rows.Add(line.Split('\t').ToList());
            }
            wb.ActiveSheet = wb.Worksheets[1];
            open.Add(wb);
            return wb;
        }
    }

    public class Workbook
    {
        private readonly Workbooks owner;

        internal Workbook(Workbooks owner_, string name)
        {
            owner = owner_;
            Name = name;
            Worksheets = new Sheets(this);
        }

        public string Name { get; private set; }
        public Sheets Worksheets { get; private set; }
        public Worksheet ActiveSheet { get; internal set; }

        public void SaveAs(string Filename)
        {
            File.WriteAllText(Filename, ToText());
            Name = Path.GetFileName(Filename);
        }

        public void Close() { owner.open.Remove(this); }

        internal string ToText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Worksheet ws in Worksheets.list)
            {
                sb.Append("[" + ws.Name + "]");
                if (ws.widths != null) sb.Append(" widths " + string.Join(" ", ws.widths));
                sb.Append("\n");
                foreach (List<string> row in ws.rows) sb.Append(string.Join("\t", row) + "\n");
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// The workbook's worksheets, numbered from 1; a new sheet becomes the active one.
    /// </summary>
    public class Sheets
    {
        private readonly Workbook wb;
        internal List<Worksheet> list = new List<Worksheet>();

        internal Sheets(Workbook wb_) { wb = wb_; }

        public int Count { get { return list.Count; } }

        public Worksheet this[int index] { get { return list[index - 1]; } }

        /// <summary>
        /// Only After is taken here, while Excel's Sheets.Add also takes Before, Count and Type.
        /// </summary>
        public Worksheet Add(object After = null)
        {
            Worksheet ws = new Worksheet { Name = "Sheet" + (list.Count + 1) };
            int at = After != null ? list.IndexOf((Worksheet)After) + 1 : list.Count;
            list.Insert(at, ws);
            wb.ActiveSheet = ws;
            return ws;
        }
    }

    public class Worksheet
    {
        internal List<List<string>> rows = new List<List<string>>();
        internal List<int> widths;

        public Worksheet()
        {
            Cells = new Range(this);
            Columns = new Range(this);
        }

        public string Name { get; set; }
        public Range Cells { get; private set; }
        public Range Columns { get; private set; }
    }

    public class Range
    {
        private readonly Worksheet ws;

        internal Range(Worksheet ws_) { ws = ws_; }

        /// <summary>
        /// Cells[row, column], both from 1; setting a cell grows the used range to it.
        /// </summary>
        public object this[int RowIndex, int ColumnIndex]
        {
            // Reading Cells[row, column] here gives the cell's text, or an empty string past the
            // used range, while Excel gives a Range object whose Value is null for an empty cell.
            get
            {
                return RowIndex <= ws.rows.Count && ColumnIndex <= ws.rows[RowIndex - 1].Count
                    ? ws.rows[RowIndex - 1][ColumnIndex - 1] : "";
            }
            set
            {
                while (ws.rows.Count < RowIndex) ws.rows.Add(new List<string>());
                List<string> row = ws.rows[RowIndex - 1];
                while (row.Count < ColumnIndex) row.Add("");
                row[ColumnIndex - 1] = Convert.ToString(value);
            }
        }

        /// <summary>
        /// Sets each used column's width to its longest text.
        /// </summary>
        public void AutoFit()
        {
            // Each width here is the character count of the column's longest text, while Excel
            // fits columns to the displayed content in its own width units.
            int columns = ws.rows.Count == 0 ? 0 : ws.rows.Max(r => r.Count);
            ws.widths = Enumerable.Range(0, columns).Select(c => ws.rows.Max(r => c < r.Count ? r[c].Length : 0)).ToList();
        }
    }
}
