/*
 * Opens design files, log records and data files in the package window, then checks what each
 * window reads and where the package lists it. Design and data files are first written to a fresh
 * temp folder. The data test builds one two-column table of cost and delay in three forms: CSV
 * text, a workbook decoded from a base64 constant, and a binary workbook assembled record by
 * record. It expects the same grid from each form. Tests that can raise a dialog use Answers to
 * reply, and the error test listens on Trace to capture the reader's message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using Ngene;
using Xunit;

// The windows of one process share Mono's WinForms state, which is not safe to use from two test
// threads at once, so the tests of this assembly run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// These tests reuse PackageTests.NewFolder for their temp folders and keep their own copy of the
/// control-tree walk.
/// </summary>
public class WindowTests
{
    // A design file holds the design's table (rows and tab-separated cells), then the syntax, cut
    // apart by the separators the reader splits on. (Its syntax cannot be parsed with the stand-in
    // texts, so the design itself is not rebuilt here.)
    [Fact]
    public void DesignFileReadsIntoDesignWindowWhichRenamesIt()
    {
        string dir = PackageTests.NewFolder();
        string path = Path.Combine(dir, "first.design");
        // The file holds three tab-separated rows joined by a row separator from StringTable: a
        // header of x1 and x2, then the rows 1, 0 and 2, 1. A second separator from StringTable
        // follows, then the syntax text.
        File.WriteAllText(path, "x1\tx2" + StringTable.a(25893) + "1\t0" + StringTable.a(25893) + "2\t1" + StringTable.a(77337) + "design;");
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            DesignEditorForm form = new DesignEditorForm(main, path);
            // Loading reads the table column by column: x1 gets 1 and 2 from the first cell of
            // each data row, and x2 gets 0 and 1.
            Assert.True(form.TryLoadFromPath());
            Assert.Equal(new[] { 1.0, 2.0 }, form.DocumentStore.GetSeries("x1"));
            Assert.Equal(new[] { 0.0, 1.0 }, form.DocumentStore.GetSeries("x2"));
            // The form is listed in the designs group only after UpdateNavBar runs, with the file
            // name as its caption.
            form.UpdateNavBar(false);
            NavBarGroup designs = main.Package.NavigationPane.Groups[StringTable.a(15529)];
            Assert.Contains(designs.ItemLinks, link => link.Item.Tag == form && link.Caption == "first.design");

            string renamed = Path.Combine(dir, "second.design");
            // Rename is given the folder with a trailing separator. The dialog it opens is
            // answered with the queued path, and the file is moved rather than copied.
            answers.Next.Enqueue(renamed);
            form.Rename(dir + Path.DirectorySeparatorChar);
            Assert.True(File.Exists(renamed) && !File.Exists(path));
            Assert.Equal(renamed, form.FilePath);
            Assert.Contains(designs.ItemLinks, link => link.Item.Tag == form && link.Caption == "second.design");
            main.Close();
        }
    }

    [Fact]
    public void LogRecordOpensAsResultDocumentOfThePackage()
    {
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            // The record has an empty ModelSpec, iteration 1 and a log likelihood of -12.5.
            // Allocate is called before the record is handed to the log.
            ChoiceModel record = new ChoiceModel { Design = new ModelSpec(), Iteration = 1, LogLikelihood = -12.5 };
            record.Allocate();
            // A session is started before the record is appended.
            main.Log.AddSession("first");
            main.Log.AppendRecord(record);
            // The session's list is found as the one visible ListView whose single item is tagged
            // with this record. Its first column shows the iteration.
            ListView session = All(main.Log).OfType<ListView>().Single(list => list.Visible && list.Items.Count == 1 && list.Items[0].Tag == record);
            Assert.Equal("1", session.Items[0].Text);

            // The record's context item puts it into the package as a result document.
            session.Focus();
            // The item is focused and selected, as a user's right-click would leave it, before the
            // first context command runs.
            session.Items[0].Selected = true;
            session.ContextMenu.MenuItems[0].PerformClick();
            // The new result form is the tag of the only link in the results group.
            // FindDuplicateReport returning that same form shows the package has it registered,
            // and the report text includes the record's title.
            ResultDocumentForm result = (ResultDocumentForm)main.Package.NavigationPane.Groups[StringTable.a(36652)].ItemLinks.Single().Item.Tag;
            Assert.Same(result, main.Package.FindDuplicateReport(result));
            Assert.Contains(record.Title, result.ReportText);
            main.Close();
        }
    }

    /// <summary>
    /// This is the same depth-first walk as Answers.All, yielding each control before its children.
    /// </summary>
    private static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control inner in All(child))
            {
                yield return inner;
            }
        }
    }

    // A workbook of one sheet: cost, delay / 4, 0.5 / 6, 1.5.
    private const string SmallWorkbook =
        "UEsDBBQAAAAIAGGtjV1uYbgN/gAAAC0CAAATAAAAW0NvbnRlbnRfVHlwZXNdLnhtbK2RzU7DMBCEX8XytYqdckAIJe2BnyNw"
        + "KA+w2JvEiv/kdUv69jhp4YAKXDit7JnZb2Q328lZdsBEJviWr0XNGXoVtPF9y193j9UNZ5TBa7DBY8uPSHy7aXbHiMRK1lPL"
        + "h5zjrZSkBnRAIkT0RelCcpDLMfUyghqhR3lV19dSBZ/R5yrPO/imuccO9jazh6lcn3oktMTZ3ck4s1oOMVqjIBddHrz+RqnO"
        + "BFGSi4cGE2lVDFxeJMzKz4Bz7rk8TDIa2Quk/ASuuORk5XtI41sIo/h9yYWWoeuMQh3U3pWIoJgQNA2I2VmxTOHA+NXf/MVM"
        + "chnrfy7ytf+zh1y+e/MBUEsDBBQAAAAIAGGtjV2Y2uuLrgAAACcBAAALAAAAX3JlbHMvLnJlbHONz8EOgjAMBuBXWXqXgQdj"
        + "DIOLMeFq8AHmVgYB1mWbCm/vjmI8eGz69/vTsl7miT3Rh4GsgCLLgaFVpAdrBNzay+4ILERptZzIooAVA9RVecVJxnQS+sEF"
        + "lgwbBPQxuhPnQfU4y5CRQ5s2HflZxjR6w51UozTI93l+4P7TgK3JGi3AN7oA1q4O/7Gp6waFZ1KPGW38UfGVSLL0BqOAZeIv"
        + "8uOdaMwSCrwq+ebB6g1QSwMEFAAAAAgAYa2NXZ1sQ725AAAAGwEAAA8AAAB4bC93b3JrYm9vay54bWyNT0uuwjAMvErkPaRl"
        + "gZ6qtmwQEmvgAKFxaURjV3b4vNsTfntWM9ZoxjP16h5Hc0XRwNRAOS/AIHXsA50aOOw3sz8wmhx5NzJhA/+osGrrG8v5yHw2"
        + "2U7awJDSVFmr3YDR6ZwnpKz0LNGlfMrJ6iTovA6IKY52URRLG10geCdU8ksG933ocM3dJSKld4jg6FIur0OYFNr69UE/aMjF"
        + "XHr35GUe8sStzzvBSBUyka0vwba1/drsd1n7AFBLAwQUAAAACABhrY1dWv2Ca7EAAAAoAQAAGgAAAHhsL19yZWxzL3dvcmti"
        + "b29rLnhtbC5yZWxzjc/JCsJADAbgVxlyt2k9iEinXkToVeoDDNN0oZ2Fybj07R08iAUPnkLyky+kPD7NLO4UeHRWQpHlIMhq"
        + "1462l3Btzps9CI7Ktmp2liQsxHCsygvNKqYVHkbPIhmWJQwx+gMi64GM4sx5sinpXDAqpjb06JWeVE+4zfMdhm8D1qaoWwmh"
        + "bgsQzeLpH9t13ajp5PTNkI0/TuDDhYkHophQFXqKEj4jxncpsqQCViWuPqxeUEsDBBQAAAAIAGGtjV2MHd7E2wAAAJcBAAAY"
        + "AAAAeGwvd29ya3NoZWV0cy9zaGVldDEueG1sdZDhTsMgEMdfhfDdXrvpYgywaIwvoD4AoedKhKOBS+feXtqZZtP47e7H/fgf"
        + "qP1XDGLCXHwiLbumlQLJpd7TQcv3t5ebeykKW+ptSIRanrDIvVHHlD/LgMii+lS0HJjHB4DiBoy2NGlEqicfKUfLtc0HKGNG"
        + "2y9SDLBp2x1E60katbBny9aonI4i1z0qdXPx2EnBWnoKnvCVc+W+GMXGpcIK2CiYe3A/80//zfcY7OlagBq2Jm7WxLmazK2C"
        + "6fLeM22bu5Vf6dtV3y6Du1/6mXZ/dLh4O6yfar4BUEsBAhQDFAAAAAgAYa2NXW5huA3+AAAALQIAABMAAAAAAAAAAAAAAIAB"
        + "AAAAAFtDb250ZW50X1R5cGVzXS54bWxQSwECFAMUAAAACABhrY1dmNrri64AAAAnAQAACwAAAAAAAAAAAAAAgAEvAQAAX3Jl"
        + "bHMvLnJlbHNQSwECFAMUAAAACABhrY1dnWxDvbkAAAAbAQAADwAAAAAAAAAAAAAAgAEGAgAAeGwvd29ya2Jvb2sueG1sUEsB"
        + "AhQDFAAAAAgAYa2NXVr9gmuxAAAAKAEAABoAAAAAAAAAAAAAAIAB7AIAAHhsL19yZWxzL3dvcmtib29rLnhtbC5yZWxzUEsB"
        + "AhQDFAAAAAgAYa2NXYwd3sTbAAAAlwEAABgAAAAAAAAAAAAAAIAB1QMAAHhsL3dvcmtzaGVldHMvc2hlZXQxLnhtbFBLBQYA"
        + "AAAABQAFAEUBAADmBAAAAAA=";

    // The same sheet as an old binary workbook: BOF, DIMENSIONS, LABEL and NUMBER cells, EOF.
    private static byte[] SmallBinaryWorkbook()
    {
        MemoryStream bytes = new MemoryStream();
        BinaryWriter record = new BinaryWriter(bytes);
        // Each record is written as a ushort id, then a ushort data length, then the data bytes,
        // all little-endian as BinaryWriter writes them.
        Action<ushort, byte[]> write = (id, data) => { record.Write(id); record.Write((ushort)data.Length); record.Write(data); };
        // A cell header holds the row and the column, each as the low byte of a two-byte field,
        // followed by three zero bytes. Rows and columns above 255 do not fit.
        Func<int, int, byte[]> cell = (row, column) => new byte[] { (byte)row, 0, (byte)column, 0, 0, 0, 0 };
        write(0x0009, new byte[] { 2, 0, 0x10, 0 });
        write(0x0000, new byte[] { 0, 0, 3, 0, 0, 0, 2, 0 });
        string[] names = { "cost", "delay" };
        double[,] values = { { 4, 0.5 }, { 6, 1.5 } };
        // The cells are written column by column: a text cell with the name at row 0 (one length
        // byte, then ASCII), then the numbers below it as eight-byte doubles. For column 0 this
        // gives "cost", then 4 at row 1 and 6 at row 2.
        for (int column = 0; column < 2; column++)
        {
            write(0x0004, cell(0, column).Concat(new[] { (byte)names[column].Length }).Concat(System.Text.Encoding.ASCII.GetBytes(names[column])).ToArray());
            for (int row = 0; row < 2; row++)
            {
                write(0x0003, cell(row + 1, column).Concat(BitConverter.GetBytes(values[row, column])).ToArray());
            }
        }
        write(0x000A, new byte[0]);
        return bytes.ToArray();
    }

    private static byte[] DataFile(string extension)
    {
        // Any extension other than .csv and .xlsx, .xls included, gets the binary workbook.
        switch (extension)
        {
            // The CSV uses CRLF line ends: a header row, then two data rows.
            case ".csv": return System.Text.Encoding.ASCII.GetBytes("cost,delay\r\n4,0.5\r\n6,1.5\r\n");
            case ".xlsx": return Convert.FromBase64String(SmallWorkbook);
            default: return SmallBinaryWorkbook();
        }
    }

    [Theory]
    [InlineData(".csv")]
    [InlineData(".xlsx")]
    [InlineData(".xls")]
    public void DataFileOpensInGridOfThePackage(string extension)
    {
        string path = Path.Combine(PackageTests.NewFolder(), "data" + extension);
        File.WriteAllBytes(path, DataFile(extension));
        using (AppContext main = new AppContext())
        {
            main.Show();
            Application.DoEvents();
            TableDocumentForm form = main.OpenDataFile(path);
            // Pumping messages after opening lets the grid fill before it is read.
            Application.DoEvents();

            Assert.True(form.IsMdiChild);
            // FindDuplicateTable returning the same form shows the package has the new table
            // registered.
            Assert.Same(form, main.Package.FindDuplicateTable(form));
            DataGridView grid = form.Controls.OfType<DataGridView>().Single();
            Assert.Equal(new[] { "cost", "delay" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal(6.0, Convert.ToDouble(grid.Rows[1].Cells[0].Value));
            // The form's table gives the delay column as the series 0.5, 1.5.
            Assert.Equal(new[] { 0.5, 1.5 }, form.Table.GetSeries("delay"));
            main.Close();
        }
    }

    [Fact]
    public void UnreadableDataFileGivesTheReadersError()
    {
        string path = Path.Combine(PackageTests.NewFolder(), "data.csv");
        // "ten" in the time column cannot be read as a number, so loading fails on the first data
        // row.
        File.WriteAllText(path, "price,time\r\n1.5,ten\r\n");
        using (AppContext main = new AppContext())
        using (Answers answers = new Answers())
        {
            main.Show();
            Application.DoEvents();
            // The error goes to the trace output and, in an interactive session, to a message box
            // that Answers closes.
            List<string> shown = new List<string>();
            // The listener is added only around the call and removed in finally, so a failed
            // assertion does not leave it capturing later output.
            RecordingListener trace = new RecordingListener(shown);
            Trace.Listeners.Add(trace);
            try
            {
                Assert.Null(main.OpenDataFile(path));
            }
            finally
            {
                Trace.Listeners.Remove(trace);
            }
            // The captured text must name the column, the row and the file path.
            Assert.Contains(shown, text => text.Contains("cannot convert column 'time' row '1'") && text.Contains(path));
            // A failed load returns null and leaves no table window among the MDI children.
            Assert.DoesNotContain(main.MdiChildren, child => child is TableDocumentForm);
            main.Close();
        }
    }

    /// <summary>
    /// Collects every message written to Trace, by Write or WriteLine, into the list it is given,
    /// which the test reads afterwards.
    /// </summary>
    private sealed class RecordingListener : TraceListener
    {
        private readonly List<string> texts;

        public RecordingListener(List<string> texts)
        {
            this.texts = texts;
        }

        public override void Write(string message)
        {
            texts.Add(message);
        }

        public override void WriteLine(string message)
        {
            texts.Add(message);
        }
    }
}
