using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ngene;
using Xunit;

// The windows of one process share Mono's WinForms state, which is not safe to use from two test
// threads at once, so the tests of this assembly run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WindowTests
{
    [Fact]
    public void MainWindowShowsPackageWithFourGroups()
    {
        using (AppContext main = new AppContext())
        {
            main.Show();
            Application.DoEvents();

            MainForm package = main.ec;
            Assert.Same(package, main.MainForm);
            Assert.True(package.Visible);
            Assert.Same(main, package.Owner);
            Assert.Equal(4, package.co_.Groups.Count);
            // The documents find their groups by the names the package window gives them.
            Assert.NotNull(package.co_.Groups[StringTable.a(45880)]);
            Assert.NotNull(package.co_.Groups[StringTable.a(53686)]);
            Assert.NotNull(package.co_.Groups[StringTable.a(15529)]);
            Assert.NotNull(package.co_.Groups[StringTable.a(36652)]);
            Assert.Equal("", package.cq_);

            main.Close();
        }
    }

    [Fact]
    public void CsvDataFileOpensInGrid()
    {
        string path = Path.Combine(Path.GetTempPath(), "windowtests-" + Guid.NewGuid().ToString("N") + ".csv");
        File.WriteAllText(path, "price,time\r\n1.5,10\r\n2.5,20\r\n3.5,30\r\n");
        try
        {
            using (AppContext main = new AppContext())
            {
                main.Show();
                Application.DoEvents();

                TableDocumentForm form = main.OpenDataFile(path);
                Application.DoEvents();

                Assert.NotNull(form);
                Assert.True(form.IsMdiChild);
                Assert.Same(main, form.MdiParent);
                Assert.Same(form, main.ec.ai(form));

                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new[] { "price", "time" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal(1.5, Convert.ToDouble(grid.Rows[0].Cells[0].Value));
                Assert.Equal(30.0, Convert.ToDouble(grid.Rows[2].Cells[1].Value));
                Assert.Equal(new[] { 1.5, 2.5, 3.5 }, form.Table.GetSeries("price"));

                main.Close();
            }
        }
        finally
        {
            File.Delete(path);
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

    [Fact]
    public void XlsxDataFileOpensInGrid()
    {
        string path = Path.Combine(Path.GetTempPath(), "windowtests-" + Guid.NewGuid().ToString("N") + ".xlsx");
        File.WriteAllBytes(path, Convert.FromBase64String(SmallWorkbook));
        try
        {
            using (AppContext main = new AppContext())
            {
                main.Show();
                Application.DoEvents();

                TableDocumentForm form = main.OpenDataFile(path);
                Application.DoEvents();

                Assert.NotNull(form);
                DataGridView grid = form.Controls.OfType<DataGridView>().Single();
                Assert.Equal(new[] { "cost", "delay" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray());
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(new[] { 0.5, 1.5 }, form.Table.GetSeries("delay"));

                main.Close();
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void UnreadableDataFileGivesTheReadersError()
    {
        string path = Path.Combine(Path.GetTempPath(), "windowtests-" + Guid.NewGuid().ToString("N") + ".csv");
        File.WriteAllText(path, "price,time\r\n1.5,ten\r\n");
        try
        {
            using (AppContext main = new AppContext())
            {
                main.Show();
                Application.DoEvents();

                List<string> shown = new List<string>();
                TableDocumentForm form;
                RecordingListener trace = new RecordingListener(shown);
                Trace.Listeners.Add(trace);
                try
                {
                    using (Timer closer = new Timer())
                    {
                        // The error goes to the trace output and, in an interactive session, to a
                        // modal message window: both are recorded and the window is closed.
                        closer.Interval = 100;
                        closer.Tick += delegate { CloseMessageWindows(main, shown); };
                        closer.Start();
                        form = main.OpenDataFile(path);
                        closer.Stop();
                    }
                }
                finally
                {
                    Trace.Listeners.Remove(trace);
                }

                Assert.Null(form);
                Assert.Contains(shown, text => text.Contains("cannot convert column 'time' row '1'") && text.Contains(path));
                Assert.DoesNotContain(main.MdiChildren, child => child is TableDocumentForm);

                main.Close();
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    // Closes every open window other than the program's own ones, keeping the texts it shows.
    private static void CloseMessageWindows(AppContext main, List<string> shown)
    {
        foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
        {
            if (open == main || open == main.ec || open.IsMdiChild || !open.Modal)
            {
                continue;
            }
            CollectTexts(open, shown);
            for (Type type = open.GetType(); type != null && type != typeof(Form); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType == typeof(string) && field.GetValue(open) != null)
                    {
                        shown.Add((string)field.GetValue(open));
                    }
                }
            }
            open.DialogResult = DialogResult.OK;
            open.Close();
        }
    }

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

    private static void CollectTexts(Control control, List<string> shown)
    {
        shown.Add(control.Text);
        foreach (Control child in control.Controls)
        {
            CollectTexts(child, shown);
        }
    }
}
