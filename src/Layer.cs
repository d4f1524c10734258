/*
 * Combines, for one candidate, the scenarios that a table's cells point at into one weighted
 * layer. The constructor first merges the components of those scenarios slot by slot, choosing
 * each scenario through the cell's Position. It then copies the cells' actual counts and, when any
 * cell differs from its expected count, spreads the unassigned part of a fixed scale of 1000 over
 * the cells in proportion to their gaps. Lookups by label or by condition reach the merged
 * components and report lists, ToDataTable exports each cell's share, and CloneFor rebuilds the
 * components for another candidate.
 */
using System; using System.Configuration;
using System.Collections.Generic;
using System.Data;
using Ngene;

public class Layer
{
    private Table source;
    private ChoiceModelBase root;
    private FisherDesignEvaluator rows;
    private FisherDesignEvaluator columns;
    private FisherDesignEvaluator rowColumns;
    private ChoiceDesignEvaluator rowsScalar;
    private ChoiceDesignEvaluator columnsScalar;
    private ChoiceDesignEvaluator rowColumnScalar;
    private InteractionCalculator block;
    /// <summary>
    /// Holds one count per table cell, in the same order as Source.Cells; Proportion reads each
    /// count as thousandths of the whole.
    /// </summary>
    private List<int> counts = new List<int>();
    private List<SummaryReport> rowItems = new List<SummaryReport>();
    private List<DetailReport> columnItems = new List<DetailReport>();
    public List<int> Counts
    {
        get
        {
            return counts;
        }
        set
        {
            counts = value;
        }
    }
    /// <summary>
    /// Fixed denominator for the counts: Proportion divides by it, and the constructor spreads
    /// whatever part of it the actual counts leave over.
    /// </summary>
    public int Scale
    {
        get
        {
            return 1000;
        }
    }

    /// <summary>
    /// The index follows Source.Cells, so a count of 250 gives 0.25. An index past the end of
    /// Counts throws ArgumentOutOfRangeException.
    /// </summary>
    public double Proportion(int index)
    {
        return this.Counts[index] / (double)this.Scale;
    }

    /// <summary>
    /// Recomputed on every read by summing Counts, and an empty list gives 0. Each spread share is
    /// floored, so after spreading the total can fall short of Scale.
    /// </summary>
    public int Total
    {
        get
        {
            int total = 0;
            foreach (int count in this.Counts)
            {
                total += count;
            }
            return total;
        }
    }
    public Table Source
    {
        get
        {
            return source;
        }
        set
        {
            source = value;
        }
    }
    public ChoiceModelBase Root
    {
        get
        {
            return root;
        }
        set
        {
            root = value;
        }
    }
    public FisherDesignEvaluator Rows
    {
        get
        {
            return rows;
        }
        set
        {
            rows = value;
        }
    }
    public FisherDesignEvaluator Columns
    {
        get
        {
            return columns;
        }
        set
        {
            columns = value;
        }
    }
    public FisherDesignEvaluator RowColumns
    {
        get
        {
            return rowColumns;
        }
        set
        {
            rowColumns = value;
        }
    }
    public ChoiceDesignEvaluator RowsScalar
    {
        get
        {
            return rowsScalar;
        }
        set
        {
            rowsScalar = value;
        }
    }
    public ChoiceDesignEvaluator ColumnsScalar
    {
        get
        {
            return columnsScalar;
        }
        set
        {
            columnsScalar = value;
        }
    }
    public ChoiceDesignEvaluator RowColumnScalar
    {
        get
        {
            return rowColumnScalar;
        }
        set
        {
            rowColumnScalar = value;
        }
    }
    public InteractionCalculator Block
    {
        get
        {
            return this.block;
        }
        set
        {
            this.block = value;
        }
    }
    public List<SummaryReport> RowItems
    {
        get
        {
            return this.rowItems;
        }
        set
        {
            this.rowItems = value;
        }
    }
    public List<DetailReport> ColumnItems
    {
        get
        {
            return this.columnItems;
        }
        set
        {
            this.columnItems = value;
        }
    }
    /// <summary>
    /// Does a linear search on the label of each item's bk_. The first match wins, and null means
    /// none was found.
    /// </summary>
    public SummaryReport FindRow(string label)
    {
        foreach (SummaryReport item in this.RowItems)
        {
            if (item.bk_.Label == label)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Same search as FindRow, run over ColumnItems.
    /// </summary>
    public DetailReport FindColumn(string label)
    {
        foreach (DetailReport item in this.ColumnItems)
        {
            if (item.bk_.Label == label)
            {
                return item;
            }
        }
        return null;
    }
    /// <summary>
    /// Maps condition.o to one component slot and returns the slot as it is, so an unset slot
    /// yields null rather than an exception. Codes 2 and 3 instead search the column and row report
    /// lists for the first item whose az_ equals condition.p, returning null if none does. Any
    /// other code throws ConfigurationException.
    /// </summary>
    public ChoiceModelBase ComponentFor(Condition condition)
    {
        if (condition.o == 1)
        {
            return this.Root;
        }
        if (condition.o == 7)
        {
            return this.Rows;
        }
        if (condition.o == 8)
        {
            return this.Columns;
        }
        if (condition.o == 9)
        {
            return this.RowColumns;
        }
        if (condition.o == 10)
        {
            return this.RowsScalar;
        }
        if (condition.o == 11)
        {
            return this.ColumnsScalar;
        }
        if (condition.o == 12)
        {
            return this.RowColumnScalar;
        }
        if (condition.o == 4)
        {
            return this.Block;
        }
        if (condition.o == 2)
        {
            foreach (ChoiceModelBase item in this.ColumnItems)
            {
                if (item.az_ == condition.p)
                {
                    return item;
                }
            }
            return null;
        }
        if (condition.o == 3)
        {
            foreach (ChoiceModelBase entry in this.RowItems)
            {
                if (entry.az_ == condition.p)
                {
                    return entry;
                }
            }
            return null;
        }
        throw new ConfigurationException(StringTable.a(61708));
    }
    /// <summary>
    /// BuildComponents runs before Counts is filled and reads each cell's Position, so the cells
    /// need to be linked to their specs first, as Table.ApplyAll does.
    /// </summary>
    public Layer(Table table, Candidate candidate)
    {
        this.Source = table;
        this.BuildComponents(table, candidate, this);
        this.Counts = new List<int>();
        for (int index = 0; index < this.Source.Cells.Count; index++)
        {
            this.Counts.Add(this.Source.Cells[index].Actual);
        }
        // With actual counts 0, 0, 0 and expected 1, 1, 1: assigned is 0, each gap is 1, totalGap
        // is 3 and remaining is 1000. Each share is floor(1/3 × 1000) = 333, giving 999 in all.
        // With actual 300, 200 and expected 500, 500, the gaps are 200 and 300 and the counts
        // become 500 and 500.
        if (this.Source.HasDifference)
        {
            int cellCount = this.Source.Cells.Count;
            List<int> gaps = new List<int>();
            int totalGap = 0;
            int assigned = 0;
            for (int i = 0; i < cellCount; i++)
            {
                assigned += this.Counts[i];
                int gap = this.Source.Cells[i].Expected - this.Counts[i];
                gaps.Add(gap);
                totalGap += gap;
            }
            int remaining = this.Scale - assigned;
            for (int i = 0; i < cellCount; i++)
            {
                // Math.Floor drops each share's fraction, and the leftover is not handed out. When
                // totalGap and remaining are positive, a negative gap gives a negative share that
                // lowers that cell's count.
                int share = (int)Math.Floor(gaps[i] / (double)(totalGap) * remaining);
                this.Counts[i] = this.Counts[i] + share;
            }
        }
    }
    /// <summary>
    /// Each slot collects one component per cell from the scenario at
    /// candidate.Groups[cell.Position]. Once any scenario lacks that component, the slot's list
    /// becomes null and stays null, because later cells fail the list != null test. Only slots
    /// whose list survives get a merged component on target; the others keep whatever target
    /// already held. An empty table leaves every list empty but non-null, so all seven components
    /// are then built from empty lists.
    /// </summary>
    private void BuildComponents(Table table, Candidate candidate, Layer target)
    {
        List<ChoiceModelBase> roots = new List<ChoiceModelBase>();
        List<ChoiceModelBase> rowsList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> columnsList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> rowColumnsList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> rowsScalarList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> columnsScalarList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> rowColumnScalarList = new List<ChoiceModelBase>();
        List<ChoiceModelBase> extraRoots = new List<ChoiceModelBase>();
        List<ChoiceModelBase> extraRowsList = new List<ChoiceModelBase>();
        foreach (Cell cell in table.Cells)
        {
            Scenario scenario = candidate.Groups[cell.Position];
            if ((scenario.Root != null) && (roots != null))
            {
                roots.Add(scenario.Root);
            }
            else
            {
                roots = null;
            }
            if ((scenario.Rows != null) && (rowsList != null))
            {
                rowsList.Add(scenario.Rows);
            }
            else
            {
                rowsList = null;
            }
            if ((scenario.Columns != null) && (columnsList != null))
            {
                columnsList.Add(scenario.Columns);
            }
            else
            {
                columnsList = null;
            }
            if ((scenario.RowColumns != null) && (rowColumnsList != null))
            {
                rowColumnsList.Add(scenario.RowColumns);
            }
            else
            {
                rowColumnsList = null;
            }
            if ((scenario.RowsScalar != null) && (rowsScalarList != null))
            {
                rowsScalarList.Add(scenario.RowsScalar);
            }
            else
            {
                rowsScalarList = null;
            }
            if ((scenario.ColumnsScalar != null) && (columnsScalarList != null))
            {
                columnsScalarList.Add(scenario.ColumnsScalar);
            }
            else
            {
                columnsScalarList = null;
            }
            if ((scenario.RowColumnScalar != null) && (rowColumnScalarList != null))
            {
                rowColumnScalarList.Add(scenario.RowColumnScalar);
            }
            else
            {
                rowColumnScalarList = null;
            }
            if ((scenario.ExtraRoot != null) && (extraRoots != null))
            {
                extraRoots.Add(scenario.ExtraRoot);
            }
            else
            {
                extraRoots = null;
            }
            // Neither extra list is turned into a component below.
            if ((scenario.ExtraRows != null) && (extraRowsList != null))
            {
                extraRowsList.Add(scenario.ExtraRows);
            }
            else
            {
                extraRowsList = null;
            }
        }
        if (roots != null)
        {
            target.Root = new ChoiceModelBase(target, roots);
        }
        if (rowsList != null)
        {
            target.Rows = new FisherDesignEvaluator(target, rowsList);
        }
        if (columnsList != null)
        {
            target.Columns = new FisherDesignEvaluator(target, columnsList);
        }
        if (rowColumnsList != null)
        {
            target.RowColumns = new FisherDesignEvaluator(target, rowColumnsList);
        }
        if (rowsScalarList != null)
        {
            target.RowsScalar = new ChoiceDesignEvaluator(target, rowsScalarList);
        }
        if (columnsScalarList != null)
        {
            target.ColumnsScalar = new ChoiceDesignEvaluator(target, columnsScalarList);
        }
        if (rowColumnScalarList != null)
        {
            target.RowColumnScalar = new ChoiceDesignEvaluator(target, rowColumnScalarList);
        }
    }
    /// <summary>
    /// MemberwiseClone shares Source, RowItems, ColumnItems and Block with this layer. Only the
    /// slots whose lists survive BuildComponents are replaced for the new candidate; any other slot
    /// keeps this layer's reference. Counts is copied into a new list, so the clone's counts can
    /// change without touching this layer's.
    /// </summary>
    public Layer CloneFor(Candidate candidate)
    {
        Layer clone = this.MemberwiseClone() as Layer;
        this.BuildComponents(this.Source, candidate, clone);
        clone.Counts = new List<int>(this.Counts);
        return clone;
    }
    public string GetDisplayName()
    {
        return StringTable.a(22462) + this.Source.Name + StringTable.a(61792);
    }
    /// <summary>
    /// Builds one row per cell, holding the cell key and its Proportion as text. The table name
    /// gets a suffix around Source.Name only when that name is not empty, and both columns use the
    /// same type lookup.
    /// </summary>
    public DataTable ToDataTable()
    {
        string tableName = StringTable.a(24087);
        if (this.Source.Name != "")
        {
            tableName = tableName + StringTable.a(26631) + this.Source.Name + StringTable.a(24609);
        }
        DataTable table = new DataTable(tableName);
        table.Columns.Add(new DataColumn(StringTable.a(61815), Type.GetType(StringTable.a(18755))));
        table.Columns.Add(new DataColumn(StringTable.a(24252), Type.GetType(StringTable.a(18755))));
        for (int index = 0; index < this.Source.Cells.Count; index++)
        {
            object[] row = new object[2];
            row[0] = this.Source.Cells[index].Key;
            row[1] = this.Proportion(index).ToString();
            table.Rows.Add(row);
        }
        return table;
    }
    /// <summary>
    /// Calls Refresh on each merged slot that is set, in a fixed order. Block and the report lists
    /// are not refreshed here.
    /// </summary>
    public void FinalizeComponents(int index)
    {
        if (this.Root != null)
        {
            this.Root.Refresh();
        }
        if (this.Rows != null)
        {
            this.Rows.Refresh();
        }
        if (this.Columns != null)
        {
            this.Columns.Refresh();
        }
        if (this.RowColumns != null)
        {
            this.RowColumns.Refresh();
        }
        if (this.RowsScalar != null)
        {
            this.RowsScalar.Refresh();
        }
        if (this.ColumnsScalar != null)
        {
            this.ColumnsScalar.Refresh();
        }
        if (this.RowColumnScalar != null)
        {
            this.RowColumnScalar.Refresh();
        }
    }
}
