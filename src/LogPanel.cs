/*
 * Shows a run's progress as one list of measurement records per session, a session index that
 * switches between those lists, a timestamped message log, a details text box and a two-field
 * header. AddSession creates a list, makes it both the one written to and the one shown, and adds
 * an index row tagged with that list. AppendRecord then writes into the newest list and may grey
 * out an earlier row. Double-clicking a record, or using the shared context menu, opens the record
 * in a ResultDocumentForm built from the Owner set by LoadFormat, so LoadFormat must run before
 * either.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraTab;

public class LogPanel : FormatEditorControl
{
    /// <summary>
    /// One list view per session, in the order AddSession created them; ShowListView hides every
    /// entry except the chosen one.
    /// </summary>
    protected List<ListView> resultViews;

    /// <summary>
    /// The list AppendRecord writes to, always the most recently added session; null until
    /// AddSession runs and after ResetViews.
    /// </summary>
    protected ListView activeListView;

    /// <summary>
    /// The visible session list, which the context-menu command reads its selection from, whichever
    /// list opened the menu.
    /// </summary>
    protected ListView shownListView;

    /// <summary>
    /// Number shown in the session index for the next session; ResetViews does not reset it, so
    /// numbering carries on after a reset.
    /// </summary>
    protected int nextPageNumber = 1;

    /// <summary>
    /// Row greyed out by the last AppendRecord; rows 1 through this index are ignored on
    /// double-click.
    /// </summary>
    protected int pinnedRowIndex = -1;

    /// <summary>
    /// Copy of the last appended record's Design.bq; -1 means no row is pinned and double-click
    /// checks are skipped.
    /// </summary>
    protected int selectedRecordIndex = -1;

    /// <summary>
    /// A single menu shared by the records list and every session list, so its handlers must work
    /// out the source list at run time.
    /// </summary>
    protected ContextMenu listContextMenu;

    private MenuItem recordMenuItem;

    private IContainer components;

    private LayoutControlGroup summaryLayoutRoot;

    private LayoutControlItem summaryCheckItem;

    private CheckEdit summaryCheckEdit;

    private LayoutControl summaryLayout;

    private TextEdit summaryThirdEdit;

    private TextEdit summarySecondEdit;

    private TextEdit summaryFirstEdit;

    private LayoutControlItem summaryFirstItem;

    private LayoutControlItem summarySecondItem;

    private LayoutControlItem summaryThirdItem;

    private XtraTabPage iterationsTabPage;

    private SplitContainerControl iterationsSplit;

    private ListView iterationsListView;

    private ColumnHeader iterationsFirstColumn;

    private ColumnHeader iterationsSecondColumn;

    private ColumnHeader iterationsThirdColumn;

    private LabelControl iterationsLabel;

    private RichTextBox iterationsTextBox;

    private XtraTabPage outputTabPage;

    private RichTextBox outputTextBox;

    private XtraTabPage chartTabPage;

    private ChartControl chartControl;

    private XtraTabControl innerTabControl;

    private XtraTabPage innerIterationsTabPage;

    private SplitContainerControl innerIterationsSplit;

    private ListView innerIterationsListView;

    private ColumnHeader innerFirstColumn;

    private ColumnHeader innerSecondColumn;

    private ColumnHeader innerThirdColumn;

    private LabelControl innerIterationsLabel;

    private RichTextBox innerIterationsTextBox;

    private XtraTabPage innerOutputTabPage;

    private RichTextBox innerOutputTextBox;

    private XtraTabPage innerChartTabPage;

    private ChartControl innerChartControl;

    private LayoutControl innerSummaryLayout;

    private CheckEdit innerSummaryCheckEdit;

    private TextEdit innerSummaryThirdEdit;

    private TextEdit innerSummarySecondEdit;

    private TextEdit innerSummaryFirstEdit;

    private LayoutControlGroup innerSummaryLayoutRoot;

    private LayoutControlItem innerSummaryCheckItem;

    private LayoutControlItem innerSummaryFirstItem;

    private LayoutControlItem innerSummarySecondItem;

    private LayoutControlItem innerSummaryThirdItem;

    private TextEdit headerSecondEdit;

    private LayoutControl headerLayout;

    private TextEdit headerFirstEdit;

    private LayoutControlGroup headerLayoutRoot;

    private LayoutControlItem headerFirstItem;

    private LayoutControlItem headerSecondItem;

    private ColumnHeader recordsThirdColumn;

    private ListView recordsListView;

    private ColumnHeader recordsFirstColumn;

    private ColumnHeader recordsSecondColumn;

    private XtraTabControl mainTabControl;

    private XtraTabPage resultsTabPage;

    private SplitContainerControl resultsSplit;

    private LabelControl messagesLabel;

    private XtraTabPage detailsTabPage;

    private RichTextBox detailsTextBox;

    private SaveFileDialog saveFileDialog;

    private LayoutControl messagesLayout;

    private LayoutControlGroup messagesLayoutRoot;

    private LayoutControlItem messagesLabelItem;

    private SplitContainerControl sessionsSplit;

    private ListView sessionsListView;

    private ColumnHeader sessionsFirstColumn;

    private ColumnHeader sessionsSecondColumn;

    private ColumnHeader recordsFourthColumn;

    private ListView messagesListView;

    private LayoutControlItem messagesListItem;

    private ColumnHeader messagesFirstColumn;

    private ColumnHeader messagesSecondColumn;

    private ColumnHeader messagesThirdColumn;

    public LogPanel()
    {
        this.InitializeComponent();
        resultViews = new List<ListView>();
        listContextMenu = new ContextMenu();
        // The handler later matches the clicked item by this same string table entry, so both must
        // use the same key.
        listContextMenu.MenuItems.Add(StringTable.a(57108), new EventHandler(this.OnMenuItemClick));
        this.recordsListView.ContextMenu = listContextMenu;
        // Kept so the popup handler can enable or disable this item for whichever list opened the
        // menu.
        recordMenuItem = this.recordsListView.ContextMenu.MenuItems[0];
        recordMenuItem.Enabled = false;
        this.recordsListView.ContextMenu.Popup += new EventHandler(this.OnContextMenuPopup);
    }

    public override void LoadFormat(AppContext context)
    {
        Owner = context;
    }

    private void OnListViewDoubleClick(object sender, EventArgs e)
    {
        // The clicked item is looked up in activeListView, so the pinned-row range check uses that
        // list's indexes.
        ListViewItem item = ((ListView)sender).SelectedItems[0];
        ChoiceModel record;
        if (selectedRecordIndex != -1)
        {
            int index = activeListView.Items.IndexOf(item);
            // Row 0 is never blocked; with pinnedRowIndex 2, double-clicks on rows 1 and 2 do
            // nothing.
            if (index > 0 && index <= pinnedRowIndex)
            {
                return;
            }
        }

        record = (ChoiceModel)item.Tag;
        // Greyed rows have their Tag cleared by AppendRecord, so this also skips them.
        if (record == null)
        {
            return;
        }

        ResultDocumentForm form = new ResultDocumentForm(Owner);
        form.ShowRecord(record);
        form.MdiParent = Owner;
        form.Show();
    }

    private void OnContextMenuPopup(object sender, EventArgs e)
    {
        // SourceControl tells which of the lists sharing this menu opened it.
        ListView sourceList = (ListView)((ContextMenu)sender).SourceControl;
        if (sourceList.SelectedItems.Count == 0)
        {
            recordMenuItem.Enabled = false;
            return;
        }

        ListViewItem selectedItem = sourceList.SelectedItems[0];
        LinkLabel linkLabel = new LinkLabel();
        // A fresh LinkLabel supplies the same DisabledLinkColor AppendRecord paints on greyed
        // rows, so an equal colour marks a row that must not be sent.
        if (selectedItem.ForeColor == linkLabel.DisabledLinkColor)
        {
            recordMenuItem.Enabled = false;
            return;
        }

        recordMenuItem.Enabled = true;
    }

    private void OnMenuItemClick(object sender, EventArgs e)
    {
        if (((MenuItem)sender).Text == StringTable.a(57108) && shownListView != null && shownListView.SelectedItems != null && shownListView.SelectedItems.Count > 0)
        {
            ChoiceModel record = (ChoiceModel)shownListView.SelectedItems[0].Tag;
            ResultDocumentForm form = new ResultDocumentForm(Owner);
            form.ShowRecord(record);
            // With no package file path, the new form's document supplies the package to add to,
            // after o() runs on it.
            if (Owner.Package.PackageFilePath == "")
            {
                form.CurrentDocument.o();
                form.Host = form.CurrentDocument.Package;
            }

            form.AddToPackage();
        }
    }

    private void OnSessionListClick(object sender, EventArgs e)
    {
        // Each session index row carries its own ListView in Tag, set by AddSession.
        ListView listView = (ListView)this.sessionsListView.SelectedItems[0].Tag;
        this.ShowListView(listView);
    }

    public override void SetTitleText(string text)
    {
        this.messagesListView.BeginUpdate();
        // Rows added here get a fixed level label from the string table, unlike LoadAttributes,
        // which uses each message's level.
        TimestampRow row = new TimestampRow(DateTime.Now, StringTable.a(13033), text);
        row.AddToListView(this.messagesListView);
        this.messagesListView.Items[this.messagesListView.Items.Count - 1].EnsureVisible();
        this.messagesListView.EndUpdate();
    }

    public override void SetChoiceText(string text)
    {
        this.detailsTextBox.Text = text;
        this.detailsTextBox.Refresh();
    }

    public override void SetStyleSheet(string text)
    {
        // The pattern is matched case-insensitively; when it matches, only the text before its
        // first match is kept.
        Regex pattern = new Regex(StringTable.a(12814), RegexOptions.IgnoreCase);
        int matchIndex = -1;
        Match match = pattern.Match(text);
        if (match.Success)
        {
            matchIndex = match.Index;
        }

        if (matchIndex == -1)
        {
            this.detailsTextBox.Text = text;
        }
        else
        {
            // After trailing whitespace is trimmed, parts[0] is everything before the first match;
            // for "abcXdef" with a pattern matching "X", the box shows "abc" plus the suffix,
            // trimmed.
            string[] parts = pattern.Split(text.TrimEnd(Array.Empty<char>()));
            this.detailsTextBox.Text = (parts[0] + StringTable.a(50683)).Trim();
        }

        this.detailsTextBox.Refresh();
    }

    public override void SetAttribute(string text, bool marked)
    {
        // A marked value gets a fixed suffix appended before it is shown.
        if (marked)
        {
            this.headerFirstEdit.Text = text + StringTable.a(57215);
            return;
        }

        this.headerFirstEdit.Text = text;
    }

    public override void RemoveAttribute(string text)
    {
        this.headerSecondEdit.Text = text;
    }

    public override string GetText()
    {
        return this.headerSecondEdit.Text;
    }

    public override void LoadAttributes(List<ParseMessage> messages)
    {
        this.messagesListView.BeginUpdate();
        for (int i = 0; i < messages.Count; i++)
        {
            ParseMessage message = messages[i];
            TimestampRow row = new TimestampRow(DateTime.Now, message.GetLevelName(), message.GetText());
            row.AddToListView(this.messagesListView);
        }

        // The guard avoids indexing an empty list when no messages exist.
        if (this.messagesListView.Items.Count > 0)
        {
            this.messagesListView.Items[this.messagesListView.Items.Count - 1].EnsureVisible();
        }

        this.messagesListView.EndUpdate();
    }

    public void AppendRecord(ChoiceModel record)
    {
        activeListView.BeginUpdate();
        MeasurementRow row = new MeasurementRow(record);
        row.AddToListView(activeListView);
        activeListView.Items[activeListView.Items.Count - 1].EnsureVisible();
        // bq counts back from the newest row; for example, 4 rows and bq 1 gives pinnedRowIndex 4
        // - 1 - 1 = 2, so the third row is greyed. With bq 3 the result is 0, and no row is
        // greyed.
        selectedRecordIndex = record.Design.bq;
        if (record.Design.bq != -1)
        {
            pinnedRowIndex = activeListView.Items.Count - record.Design.bq - 1;
            if (pinnedRowIndex > 0)
            {
                LinkLabel linkLabel = new LinkLabel();
                activeListView.Items[pinnedRowIndex].ForeColor = linkLabel.DisabledLinkColor;
                // Clearing Tag makes double-click and the context menu treat this row as having no
                // record.
                activeListView.Items[pinnedRowIndex].Tag = null;
            }
        }

        activeListView.EndUpdate();
    }

    /// <summary>
    /// Columns, the double-click handler and the shared context menu are set up per list because
    /// each session gets a fresh ListView.
    /// </summary>
    public void AddSession(string name)
    {
        ListView listView = new ListView();
        listView.AllowColumnReorder = true;
        listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        listView.FullRowSelect = true;
        listView.View = View.Details;
        listView.Columns.Add(StringTable.a(57203), 60);
        listView.Columns.Add(StringTable.a(57161), 140);
        listView.Columns.Add(StringTable.a(57156), 120);
        listView.Columns.Add(StringTable.a(9153), 100);
        listView.Columns.Add(StringTable.a(25174), 100);
        listView.DoubleClick += new EventHandler(this.OnListViewDoubleClick);
        this.sessionsSplit.Panel2.Controls.Add(listView);
        listView.ContextMenu = listContextMenu;
        resultViews.Add(listView);
        activeListView = listView;
        // The new list is shown before its index row exists, so it becomes visible without the
        // user selecting it.
        this.ShowListView(listView);
        ListViewItem item = new ListViewItem(new string[] { nextPageNumber.ToString(), name });
        item.Tag = listView;
        this.sessionsListView.Items.Insert(this.sessionsListView.Items.Count, item);
        nextPageNumber++;
    }

    /// <summary>
    /// Only the records list and message log are emptied; per-session lists and the session index
    /// are left, which is ResetViews' job.
    /// </summary>
    public void ClearAll()
    {
        this.recordsListView.Items.Clear();
        this.messagesListView.Items.Clear();
    }

    public void ResetViews()
    {
        // Each list's Tags are nulled and its items cleared before it is detached from the panel.
        foreach (ListView listView in resultViews)
        {
            foreach (ListViewItem item in listView.Items)
            {
                item.Tag = null;
            }

            listView.Items.Clear();
            this.sessionsSplit.Panel2.Controls.Remove(listView);
        }

        resultViews.Clear();
        this.sessionsListView.Items.Clear();
        // Both references are nulled, so AppendRecord must not be called again before a new
        // AddSession.
        activeListView = null;
        shownListView = null;
    }

    /// <summary>
    /// Docking to fill and hiding every other session list leaves one list visible in the panel;
    /// recordsListView is not in resultViews and stays as it is.
    /// </summary>
    protected void ShowListView(ListView listView)
    {
        shownListView = listView;
        Point origin = new Point(0, 0);
        listView.Location = origin;
        listView.Dock = DockStyle.Fill;
        listView.Show();
        listView.Visible = true;
        foreach (ListView other in resultViews)
        {
            if (other != listView)
            {
                other.Visible = false;
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style setup: every control is put in BeginInit/SuspendLayout, its properties are
    /// set, then everything is ended and resumed. Only the results and details pages go into the
    /// main tab control, and the header layout is added after it. recordsListView starts hidden
    /// with the double-click handler attached, and clicks on the session index call
    /// OnSessionListClick.
    /// </summary>
    private void InitializeComponent()
    {
        XYDiagram innerDiagram = new XYDiagram();
        Series innerSeries = new Series();
        PointSeriesLabel innerSeriesLabel = new PointSeriesLabel();
        LineSeriesView innerSeriesView = new LineSeriesView();
        SeriesPoint innerPoint1 = new SeriesPoint(1, 0.4565);
        SeriesPoint innerPoint2 = new SeriesPoint(104, 0.4232);
        SeriesPoint innerPoint3 = new SeriesPoint(156, 0.3943);
        SeriesPoint innerPoint4 = new SeriesPoint(204, 0.3908);
        SeriesPoint innerPoint5 = new SeriesPoint(301, 0.3783);
        LineSeriesView innerTemplateView = new LineSeriesView();
        XYDiagram diagram = new XYDiagram();
        Series series = new Series();
        PointSeriesLabel seriesLabel = new PointSeriesLabel();
        LineSeriesView seriesView = new LineSeriesView();
        SeriesPoint point1 = new SeriesPoint(1, 0.4565);
        SeriesPoint point2 = new SeriesPoint(104, 0.4232);
        SeriesPoint point3 = new SeriesPoint(156, 0.3943);
        SeriesPoint point4 = new SeriesPoint(204, 0.3908);
        SeriesPoint point5 = new SeriesPoint(301, 0.3783);
        LineSeriesView templateView = new LineSeriesView();
        this.summaryLayoutRoot = new LayoutControlGroup();
        this.summaryCheckItem = new LayoutControlItem();
        this.summaryCheckEdit = new CheckEdit();
        this.summaryLayout = new LayoutControl();
        this.summaryThirdEdit = new TextEdit();
        this.summarySecondEdit = new TextEdit();
        this.summaryFirstEdit = new TextEdit();
        this.summaryFirstItem = new LayoutControlItem();
        this.summarySecondItem = new LayoutControlItem();
        this.summaryThirdItem = new LayoutControlItem();
        this.iterationsTabPage = new XtraTabPage();
        this.iterationsSplit = new SplitContainerControl();
        this.iterationsListView = new ListView();
        this.iterationsFirstColumn = new ColumnHeader();
        this.iterationsSecondColumn = new ColumnHeader();
        this.iterationsThirdColumn = new ColumnHeader();
        this.iterationsLabel = new LabelControl();
        this.iterationsTextBox = new RichTextBox();
        this.outputTabPage = new XtraTabPage();
        this.outputTextBox = new RichTextBox();
        this.chartTabPage = new XtraTabPage();
        this.innerTabControl = new XtraTabControl();
        this.innerIterationsTabPage = new XtraTabPage();
        this.innerIterationsSplit = new SplitContainerControl();
        this.innerIterationsListView = new ListView();
        this.innerFirstColumn = new ColumnHeader();
        this.innerSecondColumn = new ColumnHeader();
        this.innerThirdColumn = new ColumnHeader();
        this.innerIterationsLabel = new LabelControl();
        this.innerIterationsTextBox = new RichTextBox();
        this.innerOutputTabPage = new XtraTabPage();
        this.innerOutputTextBox = new RichTextBox();
        this.innerChartTabPage = new XtraTabPage();
        this.innerChartControl = new ChartControl();
        this.innerSummaryLayout = new LayoutControl();
        this.innerSummaryCheckEdit = new CheckEdit();
        this.innerSummaryThirdEdit = new TextEdit();
        this.innerSummarySecondEdit = new TextEdit();
        this.innerSummaryFirstEdit = new TextEdit();
        this.innerSummaryLayoutRoot = new LayoutControlGroup();
        this.innerSummaryCheckItem = new LayoutControlItem();
        this.innerSummaryFirstItem = new LayoutControlItem();
        this.innerSummarySecondItem = new LayoutControlItem();
        this.innerSummaryThirdItem = new LayoutControlItem();
        this.chartControl = new ChartControl();
        this.headerSecondEdit = new TextEdit();
        this.headerLayout = new LayoutControl();
        this.headerFirstEdit = new TextEdit();
        this.headerLayoutRoot = new LayoutControlGroup();
        this.headerFirstItem = new LayoutControlItem();
        this.headerSecondItem = new LayoutControlItem();
        this.recordsThirdColumn = new ColumnHeader();
        this.recordsListView = new ListView();
        this.recordsFirstColumn = new ColumnHeader();
        this.recordsSecondColumn = new ColumnHeader();
        this.recordsFourthColumn = new ColumnHeader();
        this.mainTabControl = new XtraTabControl();
        this.resultsTabPage = new XtraTabPage();
        this.resultsSplit = new SplitContainerControl();
        this.sessionsSplit = new SplitContainerControl();
        this.sessionsListView = new ListView();
        this.sessionsFirstColumn = new ColumnHeader();
        this.sessionsSecondColumn = new ColumnHeader();
        this.messagesLayout = new LayoutControl();
        this.messagesListView = new ListView();
        this.messagesFirstColumn = new ColumnHeader();
        this.messagesSecondColumn = new ColumnHeader();
        this.messagesThirdColumn = new ColumnHeader();
        this.messagesLabel = new LabelControl();
        this.messagesLayoutRoot = new LayoutControlGroup();
        this.messagesLabelItem = new LayoutControlItem();
        this.messagesListItem = new LayoutControlItem();
        this.detailsTabPage = new XtraTabPage();
        this.detailsTextBox = new RichTextBox();
        this.saveFileDialog = new SaveFileDialog();
        ((System.ComponentModel.ISupportInitialize)this.summaryLayoutRoot).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryCheckItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryCheckEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryLayout).BeginInit();
        this.summaryLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.summaryThirdEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summarySecondEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryFirstEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryFirstItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summarySecondItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryThirdItem).BeginInit();
        this.iterationsTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.iterationsSplit).BeginInit();
        this.iterationsSplit.SuspendLayout();
        this.outputTabPage.SuspendLayout();
        this.chartTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.innerTabControl).BeginInit();
        this.innerTabControl.SuspendLayout();
        this.innerIterationsTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.innerIterationsSplit).BeginInit();
        this.innerIterationsSplit.SuspendLayout();
        this.innerOutputTabPage.SuspendLayout();
        this.innerChartTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.innerChartControl).BeginInit();
        ((System.ComponentModel.ISupportInitialize)innerDiagram).BeginInit();
        ((System.ComponentModel.ISupportInitialize)innerSeries).BeginInit();
        ((System.ComponentModel.ISupportInitialize)innerSeriesLabel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)innerSeriesView).BeginInit();
        ((System.ComponentModel.ISupportInitialize)innerTemplateView).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryLayout).BeginInit();
        this.innerSummaryLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryCheckEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryThirdEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummarySecondEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryFirstEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryLayoutRoot).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryCheckItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryFirstItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummarySecondItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryThirdItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.chartControl).BeginInit();
        ((System.ComponentModel.ISupportInitialize)diagram).BeginInit();
        ((System.ComponentModel.ISupportInitialize)series).BeginInit();
        ((System.ComponentModel.ISupportInitialize)seriesLabel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)seriesView).BeginInit();
        ((System.ComponentModel.ISupportInitialize)templateView).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.headerSecondEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.headerLayout).BeginInit();
        this.headerLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.headerFirstEdit.Properties).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.headerLayoutRoot).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.headerFirstItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.headerSecondItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.mainTabControl).BeginInit();
        this.mainTabControl.SuspendLayout();
        this.resultsTabPage.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.resultsSplit).BeginInit();
        this.resultsSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.sessionsSplit).BeginInit();
        this.sessionsSplit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.messagesLayout).BeginInit();
        this.messagesLayout.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.messagesLayoutRoot).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.messagesLabelItem).BeginInit();
        ((System.ComponentModel.ISupportInitialize)this.messagesListItem).BeginInit();
        this.detailsTabPage.SuspendLayout();
        this.SuspendLayout();
        this.summaryLayoutRoot.CustomizationFormText = StringTable.a(57153);
        this.summaryLayoutRoot.Items.AddRange(new BaseLayoutItem[] { this.summaryCheckItem, this.summaryFirstItem, this.summarySecondItem, this.summaryThirdItem });
        this.summaryLayoutRoot.Location = new Point(0, 0);
        this.summaryLayoutRoot.Name = StringTable.a(57153);
        this.summaryLayoutRoot.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summaryLayoutRoot.Size = new Size(843, 61);
        this.summaryLayoutRoot.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summaryLayoutRoot.Text = StringTable.a(57153);
        this.summaryLayoutRoot.TextVisible = false;
        this.summaryCheckItem.Control = this.summaryCheckEdit;
        this.summaryCheckItem.CustomizationFormText = StringTable.a(49208);
        this.summaryCheckItem.Location = new Point(420, 29);
        this.summaryCheckItem.Name = StringTable.a(49208);
        this.summaryCheckItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.summaryCheckItem.Size = new Size(421, 30);
        this.summaryCheckItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summaryCheckItem.Text = StringTable.a(49208);
        this.summaryCheckItem.TextSize = new Size(0, 0);
        this.summaryCheckItem.TextToControlDistance = 0;
        this.summaryCheckItem.TextVisible = false;
        this.summaryCheckEdit.Location = new Point(427, 36);
        this.summaryCheckEdit.Name = StringTable.a(57261);
        this.summaryCheckEdit.Properties.Caption = StringTable.a(57250);
        this.summaryCheckEdit.Size = new Size(410, 19);
        this.summaryCheckEdit.StyleController = this.summaryLayout;
        this.summaryCheckEdit.TabIndex = 7;
        this.summaryLayout.Controls.Add(this.summaryCheckEdit);
        this.summaryLayout.Controls.Add(this.summaryThirdEdit);
        this.summaryLayout.Controls.Add(this.summarySecondEdit);
        this.summaryLayout.Controls.Add(this.summaryFirstEdit);
        this.summaryLayout.Location = new Point(-5, 237);
        this.summaryLayout.Name = StringTable.a(49488);
        this.summaryLayout.Root = this.summaryLayoutRoot;
        this.summaryLayout.Size = new Size(860, 34);
        this.summaryLayout.TabIndex = 3;
        this.summaryLayout.Text = StringTable.a(49488);
        this.summaryThirdEdit.EditValue = StringTable.a(57224);
        this.summaryThirdEdit.Enabled = false;
        this.summaryThirdEdit.Location = new Point(76, 36);
        this.summaryThirdEdit.Name = StringTable.a(57219);
        this.summaryThirdEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.summaryThirdEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.summaryThirdEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.summaryThirdEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.summaryThirdEdit.Properties.AppearanceFocused.BackColor = Color.White;
        this.summaryThirdEdit.Properties.AppearanceFocused.ForeColor = Color.Black;
        this.summaryThirdEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.summaryThirdEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.summaryThirdEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.summaryThirdEdit.Size = new Size(340, 18);
        this.summaryThirdEdit.StyleController = this.summaryLayout;
        this.summaryThirdEdit.TabIndex = 6;
        this.summarySecondEdit.EditValue = StringTable.a(57241);
        this.summarySecondEdit.Enabled = false;
        this.summarySecondEdit.Location = new Point(496, 7);
        this.summarySecondEdit.Name = StringTable.a(57318);
        this.summarySecondEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.summarySecondEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.summarySecondEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.summarySecondEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.summarySecondEdit.Properties.AppearanceFocused.BackColor = Color.White;
        this.summarySecondEdit.Properties.AppearanceFocused.ForeColor = Color.Black;
        this.summarySecondEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.summarySecondEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.summarySecondEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.summarySecondEdit.Size = new Size(341, 18);
        this.summarySecondEdit.StyleController = this.summaryLayout;
        this.summarySecondEdit.TabIndex = 5;
        this.summaryFirstEdit.EditValue = StringTable.a(57340);
        this.summaryFirstEdit.Enabled = false;
        this.summaryFirstEdit.Location = new Point(76, 7);
        this.summaryFirstEdit.Name = StringTable.a(57328);
        this.summaryFirstEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.summaryFirstEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.summaryFirstEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.summaryFirstEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.summaryFirstEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.summaryFirstEdit.Size = new Size(340, 18);
        this.summaryFirstEdit.StyleController = this.summaryLayout;
        this.summaryFirstEdit.TabIndex = 4;
        this.summaryFirstItem.Control = this.summaryFirstEdit;
        this.summaryFirstItem.CustomizationFormText = StringTable.a(57286);
        this.summaryFirstItem.Location = new Point(0, 0);
        this.summaryFirstItem.Name = StringTable.a(49630);
        this.summaryFirstItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.summaryFirstItem.Size = new Size(420, 29);
        this.summaryFirstItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summaryFirstItem.Text = StringTable.a(57286);
        this.summaryFirstItem.TextSize = new Size(64, 20);
        this.summaryFirstItem.TextVisible = true;
        this.summarySecondItem.Control = this.summarySecondEdit;
        this.summarySecondItem.CustomizationFormText = StringTable.a(57305);
        this.summarySecondItem.Location = new Point(420, 0);
        this.summarySecondItem.Name = StringTable.a(49871);
        this.summarySecondItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.summarySecondItem.Size = new Size(421, 29);
        this.summarySecondItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summarySecondItem.Text = StringTable.a(57305);
        this.summarySecondItem.TextSize = new Size(64, 20);
        this.summarySecondItem.TextVisible = true;
        this.summaryThirdItem.Control = this.summaryThirdEdit;
        this.summaryThirdItem.CustomizationFormText = StringTable.a(56875);
        this.summaryThirdItem.Location = new Point(0, 29);
        this.summaryThirdItem.Name = StringTable.a(49195);
        this.summaryThirdItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.summaryThirdItem.Size = new Size(420, 30);
        this.summaryThirdItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.summaryThirdItem.Text = StringTable.a(56875);
        this.summaryThirdItem.TextSize = new Size(64, 20);
        this.summaryThirdItem.TextVisible = true;
        this.iterationsTabPage.Controls.Add(this.iterationsSplit);
        this.iterationsTabPage.Name = StringTable.a(56864);
        this.iterationsTabPage.Size = new Size(851, 539);
        this.iterationsTabPage.Text = StringTable.a(56883);
        this.iterationsSplit.Horizontal = false;
        this.iterationsSplit.Location = new Point(3, 3);
        this.iterationsSplit.Name = StringTable.a(50148);
        this.iterationsSplit.Panel1.Controls.Add(this.iterationsListView);
        this.iterationsSplit.Panel1.Text = StringTable.a(56846);
        this.iterationsSplit.Panel2.Controls.Add(this.iterationsLabel);
        this.iterationsSplit.Panel2.Controls.Add(this.iterationsTextBox);
        this.iterationsSplit.Panel2.Text = StringTable.a(56848);
        this.iterationsSplit.Size = new Size(854, 536);
        this.iterationsSplit.SplitterPosition = 383;
        this.iterationsSplit.TabIndex = 0;
        this.iterationsSplit.Text = StringTable.a(56946);
        this.iterationsListView.AllowColumnReorder = true;
        this.iterationsListView.Columns.AddRange(new ColumnHeader[] { this.iterationsFirstColumn, this.iterationsSecondColumn, this.iterationsThirdColumn });
        this.iterationsListView.Font = new Font(StringTable.a(8789), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.iterationsListView.FullRowSelect = true;
        this.iterationsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.iterationsListView.Location = new Point(5, 5);
        this.iterationsListView.Name = StringTable.a(56927);
        this.iterationsListView.Size = new Size(833, 369);
        this.iterationsListView.TabIndex = 2;
        this.iterationsListView.UseCompatibleStateImageBehavior = false;
        this.iterationsListView.View = View.Details;
        this.iterationsFirstColumn.Text = StringTable.a(57203);
        this.iterationsFirstColumn.Width = 85;
        this.iterationsSecondColumn.Text = StringTable.a(57161);
        this.iterationsSecondColumn.Width = 89;
        this.iterationsThirdColumn.Text = StringTable.a(23520);
        this.iterationsThirdColumn.Width = 146;
        this.iterationsLabel.Location = new Point(5, 4);
        this.iterationsLabel.Name = StringTable.a(8266);
        this.iterationsLabel.Size = new Size(31, 13);
        this.iterationsLabel.TabIndex = 1;
        this.iterationsLabel.Text = StringTable.a(56917);
        this.iterationsTextBox.Location = new Point(4, 22);
        this.iterationsTextBox.Name = StringTable.a(57006);
        this.iterationsTextBox.Size = new Size(834, 117);
        this.iterationsTextBox.TabIndex = 0;
        this.iterationsTextBox.Text = "";
        this.outputTabPage.Controls.Add(this.outputTextBox);
        this.outputTabPage.Name = StringTable.a(56993);
        this.outputTabPage.Size = new Size(851, 539);
        this.outputTabPage.Text = StringTable.a(57012);
        this.outputTextBox.BackColor = Color.White;
        this.outputTextBox.ForeColor = Color.White;
        this.outputTextBox.Location = new Point(3, 3);
        this.outputTextBox.Name = StringTable.a(56973);
        this.outputTextBox.ReadOnly = true;
        this.outputTextBox.Size = new Size(845, 486);
        this.outputTextBox.TabIndex = 0;
        this.outputTextBox.Text = "";
        this.chartTabPage.Controls.Add(this.innerTabControl);
        this.chartTabPage.Controls.Add(this.innerSummaryLayout);
        this.chartTabPage.Controls.Add(this.summaryLayout);
        this.chartTabPage.Controls.Add(this.chartControl);
        this.chartTabPage.Name = StringTable.a(56960);
        this.chartTabPage.Size = new Size(851, 539);
        this.chartTabPage.Text = StringTable.a(56979);
        this.innerTabControl.Location = new Point(-5, 16);
        this.innerTabControl.Name = StringTable.a(13816);
        this.innerTabControl.SelectedTabPage = this.innerIterationsTabPage;
        this.innerTabControl.Size = new Size(860, 570);
        this.innerTabControl.TabIndex = 5;
        this.innerTabControl.TabPages.AddRange(new XtraTabPage[] { this.innerIterationsTabPage, this.innerOutputTabPage, this.innerChartTabPage });
        this.innerTabControl.Text = StringTable.a(57068);
        this.innerIterationsTabPage.Controls.Add(this.innerIterationsSplit);
        this.innerIterationsTabPage.Name = StringTable.a(57057);
        this.innerIterationsTabPage.Size = new Size(851, 539);
        this.innerIterationsTabPage.Text = StringTable.a(56883);
        this.innerIterationsSplit.Horizontal = false;
        this.innerIterationsSplit.Location = new Point(3, 3);
        this.innerIterationsSplit.Name = StringTable.a(57076);
        this.innerIterationsSplit.Panel1.Controls.Add(this.innerIterationsListView);
        this.innerIterationsSplit.Panel1.Text = StringTable.a(56846);
        this.innerIterationsSplit.Panel2.Controls.Add(this.innerIterationsLabel);
        this.innerIterationsSplit.Panel2.Controls.Add(this.innerIterationsTextBox);
        this.innerIterationsSplit.Panel2.Text = StringTable.a(56848);
        this.innerIterationsSplit.Size = new Size(854, 536);
        this.innerIterationsSplit.SplitterPosition = 383;
        this.innerIterationsSplit.TabIndex = 0;
        this.innerIterationsSplit.Text = StringTable.a(56946);
        this.innerIterationsListView.AllowColumnReorder = true;
        this.innerIterationsListView.Columns.AddRange(new ColumnHeader[] { this.innerFirstColumn, this.innerSecondColumn, this.innerThirdColumn });
        this.innerIterationsListView.Font = new Font(StringTable.a(8789), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.innerIterationsListView.FullRowSelect = true;
        this.innerIterationsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.innerIterationsListView.Location = new Point(5, 5);
        this.innerIterationsListView.Name = StringTable.a(57053);
        this.innerIterationsListView.Size = new Size(833, 369);
        this.innerIterationsListView.TabIndex = 2;
        this.innerIterationsListView.UseCompatibleStateImageBehavior = false;
        this.innerIterationsListView.View = View.Details;
        this.innerFirstColumn.Text = StringTable.a(57203);
        this.innerFirstColumn.Width = 85;
        this.innerSecondColumn.Text = StringTable.a(57161);
        this.innerSecondColumn.Width = 89;
        this.innerThirdColumn.Text = StringTable.a(23520);
        this.innerThirdColumn.Width = 146;
        this.innerIterationsLabel.Location = new Point(5, 4);
        this.innerIterationsLabel.Name = StringTable.a(8319);
        this.innerIterationsLabel.Size = new Size(31, 13);
        this.innerIterationsLabel.TabIndex = 1;
        this.innerIterationsLabel.Text = StringTable.a(56917);
        this.innerIterationsTextBox.Location = new Point(4, 22);
        this.innerIterationsTextBox.Name = StringTable.a(57043);
        this.innerIterationsTextBox.Size = new Size(834, 117);
        this.innerIterationsTextBox.TabIndex = 0;
        this.innerIterationsTextBox.Text = "";
        this.innerOutputTabPage.Controls.Add(this.innerOutputTextBox);
        this.innerOutputTabPage.Name = StringTable.a(56614);
        this.innerOutputTabPage.Size = new Size(851, 539);
        this.innerOutputTabPage.Text = StringTable.a(57012);
        this.innerOutputTextBox.BackColor = Color.White;
        this.innerOutputTextBox.ForeColor = Color.White;
        this.innerOutputTextBox.Location = new Point(3, 3);
        this.innerOutputTextBox.Name = StringTable.a(56633);
        this.innerOutputTextBox.ReadOnly = true;
        this.innerOutputTextBox.Size = new Size(845, 486);
        this.innerOutputTextBox.TabIndex = 0;
        this.innerOutputTextBox.Text = "";
        this.innerChartTabPage.Controls.Add(this.innerChartControl);
        this.innerChartTabPage.Name = StringTable.a(56588);
        this.innerChartTabPage.Size = new Size(851, 539);
        this.innerChartTabPage.Text = StringTable.a(56979);
        this.innerChartControl.AppearanceName = StringTable.a(56607);
        innerDiagram.AxisY.Range.SideMarginsEnabled = true;
        innerDiagram.AxisY.Title.Visible = true;
        innerDiagram.AxisY.Title.Text = StringTable.a(23520);
        innerDiagram.AxisX.Range.SideMarginsEnabled = true;
        innerDiagram.AxisX.Title.Visible = true;
        innerDiagram.AxisX.Title.Text = StringTable.a(57203);
        this.innerChartControl.Diagram = innerDiagram;
        this.innerChartControl.Legend.Visible = false;
        this.innerChartControl.Location = new Point(9, 13);
        this.innerChartControl.Name = StringTable.a(56596);
        innerSeries.ArgumentScaleType = ScaleType.Numerical;
        innerSeries.PointOptionsTypeName = StringTable.a(56678);
        innerSeriesLabel.HiddenSerializableString = StringTable.a(56697);
        innerSeriesLabel.Visible = false;
        innerSeries.Label = innerSeriesLabel;
        innerSeries.View = innerSeriesView;
        innerSeries.Name = StringTable.a(56648);
        innerSeries.Points.AddRange(new SeriesPoint[] { innerPoint1, innerPoint2, innerPoint3, innerPoint4, innerPoint5 });
        this.innerChartControl.Series.AddRange(new Series[] { innerSeries });
        this.innerChartControl.SeriesTemplate.PointOptionsTypeName = StringTable.a(56678);
        this.innerChartControl.SeriesTemplate.View = innerTemplateView;
        this.innerChartControl.Size = new Size(835, 517);
        this.innerChartControl.TabIndex = 0;
        this.innerSummaryLayout.Controls.Add(this.innerSummaryCheckEdit);
        this.innerSummaryLayout.Controls.Add(this.innerSummaryThirdEdit);
        this.innerSummaryLayout.Controls.Add(this.innerSummarySecondEdit);
        this.innerSummaryLayout.Controls.Add(this.innerSummaryFirstEdit);
        this.innerSummaryLayout.Location = new Point(-5, -48);
        this.innerSummaryLayout.Name = StringTable.a(56671);
        this.innerSummaryLayout.Root = this.innerSummaryLayoutRoot;
        this.innerSummaryLayout.Size = new Size(860, 64);
        this.innerSummaryLayout.TabIndex = 4;
        this.innerSummaryLayout.Text = StringTable.a(49488);
        this.innerSummaryCheckEdit.Location = new Point(436, 36);
        this.innerSummaryCheckEdit.Name = StringTable.a(56656);
        this.innerSummaryCheckEdit.Properties.Caption = StringTable.a(57250);
        this.innerSummaryCheckEdit.Size = new Size(418, 19);
        this.innerSummaryCheckEdit.StyleController = this.innerSummaryLayout;
        this.innerSummaryCheckEdit.TabIndex = 7;
        this.innerSummaryThirdEdit.EditValue = StringTable.a(57224);
        this.innerSummaryThirdEdit.Enabled = false;
        this.innerSummaryThirdEdit.Location = new Point(76, 36);
        this.innerSummaryThirdEdit.Name = StringTable.a(56741);
        this.innerSummaryThirdEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.innerSummaryThirdEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.innerSummaryThirdEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.innerSummaryThirdEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.innerSummaryThirdEdit.Properties.AppearanceFocused.BackColor = Color.White;
        this.innerSummaryThirdEdit.Properties.AppearanceFocused.ForeColor = Color.Black;
        this.innerSummaryThirdEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.innerSummaryThirdEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.innerSummaryThirdEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.innerSummaryThirdEdit.Size = new Size(349, 18);
        this.innerSummaryThirdEdit.StyleController = this.innerSummaryLayout;
        this.innerSummaryThirdEdit.TabIndex = 6;
        this.innerSummarySecondEdit.EditValue = StringTable.a(57241);
        this.innerSummarySecondEdit.Enabled = false;
        this.innerSummarySecondEdit.Location = new Point(505, 7);
        this.innerSummarySecondEdit.Name = StringTable.a(56763);
        this.innerSummarySecondEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.innerSummarySecondEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.innerSummarySecondEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.innerSummarySecondEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.innerSummarySecondEdit.Properties.AppearanceFocused.BackColor = Color.White;
        this.innerSummarySecondEdit.Properties.AppearanceFocused.ForeColor = Color.Black;
        this.innerSummarySecondEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.innerSummarySecondEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.innerSummarySecondEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.innerSummarySecondEdit.Size = new Size(349, 18);
        this.innerSummarySecondEdit.StyleController = this.innerSummaryLayout;
        this.innerSummarySecondEdit.TabIndex = 5;
        this.innerSummaryFirstEdit.EditValue = StringTable.a(57340);
        this.innerSummaryFirstEdit.Enabled = false;
        this.innerSummaryFirstEdit.Location = new Point(76, 7);
        this.innerSummaryFirstEdit.Name = StringTable.a(56753);
        this.innerSummaryFirstEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.innerSummaryFirstEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.innerSummaryFirstEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.innerSummaryFirstEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.innerSummaryFirstEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.innerSummaryFirstEdit.Size = new Size(349, 18);
        this.innerSummaryFirstEdit.StyleController = this.innerSummaryLayout;
        this.innerSummaryFirstEdit.TabIndex = 4;
        this.innerSummaryLayoutRoot.CustomizationFormText = StringTable.a(57153);
        this.innerSummaryLayoutRoot.Items.AddRange(new BaseLayoutItem[] { this.innerSummaryCheckItem, this.innerSummaryFirstItem, this.innerSummarySecondItem, this.innerSummaryThirdItem });
        this.innerSummaryLayoutRoot.Location = new Point(0, 0);
        this.innerSummaryLayoutRoot.Name = StringTable.a(57153);
        this.innerSummaryLayoutRoot.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummaryLayoutRoot.Size = new Size(860, 64);
        this.innerSummaryLayoutRoot.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummaryLayoutRoot.Text = StringTable.a(57153);
        this.innerSummaryLayoutRoot.TextVisible = false;
        this.innerSummaryCheckItem.Control = this.innerSummaryCheckEdit;
        this.innerSummaryCheckItem.CustomizationFormText = StringTable.a(49208);
        this.innerSummaryCheckItem.Location = new Point(429, 29);
        this.innerSummaryCheckItem.Name = StringTable.a(49208);
        this.innerSummaryCheckItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.innerSummaryCheckItem.Size = new Size(429, 33);
        this.innerSummaryCheckItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummaryCheckItem.Text = StringTable.a(49208);
        this.innerSummaryCheckItem.TextSize = new Size(0, 0);
        this.innerSummaryCheckItem.TextToControlDistance = 0;
        this.innerSummaryCheckItem.TextVisible = false;
        this.innerSummaryFirstItem.Control = this.innerSummaryFirstEdit;
        this.innerSummaryFirstItem.CustomizationFormText = StringTable.a(57286);
        this.innerSummaryFirstItem.Location = new Point(0, 0);
        this.innerSummaryFirstItem.Name = StringTable.a(49630);
        this.innerSummaryFirstItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.innerSummaryFirstItem.Size = new Size(429, 29);
        this.innerSummaryFirstItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummaryFirstItem.Text = StringTable.a(57286);
        this.innerSummaryFirstItem.TextSize = new Size(64, 20);
        this.innerSummaryFirstItem.TextVisible = true;
        this.innerSummarySecondItem.Control = this.innerSummarySecondEdit;
        this.innerSummarySecondItem.CustomizationFormText = StringTable.a(57305);
        this.innerSummarySecondItem.Location = new Point(429, 0);
        this.innerSummarySecondItem.Name = StringTable.a(49871);
        this.innerSummarySecondItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.innerSummarySecondItem.Size = new Size(429, 29);
        this.innerSummarySecondItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummarySecondItem.Text = StringTable.a(57305);
        this.innerSummarySecondItem.TextSize = new Size(64, 20);
        this.innerSummarySecondItem.TextVisible = true;
        this.innerSummaryThirdItem.Control = this.innerSummaryThirdEdit;
        this.innerSummaryThirdItem.CustomizationFormText = StringTable.a(56875);
        this.innerSummaryThirdItem.Location = new Point(0, 29);
        this.innerSummaryThirdItem.Name = StringTable.a(49195);
        this.innerSummaryThirdItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.innerSummaryThirdItem.Size = new Size(429, 33);
        this.innerSummaryThirdItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.innerSummaryThirdItem.Text = StringTable.a(56875);
        this.innerSummaryThirdItem.TextSize = new Size(64, 20);
        this.innerSummaryThirdItem.TextVisible = true;
        this.chartControl.AppearanceName = StringTable.a(56607);
        diagram.AxisY.Range.SideMarginsEnabled = true;
        diagram.AxisY.Title.Visible = true;
        diagram.AxisY.Title.Text = StringTable.a(23520);
        diagram.AxisX.Range.SideMarginsEnabled = true;
        diagram.AxisX.Title.Visible = true;
        diagram.AxisX.Title.Text = StringTable.a(57203);
        this.chartControl.Diagram = diagram;
        this.chartControl.Legend.Visible = false;
        this.chartControl.Location = new Point(9, 13);
        this.chartControl.Name = StringTable.a(56711);
        series.ArgumentScaleType = ScaleType.Numerical;
        series.PointOptionsTypeName = StringTable.a(56678);
        seriesLabel.HiddenSerializableString = StringTable.a(56697);
        seriesLabel.Visible = false;
        series.Label = seriesLabel;
        series.View = seriesView;
        series.Name = StringTable.a(56648);
        series.Points.AddRange(new SeriesPoint[] { point1, point2, point3, point4, point5 });
        this.chartControl.Series.AddRange(new Series[] { series });
        this.chartControl.SeriesTemplate.PointOptionsTypeName = StringTable.a(56678);
        this.chartControl.SeriesTemplate.View = templateView;
        this.chartControl.Size = new Size(835, 517);
        this.chartControl.TabIndex = 0;
        this.headerSecondEdit.EditValue = "";
        this.headerSecondEdit.Enabled = false;
        this.headerSecondEdit.Location = new Point(505, 7);
        this.headerSecondEdit.Name = StringTable.a(56729);
        this.headerSecondEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.headerSecondEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.headerSecondEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.headerSecondEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.headerSecondEdit.Properties.AppearanceFocused.BackColor = Color.White;
        this.headerSecondEdit.Properties.AppearanceFocused.ForeColor = Color.Black;
        this.headerSecondEdit.Properties.AppearanceFocused.Options.UseBackColor = true;
        this.headerSecondEdit.Properties.AppearanceFocused.Options.UseForeColor = true;
        this.headerSecondEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.headerSecondEdit.Size = new Size(349, 18);
        this.headerSecondEdit.StyleController = this.headerLayout;
        this.headerSecondEdit.TabIndex = 5;
        this.headerLayout.Controls.Add(this.headerSecondEdit);
        this.headerLayout.Controls.Add(this.headerFirstEdit);
        this.headerLayout.Location = new Point(0, 0);
        this.headerLayout.Name = StringTable.a(56809);
        this.headerLayout.Root = this.headerLayoutRoot;
        this.headerLayout.Size = new Size(860, 32);
        this.headerLayout.TabIndex = 4;
        this.headerLayout.Text = StringTable.a(49488);
        this.headerFirstEdit.AllowDrop = true;
        this.headerFirstEdit.EditValue = "";
        this.headerFirstEdit.Enabled = false;
        this.headerFirstEdit.Location = new Point(76, 7);
        this.headerFirstEdit.Name = StringTable.a(56826);
        this.headerFirstEdit.Properties.AppearanceDisabled.BackColor = Color.White;
        this.headerFirstEdit.Properties.AppearanceDisabled.ForeColor = Color.Black;
        this.headerFirstEdit.Properties.AppearanceDisabled.Options.UseBackColor = true;
        this.headerFirstEdit.Properties.AppearanceDisabled.Options.UseForeColor = true;
        this.headerFirstEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.headerFirstEdit.Size = new Size(349, 18);
        this.headerFirstEdit.StyleController = this.headerLayout;
        this.headerFirstEdit.TabIndex = 4;
        this.headerLayoutRoot.CustomizationFormText = StringTable.a(57153);
        this.headerLayoutRoot.Items.AddRange(new BaseLayoutItem[] { this.headerFirstItem, this.headerSecondItem });
        this.headerLayoutRoot.Location = new Point(0, 0);
        this.headerLayoutRoot.Name = StringTable.a(57153);
        this.headerLayoutRoot.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
        this.headerLayoutRoot.Size = new Size(860, 32);
        this.headerLayoutRoot.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.headerLayoutRoot.Text = StringTable.a(57153);
        this.headerLayoutRoot.TextVisible = false;
        this.headerFirstItem.Control = this.headerFirstEdit;
        this.headerFirstItem.CustomizationFormText = StringTable.a(57286);
        this.headerFirstItem.Location = new Point(0, 0);
        this.headerFirstItem.Name = StringTable.a(49630);
        this.headerFirstItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.headerFirstItem.Size = new Size(429, 30);
        this.headerFirstItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.headerFirstItem.Text = StringTable.a(57286);
        this.headerFirstItem.TextSize = new Size(64, 20);
        this.headerFirstItem.TextVisible = true;
        this.headerSecondItem.Control = this.headerSecondEdit;
        this.headerSecondItem.CustomizationFormText = StringTable.a(57305);
        this.headerSecondItem.Location = new Point(429, 0);
        this.headerSecondItem.Name = StringTable.a(49871);
        this.headerSecondItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.headerSecondItem.Size = new Size(429, 30);
        this.headerSecondItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.headerSecondItem.Text = StringTable.a(57305);
        this.headerSecondItem.TextSize = new Size(64, 20);
        this.headerSecondItem.TextVisible = true;
        this.recordsThirdColumn.Text = StringTable.a(57156);
        this.recordsThirdColumn.Width = 146;
        this.recordsListView.AllowColumnReorder = true;
        this.recordsListView.Columns.AddRange(new ColumnHeader[] { this.recordsFirstColumn, this.recordsSecondColumn, this.recordsThirdColumn, this.recordsFourthColumn });
        this.recordsListView.Font = new Font(StringTable.a(8789), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.recordsListView.FullRowSelect = true;
        this.recordsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.recordsListView.Location = new Point(57, 33);
        this.recordsListView.Name = StringTable.a(56781);
        this.recordsListView.Size = new Size(788, 264);
        this.recordsListView.TabIndex = 2;
        this.recordsListView.UseCompatibleStateImageBehavior = false;
        this.recordsListView.View = View.Details;
        this.recordsListView.Visible = false;
        this.recordsListView.DoubleClick += new EventHandler(this.OnListViewDoubleClick);
        this.recordsFirstColumn.Text = StringTable.a(57203);
        this.recordsFirstColumn.Width = 85;
        this.recordsSecondColumn.Text = StringTable.a(57161);
        this.recordsSecondColumn.Width = 173;
        this.recordsFourthColumn.Text = StringTable.a(56771);
        this.recordsFourthColumn.Width = 140;
        this.mainTabControl.Dock = DockStyle.Fill;
        this.mainTabControl.Location = new Point(0, 0);
        this.mainTabControl.Name = StringTable.a(56786);
        this.mainTabControl.SelectedTabPage = this.resultsTabPage;
        this.mainTabControl.Size = new Size(858, 630);
        this.mainTabControl.TabIndex = 5;
        this.mainTabControl.TabPages.AddRange(new XtraTabPage[] { this.resultsTabPage, this.detailsTabPage });
        this.mainTabControl.Text = StringTable.a(23653);
        this.resultsTabPage.Controls.Add(this.resultsSplit);
        this.resultsTabPage.Name = StringTable.a(56354);
        this.resultsTabPage.Size = new Size(849, 599);
        this.resultsTabPage.Text = StringTable.a(56374);
        this.resultsSplit.Dock = DockStyle.Fill;
        this.resultsSplit.Horizontal = false;
        this.resultsSplit.Location = new Point(0, 0);
        this.resultsSplit.Name = StringTable.a(56323);
        this.resultsSplit.Panel1.Controls.Add(this.sessionsSplit);
        this.resultsSplit.Panel1.MinSize = 100;
        this.resultsSplit.Panel1.Text = StringTable.a(56846);
        this.resultsSplit.Panel2.Controls.Add(this.messagesLayout);
        this.resultsSplit.Panel2.MinSize = 100;
        this.resultsSplit.Panel2.Text = StringTable.a(56848);
        this.resultsSplit.Size = new Size(849, 599);
        this.resultsSplit.SplitterPosition = 407;
        this.resultsSplit.TabIndex = 0;
        this.resultsSplit.Text = StringTable.a(56946);
        this.sessionsSplit.Dock = DockStyle.Fill;
        this.sessionsSplit.Horizontal = false;
        this.sessionsSplit.Location = new Point(0, 0);
        this.sessionsSplit.Name = StringTable.a(56428);
        this.sessionsSplit.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.sessionsSplit.Panel1.Controls.Add(this.sessionsListView);
        this.sessionsSplit.Panel1.Text = StringTable.a(50125);
        this.sessionsSplit.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
        this.sessionsSplit.Panel2.Controls.Add(this.recordsListView);
        this.sessionsSplit.Panel2.Text = StringTable.a(50118);
        this.sessionsSplit.Size = new Size(845, 403);
        this.sessionsSplit.TabIndex = 3;
        this.sessionsSplit.Text = StringTable.a(56428);
        this.sessionsListView.AllowColumnReorder = true;
        this.sessionsListView.Columns.AddRange(new ColumnHeader[] { this.sessionsFirstColumn, this.sessionsSecondColumn });
        this.sessionsListView.Dock = DockStyle.Fill;
        this.sessionsListView.Font = new Font(StringTable.a(8789), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.sessionsListView.FullRowSelect = true;
        this.sessionsListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.sessionsListView.Location = new Point(0, 0);
        this.sessionsListView.Name = StringTable.a(56437);
        this.sessionsListView.Size = new Size(845, 100);
        this.sessionsListView.TabIndex = 3;
        this.sessionsListView.UseCompatibleStateImageBehavior = false;
        this.sessionsListView.View = View.Details;
        this.sessionsListView.Click += new EventHandler(this.OnSessionListClick);
        this.sessionsFirstColumn.Text = StringTable.a(56395);
        this.sessionsFirstColumn.Width = 85;
        this.sessionsSecondColumn.Text = StringTable.a(56391);
        this.sessionsSecondColumn.Width = 173;
        this.messagesLayout.Controls.Add(this.messagesListView);
        this.messagesLayout.Controls.Add(this.messagesLabel);
        this.messagesLayout.Dock = DockStyle.Fill;
        this.messagesLayout.Location = new Point(0, 0);
        this.messagesLayout.Name = StringTable.a(56411);
        this.messagesLayout.Root = this.messagesLayoutRoot;
        this.messagesLayout.Size = new Size(845, 182);
        this.messagesLayout.TabIndex = 2;
        this.messagesLayout.Text = StringTable.a(56411);
        this.messagesListView.AllowColumnReorder = true;
        this.messagesListView.Columns.AddRange(new ColumnHeader[] { this.messagesFirstColumn, this.messagesSecondColumn, this.messagesThirdColumn });
        this.messagesListView.FullRowSelect = true;
        this.messagesListView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.messagesListView.Location = new Point(7, 31);
        this.messagesListView.Name = StringTable.a(56492);
        this.messagesListView.Size = new Size(832, 145);
        this.messagesListView.TabIndex = 4;
        this.messagesListView.UseCompatibleStateImageBehavior = false;
        this.messagesListView.View = View.Details;
        this.messagesFirstColumn.Text = StringTable.a(57161);
        this.messagesFirstColumn.Width = 80;
        this.messagesSecondColumn.Text = StringTable.a(56510);
        this.messagesThirdColumn.Text = StringTable.a(56505);
        this.messagesThirdColumn.Width = 370;
        this.messagesLabel.Location = new Point(7, 7);
        this.messagesLabel.Name = StringTable.a(8220);
        this.messagesLabel.Size = new Size(31, 13);
        this.messagesLabel.StyleController = this.messagesLayout;
        this.messagesLabel.TabIndex = 1;
        this.messagesLabel.Text = StringTable.a(56917);
        this.messagesLayoutRoot.CustomizationFormText = StringTable.a(56497);
        this.messagesLayoutRoot.Items.AddRange(new BaseLayoutItem[] { this.messagesLabelItem, this.messagesListItem });
        this.messagesLayoutRoot.Location = new Point(0, 0);
        this.messagesLayoutRoot.Name = StringTable.a(56497);
        this.messagesLayoutRoot.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
        this.messagesLayoutRoot.Size = new Size(845, 182);
        this.messagesLayoutRoot.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.messagesLayoutRoot.Text = StringTable.a(56497);
        this.messagesLayoutRoot.TextVisible = false;
        this.messagesLabelItem.Control = this.messagesLabel;
        this.messagesLabelItem.CustomizationFormText = StringTable.a(49282);
        this.messagesLabelItem.Location = new Point(0, 0);
        this.messagesLabelItem.Name = StringTable.a(49282);
        this.messagesLabelItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.messagesLabelItem.Size = new Size(843, 24);
        this.messagesLabelItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.messagesLabelItem.Text = StringTable.a(49282);
        this.messagesLabelItem.TextSize = new Size(0, 0);
        this.messagesLabelItem.TextToControlDistance = 0;
        this.messagesLabelItem.TextVisible = false;
        this.messagesListItem.Control = this.messagesListView;
        this.messagesListItem.CustomizationFormText = StringTable.a(56477);
        this.messagesListItem.Location = new Point(0, 24);
        this.messagesListItem.Name = StringTable.a(56477);
        this.messagesListItem.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
        this.messagesListItem.Size = new Size(843, 156);
        this.messagesListItem.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
        this.messagesListItem.Text = StringTable.a(56477);
        this.messagesListItem.TextSize = new Size(0, 0);
        this.messagesListItem.TextToControlDistance = 0;
        this.messagesListItem.TextVisible = false;
        this.detailsTabPage.Controls.Add(this.detailsTextBox);
        this.detailsTabPage.Name = StringTable.a(56553);
        this.detailsTabPage.Size = new Size(849, 599);
        this.detailsTabPage.Text = StringTable.a(57012);
        this.detailsTextBox.BackColor = SystemColors.ControlLight;
        this.detailsTextBox.Dock = DockStyle.Fill;
        this.detailsTextBox.Font = new Font(StringTable.a(49897), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.detailsTextBox.ForeColor = Color.Black;
        this.detailsTextBox.Location = new Point(0, 0);
        this.detailsTextBox.Name = StringTable.a(56571);
        this.detailsTextBox.ReadOnly = true;
        this.detailsTextBox.Size = new Size(849, 599);
        this.detailsTextBox.TabIndex = 0;
        this.detailsTextBox.Text = "";
        this.saveFileDialog.DefaultExt = StringTable.a(56526);
        this.saveFileDialog.Filter = StringTable.a(56522);
        this.saveFileDialog.Title = StringTable.a(56114);
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.mainTabControl);
        this.Controls.Add(this.headerLayout);
        this.Name = StringTable.a(56088);
        this.Size = new Size(858, 630);
        ((System.ComponentModel.ISupportInitialize)this.summaryLayoutRoot).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryCheckItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryCheckEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryLayout).EndInit();
        this.summaryLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.summaryThirdEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summarySecondEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryFirstEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryFirstItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summarySecondItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.summaryThirdItem).EndInit();
        this.iterationsTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.iterationsSplit).EndInit();
        this.iterationsSplit.ResumeLayout(false);
        this.outputTabPage.ResumeLayout(false);
        this.chartTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.innerTabControl).EndInit();
        this.innerTabControl.ResumeLayout(false);
        this.innerIterationsTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.innerIterationsSplit).EndInit();
        this.innerIterationsSplit.ResumeLayout(false);
        this.innerOutputTabPage.ResumeLayout(false);
        this.innerChartTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)innerDiagram).EndInit();
        ((System.ComponentModel.ISupportInitialize)innerSeriesLabel).EndInit();
        ((System.ComponentModel.ISupportInitialize)innerSeriesView).EndInit();
        ((System.ComponentModel.ISupportInitialize)innerSeries).EndInit();
        ((System.ComponentModel.ISupportInitialize)innerTemplateView).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerChartControl).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryLayout).EndInit();
        this.innerSummaryLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryCheckEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryThirdEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummarySecondEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryFirstEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryLayoutRoot).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryCheckItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryFirstItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummarySecondItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.innerSummaryThirdItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)diagram).EndInit();
        ((System.ComponentModel.ISupportInitialize)seriesLabel).EndInit();
        ((System.ComponentModel.ISupportInitialize)seriesView).EndInit();
        ((System.ComponentModel.ISupportInitialize)series).EndInit();
        ((System.ComponentModel.ISupportInitialize)templateView).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.chartControl).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.headerSecondEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.headerLayout).EndInit();
        this.headerLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.headerFirstEdit.Properties).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.headerLayoutRoot).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.headerFirstItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.headerSecondItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.mainTabControl).EndInit();
        this.mainTabControl.ResumeLayout(false);
        this.resultsTabPage.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.resultsSplit).EndInit();
        this.resultsSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.sessionsSplit).EndInit();
        this.sessionsSplit.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.messagesLayout).EndInit();
        this.messagesLayout.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.messagesLayoutRoot).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.messagesLabelItem).EndInit();
        ((System.ComponentModel.ISupportInitialize)this.messagesListItem).EndInit();
        this.detailsTabPage.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
