// Stand-in for the DevExpress WinForms tree list and property grid (DevExpress.XtraTreeList and
// its .Columns, .Nodes, .Data namespaces; DevExpress.XtraVerticalGrid and its .Rows, .Events
// namespaces). A TreeList is a TreeView built from a flat list through KeyFieldName and
// ParentFieldName; a column whose editor is a check edit becomes the node check boxes, and
// ticking one writes the value back to the row. A PropertyGridControl is a PropertyGrid.
// Written from the callers in src/ only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Data;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data
{
    public enum UnboundColumnType { Bound, Integer, Boolean }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowSort { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class TreeListColumn : Component
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int MinWidth { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        /// <summary>
        /// Visible and VisibleIndex are kept apart here, and TextColumn needs Visible; in
        /// DevExpress a column with a non-negative VisibleIndex is shown.
        /// </summary>
        public int VisibleIndex { get; set; } = -1;
        public SortOrder SortOrder { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    /// <summary>A node of a TreeList; node[i] is the row's value in column i.</summary>
    public class TreeListNode : TreeNode
    {
        internal TreeListNode(TreeList owner, object row)
        {
            Owner = owner;
            Row = row;
        }

        internal TreeList Owner { get; }
        internal object Row { get; }

        /// <summary>
        /// Get-only and indexed by position here; the DevExpress node indexer can also set a cell
        /// value.
        /// </summary>
        public object this[int columnIndex]
        {
            get { return Owner.GetValue(Row, Owner.Columns[columnIndex]); }
        }
    }
}

namespace DevExpress.XtraTreeList
{
    public enum DragNodesMode { None, Single }

    public class GetCustomNodeCellEditEventArgs : EventArgs { }

    public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

    public class TreeListOptionsBehavior
    {
        public bool AllowIncrementalSearch { get; set; }
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
    }

    /// <summary>
    /// These flags are only stored and nothing here reads them, whereas DevExpress draws row lines,
    /// the indicator and even-row colours by them.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool EnableAppearanceEvenRow { get; set; }
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
    }

    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        public void AddRange(TreeListColumn[] columns)
        {
            foreach (TreeListColumn column in columns) Add(column);
        }
    }

    public class TreeList : TreeView, ISupportInitialize
    {
        private object dataSource;
        private string keyFieldName, parentFieldName;
        private bool initializing, loading;

        public TreeList()
        {
            HideSelection = false;
        }

        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsDragAndDrop OptionsDragAndDrop { get; } = new TreeListOptionsDragAndDrop();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();

        /// <summary>
        /// Never raised in this stub, unlike DevExpress, which raises it when choosing a cell's
        /// editor.
        /// </summary>
        public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
        public event EventHandler NodesReloaded;

        public object DataSource { get { return dataSource; } set { dataSource = value; LoadNodes(); } }
        public string KeyFieldName { get { return keyFieldName; } set { keyFieldName = value; LoadNodes(); } }
        public string ParentFieldName { get { return parentFieldName; } set { parentFieldName = value; LoadNodes(); } }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            LoadNodes();
        }

        private PropertyDescriptorCollection Fields()
        {
            return dataSource == null ? new PropertyDescriptorCollection(null) : ListBindingHelper.GetListItemProperties(dataSource);
        }

        /// <summary>
        /// The field a column shows. A check column whose field name names no field of the row
        /// shows the row's only boolean field.
        /// </summary>
        private PropertyDescriptor FieldOf(TreeListColumn column)
        {
            PropertyDescriptorCollection fields = Fields();
            PropertyDescriptor field = column == null || column.FieldName == null ? null : fields.Find(column.FieldName, false);
            if (field != null || column == null || !(column.ColumnEdit is RepositoryItemCheckEdit)) return field;
            PropertyDescriptor only = null;
            foreach (PropertyDescriptor candidate in fields)
            {
                if (candidate.PropertyType != typeof(bool)) continue;
                if (only != null) return null;
                only = candidate;
            }
            return only;
        }

        internal object GetValue(object row, TreeListColumn column)
        {
            PropertyDescriptor field = FieldOf(column);
            return field == null ? null : field.GetValue(row);
        }

        private TreeListColumn CheckColumn()
        {
            foreach (TreeListColumn column in Columns) if (column.ColumnEdit is RepositoryItemCheckEdit && column.Visible) return column;
            return null;
        }

        private TreeListColumn TextColumn()
        {
            TreeListColumn best = null;
            foreach (TreeListColumn column in Columns)
            {
                if (!column.Visible || column.ColumnEdit is RepositoryItemCheckEdit) continue;
                if (best == null || column.VisibleIndex < best.VisibleIndex) best = column;
            }
            return best;
        }

        /// <summary>Builds the nodes again from the data source and raises NodesReloaded.</summary>
        private void LoadNodes()
        {
            if (initializing) return;
            loading = true;
            BeginUpdate();
            try
            {
                Nodes.Clear();
                IList rows = ListBindingHelper.GetList(dataSource) as IList;
                if (rows == null) return;
                PropertyDescriptorCollection fields = Fields();
                PropertyDescriptor key = keyFieldName == null ? null : fields.Find(keyFieldName, false);
                PropertyDescriptor parent = parentFieldName == null ? null : fields.Find(parentFieldName, false);
                TreeListColumn textColumn = TextColumn(), checkColumn = CheckColumn();
                if (CheckBoxes != (checkColumn != null)) CheckBoxes = checkColumn != null;
                List<object> ordered = new List<object>();
                foreach (object row in rows) ordered.Add(row);
                // Only the first column with a sort order and a matching field is used; DevExpress
                // can sort by several columns at once.
                foreach (TreeListColumn column in Columns)
                {
                    PropertyDescriptor sortField = column.SortOrder == SortOrder.None ? null : FieldOf(column);
                    if (sortField == null) continue;
                    int sign = column.SortOrder == SortOrder.Descending ? -1 : 1;
                    ordered.Sort((a, b) => sign * Comparer.Default.Compare(sortField.GetValue(a), sortField.GetValue(b)));
                    break;
                }
                Dictionary<object, TreeListNode> byKey = new Dictionary<object, TreeListNode>();
                List<TreeListNode> made = new List<TreeListNode>();
                foreach (object row in ordered)
                {
                    TreeListNode node = new TreeListNode(this, row);
                    object text = textColumn == null ? row : GetValue(row, textColumn);
                    node.Text = text == null ? "" : text.ToString();
                    if (checkColumn != null) node.Checked = GetValue(row, checkColumn) is bool && (bool)GetValue(row, checkColumn);
                    object id = key == null ? null : key.GetValue(row);
                    if (id != null && !byKey.ContainsKey(id)) byKey.Add(id, node);
                    made.Add(node);
                }
                foreach (TreeListNode node in made)
                {
                    object parentId = parent == null ? null : parent.GetValue(node.Row);
                    TreeListNode parentNode;
                    if (parentId != null && byKey.TryGetValue(parentId, out parentNode) && parentNode != node) parentNode.Nodes.Add(node);
                    else Nodes.Add(node);
                }
            }
            finally
            {
                EndUpdate();
                loading = false;
            }
            NodesReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A ticked or cleared box is written to the row and reported by the check editor.</summary>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            TreeListNode node = e.Node as TreeListNode;
            TreeListColumn column = CheckColumn();
            if (loading || e.Action == TreeViewAction.Unknown || node == null || column == null) return;
            PropertyDescriptor field = FieldOf(column);
            if (field != null && !field.IsReadOnly && !column.OptionsColumn.ReadOnly) field.SetValue(node.Row, node.Checked);
            ((RepositoryItemCheckEdit)column.ColumnEdit).RaiseCheckedChanged(this);
        }
    }
}

namespace DevExpress.XtraVerticalGrid
{
    public enum TreeButtonStyle { Default, ExplorerBar }

    public class PGridAppearanceCollection
    {
        public AppearanceObject Category { get; } = new AppearanceObject();
        public AppearanceObject CategoryExpandButton { get; } = new AppearanceObject();
        public AppearanceObject DisabledRecordValue { get; } = new AppearanceObject();
        public AppearanceObject Empty { get; } = new AppearanceObject();
        public AppearanceObject ExpandButton { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
        public AppearanceObject FocusedRecord { get; } = new AppearanceObject();
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject HideSelectionRow { get; } = new AppearanceObject();
        public AppearanceObject HorzLine { get; } = new AppearanceObject();
        public AppearanceObject ReadOnlyRecordValue { get; } = new AppearanceObject();
        public AppearanceObject ReadOnlyRow { get; } = new AppearanceObject();
        public AppearanceObject RecordValue { get; } = new AppearanceObject();
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject VertLine { get; } = new AppearanceObject();
    }

    public class PGridOptionsBehavior
    {
        public bool ResizeRowHeaders { get; set; }
    }

    public class PGridOptionsView
    {
        public bool ShowRootCategories { get; set; }
        public bool ShowVertLines { get; set; }
    }

    public class PropertyGridControl : PropertyGrid, ISupportInitialize
    {
        private Form customizationForm;

        public PGridAppearanceCollection Appearance { get; } = new PGridAppearanceCollection();
        public List<DevExpress.XtraVerticalGrid.Rows.DefaultEditor> DefaultEditors { get; } = new List<DevExpress.XtraVerticalGrid.Rows.DefaultEditor>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public PGridOptionsBehavior OptionsBehavior { get; } = new PGridOptionsBehavior();
        public PGridOptionsView OptionsView { get; } = new PGridOptionsView();
        public int RecordWidth { get; set; }
        public int RowHeaderWidth { get; set; }
        public TreeButtonStyle TreeButtonStyle { get; set; }

        public event DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler CellValueChanged;
        public event EventHandler ShowCustomizationForm;
        public event EventHandler HideCustomizationForm;

        /// <summary>The open row customization window, or null.</summary>
        public Form CustomizationForm { get { return customizationForm; } }

        /// <summary>Opens a window listing the rows (properties) of the shown object.</summary>
        public void RowsCustomization()
        {
            if (customizationForm != null) return;
            // The list only shows names; unlike the DevExpress customization form, rows cannot be
            // hidden or brought back from it.
            ListBox rows = new ListBox { Dock = DockStyle.Fill };
            if (SelectedObject != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(SelectedObject)) rows.Items.Add(property.DisplayName);
            }
            customizationForm = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, Width = 200, Height = 300 };
            customizationForm.Controls.Add(rows);
            customizationForm.FormClosed += delegate
            {
                customizationForm = null;
                HideCustomizationForm?.Invoke(this, EventArgs.Empty);
            };
            customizationForm.Show(FindForm());
            ShowCustomizationForm?.Invoke(this, EventArgs.Empty);
        }

        public void DestroyCustomization()
        {
            if (customizationForm != null) customizationForm.Close();
        }

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChanged(e);
            // The arguments carry nothing here, unlike DevExpress, where they name the changed row
            // and its new value.
            CellValueChanged?.Invoke(this, new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs());
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    /// <summary>The editor the property grid uses for the values of a type.</summary>
    public class DefaultEditor
    {
        /// <summary>
        /// Both arguments are dropped, so entries in DefaultEditors change no editor here, unlike
        /// DevExpress, where such an entry sets the editor for values of that type.
        /// </summary>
        public DefaultEditor(Type type, RepositoryItem editor)
        {
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class CellValueChangedEventArgs : EventArgs
    {
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
}
