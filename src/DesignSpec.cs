using System;
using System.Collections.Generic;
using Ngene;

/// <summary>
/// One utility specification of a design script (one named line of the spec group): its
/// alternatives, the prior (parameter) columns with the attribute each alternative uses in that
/// column, the models and the draw samplers. DesignParser fills it; ReportOptions validates it
/// (Finish), prepares its draws (PreparePriorDraws, PrepareParameterDraws) and turns it into a
/// Scenario (CreateScenario) for the evaluators.
/// </summary>
public class DesignSpec
{
    private string name = "";
    private ReportOptions options;
    private string generatorName = "";
    private List<string> alternatives = new List<string>();
    private List<bool> marks = new List<bool>();
    private List<Prior> priors = new List<Prior>();
    private List<List<Ngene.Attribute>> columns = new List<List<Ngene.Attribute>>();
    private List<int> levelColumns = new List<int>();
    private List<int> codings = new List<int>();
    private List<ItemSet> itemSets = new List<ItemSet>();
    private List<ModelDefinition> models = new List<ModelDefinition>();
    private List<List<AttributePair>> pairGroups = new List<List<AttributePair>>();
    private List<ParseMessage> messages = new List<ParseMessage>();
    private Sampler priorSampler;
    private ParameterDraws parameterDraws = new ParameterDraws();
    private GumbelSampler errorCache;

    /// <summary>Every choice situation takes part in simulated choices, whatever the design's row marks.</summary>
    public bool SimulateAllRows;

    public DesignSpec(ReportOptions options)
    {
        this.options = options;
    }

    /// <summary>Name of the spec (lower case, as written in the script).</summary>
    public string Name
    {
        get { return this.name; }
        set { this.name = value; }
    }

    /// <summary>The options (design run) this spec belongs to.</summary>
    public ReportOptions Options
    {
        get { return this.options; }
    }

    /// <summary>Index of the spec's design matrix in Candidate.Nodes (same order as Sections).</summary>
    public int MatrixIndex
    {
        get
        {
            int index = this.options.Sections.IndexOf(this.Generator);
            return index < 0 ? 0 : index;
        }
    }

    /// <summary>Name of the generator whose attributes the spec's terms use.</summary>
    public string GeneratorName
    {
        get { return this.generatorName; }
        set { this.generatorName = value; }
    }

    /// <summary>The alternatives (levels of the spec line), in order.</summary>
    public List<string> Alternatives
    {
        get { return this.alternatives; }
    }

    /// <summary>Per alternative: marked in the script.</summary>
    public List<bool> Marks
    {
        get { return this.marks; }
    }

    /// <summary>The prior of each parameter column.</summary>
    public List<Prior> Priors
    {
        get { return this.priors; }
    }

    /// <summary>Per alternative, per parameter column: the attribute scored there, or null.</summary>
    public List<List<Ngene.Attribute>> Columns
    {
        get { return this.columns; }
    }

    /// <summary>Per parameter column: the level (dummy/effects column) passed to Attribute.Score.</summary>
    public List<int> LevelColumns
    {
        get { return this.levelColumns; }
    }

    /// <summary>Per parameter column: the coding (1 linear, 2 dummy, 3 effects) passed to Attribute.Score.</summary>
    public List<int> Codings
    {
        get { return this.codings; }
    }

    public List<ItemSet> ItemSets
    {
        get { return this.itemSets; }
    }

    /// <summary>Number of alternatives.</summary>
    public int AlternativeCount
    {
        get { return this.alternatives.Count; }
    }

    /// <summary>Design name the cells of one table must share.</summary>
    public string DesignName
    {
        get { return this.generatorName; }
    }

    /// <summary>The spec has fixed priors only (no Bayesian priors, no random parameters).</summary>
    public bool HasFixedPriorsOnly
    {
        get { return this.BayesianPriorCount == 0 && this.RandomParameterCount == 0; }
    }

    /// <summary>Number of parameter columns.</summary>
    public int ColumnCount
    {
        get { return this.priors.Count; }
    }

    /// <summary>
    /// Number of parameters to estimate: each prior whose mean is estimated, plus one spread for
    /// each random parameter.
    /// </summary>
    public int EstimatedCount
    {
        get
        {
            int count = 0;
            foreach (Prior prior in this.priors)
            {
                if (!prior.HasFixedMean)
                {
                    count++;
                }
                if (prior.IsRandom)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>Number of Bayesian priors (drawn with the prior draws).</summary>
    public int BayesianPriorCount
    {
        get
        {
            int count = 0;
            foreach (Prior prior in this.priors)
            {
                if (prior.IsBayesian)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>Number of random parameters (drawn with the random-parameter draws).</summary>
    public int RandomParameterCount
    {
        get { return this.EstimatedRandomCount + this.FixedMeanRandomCount; }
    }

    /// <summary>Random parameters whose mean is estimated.</summary>
    public int EstimatedRandomCount
    {
        get
        {
            int count = 0;
            foreach (Prior prior in this.priors)
            {
                if (prior.IsRandom && !prior.HasFixedMean)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>Random parameters with a fixed mean (error components).</summary>
    public int FixedMeanRandomCount
    {
        get
        {
            int count = 0;
            foreach (Prior prior in this.priors)
            {
                if (prior.IsRandom && prior.HasFixedMean)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>Sampler of the Bayesian prior draws; null until PreparePriorDraws has run or without Bayesian priors.</summary>
    public Sampler PriorDrawSampler
    {
        get { return this.priorSampler; }
    }

    /// <summary>The spec uses Bayesian prior draws.</summary>
    public bool UsesPriorDraws
    {
        get { return this.BayesianPriorCount > 0; }
    }

    /// <summary>The random-parameter draws (one plain draw when there is no random parameter).</summary>
    public ParameterDraws Draws
    {
        get { return this.parameterDraws; }
    }

    public List<ModelDefinition> Models
    {
        get { return this.models; }
    }

    /// <summary>
    /// The generator the spec's attributes belong to: the section named like the spec, else the
    /// one named GeneratorName, else the first.
    /// </summary>
    public DesignGenerator Generator
    {
        get
        {
            if (this.options.SectionByName.ContainsKey(this.name))
            {
                return this.options.SectionByName[this.name];
            }
            foreach (DesignGenerator generator in this.options.Sections)
            {
                if (generator.Name == this.generatorName)
                {
                    return generator;
                }
            }
            return this.options.Sections.Count > 0 ? this.options.Sections[0] : null;
        }
    }

    /// <summary>Some prior carries information (a nonzero mean, a distribution or a random parameter).</summary>
    public bool HasInformativePriors
    {
        get
        {
            foreach (Prior prior in this.priors)
            {
                if (prior.Mean != 0d || prior.IsBayesian || prior.IsRandom)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Gumbel errors cached for simulated choices; reset by Finish.</summary>
    public GumbelSampler ErrorCache
    {
        get { return this.errorCache; }
        set { this.errorCache = value; }
    }

    /// <summary>Pairs of marked alternatives compared for dominance (filled by Finish).</summary>
    public List<List<AttributePair>> PairGroups
    {
        get { return this.pairGroups; }
    }

    /// <summary>Adds an alternative with its mark; it has no attribute in any column yet.</summary>
    public void AddAlternative(string alternative, bool marked)
    {
        this.alternatives.Add(alternative);
        this.marks.Add(marked);
        var row = new List<Ngene.Attribute>();
        for (int index = 0; index < this.priors.Count; index++)
        {
            row.Add(null);
        }
        this.columns.Add(row);
    }

    /// <summary>
    /// Records that alternative uses attribute with prior: the prior gets a column (once), and the
    /// alternative's cell in that column is the attribute.
    /// </summary>
    public void AddColumn(Prior prior, string alternative, Ngene.Attribute attribute, int coding, int column)
    {
        int position = this.ColumnOf(prior);
        if (position < 0)
        {
            this.priors.Add(prior);
            this.levelColumns.Add(column);
            this.codings.Add(coding);
            foreach (List<Ngene.Attribute> row in this.columns)
            {
                row.Add(null);
            }
            position = this.priors.Count - 1;
        }
        for (int index = 0; index < this.alternatives.Count; index++)
        {
            if (string.Equals(this.alternatives[index], alternative, StringComparison.OrdinalIgnoreCase))
            {
                this.columns[index][position] = attribute;
            }
        }
    }

    /// <summary>The priors with the given name (one per coded level).</summary>
    public List<Prior> FindPriors(string priorName)
    {
        var found = new List<Prior>();
        foreach (Prior prior in this.priors)
        {
            if (string.Equals(prior.Name, priorName, StringComparison.OrdinalIgnoreCase))
            {
                found.Add(prior);
            }
        }
        return found;
    }

    /// <summary>Column of the prior, -1 if it is not one of the spec's.</summary>
    public int ColumnOf(Prior prior)
    {
        return this.priors.IndexOf(prior);
    }

    /// <summary>
    /// Final step after parsing: drops draws prepared for an earlier run and pairs the marked
    /// (generic) alternatives for the dominance check, one group per pair of alternatives, one
    /// attribute pair per parameter column both use.
    /// </summary>
    public void Finish(List<ParseMessage> messages)
    {
        this.messages = messages;
        this.priorSampler = null;
        this.parameterDraws = new ParameterDraws();
        this.errorCache = null;
        this.pairGroups.Clear();
        for (int first = 0; first < this.columns.Count; first++)
        {
            for (int second = first + 1; second < this.columns.Count; second++)
            {
                if (!this.marks[first] || !this.marks[second])
                {
                    continue;
                }
                var group = new List<AttributePair>();
                for (int column = 0; column < this.priors.Count; column++)
                {
                    Ngene.Attribute left = this.columns[first][column];
                    Ngene.Attribute right = this.columns[second][column];
                    if (left != null && right != null && !left.IsFixed && !right.IsFixed)
                    {
                        AttributePair pair = new AttributePair(left, right);
                        pair.FirstFrom = this.codings[column];
                        pair.FirstTo = this.levelColumns[column];
                        pair.SecondFrom = this.codings[column];
                        pair.SecondTo = this.levelColumns[column];
                        pair.Coefficient = new AttributePair.PairCoefficient(this.priors[column].Name, this.priors[column].Mean);
                        group.Add(pair);
                    }
                }
                if (group.Count > 0)
                {
                    this.pairGroups.Add(group);
                }
            }
        }
    }

    /// <summary>Prepares the Bayesian prior draws (if the spec has Bayesian priors).</summary>
    public bool PreparePriorDraws(DesignNode node, MessageHandler config, ProgressHandler progress)
    {
        if (this.BayesianPriorCount == 0)
        {
            return true;
        }
        if (this.priorSampler == null)
        {
            this.priorSampler = this.CreateSampler(this.options.Precision2, this.options.UpperLimit, this.options.LowerLimit, this.options.Bounds, this.options.HasFieldCount, this.options.FieldCount, this.options.HasIndexes, this.options.IndexList);
        }
        return this.priorSampler.Prepare(this, node, config);
    }

    /// <summary>Prepares the random-parameter draws (if the spec has random parameters).</summary>
    public bool PrepareParameterDraws(DesignNode node, MessageHandler config, ProgressHandler progress)
    {
        if (this.RandomParameterCount == 0)
        {
            return true;
        }
        Sampler sampler = this.parameterDraws.Sampler;
        if (sampler == null)
        {
            sampler = this.CreateSampler(this.options.GroupDepth, this.options.GroupMode, this.options.SortMode, this.options.Threshold, this.options.HasPageSize, this.options.PageSize, this.options.HasCodes, this.options.CodeList);
        }
        if (!sampler.PrepareRelative(this, this.priorSampler, node))
        {
            return false;
        }
        this.parameterDraws = new ParameterDraws(sampler, sampler is PriorSampler ? 3 : 2, sampler.Budget);
        return true;
    }

    public Scenario CreateScenario(Candidate candidate)
    {
        return new Scenario(this, candidate);
    }

    /// <summary>The spec has random parameters.</summary>
    public bool HasRandomParameters()
    {
        return this.RandomParameterCount > 0;
    }

    /// <summary>
    /// A sampler for a draw type of the script: 1 pseudo-random, 2 and 3 the two tabulated
    /// sequences, 4 quadrature nodes (a full grid), 5 stratified random, 6 a named data set.
    /// </summary>
    private Sampler CreateSampler(int type, int count, int seed, SampleSet source, bool hasNodes, int nodes, bool hasNodeList, List<int> nodeList)
    {
        Sampler sampler;
        if (type == 4)
        {
            PriorSampler grid = new PriorSampler();
            if (hasNodeList)
            {
                grid.AddFixedValues(nodeList);
            }
            else if (hasNodes)
            {
                grid.FixedLevel = nodes;
            }
            sampler = grid;
        }
        else if (type == 2)
        {
            sampler = new StandardSampler(1, this.messages);
        }
        else if (type == 3)
        {
            sampler = new BufferedSampleSource(1, this.messages);
        }
        else if (type == 5)
        {
            sampler = new RandomSampler();
        }
        else if (type == 6 && source != null)
        {
            sampler = new DataSourceSampler(1, this.messages, source);
        }
        else
        {
            sampler = new FileBackedSampleSource(1);
        }
        if (type != 4)
        {
            sampler.Budget = count;
        }
        sampler.Precision = seed;
        return sampler;
    }
}

/// <summary>
/// The random-parameter draws of a spec: the sampler that made them, the draw kind handed to the
/// priors (1 none, 2 random draws, 3 quadrature grid) and the number of draws.
/// </summary>
public class ParameterDraws
{
    public Sampler Sampler;
    /// <summary>Draw kind: 1 no random parameter, 2 random draws, 3 quadrature grid rows.</summary>
    public int Kind = 1;
    /// <summary>Number of draws.</summary>
    public int Count = 1;

    public ParameterDraws()
    {
    }

    public ParameterDraws(Sampler sampler, int kind, int count)
    {
        this.Sampler = sampler;
        this.Kind = kind;
        this.Count = Math.Max(1, count);
    }
}
