using System;
using System.Windows.Forms;
using Ngene;

// The runs of the main window. The script of a syntax window is parsed (PatternParser, with this
// window as the context that finds data sets) and the model the parser returns runs on its own
// thread. The model's events come on that thread and are passed to the window's thread: messages
// go to the log panel, fitting sequences and their iterations to the log's session lists, the
// finished design to a new design window and the last record to a result document of the package.
public partial class AppContext
{
    private DesignModel runModel;
    private MainForm runPackage;
    private string runName;
    private bool runSessionOpen;
    private ChoiceModel runRecord;
    // The last design of the run; it is written on the run's thread.
    private Candidate runDesign;
    private readonly object runLock = new object();

    /// <summary>The model of the run that is going or ending, or null.</summary>
    internal DesignModel RunningModel
    {
        get { return runModel; }
    }

    /// <summary>Runs the script of the active syntax window; returns the model that runs, or null.</summary>
    internal DesignModel RunActiveScript()
    {
        DocumentForm2 script = ActiveMdiChild as DocumentForm2;
        if (script == null)
        {
            return null;
        }
        if (IsRunning)
        {
            status.ShowMessage("A run is going.");
            return null;
        }
        DesignModel model = ParseScript(script.GetSelectedOrAllText(), script.FileName);
        if (model != null)
        {
            StartRun(model, script.FileName);
        }
        return model;
    }

    /// <summary>
    /// Parses a script. The parser's messages are shown in the log; when the script has a mistake
    /// the result is null and nothing runs.
    /// </summary>
    internal DesignModel ParseScript(string text, string name)
    {
        PatternParser parser = new PatternParser();
        log.SetStyleSheet(text);
        log.RemoveAttribute(name);
        try
        {
            parser.Parse(text, null, this, false, false);
            DesignModel model = parser.GetNode();
            OutputSettings spec = parser.GetSpec();
            log.SetAttribute(spec.Label != null ? spec.Label : "", spec.IsEnabled);
            log.LoadAttributes(parser.GetMessages());
            return model;
        }
        catch (ParseException e)
        {
            ShowParseFailure(parser, e.Detail);
        }
        catch (Exception e)
        {
            // Any other failure of the parser (a wrong text in the script) also stops the run.
            ShowParseFailure(parser, e.Message);
        }
        return null;
    }

    private void ShowParseFailure(PatternParser parser, string detail)
    {
        if (parser.GetMessages().Count > 0)
        {
            log.LoadAttributes(parser.GetMessages());
        }
        else
        {
            log.SetTitleText(detail);
        }
        status.ShowMessage(detail);
    }

    /// <summary>Starts a parsed model on its own thread and routes its events to the windows.</summary>
    internal void StartRun(DesignModel model, string name)
    {
        runModel = model;
        runPackage = Package;
        runName = name;
        runSessionOpen = false;
        runRecord = null;
        lock (runLock)
        {
            runDesign = null;
        }
        MessageHandler message = delegate (object sender, string text) { Post(model, delegate { log.SetTitleText(text); }); };
        model.e += message;
        model.Warning += message;
        model.Notice += message;
        model.StatusChanged += delegate (object sender, string text) { Post(model, delegate { OnRunStatus(text); }); };
        model.ReportReady += delegate (object sender, ChoiceModel record) { Post(model, delegate { OnRunRecord(record); }); };
        model.ItemCompleted += delegate (object sender, Candidate design)
        {
            lock (runLock)
            {
                if (model == runModel)
                {
                    runDesign = design;
                }
            }
        };
        model.Completed += delegate (object sender) { Post(model, delegate { EndRun(model, "Run finished: "); }); };
        model.Stopped += delegate (object sender) { Post(model, delegate { EndRun(model, "Run stopped: "); }); };
        model.Failed += delegate (object sender) { Post(model, delegate { EndRun(model, "Run failed: "); }); };
        SetRunning(true);
        log.SetTitleText("Run started: " + name);
        status.ShowMessage("Run started: " + name);
        model.Start();
    }

    // Passes an event of the run's thread to the window's thread; events of an earlier run are dropped.
    private void Post(DesignModel model, MethodInvoker action)
    {
        if (IsDisposed || !IsHandleCreated)
        {
            return;
        }
        try
        {
            BeginInvoke(new MethodInvoker(delegate
            {
                if (model == runModel && !IsDisposed)
                {
                    action();
                }
            }));
        }
        catch (InvalidOperationException)
        {
            // The window was closed meanwhile.
        }
    }

    // A new fitting sequence: it gets its own session list in the log.
    private void OnRunStatus(string text)
    {
        status.ShowMessage(text);
        log.AddSession(text);
        runSessionOpen = true;
    }

    private void OnRunRecord(ChoiceModel record)
    {
        if (!runSessionOpen)
        {
            log.AddSession(runName);
            runSessionOpen = true;
        }
        log.AppendRecord(record);
        runRecord = record;
    }

    // The run has ended: the last design goes to a new design window and the last record to a
    // result document, both in the package the run started in (not when that package was closed).
    private void EndRun(DesignModel model, string text)
    {
        runModel = null;
        SetRunning(false);
        log.SetTitleText(text + runName);
        status.ShowMessage(text + runName);
        if (shuttingDown || package == null || package.IsDisposed || package != runPackage)
        {
            return;
        }
        Candidate design;
        lock (runLock)
        {
            design = runDesign;
            runDesign = null;
        }
        if (design != null)
        {
            DesignEditorForm form = new DesignEditorForm(this);
            try
            {
                form.LoadDesign(design);
            }
            catch (Exception e)
            {
                // A table of the design that cannot be made is reported; the window shows the rest.
                log.SetTitleText(e.Message);
            }
            form.MdiParent = this;
            form.Show();
            form.UpdateNavBar(false);
        }
        if (runRecord != null)
        {
            ResultDocumentForm result = new ResultDocumentForm(this);
            result.ShowRecord(runRecord);
            result.MdiParent = this;
            result.AddToPackage();
            result.ShowDocument();
            runRecord = null;
        }
    }
}
