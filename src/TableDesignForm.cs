/*
 * Lets the user edit a DesignFormat: a grid of cell format strings, the title, header and footer
 * text, a list of choices and a style sheet, with an HTML preview on a second tab. The constructor
 * clones the design it is given, and every edit goes to that clone (CurrentDesign). Save copies
 * the edited fields back onto the original and raises DesignSaved, while Cancel only closes the
 * form. Row changes call into CurrentDesign and then refresh the grid. Column changes rebuild the
 * grid binding through RebindTable. The skipStyleSheetChange flag makes the first selection in the
 * style-sheet list, made while loading, leave the stored sheet alone.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraLayout;
using Ngene;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

/// <summary>
/// Editor form for one DesignFormat; it keeps the design it was given (originalDesign) apart from
/// the working copy that the controls change (CurrentDesign).
/// </summary>
internal class TableDesignForm : DevExpress.XtraEditors.XtraForm
{
    #region "Windows Form Designer generated code "
	
    /// <summary>
    /// Sets up the controls first, then the working copy, then fills the controls from it, and
    /// builds the preview writer last over that same copy.
    /// </summary>
    public TableDesignForm(DesignFormat df)
    {

        // Set before LoadDesign so that the first SelectedIndexChanged raised by LoadStyleSheets
        // is swallowed instead of overwriting the design's stored style sheet.
        skipStyleSheetChange = true;
        //This call is required by the Windows Form Designer.
        InitializeComponent();
        originalDesign = df;
        // Edits go to this clone, so Cancel leaves df's fields untouched; OnSaveClick is the only
        // place that writes them back.
        CurrentDesign = (DesignFormat)df.Clone();
        // Data and ecq are assigned straight from df after cloning, so the working copy holds
        // whatever df holds for these two members.
        CurrentDesign.Data = df.Data;
        CurrentDesign.ecq = df.ecq;

        // Must run after CurrentDesign is set, because every control is filled from it.
        LoadDesign();
        // Render is called on this writer each time the preview tab is entered, so the preview
        // reflects the edits made up to that moment.
        PreviewBuilder = new HtmlPageWriter(CurrentDesign);
    }

    //Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing)
    {
        // Only a disposing call releases the designer's component container; the base form
        // disposes the rest.
        if (disposing)
        {
            if (!(components == null))
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;
    #endregion

    #region Vars & Initialiser methods

    /// <summary>
    /// Each choice item in the cell context menu is labelled with this prefix. OnContextMenuClick
    /// recognises choice items by it, and ApplyChoiceToCells strips it off again.
    /// </summary>
    private const string ChoiceMenuPrefix = "Choice To Cell*";

    DataTable formatTable;                          // local copy of the format table
    ContextMenu cellContextMenu;                    // context menu for the table cells
    List<string> menuChoices;                       // choices offered in the context menu
    List<string> lookupNames;   // column numbers/names for lookup list
    List<string> choiceNames;   // choice names for lookup list
    RepositoryItemComboBox cellComboBox;            // shortcut list for the grid cells

    protected DesignFormat CurrentDesign;      // local copy of design format to be processed on first tab   
    protected HtmlPageWriter PreviewBuilder;  // html version of design format for preview second tab;

    public event DesignChangedHandler DesignSaved;

    /// <summary>
    /// Kept so that OpenChoicePicker brings an already visible picker to the front instead of
    /// opening a second one.
    /// </summary>
    private DesignFormatForm choicePicker;
    /// <summary>
    /// The design passed to the constructor; only OnSaveClick writes to it.
    /// </summary>
    private DesignFormat originalDesign;
    /// <summary>
    /// True while a selection change in the style-sheet list should not be stored;
    /// OnStyleSheetSelected flips it back to false when it swallows an event.
    /// </summary>
    bool skipStyleSheetChange;
    /// <summary>
    /// Set by the click-mode radio group and read by OnCustomDrawCell: false shows the raw cell
    /// strings, true shows the values from m.
    /// </summary>
    protected bool DisplayValues;

    private DevExpress.XtraTab.XtraTabControl tabControlMain;
    private DevExpress.XtraTab.XtraTabPage unusedDesignPage;
    private DevExpress.XtraTab.XtraTabPage tabPageDesign;
    private DevExpress.XtraEditors.SplitContainerControl splitContainer;
    private DevExpress.XtraEditors.XtraScrollableControl leftScrollPanel;
    private DevExpress.XtraEditors.ListBoxControl styleSheetListBox;
    private DevExpress.XtraEditors.PanelControl footerPanel;
    private DevExpress.XtraEditors.PanelControl tablePanel;
    private DevExpress.XtraEditors.XtraScrollableControl tableScrollPanel;
    private DevExpress.XtraEditors.PanelControl previewPanel;
    private DevExpress.XtraEditors.XtraScrollableControl previewScrollPanel;
    private RichTextBox headerRichTextBox;
    private RichTextBox footerRichTextBox;
    private DevExpress.XtraEditors.SimpleButton saveButton;
    private DevExpress.XtraEditors.SimpleButton moveRowDownButton;
    private DevExpress.XtraEditors.SimpleButton moveRowUpButton;
    private DevExpress.XtraEditors.SimpleButton insertRowButton;
    private DevExpress.XtraEditors.SimpleButton deleteRowButton;
    private DevExpress.XtraEditors.SimpleButton alignRowsButton;
    private DevExpress.XtraEditors.SimpleButton deleteRowsButton;
    private DevExpress.XtraEditors.TextEdit titleTextEdit;
    private DevExpress.XtraEditors.SimpleButton clearChoicesButton;
    private DevExpress.XtraEditors.SimpleButton clearTableButton;
    private DevExpress.XtraEditors.SimpleButton cancelButton;
    private WebBrowser previewBrowser;
    private DevExpress.XtraLayout.LayoutControl leftLayout;
    private DevExpress.XtraLayout.LayoutControlGroup leftLayoutRoot;
    private DevExpress.XtraLayout.LayoutControl footerLayout;
    private DevExpress.XtraLayout.LayoutControlGroup footerLayoutRoot;
    private DevExpress.XtraLayout.LayoutControl tableLayout;
    private DevExpress.XtraLayout.LayoutControlGroup tableLayoutRoot;
    private DevExpress.XtraLayout.LayoutControlItem cancelButtonItem;
    private DevExpress.XtraLayout.LayoutControlItem saveButtonItem;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
    private DevExpress.XtraLayout.LayoutControlGroup designGroup;
    private DevExpress.XtraLayout.LayoutControlGroup previewGroup;
    private DevExpress.XtraLayout.LayoutControlItem previewBrowserItem;
    private DevExpress.XtraLayout.LayoutControlItem tableGridItem;
    private DevExpress.XtraLayout.LayoutControlItem addSelectedChoicesItem;
    private DevExpress.XtraLayout.LayoutControlItem clearTableItem;
    private DevExpress.XtraLayout.LayoutControlItem styleSheetItem;
    private DevExpress.XtraLayout.LayoutControlItem choicesItem;
    private DevExpress.XtraLayout.LayoutControlItem addChoiceItem;
    private DevExpress.XtraLayout.LayoutControlItem removeChoiceItem;
    private DevExpress.XtraLayout.LayoutControlItem clearChoicesItem;
    private DevExpress.XtraLayout.LayoutControlItem rowCountItem;
    private DevExpress.XtraLayout.LayoutControlItem alignRowsItem;
    private DevExpress.XtraLayout.LayoutControlItem columnCountItem;
    private DevExpress.XtraLayout.LayoutControlItem clickModeItem;
    private DevExpress.XtraLayout.LayoutControlItem footerItem;
    private DevExpress.XtraLayout.LayoutControlItem titleItem;
    private DevExpress.XtraLayout.SimpleLabelItem cellToolsLabel;
    private DevExpress.XtraLayout.LayoutControlItem deleteRowItem;
    private DevExpress.XtraLayout.LayoutControlItem insertRowItem;
    private DevExpress.XtraLayout.LayoutControlItem moveRowUpItem;
    private DevExpress.XtraLayout.LayoutControlItem moveRowDownItem;
    private DevExpress.XtraLayout.LayoutControlItem headerItem;
    private DevExpress.XtraLayout.SimpleSeparator verticalSeparator;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItemA;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
    private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
    private DevExpress.XtraLayout.TabbedControlGroup tabbedGroup;
    private DevExpress.XtraLayout.LayoutControl mainLayout;
    private DevExpress.XtraLayout.LayoutControlGroup mainLayoutRoot;
    private DevExpress.XtraLayout.LayoutControlItem tabControlItem;
    private DevExpress.XtraEditors.ListBoxControl choicesListBox;
    private DevExpress.XtraTab.XtraTabPage unusedPreviewPage;
    private DevExpress.XtraEditors.SimpleButton addSelectedChoicesButton;
    private DevExpress.XtraEditors.SpinEdit rowCountSpin;
    private DevExpress.XtraEditors.SpinEdit numRowsSpin;
    private DevExpress.XtraEditors.SpinEdit numColsSpin;
    private DevExpress.XtraEditors.RadioGroup clickModeRadioGroup;
    private DevExpress.XtraEditors.SpinEdit columnCountSpin;
    private DevExpress.XtraGrid.GridControl tableGrid;
    private DevExpress.XtraGrid.Views.Grid.GridView tableGridView;
    private RepositoryItemTextEdit cellTextEdit;
    private RepositoryItemComboBox lookupComboBox;
    private RepositoryItemMemoEdit cellMemoEdit;
    private DevExpress.XtraEditors.SpinEdit colsSpin;
    private DevExpress.XtraEditors.SimpleButton removeChoiceButton;
    private DevExpress.XtraEditors.SimpleButton addChoiceButton;
    private DevExpress.XtraTab.XtraTabPage tabPagePreview;


    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private void InitializeComponent()
    {
            this.tabControlMain = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageDesign = new DevExpress.XtraTab.XtraTabPage();
            this.splitContainer = new DevExpress.XtraEditors.SplitContainerControl();
            this.leftScrollPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this.leftLayout = new DevExpress.XtraLayout.LayoutControl();
            this.leftLayoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.previewPanel = new DevExpress.XtraEditors.PanelControl();
            this.previewScrollPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this.footerPanel = new DevExpress.XtraEditors.PanelControl();
            this.footerLayout = new DevExpress.XtraLayout.LayoutControl();
            this.footerLayoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tablePanel = new DevExpress.XtraEditors.PanelControl();
            this.tableScrollPanel = new DevExpress.XtraEditors.XtraScrollableControl();
            this.tableLayout = new DevExpress.XtraLayout.LayoutControl();
            this.tableLayoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabPagePreview = new DevExpress.XtraTab.XtraTabPage();
            this.columnCountSpin = new DevExpress.XtraEditors.SpinEdit();
            this.mainLayout = new DevExpress.XtraLayout.LayoutControl();
            this.tableGrid = new DevExpress.XtraGrid.GridControl();
            this.tableGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cellTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.cellMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.lookupComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.footerRichTextBox = new System.Windows.Forms.RichTextBox();
            this.clickModeRadioGroup = new DevExpress.XtraEditors.RadioGroup();
            this.moveRowDownButton = new DevExpress.XtraEditors.SimpleButton();
            this.removeChoiceButton = new DevExpress.XtraEditors.SimpleButton();
            this.moveRowUpButton = new DevExpress.XtraEditors.SimpleButton();
            this.choicesListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.insertRowButton = new DevExpress.XtraEditors.SimpleButton();
            this.headerRichTextBox = new System.Windows.Forms.RichTextBox();
            this.addChoiceButton = new DevExpress.XtraEditors.SimpleButton();
            this.deleteRowButton = new DevExpress.XtraEditors.SimpleButton();
            this.clearTableButton = new DevExpress.XtraEditors.SimpleButton();
            this.addSelectedChoicesButton = new DevExpress.XtraEditors.SimpleButton();
            this.styleSheetListBox = new DevExpress.XtraEditors.ListBoxControl();
            this.titleTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.clearChoicesButton = new DevExpress.XtraEditors.SimpleButton();
            this.alignRowsButton = new DevExpress.XtraEditors.SimpleButton();
            this.previewBrowser = new System.Windows.Forms.WebBrowser();
            this.rowCountSpin = new DevExpress.XtraEditors.SpinEdit();
            this.saveButton = new DevExpress.XtraEditors.SimpleButton();
            this.cancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.tabControlItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.mainLayoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tabbedGroup = new DevExpress.XtraLayout.TabbedControlGroup();
            this.designGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tableGridItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.clearTableItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.styleSheetItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.choicesItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.rowCountItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.clickModeItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.footerItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.titleItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cellToolsLabel = new DevExpress.XtraLayout.SimpleLabelItem();
            this.deleteRowItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.insertRowItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.moveRowUpItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.moveRowDownItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.headerItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.columnCountItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.addSelectedChoicesItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.verticalSeparator = new DevExpress.XtraLayout.SimpleSeparator();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItemA = new DevExpress.XtraLayout.EmptySpaceItem();
            this.clearChoicesItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.addChoiceItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.removeChoiceItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.alignRowsItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.previewGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.previewBrowserItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.saveButtonItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cancelButtonItem = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.unusedDesignPage = new DevExpress.XtraTab.XtraTabPage();
            this.unusedPreviewPage = new DevExpress.XtraTab.XtraTabPage();
            this.deleteRowsButton = new DevExpress.XtraEditors.SimpleButton();
            this.numRowsSpin = new DevExpress.XtraEditors.SpinEdit();
            this.numColsSpin = new DevExpress.XtraEditors.SpinEdit();
            this.colsSpin = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).BeginInit();
            this.tabControlMain.SuspendLayout();
            this.tabPageDesign.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.leftScrollPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftLayoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).BeginInit();
            this.previewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.footerPanel)).BeginInit();
            this.footerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.footerLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.footerLayoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel)).BeginInit();
            this.tablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableLayout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableLayoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCountSpin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayout)).BeginInit();
            this.mainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tableGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookupComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clickModeRadioGroup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.choicesListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleSheetListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowCountSpin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.designGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableGridItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clearTableItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleSheetItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.choicesItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowCountItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clickModeItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.footerItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellToolsLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteRowItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.insertRowItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.moveRowUpItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.moveRowDownItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCountItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addSelectedChoicesItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.clearChoicesItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addChoiceItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.removeChoiceItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alignRowsItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewBrowserItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveButtonItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButtonItem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsSpin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColsSpin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colsSpin.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControlMain
            // 
            this.tabControlMain.Location = new System.Drawing.Point(22, 1033);
            this.tabControlMain.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabControlMain.Name = "tabControlMain";
            this.tabControlMain.SelectedTabPage = this.tabPageDesign;
            this.tabControlMain.Size = new System.Drawing.Size(1669, 733);
            this.tabControlMain.TabIndex = 1;
            this.tabControlMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageDesign,
            this.tabPagePreview});
            this.tabControlMain.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.OnTabPageChanged);
            // 
            // tabPageDesign
            // 
            this.tabPageDesign.Controls.Add(this.splitContainer);
            this.tabPageDesign.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPageDesign.Name = "Design";
            this.tabPageDesign.Size = new System.Drawing.Size(1659, 691);
            this.tabPageDesign.Text = "Design";
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitContainer.Name = "SplitContainerControl1";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.leftScrollPanel);
            this.splitContainer.Panel1.Text = "Panel1";
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.previewPanel);
            this.splitContainer.Panel2.Controls.Add(this.footerPanel);
            this.splitContainer.Panel2.Controls.Add(this.tablePanel);
            this.splitContainer.Panel2.Text = "Panel2";
            this.splitContainer.Size = new System.Drawing.Size(1659, 691);
            this.splitContainer.SplitterPosition = 300;
            this.splitContainer.TabIndex = 4;
            this.splitContainer.Text = "SplitContainerControl1";
            // 
            // leftScrollPanel
            // 
            this.leftScrollPanel.Controls.Add(this.leftLayout);
            this.leftScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftScrollPanel.Location = new System.Drawing.Point(0, 0);
            this.leftScrollPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.leftScrollPanel.Name = "leftScrollPanel";
            this.leftScrollPanel.Size = new System.Drawing.Size(386, 691);
            this.leftScrollPanel.TabIndex = 5;
            // 
            // leftLayout
            // 
            this.leftLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftLayout.Location = new System.Drawing.Point(0, 0);
            this.leftLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.leftLayout.Name = "Lc_A";
            this.leftLayout.OptionsView.UseParentAutoScaleFactor = true;
            this.leftLayout.Root = this.leftLayoutRoot;
            this.leftLayout.Size = new System.Drawing.Size(386, 691);
            this.leftLayout.TabIndex = 27;
            this.leftLayout.Text = "Lc_A";
            // 
            // leftLayoutRoot
            // 
            this.leftLayoutRoot.CustomizationFormText = "Root";
            this.leftLayoutRoot.Location = new System.Drawing.Point(0, 0);
            this.leftLayoutRoot.Name = "Root";
            this.leftLayoutRoot.Size = new System.Drawing.Size(386, 691);
            this.leftLayoutRoot.TextVisible = false;
            // 
            // previewPanel
            // 
            this.previewPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.previewPanel.Controls.Add(this.previewScrollPanel);
            this.previewPanel.Location = new System.Drawing.Point(0, 189);
            this.previewPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.previewPanel.Name = "expandablePanel2_Preview";
            this.previewPanel.Size = new System.Drawing.Size(887, 254);
            this.previewPanel.TabIndex = 2;
            // 
            // previewScrollPanel
            // 
            this.previewScrollPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewScrollPanel.Location = new System.Drawing.Point(0, 0);
            this.previewScrollPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.previewScrollPanel.Name = "Panel1";
            this.previewScrollPanel.Size = new System.Drawing.Size(887, 254);
            this.previewScrollPanel.TabIndex = 0;
            // 
            // footerPanel
            // 
            this.footerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.footerPanel.Controls.Add(this.footerLayout);
            this.footerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.footerPanel.Location = new System.Drawing.Point(0, 533);
            this.footerPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.footerPanel.Name = "expandablePanel2_Footer";
            this.footerPanel.Size = new System.Drawing.Size(1265, 158);
            this.footerPanel.TabIndex = 1;
            // 
            // footerLayout
            // 
            this.footerLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.footerLayout.Location = new System.Drawing.Point(0, 0);
            this.footerLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.footerLayout.Name = "LayoutControl2";
            this.footerLayout.Root = this.footerLayoutRoot;
            this.footerLayout.Size = new System.Drawing.Size(1265, 158);
            this.footerLayout.TabIndex = 0;
            this.footerLayout.Text = "LayoutControl2";
            // 
            // footerLayoutRoot
            // 
            this.footerLayoutRoot.CustomizationFormText = "Root";
            this.footerLayoutRoot.Location = new System.Drawing.Point(0, 0);
            this.footerLayoutRoot.Name = "Root";
            this.footerLayoutRoot.Size = new System.Drawing.Size(1265, 158);
            this.footerLayoutRoot.TextVisible = false;
            // 
            // tablePanel
            // 
            this.tablePanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tablePanel.Controls.Add(this.tableScrollPanel);
            this.tablePanel.Controls.Add(this.tableLayout);
            this.tablePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.tablePanel.Location = new System.Drawing.Point(0, 0);
            this.tablePanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tablePanel.Name = "expandablePanel2_Table";
            this.tablePanel.Size = new System.Drawing.Size(1265, 188);
            this.tablePanel.TabIndex = 0;
            // 
            // tableScrollPanel
            // 
            this.tableScrollPanel.Location = new System.Drawing.Point(4, 188);
            this.tableScrollPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableScrollPanel.Name = "expandablePanelContainer";
            this.tableScrollPanel.Size = new System.Drawing.Size(888, 262);
            this.tableScrollPanel.TabIndex = 2;
            // 
            // tableLayout
            // 
            this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout.Location = new System.Drawing.Point(0, 0);
            this.tableLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableLayout.Name = "LayoutControl1";
            this.tableLayout.Root = this.tableLayoutRoot;
            this.tableLayout.Size = new System.Drawing.Size(1265, 188);
            this.tableLayout.TabIndex = 0;
            this.tableLayout.Text = "LayoutControl1";
            // 
            // tableLayoutRoot
            // 
            this.tableLayoutRoot.CustomizationFormText = "Root";
            this.tableLayoutRoot.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutRoot.Name = "Root";
            this.tableLayoutRoot.Size = new System.Drawing.Size(1265, 188);
            this.tableLayoutRoot.TextVisible = false;
            // 
            // tabPagePreview
            // 
            this.tabPagePreview.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPagePreview.Name = "tabPagePreview";
            this.tabPagePreview.Size = new System.Drawing.Size(1659, 691);
            this.tabPagePreview.Text = "Preview";
            // 
            // columnCountSpin
            // 
            this.columnCountSpin.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.columnCountSpin.Location = new System.Drawing.Point(38, 100);
            this.columnCountSpin.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.columnCountSpin.Name = "spinEdit1";
            this.columnCountSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.columnCountSpin.Properties.IsFloatValue = false;
            this.columnCountSpin.Properties.Mask.EditMask = "N00";
            this.columnCountSpin.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.columnCountSpin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.columnCountSpin.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Horizontal;
            this.columnCountSpin.Size = new System.Drawing.Size(190, 26);
            this.columnCountSpin.StyleController = this.mainLayout;
            this.columnCountSpin.TabIndex = 19;
            // 
            // mainLayout
            // 
            this.mainLayout.AllowCustomization = false;
            this.mainLayout.Controls.Add(this.tableGrid);
            this.mainLayout.Controls.Add(this.footerRichTextBox);
            this.mainLayout.Controls.Add(this.clickModeRadioGroup);
            this.mainLayout.Controls.Add(this.moveRowDownButton);
            this.mainLayout.Controls.Add(this.removeChoiceButton);
            this.mainLayout.Controls.Add(this.moveRowUpButton);
            this.mainLayout.Controls.Add(this.choicesListBox);
            this.mainLayout.Controls.Add(this.insertRowButton);
            this.mainLayout.Controls.Add(this.headerRichTextBox);
            this.mainLayout.Controls.Add(this.addChoiceButton);
            this.mainLayout.Controls.Add(this.deleteRowButton);
            this.mainLayout.Controls.Add(this.clearTableButton);
            this.mainLayout.Controls.Add(this.addSelectedChoicesButton);
            this.mainLayout.Controls.Add(this.styleSheetListBox);
            this.mainLayout.Controls.Add(this.titleTextEdit);
            this.mainLayout.Controls.Add(this.clearChoicesButton);
            this.mainLayout.Controls.Add(this.alignRowsButton);
            this.mainLayout.Controls.Add(this.columnCountSpin);
            this.mainLayout.Controls.Add(this.previewBrowser);
            this.mainLayout.Controls.Add(this.rowCountSpin);
            this.mainLayout.Controls.Add(this.saveButton);
            this.mainLayout.Controls.Add(this.cancelButton);
            this.mainLayout.Controls.Add(this.tabControlMain);
            this.mainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainLayout.HiddenItems.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabControlItem});
            this.mainLayout.Location = new System.Drawing.Point(0, 0);
            this.mainLayout.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mainLayout.Name = "LayoutControl3";
            this.mainLayout.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1911, 184, 576, 790);
            this.mainLayout.Root = this.mainLayoutRoot;
            this.mainLayout.Size = new System.Drawing.Size(1421, 917);
            this.mainLayout.TabIndex = 2;
            this.mainLayout.Text = "LayoutControl3";
            this.mainLayout.Click += new System.EventHandler(this.OnLayoutClick);
            // 
            // tableGrid
            // 
            this.tableGrid.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.tableGrid.Location = new System.Drawing.Point(257, 234);
            this.tableGrid.MainView = this.tableGridView;
            this.tableGrid.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tableGrid.Name = "gridControl1";
            this.tableGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cellTextEdit,
            this.cellMemoEdit,
            this.lookupComboBox});
            this.tableGrid.Size = new System.Drawing.Size(1125, 496);
            this.tableGrid.TabIndex = 0;
            this.tableGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.tableGridView});
            this.tableGrid.Click += new System.EventHandler(this.OnGridClick);
            this.tableGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnGridKeyDown);
            this.tableGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnGridKeyPress);
            // 
            // tableGridView
            // 
            this.tableGridView.GridControl = this.tableGrid;
            this.tableGridView.Name = "gridView1";
            this.tableGridView.OptionsCustomization.AllowGroup = false;
            this.tableGridView.OptionsCustomization.AllowSort = false;
            this.tableGridView.OptionsSelection.MultiSelect = true;
            this.tableGridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.tableGridView.OptionsView.ShowColumnHeaders = false;
            this.tableGridView.OptionsView.ShowGroupPanel = false;
            this.tableGridView.OptionsView.ShowIndicator = false;
            // 
            // cellTextEdit
            // 
            this.cellTextEdit.AutoHeight = false;
            this.cellTextEdit.Name = "textEditTableCell";
            // 
            // cellMemoEdit
            // 
            this.cellMemoEdit.Name = "repositoryItemMemoEdit1";
            // 
            // lookupComboBox
            // 
            this.lookupComboBox.AutoComplete = false;
            this.lookupComboBox.AutoHeight = false;
            this.lookupComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.lookupComboBox.Items.AddRange(new object[] {
            "",
            "<1:|:|:|:1>",
            ":|:|:|:><1:|:|:|>movement<:|:|:|:|:>",
            "<1:|:>magnitude<:|:>,,,,,<1:|:>distance<:|:>"});
            this.lookupComboBox.Name = "comboBoxEditGridLookup";
            // 
            // footerRichTextBox
            // 
            this.footerRichTextBox.Location = new System.Drawing.Point(457, 768);
            this.footerRichTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.footerRichTextBox.Name = "richTextBoxFooter";
            this.footerRichTextBox.Size = new System.Drawing.Size(925, 71);
            this.footerRichTextBox.TabIndex = 4;
            this.footerRichTextBox.Text = "";
            this.footerRichTextBox.TextChanged += new System.EventHandler(this.OnFooterTextChanged);
            // 
            // clickModeRadioGroup
            // 
            this.clickModeRadioGroup.Location = new System.Drawing.Point(457, 736);
            this.clickModeRadioGroup.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.clickModeRadioGroup.Name = "radioGroup_MoveGrid";
            this.clickModeRadioGroup.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Edit"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(null, "Move")});
            this.clickModeRadioGroup.Size = new System.Drawing.Size(179, 26);
            this.clickModeRadioGroup.StyleController = this.mainLayout;
            this.clickModeRadioGroup.TabIndex = 5;
            this.clickModeRadioGroup.SelectedIndexChanged += new System.EventHandler(this.OnClickModeChanged);
            // 
            // moveRowDownButton
            // 
            this.moveRowDownButton.Location = new System.Drawing.Point(840, 100);
            this.moveRowDownButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.moveRowDownButton.Name = "button_MoveRowDown";
            this.moveRowDownButton.Size = new System.Drawing.Size(133, 30);
            this.moveRowDownButton.StyleController = this.mainLayout;
            this.moveRowDownButton.TabIndex = 3;
            this.moveRowDownButton.Text = "Move Row Down";
            this.moveRowDownButton.Click += new System.EventHandler(this.OnMoveRowDownClick);
            // 
            // removeChoiceButton
            // 
            this.removeChoiceButton.Enabled = false;
            this.removeChoiceButton.Location = new System.Drawing.Point(38, 666);
            this.removeChoiceButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.removeChoiceButton.Name = "button_RemoveChoice";
            this.removeChoiceButton.Size = new System.Drawing.Size(190, 30);
            this.removeChoiceButton.StyleController = this.mainLayout;
            this.removeChoiceButton.TabIndex = 20;
            this.removeChoiceButton.Text = "Remove Selected Choice";
            this.removeChoiceButton.Click += new System.EventHandler(this.OnRemoveChoiceClick);
            // 
            // moveRowUpButton
            // 
            this.moveRowUpButton.Location = new System.Drawing.Point(719, 100);
            this.moveRowUpButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.moveRowUpButton.Name = "button_MoveRowUp";
            this.moveRowUpButton.Size = new System.Drawing.Size(115, 30);
            this.moveRowUpButton.StyleController = this.mainLayout;
            this.moveRowUpButton.TabIndex = 2;
            this.moveRowUpButton.Text = "Move Row Up";
            this.moveRowUpButton.Click += new System.EventHandler(this.OnMoveRowUpClick);
            // 
            // choicesListBox
            // 
            this.choicesListBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.choicesListBox.Location = new System.Drawing.Point(38, 563);
            this.choicesListBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.choicesListBox.Name = "listBoxChoices";
            this.choicesListBox.Size = new System.Drawing.Size(190, 61);
            this.choicesListBox.StyleController = this.mainLayout;
            this.choicesListBox.TabIndex = 21;
            // 
            // insertRowButton
            // 
            this.insertRowButton.Location = new System.Drawing.Point(565, 100);
            this.insertRowButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.insertRowButton.Name = "button_InsertRow";
            this.insertRowButton.Size = new System.Drawing.Size(148, 30);
            this.insertRowButton.StyleController = this.mainLayout;
            this.insertRowButton.TabIndex = 1;
            this.insertRowButton.Text = "Insert a Row";
            this.insertRowButton.Click += new System.EventHandler(this.OnInsertRowClick);
            // 
            // headerRichTextBox
            // 
            this.headerRichTextBox.Location = new System.Drawing.Point(457, 136);
            this.headerRichTextBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.headerRichTextBox.MaximumSize = new System.Drawing.Size(2570, 177);
            this.headerRichTextBox.Name = "richTextBoxHeader";
            this.headerRichTextBox.Size = new System.Drawing.Size(925, 70);
            this.headerRichTextBox.TabIndex = 5;
            this.headerRichTextBox.Text = "";
            this.headerRichTextBox.TextChanged += new System.EventHandler(this.OnHeaderTextChanged);
            // 
            // addChoiceButton
            // 
            this.addChoiceButton.Location = new System.Drawing.Point(38, 630);
            this.addChoiceButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.addChoiceButton.Name = "button_AddChoice";
            this.addChoiceButton.Size = new System.Drawing.Size(190, 30);
            this.addChoiceButton.StyleController = this.mainLayout;
            this.addChoiceButton.TabIndex = 19;
            this.addChoiceButton.Text = "Add New Choice";
            this.addChoiceButton.Click += new System.EventHandler(this.OnAddChoiceClick);
            // 
            // deleteRowButton
            // 
            this.deleteRowButton.Location = new System.Drawing.Point(423, 100);
            this.deleteRowButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.deleteRowButton.Name = "button_DeleteRow";
            this.deleteRowButton.Size = new System.Drawing.Size(136, 30);
            this.deleteRowButton.StyleController = this.mainLayout;
            this.deleteRowButton.TabIndex = 0;
            this.deleteRowButton.Text = "Delete a Row";
            this.deleteRowButton.Click += new System.EventHandler(this.OnDeleteRowClick);
            // 
            // clearTableButton
            // 
            this.clearTableButton.Location = new System.Drawing.Point(38, 254);
            this.clearTableButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.clearTableButton.Name = "button_ClearTable";
            this.clearTableButton.Size = new System.Drawing.Size(190, 30);
            this.clearTableButton.StyleController = this.mainLayout;
            this.clearTableButton.TabIndex = 13;
            this.clearTableButton.Text = "Clear Table Data";
            this.clearTableButton.Click += new System.EventHandler(this.OnClearTableClick);
            // 
            // addSelectedChoicesButton
            // 
            this.addSelectedChoicesButton.Location = new System.Drawing.Point(38, 479);
            this.addSelectedChoicesButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.addSelectedChoicesButton.Name = "button_FindCommonChoices";
            this.addSelectedChoicesButton.Size = new System.Drawing.Size(190, 30);
            this.addSelectedChoicesButton.StyleController = this.mainLayout;
            this.addSelectedChoicesButton.TabIndex = 10;
            this.addSelectedChoicesButton.Text = "Add Selected Choices";
            this.addSelectedChoicesButton.Click += new System.EventHandler(this.OnAddSelectedChoicesClick);
            // 
            // styleSheetListBox
            // 
            this.styleSheetListBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.styleSheetListBox.Location = new System.Drawing.Point(38, 338);
            this.styleSheetListBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.styleSheetListBox.Name = "listBoxStyleSheet";
            this.styleSheetListBox.Size = new System.Drawing.Size(190, 109);
            this.styleSheetListBox.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.styleSheetListBox.StyleController = this.mainLayout;
            this.styleSheetListBox.TabIndex = 5;
            this.styleSheetListBox.SelectedIndexChanged += new System.EventHandler(this.OnStyleSheetSelected);
            // 
            // titleTextEdit
            // 
            this.titleTextEdit.Location = new System.Drawing.Point(457, 70);
            this.titleTextEdit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.titleTextEdit.Name = "textBoxTitleText";
            this.titleTextEdit.Size = new System.Drawing.Size(925, 26);
            this.titleTextEdit.StyleController = this.mainLayout;
            this.titleTextEdit.TabIndex = 4;
            this.titleTextEdit.TextChanged += new System.EventHandler(this.OnTitleTextChanged);
            // 
            // clearChoicesButton
            // 
            this.clearChoicesButton.Location = new System.Drawing.Point(38, 192);
            this.clearChoicesButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.clearChoicesButton.Name = "button_ClearChoices";
            this.clearChoicesButton.Size = new System.Drawing.Size(190, 30);
            this.clearChoicesButton.StyleController = this.mainLayout;
            this.clearChoicesButton.TabIndex = 9;
            this.clearChoicesButton.Text = "Clear Choices";
            this.clearChoicesButton.Click += new System.EventHandler(this.OnClearChoicesClick);
            // 
            // alignRowsButton
            // 
            this.alignRowsButton.Location = new System.Drawing.Point(38, 130);
            this.alignRowsButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.alignRowsButton.Name = "button_AlignRows";
            this.alignRowsButton.Size = new System.Drawing.Size(190, 30);
            this.alignRowsButton.StyleController = this.mainLayout;
            this.alignRowsButton.TabIndex = 17;
            this.alignRowsButton.Text = "Align All Rows";
            this.alignRowsButton.Click += new System.EventHandler(this.OnAlignRowsClick);
            // 
            // previewBrowser
            // 
            this.previewBrowser.Location = new System.Drawing.Point(38, 70);
            this.previewBrowser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.previewBrowser.MinimumSize = new System.Drawing.Size(26, 24);
            this.previewBrowser.Name = "webBrowserPreview";
            this.previewBrowser.Size = new System.Drawing.Size(1344, 769);
            this.previewBrowser.TabIndex = 4;
            // 
            // rowCountSpin
            // 
            this.rowCountSpin.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.rowCountSpin.Location = new System.Drawing.Point(38, 70);
            this.rowCountSpin.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rowCountSpin.Name = "spinEdit2";
            this.rowCountSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.rowCountSpin.Properties.IsFloatValue = false;
            this.rowCountSpin.Properties.Mask.EditMask = "N00";
            this.rowCountSpin.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.rowCountSpin.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.rowCountSpin.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Horizontal;
            this.rowCountSpin.Size = new System.Drawing.Size(190, 26);
            this.rowCountSpin.StyleController = this.mainLayout;
            this.rowCountSpin.TabIndex = 18;
            // 
            // saveButton
            // 
            this.saveButton.Location = new System.Drawing.Point(1120, 865);
            this.saveButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.saveButton.Name = "button_Save";
            this.saveButton.Size = new System.Drawing.Size(138, 33);
            this.saveButton.StyleController = this.mainLayout;
            this.saveButton.TabIndex = 0;
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.OnSaveClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(1264, 865);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cancelButton.Name = "button_Cancel";
            this.cancelButton.Size = new System.Drawing.Size(138, 33);
            this.cancelButton.StyleController = this.mainLayout;
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
            // 
            // tabControlItem
            // 
            this.tabControlItem.Control = this.tabControlMain;
            this.tabControlItem.CustomizationFormText = "tabbedControlGroup1";
            this.tabControlItem.Location = new System.Drawing.Point(0, 853);
            this.tabControlItem.Name = "tabbedControlGroup1";
            this.tabControlItem.Size = new System.Drawing.Size(1304, 623);
            this.tabControlItem.TextLocation = DevExpress.Utils.Locations.Left;
            this.tabControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.tabControlItem.TextVisible = false;
            // 
            // mainLayoutRoot
            // 
            this.mainLayoutRoot.CustomizationFormText = "mainLayoutRoot";
            this.mainLayoutRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tabbedGroup,
            this.saveButtonItem,
            this.cancelButtonItem,
            this.emptySpaceItem11});
            this.mainLayoutRoot.Location = new System.Drawing.Point(0, 0);
            this.mainLayoutRoot.Name = "Root";
            this.mainLayoutRoot.Size = new System.Drawing.Size(1421, 917);
            this.mainLayoutRoot.TextVisible = false;
            // 
            // tabbedGroup
            // 
            this.tabbedGroup.Location = new System.Drawing.Point(0, 0);
            this.tabbedGroup.Name = "tabbedControlGroup1";
            this.tabbedGroup.SelectedTabPage = this.designGroup;
            this.tabbedGroup.SelectedTabPageIndex = 0;
            this.tabbedGroup.Size = new System.Drawing.Size(1389, 846);
            this.tabbedGroup.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.designGroup,
            this.previewGroup});
            this.tabbedGroup.SelectedPageChanged += new DevExpress.XtraLayout.LayoutTabPageChangedEventHandler(this.OnLayoutTabPageChanged);
            // 
            // designGroup
            // 
            this.designGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tableGridItem,
            this.clearTableItem,
            this.styleSheetItem,
            this.choicesItem,
            this.rowCountItem,
            this.clickModeItem,
            this.footerItem,
            this.titleItem,
            this.cellToolsLabel,
            this.deleteRowItem,
            this.insertRowItem,
            this.moveRowUpItem,
            this.moveRowDownItem,
            this.headerItem,
            this.columnCountItem,
            this.addSelectedChoicesItem,
            this.verticalSeparator,
            this.emptySpaceItem1,
            this.emptySpaceItemA,
            this.clearChoicesItem,
            this.addChoiceItem,
            this.removeChoiceItem,
            this.alignRowsItem,
            this.emptySpaceItem2,
            this.emptySpaceItem3,
            this.emptySpaceItem4,
            this.emptySpaceItem5,
            this.emptySpaceItem6,
            this.emptySpaceItem7,
            this.emptySpaceItem8,
            this.emptySpaceItem9,
            this.emptySpaceItem10});
            this.designGroup.Location = new System.Drawing.Point(0, 0);
            this.designGroup.Name = "layoutControlGroup1";
            this.designGroup.OptionsItemText.TextToControlDistance = 4;
            this.designGroup.Size = new System.Drawing.Size(1350, 775);
            this.designGroup.Text = "Design";
            // 
            // tableGridItem
            // 
            this.tableGridItem.Control = this.tableGrid;
            this.tableGridItem.Location = new System.Drawing.Point(219, 142);
            this.tableGridItem.MinSize = new System.Drawing.Size(106, 26);
            this.tableGridItem.Name = "itemForDataGridView1";
            this.tableGridItem.Size = new System.Drawing.Size(1131, 524);
            this.tableGridItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.tableGridItem.Text = "Table Cell Format";
            this.tableGridItem.TextLocation = DevExpress.Utils.Locations.Top;
            this.tableGridItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // clearTableItem
            // 
            this.clearTableItem.Control = this.clearTableButton;
            this.clearTableItem.Location = new System.Drawing.Point(0, 184);
            this.clearTableItem.MaxSize = new System.Drawing.Size(0, 36);
            this.clearTableItem.MinSize = new System.Drawing.Size(79, 36);
            this.clearTableItem.Name = "buttonClearTable";
            this.clearTableItem.Size = new System.Drawing.Size(196, 36);
            this.clearTableItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.clearTableItem.TextSize = new System.Drawing.Size(0, 0);
            this.clearTableItem.TextVisible = false;
            // 
            // styleSheetItem
            // 
            this.styleSheetItem.Control = this.styleSheetListBox;
            this.styleSheetItem.Location = new System.Drawing.Point(0, 246);
            this.styleSheetItem.MaxSize = new System.Drawing.Size(0, 137);
            this.styleSheetItem.MinSize = new System.Drawing.Size(166, 137);
            this.styleSheetItem.Name = "itemForListBox1";
            this.styleSheetItem.Size = new System.Drawing.Size(196, 137);
            this.styleSheetItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.styleSheetItem.Text = "Style Sheets";
            this.styleSheetItem.TextLocation = DevExpress.Utils.Locations.Top;
            this.styleSheetItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // choicesItem
            // 
            this.choicesItem.Control = this.choicesListBox;
            this.choicesItem.Location = new System.Drawing.Point(0, 471);
            this.choicesItem.MaxSize = new System.Drawing.Size(0, 89);
            this.choicesItem.MinSize = new System.Drawing.Size(56, 89);
            this.choicesItem.Name = "itemForlistBoxChoices";
            this.choicesItem.Size = new System.Drawing.Size(196, 89);
            this.choicesItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.choicesItem.Text = "Cell Choices";
            this.choicesItem.TextLocation = DevExpress.Utils.Locations.Top;
            this.choicesItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // rowCountItem
            // 
            this.rowCountItem.Control = this.rowCountSpin;
            this.rowCountItem.Location = new System.Drawing.Point(0, 0);
            this.rowCountItem.MaxSize = new System.Drawing.Size(0, 30);
            this.rowCountItem.MinSize = new System.Drawing.Size(155, 30);
            this.rowCountItem.Name = "LayoutControlItemF1";
            this.rowCountItem.Size = new System.Drawing.Size(196, 30);
            this.rowCountItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.rowCountItem.Text = " ";
            this.rowCountItem.TextLocation = DevExpress.Utils.Locations.Right;
            this.rowCountItem.TextSize = new System.Drawing.Size(0, 0);
            this.rowCountItem.TextVisible = false;
            // 
            // clickModeItem
            // 
            this.clickModeItem.Control = this.clickModeRadioGroup;
            this.clickModeItem.Location = new System.Drawing.Point(219, 666);
            this.clickModeItem.MaxSize = new System.Drawing.Size(385, 32);
            this.clickModeItem.MinSize = new System.Drawing.Size(385, 32);
            this.clickModeItem.Name = "itemForradioGroup_MoveGrid";
            this.clickModeItem.Size = new System.Drawing.Size(385, 32);
            this.clickModeItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.clickModeItem.Text = "Click Mode on Grid";
            this.clickModeItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // footerItem
            // 
            this.footerItem.Control = this.footerRichTextBox;
            this.footerItem.Location = new System.Drawing.Point(219, 698);
            this.footerItem.MaxSize = new System.Drawing.Size(0, 77);
            this.footerItem.MinSize = new System.Drawing.Size(165, 77);
            this.footerItem.Name = "itemForrichTextBoxFooter";
            this.footerItem.Size = new System.Drawing.Size(1131, 77);
            this.footerItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.footerItem.Text = "Table Footer";
            this.footerItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // titleItem
            // 
            this.titleItem.Control = this.titleTextEdit;
            this.titleItem.Location = new System.Drawing.Point(219, 0);
            this.titleItem.MaxSize = new System.Drawing.Size(0, 30);
            this.titleItem.MinSize = new System.Drawing.Size(155, 30);
            this.titleItem.Name = "itemForTextBoxTableTitle";
            this.titleItem.Size = new System.Drawing.Size(1131, 30);
            this.titleItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.titleItem.Text = "Table Title";
            this.titleItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // cellToolsLabel
            // 
            this.cellToolsLabel.AllowHotTrack = false;
            this.cellToolsLabel.Location = new System.Drawing.Point(219, 30);
            this.cellToolsLabel.MaxSize = new System.Drawing.Size(110, 36);
            this.cellToolsLabel.MinSize = new System.Drawing.Size(110, 36);
            this.cellToolsLabel.Name = "lblCellTools";
            this.cellToolsLabel.Size = new System.Drawing.Size(110, 36);
            this.cellToolsLabel.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.cellToolsLabel.Text = "Cell Tools";
            this.cellToolsLabel.TextSize = new System.Drawing.Size(197, 19);
            // 
            // deleteRowItem
            // 
            this.deleteRowItem.Control = this.deleteRowButton;
            this.deleteRowItem.Location = new System.Drawing.Point(385, 30);
            this.deleteRowItem.MaxSize = new System.Drawing.Size(142, 36);
            this.deleteRowItem.MinSize = new System.Drawing.Size(142, 36);
            this.deleteRowItem.Name = "LayoutControlItemF8";
            this.deleteRowItem.Size = new System.Drawing.Size(142, 36);
            this.deleteRowItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.deleteRowItem.TextSize = new System.Drawing.Size(0, 0);
            this.deleteRowItem.TextVisible = false;
            // 
            // insertRowItem
            // 
            this.insertRowItem.Control = this.insertRowButton;
            this.insertRowItem.Location = new System.Drawing.Point(527, 30);
            this.insertRowItem.MaxSize = new System.Drawing.Size(154, 36);
            this.insertRowItem.MinSize = new System.Drawing.Size(154, 36);
            this.insertRowItem.Name = "LayoutControlItemF7";
            this.insertRowItem.Size = new System.Drawing.Size(154, 36);
            this.insertRowItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.insertRowItem.TextSize = new System.Drawing.Size(0, 0);
            this.insertRowItem.TextVisible = false;
            // 
            // moveRowUpItem
            // 
            this.moveRowUpItem.Control = this.moveRowUpButton;
            this.moveRowUpItem.Location = new System.Drawing.Point(681, 30);
            this.moveRowUpItem.MaxSize = new System.Drawing.Size(121, 36);
            this.moveRowUpItem.MinSize = new System.Drawing.Size(121, 36);
            this.moveRowUpItem.Name = "LayoutControlItemF6";
            this.moveRowUpItem.Size = new System.Drawing.Size(121, 36);
            this.moveRowUpItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.moveRowUpItem.TextSize = new System.Drawing.Size(0, 0);
            this.moveRowUpItem.TextVisible = false;
            // 
            // moveRowDownItem
            // 
            this.moveRowDownItem.Control = this.moveRowDownButton;
            this.moveRowDownItem.Location = new System.Drawing.Point(802, 30);
            this.moveRowDownItem.MaxSize = new System.Drawing.Size(139, 36);
            this.moveRowDownItem.MinSize = new System.Drawing.Size(139, 36);
            this.moveRowDownItem.Name = "LayoutControlItemF5";
            this.moveRowDownItem.Size = new System.Drawing.Size(139, 36);
            this.moveRowDownItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.moveRowDownItem.TextSize = new System.Drawing.Size(0, 0);
            this.moveRowDownItem.TextVisible = false;
            // 
            // headerItem
            // 
            this.headerItem.Control = this.headerRichTextBox;
            this.headerItem.Location = new System.Drawing.Point(219, 66);
            this.headerItem.MaxSize = new System.Drawing.Size(0, 76);
            this.headerItem.MinSize = new System.Drawing.Size(157, 76);
            this.headerItem.Name = "LayoutControlItemF4";
            this.headerItem.Size = new System.Drawing.Size(1131, 76);
            this.headerItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.headerItem.Text = "Table Header";
            this.headerItem.TextSize = new System.Drawing.Size(197, 19);
            // 
            // columnCountItem
            // 
            this.columnCountItem.Control = this.columnCountSpin;
            this.columnCountItem.Location = new System.Drawing.Point(0, 30);
            this.columnCountItem.MaxSize = new System.Drawing.Size(0, 30);
            this.columnCountItem.MinSize = new System.Drawing.Size(155, 30);
            this.columnCountItem.Name = "LayoutControlItemF3";
            this.columnCountItem.Size = new System.Drawing.Size(196, 30);
            this.columnCountItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.columnCountItem.Text = "# Columns";
            this.columnCountItem.TextLocation = DevExpress.Utils.Locations.Right;
            this.columnCountItem.TextSize = new System.Drawing.Size(0, 0);
            this.columnCountItem.TextVisible = false;
            // 
            // addSelectedChoicesItem
            // 
            this.addSelectedChoicesItem.Control = this.addSelectedChoicesButton;
            this.addSelectedChoicesItem.Location = new System.Drawing.Point(0, 409);
            this.addSelectedChoicesItem.MaxSize = new System.Drawing.Size(0, 36);
            this.addSelectedChoicesItem.MinSize = new System.Drawing.Size(126, 36);
            this.addSelectedChoicesItem.Name = "LayoutControlItemF10";
            this.addSelectedChoicesItem.Size = new System.Drawing.Size(196, 36);
            this.addSelectedChoicesItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.addSelectedChoicesItem.TextSize = new System.Drawing.Size(0, 0);
            this.addSelectedChoicesItem.TextVisible = false;
            // 
            // verticalSeparator
            // 
            this.verticalSeparator.AllowHotTrack = false;
            this.verticalSeparator.Location = new System.Drawing.Point(206, 0);
            this.verticalSeparator.Name = "vertCellVertSepBar";
            this.verticalSeparator.Size = new System.Drawing.Size(3, 775);
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(941, 30);
            this.emptySpaceItem1.MinSize = new System.Drawing.Size(1, 1);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(409, 36);
            this.emptySpaceItem1.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItemA
            // 
            this.emptySpaceItemA.AllowHotTrack = false;
            this.emptySpaceItemA.Location = new System.Drawing.Point(604, 666);
            this.emptySpaceItemA.Name = "emptySpaceItemA";
            this.emptySpaceItemA.Size = new System.Drawing.Size(746, 32);
            this.emptySpaceItemA.TextSize = new System.Drawing.Size(0, 0);
            // 
            // clearChoicesItem
            // 
            this.clearChoicesItem.Control = this.clearChoicesButton;
            this.clearChoicesItem.Location = new System.Drawing.Point(0, 122);
            this.clearChoicesItem.MaxSize = new System.Drawing.Size(0, 36);
            this.clearChoicesItem.MinSize = new System.Drawing.Size(165, 36);
            this.clearChoicesItem.Name = "LayoutControlItemF9";
            this.clearChoicesItem.Size = new System.Drawing.Size(196, 36);
            this.clearChoicesItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.clearChoicesItem.TextSize = new System.Drawing.Size(0, 0);
            this.clearChoicesItem.TextVisible = false;
            // 
            // addChoiceItem
            // 
            this.addChoiceItem.Control = this.addChoiceButton;
            this.addChoiceItem.Location = new System.Drawing.Point(0, 560);
            this.addChoiceItem.MaxSize = new System.Drawing.Size(0, 36);
            this.addChoiceItem.MinSize = new System.Drawing.Size(79, 36);
            this.addChoiceItem.Name = "button_AddChoice";
            this.addChoiceItem.Size = new System.Drawing.Size(196, 36);
            this.addChoiceItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.addChoiceItem.TextSize = new System.Drawing.Size(0, 0);
            this.addChoiceItem.TextVisible = false;
            // 
            // removeChoiceItem
            // 
            this.removeChoiceItem.Control = this.removeChoiceButton;
            this.removeChoiceItem.Location = new System.Drawing.Point(0, 596);
            this.removeChoiceItem.MaxSize = new System.Drawing.Size(0, 36);
            this.removeChoiceItem.MinSize = new System.Drawing.Size(103, 36);
            this.removeChoiceItem.Name = "button_RemoveChoice";
            this.removeChoiceItem.Size = new System.Drawing.Size(196, 36);
            this.removeChoiceItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.removeChoiceItem.TextSize = new System.Drawing.Size(0, 0);
            this.removeChoiceItem.TextVisible = false;
            // 
            // alignRowsItem
            // 
            this.alignRowsItem.Control = this.alignRowsButton;
            this.alignRowsItem.Location = new System.Drawing.Point(0, 60);
            this.alignRowsItem.MaxSize = new System.Drawing.Size(0, 36);
            this.alignRowsItem.MinSize = new System.Drawing.Size(176, 36);
            this.alignRowsItem.Name = "LayoutControlItemF2";
            this.alignRowsItem.Size = new System.Drawing.Size(196, 36);
            this.alignRowsItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.alignRowsItem.TextSize = new System.Drawing.Size(0, 0);
            this.alignRowsItem.TextVisible = false;
            // 
            // emptySpaceItem2
            // 
            this.emptySpaceItem2.AllowHotTrack = false;
            this.emptySpaceItem2.Location = new System.Drawing.Point(196, 0);
            this.emptySpaceItem2.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem2.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem2.Name = "emptySpaceItem2";
            this.emptySpaceItem2.Size = new System.Drawing.Size(10, 775);
            this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem3
            // 
            this.emptySpaceItem3.AllowHotTrack = false;
            this.emptySpaceItem3.Location = new System.Drawing.Point(209, 0);
            this.emptySpaceItem3.MaxSize = new System.Drawing.Size(10, 0);
            this.emptySpaceItem3.MinSize = new System.Drawing.Size(10, 10);
            this.emptySpaceItem3.Name = "emptySpaceItem3";
            this.emptySpaceItem3.Size = new System.Drawing.Size(10, 775);
            this.emptySpaceItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem3.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem4
            // 
            this.emptySpaceItem4.AllowHotTrack = false;
            this.emptySpaceItem4.Location = new System.Drawing.Point(0, 632);
            this.emptySpaceItem4.MaxSize = new System.Drawing.Size(196, 0);
            this.emptySpaceItem4.MinSize = new System.Drawing.Size(196, 10);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(196, 143);
            this.emptySpaceItem4.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem5
            // 
            this.emptySpaceItem5.AllowHotTrack = false;
            this.emptySpaceItem5.Location = new System.Drawing.Point(0, 96);
            this.emptySpaceItem5.MaxSize = new System.Drawing.Size(0, 26);
            this.emptySpaceItem5.MinSize = new System.Drawing.Size(106, 26);
            this.emptySpaceItem5.Name = "emptySpaceItem5";
            this.emptySpaceItem5.Size = new System.Drawing.Size(196, 26);
            this.emptySpaceItem5.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem5.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem6
            // 
            this.emptySpaceItem6.AllowHotTrack = false;
            this.emptySpaceItem6.Location = new System.Drawing.Point(0, 158);
            this.emptySpaceItem6.MaxSize = new System.Drawing.Size(0, 26);
            this.emptySpaceItem6.MinSize = new System.Drawing.Size(106, 26);
            this.emptySpaceItem6.Name = "emptySpaceItem6";
            this.emptySpaceItem6.Size = new System.Drawing.Size(196, 26);
            this.emptySpaceItem6.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem6.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem7
            // 
            this.emptySpaceItem7.AllowHotTrack = false;
            this.emptySpaceItem7.Location = new System.Drawing.Point(0, 220);
            this.emptySpaceItem7.MaxSize = new System.Drawing.Size(0, 26);
            this.emptySpaceItem7.MinSize = new System.Drawing.Size(106, 26);
            this.emptySpaceItem7.Name = "emptySpaceItem7";
            this.emptySpaceItem7.Size = new System.Drawing.Size(196, 26);
            this.emptySpaceItem7.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem7.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem8
            // 
            this.emptySpaceItem8.AllowHotTrack = false;
            this.emptySpaceItem8.Location = new System.Drawing.Point(0, 383);
            this.emptySpaceItem8.MaxSize = new System.Drawing.Size(0, 26);
            this.emptySpaceItem8.MinSize = new System.Drawing.Size(106, 26);
            this.emptySpaceItem8.Name = "emptySpaceItem8";
            this.emptySpaceItem8.Size = new System.Drawing.Size(196, 26);
            this.emptySpaceItem8.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem8.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem9
            // 
            this.emptySpaceItem9.AllowHotTrack = false;
            this.emptySpaceItem9.Location = new System.Drawing.Point(0, 445);
            this.emptySpaceItem9.MaxSize = new System.Drawing.Size(0, 26);
            this.emptySpaceItem9.MinSize = new System.Drawing.Size(106, 26);
            this.emptySpaceItem9.Name = "emptySpaceItem9";
            this.emptySpaceItem9.Size = new System.Drawing.Size(196, 26);
            this.emptySpaceItem9.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem9.TextSize = new System.Drawing.Size(0, 0);
            // 
            // emptySpaceItem10
            // 
            this.emptySpaceItem10.AllowHotTrack = false;
            this.emptySpaceItem10.Location = new System.Drawing.Point(329, 30);
            this.emptySpaceItem10.MaxSize = new System.Drawing.Size(56, 36);
            this.emptySpaceItem10.MinSize = new System.Drawing.Size(56, 36);
            this.emptySpaceItem10.Name = "emptySpaceItem10";
            this.emptySpaceItem10.Size = new System.Drawing.Size(56, 36);
            this.emptySpaceItem10.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.emptySpaceItem10.TextSize = new System.Drawing.Size(0, 0);
            // 
            // previewGroup
            // 
            this.previewGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.previewBrowserItem});
            this.previewGroup.Location = new System.Drawing.Point(0, 0);
            this.previewGroup.Name = "layoutControlGroup2";
            this.previewGroup.OptionsItemText.TextToControlDistance = 4;
            this.previewGroup.Size = new System.Drawing.Size(1350, 775);
            this.previewGroup.Text = "Preview";
            // 
            // previewBrowserItem
            // 
            this.previewBrowserItem.Control = this.previewBrowser;
            this.previewBrowserItem.Location = new System.Drawing.Point(0, 0);
            this.previewBrowserItem.Name = "itemForwebBrowserPreview";
            this.previewBrowserItem.Size = new System.Drawing.Size(1350, 775);
            this.previewBrowserItem.TextSize = new System.Drawing.Size(0, 0);
            this.previewBrowserItem.TextVisible = false;
            // 
            // saveButtonItem
            // 
            this.saveButtonItem.Control = this.saveButton;
            this.saveButtonItem.Location = new System.Drawing.Point(1101, 846);
            this.saveButtonItem.MaxSize = new System.Drawing.Size(144, 39);
            this.saveButtonItem.MinSize = new System.Drawing.Size(144, 39);
            this.saveButtonItem.Name = "itemForbutton_Save";
            this.saveButtonItem.Size = new System.Drawing.Size(144, 39);
            this.saveButtonItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.saveButtonItem.TextSize = new System.Drawing.Size(0, 0);
            this.saveButtonItem.TextVisible = false;
            // 
            // cancelButtonItem
            // 
            this.cancelButtonItem.Control = this.cancelButton;
            this.cancelButtonItem.Location = new System.Drawing.Point(1245, 846);
            this.cancelButtonItem.MaxSize = new System.Drawing.Size(144, 39);
            this.cancelButtonItem.MinSize = new System.Drawing.Size(144, 39);
            this.cancelButtonItem.Name = "itemForbutton_Cancel";
            this.cancelButtonItem.Size = new System.Drawing.Size(144, 39);
            this.cancelButtonItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.cancelButtonItem.TextSize = new System.Drawing.Size(0, 0);
            this.cancelButtonItem.TextVisible = false;
            // 
            // emptySpaceItem11
            // 
            this.emptySpaceItem11.AllowHotTrack = false;
            this.emptySpaceItem11.Location = new System.Drawing.Point(0, 846);
            this.emptySpaceItem11.Name = "emptySpaceItem11";
            this.emptySpaceItem11.Size = new System.Drawing.Size(1101, 39);
            this.emptySpaceItem11.TextSize = new System.Drawing.Size(0, 0);
            // 
            // unusedDesignPage
            // 
            this.unusedDesignPage.Name = "xtraTabPage1";
            this.unusedDesignPage.Size = new System.Drawing.Size(842, 442);
            this.unusedDesignPage.Text = "Design";
            // 
            // unusedPreviewPage
            // 
            this.unusedPreviewPage.Name = "xtraTabPage2";
            this.unusedPreviewPage.Size = new System.Drawing.Size(842, 464);
            this.unusedPreviewPage.Text = "Preview";
            // 
            // deleteRowsButton
            // 
            this.deleteRowsButton.Location = new System.Drawing.Point(100, 41);
            this.deleteRowsButton.Name = "button_DeleteRows";
            this.deleteRowsButton.Size = new System.Drawing.Size(75, 23);
            this.deleteRowsButton.TabIndex = 17;
            this.deleteRowsButton.Text = "Delete Rows";
            // 
            // numRowsSpin
            // 
            this.numRowsSpin.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numRowsSpin.Location = new System.Drawing.Point(83, 21);
            this.numRowsSpin.Name = "numericUpDownNumRows";
            this.numRowsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numRowsSpin.Size = new System.Drawing.Size(43, 20);
            this.numRowsSpin.TabIndex = 18;
            // 
            // numColsSpin
            // 
            this.numColsSpin.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numColsSpin.Location = new System.Drawing.Point(83, 21);
            this.numColsSpin.Name = "numericUpDownNumCols";
            this.numColsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.numColsSpin.Size = new System.Drawing.Size(43, 20);
            this.numColsSpin.TabIndex = 18;
            // 
            // colsSpin
            // 
            this.colsSpin.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.colsSpin.Location = new System.Drawing.Point(61, 44);
            this.colsSpin.Name = "numericUpDownCols";
            this.colsSpin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.colsSpin.Size = new System.Drawing.Size(43, 20);
            this.colsSpin.TabIndex = 19;
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(1421, 917);
            this.Controls.Add(this.mainLayout);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "Form3";
            this.Text = "Table Format Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.tabControlMain)).EndInit();
            this.tabControlMain.ResumeLayout(false);
            this.tabPageDesign.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.leftScrollPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.leftLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftLayoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewPanel)).EndInit();
            this.previewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.footerPanel)).EndInit();
            this.footerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.footerLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.footerLayoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel)).EndInit();
            this.tablePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableLayout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableLayoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCountSpin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayout)).EndInit();
            this.mainLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tableGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellMemoEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lookupComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clickModeRadioGroup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.choicesListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleSheetListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowCountSpin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControlItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainLayoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.designGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tableGridItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clearTableItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.styleSheetItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.choicesItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rowCountItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clickModeItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.footerItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.titleItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellToolsLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deleteRowItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.insertRowItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.moveRowUpItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.moveRowDownItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.headerItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnCountItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addSelectedChoicesItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verticalSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItemA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.clearChoicesItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addChoiceItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.removeChoiceItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alignRowsItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.previewBrowserItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.saveButtonItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cancelButtonItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRowsSpin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColsSpin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colsSpin.Properties)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    #region Method to fill components with info from orginal format

    /// <summary>
    /// Binds the grid to the working table, copies the texts and choices into their controls,
    /// builds the cell combo box and the context menu, lists the style sheets, hooks cell drawing
    /// and syncs the row and column spins.
    /// </summary>
    protected void LoadDesign() // Called from the constructor
    {
        formatTable = CurrentDesign.Table;
        tableGrid.DataSource = formatTable;
        titleTextEdit.Text = CurrentDesign.TitleText;
        headerRichTextBox.Text = CurrentDesign.HeaderText;
        footerRichTextBox.Text = CurrentDesign.FooterText;

        // The remove button starts disabled in the designer and is enabled only when at least one
        // choice is loaded.
        foreach (string t in CurrentDesign.Choices)
        {
            choicesListBox.Items.Add(t);
            removeChoiceButton.Enabled = true;
        }

        // Set up the shortcut list for the grid cells
        cellComboBox = new RepositoryItemComboBox();
        cellComboBox.PopupSizeable = true;
        lookupNames = CurrentDesign.h();  // column numbers/names for lookup list

        choiceNames = CurrentDesign.Choices;  // choice names for lookup list
        // The combo items are filled before the editor is attached to the columns, so the list is
        // complete when a cell is first edited.
        FillComboItems(lookupNames, choiceNames);

        // The columns exist only once DataSource is set above. RebindTable repeats this assignment
        // because clearing the columns drops it.
        foreach (GridColumn col in this.tableGridView.Columns) col.ColumnEdit = cellComboBox;

        NotifyChoicesChanged(lookupNames, choiceNames);

        // Build context menu
        menuChoices = new List<string>();
        // "(Clear)" is listed first. ApplyChoiceToCells turns it into an empty string, so this
        // menu item empties the selected cells.
        menuChoices.Add("(Clear)");
        foreach (string s in CurrentDesign.z())
        {
            menuChoices.Add(s);
        }
        // The menu is rebuilt from scratch here and attached to the grid, replacing any earlier
        // menu.
        BuildContextMenu(menuChoices);

        // Find all of the style sheets
        LoadStyleSheets();

        // Custom draw cells to show their formatting
        tableGridView.CustomDrawCell += OnCustomDrawCell;

        // Set number of rows and columns
        rowCountSpin.Value = CurrentDesign.NumTableRows;
        // Both spins take values from 1 to 100, so the design's counts must fall in that range for
        // these assignments to hold.
        columnCountSpin.Value = CurrentDesign.NumTableCols;
    }

    /// <summary>
    /// Runs for each cell the grid paints. It can swap the shown text for the value from m and
    /// tints cells inside the design's bounds by whether m returns text for them.
    /// </summary>
    private void OnCustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
        int row, col;
        row = e.RowHandle;
        col = GetColumnIndex(e.Column);
        // Only the displayed text changes; the cell value stored in the table stays the raw format
        // string.
        if (DisplayValues)
        {
            // in move mode show the formatted text, not the raw format string
            String value = CurrentDesign.m(col, row);
            e.DisplayText = value;
        }

        // Cells outside NumTableRows by NumTableCols keep the grid's default look.
        if (row < CurrentDesign.NumTableRows && col < CurrentDesign.NumTableCols)
        {
            bool selected = false;
            // Scans the whole selection for every painted cell, so selected cells keep the grid's
            // selection colour instead of being tinted.
            foreach (GridCell c1 in tableGridView.GetSelectedCells())
            {
                int col1 = GetColumnIndex(c1.Column);
                int row1 = c1.RowHandle;
                if (col1 == col && row1 == row) { selected = true; break; }
            }
            if (!selected)
            {
                // PaleGreen marks a cell whose m value is non-empty and white marks one whose
                // value is empty. With no selection, a 3 by 3 table with one filled cell shows one
                // green cell and eight white ones.
                if (CurrentDesign.m(col, row) != "")
                {
                    e.Appearance.BackColor = Color.PaleGreen;
                }
                else
                {
                    e.Appearance.BackColor = Color.White;
                }
            }
        }
    }

    /// <summary>
    /// Finds a column's zero-based position by comparing references against the view's columns in
    /// order; every method that turns a GridCell into a column number for CurrentDesign goes
    /// through here.
    /// </summary>
    protected int GetColumnIndex(GridColumn column)
    {
        int i = 0;
        foreach (GridColumn column1 in tableGridView.Columns)
        {
            if (column == column1)
            {
                return i;
            }
            i++;
        }
        return 1;
    }

    /// <summary>
    /// The single path by which ApplyChoiceToCells writes a cell, passing column before row, as l
    /// expects.
    /// </summary>
    protected void SetCellValue(int col, int row, string s)
    {
        CurrentDesign.l(col, row, s);
    }

    /// <summary>
    /// Lists every .css file in the style_sheets folder under the application's start-up folder,
    /// then picks which sheet to highlight and possibly store.
    /// </summary>
    protected void LoadStyleSheets()
    {
        // Built from Application.StartupPath, so the folder is looked up beside the executable and
        // not in the working directory.
        string sheetPath = Application.StartupPath + Path.DirectorySeparatorChar + "style_sheets";
        try
        {
            string[] filePaths = Directory.GetFiles(sheetPath);
            foreach (string filePath in filePaths)
            {
                string extension = Path.GetExtension(filePath);
                string file = Path.GetFileNameWithoutExtension(filePath);
                // The extension is compared in lower case, so "Blue.CSS" is listed as "Blue". Only
                // the name without its extension is shown, and the selection handlers add ".css"
                // back.
                if (extension.ToLower() == ".css") styleSheetListBox.Items.Add(file);
            }
        }
        catch (UnauthorizedAccessException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (ArgumentException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (DirectoryNotFoundException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (PathTooLongException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (IOException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (System.Security.SecurityException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (NotSupportedException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }
        catch (ObjectDisposedException) { Error.Report("Unable to read from your style sheet folder " + sheetPath); }

        // If no sheet was found, or the folder could not be read and the error was reported,
        // nothing is selected and CurrentDesign.StyleSheet is left as it was.
        if (styleSheetListBox.Items.Count > 0)
        {
            // A design that already names a sheet only has the matching list entry highlighted.
            // The selection event that follows is swallowed by the skip flag, so the stored path
            // is kept.
            if (!string.IsNullOrEmpty(CurrentDesign.StyleSheet))
            {
                SelectCurrentStyleSheet();
                return;
            }
            else if (styleSheetListBox.Items.Contains("3-column_style_horiz_chart"))
            {
                // With no stored sheet, this named sheet is preferred when present. Otherwise
                // index 0 is used, which is the alphabetically first name because the list sorts
                // ascending.
                styleSheetListBox.SelectedIndex = styleSheetListBox.Items.IndexOf("3-column_style_horiz_chart");
            }
            else
            {
                styleSheetListBox.SelectedIndex = 0;
            }
            // The selection event above was swallowed by the skip flag, so the chosen sheet is
            // stored here explicitly.
            ApplySelectedStyleSheet();
        }
    }

    protected void NotifyChoicesChanged(List<string> lookupList, List<string> radioNames)
    {

    }

    /// <summary>
    /// Rebuilds the grid's combo list from scratch: entries from the first list come first, then
    /// the choices, each wrapped in the same markers. For example, "speed" becomes
    /// "&lt;1:|:|&gt;speed&lt;:|:|:1&gt;". Clearing first keeps repeated calls from duplicating
    /// entries.
    /// </summary>
    protected void FillComboItems(List<string> lookupList, List<string> radioNames)
    {
        cellComboBox.Items.Clear();
        foreach (string s in lookupList)
        {
            cellComboBox.Items.Add("<1:|:|>" + s + "<:|:|:1>");
        }
        foreach (string s in radioNames)
        {
            cellComboBox.Items.Add("<1:|:|>" + s + "<:|:|:1>");
        }
    }

    /// <summary>
    /// Lays out the grid's context menu: the picker item, a separator, one prefixed item per entry
    /// in list, another separator, then the row and column commands.
    /// </summary>
    protected void BuildContextMenu(List<string> list)
    {
        // Build a context menu from the list of choices
        cellContextMenu = new ContextMenu();
        // Every item, separators included, shares one handler that dispatches on the item text. A
        // label renamed here must also be renamed in OnContextMenuClick, or the item will do
        // nothing.
        cellContextMenu.MenuItems.Add("Add Selected Choices", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("-", OnContextMenuClick);
        foreach (string s in list)
        {
            // For example, the entry "(Clear)" becomes the label "Choice To Cell*(Clear)".
            cellContextMenu.MenuItems.Add(ChoiceMenuPrefix + s, OnContextMenuClick);
        }
        cellContextMenu.MenuItems.Add("-", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Insert Row*", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Append Column*", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Insert Column*", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Delete Column*", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Delete Row*", OnContextMenuClick);
        cellContextMenu.MenuItems.Add("Append Row*", OnContextMenuClick);
        // Replaces any menu attached earlier, since BuildContextMenu creates a new ContextMenu on
        // every call.
        this.tableGrid.ContextMenu = cellContextMenu; // Set context menu on the table grid
    }

    #endregion

    #region Context menu on cells

    /// <summary>
    /// Dispatches on the exact label of the clicked item. Separators match no branch and do
    /// nothing.
    /// </summary>
    private void OnContextMenuClick(object sender, System.EventArgs e)
    {
        // The label is compared as it stands, with no '&' stripping, which matches the labels
        // added in BuildContextMenu.
        string stringToInsert = ((MenuItem)sender).Text;
        if (stringToInsert == "Add Selected Choices")
        {
            OpenPickerForSelection();
        }
        else if (stringToInsert.StartsWith(ChoiceMenuPrefix))
        {
            ApplyChoiceToCells(stringToInsert);
        }
        else if (stringToInsert == "Append Row*")
        {
            AppendRow();
        }
        else if (stringToInsert == "Delete Row*")
        {
            RemoveSelectedRow();
        }
        else if (stringToInsert == "Insert Row*")
        {
            InsertRow();
        }
        else if (stringToInsert == "Append Column*")
        {
            AppendColumn();
        }
        else if (stringToInsert == "Insert Column*")
        {
            InsertColumn();
        }
        else if (stringToInsert == "Delete Column*")
        {
            DeleteSelectedColumn();
        }
    }

    /// <summary>
    /// Gathers every string from h that occurs inside the text of any selected cell, each only
    /// once, and opens a new picker preselected with them. Unlike OpenChoicePicker, it opens a new
    /// form on every call.
    /// </summary>
    protected void OpenPickerForSelection()
    {
        // get lookup list
        List<string> list = new List<string>();

        List<string> choiceList = CurrentDesign.h();

        foreach (GridCell gridCell1 in tableGridView.GetSelectedCells())
        {
            // Get the column and row selected
            int col = GetColumnIndex(gridCell1.Column);
            int row = gridCell1.RowHandle;

            // get the content of that cell
            string s = (string)tableGridView.GetDataRow(row).ItemArray[col];

            // see if we have 1 or more of the lookup list substrings
            foreach (string lookupString in choiceList)
            {
                // A substring test, so a cell "a speed b" matches the lookup string "speed". A
                // string found in several cells is added once.
                if (s.Contains(lookupString) && !list.Contains(lookupString))
                {
                    list.Add(lookupString);
                }
            }
        }

        // create lookup form          
        DesignFormatForm ef = new DesignFormatForm(CurrentDesign) { MdiParent = MdiParent };
        // The list is handed over before Show, so the picker opens with these entries already
        // selected.
        ef.SelectAttributes(list);
        ef.Show();
    }

    /// <summary>
    /// Strips the prefix from the menu label and writes the rest into every selected cell. For
    /// example, "Choice To Cell*bold" writes "bold". "(Clear)" writes an empty string, and so would
    /// any entry from z that is literally "(Clear)".
    /// </summary>
    protected void ApplyChoiceToCells(string text)
    {
        // get string from menu
        string newText = text.Substring(ChoiceMenuPrefix.Length, text.Length - ChoiceMenuPrefix.Length);

        // if (clear) leave string empty
        if (newText == "(Clear)") newText = "";

        // for all cells selected
        foreach (GridCell gridCell1 in tableGridView.GetSelectedCells())
        {
            // Get the column and row of the cell
            int col = GetColumnIndex(gridCell1.Column);
            int row = gridCell1.RowHandle;

            SetCellValue(col, row, newText);
        }
    }

    /// <summary>
    /// GetFocusedColumn also selects the whole column, so the user sees which cells will go before
    /// answering the prompt.
    /// </summary>
    protected void DeleteSelectedColumn()
    {
        GridColumn FocusedCol = GetFocusedColumn();
        if (FocusedCol != null)
        {
            string messageBoxText = "This will attempt to delete the selected column. " + Environment.NewLine + "Do you want to do this?";
            string strCaption = "Attempting to Delete Column";
            if (MessageBox.Show(messageBoxText, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The column is passed by its FieldName. RebindTable follows because the table's
                // set of columns has changed and the grid must rebuild its columns.
                CurrentDesign.o(FocusedCol.FieldName);
                RebindTable();
                columnCountSpin.Value = CurrentDesign.NumTableCols;
            }
        }
    }

    /// <summary>
    /// GetFocusedRow selects the whole row before the prompt. A handle outside the design's rows
    /// gives -1, and then nothing happens.
    /// </summary>
    protected void RemoveSelectedRow()
    {
        int FocusedRow = GetFocusedRow();
        if (FocusedRow != -1)
        {
            string messageBoxText = "This will attempt to delete the selected row. " + Environment.NewLine + "Do you want to do this?";
            string strCaption = "Attempting to Delete Row";
            if (MessageBox.Show(messageBoxText, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Row changes keep the same columns, so refreshing the data source is enough here;
                // a full RebindTable is not needed.
                CurrentDesign.s(FocusedRow);
                tableGrid.RefreshDataSource();
                rowCountSpin.Value = CurrentDesign.NumTableRows;
            }
        }
    }

    /// <summary>
    /// Passes the focused row index to t without asking for confirmation, then refreshes the grid
    /// and syncs the row spin.
    /// </summary>
    private void InsertRow()
    {
        // Insert a row before the selected one
        int FocusedRow = GetFocusedRow();
        if (FocusedRow != -1)
        {
            CurrentDesign.t(FocusedRow);
            tableGrid.RefreshDataSource();
            rowCountSpin.Value = CurrentDesign.NumTableRows;
        }
    }

    /// <summary>
    /// Same flow as InsertRow but calls u with the focused index.
    /// </summary>
    private void AppendRow()
    {
        // Insert a row after the selected one
        int FocusedRow = GetFocusedRow();
        if (FocusedRow != -1)
        {
            CurrentDesign.u(FocusedRow);
            tableGrid.RefreshDataSource();
            rowCountSpin.Value = CurrentDesign.NumTableRows;
        }
    }

    /// <summary>
    /// Column inserts go through v with a position and a count of 1, and AppendColumn differs only
    /// by passing the next position.
    /// </summary>
    private void InsertColumn()
    {
        // insert a column left of the selected one
        GridColumn FocusedCol = GetFocusedColumn();
        // For the third column this passes 2; AppendColumn passes 3 for the same column.
        int FocusedColInt = GetColumnIndex(FocusedCol);    // return index of this column, starting at zero
        CurrentDesign.v(FocusedColInt, 1);
        RebindTable();
        columnCountSpin.Value = CurrentDesign.NumTableCols;
    }

    private void AppendColumn()
    {
        // insert a column right of the selected one
        GridColumn FocusedCol = GetFocusedColumn();
        // The +1 is the only difference from InsertColumn.
        int FocusedColInt = GetColumnIndex(FocusedCol) + 1;    // index of this column, starting at zero, plus one to insert after it
        CurrentDesign.v(FocusedColInt, 1);
        RebindTable();
        columnCountSpin.Value = CurrentDesign.NumTableCols;
    }

    /// <summary>
    /// Detaches the grid and clears its columns before rebinding, so the view builds its columns
    /// afresh from the table that CurrentDesign now returns. This matters after columns are added
    /// or removed.
    /// </summary>
    protected void RebindTable()
    {
        // detach the table from the grid
        tableGrid.DataSource = null;

        // remove the columns from the grid
        tableGridView.Columns.Clear();

        // refresh the datasource again
        tableGrid.RefreshDataSource();

        // Refresh view to take up removal of columns from datasource
        tableGridView.RefreshData();

        // read the updated table from the design
        formatTable = CurrentDesign.Table;

        // set the item data source back on
        tableGrid.DataSource = formatTable;
        // The new columns exist only after this rebinding, which is why the combo editor has to be
        // attached again below.
        tableGrid.RefreshDataSource();

        // We have to reset all of the columns to have the ComboBox associated with them
        foreach (GridColumn gc in this.tableGridView.Columns) gc.ColumnEdit = cellComboBox;

        // Refresh view
        tableGridView.RefreshData();
    }

    /// <summary>
    /// Returns the focused column, or null when none is focused. As a side effect it selects rows 0
    /// to NumTableRows-1 in that column.
    /// </summary>
    protected GridColumn GetFocusedColumn()
    {
        // get focused column
        GridColumn FocusedCol = tableGridView.FocusedColumn;
        if (FocusedCol != null)
        {
            // Select all cells in that column of the grid (including the header)
            tableGridView.SelectCells(0, FocusedCol, CurrentDesign.NumTableRows - 1, FocusedCol);
            return FocusedCol;
        }
        return null;
    }

    /// <summary>
    /// Returns the focused row handle only when it lies in 0 to NumTableRows-1, selecting that
    /// whole row across the first to last column. Other handles give -1.
    /// </summary>
    protected int GetFocusedRow()
    {
        // get focused row
        int FocusedRow = tableGridView.FocusedRowHandle;
        if (FocusedRow >= 0 && FocusedRow < CurrentDesign.NumTableRows)
        {
            GridColumn FocusedCol1 = tableGridView.Columns[0];
            GridColumn FocusedCol2 = tableGridView.Columns[tableGridView.Columns.Count - 1];
            // Select all cells in that row of the grid
            tableGridView.SelectCells(FocusedRow, FocusedCol1, FocusedRow, FocusedCol2);
            return FocusedRow;
        }
        return -1;
    }

    #endregion

    #region Methods for buttons with text in insertion powers...

    // Buttons insert their text into the table title

    private void OnDeleteRowClick(object sender, EventArgs e)
    {
        string buttonLabel = deleteRowButton.Text.Replace("&", "");
        InsertIntoTitle(buttonLabel);
    }

    private void OnInsertRowClick(object sender, EventArgs e)
    {
        string buttonLabel = insertRowButton.Text.Replace("&", "");
        InsertIntoTitle(buttonLabel);
    }

    private void OnMoveRowUpClick(object sender, EventArgs e)
    {
        string buttonLabel = moveRowUpButton.Text.Replace("&", "");
        InsertIntoTitle(buttonLabel);
    }

    private void OnMoveRowDownClick(object sender, EventArgs e)
    {
        string buttonLabel = moveRowDownButton.Text.Replace("&", "");
        InsertIntoTitle(buttonLabel);
    }


    /// <summary>
    /// Inserts text at the caret of the title box and puts the caret just after it. For a title
    /// "AB" with the caret at 1, "Delete a Row" gives "ADelete a RowB" with the caret at 13.
    /// </summary>
    private void InsertIntoTitle(string text)
    {
        int insertPos = titleTextEdit.SelectionStart;
        // Setting Text raises OnTitleTextChanged, so CurrentDesign.TitleText is updated as well.
        titleTextEdit.Text = titleTextEdit.Text.Insert(insertPos, text);
        titleTextEdit.Focus();
        titleTextEdit.Select(insertPos + text.Length, 0);
    }

    /// <summary>
    /// Adds the entered text to the list box and to choiceNames, then rebuilds the combo items so
    /// the new choice is offered in the grid at once.
    /// </summary>
    private void OnAddChoiceClick(object sender, System.EventArgs e)
    {
        string choice = InputDialogHelper.ShowInputDialog("Add a new choice", "Enter a new choice");
        // Only an empty string is rejected; a text already in the list is added again.
        if (choice != "")
        {
            choicesListBox.Items.Add(choice);
            removeChoiceButton.Enabled = true;
            // Add to our lists, and rebuild lookup list used in grid
            choiceNames.Add(choice);
            FillComboItems(lookupNames, choiceNames);
            NotifyChoicesChanged(lookupNames, choiceNames);
        }
    }

    /// <summary>
    /// Removes the highlighted choice from the list box and from choiceNames, then rebuilds the
    /// combo items. With nothing highlighted, only the enable check runs.
    /// </summary>
    private void OnRemoveChoiceClick(object sender, System.EventArgs e)
    {
        int i = choicesListBox.SelectedIndex;
        if (i != -1)
        {
            // remove it from the data structures
            string choice = (string)choicesListBox.Items[i];
            choicesListBox.Items.RemoveAt(i);

            // Remove it from the choice list and rebuild lookup list used in grid
            choiceNames.Remove(choice);

            FillComboItems(lookupNames, choiceNames);
            NotifyChoicesChanged(lookupNames, choiceNames);
        }
        // Disables the button once the list is empty, the reverse of what LoadDesign and
        // OnAddChoiceClick do.
        if (choicesListBox.Items.Count == 0)
        {
            removeChoiceButton.Enabled = false;
        }
    }

    private void OnAddSelectedChoicesClick(object sender, System.EventArgs e)
    {
        OpenChoicePicker();
    }

    /// <summary>
    /// Keeps at most one visible picker from this button: a visible picker is focused, while a
    /// closed or hidden one is replaced by a new form.
    /// </summary>
    protected void OpenChoicePicker()
    {
        if (choicePicker != null && choicePicker.Visible) { choicePicker.Focus(); return; }
        choicePicker = new DesignFormatForm(CurrentDesign) { MdiParent = MdiParent };
        choicePicker.Show();
    }

    /// <summary>
    /// The null check matters because InitializeComponent can raise this event before the
    /// constructor assigns CurrentDesign; the header and footer handlers guard in the same way.
    /// </summary>
    private void OnTitleTextChanged(object sender, System.EventArgs e)  // Update title string
    {
        if (CurrentDesign != null) CurrentDesign.TitleText = titleTextEdit.Text;
    }

    private void OnHeaderTextChanged(object sender, System.EventArgs e)  // Update Header string
    {
        if (CurrentDesign != null) CurrentDesign.HeaderText = headerRichTextBox.Text;
    }

    private void OnFooterTextChanged(object sender, System.EventArgs e)  // Update Footer string
    {
        if (CurrentDesign != null) CurrentDesign.FooterText = footerRichTextBox.Text;
    }


    /// <summary>
    /// Stores the full path of the chosen sheet, unless the skip flag is set, in which case the
    /// event only clears the flag.
    /// </summary>
    private void OnStyleSheetSelected(object sender, System.EventArgs e)
    {
        if (skipStyleSheetChange == false)
        {
            int i = styleSheetListBox.SelectedIndex;
            if (i != -1)
            {
                string s = (string)styleSheetListBox.Items[i];

                // For an entry "blue" this stores <startup folder>/style_sheets/blue.css, the same
                // form that ApplySelectedStyleSheet builds.
                CurrentDesign.StyleSheet = Application.StartupPath + Path.DirectorySeparatorChar + "style_sheets" + Path.DirectorySeparatorChar + s + ".css";
            }
        }
        else
        {
            // Since the flag is true here, flipping it sets it to false, so exactly one event is
            // swallowed.
            skipStyleSheetChange = !skipStyleSheetChange;
        }
    }

    /// <summary>
    /// Highlights the list entry whose name matches the stored sheet's file name without its folder
    /// or extension, ignoring case. A stored "C:/x/Blue.css" therefore matches the entry "blue".
    /// </summary>
    private void SelectCurrentStyleSheet()
    {
        string sheetName = "";
        sheetName = Path.GetFileNameWithoutExtension(CurrentDesign.StyleSheet);

        // Look for a match & update controls
        for (int i = 0; i < styleSheetListBox.Items.Count; i++)
        {
            // Setting SelectedIndex raises OnStyleSheetSelected, which swallows the event and
            // clears the skip flag.
            if (((string)styleSheetListBox.Items[i]).ToLower() == sheetName.ToLower())
            {
                styleSheetListBox.SelectedIndex = i;
                return;
            }
        }
        // No match found - highlight none. No selection event comes to clear the skip flag, so
        // it is cleared here and the user's first pick is stored.
        skipStyleSheetChange = false;
    }

    /// <summary>
    /// Writes the path of the highlighted sheet into the design. It is called from LoadStyleSheets
    /// after the automatic pick, whose own event was swallowed.
    /// </summary>
    private void ApplySelectedStyleSheet()
    {
        int i = styleSheetListBox.SelectedIndex;
        if (i != -1 && styleSheetListBox.Items.Count > 0)
        {
            string s = (string)styleSheetListBox.Items[i];
            CurrentDesign.StyleSheet = Application.StartupPath + Path.DirectorySeparatorChar + "style_sheets" + Path.DirectorySeparatorChar + s + ".css";
        }
    }

    /// <summary>
    /// Copies the edited fields onto the original design, closes the form and only then raises
    /// DesignSaved with the working copy.
    /// </summary>
    private void OnSaveClick(object sender, System.EventArgs e)
    {
        originalDesign.HeaderText = CurrentDesign.HeaderText;
        originalDesign.FooterText = CurrentDesign.FooterText;
        originalDesign.TitleText = CurrentDesign.TitleText;
        // Table, Choices and the attribute members are assigned as they stand, so the original
        // gets whatever objects CurrentDesign holds for them.
        originalDesign.Table = CurrentDesign.Table;
        originalDesign.TableCellStyle = CurrentDesign.TableCellStyle;
        originalDesign.NumTableRows = CurrentDesign.NumTableRows;
        originalDesign.NumTableCols = CurrentDesign.NumTableCols;
        originalDesign.Choices = CurrentDesign.Choices;

        originalDesign.attributes = CurrentDesign.attributes;
        originalDesign.attributesHT = CurrentDesign.attributesHT;
        originalDesign.StyleSheet = CurrentDesign.StyleSheet;

        originalDesign.useDefaultTable = CurrentDesign.useDefaultTable;

        // Close comes before the event, so handlers of DesignSaved run with this form already
        // closed.
        Close();

        // Subscribers receive CurrentDesign, not originalDesign, as the event argument.
        if (DesignSaved != null) DesignSaved(this, CurrentDesign);
    }

    protected void ShowPreviewHtml(string html)
    {
        // The page is given as the browser's text: a browser without a loaded Document (Mono's
        // has none right after Navigate) cannot be opened and written into.
        previewBrowser.DocumentText = html;
    }

    /// <summary>
    /// Renders a new preview each time the Preview page of tabControlMain is selected.
    /// </summary>
    private void OnTabPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
    {
        // tabControlMain sits in a hidden layout item; the visible tabs are handled by
        // OnLayoutTabPageChanged, which does the same work.
        if (tabControlMain.SelectedTabPage == tabPagePreview)
        {
            if (PreviewBuilder != null)
            {
                string preview = PreviewBuilder.Render();
                ShowPreviewHtml(preview);
            }
        }
    }

    /// <summary>
    /// Renders a fresh preview each time the layout's Preview group is selected, so edits made on
    /// the Design tab appear.
    /// </summary>
    private void OnLayoutTabPageChanged(object sender, LayoutTabPageChangedEventArgs e)
    {
        if (tabbedGroup.SelectedTabPage == previewGroup)
        {
            if (PreviewBuilder != null)
            {
                string preview = PreviewBuilder.Render();
                ShowPreviewHtml(preview);
            }
        }
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {

    }

    /// <summary>
    /// After confirmation, calls n and then rebinds, so the grid shows whatever table CurrentDesign
    /// holds afterwards.
    /// </summary>
    private void OnClearTableClick(object sender, EventArgs e)
    {
        string messageBoxText = "This will delete all data in the table (but not the formatting)." + Environment.NewLine + "Do you want to do this?";
        string strCaption = "Attempting to Clear Table Data";
        if (MessageBox.Show(messageBoxText, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            CurrentDesign.n();
            RebindTable();
        }
    }

    /// <summary>
    /// Resizes the table to the counts in the two spins: columns first, rebinding after each
    /// change, then rows, refreshing after each change.
    /// </summary>
    private void OnAlignRowsClick(object sender, EventArgs e)
    {
        // Update rows and columns
        int i = Convert.ToInt32(columnCountSpin.Value);
        int j = Convert.ToInt32(rowCountSpin.Value);

        // A prompt appears only when either count would shrink. Growing the table needs no
        // confirmation.
        if (i < CurrentDesign.NumTableCols || j < CurrentDesign.NumTableRows) // If the user is trying to eliminate some data we will warn them
        {
            string messageBoxText = "This will delete all table data in the rows and columns which are eliminated." + Environment.NewLine + "Do you want to do this?";
            string strCaption = "Attempting to Realign Table";
            // Answering No puts both spins back to the design's current counts and changes
            // nothing.
            if (MessageBox.Show(messageBoxText, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                // If the user selected no, don't redraw, and reset controls
                rowCountSpin.Value = CurrentDesign.NumTableRows;
                columnCountSpin.Value = CurrentDesign.NumTableCols;
                return;
            }
        }

        // dif is computed once. For 4 columns and a spin of 2, the last grid column is passed to o
        // twice.
        if (i < CurrentDesign.NumTableCols) // Delete columns from the right
        {
            int dif = CurrentDesign.NumTableCols - i;
            // Rebinding inside the loop keeps the view's last column in step with the table before
            // the next removal.
            for (int cn = 0; cn < dif; cn++)
            {
                GridColumn col = tableGridView.Columns[tableGridView.Columns.Count - 1];
                CurrentDesign.o(col.FieldName);
                RebindTable();
            }
        }
        else if (i > CurrentDesign.NumTableCols) // Append Columns
        {
            // A single v call with the current count as position and dif as count. For 3 columns
            // and a spin of 5, it passes (3, 2).
            int dif = i - CurrentDesign.NumTableCols;
            CurrentDesign.v(CurrentDesign.NumTableCols, dif);
            RebindTable();
        }

        // Rows are adjusted against NumTableRows after any column changes above.
        if (j < CurrentDesign.NumTableRows)
        {
            int dif = CurrentDesign.NumTableRows - j;
            for (int cn = 0; cn < dif; cn++)
            {
                // NumTableRows is read again on each pass, so rows are taken from the bottom. For
                // 5 rows and a spin of 3, s receives 4 and then 3.
                CurrentDesign.s(CurrentDesign.NumTableRows - 1);
                tableGrid.RefreshDataSource();
            }
        }
        else if (j > CurrentDesign.NumTableRows)
        {
            // For 3 rows and a spin of 5, u receives 2 and then 3, always the current last row
            // index.
            int dif = j - CurrentDesign.NumTableRows;
            for (int cn = 0; cn < dif; cn++)
            {
                CurrentDesign.u(CurrentDesign.NumTableRows - 1);
                tableGrid.RefreshDataSource();
            }
        }
    }

    private void OnGridKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
    }

    private void OnGridKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
    }

    /// <summary>
    /// Index 0 ("Edit") makes the grid editable and shows the raw strings. Index 1 ("Move") makes
    /// it read-only and shows the m values.
    /// </summary>
    private void OnClickModeChanged(object sender, EventArgs e)
    {
        if (clickModeRadioGroup.SelectedIndex == 0)
        {
            DisplayValues = false;
            tableGridView.OptionsBehavior.Editable = true;
        }
        else
        {
            DisplayValues = true;
            tableGridView.OptionsBehavior.Editable = false;
        }
    }

    /// <summary>
    /// After confirmation, passes "(Default)" to w, rebinds the grid and syncs both spins, since
    /// the table's size may have changed.
    /// </summary>
    private void OnClearChoicesClick(object sender, EventArgs e)
    {
        string messageBoxText = "This will delete all choices from the Family Tree." + Environment.NewLine + "Do you want to do this?";
        string strCaption = "Attempting to Delete All Table Choices";
        if (MessageBox.Show(messageBoxText, strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            CurrentDesign.w("(Default)");
            RebindTable();
            rowCountSpin.Value = CurrentDesign.NumTableRows;
            columnCountSpin.Value = CurrentDesign.NumTableCols;
        }
    }

    /// <summary>
    /// Closes without copying anything to originalDesign, so only the working copy holds the edits.
    /// </summary>
    private void OnCancelClick(object sender, EventArgs e)
    {
        Close();
    }

    private void OnLayoutClick(object sender, System.EventArgs e) // Activate this form when the layout is clicked, since embedded forms are not child controls
    {
        Activate();
    }

    private void OnGridClick(object sender, System.EventArgs e) // Activate this form when the grid is clicked, since embedded forms are not child controls
    {
        Activate();
    }

    #endregion

}
