using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Ngene;
using Xunit;

/// <summary>
/// Runs through the main window: a script of a syntax window is parsed and its model runs on its
/// own thread, its events reaching the log, a design window and a result document. Design runs
/// start from a syntax window's script, as Tools > Run / stop does. An estimation script cannot
/// find its data set by name under the stand-in strings, so the estimation run is started with a
/// model built as EstimationTests builds one, handed to the run code the parse step hands it to.
/// </summary>
public class RunTests
{
    private static bool PumpUntil(Func<bool> done, int milliseconds)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return done();
    }

    private static IEnumerable<Control> All(Control root)
    {
        foreach (Control control in root.Controls)
        {
            yield return control;
            foreach (Control inner in All(control))
            {
                yield return inner;
            }
        }
    }

    private static IEnumerable<ListViewItem> LogRows(AppContext main)
    {
        return All(main.Log).OfType<ListView>().SelectMany(list => list.Items.Cast<ListViewItem>());
    }

    private static bool LogShows(AppContext main, string text)
    {
        return LogRows(main).Any(row => row.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(cell => cell.Text == text));
    }

    private static string TempFile(string extension, string text)
    {
        string path = Path.Combine(Path.GetTempPath(), "runtests-" + Guid.NewGuid().ToString("N") + extension);
        File.WriteAllText(path, text);
        return path;
    }

    private static AppContext Open()
    {
        AppContext main = new AppContext();
        main.Show();
        Application.DoEvents();
        return main;
    }

    /// <summary>Opens the script in a syntax window and runs it (Tools > Run / stop); gives the run's name.</summary>
    private static string RunScript(AppContext main, string script)
    {
        string path = TempFile(".txt", script);
        try
        {
            DocumentForm2 syntax = main.OpenSyntaxFile(path);
            Assert.NotNull(syntax);
            Application.DoEvents();
            main.o();
            Application.DoEvents();
            return syntax.FileName;
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void EstimationScriptWithoutItsDataSetShowsItsMessageAndRunsNothing()
    {
        string separator = " " + ParserTests.Matched(12965) + " ";
        string script = StringTable.a(12891) + " " + string.Join(separator, "model = choice, n, alt", "alternatives = walk, tram", "alg = nodata")
            + " " + StringTable.a(12814);
        using (AppContext main = Open())
        {
            RunScript(main, script);

            Assert.True(LogShows(main, StringResources.ac + " Known value: nodata."));
            Assert.False(main.IsRunning);
            Assert.Null(main.RunningModel);
            Assert.Empty(main.MdiChildren.OfType<DesignEditorForm>());
            main.Close();
        }
    }

    [Fact]
    public void DesignScriptOpensItsDesignInADesignWindowOfThePackage()
    {
        using (AppContext main = Open())
        {
            string script = ParserTests.WholeScript();
            string name = RunScript(main, script);
            Assert.True(PumpUntil(() => main.RunningModel == null, 30000));

            Assert.False(main.IsRunning);
            Assert.True(LogShows(main, "Run finished: " + name));
            DesignEditorForm form = Assert.Single(main.MdiChildren.OfType<DesignEditorForm>());
            Assert.True(form.Visible);
            Assert.Same(form, main.Package.FindDuplicateDesign(form));
            Assert.Contains(All(form).OfType<TextBoxBase>(), box => box.Text == script);
            main.Close();
        }
    }

    [Fact]
    public void EstimationOnADataSetOfThePackageReportsIterationsAndResult()
    {
        ModelSpec spec = EstimationTests.Simulate(1, new double[] { 1.0, -0.5 }, null, 400, 3);
        DesignMatrix2 data = spec.Assembler;
        // The data set holds each row's choice set length, alternative and choice.
        StringBuilder csv = new StringBuilder("n,alt,choice\r\n");
        for (int row = 0; row < data.RowCount; row++)
        {
            csv.Append(data.RunLengths[row] + "," + data.LevelAssignments[row] + "," + data.ChoiceColumn[row].ToString(CultureInfo.InvariantCulture) + "\r\n");
        }
        string path = TempFile(".csv", csv.ToString());
        try
        {
            using (AppContext main = Open())
            {
                spec.Basis = main.OpenDataFile(path).Table;
                spec.Label2 = "n";
                spec.Title = "alt";
                spec.Caption = "choice";
                DesignModel model = new DesignModel();
                model.a(new DesignOptimizer(spec));

                main.StartRun(model, "estimation");
                Assert.True(PumpUntil(() => main.RunningModel == null, 30000));

                Assert.True(LogShows(main, "Run finished: estimation"));
                List<ChoiceModel> records = LogRows(main).Select(row => row.Tag).OfType<ChoiceModel>().ToList();
                Assert.True(records.Count > 1);
                ResultDocumentForm result = Assert.Single(main.MdiChildren.OfType<ResultDocumentForm>());
                Assert.Same(result, main.Package.FindDuplicateReport(result));
                Assert.Contains(records.Last().Title, result.ReportText);
                main.Close();
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void StoppedRunEndsAndTheWindowStaysUsable()
    {
        using (AppContext main = Open())
        {
            // With a criterion (the D-error of design s) in place of simple mode, the script runs
            // the default search, until it is stopped.
            string criterion = StringTable.a(12570) + " = s" + StringTable.a(23905) + StringTable.a(23963) + ", " + StringTable.a(24006) + StringTable.a(24609);
            string name = RunScript(main, ParserTests.WholeScript().Replace(StringTable.a(12575), criterion));
            DesignModel model = main.RunningModel;
            Assert.NotNull(model);
            // The search publishes each better design it finds.
            ManualResetEvent published = new ManualResetEvent(false);
            model.ItemCompleted += delegate (object sender, Candidate design) { published.Set(); };
            Assert.True(PumpUntil(() => published.WaitOne(0), 10000));
            main.StopRun();

            Assert.False(main.IsRunning);
            Assert.True(PumpUntil(() => main.RunningModel == null, 10000));
            Assert.True(model.worker.Join(10000));
            Assert.True(LogShows(main, "Run stopped: " + name));
            // The design found before the stop is shown, and the window takes the next command.
            Assert.Single(main.MdiChildren.OfType<DesignEditorForm>());
            Assert.NotNull(main.NewSyntax());
            main.Close();
        }
    }
}
