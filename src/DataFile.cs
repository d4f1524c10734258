/*
 * Loads numeric data series from files into a SampleSet held by the DataSource base class. Each
 * subclass overrides Load: ExcelSource picks a spreadsheet or delimited-text loader by file
 * extension, drops empty rows and turns each column into a named double array; SeriesFileSource
 * reads '*'-separated text holding values, a title and two tick counts; TableFileSource reads a
 * tab-separated table followed by a title. A caller constructs a source with a path, calls Load,
 * and reads the results through GetData or the subclass properties once Load has returned true.
 * Most failures are reported through the error reporter and signalled by returning false.
 * Fnv1aHash is a standalone 32-bit FNV-1a string hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

/// <summary>
/// Reads XLS,XLSX,CSV data from the given file name.
/// </summary>
internal class ExcelSource : DataSource
{
    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="filename">Full file name to be read</param>
    public ExcelSource(string filename)
        : base(filename)
    {
    }
    /// <summary>
    /// Loads the Excel (or CSV) file.
    /// All data cells must be non-empty.
    /// Numerical cells must be convertable to a proper double value.
    /// </summary>
    /// <returns>Loading result</returns>
    public override bool Load()
    {

        // Checking existence first gives a plain "does not exist" message instead of a loader
        // exception.
        if (!(new FileInfo(FilePath)).Exists)
        {
            Ngene.Error.Report("File '" + FilePath + "' does not exist.");
            return false;
        }

        // The path is trimmed and lower-cased before the extension is taken, so "Data.XLSX " still
        // matches ".xlsx".
        string ext = Path.GetExtension(FilePath.Trim().ToLower());

        GemBox.Spreadsheet.ExcelFile wb = new GemBox.Spreadsheet.ExcelFile();

        try
        {
            if (ext == ".xls")
            {
                wb.LoadXls(FilePath);
            }
            else if (ext == ".xlsx")
            {
                wb.LoadXlsx(FilePath, GemBox.Spreadsheet.XlsxOptions.None);
            }
            else if (ext == ".xltx")
            {
                // Template files share the xlsx loader.
                wb.LoadXlsx(FilePath, GemBox.Spreadsheet.XlsxOptions.None);
            }
            else if (ext == ".csv")
            {
                // CSV and TXT files go through the same loader with the cached CSV formatting
                // settings, so the delimiter and similar options come from settings, not from the
                // file.
                wb.LoadCsv(FilePath, SettingsStore.CachedCsvFormatting);
            }
            else if (ext == ".txt")
            {
                wb.LoadCsv(FilePath, SettingsStore.CachedCsvFormatting);
            }
            else
            {
                // Any other extension is turned into a SourceException so it is reported by the
                // catch below, in the same way as I/O failures.
                throw new SourceException("File types handled are xls, xlsx, csv, txt");
            }
        }
        catch (SourceException e)
        {
            Ngene.Error.Report("Unable to load "+FilePath+" "+e.Message);
            return false;
        }
        catch (System.IO.IOException e)
        {
            Ngene.Error.Report("Unable to load " + FilePath + " " + e.Message);
            return false;
        }

        // Load succeeds only if the active worksheet also passes Parse's row, column and value
        // checks.
        if (this.Parse(wb.Worksheets.ActiveWorksheet))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// it parses the real data from the file and writes it into container.
    /// </summary>
    /// <param name="ws"></param>
    /// <returns></returns>
    private bool Parse(GemBox.Spreadsheet.ExcelWorksheet ws)
    {
        // Becomes true once an empty row has been seen. Any later non-empty row is then an error,
        // so only trailing empty rows are tolerated.
        bool emptyRowFlag = false;
        // remove empty rows; a non-empty row after an empty one is an error
        for (int t = 0; t < ws.Rows.Count;)
        {
            GemBox.Spreadsheet.ExcelRow row = ws.Rows[t];
            bool rowEmpty = true; // is ths row empty 

            foreach (object obj in row.AllocatedCells)
            {
                // A row counts as non-empty as soon as one allocated cell has a non-null value.
                if (((GemBox.Spreadsheet.ExcelCell)obj).Value != null)
                {
                    // if one of the rows is empty but next one is not, error
                    if (emptyRowFlag)
                    {
                        Ngene.Error.Report("There are empty rows in the file!");
                        return false;
                    }
                    rowEmpty = false;
                    break;
                }
            }

            if (rowEmpty)
            {
                ws.Rows[t].Delete();
                emptyRowFlag = true;
            }
            else
            {
                t++;
            }
        }

        int rows = ws.Rows.Count;
        // Because && binds tighter than ||, this fails on zero rows, or on fewer than two rows
        // when a header row is expected, since a header alone has no data.
        if (rows < 1 || SettingsStore.CachedOpenDataFilesWithColumnHeaders && rows < 2)
        {
            Ngene.Error.Report("Wrong number of rows!");
            return false;
        }

        // check columns
        int cols = ws.Rows[0].AllocatedCells.Count;

        for (int t = 1; t < rows; t++)
        {
            // Every row must allocate the same number of cells as the first row, so that each
            // column yields an array of equal length.
            if (ws.Rows[t].AllocatedCells.Count != cols)
            {
                Ngene.Error.Report("Rows column numbers do not match!");
                return false;
            }
        }
        // check values and names row - row
        object val; // holds cell values
        string name = ""; // column or row name

        for (int t = 0; t < cols; t++)
        {
            // With headers, row 0 supplies the series name and rows 1..rows-1 the values. For
            // example, 4 rows give a 3-element array per column, and the row number in error
            // messages is the sheet row index, where the first data row is 1.
            if (SettingsStore.CachedOpenDataFilesWithColumnHeaders)
            {
                val = ws.Cells[0, t].Value;
                if (val != null)
                {
                    name = val.ToString();
                }
                else
                {
                    Ngene.Error.Report("Data file '" + FilePath + "': empty column header");
                    return false;
                }

                double[] data = new double[rows - 1];
                for (int n = 1; n < rows; n++)
                {
                    val = ws.Cells[n, t].Value;
                    // A cell whose text is empty is treated like a null cell and rejected; every
                    // data cell must hold a value.
                    if (val != null && val.ToString() != "")
                    {
                        double result;
                        try
                        {
                            result = Convert.ToDouble(val.ToString());
                            data[n - 1] = result;
                        }
                        catch (FormatException)
                        {
                            Ngene.Error.Report("Data file '" + FilePath + "': cannot convert column '" + name + "' row '" + n.ToString() + "'");
                            return false;
                        }
                        catch (OverflowException)
                        {
                            Ngene.Error.Report("Data file '" + FilePath + "': cannot convert column '" + name + "' row '" + n.ToString() + "'");
                            return false;
                        }
                    }
                    else
                    {
                        Ngene.Error.Report("Data file '" + FilePath + "': empty data in column '" + name + "' row '" + n.ToString() + "'");
                        return false;
                    }
                }
                Dataset.AddSeries(name, data);
            }
            else
            {
                // Without headers, names are generated from 1: the first column becomes "Column
                // 1". All rows are data, and the reported row index starts at 0.
                name = "Column " + (t + 1).ToString();
                double[] data = new double[rows];
                for (int n = 0; n < rows; n++)
                {
                    val = ws.Cells[n, t].Value;
                    if (val != null && val.ToString() != "")
                    {
                        double result;
                        try
                        {
                            result = Convert.ToDouble(val.ToString());
                            data[n] = result;
                        }
                        catch (FormatException)
                        {
                            Ngene.Error.Report("Data file '" + FilePath + "': cannot convert column '" + name + "' row '" + n.ToString() + "'");
                            return false;
                        }
                        catch (OverflowException)
                        {
                            Ngene.Error.Report("Data file '" + FilePath + "': cannot convert column '" + name + "' row '" + n.ToString() + "'");
                            return false;
                        }
                    }
                    else
                    {
                        Ngene.Error.Report("Data file '" + FilePath + "': empty data in column '" + name + "' row '" + n.ToString() + "'");
                        return false;
                    }
                }
                // Series are added to the Dataset created by the base constructor, in column
                // order.
                Dataset.AddSeries(name, data);
            }

        }
        return true;
    }
}

internal class SeriesFileSource : DataSource
{

    /// <summary>
    /// Stays null until Load gets past the part-count check, so Values returns null before then.
    /// </summary>
    protected List<double> ValueList;
    /// <summary>
    /// StartDate and EndDate are built from tick counts read from the file.
    /// </summary>
    public DateTime StartDate;
    public DateTime EndDate;
    public string Title = "";

    public SeriesFileSource(string filename)
        : base(filename)
    {
    }

    public List<double> Values
    {
        get
        {
            return ValueList;
        }
    }

    public override bool Load()
    {
        string content = "";
        StreamReader inputFile = null;
        try
        {
            inputFile = File.OpenText(FilePath);
            // The whole file is read into memory before any parsing.
            content = inputFile.ReadToEnd();
        }
        catch (UnauthorizedAccessException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (ArgumentException)
        {
            // this happens when there is no file name entered
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (DirectoryNotFoundException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (PathTooLongException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (IOException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (System.Security.SecurityException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (NotSupportedException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        catch (ObjectDisposedException)
        {
            Ngene.Error.Report("Error reading input file '" + FilePath + "'!");
            return false;
        }
        finally
        {
            // The finally block closes the reader on both success and failure paths. If OpenText
            // threw, the reader is still null and is skipped.
            if (inputFile != null)
            {
                inputFile.Close();
            }

        }

        // Expected layout is values*title*startTicks*endTicks. Empty pieces are dropped, so "**"
        // does not create an extra part. A wrong count returns false without reporting an error.
        string[] parts = content.Split(new char[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 4)
        {
            return false;
        }

        this.Title = parts[1].Trim();

        try
        {
            this.ValueList = new List<double>();

            string[] designs = parts[0].Split(new char[] { ',' });
            foreach (string design in designs)
            {
                this.ValueList.Add(Convert.ToDouble(design));
            }
            long a = long.Parse(parts[2].Trim());
            // The parsed long is taken as DateTime ticks, counted in 100-nanosecond units from
            // year 1.
            this.StartDate = new DateTime(a);
            long b = long.Parse(parts[3].Trim());
            this.EndDate = new DateTime(b);
        }
        catch (FormatException)
        {
            Ngene.Error.Report("MLJOB data file '" + FilePath + "' is of wrong format.");
            return false;
        }
        catch (OverflowException)
        {
            Ngene.Error.Report("MLJOB data file '" + FilePath + "' is of wrong format.");
            return false;
        }

        return true;
    }
}

internal class TableFileSource : DataSource
{
    /// <summary>
    /// Title is filled from the second part of the file on a successful Load.
    /// </summary>
    public string Title = "";

    public TableFileSource(string filename)
        : base(filename)
    {
    }

    public SampleSet Data
    {
        get
        {
            // Load replaces the base Dataset with a new SampleSet, so this returns the loaded
            // table only after Load has run.
            return Dataset;
        }
    }

    public override bool Load()
    {
        string content = "";
        StreamReader inputFile = null;
        try
        {
            inputFile = File.OpenText(FilePath);
            content = inputFile.ReadToEnd();
        }
        catch (UnauthorizedAccessException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (ArgumentException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (DirectoryNotFoundException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (NotSupportedException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (PathTooLongException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (FileNotFoundException)
        {
            // FileNotFoundException derives from IOException and must be caught before it. This
            // catch gives a missing file its own message.
            Ngene.Error.Report(StringTable.a(77475) + FilePath + StringTable.a(77489));
            return false;
        }
        catch (IOException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (System.Security.SecurityException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (ObjectDisposedException)
        {
            Ngene.Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        finally
        {
            if (inputFile != null)
            {
                inputFile.Close();
            }
        }

        // The content must split into exactly two non-empty parts: the table text and the title.
        string[] parts = content.Split(new string[] { StringTable.a(77337) }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 2)
        {
            return false;
        }

        this.Title = parts[1].Trim();

        string table = parts[0];
        string[] lines = table.Split(new string[] { StringTable.a(25893) }, StringSplitOptions.RemoveEmptyEntries);
        // The first line holds tab-separated column names, and each later line is one
        // tab-separated row of values.
        string[] names = lines[0].Trim().Split(new char[] { '\t' });
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Trim().Split(new char[] { '\t' });
            rows.Add(cells);
        }

        try
        {
            this.Dataset = new SampleSet();
            // Each name becomes one series, filled row by row in file order. A row with fewer
            // cells than there are names throws IndexOutOfRangeException, which is reported below
            // as a format error.
            for (int col = 0; col < names.Length; col++)
            {
                string name = names[col];
                double[] data = new double[rows.Count];
                int n = 0;
                foreach (string[] row in rows)
                {
                    data[n] = Convert.ToDouble(row[col]);
                    n++;
                }
                this.Dataset.AddSeries(name, data);
            }
            // The new SampleSet does not carry the path set by the base constructor, so it is
            // assigned here.
            this.Dataset.FilePath = FilePath;
        }
        catch (FormatException)
        {
            Ngene.Error.Report(StringTable.a(77422) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (OverflowException)
        {
            Ngene.Error.Report(StringTable.a(77422) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (IndexOutOfRangeException)
        {
            Ngene.Error.Report(StringTable.a(77422) + FilePath + StringTable.a(26256));
            return false;
        }

        return true;
    }
}

internal class DataSource
{
    /// <summary>
    /// FilePath is set once in the constructor and is used by every Load and by FileSize.
    /// </summary>
    protected string FilePath;
    protected SampleSet Dataset;


    public DataSource(string filename)
    {
        FilePath = filename;
        // The base constructor always creates a SampleSet tagged with the path, so GetData returns
        // a non-null set even before Load.
        Dataset = new SampleSet();
        Dataset.FilePath = filename;
    }
    /// <summary>
    /// loads the file that is given in the constructor.
    /// but the actual load process depends on the underlying class.
    /// </summary>
    /// <returns></returns>
    public virtual bool Load()
    {
        // The base Load does nothing and reports success; subclasses override it.
        return true;
    }

    public virtual SampleSet GetData()
    {
        return Dataset;
    }

    public long FileSize()
    {

        try
        {
            FileInfo fileInfo = new FileInfo(FilePath);
            // FileInfo.Length throws FileNotFoundException, an IOException, for a missing file.
            // That case is caught below and yields 0, which cannot be told apart from an empty
            // file.
            return fileInfo.Length;
        }
        catch (UnauthorizedAccessException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (ArgumentException)
        {
            // this happens when there is no file name entered
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (DirectoryNotFoundException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (PathTooLongException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (IOException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (System.Security.SecurityException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (NotSupportedException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
        catch (ObjectDisposedException)
        {
            Ngene.Error.Report("Cannot read file" + FilePath + "!");
            return 0;
        }
    }
}

internal class SourceException : Exception
{
    /// <summary>
    /// Detail holds the same text as Message.
    /// </summary>
    public string Detail;

    public SourceException(string message)
        : base(message)
    {
        this.Detail = message;
    }

}

internal sealed class Fnv1aHash
{
    /// <summary>
    /// Computes the 32-bit FNV-1a hash over the string's UTF-16 code units. A null string yields 0,
    /// and an empty string yields the offset basis 2166136261.
    /// </summary>
    static internal uint ComputeHash(string s)
    {
        uint hash = 0;
        if (s != null)
        {
            hash = 2166136261; // 32 bit FNV_offset_basis
            for (int i = 0; i < s.Length; i++)
                unchecked
                {
                    // Each step XORs the character into the hash and then multiplies by the prime,
                    // with unchecked wrapping modulo 2^32. Example: for "a", 0x811C9DC5 XOR 0x61
                    // gives 0x811C9DA4, and multiplying by 16777619 wraps to 0xE40C292C.
                    hash = (s[i] ^ hash) * 16777619; // 32 bit FNV_prime
                }
        }
        return hash;
    }
}
