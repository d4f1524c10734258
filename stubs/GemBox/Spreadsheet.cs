// STAND-IN for the GemBox.Spreadsheet library, which cannot be obtained here.
// It holds only the members that src/ calls (DataFile.cs, SettingsStore.cs, ExportOptionsForm.cs).
// xls/xlsx/xltx reading is handed to the NuGet package ExcelDataReader 3.6.0 (first sheet of the
// workbook); csv/txt files are split here by the delimiter that CsvType names (quoted fields with
// doubled quotes are understood). A cell holds null when the file has no value for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace GemBox.Spreadsheet
{
    public enum CsvType
    {
        CommaDelimited,
        SemicolonDelimited,
        TabDelimited
    }

    public enum XlsxOptions
    {
        None
    }

    public sealed class ExcelFile
    {
        private readonly ExcelWorksheetCollection worksheets = new ExcelWorksheetCollection();

        public ExcelWorksheetCollection Worksheets
        {
            get { return worksheets; }
        }

        public void LoadXls(string fileName)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                try
                {
                    using (IExcelDataReader reader = ExcelReaderFactory.CreateBinaryReader(stream))
                    {
                        ReadWorkbook(reader);
                    }
                }
                catch (Exception e) when (!(e is IOException))
                {
                    // A file that is not a readable workbook is reported as a read failure.
                    throw new IOException(e.Message, e);
                }
            }
        }

        public void LoadXlsx(string fileName, XlsxOptions options)
        {
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                try
                {
                    using (IExcelDataReader reader = ExcelReaderFactory.CreateOpenXmlReader(stream))
                    {
                        ReadWorkbook(reader);
                    }
                }
                catch (Exception e) when (!(e is IOException))
                {
                    // A file that is not a readable workbook is reported as a read failure.
                    throw new IOException(e.Message, e);
                }
            }
        }

        public void LoadCsv(string fileName, CsvType csvType)
        {
            char delimiter = csvType == CsvType.SemicolonDelimited ? ';' : csvType == CsvType.TabDelimited ? '\t' : ',';
            string text = File.ReadAllText(fileName, Encoding.Default);
            ExcelWorksheet sheet = new ExcelWorksheet();
            foreach (List<string> fields in SplitCsv(text, delimiter))
            {
                ExcelRow row = sheet.Rows.AddRow();
                foreach (string field in fields)
                {
                    row.AllocatedCells.Add(new ExcelCell(field.Length == 0 ? null : field));
                }
            }
            worksheets.Set(sheet);
        }

        // Reads the first sheet. Each row keeps its cells up to the last one that has a value.
        private void ReadWorkbook(IExcelDataReader reader)
        {
            ExcelWorksheet sheet = new ExcelWorksheet();
            while (reader.Read())
            {
                ExcelRow row = sheet.Rows.AddRow();
                int last = -1;
                for (int c = 0; c < reader.FieldCount; c++)
                {
                    if (reader.GetValue(c) != null)
                    {
                        last = c;
                    }
                }
                for (int c = 0; c <= last; c++)
                {
                    row.AllocatedCells.Add(new ExcelCell(reader.GetValue(c)));
                }
            }
            worksheets.Set(sheet);
        }

        // Splits CSV text into lines of fields. A quoted field may hold the delimiter, line breaks
        // and doubled quotes. Leading and trailing blanks of an unquoted field are dropped.
        private static List<List<string>> SplitCsv(string text, char delimiter)
        {
            List<List<string>> lines = new List<List<string>>();
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            bool wasQuoted = false;
            int i = 0;
            while (i < text.Length)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        if (i + 1 < text.Length && text[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        field.Append(ch);
                    }
                }
                else if (ch == '"' && field.ToString().Trim().Length == 0)
                {
                    field.Length = 0;
                    quoted = true;
                    wasQuoted = true;
                }
                else if (ch == delimiter)
                {
                    fields.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
                    field.Length = 0;
                    wasQuoted = false;
                }
                else if (ch == '\r' || ch == '\n')
                {
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                    {
                        i++;
                    }
                    fields.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
                    lines.Add(fields);
                    fields = new List<string>();
                    field.Length = 0;
                    wasQuoted = false;
                }
                else
                {
                    field.Append(ch);
                }
                i++;
            }
            if (field.Length > 0 || fields.Count > 0 || wasQuoted)
            {
                fields.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
                lines.Add(fields);
            }
            // A line with nothing on it has no cells, like an empty row of a sheet.
            foreach (List<string> line in lines)
            {
                if (line.Count == 1 && line[0].Length == 0)
                {
                    line.Clear();
                }
            }
            return lines;
        }
    }

    public sealed class ExcelWorksheetCollection
    {
        /// <summary>
        /// The collection holds one sheet, replaced on every load; GemBox keeps every sheet of the
        /// workbook.
        /// </summary>
        private ExcelWorksheet active = new ExcelWorksheet();

        public ExcelWorksheet ActiveWorksheet
        {
            get { return active; }
        }

        internal void Set(ExcelWorksheet sheet)
        {
            active = sheet;
        }
    }

    public sealed class ExcelWorksheet
    {
        private readonly ExcelRowCollection rows;
        private readonly CellRange cells;

        public ExcelWorksheet()
        {
            rows = new ExcelRowCollection();
            cells = new CellRange(rows);
        }

        public ExcelRowCollection Rows
        {
            get { return rows; }
        }

        public CellRange Cells
        {
            get { return cells; }
        }
    }

    public sealed class ExcelRowCollection
    {
        private readonly List<ExcelRow> rows = new List<ExcelRow>();

        public int Count
        {
            get { return rows.Count; }
        }

        public ExcelRow this[int index]
        {
            get { return rows[index]; }
        }

        internal ExcelRow AddRow()
        {
            ExcelRow row = new ExcelRow(this);
            rows.Add(row);
            return row;
        }

        internal void Remove(ExcelRow row)
        {
            rows.Remove(row);
        }
    }

    public sealed class ExcelRow
    {
        private readonly ExcelRowCollection owner;
        private readonly ExcelCellCollection cells = new ExcelCellCollection();

        internal ExcelRow(ExcelRowCollection owner)
        {
            this.owner = owner;
        }

        public ExcelCellCollection AllocatedCells
        {
            get { return cells; }
        }

        // Removes the row; the rows below move up by one.
        public void Delete()
        {
            owner.Remove(this);
        }
    }

    public sealed class ExcelCellCollection : IEnumerable<ExcelCell>
    {
        private readonly List<ExcelCell> cells = new List<ExcelCell>();

        public int Count
        {
            get { return cells.Count; }
        }

        public ExcelCell this[int index]
        {
            get { return cells[index]; }
        }

        internal void Add(ExcelCell cell)
        {
            cells.Add(cell);
        }

        public IEnumerator<ExcelCell> GetEnumerator()
        {
            return cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return cells.GetEnumerator();
        }
    }

    public sealed class CellRange
    {
        private readonly ExcelRowCollection rows;

        internal CellRange(ExcelRowCollection rows)
        {
            this.rows = rows;
        }

        // Cells outside the allocated ones read as empty.
        public ExcelCell this[int row, int column]
        {
            get
            {
                if (row < rows.Count && column < rows[row].AllocatedCells.Count)
                {
                    return rows[row].AllocatedCells[column];
                }
                // Unlike GemBox, where this indexer gives the sheet's own cell and its Value can
                // be set, a position past the allocated cells yields a new cell that is not
                // stored, and Value has no setter.
                return new ExcelCell(null);
            }
        }
    }

    public sealed class ExcelCell
    {
        public ExcelCell(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }
}
