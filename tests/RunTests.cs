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
/// own thread, its events reaching the log, a design window and a result document. Real scripts
/// cannot be parsed with the stand-in strings (the parser skips fixed lengths after its keywords),
/// so the runs that must parse are started with a model built as EngineTests and EstimationTests
/// build one, handed to the run code the parse step hands its model to.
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

    [Fact]
    public void ScriptWithAMistakeShowsItsMessagesAndRunsNothing()
    {
        // A design clause without the clause connector.
        string path = TempFile(".txt", StringTable.a(17141) + " " + StringTable.a(2647) + " = 12");
        try
        {
            using (AppContext main = Open())
            {
                Assert.NotNull(main.OpenSyntaxFile(path));
                Application.DoEvents();

                main.o();
                Application.DoEvents();

                Assert.True(LogShows(main, StringResources.df));
                Assert.False(main.ef);
                Assert.Null(main.RunningModel);
                Assert.Empty(main.MdiChildren.OfType<DesignEditorForm>());
                main.Close();
            }
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void GeneratedDesignOpensInADesignWindowOfThePackage()
    {
        using (AppContext main = Open())
        {
            ReportOptions options = EngineTests.SmallDesign(false);
            options.Text = "the design's script";
            DesignNode step = new IterativeSearch(options);
            step.TimeLimitEnabled = true;
            step.TimeLimitSeconds = 1;
            DesignModel model = new DesignModel();
            model.a(step);

            main.StartRun(model, "design");
            Assert.True(main.ef);
            Assert.True(PumpUntil(() => main.RunningModel == null, 30000));

            Assert.False(main.ef);
            Assert.True(LogShows(main, "Run finished: design"));
            DesignEditorForm form = Assert.Single(main.MdiChildren.OfType<DesignEditorForm>());
            Assert.True(form.Visible);
            Assert.Same(form, main.ec.aj(form));
            Assert.Contains(All(form).OfType<TextBoxBase>(), box => box.Text == "the design's script");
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
                Assert.Same(result, main.ec.FindDuplicateReport(result));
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
            DesignModel model = new DesignModel();
            model.a(new TabuSearchStage(EngineTests.SmallDesign(false)));
            ManualResetEvent published = new ManualResetEvent(false);
            model.ItemCompleted += delegate (object sender, Candidate design) { published.Set(); };

            main.StartRun(model, "long");
            Assert.True(PumpUntil(() => published.WaitOne(0), 10000));
            main.aj();

            Assert.False(main.ef);
            Assert.True(PumpUntil(() => main.RunningModel == null, 10000));
            Assert.True(model.worker.Join(10000));
            Assert.True(LogShows(main, "Run stopped: long"));
            // The design found before the stop is shown, and the window takes the next command.
            Assert.Single(main.MdiChildren.OfType<DesignEditorForm>());
            Assert.NotNull(main.NewSyntax());
            main.Close();
        }
    }
}
