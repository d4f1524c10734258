/*
 * Holds a grid of double values, one row per Space.Depth and one column per attribute, and builds,
 * checks, scores and exports it using the shapes, attributes, rule checks and options of a
 * DesignGenerator. The Run*Search methods repeat one loop: redraw the attribute columns, let each
 * subgroup step adjust them, and call FindViolation until no row breaks the pair rules.
 * SelectRandomRows and ImproveByExchange instead fill the rows from a pool of candidate rows and
 * swap rows to lower CountViolations. Writes through SetRow and SetValue copy each value into
 * linked columns, and most mutators call MarkChanged, which sets isDirty and raises Changed.
 * Report methods first call EnsureOptimized, which may redraw the permutable attribute to lower
 * its correlations, and then build DataTables of values or of pairwise measures. Allocate or
 * ResizeToRows must run before any cell access, because the constructor creates no grid.
 */
using System;
using Ngene;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Text;

/// <summary>
/// Implements ICloneable so a search can keep separate copies of a design; Clone decides which
/// state each copy owns.
/// </summary>
public class DesignMatrix : ICloneable
{
    /// <summary>
    /// Generator that supplies dimensions, attributes, alternatives, rule checks and options; every
    /// count used here is read live from it.
    /// </summary>
    private DesignGenerator space;
    private Candidate evaluator;
    /// <summary>
    /// Cell grid indexed [row, column]; it stays null until Allocate or ResizeToRows runs.
    /// </summary>
    protected double[,] matrix;
    /// <summary>
    /// One flag per row: MarkAllSelected sets every flag, SelectPair sets two and ClearSelection
    /// clears them all.
    /// </summary>
    public bool[] marked;
    /// <summary>
    /// Raised with this instance by MarkChanged after each recorded change; Clone drops it so that
    /// a copy does not notify the original's listeners.
    /// </summary>
    public ChangeHandler Changed;
    /// <summary>
    /// Set by OptimizeWeights once it has written its best values; EnsureOptimized skips
    /// optimization while it is true.
    /// </summary>
    private bool isOptimized;
    /// <summary>
    /// Cached by GetResponseValue on first use and kept afterwards, even when null, because nothing
    /// here resets responseResolved.
    /// </summary>
    protected Ngene.Attribute responseAttribute;
    private bool responseResolved;
    /// <summary>
    /// These three counters are raised by FindViolation, one per failed attempt by the kind of
    /// check that fired. Each run loop resets them, and they feed the progress and limit messages.
    /// </summary>
    protected int pairCollisions;
    protected int identicalCount;
    protected int partialCount;

    public DesignGenerator Space
    {
        get { return space; }
        set { space = value; }
    }

    public ReportOptions SpaceSettings
    {
        // Shortcut to the generator's options, which set the CompareRows mode, rounding precision
        // and the time limits of OptimizeWeights.
        get { return Space.Options; }
    }

    public Candidate Evaluator
    {
        get { return evaluator; }
        set { evaluator = value; }
    }

    public bool IsOptimized
    {
        get { return isOptimized; }
        set { isOptimized = value; }
    }

    /// <summary>
    /// Clears the change flag without notifying anyone, so OptimizeWeights does nothing until
    /// MarkChanged runs again.
    /// </summary>
    public void ClearDirty()
    {
        isDirty = false;
    }

    protected Random Random
    {
        // All random draws share the options' generator, so results depend on the order of calls
        // made against it.
        get { return SpaceSettings.Randomizer; }
    }

    /// <summary>
    /// Row and column counts are read from the generator on every access, so changing Depth or
    /// AttributeCount without calling Allocate leaves the grid out of step with these values.
    /// </summary>
    protected int RowCount
    {
        get { return Space.Depth; }
    }

    /// <summary>
    /// Number of rows that SelectRandomRows and ImproveByExchange fill; it comes from Width, not
    /// Depth, and ResizeToRows sets both to the same value.
    /// </summary>
    internal int TargetSize
    {
        get { return Space.Width; }
    }

    protected int ColumnCount
    {
        get { return Space.AttributeCount; }
    }

    /// <summary>
    /// A non-empty Status makes every run loop return false. Subgroup steps write it through the
    /// ref passed to Apply, and the loops never clear it, so it must be empty before a run starts.
    /// </summary>
    public string Status
    {
        get { return status; }
        set { status = value; }
    }

    public string Note
    {
        get { return note; }
        set { note = value; }
    }

    protected bool isDirty = true;
    private string status = "";
    private string note = "";
    /// <summary>
    /// Outcome code from SelectRandomRows and ImproveByExchange, one of the Stop values at the end
    /// of the class; it stays -1 when no stop was recorded.
    /// </summary>
    public int stopReason = -1;

    /// <summary>
    /// Creates no grid; call Allocate or ResizeToRows before reading or writing cells.
    /// </summary>
    public DesignMatrix(DesignGenerator generator)
    {
        Space = generator;
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Returns a copy that owns its own grid but shares the generator with the source.
    /// </summary>
    public virtual DesignMatrix Clone()
    {
        // MemberwiseClone copies reference fields as references, so the marked array, the
        // generator and the cached response attribute are shared with the source.
        DesignMatrix clone = MemberwiseClone() as DesignMatrix;
        // Detaching the handler stops the copy's MarkChanged calls from reaching the source's
        // subscribers.
        if (clone.Changed != null)
        {
            clone.Changed = null;
        }
        if (matrix != null)
        {
            // Cloning a double array copies its values, so writes to the copy's grid leave the
            // source untouched.
            clone.matrix = (double[,])matrix.Clone();
        }
        clone.Space = Space;
        return clone;
    }

    /// <summary>
    /// Replaces the grid with a zeroed one of the current dimensions and sets every row flag,
    /// discarding all previous values.
    /// </summary>
    public void Allocate()
    {
        matrix = new double[RowCount, ColumnCount];
        marked = new bool[RowCount];
        this.MarkAllSelected();
    }

    public double GetValue(int row, int column)
    {
        return matrix[row, column];
    }

    /// <summary>
    /// Writes one cell and then writes the same value into each attribute listed under this column
    /// in AttributesByIndex, at that attribute's Locus, so linked columns stay equal. It does not
    /// call MarkChanged; SetAndRefresh and SetRow add that.
    /// </summary>
    public void SetValue(double value, int row, int column)
    {
        matrix[row, column] = value;
        // Linked attributes are keyed by column index; a column with no entry updates only itself.
        if (Space.AttributesByIndex.ContainsKey(column))
        {
            foreach (Ngene.Attribute linked in Space.AttributesByIndex[column])
            {
                matrix[row, linked.Locus] = value;
            }
        }
    }

    /// <summary>
    /// Turns a row into one text key per alternative by joining the values at the Locus of each of
    /// its attributes, each followed by a separator from StringTable. Keys for alternatives with g
    /// set go to Primary and the others to Secondary, in the order of Space.Alternatives.
    /// </summary>
    private StringLists SplitByAlternative(List<double> row)
    {
        StringLists result = new StringLists();
        List<string> generic = new List<string>();
        List<string> labelled = new List<string>();
        foreach (Ngene.Alternative alternative in Space.Alternatives)
        {
            if (alternative.g)
            {
                StringBuilder genericKey = new StringBuilder();
                foreach (Ngene.Attribute attribute in alternative.dnt)
                {
                    double value = row[attribute.Locus];
                    genericKey.Append(value.ToString());
                    genericKey.Append(StringTable.Get(18549));
                }
                generic.Add(genericKey.ToString());
            }
            else
            {
                StringBuilder labelledKey = new StringBuilder();
                foreach (Ngene.Attribute attribute in alternative.dnt)
                {
                    double value = row[attribute.Locus];
                    labelledKey.Append(value.ToString());
                    labelledKey.Append(StringTable.Get(18549));
                }
                labelled.Add(labelledKey.ToString());
            }
        }
        result.Primary = generic;
        result.Secondary = labelled;
        return result;
    }

    /// <summary>
    /// Reports whether two rows are equal once the order among Primary alternatives is ignored:
    /// Primary keys are sorted before joining, Secondary keys keep their order. Example: Primary
    /// keys [A, B] against [B, A] both give AB and match, but Secondary keys [C, D] against [D, C]
    /// do not.
    /// </summary>
    public bool SameSignature(List<double> first, List<double> second)
    {
        StringLists firstParts = this.SplitByAlternative(first);
        StringLists secondParts = this.SplitByAlternative(second);
        StringBuilder firstKey = new StringBuilder();
        StringBuilder secondKey = new StringBuilder();
        // Only the first row's counts are checked; both rows are split over the same alternatives,
        // so both lists have the same length.
        if (firstParts.Primary.Count > 0)
        {
            firstParts.Primary.Sort();
            secondParts.Primary.Sort();
            foreach (string part in firstParts.Primary)
            {
                firstKey.Append(part);
            }
            foreach (string part in secondParts.Primary)
            {
                secondKey.Append(part);
            }
        }
        if (firstParts.Secondary.Count > 0)
        {
            foreach (string part in firstParts.Secondary)
            {
                firstKey.Append(part);
            }
            foreach (string part in secondParts.Secondary)
            {
                secondKey.Append(part);
            }
        }
        if (firstKey.ToString() == secondKey.ToString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true once at least two alternatives agree between the rows. A Primary key counts
    /// when it occurs anywhere among the other row's Primary keys, while a Secondary key counts
    /// only at the same position. The counter runs across both loops, so one Primary match plus one
    /// Secondary match is enough. Each of the first row's Primary keys is tested separately, so two
    /// equal keys there both count against one copy in the second row.
    /// </summary>
    public bool HasSharedPairs(List<double> first, List<double> second)
    {
        StringLists firstParts = this.SplitByAlternative(first);
        StringLists secondParts = this.SplitByAlternative(second);
        int shared = 0;
        if (firstParts.Primary.Count > 0)
        {
            foreach (string part in firstParts.Primary)
            {
                if (secondParts.Primary.Contains(part))
                {
                    shared++;
                }
                if (shared > 1)
                {
                    return true;
                }
            }
        }
        if (firstParts.Secondary.Count > 0)
        {
            for (int i = 0; i < firstParts.Secondary.Count; i++)
            {
                // Index i is valid in the second list because both lists come from the same
                // alternatives.
                if (firstParts.Secondary[i] == secondParts.Secondary[i])
                {
                    shared++;
                }
                if (shared > 1)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Chooses the clash test for two rows: HasSharedPairs when byPairs is true, otherwise
    /// SameSignature. Every call in this class passes SpaceSettings.ShowGridLines, so that option
    /// picks the test for the whole search.
    /// </summary>
    public bool CompareRows(List<double> first, List<double> second, bool byPairs)
    {
        if (byPairs)
        {
            return this.HasSharedPairs(first, second);
        }
        return this.SameSignature(first, second);
    }

    /// <summary>
    /// Returns true at the first broken rule. The per-row checks MatchesPairGroup and
    /// HasOpposingPairs come first, then CompareRows on pairs of rows. Only the counter of the
    /// check that fired goes up, so the counters record which rule ended each failed attempt, not
    /// how many rows break it.
    /// </summary>
    public bool FindViolation()
    {
        for (int row = 0; row < RowCount; row++)
        {
            if (Space.MatchesPairGroup(this.GetRow(row)))
            {
                identicalCount++;
                return true;
            }
            if (Space.HasOpposingPairs(this.GetRow(row)))
            {
                partialCount++;
                return true;
            }
        }
        // Pairs are taken with first < second, so each unordered pair is tested once: 8 rows give
        // 8*7/2 = 28 tests.
        for (int first = 0; first < RowCount - 1; first++)
        {
            List<double> firstRow = this.GetRow(first);
            for (int second = first + 1; second < RowCount; second++)
            {
                List<double> secondRow = this.GetRow(second);
                if (this.CompareRows(firstRow, secondRow, SpaceSettings.ShowGridLines))
                {
                    pairCollisions++;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Builds a key that ignores row order: each row becomes its values joined with a separator,
    /// then the row strings are sorted and concatenated, so two grids holding the same rows in a
    /// different order give the same key.
    /// </summary>
    public string GetRowKey()
    {
        StringBuilder key = new StringBuilder();
        List<string> rows = new List<string>();
        for (int row = 0; row < RowCount; row++)
        {
            StringBuilder rowKey = new StringBuilder();
            for (int column = 0; column < ColumnCount; column++)
            {
                rowKey.Append(matrix[row, column]);
                rowKey.Append(StringTable.Get(18547));
            }
            rows.Add(rowKey.ToString());
        }
        rows.Sort();
        foreach (string rowKey in rows)
        {
            key.Append(rowKey);
        }
        return key.ToString();
    }

    /// <summary>
    /// Creates the flag array if needed, so it also works before Allocate, provided RowCount is
    /// already set.
    /// </summary>
    public void MarkAllSelected()
    {
        if (marked == null)
        {
            marked = new bool[RowCount];
        }
        for (int row = 0; row < RowCount; row++)
        {
            marked[row] = true;
        }
    }

    /// <summary>
    /// Requires marked to exist; Allocate or MarkAllSelected creates it.
    /// </summary>
    public void ClearSelection()
    {
        for (int row = 0; row < RowCount; row++)
        {
            marked[row] = false;
        }
    }

    public void SelectPair(int first, int second)
    {
        marked[first] = true;
        marked[second] = true;
    }

    /// <summary>
    /// Repeats random attempts until FindViolation finds nothing and then returns true. Each
    /// attempt redraws every named attribute not flagged IsCombined and then runs each subgroup
    /// step in order. A step that leaves Status non-empty ends the run with false, as does cancel
    /// returning true. Unlike the pass methods, this loop has no attempt limit and watches the
    /// clock instead.
    /// </summary>
    public bool RunWithProgress(CancelCheck cancel, Build2 progress)
    {
        this.MarkChanged();
        this.MarkAllSelected();
        // Registers the evaluator before searching; the three pass methods do not make this call.
        Evaluator.Register();
        bool done = false;
        int iteration = 1;
        pairCollisions = 0;
        identicalCount = 0;
        partialCount = 0;
        // Timing uses wall-clock DateTime.Now.
        DateTime start = DateTime.Now;
        bool reported = false;
        int reportAfterSeconds = 10;
        int timeoutSeconds = 600;
        while (!done)
        {
            if (cancel != null && cancel())
            {
                return false;
            }
            // iteration grows only after a failed attempt, so the clock is read on the 100th,
            // 200th and later attempts.
            if (iteration % 100 == 0)
            {
                TimeSpan elapsed = DateTime.Now - start;
                // The first reading past 10 seconds sends one progress message with the failure
                // counts and sets reported. Only after that can the else branch end the run once
                // 600 seconds have passed, leaving a timeout text in Status.
                if (!reported && elapsed.TotalSeconds >= reportAfterSeconds)
                {
                    reported = true;
                    int failures = pairCollisions + identicalCount + partialCount;
                    string message = StringTable.Get(18545) + reportAfterSeconds.ToString() + StringTable.Get(18567) + failures.ToString() + StringTable.Get(18663) + pairCollisions.ToString() + StringTable.Get(18635) + identicalCount.ToString() + StringTable.Get(18648) + partialCount.ToString() + StringTable.Get(18233);
                    progress(message);
                }
                else if (elapsed.TotalSeconds >= timeoutSeconds)
                {
                    Status = StringTable.Get(18109);
                    return false;
                }
            }
            // Attributes flagged IsCombined are not drawn here.
            foreach (Ngene.Attribute attribute in Space.NamedAttributes)
            {
                if (!attribute.IsCombined)
                {
                    attribute.Randomize(this, Random);
                }
            }
            // The ref argument lets a step report failure by writing the backing field, which the
            // Status property then reads.
            foreach (SearchStep step in Space.Subgroups)
            {
                step.Apply(this, Random, ref status);
                if (Status != "")
                {
                    return false;
                }
            }
            if (this.FindViolation())
            {
                iteration++;
            }
            else
            {
                done = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Same retry loop as RunWithProgress, but draws with RandomizeByCounts, sends no progress and
    /// has no clock. After 2,000,000 failed attempts it gives up with a Status message that holds
    /// the counters.
    /// </summary>
    public bool RunFirstPassSearch(CancelCheck cancel)
    {
        this.MarkChanged();
        this.MarkAllSelected();
        bool done = false;
        int maxIterations = 2000000;
        int iteration = 1;
        pairCollisions = 0;
        identicalCount = 0;
        partialCount = 0;
        while (!done)
        {
            if (cancel != null && cancel())
            {
                return false;
            }
            // The limit is tested before each attempt, so at most 2,000,000 attempts run; the test
            // fires once that many failures have pushed iteration to 2,000,001.
            if (iteration > maxIterations)
            {
                Status = StringTable.Get(18115) + maxIterations.ToString() + StringTable.Get(17717) + pairCollisions.ToString() + StringTable.Get(18635) + identicalCount.ToString() + StringTable.Get(18648) + partialCount.ToString() + StringTable.Get(17694);
                return false;
            }
            foreach (Ngene.Attribute attribute in Space.NamedAttributes)
            {
                if (!attribute.IsCombined)
                {
                    attribute.RandomizeByCounts(this, Random);
                }
            }
            foreach (SearchStep step in Space.Subgroups)
            {
                step.Apply(this, Random, ref status);
                if (Status != "")
                {
                    return false;
                }
            }
            if (this.FindViolation())
            {
                iteration++;
            }
            else
            {
                done = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Same loop as RunFirstPassSearch, except that attributes are drawn with RandomizeUniform.
    /// </summary>
    public bool RunSecondPassSearch(CancelCheck cancel)
    {
        this.MarkChanged();
        this.MarkAllSelected();
        bool done = false;
        int maxIterations = 2000000;
        int iteration = 1;
        pairCollisions = 0;
        identicalCount = 0;
        partialCount = 0;
        while (!done)
        {
            if (cancel != null && cancel())
            {
                return false;
            }
            if (iteration > maxIterations)
            {
                Status = StringTable.Get(18115) + maxIterations.ToString() + StringTable.Get(17717) + pairCollisions.ToString() + StringTable.Get(18635) + identicalCount.ToString() + StringTable.Get(18648) + partialCount.ToString() + StringTable.Get(17694);
                return false;
            }
            foreach (Ngene.Attribute attribute in Space.NamedAttributes)
            {
                if (!attribute.IsCombined)
                {
                    attribute.RandomizeUniform(this, Random);
                }
            }
            foreach (SearchStep step in Space.Subgroups)
            {
                step.Apply(this, Random, ref status);
                if (Status != "")
                {
                    return false;
                }
            }
            if (this.FindViolation())
            {
                iteration++;
            }
            else
            {
                done = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Checks that each row of other also occurs as a row of this grid, compared as joined text. It
    /// counts no copies and does not check the reverse direction: if this grid holds rows {A, B}
    /// and other holds {A, A}, the result is true.
    /// </summary>
    public bool SameMatrixAs(DesignMatrix other)
    {
        List<string> rows = new List<string>();
        string rowKey = "";
        for (int row = 0; row < RowCount; row++)
        {
            rowKey = "";
            for (int column = 0; column < ColumnCount; column++)
            {
                rowKey += matrix[row, column].ToString();
                rowKey += StringTable.Get(18547);
            }
            rows.Add(rowKey);
        }
        for (int row = 0; row < other.RowCount; row++)
        {
            rowKey = "";
            for (int column = 0; column < other.ColumnCount; column++)
            {
                rowKey += other.matrix[row, column].ToString();
                rowKey += StringTable.Get(18547);
            }
            if (!rows.Contains(rowKey))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Builds the same order-free key as GetRowKey, joining each row with string concatenation
    /// instead of a StringBuilder.
    /// </summary>
    public string GetSortedKey()
    {
        StringBuilder key = new StringBuilder();
        List<string> rows = new List<string>();
        string rowKey = "";
        for (int row = 0; row < RowCount; row++)
        {
            rowKey = "";
            for (int column = 0; column < ColumnCount; column++)
            {
                rowKey += matrix[row, column].ToString();
                rowKey += StringTable.Get(18547);
            }
            rows.Add(rowKey);
        }
        rows.Sort();
        foreach (string part in rows)
        {
            key.Append(part);
        }
        return key.ToString();
    }

    /// <summary>
    /// Copies a block of columns in every row from source, which must be at least as large as this
    /// grid. from and to bound an inclusive range in either order, and equal values copy from that
    /// column to the last. A range from the first to the last column, in either order, returns
    /// before copying and without MarkChanged. Example: from 3 and to 1 copy columns 1, 2 and 3.
    /// </summary>
    public void CopyColumns(DesignMatrix source, int from, int to)
    {
        if (from == 0 && to == ColumnCount - 1 || to == 0 && from == ColumnCount - 1)
        {
            return;
        }
        if (from == to)
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = from; column < ColumnCount; column++)
                {
                    // Writes go straight to the array, so AttributesByIndex links are not applied
                    // here; copied linked columns hold whatever the source held.
                    matrix[row, column] = source.matrix[row, column];
                }
            }
        }
        else if (from < to)
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = from; column <= to; column++)
                {
                    matrix[row, column] = source.matrix[row, column];
                }
            }
        }
        else
        {
            for (int row = 0; row < RowCount; row++)
            {
                for (int column = to; column <= from; column++)
                {
                    matrix[row, column] = source.matrix[row, column];
                }
            }
        }
        this.MarkChanged();
    }

    /// <summary>
    /// Same rules as CopyColumns, applied to rows: an inclusive range in either order, equal ends
    /// copy from that row to the last, and a span from the first to the last row copies nothing.
    /// </summary>
    public void CopyRows(DesignMatrix source, int from, int to)
    {
        if (from == 0 && to == RowCount - 1 || to == 0 && from == RowCount - 1)
        {
            return;
        }
        if (from != to)
        {
            if (from < to)
            {
                for (int row = from; row <= to; row++)
                {
                    for (int column = 0; column < ColumnCount; column++)
                    {
                        matrix[row, column] = source.matrix[row, column];
                    }
                }
            }
            else
            {
                for (int row = to; row <= from; row++)
                {
                    for (int column = 0; column < ColumnCount; column++)
                    {
                        matrix[row, column] = source.matrix[row, column];
                    }
                }
            }
        }
        else
        {
            for (int row = from; row < RowCount; row++)
            {
                for (int column = 0; column < ColumnCount; column++)
                {
                    matrix[row, column] = source.matrix[row, column];
                }
            }
        }
        this.MarkChanged();
    }

    /// <summary>
    /// True as soon as one named attribute reports ViolatesCounts; unlike CountViolations it reads
    /// NamedAttributes and gives no count.
    /// </summary>
    public bool AnyConstraintViolated()
    {
        foreach (Ngene.Attribute attribute in Space.NamedAttributes)
        {
            if (attribute.ViolatesCounts(this))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same loop as RunFirstPassSearch, except that attributes are drawn with RandomizeSelection.
    /// </summary>
    public bool RunThirdPassSearch(CancelCheck cancel)
    {
        this.MarkChanged();
        this.MarkAllSelected();
        bool done = false;
        int maxIterations = 2000000;
        int iteration = 1;
        pairCollisions = 0;
        identicalCount = 0;
        partialCount = 0;
        while (!done)
        {
            if (cancel != null && cancel())
            {
                return false;
            }
            if (iteration > maxIterations)
            {
                Status = StringTable.Get(18115) + maxIterations.ToString() + StringTable.Get(17717) + pairCollisions.ToString() + StringTable.Get(18635) + identicalCount.ToString() + StringTable.Get(18648) + partialCount.ToString() + StringTable.Get(17694);
                return false;
            }
            foreach (Ngene.Attribute attribute in Space.NamedAttributes)
            {
                if (!attribute.IsCombined)
                {
                    attribute.RandomizeSelection(this, Random);
                }
            }
            foreach (SearchStep step in Space.Subgroups)
            {
                step.Apply(this, Random, ref status);
                if (Status != "")
                {
                    return false;
                }
            }
            if (this.FindViolation())
            {
                iteration++;
            }
            else
            {
                done = true;
            }
        }
        return true;
    }

    /// <summary>
    /// Returns the attribute's values other than the one now in the cell, taking the attribute as
    /// Space.NamedAttributes[column], so column indexes must match that list's order. List.Remove
    /// drops only the first equal entry: values [1, 2, 3] with current 2 give [1, 3], and a current
    /// value not in the list removes nothing.
    /// </summary>
    public List<double> GetRemainingValues(int row, int column, out double current)
    {
        List<double> remaining = new List<double>();
        current = matrix[row, column];
        remaining.AddRange(Space.NamedAttributes[column].Values);
        remaining.Remove(current);
        return remaining;
    }

    /// <summary>
    /// SetValue plus the change notice, for single-cell edits that listeners must see.
    /// </summary>
    public void SetAndRefresh(int row, int column, double value)
    {
        this.SetValue(value, row, column);
        this.MarkChanged();
    }

    /// <summary>
    /// Uses exact double equality and returns matching rows in ascending order.
    /// </summary>
    public List<int> FindRowsWithValue(int column, double value)
    {
        List<int> rows = new List<int>();
        for (int row = 0; row < RowCount; row++)
        {
            if (matrix[row, column] == value)
            {
                rows.Add(row);
            }
        }
        return rows;
    }

    /// <summary>
    /// Exchanges the values of two rows in each listed column and then in keyColumn, through
    /// SetValue so that linked columns follow. A column listed twice, or a keyColumn that also
    /// appears in columns, is swapped twice and ends where it started. Entries of columns outside 0
    /// to ColumnCount - 1 match no column in the inner loop and are skipped.
    /// </summary>
    public void SwapValues(int[] columns, int firstRow, int secondRow, int keyColumn)
    {
        double temp = 0d;
        foreach (int target in columns)
        {
            for (int column = 0; column < ColumnCount; column++)
            {
                if (column == target)
                {
                    temp = matrix[firstRow, column];
                    this.SetValue(matrix[secondRow, column], firstRow, column);
                    this.SetValue(temp, secondRow, column);
                }
            }
        }
        temp = matrix[firstRow, keyColumn];
        this.SetValue(matrix[secondRow, keyColumn], firstRow, keyColumn);
        this.SetValue(temp, secondRow, keyColumn);
        this.MarkChanged();
    }

    /// <summary>
    /// Redraws every attribute that is not adjustable, derived or combined and leaves those three
    /// kinds as they are; no rule is checked afterwards.
    /// </summary>
    public void ApplyBaseAttributes()
    {
        this.MarkChanged();
        foreach (Ngene.Attribute attribute in Space.Attributes)
        {
            if (!attribute.IsAdjustable && !attribute.IsDerived && !attribute.IsCombined)
            {
                attribute.Randomize(this, Random);
            }
        }
    }

    /// <summary>
    /// Lets combination order the candidate rows, writes the first RowCount of them into the grid
    /// and returns true only when CountViolations is zero. The grid keeps the new rows either way.
    /// Fewer candidates than rows throws; neither ref argument is reassigned here.
    /// </summary>
    public bool TryAssign(ref List<List<double>> rows, ref Combination combination)
    {
        List<List<double>> arranged = new List<List<double>>();
        this.MarkChanged();
        if (rows.Count < RowCount)
        {
            throw new ConfigurationException(StringTable.Get(17770));
        }
        arranged = combination.Arrange(rows);
        for (int row = 0; row < RowCount; row++)
        {
            List<double> values = arranged[row];
            this.SetRow(row, values);
        }
        if (this.CountViolations() == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills the first TargetSize rows by drawing candidates at random, rejects any that clash with
    /// an already chosen row under CompareRows or fail the generator's per-row checks, and then
    /// hands over to ImproveByExchange. Accepted rows are removed from the caller's list, so a row
    /// is never used twice and the list comes back shorter. The outcome goes to stopReason, which
    /// is left unchanged on full success.
    /// </summary>
    public void SelectRandomRows(ref List<List<double>> candidates, CancelCheck cancel)
    {
        List<List<double>> chosen = new List<List<double>>();
        bool rejected = false;
        int maxIterations = 2000000;
        int iteration = 1;
        this.MarkChanged();
        Evaluator.Register();
        if (candidates.Count < TargetSize)
        {
            // Fewer candidates than rows stops at once, before any row is written.
            stopReason = StopInsufficientRows;
            return;
        }
        int row = 0;
        while (row < TargetSize)
        {
            if (cancel != null && cancel())
            {
                stopReason = StopCancelled;
                return;
            }
            // The limit counts every draw, accepted or rejected; when it is reached the partly
            // filled grid is left as it is.
            if (iteration > maxIterations)
            {
                stopReason = StopIterationLimit;
                return;
            }
            rejected = false;
            // Random.Next(0, n) returns 0 to n - 1, so any remaining candidate can be drawn,
            // including one rejected earlier.
            int index = Random.Next(0, candidates.Count);
            List<double> candidate = candidates[index];
            if (chosen.Count > 0)
            {
                foreach (List<double> existing in chosen)
                {
                    if (this.CompareRows(existing, candidate, SpaceSettings.ShowGridLines))
                    {
                        rejected = true;
                        break;
                    }
                }
            }
            if (Space.HasOpposingPairs(candidate))
            {
                rejected = true;
            }
            if (Space.MatchesPairGroup(candidate))
            {
                rejected = true;
            }
            if (!rejected)
            {
                candidates.RemoveAt(index);
                this.SetRow(row, candidate);
                chosen.Add(candidate);
                row++;
            }
            iteration++;
        }
        // Runs only after every row is placed; a false result sets StopNotOptimal.
        if (!this.ImproveByExchange(ref candidates, cancel))
        {
            stopReason = StopNotOptimal;
        }
    }

    /// <summary>
    /// Greedy exchange: for each row in turn it finds the candidate that gives the fewest
    /// CountViolations without clashing with the other rows. The first row whose best candidate
    /// beats the current count is swapped: the candidate takes the row and leaves the pool, and the
    /// old row goes to the end of the pool. The scan then restarts. Returns true at zero violations
    /// and false when a full scan finds no gain.
    /// </summary>
    public bool ImproveByExchange(ref List<List<double>> candidates, CancelCheck cancel)
    {
        int violations;
        bool improved;
        do
        {
            // Each swap strictly lowers the count, so the loop ends. Example: with 5 violations
            // and a best score of 3 for row 2, that candidate is swapped in and the next pass
            // starts from 3.
            violations = this.CountViolations();
            if (violations == 0)
            {
                return true;
            }
            improved = false;
            for (int row = 0; row < TargetSize; row++)
            {
                if (cancel != null && cancel())
                {
                    stopReason = StopCancelled;
                    return false;
                }
                int bestScore = int.MaxValue;
                int bestIndex = 0;
                for (int index = 0; index < candidates.Count; index++)
                {
                    List<double> candidate = candidates[index];
                    int score = this.ScoreCandidate(row, candidate);
                    // -1 marks a clashing candidate; if every candidate clashes, bestScore stays
                    // int.MaxValue and this row gets no swap.
                    if (score != -1 && score < bestScore)
                    {
                        bestScore = score;
                        bestIndex = index;
                    }
                }
                if (bestScore < violations)
                {
                    List<double> previous = this.GetRow(row);
                    List<double> replacement = candidates[bestIndex];
                    this.SetRow(row, replacement);
                    candidates.RemoveAt(bestIndex);
                    candidates.Add(previous);
                    improved = true;
                    // Leaving after one swap makes the next pass recount violations and rescan
                    // from row 0 with the changed pool.
                    break;
                }
            }
        } while (improved);
        return false;
    }

    /// <summary>
    /// Returns -1 when candidate clashes with any other row, otherwise the violation count with
    /// candidate written into row. The row is restored afterwards, but both SetRow calls run
    /// MarkChanged, so Changed fires twice and isDirty is set.
    /// </summary>
    protected int ScoreCandidate(int row, List<double> candidate)
    {
        List<double> previous = this.GetRow(row);
        for (int other = 0; other < RowCount; other++)
        {
            if (other != row)
            {
                List<double> otherRow = this.GetRow(other);
                if (this.CompareRows(otherRow, candidate, SpaceSettings.ShowGridLines))
                {
                    return -1;
                }
            }
        }
        this.SetRow(row, candidate);
        int violations = this.CountViolations();
        this.SetRow(row, previous);
        return violations;
    }

    /// <summary>
    /// Sums GetViolation over every level of each attribute with HasCounts; zero is the target for
    /// TryAssign, ImproveByExchange and IsFeasibleRow.
    /// </summary>
    protected int CountViolations()
    {
        int violations = 0;
        foreach (Ngene.Attribute attribute in Space.Attributes)
        {
            if (attribute.HasCounts)
            {
                for (int level = 0; level < attribute.ValueCount; level++)
                {
                    violations += attribute.GetViolation(level, this);
                }
            }
        }
        return violations;
    }

    /// <summary>
    /// Same test as ScoreCandidate as a yes or no: a candidate is feasible when it clashes with no
    /// other row and gives zero violations in place. MarkChanged runs first, even when the result
    /// is an early false.
    /// </summary>
    public bool IsFeasibleRow(int row, List<double> candidate)
    {
        this.MarkChanged();
        List<double> previous = this.GetRow(row);
        for (int other = 0; other < RowCount; other++)
        {
            if (other != row)
            {
                List<double> otherRow = this.GetRow(other);
                if (this.CompareRows(otherRow, candidate, SpaceSettings.ShowGridLines))
                {
                    return false;
                }
            }
        }
        this.SetRow(row, candidate);
        bool violated = this.CountViolations() > 0;
        this.SetRow(row, previous);
        return !violated;
    }

    /// <summary>
    /// Copies one row into a new list with one value per entry of Space.Attributes. Only row
    /// numbers at or past RowCount get the configuration error; a negative row fails on the array
    /// index.
    /// </summary>
    public List<double> GetRow(int row)
    {
        if (row >= RowCount)
        {
            throw new ConfigurationException(StringTable.Get(17918));
        }
        List<double> values = new List<double>();
        for (int column = 0; column < Space.Attributes.Count; column++)
        {
            values.Add(this.GetValue(row, column));
        }
        return values;
    }

    /// <summary>
    /// Writes values into the first values.Count columns through SetValue; a shorter list leaves
    /// the other columns as they were. Because SetValue also writes linked columns, the last write
    /// to a column wins, whether it came from its own entry or from a linked one. MarkChanged runs
    /// before the checks, so a rejected call still notifies.
    /// </summary>
    public void SetRow(int row, List<double> values)
    {
        this.MarkChanged();
        if (values.Count > ColumnCount)
        {
            throw new ConfigurationException(StringTable.Get(17452));
        }
        if (row >= RowCount)
        {
            throw new ConfigurationException(StringTable.Get(17512));
        }
        for (int column = 0; column < values.Count; column++)
        {
            this.SetValue(values[column], row, column);
        }
    }

    /// <summary>
    /// Central change signal: later OptimizeWeights calls run only after this, and Changed
    /// subscribers are told here.
    /// </summary>
    public void MarkChanged()
    {
        isDirty = true;
        if (Changed != null)
        {
            Changed(this);
        }
    }

    /// <summary>
    /// Resizes the design to hold every row in Space.Results: sets Depth, Width and each
    /// attribute's Size and Capacity to that count, reallocates the grid, which clears all values,
    /// and copies each result row in. Fewer results than the current row count throws before
    /// anything changes except the MarkChanged call.
    /// </summary>
    public void ResizeToRows()
    {
        this.MarkChanged();
        if (Space.Results.Count < RowCount)
        {
            throw new ConfigurationException(StringTable.Get(17577));
        }
        Space.Depth = Space.Results.Count;
        Space.Width = Space.Results.Count;
        foreach (Ngene.Attribute attribute in Space.Attributes)
        {
            attribute.Size = Space.Results.Count;
            attribute.Capacity = Space.Results.Count;
        }
        this.Allocate();
        for (int row = 0; row < RowCount; row++)
        {
            List<double> values = Space.Results[row];
            this.SetRow(row, values);
        }
    }

    /// <summary>
    /// Maps a metric code to a measure between two attribute columns: 1, 2, 6 and 7 use Pearson, 3
    /// ComputeYuleQ, 4 ComputePhi, 5 rank correlation and 8 cosine, and any other code throws.
    /// GetMetricName still gives each code its own label.
    /// </summary>
    protected double ComputeMetric(Ngene.Attribute first, Ngene.Attribute second, int metric)
    {
        if (metric == 1)
        {
            return this.ComputePearson(first, second);
        }
        if (metric == 2)
        {
            return this.ComputePearson(first, second);
        }
        if (metric == 3)
        {
            return ComputeYuleQ(first, second);
        }
        if (metric == 4)
        {
            return this.ComputePhi(first, second);
        }
        if (metric == 5)
        {
            return this.ComputeRankCorrelation(first, second);
        }
        if (metric == 6)
        {
            return this.ComputePearson(first, second);
        }
        if (metric == 7)
        {
            return this.ComputePearson(first, second);
        }
        if (metric == 8)
        {
            return this.ComputeCosine(first, second);
        }
        throw new ConfigurationException(StringTable.Get(17196));
    }

    /// <summary>
    /// Pearson correlation of the two columns as read by ReadValue: means first, then sums of
    /// products of deviations. Example: (1, 2, 3) and (2, 4, 6) give covariance 4 and variances 2
    /// and 8, so 4 / (sqrt 2 * sqrt 8) = 1.
    /// </summary>
    protected double ComputePearson(Ngene.Attribute first, Ngene.Attribute second)
    {
        double firstSum = 0d;
        double secondSum = 0d;
        double firstMean, secondMean, covariance, firstVariance, secondVariance;
        int row;
        for (row = 0; row < RowCount; row++)
        {
            firstSum += first.ReadValue(this, row);
            secondSum += second.ReadValue(this, row);
        }
        firstMean = firstSum / RowCount;
        secondMean = secondSum / RowCount;
        covariance = 0d;
        firstVariance = 0d;
        secondVariance = 0d;
        int index;
        double firstDeviation, secondDeviation;
        for (index = 0; index < RowCount; index++)
        {
            firstDeviation = first.ReadValue(this, index) - firstMean;
            secondDeviation = second.ReadValue(this, index) - secondMean;
            covariance += firstDeviation * secondDeviation;
            firstVariance += firstDeviation * firstDeviation;
            secondVariance += secondDeviation * secondDeviation;
        }
        // A constant column has zero variance, and the result is NaN instead of a division by
        // zero.
        if (firstVariance == 0d || secondVariance == 0d)
        {
            return double.NaN;
        }
        double denominator = Math.Sqrt(firstVariance) * Math.Sqrt(secondVariance);
        return covariance / denominator;
    }

    /// <summary>
    /// Same Pearson computation over integer lists such as pattern indices and their products; only
    /// the first RowCount entries are read, so each list needs at least that many.
    /// </summary>
    public double ComputeCorrelation(List<int> first, List<int> second)
    {
        double firstSum = 0d;
        double secondSum = 0d;
        double firstMean, secondMean, covariance, firstVariance, secondVariance;
        int row;
        for (row = 0; row < RowCount; row++)
        {
            firstSum += first[row];
            secondSum += second[row];
        }
        firstMean = firstSum / RowCount;
        secondMean = secondSum / RowCount;
        covariance = 0d;
        firstVariance = 0d;
        secondVariance = 0d;
        int index;
        double firstDeviation, secondDeviation;
        for (index = 0; index < RowCount; index++)
        {
            firstDeviation = first[index] - firstMean;
            secondDeviation = second[index] - secondMean;
            covariance += firstDeviation * secondDeviation;
            firstVariance += firstDeviation * firstDeviation;
            secondVariance += secondDeviation * secondDeviation;
        }
        if (firstVariance == 0d || secondVariance == 0d)
        {
            return double.NaN;
        }
        double denominator = Math.Sqrt(firstVariance) * Math.Sqrt(secondVariance);
        return covariance / denominator;
    }

    /// <summary>
    /// Compares two attributes by how they match over all ordered row pairs, each row paired with
    /// itself included. A pair scores ValueCount - 1 when an attribute holds equal values in both
    /// rows and -1 otherwise, and the result is the cosine between the two score sequences.
    /// Example: with 3 levels a match scores 2 and a mismatch -1. If every score of either
    /// attribute is zero, the result is NaN.
    /// </summary>
    protected double ComputePhi(Ngene.Attribute first, Ngene.Attribute second)
    {
        double product = 0d;
        double firstSquares = 0d;
        double secondSquares = 0d;
        for (int row = 0; row < RowCount; row++)
        {
            for (int other = 0; other < RowCount; other++)
            {
                int firstMatch = this.CountMatches(first, row, other);
                int secondMatch = this.CountMatches(second, row, other);
                product += firstMatch * secondMatch;
                firstSquares += firstMatch * firstMatch;
                secondSquares += secondMatch * secondMatch;
            }
        }
        if (firstSquares == 0d || secondSquares == 0d)
        {
            return double.NaN;
        }
        return product / (Math.Sqrt(firstSquares) * Math.Sqrt(secondSquares));
    }

    protected int CountMatches(Ngene.Attribute attribute, int firstRow, int secondRow)
    {
        double firstValue = attribute.ReadValue(this, firstRow);
        double secondValue = attribute.ReadValue(this, secondRow);
        if (firstValue == secondValue)
        {
            return attribute.ValueCount - 1;
        }
        return -1;
    }

    /// <summary>
    /// Reduces each row to whether each attribute's level index is 0 or above, tallies the four
    /// combinations and returns (agreeing rows - disagreeing rows) / all rows. Example: 10 rows
    /// with 4 both above 0, 3 both at 0 and 3 mixed give (7 - 3) / 10 = 0.4. Uniform attributes
    /// give NaN.
    /// </summary>
    protected double ComputeYuleQ(Ngene.Attribute first, Ngene.Attribute second)
    {
        if (first.IsUniform || second.IsUniform)
        {
            return double.NaN;
        }
        int bothHigh = 0;
        int secondOnly = 0;
        int firstOnly = 0;
        int bothLow = 0;
        int numerator, denominator;
        for (int row = 0; row < RowCount; row++)
        {
            int firstIndex = first.GetIndexAt(this, row);
            int secondIndex = second.GetIndexAt(this, row);
            bool firstHigh = firstIndex > 0;
            bool secondHigh = secondIndex > 0;
            if (firstHigh && secondHigh)
            {
                bothHigh++;
            }
            else if (!firstHigh && !secondHigh)
            {
                bothLow++;
            }
            else if (!firstHigh && secondHigh)
            {
                secondOnly++;
            }
            else if (firstHigh && !secondHigh)
            {
                firstOnly++;
            }
        }
        // The denominator adds all four tallies, so it equals RowCount and is zero only for an
        // empty grid.
        numerator = bothHigh - secondOnly - firstOnly + bothLow;
        denominator = bothHigh + secondOnly + firstOnly + bothLow;
        if (denominator == 0)
        {
            return double.NaN;
        }
        return (double)numerator / denominator;
    }

    /// <summary>
    /// Spearman rank correlation with tie correction. Ranks are Population's mid-ranks per level;
    /// with n rows and cube = n^3 - n, the result is (cube - 6*sum d^2 - (T1 + T2)/2) / sqrt(cube^2
    /// - (T1 + T2)*cube + T1*T2). Example: 4 rows with no ties and equal ranks give 60 / 60 = 1.
    /// </summary>
    protected double ComputeRankCorrelation(Ngene.Attribute first, Ngene.Attribute second)
    {
        if (first.IsUniform || second.IsUniform)
        {
            return double.NaN;
        }
        int count = RowCount;
        List<double> firstRanks, secondRanks;
        int firstTies;
        this.Population(first, out firstRanks, out firstTies);
        int secondTies;
        this.Population(second, out secondRanks, out secondTies);
        double squaredDifferences = 0d;
        double cube, numerator, denominator;
        for (int row = 0; row < count; row++)
        {
            squaredDifferences += Math.Pow(firstRanks[row] - secondRanks[row], 2d);
        }
        cube = Math.Pow(count, 3d) - count;
        // (firstTies + secondTies) / 2 is integer division, but each term count^3 - count is a
        // product of three consecutive integers and so even, so no remainder is lost.
        numerator = cube - 6d * squaredDifferences - (firstTies + secondTies) / 2;
        // This equals (cube - T1) * (cube - T2) under the root, which is zero when all rows of
        // either attribute share one level.
        denominator = Math.Pow(cube, 2d) - (firstTies + secondTies) * cube + (double)firstTies * secondTies;
        denominator = Math.Sqrt(denominator);
        if (denominator == 0d)
        {
            return double.NaN;
        }
        return numerator / denominator;
    }

    /// <summary>
    /// Counts rows per level index and gives each level the mean of the consecutive ranks its rows
    /// take in level order. It returns that mid-rank for every row plus the tie sum of count^3 -
    /// count. Example: counts [2, 3] give level 0 ranks 1 and 2 (mean 1.5), level 1 ranks 3 to 5
    /// (mean 4), and a tie sum of 6 + 24 = 30. Empty levels use no ranks and add nothing.
    /// </summary>
    protected void Population(Ngene.Attribute attribute, out List<double> ranks, out int tieCorrection)
    {
        int levels = attribute.ValueCount;
        int[] counts = new int[levels];
        int nextRank;
        double[] levelRanks;
        for (int level = 0; level < levels; level++)
        {
            counts[level] = 0;
        }
        for (int row = 0; row < RowCount; row++)
        {
            // GetIndexAt must return 0 to ValueCount - 1, or the count array index fails.
            int index = attribute.GetIndexAt(this, row);
            counts[index]++;
        }
        tieCorrection = 0;
        nextRank = 1;
        levelRanks = new double[levels];
        for (int level = 0; level < levels; level++)
        {
            int count = counts[level];
            tieCorrection = tieCorrection + (count * count * count - count);
            if (count != 0)
            {
                int firstRank = nextRank;
                int lastRank = nextRank + count - 1;
                double rankSum = 0d;
                for (int rank = firstRank; rank <= lastRank; rank++)
                {
                    rankSum += rank;
                }
                levelRanks[level] = rankSum / count;
                nextRank += count;
            }
        }
        ranks = new List<double>();
        for (int row = 0; row < RowCount; row++)
        {
            int index = attribute.GetIndexAt(this, row);
            ranks.Add(levelRanks[index]);
        }
    }

    /// <summary>
    /// Cosine of the angle between the two raw columns, not centred on the means as Pearson is; an
    /// all-zero column gives NaN. Example: (1, 0) and (1, 1) give 1 / sqrt 2.
    /// </summary>
    protected double ComputeCosine(Ngene.Attribute first, Ngene.Attribute second)
    {
        double product = 0d;
        double firstSquares = 0d;
        double secondSquares = 0d;
        int row;
        double firstValue, secondValue;
        for (row = 0; row < RowCount; row++)
        {
            firstValue = first.ReadValue(this, row);
            secondValue = second.ReadValue(this, row);
            product += firstValue * secondValue;
            firstSquares += firstValue * firstValue;
            secondSquares += secondValue * secondValue;
        }
        if (firstSquares == 0d || secondSquares == 0d)
        {
            return double.NaN;
        }
        double denominator = Math.Sqrt(firstSquares) * Math.Sqrt(secondSquares);
        return product / denominator;
    }

    /// <summary>
    /// Sums absolute correlations between interaction patterns and the main patterns. Main patterns
    /// come from required attributes; each entry of Space.Restrictions contributes the element-wise
    /// product of its first two members' patterns. Each product is correlated with every main
    /// pattern and with every other product, so each pair of products is counted twice, once from
    /// each side.
    /// </summary>
    internal double TotalAbsoluteCorrelation()
    {
        List<List<int>> patterns = new List<List<int>>();
        List<List<int>> products;
        double total;
        for (int index = 0; index < Space.Attributes.Count; index++)
        {
            Ngene.Attribute attribute = Space.Attributes[index];
            if (attribute.IsRequired)
            {
                patterns.Add(attribute.GetPatternIndices(this));
            }
        }
        products = new List<List<int>>();
        foreach (PairDefinition pair in Space.Restrictions)
        {
            Ngene.Attribute first = pair.Members[0];
            Ngene.Attribute second = pair.Members[1];
            List<int> firstPattern = first.GetPatternIndices(this);
            List<int> secondPattern = second.GetPatternIndices(this);
            products.Add(this.MultiplyElementwise(firstPattern, secondPattern));
        }
        total = 0d;
        for (int index = 0; index < products.Count; index++)
        {
            List<int> product = products[index];
            foreach (List<int> pattern in patterns)
            {
                total += Math.Abs(this.ComputeCorrelation(product, pattern));
            }
            for (int other = 0; other < products.Count; other++)
            {
                if (other != index)
                {
                    List<int> otherProduct = products[other];
                    total += Math.Abs(this.ComputeCorrelation(product, otherProduct));
                }
            }
        }
        return total;
    }

    /// <summary>
    /// Multiplies two index lists position by position and stops at the shorter one; [1, -1, 0] and
    /// [2, 3] give [2, -3].
    /// </summary>
    private List<int> MultiplyElementwise(List<int> first, List<int> second)
    {
        int count = first.Count;
        if (second.Count < count)
        {
            count = second.Count;
        }
        List<int> result = new List<int>();
        for (int index = 0; index < count; index++)
        {
            result.Add(first[index] * second[index]);
        }
        return result;
    }

    /// <summary>
    /// Returns the label for a metric code; a code outside 1 to 8 gets a default label instead of
    /// the error that ComputeMetric throws.
    /// </summary>
    private string GetMetricName(int metric)
    {
        if (metric == 2)
        {
            return StringTable.Get(17179);
        }
        if (metric == 3)
        {
            return StringTable.Get(17252);
        }
        if (metric == 6)
        {
            return StringTable.Get(17276);
        }
        if (metric == 8)
        {
            return StringTable.Get(17229);
        }
        if (metric == 7)
        {
            return StringTable.Get(17221);
        }
        if (metric == 4)
        {
            return StringTable.Get(17238);
        }
        if (metric == 5)
        {
            return StringTable.Get(17326);
        }
        if (metric == 1)
        {
            return StringTable.Get(17312);
        }
        return StringTable.Get(17336);
    }

    /// <summary>
    /// Computes the measure for every ordered pair in OrderedAttributes and places the value for
    /// (first, second) at row = second's position and column = first's position. NaN becomes a
    /// marker text; other values are rounded to SpaceSettings.Precision and stored as text. The
    /// loop below replaces the initial fill in every cell.
    /// </summary>
    private string[,] BuildMetricMatrix(int metric)
    {
        int count = Space.OrderedAttributes.Count;
        string[,] cells = new string[count, count];
        int column;
        for (int row = 0; row < count; row++)
        {
            for (int other = 0; other < count; other++)
            {
                cells[row, other] = StringTable.Get(32743);
            }
        }
        column = 0;
        foreach (Ngene.Attribute first in Space.OrderedAttributes)
        {
            int row = 0;
            foreach (Ngene.Attribute second in Space.OrderedAttributes)
            {
                double value = this.ComputeMetric(first, second, metric);
                if (double.IsNaN(value))
                {
                    cells[row, column] = StringTable.Get(17328);
                }
                else
                {
                    value = Math.Round(value, SpaceSettings.Precision);
                    cells[row, column] = value.ToString();
                }
                row++;
            }
            column++;
        }
        return cells;
    }

    /// <summary>
    /// Builds a table of the design: a 1-based row number column, one column per required
    /// attribute, one per distinct composite attribute found in the option rules and, for fixed
    /// designs, a column naming each row's half. Columns and values both follow Space.Attributes
    /// and then the composite list, with index keeping them aligned, so changing one loop without
    /// the other shifts values into the wrong columns.
    /// </summary>
    public DataTable BuildDataTable()
    {
        // Runs the weight optimization first when it applies, so the permutable attribute is
        // exported with its best values.
        this.EnsureOptimized();
        List<CompositeAttribute> composites = new List<CompositeAttribute>();
        string tableName;
        DataTable table;
        int columnCount;
        // Composite attributes are collected once by FullName, in first-seen order, across all
        // rules and column groups.
        foreach (DesignSpec spec in SpaceSettings.Rules)
        {
            foreach (List<Ngene.Attribute> group in spec.Columns)
            {
                foreach (Ngene.Attribute attribute in group)
                {
                    if (attribute != null)
                    {
                        CompositeAttribute composite = attribute as CompositeAttribute;
                        if (composite != null)
                        {
                            bool found = false;
                            foreach (CompositeAttribute existing in composites)
                            {
                                if (existing.FullName == composite.FullName)
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                composites.Add(composite);
                            }
                        }
                    }
                }
            }
        }
        tableName = StringTable.Get(17294);
        // The generator's name is appended only when non-empty, and its label only for weighted
        // generators.
        if (Space.Name != "")
        {
            tableName = tableName + StringTable.Get(17287) + Space.Name;
            if (Space.IsWeighted)
            {
                tableName = tableName + StringTable.Get(17283) + Space.Label;
            }
        }
        table = new DataTable(tableName);
        // Column types, like the one for this row-number column, come from Type.GetType on
        // StringTable text.
        table.Columns.Add(new DataColumn(StringTable.Get(18785), Type.GetType(StringTable.Get(18800))));
        columnCount = 0;
        foreach (Ngene.Attribute attribute in Space.Attributes)
        {
            if (attribute.IsRequired)
            {
                columnCount++;
                string columnName = attribute.FullName;
                if (attribute.IsInverted)
                {
                    columnName += StringTable.Get(17281);
                }
                else if (attribute.IsClamped)
                {
                    columnName += StringTable.Get(17304);
                }
                // Permutable attributes use the same type name as the row-number column and
                // receive unrounded values below; the others use a second type name and receive
                // formatted text.
                string typeName = StringTable.Get(18755);
                if (attribute.IsPermutable)
                {
                    typeName = StringTable.Get(18800);
                }
                DataColumn column = new DataColumn(columnName, Type.GetType(typeName));
                table.Columns.Add(column);
            }
        }
        foreach (CompositeAttribute composite in composites)
        {
            DataColumn column = new DataColumn(composite.FullName, Type.GetType(StringTable.Get(18755)));
            table.Columns.Add(column);
            columnCount++;
        }
        if (Space.IsFixed)
        {
            DataColumn column = new DataColumn(StringTable.Get(17391), Type.GetType(StringTable.Get(18755)));
            table.Columns.Add(column);
            columnCount++;
        }
        for (int row = 0; row < RowCount; row++)
        {
            // One slot per counted column plus slot 0 for the row number, matching the columns
            // added above.
            object[] values = new object[columnCount + 1];
            values[0] = row + 1;
            int index = 0;
            foreach (Ngene.Attribute attribute in Space.Attributes)
            {
                if (attribute.IsRequired)
                {
                    // Demo mode writes one fixed text in place of every value.
                    if (AppContext.IsDemo)
                    {
                        values[index + 1] = StringTable.Get(18468);
                    }
                    else if (attribute.IsPermutable)
                    {
                        values[index + 1] = attribute.ReadValue(this, row);
                    }
                    else
                    {
                        double value = Math.Round(attribute.ReadValue(this, row), SpaceSettings.Precision);
                        string text = value.ToString();
                        // Inverted attributes that are not frozen show their offset from Weight
                        // instead of the value, and seeded ones show it as a percentage followed
                        // by a suffix. Example: value 12 with Weight 10 gives 2, or 20 when
                        // seeded; a zero Weight gives 0.
                        if (attribute.IsInverted && !attribute.IsFrozen)
                        {
                            double difference = value - attribute.Weight;
                            if (attribute.IsSeeded)
                            {
                                double percentage = 0d;
                                if (attribute.Weight != 0d)
                                {
                                    percentage = 100d * difference / attribute.Weight;
                                }
                                text = percentage.ToString() + StringTable.Get(17376);
                            }
                            else
                            {
                                text = difference.ToString();
                            }
                        }
                        values[index + 1] = text;
                    }
                    index++;
                }
            }
            foreach (CompositeAttribute composite in composites)
            {
                if (AppContext.IsDemo)
                {
                    values[index + 1] = StringTable.Get(18468);
                }
                else
                {
                    double score = composite.Score(this, row, 1, -1);
                    string text = score.ToString();
                    values[index + 1] = text;
                }
                index++;
            }
            if (Space.IsFixed)
            {
                string half = StringTable.Get(18470);
                // Integer division splits the rows: with 5 rows, rows 0 and 1 get the first label
                // and rows 2 to 4 the second.
                if (row >= RowCount / 2)
                {
                    half = StringTable.Get(17406);
                }
                values[index + 1] = half;
            }
            table.Rows.Add(values);
        }
        return table;
    }

    /// <summary>
    /// Sorts a fresh export with a sort expression from StringTable through its default view and
    /// returns the sorted copy under an extended name.
    /// </summary>
    public DataTable BuildSortedTable()
    {
        DataTable table = this.BuildDataTable();
        table.DefaultView.Sort = StringTable.Get(18836);
        DataTable sorted = table.DefaultView.ToTable();
        sorted.TableName = sorted.TableName + StringTable.Get(17404);
        return sorted;
    }

    /// <summary>
    /// Fixed-code wrappers around BuildMetricTable, one per metric code from 2 to 8.
    /// </summary>
    public DataTable GetMetric2Table()
    {
        return this.BuildMetricTable(2);
    }

    public DataTable GetMetric3Table()
    {
        return this.BuildMetricTable(3);
    }

    public DataTable GetMetric4Table()
    {
        return this.BuildMetricTable(4);
    }

    public DataTable GetMetric5Table()
    {
        return this.BuildMetricTable(5);
    }

    public DataTable GetMetric6Table()
    {
        return this.BuildMetricTable(6);
    }

    public DataTable GetMetric7Table()
    {
        return this.BuildMetricTable(7);
    }

    public DataTable GetMetric8Table()
    {
        return this.BuildMetricTable(8);
    }

    /// <summary>
    /// Builds a square table of one measure between attributes: a label column, then one column per
    /// attribute in OrderedAttributes, with row r labelled by the r-th name. Cells come from
    /// BuildMetricMatrix after EnsureOptimized has run.
    /// </summary>
    public DataTable BuildMetricTable(int metric)
    {
        int count = Space.OrderedAttributes.Count;
        this.EnsureOptimized();
        string metricName = this.GetMetricName(metric);
        string tableName = StringTable.Get(17354);
        tableName += metricName;
        tableName += StringTable.Get(24609);
        if (Space.Name != "")
        {
            tableName = tableName + StringTable.Get(17287) + Space.Name;
        }
        DataTable table = new DataTable(tableName);
        DataColumn labelColumn = new DataColumn(StringTable.Get(17371), Type.GetType(StringTable.Get(18755)));
        table.Columns.Add(labelColumn);
        List<string> names = this.GetAttributeNames();
        string[,] cells;
        foreach (string name in names)
        {
            DataColumn column = new DataColumn(name, Type.GetType(StringTable.Get(18755)));
            table.Columns.Add(column);
        }
        cells = this.BuildMetricMatrix(metric);
        for (int row = 0; row < count; row++)
        {
            object[] values = new object[count + 1];
            values[0] = names[row];
            int offset = 1;
            for (int column = 0; column < count; column++)
            {
                values[column + offset] = cells[row, column];
            }
            table.Rows.Add(values);
        }
        return table;
    }

    private List<string> GetAttributeNames()
    {
        List<string> names = new List<string>();
        foreach (Ngene.Attribute attribute in Space.OrderedAttributes)
        {
            names.Add(attribute.FullName);
        }
        return names;
    }

    /// <summary>
    /// Builds a lower-triangular table of Pearson correlations over the main patterns and pairwise
    /// products. Names and patterns list each ordered attribute and then each pair with first
    /// before second, so 3 attributes give 3 + 3 = 6 rows and columns. Cells above the diagonal
    /// keep the placeholder text.
    /// </summary>
    public DataTable BuildPairwiseTable()
    {
        this.EnsureOptimized();
        string tableName = StringTable.Get(17361);
        if (Space.Name != "")
        {
            tableName = tableName + StringTable.Get(17287) + Space.Name;
        }
        DataTable table = new DataTable(tableName);
        DataColumn labelColumn = new DataColumn(StringTable.Get(17371), Type.GetType(StringTable.Get(18755)));
        table.Columns.Add(labelColumn);
        List<string> names = this.GetPairNames();
        int count = names.Count;
        string[,] cells;
        foreach (string name in names)
        {
            DataColumn column = new DataColumn(name, Type.GetType(StringTable.Get(18755)));
            table.Columns.Add(column);
        }
        cells = new string[count, count];
        for (int row = 0; row < count; row++)
        {
            for (int column = 0; column < count; column++)
            {
                cells[row, column] = StringTable.Get(32743);
            }
        }
        this.FillPairCorrelations(cells, names);
        for (int row = 0; row < count; row++)
        {
            object[] values = new object[count + 1];
            values[0] = names[row];
            int offset = 1;
            for (int column = 0; column < count; column++)
            {
                values[column + offset] = cells[row, column];
            }
            table.Rows.Add(values);
        }
        return table;
    }

    /// <summary>
    /// Returns each ordered attribute's name, then one joined name per pair with first before
    /// second: n + n(n - 1)/2 names for n attributes.
    /// </summary>
    private List<string> GetPairNames()
    {
        List<string> names = new List<string>();
        List<string> attributeNames = new List<string>();
        foreach (Ngene.Attribute attribute in Space.OrderedAttributes)
        {
            names.Add(attribute.FullName);
            attributeNames.Add(attribute.FullName);
        }
        for (int first = 0; first < attributeNames.Count - 1; first++)
        {
            for (int second = first + 1; second < attributeNames.Count; second++)
            {
                string pairName = attributeNames[first] + StringTable.Get(19086) + attributeNames[second];
                names.Add(pairName);
            }
        }
        return names;
    }

    /// <summary>
    /// Fills only cells with row &gt;= column: for column c it walks rows c to count - 1 and pairs
    /// patterns[c] with each later pattern. Values are rounded to 5 decimals, not to
    /// SpaceSettings.Precision. Names and patterns must be in the same order, which GetPairNames
    /// and BuildPairPatterns keep by using the same loops.
    /// </summary>
    private void FillPairCorrelations(string[,] cells, List<string> names)
    {
        List<List<int>> patterns = this.BuildPairPatterns();
        int count = names.Count;
        int column = 0;
        for (int first = 0; first < count; first++)
        {
            List<int> firstPattern = patterns[first];
            int row = column;
            for (int second = first; second < count; second++)
            {
                List<int> secondPattern = patterns[second];
                double value = this.ComputeCorrelation(firstPattern, secondPattern);
                if (double.IsNaN(value))
                {
                    cells[row, column] = StringTable.Get(17328);
                }
                else
                {
                    value = Math.Round(value, 5);
                    cells[row, column] = value.ToString();
                }
                row++;
            }
            column++;
        }
    }

    /// <summary>
    /// Returns each ordered attribute's pattern indices, then the element-wise product for every
    /// pair with first before second, in the order GetPairNames names them.
    /// </summary>
    private List<List<int>> BuildPairPatterns()
    {
        List<List<int>> patterns = new List<List<int>>();
        List<Ngene.Attribute> attributes = new List<Ngene.Attribute>();
        foreach (Ngene.Attribute attribute in Space.OrderedAttributes)
        {
            patterns.Add(attribute.GetPatternIndices(this));
            attributes.Add(attribute);
        }
        // attributes.Count holds only the single patterns; products appended to patterns during
        // the loop do not change it, so products are never multiplied again.
        for (int first = 0; first < attributes.Count - 1; first++)
        {
            for (int second = first + 1; second < attributes.Count; second++)
            {
                List<int> firstPattern = patterns[first];
                List<int> secondPattern = patterns[second];
                List<int> product = this.MultiplyElementwise(firstPattern, secondPattern);
                patterns.Add(product);
            }
        }
        return patterns;
    }

    /// <summary>
    /// Writes the header line that matches AppendRows: two leading fields, then each ordered
    /// attribute's name followed by a separator, then a line ending.
    /// </summary>
    public void AppendHeader(StringBuilder builder)
    {
        builder.Append(StringTable.Get(16946));
        builder.Append(StringTable.Get(16906));
        foreach (Ngene.Attribute attribute in Space.OrderedAttributes)
        {
            builder.Append(attribute.FullName);
            builder.Append(StringTable.Get(25895));
        }
        builder.Append(StringTable.Get(25893));
    }

    /// <summary>
    /// Writes one text line per row: the design number and the row number, both 1-based, then each
    /// ordered attribute's value, with every field followed by the same separator.
    /// </summary>
    public void AppendRows(StringBuilder builder, int designIndex)
    {
        for (int row = 0; row < RowCount; row++)
        {
            builder.Append((designIndex + 1).ToString());
            builder.Append(StringTable.Get(25895));
            builder.Append((row + 1).ToString());
            builder.Append(StringTable.Get(25895));
            foreach (Ngene.Attribute attribute in Space.OrderedAttributes)
            {
                if (AppContext.IsDemo)
                {
                    builder.Append(0);
                }
                else
                {
                    double value = attribute.ReadValue(this, row);
                    builder.Append(value);
                }
                builder.Append(StringTable.Get(25895));
            }
            builder.Append(StringTable.Get(25893));
        }
    }

    /// <summary>
    /// Decides whether exports first optimize weights. When Space is enabled, only steps 2, 3 and 4
    /// qualify; when it is disabled, every step does. Optimization then runs only with at least one
    /// block and IsOptimized still false.
    /// </summary>
    private void EnsureOptimized()
    {
        bool applies = false;
        if (Space.IsEnabled)
        {
            if (Space.Step == 2 || Space.Step == 3 || Space.Step == 4)
            {
                applies = true;
            }
            else
            {
                applies = false;
            }
        }
        else
        {
            applies = true;
        }
        if (Space.BlockCount > 0 && !IsOptimized && applies)
        {
            this.OptimizeWeights();
        }
    }

    /// <summary>
    /// Random search on the permutable attribute: redraws it, scores each draw by the absolute
    /// Pearson correlations between it and each required non-permutable attribute, and keeps the
    /// best draw's values. RoundingMode 1 scores by the largest correlation, other modes by their
    /// sum. Does nothing unless isDirty is set.
    /// </summary>
    public void OptimizeWeights()
    {
        if (isDirty)
        {
            DateTime start = DateTime.Now;
            DateTime lastImprovement = DateTime.Now;
            double best = double.MaxValue;
            List<double> bestValues = new List<double>();
            Ngene.Attribute target = null;
            // The loop keeps the last permutable attribute in Space.Attributes; with none the
            // method throws.
            foreach (Ngene.Attribute attribute in Space.Attributes)
            {
                if (attribute.IsPermutable)
                {
                    target = attribute;
                }
            }
            if (target == null)
            {
                throw new ConfigurationException(StringTable.Get(16920));
            }
            while (true)
            {
                target.Randomize(this, Random);
                List<double> correlations = new List<double>();
                double maximum, sum;
                foreach (Ngene.Attribute attribute in Space.Attributes)
                {
                    if (attribute.IsRequired && !attribute.IsPermutable)
                    {
                        double correlation = this.ComputeMetric(attribute, target, 1);
                        if (!double.IsNaN(correlation))
                        {
                            correlations.Add(Math.Abs(correlation));
                        }
                        else
                        {
                            // A NaN correlation from a constant column counts as 0, so it neither
                            // wins nor spoils a draw.
                            correlations.Add(0d);
                        }
                    }
                }
                maximum = 0d;
                sum = 0d;
                foreach (double correlation in correlations)
                {
                    sum += correlation;
                    if (correlation > maximum)
                    {
                        maximum = correlation;
                    }
                }
                // best starts at double.MaxValue, so the first draw always wins and bestValues is
                // filled before any exit.
                if (SpaceSettings.RoundingMode == 1)
                {
                    if (maximum < best)
                    {
                        best = maximum;
                        bestValues = target.ReadValues(this);
                        lastImprovement = DateTime.Now;
                    }
                }
                else if (sum < best)
                {
                    best = sum;
                    bestValues = target.ReadValues(this);
                    lastImprovement = DateTime.Now;
                }
                // Only these two time limits end the loop: with ShowHeader it stops after MaxDepth
                // seconds in total, with ShowTotals after MinDepth seconds without a gain,
                // whichever comes first. With neither option set it does not stop.
                if (SpaceSettings.ShowHeader)
                {
                    TimeSpan elapsed = DateTime.Now - start;
                    if (elapsed.TotalSeconds > SpaceSettings.MaxDepth)
                    {
                        break;
                    }
                }
                if (SpaceSettings.ShowTotals)
                {
                    if ((DateTime.Now - lastImprovement).TotalSeconds > SpaceSettings.MinDepth)
                    {
                        break;
                    }
                }
            }
            // The last draw may score worse, so the best values are written back before the flags
            // are set.
            target.WriteValues(this, bestValues);
            IsOptimized = true;
            isDirty = false;
        }
    }

    /// <summary>
    /// Returns the permutable attribute's level index at row, or 0 when there is none. The
    /// attribute, the last permutable one in Space.Attributes, is looked up once and cached, even
    /// when the result is null.
    /// </summary>
    public int GetResponseValue(int row)
    {
        if (!responseResolved)
        {
            foreach (Ngene.Attribute attribute in Space.Attributes)
            {
                if (attribute.IsPermutable)
                {
                    responseAttribute = attribute;
                }
            }
            responseResolved = true;
        }
        if (responseAttribute == null)
        {
            return 0;
        }
        return responseAttribute.GetIndexAt(this, row);
    }

    /// <summary>
    /// Scans the attributes on every call instead of using GetResponseValue's cache, so it reflects
    /// the current attribute list.
    /// </summary>
    public bool HasResponse
    {
        get
        {
            if (Space.Attributes == null)
            {
                return false;
            }
            foreach (Ngene.Attribute attribute in Space.Attributes)
            {
                if (attribute.IsPermutable)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Codes written to stopReason; they are static fields, not constants, so changing one affects
    /// every instance.
    /// </summary>
    public static int StopCancelled = 1;
    public static int StopIterationLimit = 2;
    public static int StopNotOptimal = 3;
    public static int StopInsufficientRows = 4;
}
