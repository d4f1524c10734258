// Stand-in for the DevExpress WinForms grid (DevExpress.XtraGrid, .Columns, .Views.Base,
// .Views.Grid, .Views.Layout). A GridControl is a DataGridView showing its DataSource (a
// DataTable or a list); its GridView holds the columns, options, selection and events the code
// in src/ uses. A row handle is the row index in the DataGridView. Written from the callers in
// src/ only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class EmbeddedNavigator
    {
        public System.Windows.Forms.Padding Margin { get; set; }
    }

    public class GridControl : DataGridView, ISupportInitialize
    {
        private BaseView mainView;
        private bool initializing;

        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.CellSelect;
        }

        public EmbeddedNavigator EmbeddedNavigator { get; } = new EmbeddedNavigator();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null) value.GridControl = this;
                BuildColumns();
            }
        }

        internal GridView View { get { return mainView as GridView; } }

        /// <summary>Reads the data source again; a view without columns gets one per field.</summary>
        public void RefreshDataSource()
        {
            BuildColumns();
            if (DataSource != null && BindingContext != null)
            {
                CurrencyManager manager = BindingContext[DataSource, DataMember] as CurrencyManager;
                if (manager != null) manager.Refresh();
            }
            Invalidate();
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            BuildColumns();
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            BuildColumns();
            base.OnDataSourceChanged(e);
        }

        /// <summary>Makes one DataGridView column per view column, in VisibleIndex order.</summary>
        internal void BuildColumns()
        {
            GridView view = View;
            if (view == null || initializing) return;
            PropertyDescriptorCollection fields = DataSource == null
                ? new PropertyDescriptorCollection(null)
                : ListBindingHelper.GetListItemProperties(DataSource);
            if (view.Columns.Count == 0 && fields.Count > 0)
            {
                view.Columns.Adding = true;
                int i = 0;
                foreach (PropertyDescriptor field in fields)
                {
                    view.Columns.Add(new GridColumn { FieldName = field.Name, Caption = field.DisplayName, Visible = true, VisibleIndex = i++ });
                }
                view.Columns.Adding = false;
            }
            foreach (GridColumn column in view.Columns) column.Unlink();
            Columns.Clear();
            List<GridColumn> ordered = new List<GridColumn>(view.Columns);
            ordered.Sort((a, b) => Order(a).CompareTo(Order(b)));
            foreach (GridColumn column in ordered)
            {
                PropertyDescriptor field = column.FieldName == null ? null : fields.Find(column.FieldName, true);
                bool check = column.ColumnEdit is RepositoryItemCheckEdit || (field != null && field.PropertyType == typeof(bool));
                DataGridViewColumn gridColumn = check ? new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                column.Link(gridColumn, view);
                Columns.Add(gridColumn);
            }
            view.ApplyOptions();
        }

        private static int Order(GridColumn column)
        {
            return column.Visible && column.VisibleIndex >= 0 ? column.VisibleIndex : int.MaxValue;
        }

        internal GridColumn ColumnOf(DataGridViewColumn gridColumn)
        {
            if (View == null || gridColumn == null) return null;
            foreach (GridColumn column in View.Columns) if (column.GridViewColumn == gridColumn) return column;
            return null;
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            GridColumn column = ColumnOf(Columns[e.ColumnIndex]);
            if (View != null && (!View.OptionsBehavior.Editable || (column != null && (!column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly))))
            {
                e.Cancel = true;
            }
            base.OnCellBeginEdit(e);
        }

        /// <summary>A combo box column editor offers its items as suggestions while typing.</summary>
        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            TextBox box = e.Control as TextBox;
            if (box == null) return;
            GridColumn column = ColumnOf(CurrentCell == null ? null : CurrentCell.OwningColumn);
            RepositoryItemComboBox combo = column == null ? null : column.ColumnEdit as RepositoryItemComboBox;
            if (combo == null)
            {
                box.AutoCompleteMode = AutoCompleteMode.None;
                return;
            }
            AutoCompleteStringCollection source = new AutoCompleteStringCollection();
            foreach (object item in combo.Items) if (item != null) source.Add(item.ToString());
            box.AutoCompleteCustomSource = source;
            box.AutoCompleteSource = AutoCompleteSource.CustomSource;
            box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }

        /// <summary>CustomDrawCell handlers may change the shown text, the colours and the font.</summary>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (View == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            GridColumn column = ColumnOf(Columns[e.ColumnIndex]);
            string text = e.Value == null || e.Value == DBNull.Value ? "" : e.Value.ToString();
            RepositoryItemTextEdit editor = column == null ? null : column.ColumnEdit as RepositoryItemTextEdit;
            if (editor != null) text = editor.GetDisplayText(e.Value, text);
            RowCellCustomDrawEventArgs args = new RowCellCustomDrawEventArgs(e.RowIndex, column, e.CellStyle, text);
            View.RaiseCustomDrawCell(args);
            if (!(Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn))
            {
                e.Value = args.DisplayText;
                e.FormattingApplied = true;
            }
            if (!args.Appearance.BackColor.IsEmpty) e.CellStyle.BackColor = args.Appearance.BackColor;
            if (!args.Appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = args.Appearance.ForeColor;
            if (args.Appearance.Font != null) e.CellStyle.Font = args.Appearance.Font;
        }

        /// <summary>A right click closes the cell editor, so context menu commands change a grid that is not editing.</summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Right && IsCurrentCellInEditMode) EndEdit();
        }

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            base.OnDataError(false, e);
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// AllowFocus is only stored here, so a column with it false can still take the current
        /// cell, while DevExpress skips such a column when it moves focus.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>A column of a GridView; it shows through the DataGridView column it is linked to.</summary>
    public class GridColumn : Component
    {
        private string caption, fieldName;
        private int width = 75, minWidth = 20, visibleIndex = -1;
        private bool visible;
        internal DataGridViewColumn GridViewColumn;

        public string Name { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public string Caption { get { return caption; } set { caption = value; Update(); } }
        public string FieldName { get { return fieldName; } set { fieldName = value; Update(); } }
        public int MinWidth { get { return minWidth; } set { minWidth = value; Update(); } }
        public bool Visible { get { return visible; } set { visible = value; Update(); } }
        public int VisibleIndex { get { return visibleIndex; } set { visibleIndex = value; if (value >= 0) visible = true; Update(); } }

        public int Width
        {
            get { return GridViewColumn != null ? GridViewColumn.Width : width; }
            set { width = value; Update(); }
        }

        /// <summary>Sets the width that shows every cell of the column.</summary>
        public void BestFit()
        {
            if (GridViewColumn == null || GridViewColumn.DataGridView == null) return;
            Width = GridViewColumn.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
        }

        internal void Link(DataGridViewColumn column, GridView view)
        {
            GridViewColumn = column;
            column.SortMode = view.OptionsCustomization.AllowSort ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            Update();
        }

        internal void Unlink()
        {
            if (GridViewColumn != null) width = GridViewColumn.Width;
            GridViewColumn = null;
        }

        private void Update()
        {
            DataGridViewColumn c = GridViewColumn;
            if (c == null) return;
            c.DataPropertyName = fieldName ?? "";
            c.HeaderText = caption ?? fieldName ?? "";
            c.Name = Name ?? fieldName ?? "";
            c.MinimumWidth = Math.Max(2, minWidth);
            c.Width = Math.Max(c.MinimumWidth, width);
            c.Visible = visible;
            c.ReadOnly = OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
            c.Resizable = OptionsColumn.FixedWidth ? DataGridViewTriState.False : DataGridViewTriState.True;
            if (!AppearanceCell.BackColor.IsEmpty) c.DefaultCellStyle.BackColor = AppearanceCell.BackColor;
            if (ColumnEdit is RepositoryItemMemoEdit) c.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView view;
        internal bool Adding;

        internal GridColumnCollection(GridView view) { this.view = view; }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) Add(column);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            if (!Adding) view.ColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Unlink();
            base.RemoveItem(index);
            view.ColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this) column.Unlink();
            base.ClearItems();
            view.ColumnsChanged();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        public void BeginInit() { }
        public void EndInit() { GridControl?.BuildColumns(); }
    }

    /// <summary>A selected cell: its row handle and column.</summary>
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        /// <summary>
        /// Handlers here can only change DisplayText and Appearance. The DevExpress arguments also
        /// carry Graphics, Bounds and Handled, so a handler can paint the cell itself, and this
        /// stub has no way to do that.
        /// </summary>
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, DataGridViewCellStyle style, string displayText)
        {
            RowHandle = rowHandle;
            Column = column;
            DisplayText = displayText;
            Appearance.Font = style.Font;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
        public string DisplayText { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; }
        public bool AllowFilterEditor { get; set; }
        public bool AllowMRUFilterList { get; set; }
    }

    public class GridOptionsHint
    {
        public bool ShowColumnHeaderHints { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
        public bool EnableFooterMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }

    public class GridOptionsView
    {
        public int BestFitMaxRowCount { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        /// <summary>
        /// This defaults to false here, while DevExpress shows the group panel by default; the
        /// value is never applied in either case.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
        public DefaultBoolean BestFitUseErrorInfo { get; set; }
    }

    public class GridView : BaseView
    {
        public GridView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event RowCellCustomDrawEventHandler CustomDrawCell;

        /// <summary>Row index of the current cell, or -1.</summary>
        public int FocusedRowHandle
        {
            // This is read-only here; in DevExpress, setting FocusedRowHandle moves the focus to
            // that row.
            get { return GridControl == null ? -1 : GridControl.CurrentCellAddress.Y; }
        }

        public GridColumn FocusedColumn
        {
            get { return GridControl == null || GridControl.CurrentCell == null ? null : GridControl.ColumnOf(GridControl.CurrentCell.OwningColumn); }
        }

        /// <summary>The selected cells, by row and then by column position.</summary>
        public GridCell[] GetSelectedCells()
        {
            List<DataGridViewCell> cells = new List<DataGridViewCell>();
            if (GridControl != null) foreach (DataGridViewCell cell in GridControl.SelectedCells) cells.Add(cell);
            cells.Sort((a, b) => a.RowIndex != b.RowIndex ? a.RowIndex.CompareTo(b.RowIndex) : a.OwningColumn.DisplayIndex.CompareTo(b.OwningColumn.DisplayIndex));
            return cells.ConvertAll(cell => new GridCell(cell.RowIndex, GridControl.ColumnOf(cell.OwningColumn))).ToArray();
        }

        /// <summary>Selects the block of cells from (row1, column1) to (row2, column2).</summary>
        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            GridControl grid = GridControl;
            if (grid == null || startColumn == null || endColumn == null || startColumn.GridViewColumn == null || endColumn.GridViewColumn == null) return;
            int firstColumn = Math.Min(startColumn.GridViewColumn.DisplayIndex, endColumn.GridViewColumn.DisplayIndex);
            int lastColumn = Math.Max(startColumn.GridViewColumn.DisplayIndex, endColumn.GridViewColumn.DisplayIndex);
            int firstRow = Math.Max(0, Math.Min(startRowHandle, endRowHandle));
            int lastRow = Math.Min(grid.RowCount - 1, Math.Max(startRowHandle, endRowHandle));
            grid.ClearSelection();
            for (int row = firstRow; row <= lastRow; row++)
            {
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    if (column.Visible && column.DisplayIndex >= firstColumn && column.DisplayIndex <= lastColumn) grid[column.Index, row].Selected = true;
                }
            }
        }

        /// <summary>The DataRow shown in the row, or null when the source is not a DataTable.</summary>
        public DataRow GetDataRow(int rowHandle)
        {
            if (GridControl == null || rowHandle < 0 || rowHandle >= GridControl.RowCount) return null;
            DataRowView view = GridControl.Rows[rowHandle].DataBoundItem as DataRowView;
            return view == null ? null : view.Row;
        }

        public void RefreshData()
        {
            GridControl?.RefreshDataSource();
        }

        internal void ColumnsChanged()
        {
            GridControl?.BuildColumns();
        }

        internal void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e)
        {
            CustomDrawCell?.Invoke(this, e);
        }

        /// <summary>
        /// Only the headers, the indicator, the auto width, the selection and column moving reach
        /// the grid. AllowFilter, AllowGroup and the filter, menu, hint and focused-appearance
        /// options are stored but change nothing here, while DevExpress shows or hides its filter
        /// UI, group panel and menus by them.
        /// </summary>
        internal void ApplyOptions()
        {
            GridControl grid = GridControl;
            if (grid == null) return;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.RowHeadersVisible = OptionsView.ShowIndicator;
            grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect || !OptionsSelection.MultiSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : GridView { }
}
