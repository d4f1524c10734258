using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using Ngene;

/// <summary>
/// A document window that shows one search or estimation record from the log as a text report.
/// It follows the life cycle of the other documents: AddToPackage puts it into the package,
/// ShowDocument opens and shows it, AddToNavBar makes its nav bar item, Rename renames it, Save
/// saves it and SaveAs is Save As. Saved results are plain text files with the results extension.
/// </summary>
public class ResultDocumentForm : DocumentForm
{
    private static int resultFileCounter = 1;

    private TextBox reportTextBox;
    private SaveFileDialog saveFileDialog;
    private bool modified;

    /// <summary>Makes a new, unsaved result document.</summary>
    public ResultDocumentForm(AppContext context) : base(context)
    {
        InitializeComponent();
        FileName = "Result" + resultFileCounter.ToString(CultureInfo.InvariantCulture) + StringTable.a(56184);
        resultFileCounter++;
        UpdateTitle();
    }

    /// <summary>Makes a result document for a saved results file.</summary>
    public ResultDocumentForm(AppContext context, string path) : base(context, path)
    {
        InitializeComponent();
        UpdateTitle();
    }

    /// <summary>True when the report was not saved since it was made.</summary>
    public bool IsModified
    {
        get { return modified; }
    }

    /// <summary>The report text shown.</summary>
    public string ReportText
    {
        get { return reportTextBox.Text; }
    }

    /// <summary>Shows a record: its title, method, iteration, time, log-likelihood and parameters.</summary>
    public void ShowRecord(ChoiceModel record)
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(record.Title);
        text.AppendLine();
        text.AppendLine("Method:\t" + record.MethodName);
        text.AppendLine("Iteration:\t" + record.Iteration.ToString(CultureInfo.CurrentCulture));
        text.AppendLine("Time:\t" + record.TimestampText);
        text.AppendLine("Log-likelihood:\t" + Format(record.LogLikelihood, record));
        text.AppendLine();
        text.AppendLine(record.Covariance != null ? "Parameter\tValue\tStd. error" : "Parameter\tValue");
        for (int i = 0; record.Coefficients != null && i < record.parameterCount && i < record.Coefficients.Length; i++)
        {
            string line = record.GetParameterName(i) + "\t" + Format(record.Coefficients[i], record);
            if (record.Covariance != null && i < record.Covariance.GetLength(0))
            {
                line += "\t" + Format(record.StandardError(i), record);
            }
            text.AppendLine(line);
        }
        reportTextBox.Text = text.ToString();
        modified = true;
        UpdateTitle();
    }

    // A value rounded to the record's number of decimals (all digits when the record has no design).
    private static string Format(double value, ChoiceModel record)
    {
        if (record.Design != null && record.RoundingDigits >= 0 && record.RoundingDigits <= 15)
        {
            return Math.Round(value, record.RoundingDigits).ToString(CultureInfo.CurrentCulture);
        }
        return value.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>True when both documents show the same file (or are the same unsaved document).</summary>
    public bool IsSameFile(ResultDocumentForm other)
    {
        if (other == null)
        {
            return false;
        }
        if (FilePath == "" || other.FilePath == "")
        {
            return other == this;
        }
        return FilePath.ToLower() == other.FilePath.ToLower();
    }

    /// <summary>Puts the document into the package: it is saved into the package folder when the
    /// package is saved, else it is registered as it is. Returns its path or name.</summary>
    public override string AddToPackage()
    {
        string result = "";
        if (Host.PackageFilePath != "" && !Host.IsInCurrentFolder(FilePath))
        {
            if (FilePath == "")
            {
                result = SaveTo(Path.Combine(Path.GetDirectoryName(Host.PackageDirectory), FileName));
            }
            else
            {
                result = Host.CopyFileToFolder(FilePath);
            }
            if (result != "")
            {
                FilePath = result;
                FileName = Path.GetFileName(result);
                UpdateTitle();
                SyncNavBarItem(false);
            }
        }
        else if (Host.PackageFilePath == "")
        {
            SyncNavBarItem(false);
            return FileName;
        }
        return result;
    }

    /// <summary>Opens and shows the document, reading its file when it has one.</summary>
    public override bool ShowDocument()
    {
        if (FilePath != "" && !modified && !ReadFile())
        {
            return false;
        }
        if (Visible)
        {
            Focus();
        }
        else
        {
            Show();
        }
        MdiParent = CurrentDocument;
        CurrentDocument.PackageStatus.ShowFile(FilePath != "" ? FilePath : FileName);
        return true;
    }

    /// <summary>Registers the document in the package and makes its nav bar item.</summary>
    public override void AddToNavBar()
    {
        Host.AddReportItem(this);
        NavItem = Host.NavigationPane.Items.Add();
        NavItem.Caption = FileName;
        NavItem.Tag = this;
        NavItem.Hint = FilePath;
        NavItem.LinkPressed += new NavBarLinkEventHandler(OnNavItemLinkPressed);
        NavItem.SmallImageIndex = 4;
        NavItem.LargeImageIndex = 4;
        NavBarGroup group = Host.NavigationPane.Groups[StringTable.a(36652)];
        group.ItemLinks.Add(NavItem);
        group.Visible = true;
        group.Expanded = true;
    }

    /// <summary>Renames the document: an unsaved one in memory, a saved one by moving its file.</summary>
    public override void Rename(string directory)
    {
        if (FilePath == "")
        {
            string newName = InputDialogHelper.ShowInputDialog("Rename", "Result", FileName);
            if (newName != "")
            {
                FileName = newName;
                UpdateTitle();
                SyncNavBarItem(true);
            }
            return;
        }
        if (directory != null && directory.Length >= 1)
        {
            saveFileDialog.InitialDirectory = directory.Substring(0, directory.Length - 1);
        }
        saveFileDialog.FileName = FileName;
        try
        {
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string newPath = saveFileDialog.FileName;
                new FileInfo(FilePath).MoveTo(newPath);
                FilePath = newPath;
                FileName = Path.GetFileName(newPath);
                UpdateTitle();
                SyncNavBarItem(true);
            }
        }
        catch (IOException e)
        {
            Error.Report(e.Message);
        }
        catch (UnauthorizedAccessException e)
        {
            Error.Report(e.Message);
        }
        catch (ArgumentException e)
        {
            Error.Report(e.Message);
        }
        catch (NotSupportedException e)
        {
            Error.Report(e.Message);
        }
    }

    /// <summary>Saves to the document's file, or through Save As when it has none. Returns the path.</summary>
    public override string Save()
    {
        string result = FilePath != "" ? SaveTo(FilePath) : SaveAs();
        if (result != "")
        {
            CurrentDocument.PackageStatus.ShowFile(result);
        }
        return result;
    }

    /// <summary>Save As: asks for a path and saves there. Returns the path, or "" when nothing was saved.</summary>
    public override string SaveAs()
    {
        saveFileDialog.FileName = FileName;
        if (Host.PackageDirectory != "")
        {
            saveFileDialog.InitialDirectory = Path.GetDirectoryName(Host.PackageDirectory);
        }
        if (saveFileDialog.ShowDialog() != DialogResult.OK)
        {
            return "";
        }
        string path = saveFileDialog.FileName;
        if (CurrentDocument.IsPathInUse(path))
        {
            Error.Report(StringTable.a(26256) + path + StringTable.a(56313));
            return "";
        }
        string saved = SaveTo(path);
        if (saved != "")
        {
            FilePath = saved;
            FileName = Path.GetFileName(saved);
            UpdateTitle();
            SyncNavBarItem(false);
        }
        return saved;
    }

    /// <summary>Updates the nav bar item of this document, or makes one when it has none.</summary>
    public void SyncNavBarItem(bool captionChanged)
    {
        foreach (NavBarItem item in Host.NavigationPane.Items)
        {
            if (item == NavItem)
            {
                item.Caption = FileName;
                item.Hint = FilePath;
                return;
            }
        }
        AddToNavBar();
    }

    /// <summary>Writes the report to the given path. Returns the path, or "" when it failed.</summary>
    protected override string SaveTo(string path)
    {
        try
        {
            File.WriteAllText(path, reportTextBox.Text);
        }
        catch (IOException)
        {
            Error.Report(StringTable.a(53521) + path + StringTable.a(26256));
            return "";
        }
        catch (UnauthorizedAccessException)
        {
            Error.Report(StringTable.a(53521) + path + StringTable.a(26256));
            return "";
        }
        catch (ArgumentException)
        {
            Error.Report(StringTable.a(53521) + path + StringTable.a(26256));
            return "";
        }
        catch (NotSupportedException)
        {
            Error.Report(StringTable.a(53521) + path + StringTable.a(26256));
            return "";
        }
        catch (System.Security.SecurityException)
        {
            Error.Report(StringTable.a(53521) + path + StringTable.a(26256));
            return "";
        }
        modified = false;
        UpdateTitle();
        Host.ClearEditedIfAllSaved();
        return path;
    }

    private bool ReadFile()
    {
        try
        {
            reportTextBox.Text = File.ReadAllText(FilePath);
        }
        catch (IOException)
        {
            Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (UnauthorizedAccessException)
        {
            Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (ArgumentException)
        {
            Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (NotSupportedException)
        {
            Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        catch (System.Security.SecurityException)
        {
            Error.Report(StringTable.a(77388) + FilePath + StringTable.a(26256));
            return false;
        }
        modified = false;
        UpdateTitle();
        return true;
    }

    private void UpdateTitle()
    {
        Text = FileName + (modified ? " *" : "");
    }

    private void OnNavItemLinkPressed(object sender, NavBarLinkEventArgs e)
    {
        NavBarItem item = (NavBarItem)sender;
        ResultDocumentForm form = item.Tag as ResultDocumentForm;
        if (form == null)
        {
            return;
        }
        if (form.IsMdiChild && form.WindowState == FormWindowState.Minimized)
        {
            form.WindowState = FormWindowState.Normal;
            return;
        }
        form.ShowDocument();
    }

    /// <summary>A document of the package is hidden instead of closed, so its nav item can show it again.</summary>
    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
        if (Host != null && !Host.IsDisposed && Host.FindDuplicateReport(this) != null && e.CloseReason == CloseReason.UserClosing)
        {
            Visible = false;
            e.Cancel = true;
        }
    }

    private void InitializeComponent()
    {
        reportTextBox = new TextBox();
        saveFileDialog = new SaveFileDialog();
        SuspendLayout();
        reportTextBox.Dock = DockStyle.Fill;
        reportTextBox.Font = new Font(FontFamily.GenericMonospace, 9F);
        reportTextBox.Multiline = true;
        reportTextBox.ReadOnly = true;
        reportTextBox.BackColor = SystemColors.Window;
        reportTextBox.ScrollBars = ScrollBars.Both;
        reportTextBox.WordWrap = false;
        reportTextBox.Name = "reportTextBox";
        saveFileDialog.DefaultExt = StringTable.a(56184);
        saveFileDialog.Filter = "All files (*.*)|*.*";
        ClientSize = new Size(800, 500);
        Controls.Add(reportTextBox);
        Name = "ResultDocumentForm";
        FormClosing += new FormClosingEventHandler(OnFormClosing);
        ResumeLayout(false);
    }
}
