// Stand-in for Microsoft.Office.Interop.Excel (Excel, the host of the Dartuoso workbooks, which no registry
// here serves): it does not run Excel or read the workbook's cells; a workbook holds the cell values set
// on it in memory, and SaveAs2 copies the opened file to the new name. It is no COM object.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat
    {
        xlOpenXMLWorkbookMacroEnabled = 52
    }

    public enum XlSaveAsAccessMode
    {
        xlNoChange = 1
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename)
        {
            if (!File.Exists(Filename))
                throw new FileNotFoundException("Datei nicht gefunden: " + Filename, Filename);
            return new Workbook(Filename);
        }
    }

    public class Workbook
    {
        private readonly string _path;
        private readonly Dictionary<string, Worksheet> _sheets = new Dictionary<string, Worksheet>();

        public Workbook(string path)
        {
            _path = path;
        }

        public Workbook Worksheets => this;

        public object this[object name]
        {
            get
            {
                if (!_sheets.TryGetValue(name.ToString(), out Worksheet sheet))
                    _sheets[name.ToString()] = sheet = new Worksheet();
                return sheet;
            }
        }

        public void SaveAs2(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            File.Copy(_path, Filename.ToString(), true);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Worksheet
    {
        public Range Cells { get; } = new Range();

        public Range Range => Cells;
    }

    public class Range
    {
        private readonly Dictionary<string, Range> _cells;

        public object Value { get; set; }

        public Range()
        {
            _cells = new Dictionary<string, Range>();
        }

        private Range(object value)
        {
            Value = value;
        }

        public dynamic this[object row, object column]
        {
            get => Cell(System.Convert.ToInt32(row), System.Convert.ToInt32(column));
            set => _cells[row + "," + column] = new Range((object)value);
        }

        // An address such as "AV9": column letters, then the row.
        public dynamic this[string address]
        {
            get
            {
                int i = 0, column = 0;
                for (; char.IsLetter(address[i]); i++)
                    column = column * 26 + char.ToUpperInvariant(address[i]) - 'A' + 1;
                return Cell(int.Parse(address.Substring(i)), column);
            }
        }

        private Range Cell(int row, int column)
        {
            return _cells.TryGetValue(row + "," + column, out Range cell) ? cell : new Range(null);
        }
    }
}
