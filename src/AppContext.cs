using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ngene;

// The program's main window: the MDI parent of every document. It keeps the current package
// manager (MainForm, a floating window), the log panel, the status bar, the run state, the
// active design window and the data-set lookup the parser uses.
public partial class AppContext : Form
{
    // The licence (demo) check: it stays in force.
    public static bool IsDemo
    {
        get { return true; }
    }

    private MainForm package;
    private LogPanel log;
    private StatusReporter status;
    private DesignEditorForm activeDesign;
    private bool runInProgress;
    private bool shuttingDown;
    private SettingsStore settings;

    public AppContext()
    {
        IsMdiContainer = true;
        ClientSize = new Size(1100, 760);
        WindowState = FormWindowState.Maximized;
        Text = "Designs";
        // Reading the stored preferences also fills the shared cache the readers use (CSV
        // delimiter, column headers, precision, draws, algorithm settings).
        settings = new SettingsStore();
        settings.LoadFromSettings();

        StatusStrip statusStrip = new StatusStrip();
        status = new StatusReporter(statusStrip);
        log = new LogPanel();
        log.Dock = DockStyle.Bottom;
        log.Height = 220;
        log.LoadFormat(this);
        Splitter logSplitter = new Splitter();
        logSplitter.Dock = DockStyle.Bottom;
        MenuStrip menu = BuildMenu();
        MainMenuStrip = menu;
        Controls.Add(logSplitter);
        Controls.Add(log);
        Controls.Add(statusStrip);
        Controls.Add(menu);

        // The package manager must exist before any document is made (DocumentForm reads it).
        o();
    }

    /// <summary>The package manager of the current package.</summary>
    public MainForm MainForm
    {
        get { return Package; }
    }

    /// <summary>The package manager of the current package; a new one is made when the last was closed.</summary>
    public MainForm Package
    {
        get
        {
            if (package == null || package.IsDisposed)
            {
                o();
            }
            return package;
        }
    }

    /// <summary>The log panel (parser messages, search sessions and records).</summary>
    internal LogPanel Log
    {
        get { return log; }
    }

    /// <summary>The design window that was activated last, or null.</summary>
    internal DesignEditorForm ActiveDesign
    {
        get { return activeDesign; }
    }

    // Status reporters for scripts, data tables, designs and packages: one status bar.
    public StatusReporter ScriptStatus
    {
        get { return status; }
    }

    public StatusReporter DataStatus
    {
        get { return status; }
    }

    public StatusReporter DesignStatus
    {
        get { return status; }
    }

    public StatusReporter PackageStatus
    {
        get { return status; }
    }

    /// <summary>True while a design run is going.</summary>
    public bool IsRunning
    {
        get { return runInProgress; }
    }

    /// <summary>Marks the start or the end of a design run.</summary>
    internal void SetRunning(bool running)
    {
        runInProgress = running;
    }

    /// <summary>Stops the run that is going.</summary>
    public void StopRun()
    {
        if (runModel != null)
        {
            runModel.Stop();
        }
        runInProgress = false;
        status.ShowMessage("Run stopped.");
    }

    /// <summary>
    /// The package is closing: its documents are closed and the package manager is dropped. A new,
    /// empty package manager follows unless the program itself is closing.
    /// </summary>
    public void ClosePackage()
    {
        MainForm closing = package;
        foreach (Form child in MdiChildren)
        {
            DocumentForm document = child as DocumentForm;
            if (document != null && document.Host == closing)
            {
                // Closing may not be cancelled now: unsaved changes get a yes/no prompt only.
                document.IsLoaded = true;
                document.Close();
                if (!document.IsDisposed)
                {
                    document.Dispose();
                }
            }
        }
        activeDesign = null;
        package = null;
        if (!shuttingDown && IsHandleCreated)
        {
            BeginInvoke(new MethodInvoker(delegate { o(); }));
        }
    }

    /// <summary>Remembers the active design window.</summary>
    public void SetActiveDesign(DesignEditorForm form)
    {
        activeDesign = form;
    }

    /// <summary>Forgets the active design window.</summary>
    public void ClearActiveDesign()
    {
        activeDesign = null;
    }

    /// <summary>
    /// Makes sure a package exists: a new package manager is made when there is none. With a
    /// package it is the syntax window's Run: the active syntax window's script runs, unless the
    /// call comes from the log panel (which has the focus then) or another window is active.
    /// </summary>
    public void o()
    {
        if (package != null && !package.IsDisposed)
        {
            if (!log.ContainsFocus)
            {
                RunActiveScript();
            }
            return;
        }
        package = new MainForm(this);
        package.Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - package.Width - 20,
            Screen.PrimaryScreen.WorkingArea.Top + 80);
        if (Visible)
        {
            package.Show(this);
        }
    }

    /// <summary>True when an open document uses the given path, or it is the package file.</summary>
    public bool IsPathInUse(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return false;
        }
        if (SamePath(path, Package.PackageFilePath))
        {
            return true;
        }
        foreach (Form child in MdiChildren)
        {
            DocumentForm document = child as DocumentForm;
            if (document != null && !document.IsDisposed && SamePath(path, document.FilePath))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>The data of the open data table or design that the syntax names.</summary>
    public SampleSet FindData(string name)
    {
        return Package.FindOpenWindow(name);
    }

    /// <summary>Opens a data file into a new data window and adds it to the package.</summary>
    public TableDocumentForm OpenDataFile(string path)
    {
        TableDocumentForm form = new TableDocumentForm(this, path);
        TableDocumentForm open = Package.FindDuplicateTable(form);
        if (open != null)
        {
            form.Dispose();
            open.ShowDocument();
            return open;
        }
        if (!form.ShowDocument())
        {
            form.Dispose();
            return null;
        }
        form.SyncNavBarItem(false);
        return form;
    }

    /// <summary>Opens a syntax file into a syntax window and adds it to the package.</summary>
    public DocumentForm2 OpenSyntaxFile(string path)
    {
        DocumentForm2 form = new DocumentForm2(this, path);
        DocumentForm2 open = Package.FindDuplicateScript(form);
        if (open != null)
        {
            form.Dispose();
            open.ShowDocument();
            return open;
        }
        if (!form.ShowDocument())
        {
            form.Dispose();
            return null;
        }
        form.RegisterInNavBar(false);
        return form;
    }

    /// <summary>Opens a saved package: its package file names the folder that holds the members.</summary>
    public bool OpenPackage(string packageFile)
    {
        string packageName;
        try
        {
            packageName = File.ReadAllText(packageFile).Trim();
        }
        catch (IOException e)
        {
            Error.Report(e.Message);
            return false;
        }
        catch (UnauthorizedAccessException e)
        {
            Error.Report(e.Message);
            return false;
        }
        if (package != null && !package.IsDisposed)
        {
            if (!package.CanClose())
            {
                return false;
            }
            package.Close();
        }
        package = null;
        MainForm opened = Package;
        string folder = Path.GetDirectoryName(packageFile) + Path.DirectorySeparatorChar + packageName + StringTable.a(43727);
        opened.SetCurrentFile(Path.GetFileName(packageFile), packageFile, folder);
        bool loaded = opened.LoadFolderItems();
        opened.ExpandFirstGroup();
        if (loaded)
        {
            status.ShowFile(packageFile);
        }
        return loaded;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        if (package != null && !package.IsDisposed && !package.Visible)
        {
            package.Show(this);
        }
    }

    protected override void WndProc(ref Message m)
    {
        // When the main window is asked to close, the documents are closed first: their save
        // prompts then offer no Cancel (DocumentForm.IsLoaded).
        const int WM_CLOSE = 0x0010;
        if (m.Msg == WM_CLOSE)
        {
            SetDocumentsClosing(true);
        }
        base.WndProc(ref m);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
        if (package != null && !package.IsDisposed && !package.CanClose())
        {
            e.Cancel = true;
            SetDocumentsClosing(false);
            return;
        }
        shuttingDown = true;
        // Package documents hide themselves instead of closing (which cancels the close); with
        // the main window they go for good.
        e.Cancel = false;
        base.OnFormClosing(e);
    }

    private void SetDocumentsClosing(bool closing)
    {
        foreach (Form child in MdiChildren)
        {
            DocumentForm document = child as DocumentForm;
            if (document != null)
            {
                document.IsLoaded = closing;
            }
        }
    }

    private static bool SamePath(string a, string b)
    {
        if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
        {
            return false;
        }
        try
        {
            return string.Equals(Path.GetFullPath(a), Path.GetFullPath(b), StringComparison.OrdinalIgnoreCase);
        }
        catch (ArgumentException)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
        catch (NotSupportedException)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
        catch (PathTooLongException)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    private MenuStrip BuildMenu()
    {
        MenuStrip menu = new MenuStrip();

        ToolStripMenuItem file = new ToolStripMenuItem("&File");
        file.DropDownItems.Add("New &syntax", null, delegate { NewSyntax(); });
        file.DropDownItems.Add("&Open syntax...", null, delegate { OpenWithDialog("Syntax files (*.cs)|*.cs|All files (*.*)|*.*", OpenSyntax); });
        file.DropDownItems.Add("Open &data...", null, delegate { OpenWithDialog("Data files (*.xls;*.xlsx;*.xltx;*.csv;*.txt)|*.xls;*.xlsx;*.xltx;*.csv;*.txt|All files (*.*)|*.*", OpenData); });
        file.DropDownItems.Add("Open &package...", null, delegate { OpenWithDialog("All files (*.*)|*.*", OpenPackageFile); });
        file.DropDownItems.Add(new ToolStripSeparator());
        ToolStripMenuItem save = new ToolStripMenuItem("&Save", null, delegate { SaveActiveDocument(); });
        save.ShortcutKeys = Keys.Control | Keys.S;
        file.DropDownItems.Add(save);
        file.DropDownItems.Add("Save &as...", null, delegate { SaveActiveDocumentAs(); });
        file.DropDownItems.Add("Save pac&kage", null, delegate { Package.SaveProject(); });
        file.DropDownItems.Add("Save package as...", null, delegate { Package.SaveAs(); });
        file.DropDownItems.Add(new ToolStripSeparator());
        file.DropDownItems.Add("E&xit", null, delegate { Close(); });

        ToolStripMenuItem edit = new ToolStripMenuItem("&Edit");
        edit.DropDownItems.Add("&Undo", null, delegate { DocumentForm2 s = ActiveMdiChild as DocumentForm2; if (s != null) s.Undo(); });
        edit.DropDownItems.Add("&Redo", null, delegate { DocumentForm2 s = ActiveMdiChild as DocumentForm2; if (s != null) s.Redo(); });
        edit.DropDownItems.Add("Cu&t", null, delegate { DocumentForm2 s = ActiveMdiChild as DocumentForm2; if (s != null) s.CutText(); });
        edit.DropDownItems.Add("&Copy", null, delegate { DocumentForm2 s = ActiveMdiChild as DocumentForm2; if (s != null) s.CopyText(); });
        edit.DropDownItems.Add("&Paste", null, delegate { DocumentForm2 s = ActiveMdiChild as DocumentForm2; if (s != null) s.PasteText(); });

        ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
        tools.DropDownItems.Add("&Run / stop", null, delegate { if (IsRunning) StopRun(); else RunActiveScript(); });
        tools.DropDownItems.Add("&Options...", null, delegate { ShowOptions(); });

        ToolStripMenuItem window = new ToolStripMenuItem("&Window");
        window.DropDownItems.Add("&Package", null, delegate { Package.Show(this); Package.Activate(); });
        window.DropDownItems.Add("&Cascade", null, delegate { LayoutMdi(MdiLayout.Cascade); });
        window.DropDownItems.Add("Tile &horizontally", null, delegate { LayoutMdi(MdiLayout.TileHorizontal); });
        window.DropDownItems.Add("Tile &vertically", null, delegate { LayoutMdi(MdiLayout.TileVertical); });
        menu.MdiWindowListItem = window;

        ToolStripMenuItem help = new ToolStripMenuItem("&Help");
        help.DropDownItems.Add("&Information...", null, delegate { using (TextViewerForm viewer = new TextViewerForm()) viewer.ShowDialog(this); });
        help.DropDownItems.Add("&About...", null, delegate { using (AboutForm about = new AboutForm()) about.ShowDialog(this); });

        menu.Items.AddRange(new ToolStripItem[] { file, edit, tools, window, help });
        return menu;
    }

    private void OpenWithDialog(string filter, Action<string> open)
    {
        using (OpenFileDialog dialog = new OpenFileDialog())
        {
            dialog.Filter = filter;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                open(dialog.FileName);
            }
        }
    }

    /// <summary>Makes a new syntax window and adds it to the package.</summary>
    public DocumentForm2 NewSyntax()
    {
        DocumentForm2 form = new DocumentForm2(this);
        form.ShowAsChild();
        if (!form.Visible)
        {
            form.Dispose();
            return null;
        }
        form.RegisterInNavBar(false);
        return form;
    }

    private void OpenSyntax(string path)
    {
        OpenSyntaxFile(path);
    }

    private void OpenData(string path)
    {
        OpenDataFile(path);
    }

    private void OpenPackageFile(string path)
    {
        OpenPackage(path);
    }

    private void SaveActiveDocument()
    {
        DocumentForm document = ActiveMdiChild as DocumentForm;
        if (document != null)
        {
            document.Save();
        }
    }

    private void SaveActiveDocumentAs()
    {
        DocumentForm document = ActiveMdiChild as DocumentForm;
        if (document != null)
        {
            document.SaveAs();
        }
    }

    private void ShowOptions()
    {
        using (ExportOptionsForm options = new ExportOptionsForm())
        {
            options.LoadForEdit(settings);
            if (options.ShowDialog(this) == DialogResult.OK)
            {
                settings = options.CurrentSettings;
            }
        }
    }
}

/// <summary>The status bar: the current file on the left, the last message on the right.</summary>
public class StatusReporter
{
    private readonly ToolStripStatusLabel fileLabel;
    private readonly ToolStripStatusLabel messageLabel;

    public StatusReporter(StatusStrip strip)
    {
        fileLabel = new ToolStripStatusLabel();
        fileLabel.Spring = true;
        fileLabel.TextAlign = ContentAlignment.MiddleLeft;
        messageLabel = new ToolStripStatusLabel();
        strip.Items.Add(fileLabel);
        strip.Items.Add(messageLabel);
    }

    /// <summary>The file shown in the status bar.</summary>
    public string FileText
    {
        get { return fileLabel.Text; }
    }

    /// <summary>The message shown in the status bar.</summary>
    public string MessageText
    {
        get { return messageLabel.Text; }
    }

    /// <summary>Shows the current file.</summary>
    public void ShowFile(string path)
    {
        fileLabel.Text = path;
    }

    /// <summary>Shows a message.</summary>
    public void ShowMessage(string text)
    {
        messageLabel.Text = text;
    }
}
