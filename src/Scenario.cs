/*
 * Holds, for one design spec and one candidate, the design matrix taken from the candidate's nodes
 * and the evaluators built on it. The constructor chooses which slots exist from the spec's counts
 * and options, and adds a relative copy of each evaluator slot when the candidate's model has
 * ForceUpdate set. ComponentFor and AllComponents expose the slots, and Refresh updates them.
 * CloneFor rebinds every slot to a clone for another candidate, and TryVisit with Reset keeps a
 * capped count of visits.
 */
using System; using System.Configuration;
using System.Collections.Generic;
using Ngene;

public class Scenario
{
    private DesignSpec dimension;
    private DesignMatrix model;
    private ChoiceModelBase root;
    private FisherDesignEvaluator rows;
    private FisherDesignEvaluator columns;
    private FisherDesignEvaluator rowColumns;
    private ChoiceDesignEvaluator rowsScalar;
    private ChoiceDesignEvaluator columnsScalar;
    private ChoiceDesignEvaluator rowColumnScalar;
    private ChoiceModelBase extraRoot;
    private FisherDesignEvaluator extraRows;
    private FisherDesignEvaluator extraColumns;
    private FisherDesignEvaluator extraRowColumns;
    private ChoiceDesignEvaluator extraRowsScalar;
    private ChoiceDesignEvaluator extraColumnsScalar;
    private ChoiceDesignEvaluator extraRowColumnScalar;
    private InteractionCalculator block;
    private List<SummaryReport> rowItems = new List<SummaryReport>();
    private List<DetailReport> columnItems = new List<DetailReport>();
    public List<ChoiceModelBase> Pending = new List<ChoiceModelBase>();
    /// <summary>
    /// Counts the TryVisit calls made since the last Reset, including rejected ones; GetLabel
    /// reports it as a percentage.
    /// </summary>
    protected int visitCount;
    /// <summary>
    /// Maps each visited key to the visit number of its latest accepted TryVisit.
    /// </summary>
    private Dictionary<int, int> counts = new Dictionary<int, int>();
    public DesignSpec Dimension
    {
        get
        {
            return dimension;
        }
        set
        {
            dimension = value;
        }
    }
    public DesignMatrix Model
    {
        get
        {
            return model;
        }
        set
        {
            model = value;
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
    public ChoiceModelBase ExtraRoot
    {
        get
        {
            return extraRoot;
        }
        set
        {
            extraRoot = value;
        }
    }
    public FisherDesignEvaluator ExtraRows
    {
        get
        {
            return this.extraRows;
        }
        set
        {
            this.extraRows = value;
        }
    }
    public FisherDesignEvaluator ExtraColumns
    {
        get
        {
            return this.extraColumns;
        }
        set
        {
            this.extraColumns = value;
        }
    }
    public FisherDesignEvaluator ExtraRowColumns
    {
        get
        {
            return this.extraRowColumns;
        }
        set
        {
            this.extraRowColumns = value;
        }
    }
    public ChoiceDesignEvaluator ExtraRowsScalar
    {
        get
        {
            return this.extraRowsScalar;
        }
        set
        {
            this.extraRowsScalar = value;
        }
    }
    public ChoiceDesignEvaluator ExtraColumnsScalar
    {
        get
        {
            return this.extraColumnsScalar;
        }
        set
        {
            this.extraColumnsScalar = value;
        }
    }
    public ChoiceDesignEvaluator ExtraRowColumnScalar
    {
        get
        {
            return this.extraRowColumnScalar;
        }
        set
        {
            this.extraRowColumnScalar = value;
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
    /// Returns the first report whose bk_ label equals label, or null.
    /// </summary>
    public SummaryReport FindRowItem(string label)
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
    /// Same search as FindRowItem, run over ColumnItems.
    /// </summary>
    public DetailReport FindColumnItem(string label)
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
    /// Uses the same code table as Layer.ComponentFor, plus codes 14 to 20 for the relative slots.
    /// Unset slots return null, and any code with no branch throws ConfigurationException.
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
        if (condition.o == 14)
        {
            return this.ExtraRoot;
        }
        if (condition.o == 15)
        {
            return this.ExtraRows;
        }
        if (condition.o == 16)
        {
            return this.ExtraColumns;
        }
        if (condition.o == 17)
        {
            return this.ExtraRowColumns;
        }
        if (condition.o == 18)
        {
            return this.ExtraRowsScalar;
        }
        if (condition.o == 19)
        {
            return this.ExtraColumnsScalar;
        }
        if (condition.o == 20)
        {
            return this.ExtraRowColumnScalar;
        }
        throw new ConfigurationException(StringTable.a(62166));
    }
    public Dictionary<int, int> Counts
    {
        get
        {
            return this.counts;
        }
        set
        {
            this.counts = value;
        }
    }
    /// <summary>
    /// Built fresh on every read in a fixed order: the seven main slots, then the seven relative
    /// slots, then every row report and every column report, skipping null slots. Block is not
    /// included.
    /// </summary>
    public List<ChoiceModelBase> AllComponents
    {
        get
        {
            List<ChoiceModelBase> components = new List<ChoiceModelBase>();
            if (this.Root != null)
            {
                components.Add(this.Root);
            }
            if (this.Rows != null)
            {
                components.Add(this.Rows);
            }
            if (this.Columns != null)
            {
                components.Add(this.Columns);
            }
            if (this.RowColumns != null)
            {
                components.Add(this.RowColumns);
            }
            if (this.RowsScalar != null)
            {
                components.Add(this.RowsScalar);
            }
            if (this.ColumnsScalar != null)
            {
                components.Add(this.ColumnsScalar);
            }
            if (this.RowColumnScalar != null)
            {
                components.Add(this.RowColumnScalar);
            }
            if (this.ExtraRoot != null)
            {
                components.Add(this.ExtraRoot);
            }
            if (this.ExtraRows != null)
            {
                components.Add(this.ExtraRows);
            }
            if (this.ExtraColumns != null)
            {
                components.Add(this.ExtraColumns);
            }
            if (this.ExtraRowColumns != null)
            {
                components.Add(this.ExtraRowColumns);
            }
            if (this.ExtraRowsScalar != null)
            {
                components.Add(this.ExtraRowsScalar);
            }
            if (this.ExtraColumnsScalar != null)
            {
                components.Add(this.ExtraColumnsScalar);
            }
            if (this.ExtraRowColumnScalar != null)
            {
                components.Add(this.ExtraRowColumnScalar);
            }
            foreach (ChoiceModelBase item in this.RowItems)
            {
                components.Add(item);
            }
            foreach (ChoiceModelBase item in this.ColumnItems)
            {
                components.Add(item);
            }
            return components;
        }
    }
    /// <summary>
    /// visitCount rises before the limit check, so calls made after the limit is passed still
    /// count. With a ScaledUpperLimit of 2, the first two calls return true and store visit numbers
    /// 1 and 2; the third and later calls return false and record nothing. A repeated key is
    /// overwritten with its newest visit number.
    /// </summary>
    public bool TryVisit(int key)
    {
        this.visitCount++;
        if (this.visitCount > this.Dimension.Options.ScaledUpperLimit)
        {
            return false;
        }
        if (this.counts.ContainsKey(key))
        {
            this.counts[key] = this.visitCount;
        }
        else
        {
            this.counts.Add(key, this.visitCount);
        }
        return true;
    }
    /// <summary>
    /// Starts the visit cap over. After CloneFor the dictionary is shared with the clone, so
    /// clearing it here also clears the clone's.
    /// </summary>
    public void Reset()
    {
        this.visitCount = 0;
        this.Counts.Clear();
    }
    public Scenario(DesignSpec spec, Candidate candidate)
    {
        this.Dimension = spec;
        // Model has to be set before the space checks below, which read Model.Space.
        this.Model = candidate.Nodes[this.Dimension.MatrixIndex];
        this.Root = new ChoiceModelBase(this);
        // Relative slots are created only under ForceUpdate and are marked IsRelative. Apart from
        // that they are built with the same arguments as their main slots.
        if (candidate.Model.ForceUpdate)
        {
            this.ExtraRoot = new ChoiceModelBase(this);
            this.ExtraRoot.IsRelative = true;
        }
        bool hasColumns;
        // One summary report and one detail report are built per item set, so RowItems and
        // ColumnItems have equal length and matching order.
        foreach (ItemSet itemSet in this.Dimension.ItemSets)
        {
            SummaryReport summary = new SummaryReport(this);
            summary.b(itemSet);
            this.RowItems.Add(summary);
            DetailReport detail = new DetailReport(this);
            detail.b(itemSet);
            this.ColumnItems.Add(detail);
        }
        // Block is built only for an ordered space with no nested attributes, factors or
        // dependencies. Otherwise it stays null, and ComponentFor code 4 returns null.
        if (this.Model.Space.IsOrdered && !this.Model.Space.HasNestedAttributes && !this.Model.Space.HasFactors && !this.Model.Space.HasDependencies)
        {
            this.Block = new InteractionCalculator(this);
        }
        // The two flags passed to each evaluator match its slot: (true, false) for rows, (false,
        // true) for columns and (true, true) for the combined slot. When IsHighlighted is set the
        // main scalar slots get a ModelFitter, while the relative scalar slots are always a plain
        // ChoiceDesignEvaluator.
        bool hasRows = this.Dimension.EstimatedRandomCount > 0;
        hasColumns = (this.Dimension.FixedMeanRandomCount > 0);
        if (hasRows)
        {
            this.Rows = new FisherDesignEvaluator(this, true, false);
            if (this.Dimension.Options.IsHighlighted)
            {
                this.RowsScalar = new ModelFitter(this, true, false);
            }
            else
            {
                this.RowsScalar = new ChoiceDesignEvaluator(this, true, false);
            }
            if (candidate.Model.ForceUpdate)
            {
                this.ExtraRows = new FisherDesignEvaluator(this, true, false);
                this.ExtraRows.IsRelative = true;
                this.ExtraRowsScalar = new ChoiceDesignEvaluator(this, true, false);
                this.ExtraRowsScalar.IsRelative = true;
            }
        }
        if (hasColumns)
        {
            this.Columns = new FisherDesignEvaluator(this, false, true);
            if (this.Dimension.Options.IsHighlighted)
            {
                this.ColumnsScalar = new ModelFitter(this, false, true);
            }
            else
            {
                this.ColumnsScalar = new ChoiceDesignEvaluator(this, false, true);
            }
            if (candidate.Model.ForceUpdate)
            {
                this.ExtraColumns = new FisherDesignEvaluator(this, false, true);
                this.ExtraColumns.IsRelative = true;
                this.ExtraColumnsScalar = new ChoiceDesignEvaluator(this, false, true);
                this.ExtraColumnsScalar.IsRelative = true;
            }
        }
        // RowColumns exists only when both counts are positive. The non-short-circuit & gives the
        // same result as && for these two bools.
        if (hasRows & hasColumns)
        {
            this.RowColumns = new FisherDesignEvaluator(this, true, true);
            if (this.Dimension.Options.IsHighlighted)
            {
                this.RowColumnScalar = new ModelFitter(this, true, true);
            }
            else
            {
                this.RowColumnScalar = new ChoiceDesignEvaluator(this, true, true);
            }
            if (candidate.Model.ForceUpdate)
            {
                this.ExtraRowColumns = new FisherDesignEvaluator(this, true, true);
                this.ExtraRowColumns.IsRelative = true;
                this.ExtraRowColumnScalar = new ChoiceDesignEvaluator(this, true, true);
                this.ExtraRowColumnScalar.IsRelative = true;
            }
        }
    }
    /// <summary>
    /// MemberwiseClone copies every field first, so the clone starts out sharing Dimension, the
    /// Pending list and the counts dictionary, and it takes the same visitCount value. Model is
    /// then re-read from the new candidate's nodes at the same MatrixIndex, and each non-null
    /// component is replaced by a copy bound to the clone. The report lists are rebuilt as new
    /// lists, and slots that are null here stay null in the clone.
    /// </summary>
    public Scenario CloneFor(Candidate candidate)
    {
        Scenario clone = this.MemberwiseClone() as Scenario;
        clone.Model = candidate.Nodes[this.Dimension.MatrixIndex];
        if (this.Root != null)
        {
            clone.Root = this.Root.c(clone);
        }
        if (this.ExtraRoot != null)
        {
            clone.ExtraRoot = this.ExtraRoot.c(clone);
        }
        List<SummaryReport> summaries = new List<SummaryReport>();
        foreach (SummaryReport summary in this.RowItems)
        {
            summaries.Add(summary.WithOwner(clone));
        }
        clone.RowItems = summaries;
        List<DetailReport> details = new List<DetailReport>();
        foreach (DetailReport detail in this.ColumnItems)
        {
            details.Add(detail.WithOwner(clone));
        }
        clone.ColumnItems = details;
        if (this.Block != null)
        {
            clone.Block = this.Block.WithOwner(clone);
        }
        if (this.Rows != null)
        {
            clone.Rows = this.Rows.CloneWithContext(clone);
        }
        if (this.Columns != null)
        {
            clone.Columns = this.Columns.CloneWithContext(clone);
        }
        if (this.RowColumns != null)
        {
            clone.RowColumns = this.RowColumns.CloneWithContext(clone);
        }
        if (this.ExtraRows != null)
        {
            clone.ExtraRows = this.ExtraRows.CloneWithContext(clone);
        }
        if (this.ExtraColumns != null)
        {
            clone.ExtraColumns = this.ExtraColumns.CloneWithContext(clone);
        }
        if (this.ExtraRowColumns != null)
        {
            clone.ExtraRowColumns = this.ExtraRowColumns.CloneWithContext(clone);
        }
        if (this.RowsScalar != null)
        {
            clone.RowsScalar = this.RowsScalar.CloneWithContext(clone);
        }
        if (this.ColumnsScalar != null)
        {
            clone.ColumnsScalar = this.ColumnsScalar.CloneWithContext(clone);
        }
        if (this.RowColumnScalar != null)
        {
            clone.RowColumnScalar = this.RowColumnScalar.CloneWithContext(clone);
        }
        if (this.ExtraRows != null)
        {
            clone.ExtraRowsScalar = this.ExtraRowsScalar.CloneWithContext(clone);
        }
        if (this.ExtraColumnsScalar != null)
        {
            clone.ExtraColumnsScalar = this.ExtraColumnsScalar.CloneWithContext(clone);
        }
        if (this.ExtraRowColumnScalar != null)
        {
            clone.ExtraRowColumnScalar = this.ExtraRowColumnScalar.CloneWithContext(clone);
        }
        return clone;
    }
    /// <summary>
    /// Refreshes every non-null slot, main ones first and relative ones after, then each row report
    /// and each column report. Block is not refreshed.
    /// </summary>
    public void Refresh()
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
        if (this.ExtraRoot != null)
        {
            this.ExtraRoot.Refresh();
        }
        if (this.ExtraRows != null)
        {
            this.ExtraRows.Refresh();
        }
        if (this.ExtraColumns != null)
        {
            this.ExtraColumns.Refresh();
        }
        if (this.ExtraRowColumns != null)
        {
            this.ExtraRowColumns.Refresh();
        }
        if (this.ExtraRowsScalar != null)
        {
            this.ExtraRowsScalar.Refresh();
        }
        if (this.ExtraColumnsScalar != null)
        {
            this.ExtraColumnsScalar.Refresh();
        }
        if (this.ExtraRowColumnScalar != null)
        {
            this.ExtraRowColumnScalar.Refresh();
        }
        foreach (SummaryReport item in this.RowItems)
        {
            item.Refresh();
        }
        foreach (DetailReport item in this.ColumnItems)
        {
            item.Refresh();
        }
    }
    /// <summary>
    /// Returns an empty string unless the spec has a prior draw sampler. The percentage divides
    /// visitCount by UpperLimit, not the ScaledUpperLimit that TryVisit checks, and rounds to one
    /// decimal: 37 visits with an UpperLimit of 200 gives 18.5. An UpperLimit of 0 leaves the
    /// percentage at 0.
    /// </summary>
    public string GetLabel()
    {
        if (this.Dimension.PriorDrawSampler != null)
        {
            double percentage = 0;
            if (this.Dimension.Options.UpperLimit != 0)
            {
                percentage = Math.Round((double)(this.visitCount) * 100 / this.Dimension.Options.UpperLimit, 1);
            }
            return percentage.ToString() + StringTable.a(29484) + this.Dimension.Options.Multiplier.ToString() + StringTable.a(17376);
        }
        return "";
    }
    /// <summary>
    /// Collects the pattern of every attribute that is required and not permutable, and the
    /// element-wise product pattern of every composite attribute in the spec's column groups. The
    /// total adds the absolute correlation of each product with each pattern and with each other
    /// product. Pairs of products are visited in both orders, so each pair counts twice. With 2
    /// products and 3 patterns that is 6 + 2 = 8 terms, and with no composite attributes the result
    /// is 0.
    /// </summary>
    internal double TotalDiscrepancy()
    {
        List<List<int>> patterns = new List<List<int>>();
        for (int index = 0; index < this.Model.Space.Attributes.Count; index++)
        {
            Ngene.Attribute attribute = this.Model.Space.Attributes[index];
            if (attribute.IsRequired && !attribute.IsPermutable)
            {
                patterns.Add(attribute.GetPatternIndices(this.Model));
            }
        }
        List<List<int>> products = new List<List<int>>();
        foreach (List<Ngene.Attribute> group in this.Dimension.Columns)
        {
            foreach (Ngene.Attribute attribute in group)
            {
                CompositeAttribute composite = attribute as CompositeAttribute;
                if (composite != null)
                {
                    products.Add(this.MultiplyPatterns(composite));
                }
            }
        }
        double total = 0;
        for (int i = 0; i < products.Count; i++)
        {
            List<int> product = products[i];
            foreach (List<int> pattern in patterns)
            {
                total += Math.Abs(this.Model.ComputeCorrelation(product, pattern));
            }
            for (int j = 0; j < products.Count; j++)
            {
                if (j != i)
                {
                    List<int> other = products[j];
                    total += Math.Abs(this.Model.ComputeCorrelation(product, other));
                }
            }
        }
        return total;
    }
    /// <summary>
    /// Multiplies the children's patterns row by row, up to the length of the shortest one:
    /// children [1, 2, 3] and [2, 2] give [2, 4]. A composite with no children makes patterns[0]
    /// throw ArgumentOutOfRangeException.
    /// </summary>
    private List<int> MultiplyPatterns(CompositeAttribute composite)
    {
        List<List<int>> patterns = new List<List<int>>();
        foreach (Ngene.Attribute child in composite.Children2)
        {
            patterns.Add(child.GetPatternIndices(this.Model));
        }
        int length = patterns[0].Count;
        for (int i = 1; i < patterns.Count; i++)
        {
            if (patterns[i].Count < length)
            {
                length = patterns[i].Count;
            }
        }
        List<int> result = new List<int>();
        for (int row = 0; row < length; row++)
        {
            int product = 1;
            foreach (List<int> pattern in patterns)
            {
                product *= pattern[row];
            }
            result.Add(product);
        }
        return result;
    }
}
