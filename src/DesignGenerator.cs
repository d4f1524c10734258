/*
 * Builds the candidate rows of a choice design from a list of attributes and alternatives, then
 * returns them as lists or as a DataTable. Initialize must run first. It appends an optional
 * blocking attribute, numbers each attribute's locus, sorts attributes into the factor, named and
 * ordered lists, links derived attributes to the attributes they read, and pairs alternatives that
 * share the same constrained attribute names. GenerateCombinations then reads rows from a supplied
 * matrix, enumerates the full factorial of the non-permutable ordered attributes, or randomly
 * samples from per-alternative candidate sets. Generated rows pass through condition, exclusion,
 * parent/child, pair-group and opposing-pair filters before they are stored in Results, which
 * CopyResults and the DataTable builders read.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using Attribute = Ngene.Attribute;
using Alternative = Ngene.Alternative;

public class DesignGenerator
{
    /// <summary>
    /// Read by GenerateIfNeeded and IsTooLarge for the compact flag, by Initialize for the
    /// condensed flag, and by HasOpposingPairs for its rule list.
    /// </summary>
    private ReportOptions _options;
    /// <summary>
    /// Running counter that Initialize uses to hand out loci, so after Initialize it equals the
    /// attribute count.
    /// </summary>
    private int _attributeIndex;
    private bool _truncated;
    private List<List<double>> _results;
    protected bool sampled;
    /// <summary>
    /// When not null, GenerateCombinations reads its rows from this set instead of enumerating or
    /// sampling.
    /// </summary>
    public SampleSet Matrix;
    protected bool enabled;
    protected AttributeCombiner report;
    private bool _isFixed;
    protected int blockCount;
    protected bool interactive;
    private bool _ordered;
    private bool _weighted;
    public const int LevelOne = 1;
    public const int LevelTwo = 2;
    public const int LevelThree = 3;
    public const int LevelFour = 4;
    public const int LevelFive = 5;
    public const int LevelSix = 6;
    public const int LevelSeven = 7;
    public const int LevelEight = 8;
    public const int ModeOne = 1;
    public const int ModeTwo = 2;

    /// <summary>
    /// Both default to 12, and Initialize copies them into each attribute's Size and Capacity.
    /// </summary>
    private int _depth = 12;
    private int _width = 12;
    private string _name = "";
    /// <summary>
    /// Seeded from the clock ticks, so two sampling runs normally draw different rows.
    /// </summary>
    protected Random random = new Random((int)DateTime.Now.Ticks);
    private List<Attribute> _attributes = new List<Attribute>();
    private List<Attribute> _namedAttributes = new List<Attribute>();
    private List<Attribute> _factorAttributes = new List<Attribute>();
    private List<Attribute> _orderedAttributes = new List<Attribute>();
    /// <summary>
    /// Each inner list pairs same-named constrained attributes of two alternatives. Initialize
    /// fills it, and MatchesPairGroup rejects rows where every pair in one group holds equal
    /// values.
    /// </summary>
    private List<List<AttributePair>> _pairGroups = new List<List<AttributePair>>();
    private List<Alternative> _alternatives = new List<Alternative>();
    private List<PairDefinition> _restrictions = new List<PairDefinition>();
    /// <summary>
    /// Despite the names, a row is dropped when any requirement matches it and when any prohibition
    /// fails to match it.
    /// </summary>
    private List<Condition2> _requirements = new List<Condition2>();
    private List<Condition2> _prohibitions = new List<Condition2>();
    private List<SearchStep> _subgroups = new List<SearchStep>();
    /// <summary>
    /// Maps a parent attribute's locus to its deduplicated children. Entries are replaced rather
    /// than added, so calling DeduplicateNestedAttributes again does not throw.
    /// </summary>
    private Dictionary<int, List<Attribute>> _attributesByIndex = new Dictionary<int, List<Attribute>>();
    /// <summary>
    /// Guards GenerateIfNeeded so compact-mode generation happens at most once per instance.
    /// </summary>
    protected bool firstRun = true;
    /// <summary>
    /// Target row count for sampling. GenerateCombinations may raise it to one million, and
    /// SampleCombinations may lower it to the number of rows it actually found.
    /// </summary>
    protected int sampleLimit = 1000;
    private bool _exhaustive = true;
    private int _step = 1;
    private string _label = "";
    /// <summary>
    /// Lowercased column name to column position, built in Initialize. ReadMatrixRows uses it to
    /// evaluate conditions on matrix rows.
    /// </summary>
    private Dictionary<string, int> _nameIndex = new Dictionary<string, int>();

    public DesignGenerator(ReportOptions options)
    {
        _options = options;
    }

    public ReportOptions Options
    {
        get
        {
            return _options;
        }
        set
        {
            _options = value;
        }
    }
    /// <summary>
    /// Setting Depth also overwrites Size on every attribute already in the list, so attributes
    /// added later keep their own Size until Initialize runs.
    /// </summary>
    public int Depth
    {
        get
        {
            return _depth;
        }
        set
        {
            _depth = value;
            foreach (Attribute attr in this.Attributes)
            {
                attr.Size = value;
            }
        }
    }
    public int Width
    {
        get
        {
            return _width;
        }
        set
        {
            _width = value;
        }
    }
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
    public int AttributeIndex
    {
        get
        {
            return _attributeIndex;
        }
        set
        {
            _attributeIndex = value;
        }
    }
    public List<Attribute> Attributes
    {
        get
        {
            return _attributes;
        }
        set
        {
            _attributes = value;
        }
    }
    public List<Attribute> NamedAttributes
    {
        get
        {
            return _namedAttributes;
        }
        set
        {
            _namedAttributes = value;
        }
    }
    public List<Attribute> FactorAttributes
    {
        get
        {
            return _factorAttributes;
        }
        set
        {
            _factorAttributes = value;
        }
    }
    public List<Attribute> OrderedAttributes
    {
        get
        {
            return _orderedAttributes;
        }
        set
        {
            _orderedAttributes = value;
        }
    }

    public void AddAttribute(Attribute a)
    {
        _attributes.Add(a);
    }

    /// <summary>
    /// True as soon as any attribute is uniform, and false for an empty list.
    /// </summary>
    public bool HasFactors
    {
        get
        {
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.IsUniform)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public int AttributeCount
    {
        get
        {
            return this.Attributes.Count;
        }
    }
    public bool HasCategorical
    {
        get
        {
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.HasCounts)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public List<List<AttributePair>> PairGroups
    {
        get { return _pairGroups; }
        set { _pairGroups = value; }
    }
    public List<Alternative> Alternatives
    {
        get
        {
            return this._alternatives;
        }
        set
        {
            this._alternatives = value;
        }
    }
    public int AlternativeCount
    {
        get
        {
            return this.Alternatives.Count;
        }
    }
    public List<PairDefinition> Restrictions
    {
        get { return _restrictions; }
        set { _restrictions = value; }
    }

    public void AddRestriction(PairDefinition restriction)
    {
        this.Restrictions.Add(restriction);
    }

    public bool HasRestrictions
    {
        get
        {
            return (this.Restrictions != null) && (this.Restrictions.Count > 0);
        }
    }
    public List<Condition2> Requirements
    {
        get { return _requirements; }
        set { _requirements = value; }
    }
    public List<Condition2> Prohibitions
    {
        get { return _prohibitions; }
        set { _prohibitions = value; }
    }
    public List<SearchStep> Subgroups
    {
        get { return _subgroups; }
        set { _subgroups = value; }
    }
    public bool HasNestedAttributes
    {
        get
        {
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.IsDerived)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public Dictionary<int, List<Attribute>> AttributesByIndex
    {
        get { return _attributesByIndex; }
        set { _attributesByIndex = value; }
    }
    public bool HasDependencies
    {
        get
        {
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.IsHidden)
                {
                    return true;
                }
            }
            return false;
        }
    }
    public bool Truncated
    {
        get { return _truncated; }
        set { _truncated = value; }
    }
    public List<List<double>> Results
    {
        get { return _results; }
        set { _results = value; }
    }
    public bool IsSampled
    {
        get { return sampled; }
        set { sampled = value; }
    }
    public int SampleLimit
    {
        get { return sampleLimit; }
        set { sampleLimit = value; }
    }
    public bool IsEnabled
    {
        get { return this.enabled; }
        set { this.enabled = value; }
    }
    public AttributeCombiner Report
    {
        get { return this.report; }
        set { this.report = value; }
    }
    public bool IsExhaustive
    {
        get { return this._exhaustive; }
        set { this._exhaustive = value; }
    }
    public int Step
    {
        get { return this._step; }
        set { this._step = value; }
    }
    public bool IsFixed
    {
        get { return this._isFixed; }
        set { this._isFixed = value; }
    }
    public int BlockCount
    {
        get { return this.blockCount; }
        set { this.blockCount = value; }
    }
    /// <summary>
    /// Scans the whole list without stopping, so it returns the last permutable attribute, or null
    /// when there is none.
    /// </summary>
    public Attribute BaseAttribute
    {
        get
        {
            Attribute result = null;
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.IsPermutable)
                {
                    result = attr;
                }
            }
            return result;
        }
    }
    public bool IsInteractive
    {
        get { return this.interactive; }
        set { this.interactive = value; }
    }
    public bool IsOrdered
    {
        get { return this._ordered; }
        set { this._ordered = value; }
    }
    public string Label
    {
        get { return this._label; }
        set { this._label = value; }
    }
    public bool IsWeighted
    {
        get { return this._weighted; }
        set { this._weighted = value; }
    }
    public Dictionary<string, int> NameIndex
    {
        get { return this._nameIndex; }
        set { this._nameIndex = value; }
    }

    /// <summary>
    /// Allocate is called before the matrix is returned, so callers receive a ready-to-use
    /// DesignMatrix built from this generator.
    /// </summary>
    public DesignMatrix CreateBuilder()
    {
        DesignMatrix matrix = new DesignMatrix(this);
        matrix.Allocate();
        return matrix;
    }

    /// <summary>
    /// The order of steps matters. Loci must exist before deduplication and pairing use them, links
    /// must exist before generation evaluates derived columns, and NameIndex must be built before
    /// matrix rows are filtered. It throws ParseException on an unknown dependency name, too few
    /// combinations, failed sampling, or an oversized compact design.
    /// </summary>
    public void Initialize(List<ParseMessage> messageStack)
    {
        // The blocking attribute takes values 1..BlockCount, for example 1, 2, 3 for BlockCount 3.
        // It is appended last, so it gets the highest locus. Being permutable, it is left out of
        // generated columns but still counts in IsTooLarge.
        if (this.BlockCount > 0)
        {
            Attribute block = new Attribute();
            block.Name = StringTable.Get(18836);
            block.IsPermutable = true;
            for (int i = 0; i < this.BlockCount; i++)
            {
                block.AddValue(i + 1);
            }
            block.IsNormalized = true;
            this.AddAttribute(block);
        }

        // The three lists are rebuilt from scratch, so repeated calls do not accumulate
        // duplicates. An attribute can belong to several lists at once.
        this.FactorAttributes = new List<Attribute>();
        this.NamedAttributes = new List<Attribute>();
        this.OrderedAttributes = new List<Attribute>();
        this.AttributeIndex = 0;
        foreach (Attribute att in this.Attributes)
        {
            // Loci are positions in Attributes (0, 1, 2, …). Generated rows, pair groups and child
            // checks all index rows by these values.
            att.SetLocus(this.AttributeIndex);
            this.AttributeIndex++;
            if (att.IsUniform)
            {
                this.FactorAttributes.Add(att);
            }
            if (att.IsAdjustable)
            {
                this.NamedAttributes.Add(att);
            }
            if (att.IsRequired)
            {
                this.OrderedAttributes.Add(att);
            }
            att.Size = this.Depth;
            att.Capacity = this.Width;
        }

        // Copies blocking, exhaustive and step settings into the combiner, only when one has been
        // assigned.
        if (this.Report != null)
        {
            this.Report.Repeat = this.BlockCount;
            this.Report.Enabled = this._exhaustive;
            this.Report.Mode = this.Step;
        }

        // Deduplication needs the loci set just above. Linking must happen before generation,
        // because it sets HasTransforms, which drives the derived-column pass.
        this.DeduplicateNestedAttributes();
        this.LinkDependencies();

        // Visits each unordered pair of alternatives once. With alternatives 0, 1, 2 the pairs are
        // (0,1), (0,2) and (1,2).
        for (int i = 0; i < this.Alternatives.Count - 1; i++)
        {
            for (int j = i + 1; j < this.Alternatives.Count; j++)
            {
                Alternative ai = this.Alternatives[i];
                Alternative aj = this.Alternatives[j];
                if (ai.HasConstraints && aj.HasConstraints)
                {
                    List<AttributePair> couples = new List<AttributePair>();

                    // The first pass checks every name of ai appears in aj and collects the
                    // matching pairs. The second pass checks the reverse, so the name sets must
                    // match both ways. If a name occurs twice in aj, the first pass adds one pair
                    // per occurrence.
                    bool sameAttributes = true;
                    foreach (Attribute ti in ai.ConstrainedAttributes)
                    {
                        bool found = false;
                        foreach (Attribute tj in aj.ConstrainedAttributes)
                        {
                            if (ti.Name == tj.Name)
                            {
                                couples.Add(new AttributePair(ti, tj));
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            sameAttributes = false;
                            break;
                        }
                    }
                    if (sameAttributes)
                    {
                        foreach (Attribute tj in aj.ConstrainedAttributes)
                        {
                            bool found = false;
                            foreach (Attribute ti in ai.ConstrainedAttributes)
                            {
                                if (ti.Name == tj.Name)
                                {
                                    found = true;
                                }
                            }
                            if (!found)
                            {
                                sameAttributes = false;
                                break;
                            }
                        }
                    }
                    // A mismatch only produces a warning, and that pair of alternatives simply
                    // gets no pair group.
                    if (!sameAttributes)
                    {
                        string s = StringTable.Get(21707) + ai.e + StringTable.Get(19872) + aj.e + StringTable.Get(26256);
                        messageStack.Add(new ParseMessage(ParseMessage.Warning, s));
                    }
                    else
                    {
                        this.PairGroups.Add(couples);
                    }
                }
            }
        }

        // Built after the ordered list is final. It uses the same naming and numbering as the
        // index built inside GenerateCombinations.
        this.NameIndex = this.BuildNameIndex();
        this.GenerateIfNeeded(messageStack);
        // In condensed mode the row count becomes the new Depth. The Depth setter then pushes that
        // count into every attribute's Size.
        if (this.Options.IsCondensed && !this.IsSampled)
        {
            this.Depth = this.Results.Count;
        }
        // Checked after generation, so an oversized compact design is both reported on the message
        // stack and thrown as ParseException.
        if (this.IsTooLarge(_options.IsCompact))
        {
            messageStack.Add(new ParseMessage(ParseMessage.Error, StringTable.Get(21341)));
            throw new ParseException(StringTable.Get(21341));
        }
    }

    /// <summary>
    /// Keys are lowercased FullName values of non-permutable ordered attributes, numbered 0, 1, 2
    /// in list order. Two attributes whose names differ only by case make Dictionary.Add throw.
    /// </summary>
    private Dictionary<string, int> BuildNameIndex()
    {
        List<Attribute> columns = new List<Attribute>();
        foreach (Attribute attr in this.OrderedAttributes)
        {
            if (!attr.IsPermutable)
            {
                columns.Add(attr);
            }
        }
        int position = 0;
        Dictionary<string, int> index = new Dictionary<string, int>();
        foreach (Attribute attr in columns)
        {
            index.Add(attr.FullName.ToLower(), position);
            position++;
        }
        return index;
    }

    /// <summary>
    /// Returns true when, for some group, every pair's two loci hold equal values. A group with no
    /// pairs counts as a match, and no groups means false.
    /// </summary>
    public bool MatchesPairGroup(List<double> row)
    {
        foreach (List<AttributePair> group in this.PairGroups)
        {
            bool allEqual = true;
            foreach (AttributePair pair in group)
            {
                double first = row[pair.First.Locus];
                double second = row[pair.Second.Locus];
                if (first != second)
                {
                    allEqual = false;
                }
            }
            if (allEqual)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// For each rule's pair group, each side is scored over its range. The difference is weighted
    /// by the coefficient mean and summed per coefficient key. Pairs sharing a key therefore add
    /// into one sum.
    /// </summary>
    public bool HasOpposingPairs(List<double> row)
    {
        foreach (DesignSpec spec in this.Options.Rules)
        {
            foreach (List<AttributePair> group in spec.PairGroups)
            {
                int negative = 0;
                int positive = 0;
                Dictionary<string, double> sums = new Dictionary<string, double>();
                foreach (AttributePair pair in group)
                {
                    double first = pair.First.Score(row[pair.First.Locus], pair.FirstFrom, pair.FirstTo);
                    double second = pair.Second.Score(row[pair.Second.Locus], pair.SecondFrom, pair.SecondTo);
                    double difference = pair.Coefficient.Mean * (first - second);
                    if (!sums.ContainsKey(pair.Coefficient.Key))
                    {
                        sums.Add(pair.Coefficient.Key, difference);
                    }
                    else
                    {
                        sums[pair.Coefficient.Key] += difference;
                    }
                }
                foreach (double sum in sums.Values)
                {
                    if (sum < 0d)
                    {
                        negative++;
                    }
                    else if (sum > 0d)
                    {
                        positive++;
                    }
                }
                // True when at least one sum is nonzero and all nonzero sums share a sign. Sums
                // {a: 0.5, b: 0} give true, {a: 0.5, b: -0.2} give false, and all zeros give
                // false.
                if ((negative != 0 || positive != 0) && (negative == 0 || positive == 0))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Keeps the first child for each FullName, in the original order, and stores the shortened
    /// list under the parent's locus.
    /// </summary>
    public void DeduplicateNestedAttributes()
    {
        foreach (Attribute attr in this.Attributes)
        {
            int locus = attr.Locus;
            if (attr.HasChildren)
            {
                List<string> names = new List<string>();
                List<Attribute> unique = new List<Attribute>();
                foreach (Attribute child in attr.Children)
                {
                    if (!names.Contains(child.FullName))
                    {
                        names.Add(child.FullName);
                        unique.Add(child);
                    }
                }
                attr.Children = unique;
                if (!this.AttributesByIndex.ContainsKey(locus))
                {
                    this.AttributesByIndex.Add(locus, attr.Children);
                }
                else
                {
                    this.AttributesByIndex[locus] = attr.Children;
                }
            }
        }
    }

    /// <summary>
    /// Each hidden attribute asks its evaluator for the names it reads. Each name must equal some
    /// attribute's FullName exactly, case included. Only the first matching attribute records the
    /// hidden one in its Transforms, and an unknown name aborts with ParseException.
    /// </summary>
    private void LinkDependencies()
    {
        foreach (Attribute attr in this.Attributes)
        {
            if (attr.IsHidden)
            {
                foreach (string name in attr.Evaluator.ep(new List<string>()))
                {
                    bool found = false;
                    foreach (Attribute other in this.Attributes)
                    {
                        if (other.FullName == name)
                        {
                            found = true;
                            other.Transforms.Add(attr);
                            other.HasTransforms = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        throw new ParseException(StringTable.Get(21492) + name + StringTable.Get(26256));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only compact mode generates here, and firstRun keeps a second Initialize from regenerating
    /// Results.
    /// </summary>
    public void GenerateIfNeeded(List<ParseMessage> messageStack)
    {
        if (_options.IsCompact && firstRun)
        {
            this.Results = this.GenerateCombinations(messageStack, this.Requirements, this.Prohibitions, this.Options.LimitRange);
            firstRun = false;
        }
    }

    /// <summary>
    /// Multiplies the value counts of all ordered attributes, permutable ones included. Values 3, 4
    /// and 2 give 24, and an overflow of long returns -1 instead of throwing.
    /// </summary>
    public long TotalCombinations
    {
        get
        {
            try
            {
                List<Attribute> columns = new List<Attribute>();
                foreach (Attribute attr in this.OrderedAttributes)
                {
                    columns.Add(attr);
                }
                long total = 1L;
                foreach (Attribute attr in columns)
                {
                    total = checked(total * attr.ValueCount);
                }
                return total;
            }
            catch (OverflowException)
            {
                return -1L;
            }
        }
    }

    /// <summary>
    /// Columns are the non-permutable ordered attributes. Each output row holds one value per
    /// column in that order, and indexByName maps lowercased names to those positions for condition
    /// evaluation.
    /// </summary>
    public List<List<double>> GenerateCombinations(List<ParseMessage> messageStack, List<Condition2> requirements, List<Condition2> prohibitions, SampleSet limitRange)
    {
        List<Attribute> columns = new List<Attribute>();
        foreach (Attribute attr in this.OrderedAttributes)
        {
            if (!attr.IsPermutable)
            {
                columns.Add(attr);
            }
        }
        int position = 0;
        Dictionary<string, int> indexByName = new Dictionary<string, int>();
        foreach (Attribute attr in columns)
        {
            indexByName.Add(attr.FullName.ToLower(), position);
            position++;
        }

        // A supplied matrix bypasses enumeration and sampling. Its rows are still filtered, but
        // not checked against exclusion rows or parent/child equality.
        if (this.Matrix != null)
        {
            return this.ReadMatrixRows(this.Matrix, messageStack, requirements, prohibitions, true, columns);
        }

        // Hidden columns are computed rather than enumerated, so they add no factor. The loop
        // stops as soon as the product passes one million, leaving total at that partial product.
        long total = 1L;
        int threshold = 1000000;
        bool tooMany = false;
        foreach (Attribute attr in columns)
        {
            if (!attr.IsHidden)
            {
                total *= attr.ValueCount;
            }
            if (total > threshold)
            {
                tooMany = true;
                break;
            }
        }
        // Fewer combinations than the requested Depth is a hard error. With Depth 12 and two
        // attributes of 2 and 3 values, total is 6 and this throws.
        if (total < this.Depth)
        {
            string text = StringTable.Get(21020) + total.ToString() + StringTable.Get(31981);
            messageStack.Add(new ParseMessage(ParseMessage.Error, text));
            throw new ParseException(text);
        }
        // An oversized space that was not sampled on request is sampled anyway, with a one-million
        // row target and a warning.
        if (tooMany && !this.IsSampled)
        {
            string text = StringTable.Get(21132);
            messageStack.Add(new ParseMessage(ParseMessage.Warning, text));
            this.SampleLimit = threshold;
            return this.SampleCombinations(messageStack, requirements, prohibitions, columns, indexByName, limitRange);
        }
        // When sampling was requested, it is used only if the full space exceeds the limit.
        // Otherwise the full factorial is enumerated even for a sampled design.
        if (this.IsSampled && total > this.SampleLimit)
        {
            return this.SampleCombinations(messageStack, requirements, prohibitions, columns, indexByName, limitRange);
        }

        List<List<double>> rows = new List<List<double>>();
        // One grid row per combination and one grid column per output column. Hidden columns stay
        // 0 until the derived pass fills them.
        double[,] grid = new double[total, columns.Count];

        // fill the full factorial, the last column changing fastest
        int blockSize = 1;
        // Each column repeats each value blockSize times before advancing, then wraps. With A =
        // {a0, a1} and B = {b0, b1, b2}, B runs b0 b1 b2 b0 b1 b2 with blockSize 1. blockSize then
        // becomes 3, so A runs a0 a0 a0 a1 a1 a1.
        for (int col = columns.Count - 1; col >= 0; col--)
        {
            Attribute attr = columns[col];
            if (!attr.IsHidden)
            {
                int valueIndex = 0;
                int repeat = 1;
                double value = attr.GetValue(valueIndex);
                for (int row = 0; row < total; row++)
                {
                    grid[row, col] = value;
                    repeat++;
                    if (repeat > blockSize)
                    {
                        valueIndex++;
                        repeat = 1;
                        if (valueIndex >= attr.ValueCount)
                        {
                            valueIndex = 0;
                        }
                        value = attr.GetValue(valueIndex);
                    }
                }
                blockSize *= attr.ValueCount;
            }
        }

        // derived columns
        for (int col = 0; col < columns.Count; col++)
        {
            Attribute source = columns[col];
            if (source.HasTransforms)
            {
                for (int row = 0; row < total; row++)
                {
                    // Each row's values are copied once per source before any target is written.
                    // Targets fed by the same source see the pre-pass values, while a later source
                    // sees values written by earlier ones.
                    List<double> values = new List<double>();
                    for (int c = 0; c < columns.Count; c++)
                    {
                        values.Add(grid[row, c]);
                    }
                    for (int c = 0; c < columns.Count; c++)
                    {
                        Attribute target = columns[c];
                        if (source.Transforms.Contains(target))
                        {
                            grid[row, c] = target.Evaluator.eo(values, indexByName);
                        }
                    }
                }
            }
        }

        // Rows from limitRange are read unfiltered and act as a blacklist. A null limitRange gives
        // an empty list, so nothing is excluded.
        List<List<double>> excluded = this.ReadMatrixRows(limitRange, messageStack, requirements, prohibitions, false, columns);
        for (int row = 0; row < total; row++)
        {
            List<double> values = new List<double>();
            for (int c = 0; c < columns.Count; c++)
            {
                values.Add(grid[row, c]);
            }

            bool rejected = false;
            // Exact element-wise equality, so a row is skipped only when it equals an excluded row
            // in every column.
            foreach (List<double> existing in excluded)
            {
                if (this.SequenceEquals(existing, values))
                {
                    rejected = true;
                    break;
                }
            }
            if (rejected)
            {
                continue;
            }

            // A matching requirement rejects the row. The prohibition loop below rejects a row
            // that any prohibition fails to match.
            for (int i = 0; i < this.Requirements.Count; i++)
            {
                if (this.Requirements[i].Matches(values, indexByName))
                {
                    rejected = true;
                    break;
                }
            }
            if (rejected)
            {
                continue;
            }
            for (int i = 0; i < this.Prohibitions.Count; i++)
            {
                if (!this.Prohibitions[i].Matches(values, indexByName))
                {
                    rejected = true;
                    break;
                }
            }
            if (rejected)
            {
                continue;
            }

            // Every child of a nested attribute must carry the parent's value at its own locus.
            // The first mismatch rejects the row and ends both loops.
            foreach (Attribute attr in this.Attributes)
            {
                if (attr.HasChildren)
                {
                    double parentValue = values[attr.Locus];
                    foreach (Attribute child in attr.Children)
                    {
                        if (parentValue != values[child.Locus])
                        {
                            rejected = true;
                            break;
                        }
                    }
                    if (rejected)
                    {
                        break;
                    }
                }
            }
            if (rejected)
            {
                continue;
            }

            // The cheaper pair-group test runs first. A row is kept only if neither it nor the
            // opposing-pair test objects.
            if (!this.MatchesPairGroup(values) && !this.HasOpposingPairs(values))
            {
                rows.Add(values);
            }
        }
        return rows;
    }

    /// <summary>
    /// Draws random rows by picking one candidate row per alternative and concatenating them. Rows
    /// are kept only if they pass the same filters as enumeration and are new. Drawing stops at
    /// SampleLimit, at one less than the number of possible draws, or after a stall.
    /// </summary>
    protected List<List<double>> SampleCombinations(List<ParseMessage> messageStack, List<Condition2> requirements, List<Condition2> prohibitions, List<Attribute> columns, Dictionary<string, int> indexByName, SampleSet limitRange)
    {
        List<List<List<double>>> alternativeSets = this.BuildAlternativeSets(requirements, prohibitions);
        int found = 0;
        bool done = false;
        List<List<double>> rows = new List<List<double>>();
        Dictionary<string, int> seen = new Dictionary<string, int>();

        // The number of distinct draws is the product of the set sizes. Sets of 40, 50 and 0 rows
        // give 0, which is below any positive limit and throws below.
        long possible = 1L;
        foreach (List<List<double>> set in alternativeSets)
        {
            possible *= set.Count;
        }
        if (possible < this.SampleLimit)
        {
            string text = StringTable.Get(20943) + possible.ToString() + StringTable.Get(20628);
            messageStack.Add(new ParseMessage(ParseMessage.Error, text));
            throw new ParseException(text);
        }

        long attempts = 0L;
        long lastSuccess = 0L;
        long rejected = 0L;
        long constraintRejects = 0L;
        long opposingRejects = 0L;
        long pairRejects = 0L;
        // Unfiltered blacklist rows, the same as in enumeration. Rejects counted from it raise the
        // total but none of the three cause counters.
        List<List<double>> excluded = this.ReadMatrixRows(limitRange, messageStack, requirements, prohibitions, false, columns);

        while (!done)
        {
            attempts++;
            // Gives up once past 50,000 attempts and more than four times the attempt of the last
            // new row. A last success at attempt 20,000 stops at 80,001. Duplicates are not
            // counted as rejects, so the reported shares are over filtered rows only.
            if (attempts > 50000L && attempts > 4L * lastSuccess)
            {
                double constraintShare = Math.Round(constraintRejects * 100d / rejected, 2);
                double opposingShare = Math.Round(opposingRejects * 100d / rejected, 2);
                double pairShare = Math.Round(pairRejects * 100d / rejected, 2);
                string text = StringTable.Get(20701) + this.SampleLimit.ToString() + StringTable.Get(12081) + opposingShare.ToString() + StringTable.Get(12105) + constraintShare.ToString() + StringTable.Get(12119) + pairShare.ToString() + StringTable.Get(12223) + this.SampleLimit.ToString() + StringTable.Get(12275) + found.ToString() + StringTable.Get(32743);
                messageStack.Add(new ParseMessage(ParseMessage.Error, text));
                // The limit shrinks to the rows actually found, so later readers of SampleLimit
                // see the reduced target.
                this.SampleLimit = found;
                break;
            }

            List<double> candidate = new List<double>();
            // Concatenation order follows Alternatives, so each alternative's required constrained
            // values occupy consecutive positions in the candidate.
            foreach (List<List<double>> set in alternativeSets)
            {
                int pick = random.Next(0, set.Count);
                foreach (double value in set[pick])
                {
                    candidate.Add(value);
                }
            }

            // Unlike enumeration, derived values are written straight into the candidate, so each
            // evaluation sees values computed earlier in the same pass.
            for (int col = 0; col < columns.Count; col++)
            {
                Attribute source = columns[col];
                if (source.HasTransforms)
                {
                    for (int c = 0; c < columns.Count; c++)
                    {
                        Attribute target = columns[c];
                        if (source.Transforms.Contains(target))
                        {
                            candidate[c] = target.Evaluator.eo(candidate, indexByName);
                        }
                    }
                }
            }

            bool isExcluded = false;
            foreach (List<double> existing in excluded)
            {
                if (this.SequenceEquals(existing, candidate))
                {
                    isExcluded = true;
                    break;
                }
            }
            if (isExcluded)
            {
                rejected++;
                continue;
            }

            bool violates = false;
            for (int i = 0; i < this.Requirements.Count; i++)
            {
                if (this.Requirements[i].Matches(candidate, indexByName))
                {
                    violates = true;
                    break;
                }
            }
            if (!violates)
            {
                for (int i = 0; i < this.Prohibitions.Count; i++)
                {
                    if (!this.Prohibitions[i].Matches(candidate, indexByName))
                    {
                        violates = true;
                        break;
                    }
                }
            }
            if (!violates)
            {
                foreach (Attribute attr in this.Attributes)
                {
                    if (attr.HasChildren)
                    {
                        double parentValue = candidate[attr.Locus];
                        foreach (Attribute child in attr.Children)
                        {
                            if (parentValue != candidate[child.Locus])
                            {
                                violates = true;
                                break;
                            }
                        }
                        if (violates)
                        {
                            break;
                        }
                    }
                }
            }

            if (violates)
            {
                rejected++;
                constraintRejects++;
            }
            else if (this.MatchesPairGroup(candidate))
            {
                rejected++;
                pairRejects++;
            }
            else if (this.HasOpposingPairs(candidate))
            {
                rejected++;
                opposingRejects++;
            }
            else
            {
                // Deduplicates through a string key, so equal candidates drawn twice are silently
                // skipped without counting as rejected.
                string key = this.BuildKey(candidate);
                if (!seen.ContainsKey(key))
                {
                    seen.Add(key, 0);
                    rows.Add(candidate);
                    found++;
                    lastSuccess = attempts;
                    // Stopping one short of possible means the last distinct combination is never
                    // waited for. With 6 possible draws, at most 5 rows are returned.
                    if (found >= this.SampleLimit || found >= possible - 1L)
                    {
                        done = true;
                    }
                }
            }
        }
        return rows;
    }

    /// <summary>
    /// Returns one list of candidate rows per alternative, each row holding that alternative's
    /// required constrained attributes. SampleCombinations draws from these lists.
    /// </summary>
    protected List<List<List<double>>> BuildAlternativeSets(List<Condition2> requirements, List<Condition2> prohibitions)
    {
        List<List<List<double>>> result = new List<List<List<double>>>();
        foreach (Alternative alternative in this.Alternatives)
        {
            List<List<double>> sets = new List<List<double>>();
            int maxRows = 2000;
            bool tooMany = false;
            long total = 1L;
            List<Attribute> columns = new List<Attribute>();
            // The product covers only non-hidden required attributes. Once it passes 2,000, the
            // flag stays set while the columns keep being collected.
            foreach (Attribute attr in alternative.ConstrainedAttributes)
            {
                if (attr.IsRequired)
                {
                    if (!attr.IsHidden)
                    {
                        total *= attr.ValueCount;
                    }
                    // Above 2,000 combinations, the set becomes 2,000 uniformly random rows from
                    // an unseeded Random. Such rows can repeat, and hidden columns also receive
                    // random values.
                    if (total > maxRows)
                    {
                        tooMany = true;
                    }
                    columns.Add(attr);
                }
            }

            double[,] grid;
            if (!tooMany)
            {
                grid = new double[total, columns.Count];
                int blockSize = 1;
                for (int col = columns.Count - 1; col >= 0; col--)
                {
                    Attribute attr = columns[col];
                    if (attr.IsRequired && !attr.IsHidden)
                    {
                        int valueIndex = 0;
                        int repeat = 1;
                        double value = attr.GetValue(valueIndex);
                        for (int row = 0; row < total; row++)
                        {
                            grid[row, col] = value;
                            repeat++;
                            if (repeat > blockSize)
                            {
                                valueIndex++;
                                repeat = 1;
                                if (valueIndex >= attr.ValueCount)
                                {
                                    valueIndex = 0;
                                }
                                value = attr.GetValue(valueIndex);
                            }
                        }
                        blockSize *= attr.ValueCount;
                    }
                }
            }
            else
            {
                // The row count is capped at 2,000 here, so the filtering loop below processes
                // exactly that many random rows.
                total = maxRows;
                Random sampler = new Random();
                grid = new double[total, columns.Count];
                for (int col = columns.Count - 1; col >= 0; col--)
                {
                    Attribute attr = columns[col];
                    for (int row = 0; row < total; row++)
                    {
                        grid[row, col] = attr.GetValue(sampler.Next(0, attr.ValueCount));
                    }
                }
            }

            int position = 0;
            bool hasHidden = false;
            Dictionary<string, int> indexByName = new Dictionary<string, int>();
            foreach (Attribute attr in columns)
            {
                if (attr.IsHidden)
                {
                    hasHidden = true;
                    break;
                }
                // Keys join the alternative's lowercased identifier and the attribute name with a
                // table separator. Numbering stops at the first hidden attribute, and that case
                // skips filtering entirely.
                string key = attr.Option.e.ToLower() + StringTable.Get(32743) + attr.Name.ToLower();
                indexByName.Add(key, position);
                position++;
            }

            for (int row = 0; row < total; row++)
            {
                List<double> values = new List<double>();
                for (int c = 0; c < columns.Count; c++)
                {
                    values.Add(grid[row, c]);
                }
                // With a hidden column present, every row is accepted unfiltered, and the filters
                // in SampleCombinations catch bad rows later.
                if (hasHidden)
                {
                    sets.Add(values);
                    continue;
                }

                bool rejected = false;
                for (int i = 0; i < this.Requirements.Count; i++)
                {
                    bool matched = false;
                    // A requirement that fails to evaluate counts as not matched, so the row
                    // survives that requirement.
                    try
                    {
                        matched = this.Requirements[i].Matches(values, indexByName);
                    }
                    catch (EvaluationException)
                    {
                    }
                    if (matched)
                    {
                        rejected = true;
                        break;
                    }
                }
                if (!rejected)
                {
                    for (int i = 0; i < this.Prohibitions.Count; i++)
                    {
                        bool satisfied = false;
                        try
                        {
                            // Only an undefined-value evaluation failure counts as satisfied. Any
                            // other EvaluationException leaves satisfied false and rejects the
                            // row.
                            satisfied = this.Prohibitions[i].Matches(values, indexByName);
                        }
                        catch (EvaluationException ex)
                        {
                            if (ex.IsUndefined)
                            {
                                satisfied = true;
                            }
                        }
                        if (!satisfied)
                        {
                            rejected = true;
                            break;
                        }
                    }
                    if (!rejected)
                    {
                        sets.Add(values);
                    }
                }
            }
            result.Add(sets);
        }
        return result;
    }

    /// <summary>
    /// Each value's ToString is followed by a separator, so rows {1, 23} and {12, 3} give different
    /// keys.
    /// </summary>
    protected string BuildKey(List<double> values)
    {
        string key = "";
        foreach (double value in values)
        {
            key += value.ToString();
            key += StringTable.Get(18547);
        }
        return key;
    }

    /// <summary>
    /// Turns a sample set into rows. When filter is true, rows are dropped by the same condition,
    /// pair-group and opposing-pair rules as generated rows, with NameIndex used as the name map.
    /// </summary>
    public List<List<double>> ReadMatrixRows(SampleSet source, List<ParseMessage> messageStack, List<Condition2> requirements, List<Condition2> prohibitions, bool filter, List<Attribute> columns)
    {
        if (source == null)
        {
            return new List<List<double>>();
        }
        // Reading stops at the shortest series, so ragged input is cut to a rectangle.
        int rowCount = source.ShortestSeriesLength;
        int seriesCount = source.SeriesCount;
        List<List<double>> rows = new List<List<double>>();
        int width = Math.Min(seriesCount, columns.Count);
        for (int row = 0; row < rowCount; row++)
        {
            List<double> values = new List<double>();
            // Series are read from index 2 onward, up to the smaller of the series count and the
            // column count.
            for (int series = 2; series < width + 2; series++)
            {
                values.Add(source.GetValueAt(series, row));
            }
            if (filter)
            {
                bool rejected = false;
                for (int i = 0; i < requirements.Count; i++)
                {
                    if (requirements[i].Matches(values, this._nameIndex))
                    {
                        rejected = true;
                        break;
                    }
                }
                if (rejected)
                {
                    continue;
                }
                for (int i = 0; i < prohibitions.Count; i++)
                {
                    if (!prohibitions[i].Matches(values, this._nameIndex))
                    {
                        rejected = true;
                        break;
                    }
                }
                if (rejected || this.MatchesPairGroup(values) || this.HasOpposingPairs(values))
                {
                    continue;
                }
            }
            rows.Add(values);
        }
        return rows;
    }

    /// <summary>
    /// Exact double comparison. Lists of different lengths are never equal, and two empty lists are
    /// equal.
    /// </summary>
    public bool SequenceEquals(List<double> first, List<double> second)
    {
        if (first.Count != second.Count)
        {
            return false;
        }
        for (int i = 0; i < first.Count; i++)
        {
            if (first[i] != second[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Throws when nothing has been generated. The copy is a new outer list whose inner rows are
    /// the same objects as in Results.
    /// </summary>
    public List<List<double>> CopyResults()
    {
        if (this.Results == null)
        {
            throw new ConfigurationException(StringTable.Get(12238));
        }
        // Adding or removing rows in the returned list leaves Results untouched, but changing a
        // row's values changes Results too.
        return new List<List<double>>(this.Results);
    }

    public DataTable ToDataTable()
    {
        return this.BuildDataTable(false);
    }

    public DataTable ToNamedDataTable()
    {
        return this.BuildDataTable(true);
    }

    /// <summary>
    /// Both table variants hold the same columns and rows, and only the table name depends on
    /// named. Results must exist, or ConfigurationException is thrown.
    /// </summary>
    protected DataTable BuildDataTable(bool named)
    {
        if (this.Results == null)
        {
            throw new ConfigurationException(StringTable.Get(11784));
        }
        string tableName = StringTable.Get(32741);
        if (named)
        {
            tableName = StringTable.Get(11888);
        }
        DataTable table = new DataTable(tableName);
        // The first column's header includes the row count, and its cells hold row numbers 1, 2, 3
        // and so on.
        table.Columns.Add(new DataColumn(StringTable.Get(11871) + this.Results.Count.ToString() + StringTable.Get(11947), Type.GetType(StringTable.Get(11936))));
        foreach (Attribute attr in this.OrderedAttributes)
        {
            table.Columns.Add(new DataColumn(attr.FullName, Type.GetType(StringTable.Get(11936))));
        }
        int number = 1;
        foreach (List<double> row in this.Results)
        {
            // Cell 0 holds the row number and the row's values follow in order.
            object[] cells = new object[row.Count + 1];
            cells[0] = number;
            for (int i = 0; i < row.Count; i++)
            {
                cells[i + 1] = row[i];
            }
            table.Rows.Add(cells);
            number++;
        }
        return table;
    }

    /// <summary>
    /// Only applies to compact, non-sampled designs. It multiplies value counts over every
    /// attribute, blocking and hidden ones included. Ten attributes of 4 values give 1,048,576,
    /// which is over 150,000, while 3 to the tenth (59,049) passes. An overflow counts as too
    /// large.
    /// </summary>
    public bool IsTooLarge(bool compact)
    {
        if (compact && !this.IsSampled)
        {
            long total = 1L;
            foreach (Attribute attr in _attributes)
            {
                int count = attr.ValueCount;
                try
                {
                    total = checked(total * count);
                }
                catch (OverflowException)
                {
                    return true;
                }
            }
            return total > 150000L;
        }
        return false;
    }

    /// <summary>
    /// Returns each Name once, case-sensitive, in first-seen order. Permutable, clamped and
    /// inverted attributes are skipped.
    /// </summary>
    public List<string> GetUniqueNames()
    {
        Dictionary<string, int> seen = new Dictionary<string, int>();
        List<string> names = new List<string>();
        foreach (Attribute attr in this.Attributes)
        {
            if (!attr.IsPermutable && !attr.IsClamped && !attr.IsInverted && !seen.ContainsKey(attr.Name))
            {
                seen.Add(attr.Name, 0);
                names.Add(attr.Name);
            }
        }
        return names;
    }
}
