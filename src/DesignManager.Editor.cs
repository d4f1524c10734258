/*
 * Edits a DesignFormat in a dialog that works on a clone, so the caller's object changes only when
 * Ok is clicked. The constructor clones the format and fills the multi-select list with its
 * attribute names. Each selection change rebuilds the grid's rows from the levels of the selected
 * attributes, headed by one extra "This Level" row. Ok copies the clone's attributes and
 * attributesHT onto the original before closing, while Cancel just closes and the clone is
 * dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Ngene;

internal class DesignFormatForm : XtraForm
{
    /// <summary>
    /// Working clone that the list and grid operate on; it is discarded when the dialog is
    /// cancelled.
    /// </summary>
    private DesignFormat design;
    /// <summary>
    /// Caller's object, written only in addItem_Click.
    /// </summary>
    private DesignFormat original;
    private IContainer components;
    private ListBoxControl listBox;
    private LayoutControl LayoutEditor;
    private SimpleButton cancel;
    private SimpleButton addItem;
    private LayoutControlGroup ItemFormat;
    private LayoutControlItem layoutControlItem2;
    private LayoutControlItem layoutControlItem3;
    private LayoutControlGroup layoutControlGroup3;
    private LayoutControlItem layoutControlItem1;
    private GridControl formatGrid;
    private GridView gridView2;
    private GridColumn attributeCol;
    private GridColumn visibleColBoolean;
    private GridColumn editableColBoolean;
    private GridColumn requireUserEntryColBoolean;
    private GridColumn defaultValueCol;
    private RepositoryItemButtonEdit buttonEdit;
    private GridColumn filterCol;
    private RepositoryItemSpinEdit spinEdit1;
    private LayoutControlItem layoutControlItem5;
    private EmptySpaceItem emptySpaceItem1;
    private SplitterItem splitterItem1;
    private EmptySpaceItem emptySpaceItem2;

    /// <summary>
    /// InitializeComponent must run first so that listBox exists before names are added; list order
    /// follows getAttributes.
    /// </summary>
    public DesignFormatForm(DesignFormat df)
    {
        this.InitializeComponent();
        this.original = df;
        this.design = (DesignFormat)df.Clone();
        foreach (string temp in design.getAttributes())
        {
            this.listBox.Items.Add(temp);
        }
    }
    /// <summary>
    /// Selects each entry whose text is in list and clears the rest, e.g. entries A, B, C with list
    /// {B} leave only B selected; names in list with no entry are ignored.
    /// </summary>
    public void SelectAttributes(List<string> list)
    {
        for (int x = 0; x < listBox.Items.Count; x++)
        {
            string temp = (string)listBox.Items[x];
            if (list.Contains(temp))
            {
                listBox.SetSelected(x, true);
            }
            else
            {
                listBox.SetSelected(x, false);
            }
        }
    }
    /// <summary>
    /// Toggles the cell text: "AND" becomes "OR", and any other text, including empty, becomes
    /// "AND".
    /// </summary>
    private void buttonEdit_ButtonPressed(object sender, ButtonPressedEventArgs e)
    {
        string t = ((ButtonEdit)sender).Text;
        if (t == "AND")
        {
            t = "OR";
        }
        else
        {
            t = "AND";
        }
        ((ButtonEdit)sender).Text = t;
    }
    /// <summary>
    /// Rebuilds the rows from scratch on every change: row 0 is a new "This Level" item, followed
    /// by the levels of each selected attribute in SelectedIndices order; names with no attribute
    /// in the clone add no rows, and an empty selection leaves only the one row.
    /// </summary>
    private void listBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        List<DesignFormatAttributeLevel> masterList = new List<DesignFormatAttributeLevel>();
        DesignFormatAttributeLevel LEVEL = new DesignFormatAttributeLevel("This Level", null);
        masterList.Add(LEVEL);
        foreach (int x in listBox.SelectedIndices)
        {
            string text = (string)listBox.Items[x];
            DesignFormatAttribute DFA = design.getItemAttribute(text);
            if (DFA != null)
            {
                foreach (DesignFormatAttributeLevel listItem in DFA.levels)
                {
                    masterList.Add(listItem);
                }
            }
        }
        // LEVEL gets every row except itself, e.g. two selected attributes with three levels each
        // give masterList 7 rows and copyList 6.
        List<DesignFormatAttributeLevel> copyList = new List<DesignFormatAttributeLevel>(masterList);
        copyList.RemoveAt(0);
        LEVEL.setMaster(copyList, formatGrid);
        formatGrid.DataSource = masterList;
        
    }

    private void LayoutEditor_MouseDown(object sender, MouseEventArgs e)
    {
        this.Activate();
    }

    private void formatGrid_MouseDown(object sender, MouseEventArgs e)
    {
        this.Activate();
    }

    /// <summary>
    /// Assigns the clone's attributes and attributesHT onto the original; Cancel skips this, so
    /// grid edits never reach the original.
    /// </summary>
    private void addItem_Click(object sender, EventArgs e)
    {
        this.original.attributes = this.design.attributes;
        this.original.attributesHT = this.design.attributesHT;
        this.Close();
    }

    private void cancel_Click(object sender, EventArgs e)
    {
        this.Close();
    }
        /// <summary>
        /// This method is called by the Dispose method to delete the resources used by this instance.
        /// </summary>
        /// <param name="disposing">True to dispose of the managed and unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Filter cells use an integer spin editor capped at 8, Default Value cells use the AND/OR
    /// button with typing disabled, and the first three columns cannot be edited or focused.
    /// </summary>
    private void InitializeComponent()
    {
        DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
        this.listBox = new DevExpress.XtraEditors.ListBoxControl();
        this.LayoutEditor = new DevExpress.XtraLayout.LayoutControl();
        this.formatGrid = new DevExpress.XtraGrid.GridControl();
        this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
        this.attributeCol = new DevExpress.XtraGrid.Columns.GridColumn();
        this.visibleColBoolean = new DevExpress.XtraGrid.Columns.GridColumn();
        this.editableColBoolean = new DevExpress.XtraGrid.Columns.GridColumn();
        this.requireUserEntryColBoolean = new DevExpress.XtraGrid.Columns.GridColumn();
        this.defaultValueCol = new DevExpress.XtraGrid.Columns.GridColumn();
        this.buttonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
        this.filterCol = new DevExpress.XtraGrid.Columns.GridColumn();
        this.spinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
        this.cancel = new DevExpress.XtraEditors.SimpleButton();
        this.addItem = new DevExpress.XtraEditors.SimpleButton();
        this.ItemFormat = new DevExpress.XtraLayout.LayoutControlGroup();
        this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
        this.layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
        this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
        this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
        this.splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
        this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
        this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
        this.emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
        ((System.ComponentModel.ISupportInitialize)(this.listBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.LayoutEditor)).BeginInit();
        this.LayoutEditor.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.formatGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.buttonEdit)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinEdit1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.ItemFormat)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).BeginInit();
        this.SuspendLayout();
        // 
        // listBox
        // 
        this.listBox.Cursor = System.Windows.Forms.Cursors.Default;
        this.listBox.Location = new System.Drawing.Point(17, 36);
        this.listBox.Name = "listBox";
        this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
        this.listBox.Size = new System.Drawing.Size(164, 616);
        this.listBox.StyleController = this.LayoutEditor;
        this.listBox.TabIndex = 8;
        this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
        // 
        // LayoutEditor
        // 
        this.LayoutEditor.Controls.Add(this.formatGrid);
        this.LayoutEditor.Controls.Add(this.cancel);
        this.LayoutEditor.Controls.Add(this.listBox);
        this.LayoutEditor.Controls.Add(this.addItem);
        this.LayoutEditor.Dock = System.Windows.Forms.DockStyle.Fill;
        this.LayoutEditor.Location = new System.Drawing.Point(0, 0);
        this.LayoutEditor.Name = "LayoutEditor";
        this.LayoutEditor.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1737, 462, 518, 811);
        this.LayoutEditor.Root = this.ItemFormat;
        this.LayoutEditor.Size = new System.Drawing.Size(1220, 723);
        this.LayoutEditor.TabIndex = 1;
        this.LayoutEditor.Text = "LayoutEditor";
        // 
        // formatGrid
        // 
        this.formatGrid.Location = new System.Drawing.Point(194, 36);
        this.formatGrid.MainView = this.gridView2;
        this.formatGrid.Name = "formatGrid";
        this.formatGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
        this.spinEdit1,
        this.buttonEdit});
        this.formatGrid.Size = new System.Drawing.Size(1009, 616);
        this.formatGrid.TabIndex = 9;
        this.formatGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gridView2});
        // 
        // gridView2
        // 
        this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        this.attributeCol,
        this.visibleColBoolean,
        this.editableColBoolean,
        this.requireUserEntryColBoolean,
        this.defaultValueCol,
        this.filterCol});
        this.gridView2.GridControl = this.formatGrid;
        this.gridView2.Name = "gridView2";
        this.gridView2.OptionsCustomization.AllowColumnMoving = false;
        this.gridView2.OptionsCustomization.AllowFilter = false;
        this.gridView2.OptionsCustomization.AllowSort = false;
        this.gridView2.OptionsMenu.EnableColumnMenu = false;
        this.gridView2.OptionsSelection.EnableAppearanceFocusedCell = false;
        this.gridView2.OptionsSelection.EnableAppearanceFocusedRow = false;
        this.gridView2.OptionsView.BestFitUseErrorInfo = DevExpress.Utils.DefaultBoolean.True;
        this.gridView2.OptionsView.ShowGroupPanel = false;
        // 
        // attributeCol
        // 
        this.attributeCol.AppearanceCell.BackColor = System.Drawing.SystemColors.ControlLight;
        this.attributeCol.AppearanceCell.Options.UseBackColor = true;
        this.attributeCol.Caption = "Attribute";
        this.attributeCol.FieldName = "OriginalLevel";
        this.attributeCol.MinWidth = 30;
        this.attributeCol.Name = "attributeCol";
        this.attributeCol.OptionsColumn.AllowEdit = false;
        this.attributeCol.OptionsColumn.AllowFocus = false;
        this.attributeCol.OptionsColumn.FixedWidth = true;
        this.attributeCol.OptionsColumn.ReadOnly = true;
        this.attributeCol.Visible = true;
        this.attributeCol.VisibleIndex = 0;
        this.attributeCol.Width = 150;
        // 
        // visibleColBoolean
        // 
        this.visibleColBoolean.AppearanceCell.BackColor = System.Drawing.SystemColors.ControlLight;
        this.visibleColBoolean.AppearanceCell.Options.UseBackColor = true;
        this.visibleColBoolean.Caption = "Visible";
        this.visibleColBoolean.FieldName = "Visible";
        this.visibleColBoolean.MinWidth = 30;
        this.visibleColBoolean.Name = "visibleColBoolean";
        this.visibleColBoolean.OptionsColumn.AllowEdit = false;
        this.visibleColBoolean.OptionsColumn.AllowFocus = false;
        this.visibleColBoolean.OptionsColumn.FixedWidth = true;
        this.visibleColBoolean.OptionsColumn.ReadOnly = true;
        this.visibleColBoolean.Visible = true;
        this.visibleColBoolean.VisibleIndex = 1;
        this.visibleColBoolean.Width = 100;
        // 
        // editableColBoolean
        // 
        this.editableColBoolean.AppearanceCell.BackColor = System.Drawing.SystemColors.ControlLight;
        this.editableColBoolean.AppearanceCell.Options.UseBackColor = true;
        this.editableColBoolean.Caption = "Boolean Type";
        this.editableColBoolean.FieldName = "Boolean Type";
        this.editableColBoolean.MinWidth = 80;
        this.editableColBoolean.Name = "editableColBoolean";
        this.editableColBoolean.OptionsColumn.AllowEdit = false;
        this.editableColBoolean.OptionsColumn.AllowFocus = false;
        this.editableColBoolean.OptionsColumn.ReadOnly = true;
        this.editableColBoolean.Visible = true;
        this.editableColBoolean.VisibleIndex = 2;
        this.editableColBoolean.Width = 150;
        // 
        // requireUserEntryColBoolean
        // 
        this.requireUserEntryColBoolean.Caption = "Editable";
        this.requireUserEntryColBoolean.FieldName = "Editable";
        this.requireUserEntryColBoolean.MinWidth = 80;
        this.requireUserEntryColBoolean.Name = "requireUserEntryColBoolean";
        this.requireUserEntryColBoolean.Visible = true;
        this.requireUserEntryColBoolean.VisibleIndex = 3;
        this.requireUserEntryColBoolean.Width = 150;
        // 
        // defaultValueCol
        // 
        this.defaultValueCol.Caption = "Default Value";
        this.defaultValueCol.ColumnEdit = this.buttonEdit;
        this.defaultValueCol.FieldName = "DefaultValue";
        this.defaultValueCol.MinWidth = 66;
        this.defaultValueCol.Name = "defaultValueCol";
        this.defaultValueCol.OptionsColumn.FixedWidth = true;
        this.defaultValueCol.Visible = true;
        this.defaultValueCol.VisibleIndex = 4;
        this.defaultValueCol.Width = 110;
        // 
        // buttonEdit
        // 
        this.buttonEdit.AutoHeight = false;
        this.buttonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, false)});
        this.buttonEdit.Name = "buttonEdit";
        this.buttonEdit.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        this.buttonEdit.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEdit_ButtonPressed);
        // 
        // filterCol
        // 
        this.filterCol.Caption = "Filter";
        this.filterCol.ColumnEdit = this.spinEdit1;
        this.filterCol.FieldName = "Filter";
        this.filterCol.MinWidth = 66;
        this.filterCol.Name = "filterCol";
        this.filterCol.OptionsColumn.FixedWidth = true;
        this.filterCol.Visible = true;
        this.filterCol.VisibleIndex = 5;
        this.filterCol.Width = 110;
        // 
        // spinEdit1
        // 
        this.spinEdit1.AutoHeight = false;
        this.spinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
        new DevExpress.XtraEditors.Controls.EditorButton()});
        this.spinEdit1.HideSelection = false;
        this.spinEdit1.IsFloatValue = false;
        this.spinEdit1.Mask.EditMask = "n0";
        this.spinEdit1.MaxValue = new decimal(new int[] {
        8,
        0,
        0,
        0});
        this.spinEdit1.Name = "spinEdit1";
        // 
        // cancel
        // 
        this.cancel.Location = new System.Drawing.Point(1059, 668);
        this.cancel.Name = "cancel";
        this.cancel.Size = new System.Drawing.Size(144, 38);
        this.cancel.StyleController = this.LayoutEditor;
        this.cancel.TabIndex = 1;
        this.cancel.Text = "Cancel";
        this.cancel.Click += new System.EventHandler(this.cancel_Click);
        // 
        // addItem
        // 
        this.addItem.Location = new System.Drawing.Point(909, 668);
        this.addItem.Name = "addItem";
        this.addItem.Size = new System.Drawing.Size(144, 38);
        this.addItem.StyleController = this.LayoutEditor;
        this.addItem.TabIndex = 0;
        this.addItem.Text = "Ok";
        this.addItem.Click += new System.EventHandler(this.addItem_Click);
        // 
        // ItemFormat
        // 
        this.ItemFormat.CustomizationFormText = "ItemFormat";
        this.ItemFormat.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.layoutControlItem3,
        this.layoutControlGroup3,
        this.layoutControlItem2,
        this.emptySpaceItem1});
        this.ItemFormat.Location = new System.Drawing.Point(0, 0);
        this.ItemFormat.Name = "ItemFormat";
        this.ItemFormat.Size = new System.Drawing.Size(1220, 723);
        this.ItemFormat.TextVisible = false;
        // 
        // layoutControlItem3
        // 
        this.layoutControlItem3.Control = this.addItem;
        this.layoutControlItem3.Location = new System.Drawing.Point(892, 651);
        this.layoutControlItem3.MaxSize = new System.Drawing.Size(150, 44);
        this.layoutControlItem3.MinSize = new System.Drawing.Size(150, 44);
        this.layoutControlItem3.Name = "layoutControlItem3";
        this.layoutControlItem3.Size = new System.Drawing.Size(150, 44);
        this.layoutControlItem3.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
        this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
        this.layoutControlItem3.TextVisible = false;
        // 
        // layoutControlGroup3
        // 
        this.layoutControlGroup3.GroupBordersVisible = false;
        this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
        this.layoutControlItem5,
        this.layoutControlItem1,
        this.splitterItem1,
        this.emptySpaceItem2});
        this.layoutControlGroup3.Location = new System.Drawing.Point(0, 0);
        this.layoutControlGroup3.Name = "layoutControlGroup3";
        this.layoutControlGroup3.OptionsItemText.TextToControlDistance = 4;
        this.layoutControlGroup3.Size = new System.Drawing.Size(1192, 651);
        this.layoutControlGroup3.TextVisible = false;
        // 
        // layoutControlItem5
        // 
        this.layoutControlItem5.Control = this.listBox;
        this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
        this.layoutControlItem5.Name = "layoutControlItem5";
        this.layoutControlItem5.Size = new System.Drawing.Size(170, 641);
        this.layoutControlItem5.Text = "Attributes";
        this.layoutControlItem5.TextLocation = DevExpress.Utils.Locations.Top;
        this.layoutControlItem5.TextSize = new System.Drawing.Size(85, 16);
        // 
        // layoutControlItem1
        // 
        this.layoutControlItem1.Control = this.formatGrid;
        this.layoutControlItem1.Location = new System.Drawing.Point(177, 0);
        this.layoutControlItem1.Name = "layoutControlItem1";
        this.layoutControlItem1.Size = new System.Drawing.Size(1015, 641);
        this.layoutControlItem1.Text = "Design";
        this.layoutControlItem1.TextLocation = DevExpress.Utils.Locations.Top;
        this.layoutControlItem1.TextSize = new System.Drawing.Size(85, 16);
        // 
        // splitterItem1
        // 
        this.splitterItem1.AllowHotTrack = true;
        this.splitterItem1.Location = new System.Drawing.Point(170, 0);
        this.splitterItem1.Name = "splitterItem1";
        this.splitterItem1.Size = new System.Drawing.Size(7, 717);
        // 
        // layoutControlItem2
        // 
        this.layoutControlItem2.Control = this.cancel;
        this.layoutControlItem2.Location = new System.Drawing.Point(1042, 651);
        this.layoutControlItem2.MaxSize = new System.Drawing.Size(150, 44);
        this.layoutControlItem2.MinSize = new System.Drawing.Size(150, 44);
        this.layoutControlItem2.Name = "layoutControlItem2";
        this.layoutControlItem2.Size = new System.Drawing.Size(150, 44);
        this.layoutControlItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
        this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
        this.layoutControlItem2.TextVisible = false;
        // 
        // emptySpaceItem1
        // 
        this.emptySpaceItem1.AllowHotTrack = false;
        this.emptySpaceItem1.Location = new System.Drawing.Point(0, 727);
        this.emptySpaceItem1.Name = "emptySpaceItem1";
        this.emptySpaceItem1.Size = new System.Drawing.Size(892, 44);
        this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
        // 
        // emptySpaceItem2
        // 
        this.emptySpaceItem2.AllowHotTrack = false;
        this.emptySpaceItem2.Location = new System.Drawing.Point(0, 717);
        this.emptySpaceItem2.MaxSize = new System.Drawing.Size(1191, 10);
        this.emptySpaceItem2.MinSize = new System.Drawing.Size(1191, 10);
        this.emptySpaceItem2.Name = "emptySpaceItem2";
        this.emptySpaceItem2.Size = new System.Drawing.Size(1192, 10);
        this.emptySpaceItem2.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
        this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
        // 
        // DesignFormatForm
        // 
        this.ClientSize = new System.Drawing.Size(1220, 723);
        this.Controls.Add(this.LayoutEditor);
        this.Name = "FormDesignFormatWindowEditor";
        this.Text = "Design Editor";
        ((System.ComponentModel.ISupportInitialize)(this.listBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.LayoutEditor)).EndInit();
        this.LayoutEditor.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.formatGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.buttonEdit)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.spinEdit1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.ItemFormat)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup3)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem2)).EndInit();
        this.ResumeLayout(false);

    }
}
