/*
 * Shows one design document in an MDI child window. It reads a table file into a sample set and
 * syntax text, parses that text into a Candidate with PatternParser and a DesignModel run, then
 * fills a property tree, a combined result grid, a read-only syntax view and a style-sheet preview
 * from the result. Opening runs ShowDocument, TryLoadFromPath, AddToPackage when the host holds no
 * entry for this editor, EnsureLoaded and then LoadDesign; OnShown parses only if design is still
 * null. The isModified flag is shared by the title, the close prompt and the save methods, and
 * SaveTo clears it only once the file has been written. Each editor owns one navigation pane item,
 * kept in NavItem with the editor in its Tag, which UpdateNavBar and AddToNavBar keep in step with
 * FileName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid.Events;
using Ngene;

/// <summary>
/// File name, file path, host, current document, navigation item and IsLoaded come from
/// DocumentForm; this class adds the parsed design, its views, saving and the navigation item
/// handling.
/// </summary>
public class DesignEditorForm : DocumentForm
{
    /// <summary>
    /// 是否已经编辑
    /// </summary>
    private bool isModified;
    /// <summary>
    /// Sample data read by TryLoadFromPath and passed with syntaxText to ParseDesign.
    /// </summary>
    private SampleSet documentStore;
    /// <summary>
    /// dps引擎
    /// </summary>
    private Candidate design;
    /// <summary>
    /// 是否以只读方式打开
    /// </summary>
    private bool isReadOnly;
    /// <summary>
    /// Built in LoadDesign from the candidate and its model text, then handed to stylePanel.
    /// </summary>
    private DesignFormat designFormat;
    /// <summary>
    /// 采用的样式表名
    /// </summary>
    private string styleSheetPath = "";
    /// <summary>
    /// Created in LoadDesign; until then OnStyleSelected only updates the path and shows no
    /// preview.
    /// </summary>
    private AttributeTableBuilder tableBuilder;
    /// <summary>
    /// 当前属性设置项
    /// </summary>
    private NodeBase2 currentNode;
    /// <summary>
    /// Title text of the loaded table file, set by TryLoadFromPath and used as the syntax input to
    /// ParseDesign.
    /// </summary>
    private string syntaxText;
    /// <summary>
    /// Read-only from outside; only this class changes the flag.
    /// </summary>
    public bool IsModified
    {
        get { return isModified; }
    }

    /// <summary>
    /// Set by TryLoadFromPath when the file loads; it must hold data before ParseDesign runs.
    /// </summary>
    public SampleSet DocumentStore
    {
        get { return documentStore; }
        set { documentStore = value; }
    }

    /// <summary>
    /// 属性设置项列表
    /// </summary>
    private List<PropertyElement> propertyElements = new List<PropertyElement>();
    /// <summary>
    /// Rebuilt by BuildCombinedTable from extraTables and bound to resultGrid by
    /// RefreshGridColumns.
    /// </summary>
    private System.Data.DataTable combinedTable;
    /// <summary>
    /// Keys of the cells that OnCustomDrawCell draws in bold; only the keys are read, the values
    /// are always empty.
    /// </summary>
    private Dictionary<string, string> boldCells = new Dictionary<string, string>();
    /// <summary>
    /// 显示额外的列表
    /// </summary>
    private List<NamedDataTable> extraTables = new List<NamedDataTable>();
    /// <summary>
    /// Created and shown by ParseDesign for one model run; OnProgress and OnMessage write to it.
    /// </summary>
    private ProgressDialog progressDialog;
    /// <summary>
    /// Static, so every untitled editor in the process draws from the same counter. It only grows
    /// and is never reset.
    /// </summary>
    private static int documentCounter = 1;
    /// <summary>
    /// Disposed in Dispose when not null.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="argClass"></param>
    public DesignEditorForm(AppContext argClass) : base(argClass)
    {
        // The untitled constructor: after building the controls it picks an unused file name, sets
        // up the context menu and lists the style sheets.
        this.InitializeComponent();
        // Tries numbers from documentCounter upward until the host reports the name as not loaded.
        // For example, if names 1 and 2 are loaded and the counter is 1, it settles on 3 and
        // leaves the counter at 4.
        for (; ; )
        {
            base.FileName = StringTable.a(53372) + DesignEditorForm.documentCounter.ToString() + StringTable.a(54462);
            if (!base.Host.IsMemberLoaded(base.FileName))
            {
                // The counter moves past the chosen number, so the next untitled editor starts
                // after it.
                DesignEditorForm.documentCounter++;
                break;
            }
            DesignEditorForm.documentCounter++;
        }
        // The menu holds a single item, which OnMenuItemClick recognises by its caption. It starts
        // disabled and OnContextMenuPopup decides on each popup whether it can be used.
        this.contextMenu = new ContextMenu();
        this.contextMenu.MenuItems.Add(StringTable.a(54364), new EventHandler(this.OnMenuItemClick));
        this.ContextMenu = this.contextMenu;
        // Index 0 is the item added just above.
        this.closeMenuItem = this.ContextMenu.MenuItems[0];
        this.closeMenuItem.Enabled = false;
        this.ContextMenu.Popup += new EventHandler(this.OnContextMenuPopup);
        // 样式设计
        this.stylePanel.DesignChanged += new DesignChangedHandler(this.OnDesignChanged);
        // Each listed file-system error is reported and leaves the style list with whatever had
        // been added so far; other exception types pass to the caller.
        try
        {
            string path = Application.StartupPath;
            // Scans the style folder under the startup directory. Only files whose lower-cased
            // extension equals the fixed extension are listed, by name without extension.
            foreach (string file in Directory.GetFiles(path + Path.DirectorySeparatorChar + StringTable.a(50039)))
            {
                string extension = Path.GetExtension(file);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                if (extension.ToLower() == StringTable.a(49995))
                {
                    this.styleListBox.Items.Add(fileNameWithoutExtension);
                }
            }
            // Setting index 0 raises SelectedIndexChanged, so OnStyleSelected runs now.
            // tableBuilder is still null here, so only styleSheetPath is set.
            if (this.styleListBox.Items.Count > 0)
            {
                this.styleListBox.SelectedIndex = 0;
            }
        }
        catch (UnauthorizedAccessException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (ArgumentException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (DirectoryNotFoundException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (PathTooLongException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (IOException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (System.Security.SecurityException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (NotSupportedException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (ObjectDisposedException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
    }

    /// <summary>
    /// Constructor for a named document: the base constructor takes the file name, so no untitled
    /// name is generated. The menu and style list are set up the same way as in the other
    /// constructor.
    /// </summary>
    public DesignEditorForm(AppContext argClass, string hfilename) : base(argClass, hfilename)
    {
        this.InitializeComponent();
        this.contextMenu = new ContextMenu();
        this.contextMenu.MenuItems.Add(StringTable.a(54364), new EventHandler(this.OnMenuItemClick));
        this.ContextMenu = this.contextMenu;
        this.closeMenuItem = this.ContextMenu.MenuItems[0];
        this.closeMenuItem.Enabled = false;
        this.ContextMenu.Popup += new EventHandler(this.OnContextMenuPopup);

        this.stylePanel.DesignChanged += new DesignChangedHandler(this.OnDesignChanged);
        // Same scan and error handling as in the untitled constructor.
        try
        {
            string path = Application.StartupPath;
            foreach (string file in Directory.GetFiles(path + Path.DirectorySeparatorChar + StringTable.a(50039)))
            {
                string extension = Path.GetExtension(file);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);
                if (extension.ToLower() == StringTable.a(49995))
                {
                    this.styleListBox.Items.Add(fileNameWithoutExtension);
                }
            }
            if (this.styleListBox.Items.Count > 0)
            {
                this.styleListBox.SelectedIndex = 0;
            }
        }
        catch (UnauthorizedAccessException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (ArgumentException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (DirectoryNotFoundException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (PathTooLongException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (IOException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (System.Security.SecurityException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (NotSupportedException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
        catch (ObjectDisposedException)
        {
            Error.Report(StringTable.a(50108) + this.styleSheetPath + StringTable.a(26256));
        }
    }

    /// <summary>
    /// Menu owned by this form; closeMenuItem is its first and only item.
    /// </summary>
    private ContextMenu contextMenu;
    private MenuItem closeMenuItem;
    /// <summary>
    /// The close item is enabled when the host has no folder set, or when FindDuplicateDesign returns null for
    /// this editor. It is disabled only when a folder is set and it returns an entry.
    /// </summary>
    private void OnContextMenuPopup(object sender, EventArgs e)
    {
        if (base.Host.PackageFilePath == "")
        {
            this.closeMenuItem.Enabled = true;
            return;
        }
        if (base.Host.FindDuplicateDesign(this) != null)
        {
            this.closeMenuItem.Enabled = false;
            return;
        }
        this.closeMenuItem.Enabled = true;
    }

    /// <summary>
    /// 样式设计变更处理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="format"></param>
    private void OnDesignChanged(object sender, DesignFormat format)
    {
        // A null format from the panel is ignored and the flag stays unchanged.
        if (format != null)
        {
            // The flag is set before UpdateTitle so the title shows the modified marker, and the
            // host's t is called before the text is rewritten.
            this.isModified = true;
            this.UpdateTitle();
            base.Host.t();
            // The format's e is given the current syntax text. Its result replaces both the
            // read-only text box and the model text, so a later SaveTo writes the rewritten text.
            string text = format.e(this.syntaxTextBox.Text);
            this.syntaxTextBox.Text = text;
            this.design.Model.Text = text;
        }
    }

    private void OnMenuItemClick(object sender, EventArgs e)
    {
        // Matches on the caption text, so this comparison must use the same string as the item
        // added in the constructors.
        if (((MenuItem)sender).Text == StringTable.a(54364))
        {
            base.CurrentDocument.o();
        }
    }

    /// <summary>
    /// 重命名文档
    /// </summary>
    /// <param name="xmlFolder"></param>
    public override void Rename(string xmlFolder)
    {
        // An editor with no path is renamed in memory only: a non-empty entered name replaces
        // FileName, and UpdateNavBar(true) renames its navigation item in place.
        if (base.FilePath == null || base.FilePath == "")
        {
            string text = InputDialogHelper.ShowInputDialog(StringTable.a(53323), StringTable.a(53410), base.FileName);
            if (text != "")
            {
                base.FileName = text;
                this.UpdateNavBar(true);
            }
        }
        else
        {
            // Cuts off the final character, so a folder passed with a trailing separator such as
            // "docs" plus a separator becomes "docs"; a one-character folder becomes empty.
            if (xmlFolder != null && xmlFolder.Length >= 1)
            {
                renameDialog.InitialDirectory = xmlFolder.Substring(0, xmlFolder.Length - 1);
            }
            renameDialog.FileName = base.FileName;
            try
            {
                if (renameDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = renameDialog.FileName;
                    // The file is moved on disk first. FilePath and FileName change only if the
                    // move succeeds, so a failed move leaves the editor on the old file and
                    // reports the error.
                    FileInfo fileInfo = new FileInfo(base.FilePath);
                    fileInfo.MoveTo(fileName);
                    string filename = Path.GetFileName(fileName);
                    base.FilePath = fileName;
                    base.FileName = filename;
                    UpdateTitle();
                    UpdateNavBar(true);
                }
            }
            catch (UnauthorizedAccessException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (ArgumentException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (DirectoryNotFoundException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (PathTooLongException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (IOException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (System.Security.SecurityException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (NotSupportedException)
            {
                Error.Report(StringTable.a(55919));
            }
            catch (ObjectDisposedException)
            {
                Error.Report(StringTable.a(55919));
            }
        }
    }

    /// <summary>
    /// 显示DPS文档
    /// </summary>
    /// <param name="argdpsClass"></param>
    public void LoadDesign(Candidate argdpsClass)
    {
        // Stored first so that UpdateTitle below can use it; while design is null BuildTitle
        // returns a fixed text.
        this.design = argdpsClass;
        string s;
        // Title box text: the model label with a fixed suffix when the model is enabled, the bare
        // label otherwise, and empty when there is no label.
        if (this.design.Model.Label != null)
        {
            if (this.design.Model.IsEnabled)
            {
                s = this.design.Model.Label + StringTable.a(57215);
            }
            else
            {
                s = this.design.Model.Label;
            }
        }
        else
        {
            s = "";
        }
        this.titleTextBox.Text = s;
        this.UpdateTitle();
        // Shows the raw model text. designFormat is then set up from the same candidate and text,
        // with a, c and x called in this order, before stylePanel receives it.
        this.syntaxTextBox.Text = argdpsClass.Model.Text;
        this.designFormat = new DesignFormat();
        this.designFormat.a(argdpsClass);
        this.designFormat.c(argdpsClass.Model.Text);
        this.designFormat.x(argdpsClass);
        this.stylePanel.LoadDesign(this.designFormat);
        // This builder is what OnStyleSelected uses for the preview; before this line, choosing a
        // style only updates the path.
        this.tableBuilder = new AttributeTableBuilder(argdpsClass);
        this.Refresh();
        // The initial list is thrown away: BuildPropertyElements replaces it through the out
        // parameter with the elements to show at once.
        List<PropertyElement> list = new List<PropertyElement>();
        this.propertyElements = this.design.BuildPropertyElements(out list);
        // Subscribing before binding lets each element report later show changes to
        // SetPropertyShown.
        foreach (PropertyElement current in this.propertyElements)
        {
            current.ShowChanged += new ShowChangedEventHandler(this.SetPropertyShown);
        }
        // Bound with key and parent field names, so the tree builds its hierarchy from the flat
        // list.
        this.propertyTree.DataSource = this.propertyElements;
        this.propertyTree.KeyFieldName = StringTable.a(53426);
        this.propertyTree.ParentFieldName = StringTable.a(53391);
        // Each element from the out list is shown now. This adds its table to extraTables and
        // rebuilds the result grid once per element.
        foreach (PropertyElement current in list)
        {
            this.SetPropertyShown(true, current);
        }
    }

    /// <summary>
    /// 显示预览
    /// </summary>
    /// <param name="p"></param>
    protected void ShowPreview(string p)
    {
        // Opens a fresh document in the browser, writes p into it, and puts the same text into
        // previewTextBox so both views show the same output.
        this.previewBrowser.Navigate(StringTable.a(50019));
        this.previewBrowser.Document.OpenNew(true);
        this.previewBrowser.Document.Write(p);
        this.previewBrowser.Refresh();
        this.previewTextBox.Text = p;
    }

    /// <summary>
    /// 设置窗口标题
    /// </summary>
    protected void UpdateTitle()
    {
        this.Text = this.BuildTitle();
    }

    public string BuildTitle()
    {
        // Before a design is loaded the title is a fixed text, with no file name or marker.
        if (this.design == null)
        {
            return StringTable.a(17294);
        }
        string text;
        string enterUnit = "";
        // The terms part is added only for a model that is not condensed and whose DescribeTerms
        // is non-empty; it then also includes Format(null) between fixed separators.
        if (!this.design.Model.IsCondensed)
        {
            string enterUnit0 = this.design.DescribeTerms();
            if (enterUnit0 != "")
            {
                enterUnit = enterUnit0 + StringTable.a(13036) + this.design.Format(null) + StringTable.a(56133);
            }
        }
        // FileName is appended only when non-empty; the revision count is always shown.
        if (base.FileName == "")
        {
            text = StringTable.a(53382) + enterUnit + StringTable.a(53402) + this.design.RevisionCount.ToString();
        }
        else
        {
            text = StringTable.a(53382) + enterUnit + StringTable.a(53402) + this.design.RevisionCount.ToString() + StringTable.a(56133) + base.FileName;
        }
        // A fixed suffix marks unsaved changes; GetDisplayName adds the same suffix.
        if (isModified)
        {
            text += StringTable.a(19086);
        }
        return text;
    }

    public string GetDisplayName()
    {
        // With no path the full title serves as the display name; otherwise it is the file name
        // alone, marked when modified.
        if (base.FilePath == "")
        {
            return this.BuildTitle();
        }
        string text = base.FileName;
        if (this.isModified)
        {
            text += StringTable.a(19086);
        }
        return text;
    }

    private void OnPropertyPanelResize(object sender, EventArgs e)
    {
        // Leaves 8 pixels of margin with a floor of 200: a 150-pixel panel gives 142, which is
        // raised to 200, and a 500-pixel panel gives 492.
        int num = this.propertySplit.Panel1.Width - 8;
        if (num < 200)
        {
            num = 200;
        }
        this.propertyGrid.Width = num;
    }

    private void OnDetailPanelResize(object sender, EventArgs e)
    {
        // Same 8-pixel margin and 200-pixel floor, applied to the detail grid.
        int num = this.propertySplit.Panel2.Width - 8;
        if (num < 200)
        {
            num = 200;
        }
        this.detailGridView.Width = num;
    }

    private void ToggleCustomization(object sender, EventArgs e)
    {
        // Works as a toggle: it opens the row customization form when none exists and closes it
        // otherwise.
        if (this.propertyGrid.CustomizationForm == null)
        {
            this.propertyGrid.RowsCustomization();
            return;
        }
        this.propertyGrid.DestroyCustomization();
    }

    private void OnShowCustomization(object sender, EventArgs e)
    {
    }

    private void OnHideCustomization(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// 检查是否已被编辑过
    /// </summary>
    /// <param name="e"></param>
    private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
    {
        // A read-only editor is hidden instead of closed, unless the whole MDI parent is closing.
        if (this.isReadOnly)
        {
            if (e.CloseReason != CloseReason.MdiFormClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
        else
        {
            // A false result keeps the form open. IsLoaded chooses between the Yes/No prompt and
            // the prompt that can also cancel.
            if (!this.ConfirmDiscard(base.IsLoaded))
            {
                e.Cancel = true;
                return;
            }
            // With no package folder the host drops this editor from its list and the form closes;
            // the reset below is skipped.
            if (base.Host.PackageFilePath == "")
            {
                base.Host.RemoveDesignItem(this);
                return;
            }
            // Inside a package, an editor the host still holds is hidden rather than closed, so
            // its navigation item can show it again.
            if (base.Host.FindDuplicateDesign(this) != null)
            {
                this.Visible = false;
                e.Cancel = true;
            }
        }
        // Reached on every path except the two early returns. ConfirmDiscard has already run, so
        // any unsaved changes are let go here.
        this.isModified = false;
        this.UpdateTitle();
        base.Host.ClearEditedIfAllSaved();
    }
    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="p"></param>
    public void SetTitleText(string p)
    {
        // Writes to the status label above the detail grid, not to the window caption.
        this.statusLabel.Text = p;
    }

    private XtraTabControl tabControl;
    private XtraTabPage propertyTabPage;
    /// <summary>
    /// Read-only view of the model text; OnDesignChanged rewrites it.
    /// </summary>
    private RichTextBox syntaxTextBox;
    private XtraTabPage designTabPage;
    private XtraTabPage hiddenTabPage;
    private RichTextBox hiddenTextBox;
    private TextBox titleTextBox;
    private SaveFileDialog exportDialog;
    private SaveFileDialog reportDialog;
    /// <summary>
    /// Keeps the InitialDirectory set by SaveInFolder or SaveAs from one call to the next.
    /// </summary>
    private SaveFileDialog saveAsDialog;
    /// <summary>
    /// Shown only by Rename, and only for an editor that already has a path.
    /// </summary>
    private SaveFileDialog renameDialog;
    private XtraTabPage styleTabPage;
    private SplitContainerControl styleSplit;
    /// <summary>
    /// Filled by the constructors; a change of selection runs OnStyleSelected.
    /// </summary>
    private ListBoxControl styleListBox;
    private SplitContainerControl previewSplit;
    private WebBrowser previewBrowser;
    private RichTextBox previewTextBox;
    private System.Windows.Forms.Label styleLabel;
    /// <summary>
    /// Raises DesignChanged, which OnDesignChanged handles.
    /// </summary>
    private StylePreviewPanel stylePanel;
    private LabelControl statusLabel;
    /// <summary>
    /// Gets its table from a node's pending chart data in OnCellValueChanged.
    /// </summary>
    private System.Windows.Forms.DataGridView detailGridView;
    /// <summary>
    /// 属性列表中某一属性发生变化
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCellValueChanged(object sender, CellValueChangedEventArgs e)
    {
        // Runs only when currentNode is set and TakePendingData returns data; otherwise the detail
        // view keeps what it showed.
        if (this.currentNode != null)
        {
            ChartData chartData = this.currentNode.TakePendingData();
            if (chartData != null)
            {
                this.statusLabel.Text = chartData.name;
                // Columns are cleared before rebinding so that none from the previous table
                // remain.
                this.detailGridView.Columns.Clear();
                this.detailGridView.DataSource = chartData.table;
                foreach (DataGridViewColumn dataGridViewColumn in this.detailGridView.Columns)
                {
                    // Each column gets its all-cells preferred width plus 10 pixels, and sorting
                    // is turned off.
                    dataGridViewColumn.Width = dataGridViewColumn.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false) + 10;
                    dataGridViewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
        }
    }

    private void OnActivated(object sender, EventArgs e)
    {
        // Activation and deactivation keep the current document's active design in step with the
        // focused editor.
        base.CurrentDocument.SetActiveDesign(this);
    }

    private void OnDeactivate(object sender, EventArgs e)
    {
        base.CurrentDocument.ClearActiveDesign();
    }

    public bool IsLocked()
    {
        // A compact model counts as locked; an editor with no design yet counts as unlocked.
        if (this.design != null && this.design.Model.IsCompact)
        {
            return true;
        }
        return false;
    }

    public void ClearPending()
    {
    }

    /// <summary>
    /// 保存文档
    /// </summary>
    /// <returns></returns>
    public override string Save()
    {
        // An editor without a path goes through SaveAs. An empty result means nothing was
        // recorded, and the status bar changes only when a path comes back.
        string text = "";
        if (base.FilePath == "")
        {
            text = this.SaveAs();
        }
        else
        {
            text = this.SaveTo(base.FilePath);
        }
        if (text != "")
        {
            base.CurrentDocument.DesignStatus.ShowFile(text);
            base.CurrentDocument.DesignStatus.ShowMessage(StringTable.a(53486));
        }
        return text;
    }

    /// <summary>
    /// 保存文档
    /// <param name="string_">文件路径</param>
    /// <returns></returns>
    /// </summary>
    protected override string SaveTo(string string_)
    {
        // With no design loaded nothing is written, and the empty result tells callers the save
        // failed.
        if (this.design != null)
        {
            StreamWriter streamWriter = null;
            try
            {
                // A missing target folder is created before the file is written.
                string directoryName = Path.GetDirectoryName(string_);
                if (!Directory.Exists(directoryName))
                {
                    Directory.CreateDirectory(directoryName);
                }
                StringBuilder stringBuilder = new StringBuilder();
                // File layout: the candidate's own output first, then a fixed separator text
                // followed by the model text.
                this.design.WriteTo(stringBuilder);
                stringBuilder.Append(StringTable.a(56205) + this.design.Model.Text);
                string value = stringBuilder.ToString();
                // The writer is closed in finally, so the file is released both on success and on
                // every caught error. Each caught error returns empty and leaves isModified set.
                streamWriter = new StreamWriter(string_);
                streamWriter.Write(value);
            }
            catch (UnauthorizedAccessException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (ArgumentException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (DirectoryNotFoundException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (PathTooLongException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (IOException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (System.Security.SecurityException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (NotSupportedException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            catch (ObjectDisposedException)
            {
                Error.Report(StringTable.a(53475) + string_ + StringTable.a(26256));
                return "";
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }
            try
            {
                // When a package directory is set and the file's folder differs from the directory
                // part of PackageDirectory, the flag is cleared but empty is returned, so Save and
                // SaveAs do not record the path. For example, with a PackageDirectory ending in a
                // separator after "p", a file saved directly in "p" gives "p" on both sides and
                // takes the normal path below.
                if (base.Host.PackageDirectory != "" && Path.GetDirectoryName(string_) != Path.GetDirectoryName(base.Host.PackageDirectory))
                {
                    this.isModified = false;
                    this.UpdateTitle();
                    base.Host.ClearEditedIfAllSaved();
                    return "";
                }
            }
            catch (ArgumentException)
            {
                // Errors from the path comparison are reported and return empty after the file has
                // already been written.
                Error.Report(StringTable.a(53579));
                return "";
            }
            catch (PathTooLongException)
            {
                Error.Report(StringTable.a(53585));
                return "";
            }
            // Normal success: the flag is cleared, the title loses its marker, the host's
            // ClearEditedIfAllSaved runs, and the path is returned.
            this.isModified = false;
            this.UpdateTitle();
            base.Host.ClearEditedIfAllSaved();
            return string_;
        }
        return "";
    }

    /// <summary>
    /// 将文档另存为
    /// </summary>
    /// <returns></returns>
    public override string SaveAs()
    {
        string text = "";
        // The dialog opens on the current name and, when a package directory exists, in that
        // directory.
        this.saveAsDialog.FileName = base.FileName;
        if (base.Host.PackageDirectory != "")
        {
            this.saveAsDialog.InitialDirectory = base.Host.PackageDirectory;
        }
        if (this.saveAsDialog.ShowDialog() == DialogResult.OK)
        {
            text = this.saveAsDialog.FileName;
        }
        else
        {
            return text;
        }
        // A path already open in the current document is refused before anything is written.
        if (base.CurrentDocument.IsPathInUse(text))
        {
            Error.Report(StringTable.a(26256) + text + StringTable.a(53467));
            return "";
        }
        // FilePath and FileName change only when SaveTo returns a path; an empty result, including
        // the out-of-package case, leaves them as they were.
        string text2 = this.SaveTo(text);
        if (text2 != "")
        {
            base.FilePath = text2;
            try
            {
                // If this fails, the error is reported and FilePath has already been updated while
                // FileName keeps its old value.
                base.FileName = Path.GetFileName(text2);
            }
            catch (ArgumentException)
            {
                Error.Report(StringTable.a(51100));
            }
            // Called with false, so this editor's navigation item is not renamed in place.
            this.UpdateNavBar(false);
            this.UpdateTitle();
        }
        return text2;
    }

    /// <summary>
    /// 保存到指定文件夹
    /// </summary>
    /// <param name="bool_">是否另存</param>
    /// <param name="string_3">文件路径</param>
    /// <param name="string_2">文件名</param>
    internal void SaveInFolder(bool bool_, string string_3, string string_2)
    {
        // When bool_ is true, the file is written straight to folder, separator and name, with no
        // dialog and no change to FilePath. Otherwise the Save As dialog opens in that folder,
        // although SaveAs replaces the folder with the package directory whenever one is set.
        if (bool_)
        {
            this.SaveTo(string_3 + Path.DirectorySeparatorChar + string_2);
            return;
        }
        this.saveAsDialog.InitialDirectory = string_3;
        this.SaveAs();
    }

    private Candidate ParseDesign(string syntax, SampleSet data)
    {
        // Parse failures are shown in a message box and return null. A ParseException adds its
        // Detail text; any other exception gets a generic text.
        PatternParser parser = new PatternParser();
        try
        {
            parser.Parse(syntax, data, base.CurrentDocument, true, true);
        }
        catch (ParseException parseException)
        {
            System.Windows.Forms.MessageBox.Show(StringTable.a(44852) + base.FileName + StringTable.a(44829) + parseException.Detail, StringTable.a(44824), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return null;
        }
        catch (Exception)
        {
            System.Windows.Forms.MessageBox.Show(StringTable.a(44852) + base.FileName + StringTable.a(1579), StringTable.a(44824), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return null;
        }
        // Cast with as, so spec is null when the parser's spec is of another type.
        ReportOptions spec = parser.GetSpec() as ReportOptions;
        DesignNode node;
        // If the parser's first node, from b(0), is a SetupTask it is used directly; otherwise a
        // FilterStep is built from the spec and the data.
        OptimizerBase firstNode = parser.GetNode().b(0);
        if (firstNode != null && firstNode is SetupTask)
        {
            node = firstNode as SetupTask;
        }
        else
        {
            node = new FilterStep(spec, data);
        }
        // The dialog exists for this one run. OnMessage checks it for null, while OnProgress
        // writes to it directly.
        this.progressDialog = new ProgressDialog();
        this.progressDialog.b(StringTable.a(44899) + base.FileName + StringTable.a(26256));
        this.progressDialog.Show();
        // The handlers are attached after a and before d. The candidate is read from node.dmf
        // right after d returns, and only then does the dialog close.
        DesignModel model = new DesignModel();
        model.a(node);
        model.e += new MessageHandler(this.OnMessage);
        model.h += new ProgressHandler(this.OnProgress);
        model.d();
        // Callers treat a null result as a failed load and leave design unset.
        Candidate result = node.dmf;
        this.progressDialog.Close();
        return result;
    }

    private void OnProgress(object argObject, Dictionary<string, object> dictionary)
    {
        // Reads up to three optional keys; any key that is missing leaves that part of the dialog
        // unchanged.
        bool t = false;
        if (dictionary.ContainsKey(StringTable.a(44914)))
        {
            t = (bool)dictionary[StringTable.a(44914)];
        }
        // Two phase values are recognised. The first sets 25 when the flag is true and 50
        // otherwise; the second sets 50 with a message when true and 100 otherwise.
        if (dictionary.ContainsKey(StringTable.a(56505)))
        {
            string a = (string)dictionary[StringTable.a(56505)];
            if (a == StringTable.a(44876))
            {
                if (t)
                {
                    this.progressDialog.c(25);
                }
                else
                {
                    this.progressDialog.c(50);
                }
            }
            else if (a == StringTable.a(44865))
            {
                if (t)
                {
                    this.progressDialog.c(50);
                    this.progressDialog.a(StringTable.a(44886));
                }
                else
                {
                    this.progressDialog.c(100);
                }
            }
        }
        if (dictionary.ContainsKey(StringTable.a(44985)))
        {
            // A step value maps into the upper half using integer division: 40 gives 50 + 20 = 70,
            // 41 also gives 70, and 100 gives 100.
            int a2 = (int)dictionary[StringTable.a(44985)];
            double num = 50 + a2 / 2;
            this.progressDialog.c((int)num);
        }
    }

    private void OnMessage(object argObject, string message)
    {
        // Messages that arrive when there is no dialog are dropped.
        if (this.progressDialog != null)
        {
            this.progressDialog.a(message);
        }
    }

    public bool ConfirmDiscard(bool argBool)
    {
        // When argBool is true, the user is asked only Yes or No, and the result is always true.
        // When it is false, a Cancel answer, or a save that is cancelled or fails, returns false
        // so that the caller can stop.
        if (argBool)
        {
            // Yes saves; the result of the save is not checked in this branch.
            if (this.isModified)
            {
                string text = StringTable.a(44941) + base.FileName + StringTable.a(44928);
                string text2 = StringTable.a(45041);
                if (System.Windows.Forms.MessageBox.Show(text, text2, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.Save();
                }
            }
        }
        else if (this.isModified)
        {
            string text3 = StringTable.a(44941) + base.FileName + StringTable.a(45014);
            string text4 = StringTable.a(45041);
            DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(text3, text4, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                // Yes returns true only if Save produced a path; No falls through to true.
                return this.Save() != "";
            }
            else if (dialogResult == DialogResult.Cancel)
            {
                return false;
            }
        }
        return true;
    }

    protected void UpdateSelectedPath()
    {
        // With no selection (index -1) the previous path is kept.
        int selectedIndex = this.styleListBox.SelectedIndex;
        if (selectedIndex != -1)
        {
            string text = (string)this.styleListBox.Items[selectedIndex];
            string str = Application.StartupPath;
            // Built from the startup folder, the style folder, the entry name and the same
            // extension the constructors filtered on, so it points back at the listed file.
            this.styleSheetPath = str + Path.DirectorySeparatorChar + StringTable.a(50039) + Path.DirectorySeparatorChar + text + StringTable.a(49995);
        }
    }

    /// <summary>
    /// 预览
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnStyleSelected(object sender, EventArgs e)
    {
        this.UpdateSelectedPath();
        if (this.tableBuilder != null)
        {
            // The selected sheet path goes to the builder before the table is built, and the
            // result is passed to ShowPreview.
            this.tableBuilder.SetTitle(this.styleSheetPath);
            string p = this.tableBuilder.BuildTable();
            this.ShowPreview(p);
        }
    }

    /// <summary>
    /// 点击选项卡时激活窗口
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnTabMouseClick(object sender, MouseEventArgs e)
    {
        // Clicking any tab activates the window; if it was not already active, this raises
        // Activated and makes this editor the active design.
        this.Activate();
    }

    /// <summary>
    /// 窗口加载完成后开始读取文件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnShown(object sender, EventArgs e)
    {
        // Parses only when needed: a design already loaded by EnsureLoaded is kept. A failed parse
        // leaves design null and the window without content.
        if (design is null)
        {
            Candidate candidate = ParseDesign(this.syntaxText, DocumentStore);
            if (candidate is null)
            {
                return;
            }
            this.LoadDesign(candidate);
            this.UpdateTitle();
        }
    }

    public bool EnsureLoaded()
    {
        // Same parse and load as OnShown, but reports the outcome: false only when parsing fails,
        // true when a design was loaded now or was already there.
        if (design is null)
        {
            Candidate candidate = ParseDesign(syntaxText, DocumentStore);
            if (candidate is null)
            {
                return false;
            }
            LoadDesign(candidate);
            UpdateTitle();
            return true;
        }
        return true;
    }


    /// <summary>
    /// 隐藏或显示选定属性
    /// </summary>
    /// <param name="isShow"></param>
    /// <param name="node"></param>
    public void SetPropertyShown(bool isShow, PropertyElement node)
    {
        // Showing adds the node's table once per PropertyID, and hiding removes the matching
        // entry. The grid is rebuilt only when the list changed.
        if (isShow)
        {
            bool flag = false;
            foreach (NamedDataTable current in this.extraTables)
            {
                if (current.Name == node.PropertyID)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                System.Data.DataTable dataTable = null;
                // DataTable is a delegate that is invoked here; a null delegate or a null result
                // adds nothing.
                if (node != null && node.DataTable != null)
                {
                    dataTable = node.DataTable.Invoke();
                }
                if (dataTable != null)
                {
                    NamedDataTable item = new NamedDataTable
                    {
                        Table = dataTable,
                        Name = node.PropertyID
                    };
                    this.extraTables.Add(item);
                    // BuildCombinedTable must run before RefreshGridColumns, which binds
                    // combinedTable to the grid.
                    this.BuildCombinedTable(this.extraTables);
                    this.RefreshGridColumns();
                }
            }
        }
        else
        {
            NamedDataTable item2 = null;
            foreach (NamedDataTable current in this.extraTables)
            {
                if (current.Name == node.PropertyID)
                {
                    item2 = current;
                    break;
                }
            }
            if (item2 != null)
            {
                this.extraTables.Remove(item2);
                this.BuildCombinedTable(this.extraTables);
                this.RefreshGridColumns();
            }
        }
        // Runs even when nothing was added or removed, so every element with this PropertyID ends
        // up with isShow as its state.
        foreach (PropertyElement current in this.propertyElements)
        {
            if (current.PropertyID == node.PropertyID)
            {
                current.SetShow(isShow);
            }
        }
    }
    /// <summary>
    /// 更新扩展
    /// </summary>
    protected void RefreshGridColumns()
    {
        // Columns are cleared so the grid creates them again from the rebuilt table. Each is then
        // best-fitted, and the first is widened by 30%, so 100 pixels become 130.
        this.resultView.Columns.Clear();
        this.resultGrid.DataSource = this.combinedTable;
        this.resultGrid.RefreshDataSource();
        foreach (object obj in this.resultView.Columns)
        {
            DevExpress.XtraGrid.Columns.GridColumn gridColumn = (DevExpress.XtraGrid.Columns.GridColumn)obj;
            gridColumn.BestFit();
        }
        if (this.resultView.Columns.Count > 0)
        {
            this.resultView.Columns[0].Width = ((int)System.Math.Round((double)(this.resultView.Columns[0].Width * 1.3)));
        }
        this.Refresh();
    }
    /// <summary>
    /// 更新额外扩展数据
    /// </summary>
    /// <param name="list"></param>
    protected void BuildCombinedTable(List<NamedDataTable> list)
    {
        // The dictionary is replaced, so keys from the previous build never linger.
        this.boldCells = new Dictionary<string, string>();
        // The width is the largest column count among the tables: with tables of 3 and 5 columns
        // the result has 5.
        int count = 0;
        foreach (NamedDataTable current in list)
        {
            if (current.Table.Columns.Count > count)
            {
                count = current.Table.Columns.Count;
            }
        }
        System.Data.DataTable dataTable = new System.Data.DataTable(StringTable.a(44563));
        // Each column name repeats the same text one more time than the last, so all names differ.
        string columnName = StringTable.a(12882);
        for (int i = 1; i <= count; i++)
        {
            dataTable.Columns.Add(new System.Data.DataColumn(columnName, System.Type.GetType(StringTable.a(18755))));
            columnName += StringTable.a(12882);
        }
        // Counts the rows added so far, which is the row index of the next row.
        int num2 = 0;
        foreach (NamedDataTable current in list)
        {
            System.Data.DataTable dataTable_ = current.Table;
            // Each table adds a name row, a header row, one row per data row and a blank separator
            // row. For example, tables with 2 and 1 data rows fill rows 0 to 4 and 5 to 8.
            dataTable.Rows.Add(new object[] { dataTable_.TableName });
            // Only name rows are recorded. The key is a fixed text followed by the row index;
            // OnCustomDrawCell looks cells up by column index, a separator and the row handle.
            string key = StringTable.a(44648) + num2.ToString();
            // Dictionary.Add throws on a repeated key; the row index grows with every row, so each
            // key is new.
            boldCells.Add(key, "");
            num2++;
            // Rows are sized to the widest table; cells past this table's column count stay null.
            object[] array = new object[count];
            for (int i = 0; i < dataTable_.Columns.Count; i++)
            {
                System.Data.DataColumn dataColumn = dataTable_.Columns[i];
                array[i] = dataColumn.ColumnName;
            }
            dataTable.Rows.Add(array);
            num2++;
            foreach (System.Data.DataRow dataRow in dataTable_.Rows)
            {
                object[] array2 = new object[count];
                for (int i = 0; i < dataTable_.Columns.Count; i++)
                {
                    array2[i] = dataRow[i];
                }
                dataTable.Rows.Add(array2);
                num2++;
            }
            object[] array3 = new object[count];
            dataTable.Rows.Add(array3);
            num2++;
        }
        this.combinedTable = dataTable;
    }


    /// <summary>
    /// 更改显示或隐藏属性
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnShowCheckChanged(object sender, EventArgs e)
    {
        // Moves focus to the next control in tab order each time the show check box changes.
        this.Select(true, true);
    }

    /// <summary>
    /// 绘制额外扩展的区块
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
    {
        // Finds the column's position by walking resultView.Columns, then joins it with the row
        // handle to form the lookup key.
        int num = e.RowHandle;
        int num2 = 0;
        foreach (DevExpress.XtraGrid.Columns.GridColumn gridColumn in this.resultView.Columns)
        {
            if (e.Column == gridColumn)
            {
                break;
            }
            num2++;
        }
        string key = num2.ToString() + StringTable.a(18547) + num.ToString();
        if (this.boldCells.ContainsKey(key))
        {
            // A new bold font is created on every matching draw call.
            System.Drawing.Font font = new System.Drawing.Font(e.Appearance.Font, System.Drawing.FontStyle.Bold);
            e.Appearance.Font = font;
        }
    }

    /// <summary>
    /// 自定义属性列表中某一属性的编辑
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCustomNodeCellEdit(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
    {
    }

    /// <summary>
    /// 自定义属性列表中某一选项为空时的显示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
    {
        // Every display text is blanked, so the masked editor never shows its value.
        e.DisplayText = "";
    }

    /// <summary>
    /// 展开属性列表中指定的节点
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnNodesReloaded(object sender, EventArgs e)
    {
        // Expands only top-level nodes whose first cell equals a fixed text; nested nodes are not
        // checked.
        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode current in this.propertyTree.Nodes)
        {
            if ((string)current[0] == StringTable.a(26763))
            {
                current.ExpandAll();
            }
        }
    }


    /// <summary>
    /// 打开并显示文档
    /// </summary>
    /// <returns></returns>
    public override bool ShowDocument()
    {
        // Opening fails at once if the file cannot be read.
        if (this.TryLoadFromPath())
        {
            if (base.Host.FindDuplicateDesign(this) == null)
            {
                // When the host holds no entry for this editor, the document must first be saved
                // through AddToPackage. An empty result stops it from opening.
                if (this.AddToPackage() != "")
                {
                    if (this.EnsureLoaded())
                    {
                        base.Show();
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // An editor the host already holds is focused if visible; a hidden one is loaded
                // if needed and shown again.
                if (this.Visible)
                {
                    this.Focus();
                }
                else
                {
                    if (this.EnsureLoaded())
                    {
                        base.Show();
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // Reached on every successful path: the form becomes a child of the current document
            // and the status bar shows the file.
            this.MdiParent = base.CurrentDocument;
            base.CurrentDocument.DesignStatus.ShowFile(base.FilePath);
            base.CurrentDocument.DesignStatus.ShowMessage(StringTable.a(53486));
            return true;
        }
        return false;
    }

    public bool TryLoadFromPath()
    {
        // On failure the current data and syntax text are left untouched.
        TableFileSource source = new TableFileSource(base.FilePath);
        bool flag = source.Load();
        if (flag)
        {
            this.DocumentStore = source.Data;
            this.syntaxText = source.Title;
        }
        source = null;
        return flag;
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <returns></returns>
    public override string AddToPackage()
    {
        // Three cases. Inside a package with a file outside its folder, the document is saved if
        // it has no path, or else copied into the folder and the editor pointed at the copy. With
        // no package, the host records the editor and FileName is returned. A file already in the
        // package folder returns empty, which ShowDocument treats as not opened.
        string text = "";
        if (base.Host.PackageFilePath != "" && !base.Host.IsInCurrentFolder(base.FilePath))
        {
            if (base.FilePath == "")
            {
                text = this.Save();
            }
            else
            {
                // The returned copy path becomes FilePath; an empty result leaves the editor on
                // the original file.
                text = base.Host.CopyFileToFolder(base.FilePath);
                if (text != "")
                {
                    base.FilePath = text;
                    base.FileName = Path.GetFileName(text);
                    this.UpdateNavBar(false);
                }
            }
        }
        else if (base.Host.PackageFilePath == "")
        {
            base.Host.AddDesignItem(this);
            return base.FileName;
        }
        return text;
    }

    /// <summary>
    /// 记录当前文件的状态
    /// </summary>
    /// <param name="argBool"></param>
    public void UpdateNavBar(bool argBool)
    {
        bool flag = false;
        // When the item belonging to this editor already shows the current name, nothing changes.
        // With argBool set, that item is renamed in place. An item showing another editor's name
        // with this file name is taken over by this editor. If no item matches, a new one is added
        // through AddToNavBar.
        foreach (NavBarItem navBarItem in base.Host.NavigationPane.Items)
        {
            if (navBarItem == base.NavItem && navBarItem.Caption == base.FileName)
            {
                flag = true;
                break;
            }
            if (argBool && navBarItem == base.NavItem)
            {
                flag = true;
                navBarItem.Caption = base.FileName;
                navBarItem.Hint = base.FilePath;
                break;
            }
            // This branch neither sets flag nor breaks. The editor in the item's Tag is replaced
            // by a new one opened from the item's Hint, which takes over the item in the host's
            // list, and the loop goes on.
            if (navBarItem == base.NavItem && navBarItem.Caption != base.FileName)
            {
                DesignEditorForm oldForm = navBarItem.Tag as DesignEditorForm;
                DesignEditorForm newForm = new DesignEditorForm(base.CurrentDocument, navBarItem.Hint);
                newForm.NavItem = oldForm.NavItem;
                base.Host.RemoveDesignItem(oldForm);
                navBarItem.Tag = newForm;
                base.Host.AddDesignItem(newForm);
            }
            // There is no break here either, so later items are still checked after the take-over.
            if (navBarItem != base.NavItem && navBarItem.Caption == base.FileName)
            {
                flag = true;
                DesignEditorForm otherForm = navBarItem.Tag as DesignEditorForm;
                base.Host.RemoveDesignItem(otherForm);
                navBarItem.Tag = this;
                base.NavItem = navBarItem;
                base.Host.AddDesignItem(this);
            }
        }
        if (!flag)
        {
            this.AddToNavBar();
        }
    }

    /// <summary>
    /// 记录当前文件状态
    /// </summary>
    public override void AddToNavBar()
    {
        // Registers with the host first, then creates the item with FileName as caption and
        // FilePath as hint, wires its click to OnNavLinkPressed, and adds it to a fixed group,
        // which is expanded.
        base.Host.AddDesignItem(this);
        base.NavItem = base.Host.NavigationPane.Items.Add();
        base.NavItem.Caption = base.FileName;
        base.NavItem.Tag = this;
        base.NavItem.Hint = base.FilePath;
        base.NavItem.LinkPressed += new NavBarLinkEventHandler(this.OnNavLinkPressed);
        base.NavItem.SmallImageIndex = 3;
        base.NavItem.LargeImageIndex = 3;
        NavBarGroup navBarGroup = base.Host.NavigationPane.Groups[StringTable.a(15529)];
        navBarGroup.ItemLinks.Add(base.NavItem);
        navBarGroup.Expanded = true;
    }
    /// <summary>
    /// 导航栏中点击后打开相应文件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnNavLinkPressed(object sender, DevExpress.XtraNavBar.NavBarLinkEventArgs e)
    {
        NavBarItem navBarItem = (NavBarItem)sender;
        // Items without a Tag are ignored.
        if (navBarItem.Tag != null)
        {
            DesignEditorForm childFrame = navBarItem.Tag as DesignEditorForm;
            // A minimized child is only restored. Otherwise ShowDocument reopens the document or
            // brings it to the front.
            if (childFrame.IsMdiChild)
            {
                if (childFrame.WindowState == FormWindowState.Minimized)
                {
                    childFrame.WindowState = FormWindowState.Normal;
                }
                else
                {
                    childFrame.ShowDocument();
                }
            }
            else
            {
                childFrame.ShowDocument();
            }
        }
    }
    /// <summary>
    /// 判断两个文档是否是相同的
    /// </summary>
    /// <param name="dimw"></param>
    /// <returns></returns>
    public bool IsSameDocument(DesignEditorForm dimw)
    {
        // Two untitled editors match on file name, ignoring case; otherwise file paths are
        // compared ignoring case, so "A.txt" matches "a.TXT". A null dimw never matches.
        if (dimw != null && base.FilePath == "" && dimw.FilePath == "")
        {
            if (base.FileName.ToLower() == dimw.FileName.ToLower())
            {
                return true;
            }
        }
        else if (dimw != null && base.FilePath.ToLower() == dimw.FilePath.ToLower())
        {
            return true;
        }
        return false;
    }

    protected override void Dispose(bool disposing)
    {
        // Designer components are disposed only when called with disposing set; the base form then
        // releases the rest.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// 设置控件
    /// </summary>
    private void InitializeComponent()
    {
        DevExpress.XtraTab.XtraTabPage syntaxTabPage;
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesignEditorForm));
        this.syntaxLayout = new DevExpress.XtraLayout.LayoutControl();
        this.titleTextBox = new System.Windows.Forms.TextBox();
        this.syntaxTextBox = new System.Windows.Forms.RichTextBox();
        this.syntaxLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
        this.titleLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        this.syntaxLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        this.tabControl = new DevExpress.XtraTab.XtraTabControl();
        this.designTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.designSplit = new DevExpress.XtraEditors.SplitContainerControl();
        this.treeLayout = new DevExpress.XtraLayout.LayoutControl();
        this.propertyTree = new DevExpress.XtraTreeList.TreeList();
        this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.orderColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.showColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
        this.showCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.stateCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.maskedTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
        this.treeLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
        this.treeLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        this.resultGrid = new DevExpress.XtraGrid.GridControl();
        this.resultView = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.propertyTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.propertySplit = new DevExpress.XtraEditors.SplitContainerControl();
        this.propertyGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
        this.propertyCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
        this.detailLayout = new DevExpress.XtraLayout.LayoutControl();
        this.statusLabel = new DevExpress.XtraEditors.LabelControl();
        this.detailGridView = new System.Windows.Forms.DataGridView();
        this.detailLayoutGroup = new DevExpress.XtraLayout.LayoutControlGroup();
        this.detailGridItem = new DevExpress.XtraLayout.LayoutControlItem();
        this.statusLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
        this.hiddenTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.hiddenTextBox = new System.Windows.Forms.RichTextBox();
        this.styleTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.stylePanel = new StylePreviewPanel();
        this.styleSplit = new DevExpress.XtraEditors.SplitContainerControl();
        this.styleLabel = new System.Windows.Forms.Label();
        this.styleListBox = new DevExpress.XtraEditors.ListBoxControl();
        this.previewSplit = new DevExpress.XtraEditors.SplitContainerControl();
        this.previewBrowser = new System.Windows.Forms.WebBrowser();
        this.previewTextBox = new System.Windows.Forms.RichTextBox();
        this.exportDialog = new System.Windows.Forms.SaveFileDialog();
        this.reportDialog = new System.Windows.Forms.SaveFileDialog();
        this.saveAsDialog = new System.Windows.Forms.SaveFileDialog();
        this.renameDialog = new System.Windows.Forms.SaveFileDialog();
        syntaxTabPage = new DevExpress.XtraTab.XtraTabPage();
        syntaxTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayout)).BeginInit();
        this.syntaxLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayoutGroup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.titleLayoutItem)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayoutItem)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
        this.tabControl.SuspendLayout();
        this.designTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.designSplit)).BeginInit();
        this.designSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.treeLayout)).BeginInit();
        this.treeLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propertyTree)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.showCheckEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.stateCheckEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.maskedTextEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.treeLayoutGroup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.treeLayoutItem)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.resultView)).BeginInit();
        this.propertyTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propertySplit)).BeginInit();
        this.propertySplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.propertyCheckEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailLayout)).BeginInit();
        this.detailLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.detailGridView)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailLayoutGroup)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailGridItem)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.statusLayoutItem)).BeginInit();
        this.hiddenTabPage.SuspendLayout();
        this.styleTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.styleSplit)).BeginInit();
        this.styleSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.styleListBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.previewSplit)).BeginInit();
        this.previewSplit.SuspendLayout();
        this.SuspendLayout();
        // 
        // xtraTabPage1
        // 
        syntaxTabPage.Controls.Add(this.syntaxLayout);
        syntaxTabPage.Margin = new System.Windows.Forms.Padding(4);
        syntaxTabPage.Name = StringTable.a(56553);
        syntaxTabPage.Size = new System.Drawing.Size(1195, 720);
        syntaxTabPage.Text = StringTable.a(57012);
        // 
        // layoutControl1
        // 
        this.syntaxLayout.Controls.Add(this.titleTextBox);
        this.syntaxLayout.Controls.Add(this.syntaxTextBox);
        this.syntaxLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.syntaxLayout.Location = new System.Drawing.Point(0, 0);
        this.syntaxLayout.Margin = new System.Windows.Forms.Padding(4);
        this.syntaxLayout.Name = StringTable.a(56411);
        this.syntaxLayout.Root = this.syntaxLayoutGroup;
        this.syntaxLayout.Size = new System.Drawing.Size(1195, 720);
        this.syntaxLayout.TabIndex = 3;
        this.syntaxLayout.Text = StringTable.a(56411);
        // 
        // textBox2
        // 
        this.titleTextBox.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.titleTextBox.Location = new System.Drawing.Point(84, 17);
        this.titleTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.titleTextBox.Name = StringTable.a(55923);
        this.titleTextBox.ReadOnly = true;
        this.titleTextBox.Size = new System.Drawing.Size(1094, 28);
        this.titleTextBox.TabIndex = 1;
        // 
        // richTextBox5
        // 
        this.syntaxTextBox.BackColor = System.Drawing.SystemColors.ControlLight;
        this.syntaxTextBox.Font = new System.Drawing.Font(StringTable.a(49897), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.syntaxTextBox.ForeColor = System.Drawing.Color.Black;
        this.syntaxTextBox.Location = new System.Drawing.Point(17, 51);
        this.syntaxTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.syntaxTextBox.Name = StringTable.a(55879);
        this.syntaxTextBox.ReadOnly = true;
        this.syntaxTextBox.Size = new System.Drawing.Size(1161, 652);
        this.syntaxTextBox.TabIndex = 0;
        this.syntaxTextBox.Text = "";
        // 
        // layoutControlGroup1
        // 
        this.syntaxLayoutGroup.CustomizationFormText = StringTable.a(56497);
        this.syntaxLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.titleLayoutItem,
        this.syntaxLayoutItem});
        this.syntaxLayoutGroup.Location = new System.Drawing.Point(0, 0);
        this.syntaxLayoutGroup.Name = StringTable.a(56497);
        this.syntaxLayoutGroup.Size = new System.Drawing.Size(1195, 720);
        this.syntaxLayoutGroup.TextVisible = false;
        // 
        // layoutControlItem1
        // 
        this.titleLayoutItem.Control = this.titleTextBox;
        this.titleLayoutItem.CustomizationFormText = StringTable.a(57286);
        this.titleLayoutItem.Location = new System.Drawing.Point(0, 0);
        this.titleLayoutItem.Name = StringTable.a(49195);
        this.titleLayoutItem.Size = new System.Drawing.Size(1167, 34);
        this.titleLayoutItem.Text = StringTable.a(57286);
        this.titleLayoutItem.TextLocation = DevExpress.Utils.Locations.Left;
        this.titleLayoutItem.TextSize = new System.Drawing.Size(64, 16);
        // 
        // layoutControlItem2
        // 
        this.syntaxLayoutItem.Control = this.syntaxTextBox;
        this.syntaxLayoutItem.CustomizationFormText = StringTable.a(49171);
        this.syntaxLayoutItem.Location = new System.Drawing.Point(0, 34);
        this.syntaxLayoutItem.Name = StringTable.a(49171);
        this.syntaxLayoutItem.Size = new System.Drawing.Size(1167, 658);
        this.syntaxLayoutItem.TextLocation = DevExpress.Utils.Locations.Left;
        this.syntaxLayoutItem.TextSize = new System.Drawing.Size(0, 0);
        this.syntaxLayoutItem.TextVisible = false;
        // 
        // xtraTabControl1
        // 
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.Location = new System.Drawing.Point(0, 0);
        this.tabControl.Margin = new System.Windows.Forms.Padding(4);
        this.tabControl.Name = StringTable.a(57068);
        this.tabControl.SelectedTabPage = this.designTabPage;
        this.tabControl.Size = new System.Drawing.Size(1203, 756);
        this.tabControl.TabIndex = 4;
        this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.designTabPage,
        this.propertyTabPage,
        syntaxTabPage,
        this.hiddenTabPage,
        this.styleTabPage});
        this.tabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnTabMouseClick);
        // 
        // xtraTabPage5
        // 
        this.designTabPage.Controls.Add(this.designSplit);
        this.designTabPage.Margin = new System.Windows.Forms.Padding(4);
        this.designTabPage.Name = StringTable.a(54114);
        this.designTabPage.Size = new System.Drawing.Size(1195, 720);
        this.designTabPage.Text = StringTable.a(55897);
        // 
        // splitContainerControl2
        // 
        this.designSplit.Dock = System.Windows.Forms.DockStyle.Fill;
        this.designSplit.Location = new System.Drawing.Point(0, 0);
        this.designSplit.Margin = new System.Windows.Forms.Padding(4);
        this.designSplit.Name = StringTable.a(56323);
        // 
        // splitContainerControl2.Panel1
        // 
        this.designSplit.Panel1.Controls.Add(this.treeLayout);
        this.designSplit.Panel1.Text = StringTable.a(50125);
        // 
        // splitContainerControl2.Panel2
        // 
        this.designSplit.Panel2.Controls.Add(this.resultGrid);
        this.designSplit.Panel2.Text = StringTable.a(50118);
        this.designSplit.Size = new System.Drawing.Size(1195, 720);
        this.designSplit.SplitterPosition = 350;
        this.designSplit.TabIndex = 0;
        this.designSplit.Text = StringTable.a(56323);
        // 
        // layoutControl1
        // 
        this.treeLayout.Controls.Add(this.propertyTree);
        this.treeLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.treeLayout.Location = new System.Drawing.Point(0, 0);
        this.treeLayout.Margin = new System.Windows.Forms.Padding(4);
        this.treeLayout.Name = StringTable.a(44645);
        this.treeLayout.Root = this.treeLayoutGroup;
        this.treeLayout.Size = new System.Drawing.Size(350, 720);
        this.treeLayout.TabIndex = 0;
        this.treeLayout.Text = StringTable.a(44645);
        // 
        // treeList1
        // 
        this.propertyTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
        this.nameColumn,
        this.orderColumn,
        this.showColumn});
        this.propertyTree.Location = new System.Drawing.Point(15, 15);
        this.propertyTree.Margin = new System.Windows.Forms.Padding(4);
        this.propertyTree.Name = StringTable.a(44662);
        this.propertyTree.OptionsBehavior.AllowIncrementalSearch = true;
        this.propertyTree.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Single;
        this.propertyTree.OptionsView.EnableAppearanceEvenRow = true;
        this.propertyTree.OptionsView.ShowHorzLines = false;
        this.propertyTree.OptionsView.ShowIndicator = false;
        this.propertyTree.OptionsView.ShowVertLines = false;
        this.propertyTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.showCheckEdit,
        this.stateCheckEdit,
        this.maskedTextEdit});
        this.propertyTree.Size = new System.Drawing.Size(320, 690);
        this.propertyTree.TabIndex = 4;
        this.propertyTree.CustomNodeCellEdit += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(this.OnCustomNodeCellEdit);
        this.propertyTree.NodesReloaded += new System.EventHandler(this.OnNodesReloaded);
        // 
        // treeListColumn1
        // 
        this.nameColumn.Caption = StringTable.a(44611);
        this.nameColumn.FieldName = StringTable.a(44611);
        this.nameColumn.MinWidth = 46;
        this.nameColumn.Name = StringTable.a(44611);
        this.nameColumn.OptionsColumn.AllowEdit = false;
        this.nameColumn.OptionsColumn.AllowFocus = false;
        this.nameColumn.OptionsColumn.AllowMove = false;
        this.nameColumn.OptionsColumn.AllowSort = false;
        this.nameColumn.OptionsColumn.ReadOnly = true;
        this.nameColumn.Visible = true;
        this.nameColumn.VisibleIndex = 0;
        this.nameColumn.Width = 293;
        // 
        // treeListColumn2
        // 
        this.orderColumn.Caption = StringTable.a(44634);
        this.orderColumn.FieldName = StringTable.a(44634);
        this.orderColumn.Name = StringTable.a(44634);
        this.orderColumn.OptionsColumn.AllowSort = false;
        this.orderColumn.SortOrder = System.Windows.Forms.SortOrder.Ascending;
        this.orderColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
        // 
        // treeListColumn3
        // 
        this.showColumn.Caption = StringTable.a(44628);
        this.showColumn.ColumnEdit = this.showCheckEdit;
        this.showColumn.FieldName = StringTable.a(44628);
        this.showColumn.Name = StringTable.a(44719);
        this.showColumn.OptionsColumn.AllowSort = false;
        this.showColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
        this.showColumn.Visible = true;
        this.showColumn.VisibleIndex = 1;
        this.showColumn.Width = 39;
        // 
        // repositoryItemCheckEdit1
        // 
        this.showCheckEdit.AutoHeight = false;
        this.showCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.showCheckEdit.Name = StringTable.a(44713);
        this.showCheckEdit.CheckedChanged += new System.EventHandler(this.OnShowCheckChanged);
        // 
        // repositoryItemCheckEdit2
        // 
        this.stateCheckEdit.AllowGrayed = true;
        this.stateCheckEdit.AutoHeight = false;
        this.stateCheckEdit.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Standard;
        this.stateCheckEdit.Name = StringTable.a(44728);
        this.stateCheckEdit.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
        this.stateCheckEdit.ReadOnly = true;
        this.stateCheckEdit.ValueGrayed = false;
        this.stateCheckEdit.ValueUnchecked = StringTable.a(44679);
        // 
        // repositoryItemTextEdit2
        // 
        this.maskedTextEdit.AllowFocused = false;
        this.maskedTextEdit.AutoHeight = false;
        this.maskedTextEdit.Name = StringTable.a(44673);
        this.maskedTextEdit.PasswordChar = '*';
        this.maskedTextEdit.ReadOnly = true;
        this.maskedTextEdit.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.OnCustomDisplayText);
        // 
        // layoutControlGroup1
        // 
        this.treeLayoutGroup.CustomizationFormText = StringTable.a(44780);
        this.treeLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.treeLayoutItem});
        this.treeLayoutGroup.Location = new System.Drawing.Point(0, 0);
        this.treeLayoutGroup.Name = StringTable.a(44780);
        this.treeLayoutGroup.Size = new System.Drawing.Size(350, 720);
        this.treeLayoutGroup.TextVisible = false;
        // 
        // layoutControlItem3
        // 
        this.treeLayoutItem.Control = this.propertyTree;
        this.treeLayoutItem.CustomizationFormText = StringTable.a(44792);
        this.treeLayoutItem.Location = new System.Drawing.Point(0, 0);
        this.treeLayoutItem.Name = StringTable.a(49282);
        this.treeLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(1, 1, 1, 1);
        this.treeLayoutItem.Size = new System.Drawing.Size(322, 692);
        this.treeLayoutItem.Text = StringTable.a(44738);
        this.treeLayoutItem.TextLocation = DevExpress.Utils.Locations.Top;
        this.treeLayoutItem.TextSize = new System.Drawing.Size(0, 0);
        this.treeLayoutItem.TextVisible = false;
        // 
        // gridControl1
        // 
        this.resultGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.resultGrid.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(4);
        this.resultGrid.Location = new System.Drawing.Point(0, 0);
        this.resultGrid.MainView = this.resultView;
        this.resultGrid.Margin = new System.Windows.Forms.Padding(4);
        this.resultGrid.Name = StringTable.a(44333);
        this.resultGrid.Size = new System.Drawing.Size(838, 720);
        this.resultGrid.TabIndex = 5;
        this.resultGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.resultView});
        // 
        // gridView1
        // 
        this.resultView.GridControl = this.resultGrid;
        this.resultView.Name = StringTable.a(44322);
        this.resultView.OptionsBehavior.Editable = false;
        this.resultView.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.OnCustomDrawCell);
        this.resultView.OptionsCustomization.AllowColumnMoving = false;
        this.resultView.OptionsCustomization.AllowFilter = false;
        this.resultView.OptionsCustomization.AllowGroup = false;
        this.resultView.OptionsCustomization.AllowSort = false;
        this.resultView.OptionsFilter.AllowColumnMRUFilterList = false;
        this.resultView.OptionsFilter.AllowFilterEditor = false;
        this.resultView.OptionsFilter.AllowMRUFilterList = false;
        this.resultView.OptionsHint.ShowColumnHeaderHints = false;
        this.resultView.OptionsMenu.EnableColumnMenu = false;
        this.resultView.OptionsMenu.EnableFooterMenu = false;
        this.resultView.OptionsMenu.EnableGroupPanelMenu = false;
        this.resultView.OptionsSelection.MultiSelect = true;
        this.resultView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
        this.resultView.OptionsView.BestFitMaxRowCount = 200;
        this.resultView.OptionsView.ColumnAutoWidth = false;
        this.resultView.OptionsView.ShowGroupPanel = false;
        this.resultView.OptionsView.ShowIndicator = false;
        // 
        // xtraTabPage3
        // 
        this.propertyTabPage.Controls.Add(this.propertySplit);
        this.propertyTabPage.Margin = new System.Windows.Forms.Padding(4);
        this.propertyTabPage.Name = StringTable.a(56354);
        this.propertyTabPage.PageVisible = false;
        this.propertyTabPage.Size = new System.Drawing.Size(1195, 720);
        this.propertyTabPage.Text = StringTable.a(44344);
        // 
        // splitContainerControl1
        // 
        this.propertySplit.Dock = System.Windows.Forms.DockStyle.Fill;
        this.propertySplit.Location = new System.Drawing.Point(0, 0);
        this.propertySplit.Margin = new System.Windows.Forms.Padding(4);
        this.propertySplit.Name = StringTable.a(56946);
        // 
        // splitContainerControl1.Panel1
        // 
        this.propertySplit.Panel1.Controls.Add(this.propertyGrid);
        this.propertySplit.Panel1.Text = StringTable.a(56846);
        this.propertySplit.Panel1.Resize += new System.EventHandler(this.OnPropertyPanelResize);
        // 
        // splitContainerControl1.Panel2
        // 
        this.propertySplit.Panel2.Controls.Add(this.detailLayout);
        this.propertySplit.Panel2.Text = StringTable.a(56848);
        this.propertySplit.Panel2.Resize += new System.EventHandler(this.OnDetailPanelResize);
        this.propertySplit.Size = new System.Drawing.Size(1195, 720);
        this.propertySplit.SplitterPosition = 344;
        this.propertySplit.TabIndex = 0;
        this.propertySplit.Text = StringTable.a(56946);
        // 
        // propertyGridControl1
        // 
        this.propertyGrid.Appearance.Category.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(226)))), ((int)(((byte)(216)))));
        this.propertyGrid.Appearance.Category.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(197)))), ((int)(((byte)(180)))));
        this.propertyGrid.Appearance.Category.Font = new System.Drawing.Font(StringTable.a(8789), 8F, System.Drawing.FontStyle.Bold);
        this.propertyGrid.Appearance.Category.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.Category.Options.UseBackColor = true;
        this.propertyGrid.Appearance.Category.Options.UseBorderColor = true;
        this.propertyGrid.Appearance.Category.Options.UseFont = true;
        this.propertyGrid.Appearance.Category.Options.UseForeColor = true;
        this.propertyGrid.Appearance.CategoryExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(209)))), ((int)(((byte)(188)))));
        this.propertyGrid.Appearance.CategoryExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(178)))), ((int)(((byte)(209)))), ((int)(((byte)(188)))));
        this.propertyGrid.Appearance.CategoryExpandButton.Options.UseBackColor = true;
        this.propertyGrid.Appearance.CategoryExpandButton.Options.UseBorderColor = true;
        this.propertyGrid.Appearance.DisabledRecordValue.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.DisabledRecordValue.Options.UseForeColor = true;
        this.propertyGrid.Appearance.Empty.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(244)))), ((int)(((byte)(236)))));
        this.propertyGrid.Appearance.Empty.BackColor2 = System.Drawing.Color.White;
        this.propertyGrid.Appearance.Empty.Options.UseBackColor = true;
        this.propertyGrid.Appearance.ExpandButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(220)))), ((int)(((byte)(204)))));
        this.propertyGrid.Appearance.ExpandButton.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(220)))), ((int)(((byte)(204)))));
        this.propertyGrid.Appearance.ExpandButton.Options.UseBackColor = true;
        this.propertyGrid.Appearance.ExpandButton.Options.UseBorderColor = true;
        this.propertyGrid.Appearance.FocusedCell.BackColor = System.Drawing.Color.White;
        this.propertyGrid.Appearance.FocusedCell.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.FocusedCell.Options.UseBackColor = true;
        this.propertyGrid.Appearance.FocusedCell.Options.UseForeColor = true;
        this.propertyGrid.Appearance.FocusedCell.Options.UseTextOptions = true;
        this.propertyGrid.Appearance.FocusedCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
        this.propertyGrid.Appearance.FocusedRecord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(247)))), ((int)(((byte)(240)))));
        this.propertyGrid.Appearance.FocusedRecord.Options.UseBackColor = true;
        this.propertyGrid.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(171)))), ((int)(((byte)(177)))));
        this.propertyGrid.Appearance.FocusedRow.ForeColor = System.Drawing.Color.White;
        this.propertyGrid.Appearance.FocusedRow.Options.UseBackColor = true;
        this.propertyGrid.Appearance.FocusedRow.Options.UseForeColor = true;
        this.propertyGrid.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(186)))), ((int)(((byte)(211)))), ((int)(((byte)(215)))));
        this.propertyGrid.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(104)))), ((int)(((byte)(130)))), ((int)(((byte)(134)))));
        this.propertyGrid.Appearance.HideSelectionRow.Options.UseBackColor = true;
        this.propertyGrid.Appearance.HideSelectionRow.Options.UseForeColor = true;
        this.propertyGrid.Appearance.HorzLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(197)))), ((int)(((byte)(180)))));
        this.propertyGrid.Appearance.HorzLine.Options.UseBackColor = true;
        this.propertyGrid.Appearance.ReadOnlyRecordValue.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.ReadOnlyRecordValue.Options.UseForeColor = true;
        this.propertyGrid.Appearance.ReadOnlyRow.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.ReadOnlyRow.Options.UseForeColor = true;
        this.propertyGrid.Appearance.RecordValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(244)))), ((int)(((byte)(236)))));
        this.propertyGrid.Appearance.RecordValue.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.RecordValue.Options.UseBackColor = true;
        this.propertyGrid.Appearance.RecordValue.Options.UseForeColor = true;
        this.propertyGrid.Appearance.RowHeaderPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
        this.propertyGrid.Appearance.RowHeaderPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(234)))), ((int)(((byte)(221)))));
        this.propertyGrid.Appearance.RowHeaderPanel.ForeColor = System.Drawing.Color.Black;
        this.propertyGrid.Appearance.RowHeaderPanel.Options.UseBackColor = true;
        this.propertyGrid.Appearance.RowHeaderPanel.Options.UseBorderColor = true;
        this.propertyGrid.Appearance.RowHeaderPanel.Options.UseForeColor = true;
        this.propertyGrid.Appearance.VertLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(172)))), ((int)(((byte)(197)))), ((int)(((byte)(180)))));
        this.propertyGrid.Appearance.VertLine.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(136)))), ((int)(((byte)(122)))));
        this.propertyGrid.Appearance.VertLine.Options.UseBackColor = true;
        this.propertyGrid.Appearance.VertLine.Options.UseBorderColor = true;
        this.propertyGrid.DefaultEditors.AddRange(new DevExpress.XtraVerticalGrid.Rows.DefaultEditor[] {
        new DevExpress.XtraVerticalGrid.Rows.DefaultEditor(typeof(bool), this.propertyCheckEdit)});
        this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        this.propertyGrid.Location = new System.Drawing.Point(0, 0);
        this.propertyGrid.Margin = new System.Windows.Forms.Padding(4);
        this.propertyGrid.Name = StringTable.a(55982);
        this.propertyGrid.OptionsBehavior.ResizeRowHeaders = false;
        this.propertyGrid.OptionsView.ShowRootCategories = false;
        this.propertyGrid.OptionsView.ShowVertLines = false;
        this.propertyGrid.RecordWidth = 70;
        this.propertyGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.propertyCheckEdit});
        this.propertyGrid.RowHeaderWidth = 130;
        this.propertyGrid.Size = new System.Drawing.Size(344, 720);
        this.propertyGrid.TabIndex = 1;
        this.propertyGrid.TreeButtonStyle = DevExpress.XtraVerticalGrid.TreeButtonStyle.ExplorerBar;
        this.propertyGrid.CellValueChanged += new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler(this.OnCellValueChanged);
        this.propertyGrid.ShowCustomizationForm += new System.EventHandler(this.OnShowCustomization);
        this.propertyGrid.HideCustomizationForm += new System.EventHandler(this.OnHideCustomization);
        // 
        // repositoryItemCheckEdit3
        // 
        this.propertyCheckEdit.AutoHeight = false;
        this.propertyCheckEdit.Name = StringTable.a(55995);
        // 
        // layoutControl2
        // 
        this.detailLayout.Controls.Add(this.statusLabel);
        this.detailLayout.Controls.Add(this.detailGridView);
        this.detailLayout.Dock = System.Windows.Forms.DockStyle.Fill;
        this.detailLayout.Location = new System.Drawing.Point(0, 0);
        this.detailLayout.Margin = new System.Windows.Forms.Padding(4);
        this.detailLayout.Name = StringTable.a(44295);
        this.detailLayout.Root = this.detailLayoutGroup;
        this.detailLayout.Size = new System.Drawing.Size(844, 720);
        this.detailLayout.TabIndex = 7;
        this.detailLayout.Text = StringTable.a(44295);
        // 
        // labelControl1
        // 
        this.statusLabel.Appearance.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F, System.Drawing.FontStyle.Bold);
        this.statusLabel.Appearance.Options.UseFont = true;
        this.statusLabel.Location = new System.Drawing.Point(17, 17);
        this.statusLabel.Margin = new System.Windows.Forms.Padding(4);
        this.statusLabel.Name = StringTable.a(56058);
        this.statusLabel.Size = new System.Drawing.Size(810, 18);
        this.statusLabel.StyleController = this.detailLayout;
        this.statusLabel.TabIndex = 3;
        // 
        // dataGridView1
        // 
        this.detailGridView.AllowUserToAddRows = false;
        this.detailGridView.AllowUserToDeleteRows = false;
        this.detailGridView.BackgroundColor = System.Drawing.SystemColors.Control;
        this.detailGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
        this.detailGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.detailGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
        this.detailGridView.Location = new System.Drawing.Point(17, 41);
        this.detailGridView.Margin = new System.Windows.Forms.Padding(4);
        this.detailGridView.Name = StringTable.a(56000);
        this.detailGridView.ReadOnly = true;
        this.detailGridView.RowHeadersVisible = false;
        this.detailGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
        this.detailGridView.Size = new System.Drawing.Size(810, 662);
        this.detailGridView.TabIndex = 6;
        // 
        // layoutControlGroup2
        // 
        this.detailLayoutGroup.CustomizationFormText = StringTable.a(44312);
        this.detailLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.detailGridItem,
        this.statusLayoutItem});
        this.detailLayoutGroup.Location = new System.Drawing.Point(0, 0);
        this.detailLayoutGroup.Name = StringTable.a(44312);
        this.detailLayoutGroup.Size = new System.Drawing.Size(844, 720);
        this.detailLayoutGroup.TextVisible = false;
        // 
        // layoutControlItem4
        // 
        this.detailGridItem.Control = this.detailGridView;
        this.detailGridItem.CustomizationFormText = StringTable.a(44388);
        this.detailGridItem.Location = new System.Drawing.Point(0, 24);
        this.detailGridItem.Name = StringTable.a(44388);
        this.detailGridItem.Size = new System.Drawing.Size(816, 668);
        this.detailGridItem.TextLocation = DevExpress.Utils.Locations.Left;
        this.detailGridItem.TextSize = new System.Drawing.Size(0, 0);
        this.detailGridItem.TextVisible = false;
        // 
        // layoutControlItem5
        // 
        this.statusLayoutItem.Control = this.statusLabel;
        this.statusLayoutItem.CustomizationFormText = StringTable.a(49333);
        this.statusLayoutItem.Location = new System.Drawing.Point(0, 0);
        this.statusLayoutItem.Name = StringTable.a(49333);
        this.statusLayoutItem.Size = new System.Drawing.Size(816, 24);
        this.statusLayoutItem.TextLocation = DevExpress.Utils.Locations.Left;
        this.statusLayoutItem.TextSize = new System.Drawing.Size(0, 0);
        this.statusLayoutItem.TextVisible = false;
        // 
        // xtraTabPage2
        // 
        this.hiddenTabPage.Controls.Add(this.hiddenTextBox);
        this.hiddenTabPage.Margin = new System.Windows.Forms.Padding(4);
        this.hiddenTabPage.Name = StringTable.a(44401);
        this.hiddenTabPage.PageVisible = false;
        this.hiddenTabPage.Size = new System.Drawing.Size(1195, 720);
        this.hiddenTabPage.Text = StringTable.a(44383);
        // 
        // richTextBox3
        // 
        this.hiddenTextBox.BackColor = System.Drawing.Color.White;
        this.hiddenTextBox.Font = new System.Drawing.Font(StringTable.a(49897), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.hiddenTextBox.ForeColor = System.Drawing.Color.Black;
        this.hiddenTextBox.Location = new System.Drawing.Point(4, 4);
        this.hiddenTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.hiddenTextBox.Name = StringTable.a(44461);
        this.hiddenTextBox.ReadOnly = true;
        this.hiddenTextBox.Size = new System.Drawing.Size(1185, 713);
        this.hiddenTextBox.TabIndex = 1;
        this.hiddenTextBox.Text = "";
        // 
        // xtraTabPage6
        // 
        this.styleTabPage.Controls.Add(this.stylePanel);
        this.styleTabPage.Controls.Add(this.styleSplit);
        this.styleTabPage.Margin = new System.Windows.Forms.Padding(4);
        this.styleTabPage.Name = StringTable.a(44475);
        this.styleTabPage.Size = new System.Drawing.Size(1195, 720);
        this.styleTabPage.Text = StringTable.a(44420);
        // 
        // dpsDescribe1
        // 
        this.stylePanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this.stylePanel.Design = null;
        this.stylePanel.Location = new System.Drawing.Point(0, 0);
        this.stylePanel.Margin = new System.Windows.Forms.Padding(5);
        this.stylePanel.Name = StringTable.a(44432);
        this.stylePanel.Size = new System.Drawing.Size(1195, 720);
        this.stylePanel.TabIndex = 1;
        // 
        // splitContainerControl3
        // 
        this.styleSplit.Location = new System.Drawing.Point(205, 86);
        this.styleSplit.Margin = new System.Windows.Forms.Padding(4);
        this.styleSplit.Name = StringTable.a(50148);
        // 
        // splitContainerControl3.Panel1
        // 
        this.styleSplit.Panel1.Controls.Add(this.styleLabel);
        this.styleSplit.Panel1.Controls.Add(this.styleListBox);
        this.styleSplit.Panel1.Text = StringTable.a(50125);
        // 
        // splitContainerControl3.Panel2
        // 
        this.styleSplit.Panel2.Controls.Add(this.previewSplit);
        this.styleSplit.Panel2.Text = StringTable.a(50118);
        this.styleSplit.Size = new System.Drawing.Size(308, 199);
        this.styleSplit.SplitterPosition = 198;
        this.styleSplit.TabIndex = 0;
        this.styleSplit.Text = StringTable.a(50148);
        // 
        // label1
        // 
        this.styleLabel.AutoSize = true;
        this.styleLabel.Font = new System.Drawing.Font(StringTable.a(8789), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.styleLabel.Location = new System.Drawing.Point(12, 14);
        this.styleLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.styleLabel.Name = StringTable.a(49452);
        this.styleLabel.Size = new System.Drawing.Size(98, 19);
        this.styleLabel.TabIndex = 3;
        this.styleLabel.Text = StringTable.a(44538);
        // 
        // listBoxControl1
        // 
        this.styleListBox.Location = new System.Drawing.Point(16, 36);
        this.styleListBox.Margin = new System.Windows.Forms.Padding(4);
        this.styleListBox.Name = StringTable.a(49884);
        this.styleListBox.Size = new System.Drawing.Size(231, 277);
        this.styleListBox.TabIndex = 0;
        this.styleListBox.SelectedIndexChanged += new System.EventHandler(this.OnStyleSelected);
        // 
        // splitContainerControl4
        // 
        this.previewSplit.Dock = System.Windows.Forms.DockStyle.Fill;
        this.previewSplit.Horizontal = false;
        this.previewSplit.Location = new System.Drawing.Point(0, 0);
        this.previewSplit.Margin = new System.Windows.Forms.Padding(4);
        this.previewSplit.Name = StringTable.a(57076);
        // 
        // splitContainerControl4.Panel1
        // 
        this.previewSplit.Panel1.Controls.Add(this.previewBrowser);
        this.previewSplit.Panel1.Text = StringTable.a(50125);
        // 
        // splitContainerControl4.Panel2
        // 
        this.previewSplit.Panel2.Controls.Add(this.previewTextBox);
        this.previewSplit.Panel2.Text = StringTable.a(50118);
        this.previewSplit.Size = new System.Drawing.Size(103, 199);
        this.previewSplit.SplitterPosition = 430;
        this.previewSplit.TabIndex = 0;
        this.previewSplit.Text = StringTable.a(57076);
        // 
        // webBrowser1
        // 
        this.previewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
        this.previewBrowser.Location = new System.Drawing.Point(0, 0);
        this.previewBrowser.Margin = new System.Windows.Forms.Padding(4);
        this.previewBrowser.MinimumSize = new System.Drawing.Size(27, 25);
        this.previewBrowser.Name = StringTable.a(49313);
        this.previewBrowser.Size = new System.Drawing.Size(103, 192);
        this.previewBrowser.TabIndex = 0;
        // 
        // richTextBox2
        // 
        this.previewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this.previewTextBox.Font = new System.Drawing.Font(StringTable.a(49897), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.previewTextBox.Location = new System.Drawing.Point(0, 0);
        this.previewTextBox.Margin = new System.Windows.Forms.Padding(4);
        this.previewTextBox.Name = StringTable.a(49917);
        this.previewTextBox.Size = new System.Drawing.Size(0, 0);
        this.previewTextBox.TabIndex = 0;
        this.previewTextBox.Text = "";
        // 
        // saveFileDialog1
        // 
        this.exportDialog.DefaultExt = StringTable.a(44492);
        this.exportDialog.Filter = StringTable.a(56522);
        this.exportDialog.Title = StringTable.a(44486);
        // 
        // saveFileDialog2
        // 
        this.reportDialog.DefaultExt = StringTable.a(56526);
        this.reportDialog.Filter = StringTable.a(56522);
        this.reportDialog.Title = StringTable.a(44501);
        // 
        // saveFileDialog3
        // 
        this.saveAsDialog.DefaultExt = StringTable.a(44088);
        this.saveAsDialog.Filter = StringTable.a(44084);
        this.saveAsDialog.Title = StringTable.a(44159);
        // 
        // saveFileDialog4
        // 
        this.renameDialog.DefaultExt = StringTable.a(44088);
        this.renameDialog.Filter = StringTable.a(44084);
        this.renameDialog.Title = StringTable.a(44147);
        // 
        // Form1
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1203, 756);
        this.Controls.Add(this.tabControl);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.a(13180))));
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = StringTable.a(44101);
        this.Text = StringTable.a(44122);
        this.Activated += new System.EventHandler(this.OnActivated);
        this.Deactivate += new System.EventHandler(this.OnDeactivate);
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
        this.Shown += new System.EventHandler(this.OnShown);
        syntaxTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayout)).EndInit();
        this.syntaxLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayoutGroup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.titleLayoutItem)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.syntaxLayoutItem)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
        this.tabControl.ResumeLayout(false);
        this.designTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.designSplit)).EndInit();
        this.designSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.treeLayout)).EndInit();
        this.treeLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.propertyTree)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.showCheckEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.stateCheckEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.maskedTextEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.treeLayoutGroup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.treeLayoutItem)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.resultGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.resultView)).EndInit();
        this.propertyTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.propertySplit)).EndInit();
        this.propertySplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.propertyGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.propertyCheckEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailLayout)).EndInit();
        this.detailLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.detailGridView)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailLayoutGroup)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.detailGridItem)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.statusLayoutItem)).EndInit();
        this.hiddenTabPage.ResumeLayout(false);
        this.styleTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.styleSplit)).EndInit();
        this.styleSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.styleListBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.previewSplit)).EndInit();
        this.previewSplit.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    private DevExpress.XtraLayout.LayoutControl syntaxLayout;
    private DevExpress.XtraLayout.LayoutControlGroup syntaxLayoutGroup;
    private DevExpress.XtraLayout.LayoutControlItem titleLayoutItem;
    private DevExpress.XtraLayout.LayoutControlItem syntaxLayoutItem;
    private DevExpress.XtraEditors.SplitContainerControl propertySplit;
    /// <summary>
    /// Its CellValueChanged event runs OnCellValueChanged, and OnPropertyPanelResize sets its
    /// width.
    /// </summary>
    private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGrid;
    private DevExpress.XtraLayout.LayoutControl detailLayout;
    /// <summary>
    /// Shows combinedTable; its CustomDrawCell handler bolds the cells listed in boldCells.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView resultView;
    private DevExpress.XtraGrid.GridControl resultGrid;
    private DevExpress.XtraLayout.LayoutControlGroup detailLayoutGroup;
    private DevExpress.XtraLayout.LayoutControlItem detailGridItem;
    private DevExpress.XtraLayout.LayoutControlItem statusLayoutItem;
    private DevExpress.XtraEditors.SplitContainerControl designSplit;
    private DevExpress.XtraLayout.LayoutControl treeLayout;
    /// <summary>
    /// Bound to propertyElements in LoadDesign; OnNodesReloaded expands selected top-level nodes.
    /// </summary>
    private DevExpress.XtraTreeList.TreeList propertyTree;
    /// <summary>
    /// Editor for the show column; OnShowCheckChanged handles its changes.
    /// </summary>
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit showCheckEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit stateCheckEdit;
    /// <summary>
    /// Uses a password character, and OnCustomDisplayText blanks its text.
    /// </summary>
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit maskedTextEdit;
    private DevExpress.XtraLayout.LayoutControlGroup treeLayoutGroup;
    private DevExpress.XtraLayout.LayoutControlItem treeLayoutItem;
    private DevExpress.XtraTreeList.Columns.TreeListColumn nameColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn orderColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn showColumn;
    /// <summary>
    /// Default editor for bool rows in propertyGrid.
    /// </summary>
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit propertyCheckEdit;
}
