/*
 * Evaluates a choice design by simulating respondents' choices and building a Fisher information
 * matrix for multinomial logit parameters, with optional spread parameters for priors of the two
 * mixed-prior types. TryEvaluate drives the work. It allocates per-evaluation buffers and
 * simulates one fixed set of choices from cached Gumbel errors. Then, for every draw, it computes
 * utilities, softmax probabilities and their first and second derivatives, and adds draw-weighted
 * likelihood and derivative sums. Those sums become the information matrix, which is inverted into
 * a covariance matrix and checked. Initialize must run first, because it builds the index maps
 * that place each mean and spread parameter in the matrix. Aggregate instances hold no buffers;
 * they sum their children's matrices and delegate configuration queries to the first child.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics;
using Ngene;

public class ChoiceDesignEvaluator : ChoiceModelBase
{
    /// <summary>
    /// Requests spread parameters for mixed priors whose mean is estimated; read through
    /// IncludeRandom, which an aggregate takes from its first child instead.
    /// </summary>
    private bool includeRandomParameters;

    /// <summary>
    /// Requests spread parameters for mixed priors whose mean is fixed, so such a prior adds a
    /// spread column even though its mean gets no column.
    /// </summary>
    private bool includeFixedParameters;

    /// <summary>
    /// Number of priors with a fixed mean, counted by Initialize; these priors have no mean row in
    /// the information matrix.
    /// </summary>
    private int excludedParameterCount;

    /// <summary>
    /// Per prior, whether it owns a spread parameter; set by Initialize and queried through
    /// IsRandomParameter.
    /// </summary>
    private bool[] hasSpreadParameter;

    /// <summary>
    /// Number of spread parameters; spread positions in the information matrix start right after
    /// the meanParameterCount mean positions.
    /// </summary>
    private int spreadParameterCount;

    /// <summary>
    /// Per prior, the spread parameter's ordinal among all spread parameters, or -1 when the prior
    /// has no spread.
    /// </summary>
    private int[] spreadParameterIndex;

    /// <summary>
    /// Per prior, the matrix row of its mean, or -1 for a fixed mean; e.g. priors whose fixed flags
    /// are false, true, false map to 0, -1, 1.
    /// </summary>
    private int[] meanParameterIndex;

    /// <summary>
    /// Starts at 1, but Initialize recounts it from zero for every non-aggregate instance.
    /// </summary>
    private int meanParameterCount = 1;

    private bool includeAllParameters = true;

    /// <summary>
    /// Shape [parameter, alternative, choiceSet]: attribute level times probability for the current
    /// draw, summed over alternatives into expectedAttributes.
    /// </summary>
    private double[,,] weightedAttributes;

    /// <summary>
    /// Shape [parameter, choiceSet]: probability-weighted mean attribute level for the current
    /// draw.
    /// </summary>
    private double[,] expectedAttributes;

    /// <summary>
    /// Shape [parameter, alternative, choiceSet]: derivative of each logit probability with respect
    /// to each coefficient.
    /// </summary>
    private double[,,] probabilityDerivatives;

    /// <summary>
    /// Shape [first, second, alternative, choiceSet]: the first coefficient's level times the
    /// probability derivative with respect to the second.
    /// </summary>
    private double[,,,] crossTerms;

    /// <summary>
    /// Shape [first, second, choiceSet]: crossTerms summed over alternatives.
    /// </summary>
    private double[,,] expectedCrossTerms;

    /// <summary>
    /// Shape [first, second, alternative, choiceSet]: second derivative of each probability for the
    /// current draw.
    /// </summary>
    private double[,,,] secondDerivatives;

    /// <summary>
    /// Shape [alternative, choiceSet]: draw-weighted utility totals, allocated once by Initialize
    /// rather than per evaluation, so ClearAccumulators must zero them each time.
    /// </summary>
    private double[,] utilitySums;

    /// <summary>
    /// Same layout for draw-weighted probability totals; BuildResultTable reads both arrays after
    /// an evaluation.
    /// </summary>
    private double[,] probabilitySums;

    /// <summary>
    /// Shape [respondent, block]: simulated likelihood of the respondent's chosen alternatives,
    /// summed over draws with draw weights.
    /// </summary>
    private double[,] likelihoods;

    /// <summary>
    /// Shape [parameter, order, respondent, block]: draw-weighted first derivative of the
    /// likelihood, with order 0 for the mean and 1 for the spread.
    /// </summary>
    private double[,,,] firstDerivatives;

    /// <summary>
    /// Shape [first, second, firstOrder, secondOrder, respondent, block]: draw-weighted second
    /// derivatives of the likelihood, with the same order convention.
    /// </summary>
    private double[,,,,,] secondDerivativeSums;

    /// <summary>
    /// Second copy of the likelihood sums for BuildMarginalTable; written only while
    /// accumulateMarginals is set and kept allocated afterwards.
    /// </summary>
    private double[,] marginalLikelihoods;

    private bool accumulateMarginals;

    /// <summary>
    /// Shape [respondent, block]: likelihood for the current draw alone, the product of the chosen
    /// probabilities.
    /// </summary>
    private double[,] drawLikelihoods;

    /// <summary>
    /// Shape [parameter, alternative, choiceSet, respondent]: derivative of log probability for
    /// chosen alternatives and zero elsewhere.
    /// </summary>
    private double[,,,] scores;

    /// <summary>
    /// Second derivative of the probability divided by the probability, filled only for chosen
    /// alternatives.
    /// </summary>
    private double[,,,,] scoreDerivatives;

    /// <summary>
    /// Shape [alternative, choiceSet, respondent]: written by SimulateChoices and held fixed
    /// through all draws of one evaluation.
    /// </summary>
    private bool[,,] chosen;

    /// <summary>
    /// Sum of the log simulated likelihoods over respondents and blocks from the most recent
    /// evaluation.
    /// </summary>
    public double logLikelihoodTotal;

    /// <summary>
    /// Hidden priors with an estimated mean; subtracted from EffectiveCount when the cache option
    /// is on.
    /// </summary>
    private int hiddenParameterCount;

    public override string Description
    {
        get
        {
            // Pieces are appended in a fixed order: the random part, the fixed part, the base
            // text, then the relative marker.
            string text = "";
            if (IncludeRandom)
            {
                text += StringTable.a(19197);
            }
            if (IncludeFixed)
            {
                text += StringTable.a(19194);
            }
            text += StringTable.a(19191);
            if (IsRelative)
            {
                text += StringTable.a(19184);
            }
            return text;
        }
    }

    public override int Code
    {
        get
        {
            // Each of the eight combinations of IsRelative, IncludeRandom and IncludeFixed gets
            // its own code: 1, 10, 11 and 12 without the relative form, and 14, 18, 19 and 20 with
            // it.
            if (IsRelative)
            {
                if (IncludeRandom && IncludeFixed)
                {
                    return 20;
                }
                if (IncludeRandom)
                {
                    return 18;
                }
                if (IncludeFixed)
                {
                    return 19;
                }
                return 14;
            }
            if (IncludeRandom && IncludeFixed)
            {
                return 12;
            }
            if (IncludeRandom)
            {
                return 10;
            }
            if (IncludeFixed)
            {
                return 11;
            }
            return 1;
        }
    }

    public bool IncludeRandom
    {
        get
        {
            // An aggregate keeps no flags of its own, so it reports its first child's setting;
            // IncludeFixed and IsRandomParameter do the same.
            if (IsAggregate)
            {
                return ((ChoiceDesignEvaluator)FirstChild).IncludeRandom;
            }
            return includeRandomParameters;
        }
        set
        {
            includeRandomParameters = value;
        }
    }

    public bool IncludeFixed
    {
        get
        {
            if (IsAggregate)
            {
                return ((ChoiceDesignEvaluator)FirstChild).IncludeFixed;
            }
            return includeFixedParameters;
        }
        set
        {
            includeFixedParameters = value;
        }
    }

    public bool IsRandomParameter(int parameterIndex)
    {
        if (IsAggregate)
        {
            return ((ChoiceDesignEvaluator)FirstChild).IsRandomParameter(parameterIndex);
        }
        // Indexes the per-prior flags that Initialize builds, so Initialize must have run on this
        // instance or on its first child.
        return hasSpreadParameter[parameterIndex];
    }

    public double LogLikelihood
    {
        get
        {
            // EnsureUpdated(null) runs before the field is read; the field itself is set by
            // ComputeLogLikelihood during TryEvaluate.
            EnsureUpdated(null);
            return logLikelihoodTotal;
        }
    }

    private int ParameterCount => BaseScenario.Dimension.Priors.Count;

    private int Alternatives => BaseScenario.Dimension.AlternativeCount;

    private int ChoiceSetCount => ChoiceSituationCount;

    /// <summary>
    /// N reads Options.BottomMargin and serves as the number of simulated respondents: it sizes
    /// every respondent dimension and divides each information entry.
    /// </summary>
    private int N => Options.BottomMargin;

    private int DrawCount => BaseScenario.Dimension.Draws.Count;

    private int BlockCount
    {
        get
        {
            // A design with no blocks counts as one block, so block index 0 is always valid in the
            // [respondent, block] arrays.
            if (BaseScenario.Model.Space.BlockCount == 0)
            {
                return 1;
            }
            return BaseScenario.Model.Space.BlockCount;
        }
    }

    public override int TotalCount
    {
        get
        {
            if (IsAggregate)
            {
                return ((ChoiceDesignEvaluator)FirstChild).TotalCount;
            }
            return meanParameterCount + spreadParameterCount;
        }
    }

    public override int EffectiveCount
    {
        get
        {
            if (IsAggregate)
            {
                return ((ChoiceDesignEvaluator)FirstChild).EffectiveCount;
            }
            // TotalCount counts every mean and spread parameter; EffectiveCount drops the hidden
            // means when the cache option is on, and Size follows EffectiveCount.
            if (Options.UseCache)
            {
                return meanParameterCount + spreadParameterCount - hiddenParameterCount;
            }
            return meanParameterCount + spreadParameterCount;
        }
    }

    public override int Size => EffectiveCount;

    protected GumbelSampler CalculationCache
    {
        get
        {
            // The sampler is created once and stored on the scenario's dimension, so later calls,
            // and any evaluator sharing that dimension, reuse the same error values. Zero
            // generator blocks are treated as one block.
            if (BaseScenario.Dimension.ErrorCache != null)
            {
                return BaseScenario.Dimension.ErrorCache;
            }
            int blockCount = 1;
            if (BaseScenario.Dimension.Generator.BlockCount > 0)
            {
                blockCount = BaseScenario.Dimension.Generator.BlockCount;
            }
            GumbelSampler sampler = new GumbelSampler(BaseScenario.Dimension, N, ChoiceSituationCount, blockCount, 6, Options.LineSpacing);
            sampler.Generate();
            BaseScenario.Dimension.ErrorCache = sampler;
            return BaseScenario.Dimension.ErrorCache;
        }
    }

    public ChoiceDesignEvaluator(Scenario scenario, bool includeRandom, bool includeFixed)
        : base(scenario)
    {
        Scenario = scenario;
        IsAggregate = false;
        // Flags are set before Initialize, which reads IncludeRandom and IncludeFixed to decide
        // which priors get spread parameters.
        IncludeRandom = includeRandom;
        IncludeFixed = includeFixed;
        Initialize();
    }

    /// <summary>
    /// Aggregate constructor: the children carry the configuration, so no index maps are built
    /// here.
    /// </summary>
    public ChoiceDesignEvaluator(Layer layer, List<ChoiceModelBase> children)
        : base(layer, children)
    {
    }

    public ChoiceDesignEvaluator CloneWithContext(Scenario scenario)
    {
        // MemberwiseClone copies references only, so each non-null working buffer is cloned below
        // to keep the copy's accumulations out of the original's arrays. Arrays not cloned here,
        // such as the index maps, marginalLikelihoods and duh, stay shared.
        ChoiceDesignEvaluator clone = MemberwiseClone() as ChoiceDesignEvaluator;
        clone.Scenario = scenario;
        e(clone);
        if (weightedAttributes != null)
        {
            clone.weightedAttributes = (double[,,])weightedAttributes.Clone();
        }
        if (expectedAttributes != null)
        {
            clone.expectedAttributes = (double[,])expectedAttributes.Clone();
        }
        if (probabilityDerivatives != null)
        {
            clone.probabilityDerivatives = (double[,,])probabilityDerivatives.Clone();
        }
        if (crossTerms != null)
        {
            clone.crossTerms = (double[,,,])crossTerms.Clone();
        }
        if (expectedCrossTerms != null)
        {
            clone.expectedCrossTerms = (double[,,])expectedCrossTerms.Clone();
        }
        if (secondDerivatives != null)
        {
            clone.secondDerivatives = (double[,,,])secondDerivatives.Clone();
        }
        if (probabilitySums != null)
        {
            clone.probabilitySums = (double[,])probabilitySums.Clone();
        }
        if (utilitySums != null)
        {
            clone.utilitySums = (double[,])utilitySums.Clone();
        }
        if (likelihoods != null)
        {
            clone.likelihoods = (double[,])likelihoods.Clone();
        }
        if (firstDerivatives != null)
        {
            clone.firstDerivatives = (double[,,,])firstDerivatives.Clone();
        }
        if (secondDerivativeSums != null)
        {
            clone.secondDerivativeSums = (double[,,,,,])secondDerivativeSums.Clone();
        }
        if (drawLikelihoods != null)
        {
            clone.drawLikelihoods = (double[,])drawLikelihoods.Clone();
        }
        if (scores != null)
        {
            clone.scores = (double[,,,])scores.Clone();
        }
        if (scoreDerivatives != null)
        {
            clone.scoreDerivatives = (double[,,,,])scoreDerivatives.Clone();
        }
        if (chosen != null)
        {
            clone.chosen = (bool[,,])chosen.Clone();
        }
        return clone;
    }

    public ChoiceDesignEvaluator CloneWithInputs(Layer layer)
    {
        // Shallow copy: all arrays, including the working buffers, stay shared with the original;
        // only the owner layer changes.
        ChoiceDesignEvaluator clone = MemberwiseClone() as ChoiceDesignEvaluator;
        clone.OwnerLayer = layer;
        e(clone);
        return clone;
    }

    public override void Initialize()
    {
        int choiceSets = ChoiceSetCount;
        int alternatives = Alternatives;
        int parameters = ParameterCount;
        base.Initialize();
        if (!IsAggregate)
        {
            // Allocated here rather than in AllocateBuffers, so they survive ReleaseBuffers and
            // BuildResultTable can still read them after an evaluation.
            utilitySums = new double[alternatives, choiceSets];
            probabilitySums = new double[alternatives, choiceSets];
            DesignSpec spec = Scenario.Dimension;
            meanParameterIndex = new int[parameters];
            meanParameterCount = 0;
            excludedParameterCount = 0;
            // dtw receives one flag per mean or spread column, in matrix order: true unless the
            // prior is hidden and the cache option is on. Fixed-mean priors add no mean flag.
            dtw.Clear();
            for (int i = 0; i < parameters; i++)
            {
                Prior prior = spec.Priors[i];
                if (!prior.IsHidden || !Options.UseCache)
                {
                    if (!prior.HasFixedMean)
                    {
                        dtw.Add(item: true);
                    }
                }
                else if (!prior.HasFixedMean)
                {
                    dtw.Add(item: false);
                }
                // A fixed mean gets no matrix row; its index of -1 tells AddInformationEntry to
                // skip it.
                if (prior.HasFixedMean)
                {
                    meanParameterIndex[i] = -1;
                    excludedParameterCount++;
                    continue;
                }
                meanParameterIndex[i] = meanParameterCount;
                meanParameterCount++;
            }
            hasSpreadParameter = new bool[parameters];
            spreadParameterIndex = new int[parameters];
            spreadParameterCount = 0;
            hiddenParameterCount = 0;
            // Spread numbering runs after the mean pass, so every mean flag in dtw comes before
            // every spread flag.
            for (int j = 0; j < parameters; j++)
            {
                Prior prior = spec.Priors[j];
                if (prior.IsHidden && !prior.HasFixedMean)
                {
                    hiddenParameterCount++;
                }
                GaussHermitePrior2 gaussPrior = prior as GaussHermitePrior2;
                BlendedPrior blendedPrior = prior as BlendedPrior;
                // Only the two mixed prior types carry a spread. An estimated-mean prior needs
                // IncludeRandom, and a fixed-mean prior needs IncludeFixed. Example: three mixed
                // priors with fixed flags false, true, false and only IncludeRandom set get spread
                // indices 0, -1, 1.
                bool randomMean = (gaussPrior != null || blendedPrior != null) && IncludeRandom && !prior.HasFixedMean;
                bool randomFixed = (gaussPrior != null || blendedPrior != null) && IncludeFixed && prior.HasFixedMean;
                if (randomMean || randomFixed)
                {
                    hasSpreadParameter[j] = true;
                    spreadParameterIndex[j] = spreadParameterCount;
                    spreadParameterCount++;
                    // A spread on a fixed-mean prior keeps a true flag even when hidden under the
                    // cache option; other spreads follow the hidden rule of the mean pass.
                    if (!prior.IsHidden || !Options.UseCache || (randomFixed && prior.HasFixedMean))
                    {
                        dtw.Add(item: true);
                    }
                    else
                    {
                        dtw.Add(item: false);
                    }
                }
                else
                {
                    hasSpreadParameter[j] = false;
                    spreadParameterIndex[j] = -1;
                }
            }
            h();
            // These arrays are sized to EffectiveCount and indexed by matrix position;
            // AccumulateVariance writes only the spread positions.
            duh = new double[EffectiveCount];
            duo = new double[EffectiveCount];
            dui = new double[EffectiveCount];
            dup = new double[EffectiveCount];
        }
    }

    protected virtual void AllocateBuffers()
    {
        if (!IsAggregate)
        {
            int choiceSets = ChoiceSetCount;
            int alternatives = Alternatives;
            int parameters = ParameterCount;
            int respondents = N;
            int blocks = BlockCount;
            // Sizes follow the current dimensions, and C# zero-fills new arrays. The score arrays
            // dominate: 10 parameters, 3 alternatives, 12 choice sets and 500 respondents give
            // 1,800,000 doubles for scoreDerivatives.
            weightedAttributes = new double[parameters, alternatives, choiceSets];
            expectedAttributes = new double[parameters, choiceSets];
            probabilityDerivatives = new double[parameters, alternatives, choiceSets];
            crossTerms = new double[parameters, parameters, alternatives, choiceSets];
            expectedCrossTerms = new double[parameters, parameters, choiceSets];
            secondDerivatives = new double[parameters, parameters, alternatives, choiceSets];
            likelihoods = new double[respondents, blocks];
            firstDerivatives = new double[parameters, 2, respondents, blocks];
            secondDerivativeSums = new double[parameters, parameters, 2, 2, respondents, blocks];
            drawLikelihoods = new double[respondents, blocks];
            scores = new double[parameters, alternatives, choiceSets, respondents];
            scoreDerivatives = new double[parameters, parameters, alternatives, choiceSets, respondents];
            chosen = new bool[alternatives, choiceSets, respondents];
        }
    }

    protected virtual void ReleaseBuffers()
    {
        if (!IsAggregate)
        {
            // Drops the per-evaluation arrays between evaluations; utilitySums, probabilitySums
            // and marginalLikelihoods are kept.
            weightedAttributes = null;
            expectedAttributes = null;
            probabilityDerivatives = null;
            crossTerms = null;
            expectedCrossTerms = null;
            secondDerivatives = null;
            likelihoods = null;
            firstDerivatives = null;
            secondDerivativeSums = null;
            drawLikelihoods = null;
            scores = null;
            scoreDerivatives = null;
            chosen = null;
        }
    }

    public override bool TryEvaluate(int priorMode, int priorDraw, bool nested, int slot, CancelCheck cancel)
    {
        Matrix<double> matrix = GetInformationMatrix(slot);
        Matrix<double> covariance;
        try
        {
            // Without a matrix for the slot, nothing can be stored, so the result is marked
            // invalid.
            if (matrix == null)
            {
                Invalidate();
                return false;
            }
            // Cleared because entries are added with +=, both by AddInformationEntry and by the
            // aggregate sum below.
            matrix.Clear();
            if (!IsAggregate)
            {
                AllocateBuffers();
                ClearAccumulators();
                if (Scenario.Model.Space.BlockCount > 0)
                {
                    Scenario.Model.OptimizeWeights();
                }
                ak();
                // Choices are simulated once, before the draw loop, so every draw scores the same
                // responses; a cancelled simulation has already released its buffers.
                if (!SimulateChoices(cancel, priorMode, priorDraw))
                {
                    ReleaseBuffers();
                    return false;
                }
                for (int i = 0; i < DrawCount; i++)
                {
                    // Cancellation is checked once per draw, and buffers are released before
                    // returning false.
                    if (cancel != null && cancel())
                    {
                        at();
                        ReleaseBuffers();
                        return false;
                    }
                    // Order matters: each step reads the arrays the previous step filled for this
                    // draw, and AccumulateDraw adds them into the sums.
                    ComputeUtilities(priorDraw, priorMode, i);
                    ComputeSoftmaxProbabilities(priorDraw, priorMode);
                    ComputeProbabilityDerivatives(priorDraw, priorMode, i);
                    ComputeSecondDerivatives(priorDraw, priorMode, i);
                    AccumulateDraw(i, priorMode, priorDraw);
                    // With 50 draws the reported values run 0, 2, ..., 98.
                    double progress = 100 * i / (double)DrawCount;
                    ReportProgress((int)progress);
                }
                // Runs only after the loop, when the likelihood sums over all draws are complete.
                ComputeLogLikelihood();
                BuildInformationMatrix(ref matrix);
                ApplyBoundary(matrix);
                if (Options.RepeatHeader)
                {
                    am(matrix);
                }
                az(slot, matrix);
                ReleaseBuffers();
            }
            else
            {
                // Each child is evaluated for the same slot and its matrix added, scaled by the
                // layer's proportion for that child's position; proportions 0.6 and 0.4 give
                // 0.6·M1 + 0.4·M2.
                int index = 0;
                foreach (ChoiceModelBase child in Children)
                {
                    child.TryEvaluate(priorMode, priorDraw, !IsAggregate, slot, cancel);
                    matrix += child.GetInformationMatrix(slot) * OwnerLayer.Proportion(index);
                    child.Refresh();
                    index++;
                }
                az(slot, matrix);
            }
        }
        catch (ConfigurationException)
        {
            Invalidate();
            return false;
        }
        try
        {
            // A failed inversion, whether from the listed numeric exceptions or a null reference,
            // marks the result invalid instead of propagating.
            covariance = Invert(ref matrix);
        }
        catch (Exception ex) when (ex is NonConvergenceException || ex is InvalidParameterException || ex is MemoryAllocationException || ex is NativeInterfaceException || ex is NumericalBreakdownException || ex is SingularUMatrixException)
        {
            Invalidate();
            return false;
        }
        catch (NullReferenceException)
        {
            Invalidate();
            return false;
        }
        if (al(matrix, covariance))
        {
            Invalidate();
            return false;
        }
        ReduceToIncluded(ref covariance);
        // Diagonal entries are variances, so one negative value rejects the whole evaluation.
        for (int j = 0; j < EffectiveCount; j++)
        {
            if (covariance[j, j] < 0.0)
            {
                Invalidate();
                return false;
            }
        }
        ba(slot, covariance);
        // Slot 2 also adds the information matrix into informationAverage, weighted by this prior
        // draw's DrawWeight when weighted draws are in use.
        if (slot == 2)
        {
            informationAverage += UsesWeightedDraws ? matrix * DrawWeight(priorDraw) : matrix;
        }
        return true;
    }

    protected override void ApplyBoundary(Matrix<double> matrix)
    {
        // Walks matrix positions in layout order: first the mean of each estimable prior, then the
        // spread of each random estimable prior. A prior marked ZeroInformation has its whole row
        // and column zeroed; e.g. with means at 0 and 1 and a flagged spread at 2, row 2 and
        // column 2 become zero.
        int columnCount = matrix.ColumnCount;
        int position = 0;
        DesignSpec spec = Scenario.Dimension;
        foreach (Prior item in spec.Priors)
        {
            if (IsEstimable(item))
            {
                if (item.ZeroInformation)
                {
                    for (int i = 0; i < columnCount; i++)
                    {
                        matrix[i, position] = 0.0;
                        matrix[position, i] = 0.0;
                    }
                }
                position++;
            }
        }
        for (int j = 0; j < ParameterCount; j++)
        {
            if (!IsRandomParameter(j))
            {
                continue;
            }
            Prior prior = spec.Priors[j];
            if (IsEstimable(prior))
            {
                if (prior.ZeroInformation)
                {
                    for (int k = 0; k < columnCount; k++)
                    {
                        matrix[k, position] = 0.0;
                        matrix[position, k] = 0.0;
                    }
                }
                position++;
            }
        }
    }

    private void ClearAccumulators()
    {
        // Zeroes the sums that persist across draws. Freshly allocated arrays are already zero,
        // but utilitySums, probabilitySums and marginalLikelihoods outlive a single evaluation and
        // would otherwise carry old totals.
        if (!IsAggregate)
        {
            int choiceSets = ChoiceSetCount;
            int alternatives = Alternatives;
            int parameters = ParameterCount;
            int respondents = N;
            int blocks = BlockCount;
            for (int i = 0; i < respondents; i++)
            {
                for (int j = 0; j < blocks; j++)
                {
                    likelihoods[i, j] = 0.0;
                    if (accumulateMarginals && marginalLikelihoods != null)
                    {
                        marginalLikelihoods[i, j] = 0.0;
                    }
                    for (int k = 0; k < alternatives; k++)
                    {
                        for (int l = 0; l < parameters; l++)
                        {
                            firstDerivatives[l, 0, i, j] = 0.0;
                            firstDerivatives[l, 1, i, j] = 0.0;
                            for (int m = 0; m < parameters; m++)
                            {
                                for (int n = 0; n < 2; n++)
                                {
                                    for (int order = 0; order < 2; order++)
                                    {
                                        secondDerivativeSums[l, m, n, order, i, j] = 0.0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
                {
                    utilitySums[alternative, choiceSet] = 0.0;
                    probabilitySums[alternative, choiceSet] = 0.0;
                }
            }
        }
    }

    public bool IsParameterIncluded(int index)
    {
        // Every parameter counts as included when all rows are simulated or includeAllParameters
        // is set; otherwise the model's marked flags decide.
        if (BaseScenario.Dimension.SimulateAllRows)
        {
            return true;
        }
        if (includeAllParameters)
        {
            return true;
        }
        return BaseScenario.Model.marked[index];
    }

    private bool SimulateChoices(CancelCheck cancel, int priorMode, int priorDraw)
    {
        // Produces one simulated answer per respondent and choice set. Each alternative's utility
        // uses that respondent's coefficients from GetSimulationValue plus a Gumbel error from the
        // cached sampler, and the alternative with the largest utility is marked chosen.
        int choiceSets = ChoiceSetCount;
        int alternatives = Alternatives;
        int respondents = N;
        Scenario scenario = Scenario;
        DesignSpec spec = scenario.Dimension;
        GumbelSampler sampler = CalculationCache;
        DesignMatrix model = scenario.Model;
        // The block of each choice set is read once; it selects block-specific coefficient entries
        // when those are enabled.
        int[] blocks = new int[choiceSets];
        for (int i = 0; i < choiceSets; i++)
        {
            blocks[i] = model.GetResponseValue(i);
        }
        for (int j = 0; j < respondents; j++)
        {
            if (cancel != null && cancel())
            {
                at();
                ReleaseBuffers();
                return false;
            }
            for (int k = 0; k < choiceSets; k++)
            {
                // Starting from double.MinValue and comparing with > lets the first alternative
                // win a tie: utilities 1.2, 1.2, 0.7 choose alternative 0.
                double bestUtility = double.MinValue;
                double bestAlternative = -1.0;
                for (int l = 0; l < alternatives; l++)
                {
                    double utility = 0.0;
                    // Columns[l] is indexed by parameter; a null entry means alternative l lacks
                    // that parameter, so it adds nothing to the utility.
                    List<Ngene.Attribute> list = spec.Columns[l];
                    for (int m = 0; m < list.Count; m++)
                    {
                        if (list[m] == null)
                        {
                            continue;
                        }
                        Prior prior = spec.Priors[m];
                        double value = GetSimulationValue(prior, j, blocks[k], priorDraw, priorMode);
                        if (IsRelative)
                        {
                            // A zero coefficient is replaced by dx in the IsRelative form, and the same
                            // substitution is made everywhere so utilities and derivatives stay
                            // consistent.
                            if (value == 0.0)
                            {
                                value = ChoiceModelBase.dx;
                            }
                            double level = cs(k, l, m, value);
                            utility -= value * level;
                        }
                        else
                        {
                            utility += value * attributeLevels[k, l, m];
                        }
                    }
                    // sampler.values is indexed [alternative, choiceSet, respondent], the same
                    // order as chosen.
                    utility += sampler.values[l, k, j];
                    if (utility > bestUtility)
                    {
                        bestUtility = utility;
                        bestAlternative = l;
                    }
                }
                // Every cell is written, so marks from an earlier simulation never remain.
                for (int n = 0; n < alternatives; n++)
                {
                    if (n == bestAlternative)
                    {
                        chosen[n, k, j] = true;
                    }
                    else
                    {
                        chosen[n, k, j] = false;
                    }
                }
            }
        }
        return true;
    }

    private double GetSimulationValue(Prior prior, int respondent, int block, int priorDraw, int priorMode)
    {
        // Fixed-mean priors, and estimated ones when IncludeRandom is set, take the respondent's
        // own entry. That entry is block-specific only under Options.AllowNull and comes from
        // block 0 otherwise. Without IncludeRandom, an estimated prior uses one value per prior
        // draw, shared by all respondents.
        if (prior.HasFixedMean)
        {
            if (Options.AllowNull)
            {
                return prior.GetEntry(respondent, block, priorDraw, priorMode, Scenario.Counts);
            }
            return prior.GetEntry(respondent, 0, priorDraw, priorMode, Scenario.Counts);
        }
        if (IncludeRandom)
        {
            if (Options.AllowNull)
            {
                return prior.GetEntry(respondent, block, priorDraw, priorMode, Scenario.Counts);
            }
            return prior.GetEntry(respondent, 0, priorDraw, priorMode, Scenario.Counts);
        }
        return prior.ValueAt(priorDraw, priorMode, Scenario.Counts);
    }

    private double GetDrawValue(Prior prior, int draw, int block, int priorDraw, int priorMode)
    {
        // Same selection for the integration draws: ParameterValue gives the coefficient at this
        // draw for the draw kind, using the block and block count under Options.AllowEmpty and
        // block 0 of 1 otherwise. Without IncludeRandom, estimated priors keep one value for every
        // draw.
        if (prior.HasFixedMean)
        {
            if (Options.AllowEmpty)
            {
                return prior.ParameterValue(draw, block, BlockCount, Scenario.Dimension.Draws.Kind, priorDraw, priorMode, Scenario.Counts);
            }
            return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, priorDraw, priorMode, Scenario.Counts);
        }
        if (IncludeRandom)
        {
            if (Options.AllowEmpty)
            {
                return prior.ParameterValue(draw, block, BlockCount, Scenario.Dimension.Draws.Kind, priorDraw, priorMode, Scenario.Counts);
            }
            return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, priorDraw, priorMode, Scenario.Counts);
        }
        return prior.ValueAt(priorDraw, priorMode, Scenario.Counts);
    }

    protected virtual void ComputeUtilities(int priorDraw, int priorMode, int draw)
    {
        Scenario scenario = Scenario;
        DesignSpec spec = scenario.Dimension;
        int choiceSets = ChoiceSituationCount;
        int count = spec.Alternatives.Count;
        // Fills utilities[choiceSet, alternative] with the systematic part only, with no Gumbel
        // error, using the coefficients of this draw; averaging the resulting probabilities over
        // draws integrates over random coefficients.
        for (int i = 0; i < choiceSets; i++)
        {
            int block = Scenario.Model.GetResponseValue(i);
            for (int j = 0; j < count; j++)
            {
                double utility = 0.0;
                List<Ngene.Attribute> list = spec.Columns[j];
                for (int k = 0; k < list.Count; k++)
                {
                    if (list[k] == null)
                    {
                        continue;
                    }
                    Prior prior = spec.Priors[k];
                    double value = GetDrawValue(prior, draw, block, priorDraw, priorMode);
                    // The relative form subtracts coefficient times the level from cs, and the
                    // linear form adds coefficient times attribute level; coefficients 0.5 and -1
                    // with levels 2 and 0.3 give 0.7.
                    if (IsRelative)
                    {
                        if (value == 0.0)
                        {
                            value = ChoiceModelBase.dx;
                        }
                        double level = cs(i, j, k, value);
                        utility -= value * level;
                    }
                    else
                    {
                        utility += value * attributeLevels[i, j, k];
                    }
                }
                utilities[i, j] = utility;
            }
        }
    }

    protected override void ComputeSoftmaxProbabilities(int priorDraw, int priorMode)
    {
        int choiceSets = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        // Standard logit probabilities per choice set, built in the shared expUtilities scratch
        // array. Utilities 0 and ln 3 give exponentials 1 and 3, so the probabilities are 0.25 and
        // 0.75; each row sums to 1.
        for (int i = 0; i < choiceSets; i++)
        {
            double total = 0.0;
            for (int j = 0; j < alternatives; j++)
            {
                double exponent = Math.Exp(utilities[i, j]);
                expUtilities[j] = exponent;
                total += exponent;
            }
            for (int k = 0; k < alternatives; k++)
            {
                probabilities[i, k] = expUtilities[k] / total;
            }
        }
    }

    private void ComputeProbabilityDerivatives(int priorDraw, int priorMode, int draw)
    {
        // Uses the logit identity dP_j/dβ_k = P_j (x_jk − Σ_i P_i x_ik). weightedAttributes holds
        // P·x, expectedAttributes sums it over alternatives, and the difference is scaled by P_j.
        // Example: P of 0.25 and 0.75 with levels 2 and 0 give mean 0.5 and derivatives 0.375 and
        // −0.375, which sum to zero.
        int choiceSets = ChoiceSetCount;
        int alternatives = Alternatives;
        int parameters = ParameterCount;
        DesignSpec spec = Scenario.Dimension;
        for (int i = 0; i < choiceSets; i++)
        {
            for (int j = 0; j < alternatives; j++)
            {
                for (int k = 0; k < parameters; k++)
                {
                    if (IsRelative)
                    {
                        Prior prior = spec.Priors[k];
                        // In the relative form the level is recomputed through cs with the
                        // coefficient taken from block 0.
                        double value = GetDrawValue(prior, draw, 0, priorDraw, priorMode);
                        if (value == 0.0)
                        {
                            value = ChoiceModelBase.dx;
                        }
                        double level = cs(i, j, k, value);
                        weightedAttributes[k, j, i] = level * probabilities[i, j];
                    }
                    else
                    {
                        weightedAttributes[k, j, i] = attributeLevels[i, j, k] * probabilities[i, j];
                    }
                }
            }
        }
        for (int l = 0; l < choiceSets; l++)
        {
            for (int m = 0; m < parameters; m++)
            {
                double sum = 0.0;
                for (int n = 0; n < alternatives; n++)
                {
                    sum += weightedAttributes[m, n, l];
                }
                expectedAttributes[m, l] = sum;
            }
        }
        for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                for (int parameter = 0; parameter < parameters; parameter++)
                {
                    if (IsRelative)
                    {
                        Prior prior2 = spec.Priors[parameter];
                        double value2 = GetDrawValue(prior2, draw, 0, priorDraw, priorMode);
                        if (value2 == 0.0)
                        {
                            value2 = ChoiceModelBase.dx;
                        }
                        double level2 = cs(choiceSet, alternative, parameter, value2);
                        probabilityDerivatives[parameter, alternative, choiceSet] = probabilities[choiceSet, alternative] * (level2 - expectedAttributes[parameter, choiceSet]);
                    }
                    else
                    {
                        probabilityDerivatives[parameter, alternative, choiceSet] = probabilities[choiceSet, alternative] * (attributeLevels[choiceSet, alternative, parameter] - expectedAttributes[parameter, choiceSet]);
                    }
                }
            }
        }
    }

    private void ComputeSecondDerivatives(int priorDraw, int priorMode, int draw)
    {
        // Differentiating P_j(x_ja − x̄_a) by β_b gives (dP_j/dβ_a)(dP_j/dβ_b)/P_j − P_j Σ_i x_ia
        // dP_i/dβ_b. crossTerms holds x_ia dP_i/dβ_b per alternative, and expectedCrossTerms holds
        // its sum, the last factor.
        int choiceSets = ChoiceSetCount;
        int alternatives = Alternatives;
        int parameters = ParameterCount;
        DesignSpec spec = Scenario.Dimension;
        for (int i = 0; i < choiceSets; i++)
        {
            for (int j = 0; j < alternatives; j++)
            {
                for (int k = 0; k < parameters; k++)
                {
                    for (int l = 0; l < parameters; l++)
                    {
                        if (IsRelative)
                        {
                            Prior prior = spec.Priors[k];
                            double value = GetDrawValue(prior, draw, 0, priorDraw, priorMode);
                            if (value == 0.0)
                            {
                                value = ChoiceModelBase.dx;
                            }
                            double level = cs(i, j, k, value);
                            crossTerms[k, l, j, i] = probabilityDerivatives[l, j, i] * level;
                        }
                        else
                        {
                            crossTerms[k, l, j, i] = probabilityDerivatives[l, j, i] * attributeLevels[i, j, k];
                        }
                    }
                }
            }
        }
        for (int m = 0; m < choiceSets; m++)
        {
            for (int n = 0; n < parameters; n++)
            {
                for (int other = 0; other < parameters; other++)
                {
                    double sum = 0.0;
                    for (int alternative = 0; alternative < alternatives; alternative++)
                    {
                        sum += crossTerms[n, other, alternative, m];
                    }
                    expectedCrossTerms[n, other, m] = sum;
                }
            }
        }
        for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                for (int first = 0; first < parameters; first++)
                {
                    for (int second = 0; second < parameters; second++)
                    {
                        // A zero probability here gives an infinite or NaN entry, because the
                        // first term divides by it.
                        double derivative = 1.0 / probabilities[choiceSet, alternative] * probabilityDerivatives[first, alternative, choiceSet] * probabilityDerivatives[second, alternative, choiceSet] - probabilities[choiceSet, alternative] * expectedCrossTerms[first, second, choiceSet];
                        secondDerivatives[first, second, alternative, choiceSet] = derivative;
                    }
                }
            }
        }
    }

    private void AccumulateDraw(int draw, int priorMode, int priorDraw)
    {
        // Adds one draw's share, weighted by GetDrawWeight, to the likelihood sums and their
        // derivatives. The draw likelihood L is the product of the chosen probabilities, with dL =
        // L·Σ d log P and d²L = L·((Σ d log P_a)(Σ d log P_b) + Σ d² log P). meanBasis and
        // spreadBasis apply the chain rule from coefficient to mean and spread.
        int choiceSets = ChoiceSetCount;
        int alternatives = Alternatives;
        int parameters = ParameterCount;
        int respondents = N;
        int blocks = BlockCount;
        int[] choiceSetBlocks = new int[choiceSets];
        bool[] randomFlags = new bool[parameters];
        DesignSpec spec = Scenario.Dimension;
        List<Prior> priors = spec.Priors;
        double weight = GetDrawWeight(draw);
        int drawType = spec.Draws.Kind;
        DesignMatrix model = Scenario.Model;
        // Block of each choice set; likelihood products and score sums use only the choice sets of
        // the block being summed.
        for (int i = 0; i < choiceSets; i++)
        {
            choiceSetBlocks[i] = model.GetResponseValue(i);
        }
        for (int j = 0; j < parameters; j++)
        {
            randomFlags[j] = IsRandomParameter(j);
        }
        double[] meanBasis = new double[parameters];
        double[] spreadBasis = new double[parameters];
        for (int k = 0; k < parameters; k++)
        {
            // Order 1 of ParameterDerivative feeds the mean entries and order 2 the spread
            // entries, both taken at this draw.
            meanBasis[k] = priors[k].ParameterDerivative(1, draw, drawType, priorDraw, priorMode);
            spreadBasis[k] = priors[k].ParameterDerivative(2, draw, drawType, priorDraw, priorMode);
        }
        for (int l = 0; l < alternatives; l++)
        {
            for (int m = 0; m < choiceSets; m++)
            {
                // Draw-weighted averages reported by BuildResultTable. Indexing here is
                // [alternative, choiceSet], the transpose of utilities and probabilities.
                utilitySums[l, m] += utilities[m, l] * weight;
                probabilitySums[l, m] += probabilities[m, l] * weight;
            }
        }
        for (int n = 0; n < respondents; n++)
        {
            for (int block = 0; block < blocks; block++)
            {
                // Only the block's choice sets count: chosen probabilities 0.5, 0.8 and 0.25 give
                // a draw likelihood of 0.1.
                double product = 1.0;
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
                    {
                        if (block == choiceSetBlocks[choiceSet] && chosen[alternative, choiceSet, n])
                        {
                            product *= probabilities[choiceSet, alternative];
                        }
                    }
                }
                drawLikelihoods[n, block] = product;
            }
        }
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
            {
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    for (int parameter = 0; parameter < parameters; parameter++)
                    {
                        // The score is d log P = (dP/dβ)/P for the chosen alternative; unchosen
                        // cells are zero, so a sum over alternatives picks out the chosen one.
                        if (chosen[alternative, choiceSet, respondent])
                        {
                            scores[parameter, alternative, choiceSet, respondent] = probabilityDerivatives[parameter, alternative, choiceSet] / probabilities[choiceSet, alternative];
                        }
                        else
                        {
                            scores[parameter, alternative, choiceSet, respondent] = 0.0;
                        }
                    }
                }
            }
        }
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
            {
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    for (int first = 0; first < parameters; first++)
                    {
                        for (int second = 0; second < parameters; second++)
                        {
                            // Same pattern for second derivatives: d²P/P for the chosen
                            // alternative and zero otherwise.
                            if (chosen[alternative, choiceSet, respondent])
                            {
                                scoreDerivatives[first, second, alternative, choiceSet, respondent] = secondDerivatives[first, second, alternative, choiceSet] / probabilities[choiceSet, alternative];
                            }
                            else
                            {
                                scoreDerivatives[first, second, alternative, choiceSet, respondent] = 0.0;
                            }
                        }
                    }
                }
            }
        }
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int block = 0; block < blocks; block++)
            {
                // Summing L·weight over draws gives the simulated likelihood; with equal weights
                // 1/R this is the mean over R draws.
                likelihoods[respondent, block] += drawLikelihoods[respondent, block] * weight;
                if (accumulateMarginals)
                {
                    marginalLikelihoods[respondent, block] += drawLikelihoods[respondent, block] * weight;
                }
            }
        }
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int block = 0; block < blocks; block++)
            {
                for (int parameter = 0; parameter < parameters; parameter++)
                {
                    double scoreSum = 0.0;
                    for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
                    {
                        if (block != choiceSetBlocks[choiceSet])
                        {
                            continue;
                        }
                        for (int alternative = 0; alternative < alternatives; alternative++)
                        {
                            scoreSum += scores[parameter, alternative, choiceSet, respondent];
                        }
                    }
                    // dL/dμ is L times the mean basis times the summed scores of the block; the
                    // spread order is added only for random parameters, so its slot stays zero
                    // otherwise.
                    firstDerivatives[parameter, 0, respondent, block] += weight * drawLikelihoods[respondent, block] * meanBasis[parameter] * scoreSum;
                    if (randomFlags[parameter])
                    {
                        firstDerivatives[parameter, 1, respondent, block] += weight * drawLikelihoods[respondent, block] * spreadBasis[parameter] * scoreSum;
                    }
                }
            }
        }
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            for (int block = 0; block < blocks; block++)
            {
                for (int first = 0; first < parameters; first++)
                {
                    for (int second = 0; second < parameters; second++)
                    {
                        double firstSum = 0.0;
                        double secondSum = 0.0;
                        double curvature = 0.0;
                        for (int choiceSet = 0; choiceSet < choiceSets; choiceSet++)
                        {
                            if (block != choiceSetBlocks[choiceSet])
                            {
                                continue;
                            }
                            for (int alternative = 0; alternative < alternatives; alternative++)
                            {
                                firstSum += scores[first, alternative, choiceSet, respondent];
                                secondSum += scores[second, alternative, choiceSet, respondent];
                                // Score derivative minus the score product equals the second
                                // derivative of log P, because d² log P = d²P/P − (dP/P)(dP/P).
                                curvature += scoreDerivatives[first, second, alternative, choiceSet, respondent] - scores[first, alternative, choiceSet, respondent] * scores[second, alternative, choiceSet, respondent];
                            }
                        }
                        // term is this draw's weighted d²L for the coefficient pair, before the
                        // chain rule to mean and spread.
                        double term = weight * drawLikelihoods[respondent, block] * (firstSum * secondSum + curvature);
                        // Only the random members of the pair scale the term by their basis
                        // values. Two random members fill all four order combinations, and one
                        // random member fills its two orders. With no random member, the unscaled
                        // term goes to order (0,0).
                        if (randomFlags[first])
                        {
                            if (randomFlags[second])
                            {
                                secondDerivativeSums[first, second, 0, 0, respondent, block] += term * meanBasis[first] * meanBasis[second];
                                secondDerivativeSums[first, second, 0, 1, respondent, block] += term * meanBasis[first] * spreadBasis[second];
                                secondDerivativeSums[first, second, 1, 0, respondent, block] += term * spreadBasis[first] * meanBasis[second];
                                secondDerivativeSums[first, second, 1, 1, respondent, block] += term * spreadBasis[first] * spreadBasis[second];
                            }
                            else
                            {
                                secondDerivativeSums[first, second, 0, 0, respondent, block] += term * meanBasis[first];
                                secondDerivativeSums[first, second, 1, 0, respondent, block] += term * spreadBasis[first];
                            }
                        }
                        else if (randomFlags[second])
                        {
                            secondDerivativeSums[first, second, 0, 0, respondent, block] += term * meanBasis[second];
                            secondDerivativeSums[first, second, 0, 1, respondent, block] += term * spreadBasis[second];
                        }
                        else
                        {
                            secondDerivativeSums[first, second, 0, 0, respondent, block] += term;
                        }
                    }
                }
            }
        }
    }

    private double GetDrawWeight(int draw)
    {
        // Draw kind 3 weights each draw by the product of the priors' weights; every other kind
        // uses equal weights, e.g. 1/250 = 0.004 for 250 draws.
        if (Scenario.Dimension.Draws.Kind == 3)
        {
            return ProductOfPriorMoments(draw);
        }
        return 1.0 / Scenario.Dimension.Draws.Count;
    }

    protected virtual double ProductOfPriorMoments(int draw)
    {
        List<Prior> priors = Scenario.Dimension.Priors;
        double product = 1.0;
        foreach (Prior item in priors)
        {
            // Weights are fetched one-based as draw + 1, and a single zero prior weight makes the
            // whole draw weigh zero.
            double probability = item.ParameterWeight(draw + 1);
            product *= probability;
        }
        return product;
    }

    private void ComputeLogLikelihood()
    {
        logLikelihoodTotal = 0.0;
        for (int i = 0; i < N; i++)
        {
            for (int j = 0; j < BlockCount; j++)
            {
                // Math.Log(0) is negative infinity, so a zero likelihood for any respondent-block
                // pair makes the total negative infinity.
                logLikelihoodTotal += Math.Log(likelihoods[i, j]);
            }
        }
    }

    private void BuildInformationMatrix(ref Matrix<double> information)
    {
        // Visits every ordered parameter pair. It always adds the mean-mean entry, and adds the
        // spread entries only where the spread side belongs to a random parameter, so spread rows
        // and columns exist only for random parameters.
        bool[] randomFlags = new bool[ParameterCount];
        for (int i = 0; i < ParameterCount; i++)
        {
            randomFlags[i] = IsRandomParameter(i);
        }
        for (int j = 0; j < ParameterCount; j++)
        {
            for (int k = 0; k < ParameterCount; k++)
            {
                AddInformationEntry(j, k, 1, 1, ref information);
                if (randomFlags[k])
                {
                    AddInformationEntry(j, k, 1, 2, ref information);
                }
                if (randomFlags[j])
                {
                    AddInformationEntry(j, k, 2, 1, ref information);
                    if (randomFlags[k])
                    {
                        AddInformationEntry(j, k, 2, 2, ref information);
                    }
                }
            }
        }
    }

    private void AddInformationEntry(int row, int column, int rowOrder, int columnOrder, ref Matrix<double> information)
    {
        // Computes −∂² log L for one pair and order combination using ∂² log L = L''/L − L'L'/L²,
        // summed over respondents and blocks and divided by N. Orders are 1 for mean and 2 for
        // spread. Example: L = 0.5, L' = 0.2 on both sides and L'' = −0.1 give −(−0.2 − 0.16) =
        // 0.36.
        double sum = 0.0;
        for (int i = 0; i < N; i++)
        {
            for (int j = 0; j < BlockCount; j++)
            {
                double second = secondDerivativeSums[row, column, rowOrder - 1, columnOrder - 1, i, j];
                double product = firstDerivatives[row, rowOrder - 1, i, j] * firstDerivatives[column, columnOrder - 1, i, j];
                double likelihood = likelihoods[i, j];
                sum -= second / likelihood - product / (likelihood * likelihood);
            }
        }
        // The spread order goes after all means, at meanParameterCount + spreadParameterIndex. The
        // mean order of a fixed-mean prior has index -1, and the entry is dropped. With two means,
        // the spread with ordinal 0 lands at position 2.
        int rowIndex = meanParameterIndex[row];
        if (rowOrder == 2 && spreadParameterIndex[row] != -1)
        {
            rowIndex = meanParameterCount + spreadParameterIndex[row];
        }
        else if (rowIndex == -1)
        {
            return;
        }
        int columnIndex = meanParameterIndex[column];
        if (columnOrder == 2 && spreadParameterIndex[column] != -1)
        {
            columnIndex = meanParameterCount + spreadParameterIndex[column];
        }
        else if (columnIndex == -1)
        {
            return;
        }
        information[rowIndex, columnIndex] += sum / N;
    }

    protected override void AccumulateVariance(int slot, int priorMode, int priorDraw, double drawWeight)
    {
        // For each reported spread, reads its variance from the covariance diagonal and derives a
        // sample size z²·var/mean². Because the information was averaged per respondent, this is
        // the respondent count at which mean over standard error reaches zValue; the standard
        // error is √var. Example: z = 1.96, variance 4 and mean 0.5 give about 61.5 and 2.
        base.AccumulateVariance(slot, priorMode, priorDraw, drawWeight);
        Scenario scenario = Scenario;
        DesignSpec spec = scenario.Dimension;
        List<Prior> priors = spec.Priors;
        int spreadIndex = 0;
        for (int i = 0; i < ParameterCount; i++)
        {
            if (!IsRandomParameter(i))
            {
                continue;
            }
            Prior prior = priors[i];
            // Hidden spreads are skipped under the cache option unless IncludeFixed is set and the
            // prior's mean is fixed; a skipped spread does not advance spreadIndex.
            if (prior.IsHidden && Options.UseCache && (!IncludeFixed || !prior.HasFixedMean))
            {
                continue;
            }
            double scaleMean = prior.SpreadPrior().ValueAt(priorDraw, priorMode, scenario.Counts);
            // Spread positions are the last spreadParameterCount entries of the effective matrix.
            int position = EffectiveCount - spreadParameterCount + spreadIndex;
            double variance = GetCovarianceMatrix(slot)[position, position];
            double sampleSize = zValue * zValue * variance / (scaleMean * scaleMean);
            // For a positive variance this equals its square root.
            double standardError = Math.Abs(variance / Math.Sqrt(variance));
            double rawSampleSize = sampleSize;
            // An infinite size, e.g. from a zero spread mean, counts as 0 for the sEstimate
            // maximum, but the raw value is still stored.
            if (double.IsInfinity(sampleSize))
            {
                sampleSize = 0.0;
            }
            // Mode 1 stores this prior draw's results and raises sEstimate to the largest finite
            // size. Mode 2 averages over the prior draw sampler's budget, and mode 3 sums with the
            // supplied draw weight. Any other mode throws.
            if (priorMode == 1)
            {
                duh[position] = rawSampleSize;
                dui[position] = standardError;
                if (sampleSize > sEstimate)
                {
                    sEstimate = sampleSize;
                }
            }
            else if (priorMode == 2)
            {
                duo[position] += rawSampleSize / spec.PriorDrawSampler.Budget;
                dup[position] += standardError / spec.PriorDrawSampler.Budget;
            }
            else
            {
                if (priorMode != 3)
                {
                    throw new ConfigurationException(StringTable.a(19147));
                }
                duo[position] += rawSampleSize * drawWeight;
                dup[position] += standardError * drawWeight;
            }
            spreadIndex++;
        }
    }

    protected override DataTable BuildResultTable(bool probabilities)
    {
        // Tabulates the draw-weighted probability or utility totals from the last evaluation: one
        // row per choice set, numbered from 1, and one column per alternative, each value rounded
        // to Options.Precision.
        int alternatives = AlternativeCount;
        EnsureUpdated(null);
        DataTable dataTable = (probabilities ? new DataTable(bf(StringTable.a(18741))) : new DataTable(bf(StringTable.a(18713))));
        dataTable.Columns.Add(new DataColumn(StringTable.a(18785), Type.GetType(StringTable.a(18800))));
        foreach (string attributeName in Scenario.Dimension.Alternatives)
        {
            dataTable.Columns.Add(new DataColumn(attributeName, Type.GetType(StringTable.a(18755))));
        }
        for (int i = 0; i < ChoiceSetCount; i++)
        {
            object[] row = new object[alternatives + 1];
            row[0] = i + 1;
            for (int j = 0; j < alternatives; j++)
            {
                double value;
                if (probabilities)
                {
                    value = probabilitySums[j, i];
                }
                else
                {
                    value = utilitySums[j, i];
                }
                value = Math.Round(value, Options.Precision);
                row[j + 1] = value;
            }
            dataTable.Rows.Add(row);
        }
        return dataTable;
    }

    public virtual string GetExportName() => DetailDescription + StringTable.a(18773);

    public virtual DataTable BuildMarginalTable()
    {
        // On the first call, sets accumulateMarginals and allocates the array before calling
        // j(null); later calls reuse the stored values without that call.
        if (marginalLikelihoods == null)
        {
            accumulateMarginals = true;
            marginalLikelihoods = new double[N, BlockCount];
            j(null);
        }
        DataTable dataTable = new DataTable(bf(StringTable.a(18877)));
        dataTable.Columns.Add(new DataColumn(StringTable.a(18838), Type.GetType(StringTable.a(18755))));
        dataTable.Columns.Add(new DataColumn(StringTable.a(18836), Type.GetType(StringTable.a(18755))));
        dataTable.Columns.Add(new DataColumn(StringTable.a(18926), Type.GetType(StringTable.a(18755))));
        // One row per respondent and block, both numbered from 1, holding the rounded marginal
        // likelihood.
        for (int i = 0; i < N; i++)
        {
            for (int j = 0; j < BlockCount; j++)
            {
                object[] values = new object[3]
                {
                    i + 1,
                    j + 1,
                    Math.Round(marginalLikelihoods[i, j], Options.Precision)
                };
                dataTable.Rows.Add(values);
            }
        }
        // Clearing the flag stops ordinary evaluations from writing into marginalLikelihoods.
        accumulateMarginals = false;
        return dataTable;
    }

    public string GetSummaryName() => DetailDescription + StringTable.a(18921);

    public DataTable BuildDetailedTable()
    {
        // Runs a fresh simulation with prior mode 1 and prior draw -1, then lists each respondent,
        // block, choice set of that block and alternative. Each row holds identifiers, the chosen
        // flag, every included prior's level and coefficient, the Gumbel error and the total
        // utility. Buffers are allocated for the simulation and released at the end.
        Scenario scenario = Scenario;
        DesignSpec spec = scenario.Dimension;
        List<Prior> priors = spec.Priors;
        DesignMatrix model = scenario.Model;
        int[] blocks = new int[ChoiceSetCount];
        for (int i = 0; i < ChoiceSetCount; i++)
        {
            blocks[i] = model.GetResponseValue(i);
        }
        AllocateBuffers();
        SimulateChoices(null, 1, -1);
        GumbelSampler sampler = CalculationCache;
        DataTable dataTable = new DataTable(bf(StringTable.a(18914)));
        DataColumn column = new DataColumn(StringTable.a(18938), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column);
        DataColumn column2 = new DataColumn(StringTable.a(18836), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column2);
        DataColumn column3 = new DataColumn(StringTable.a(18934), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column3);
        DataColumn column4 = new DataColumn(StringTable.a(18929), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column4);
        DataColumn column5 = new DataColumn(StringTable.a(18893), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column5);
        DataColumn column6 = new DataColumn(StringTable.a(18887), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column6);
        int parameterCount = 0;
        List<string> list = new List<string>();
        foreach (Prior item in priors)
        {
            // Included priors are those with an estimated mean, plus fixed-mean priors when
            // IncludeFixed is set; excluded priors still add to the utility below.
            if (!item.HasFixedMean || IncludeFixed)
            {
                parameterCount++;
                list.Add(item.Label(spec));
            }
        }
        foreach (string item2 in list)
        {
            dataTable.Columns.Add(new DataColumn(item2 + StringTable.a(18907), Type.GetType(StringTable.a(18755))));
        }
        foreach (string item3 in list)
        {
            dataTable.Columns.Add(new DataColumn(item3 + StringTable.a(18900), Type.GetType(StringTable.a(18755))));
        }
        DataColumn column7 = new DataColumn(StringTable.a(19759), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column7);
        DataColumn column8 = new DataColumn(StringTable.a(18478), Type.GetType(StringTable.a(18755)));
        dataTable.Columns.Add(column8);
        for (int j = 0; j < N; j++)
        {
            for (int k = 0; k < BlockCount; k++)
            {
                for (int l = 0; l < ChoiceSetCount; l++)
                {
                    int block = blocks[l];
                    if (block != k)
                    {
                        continue;
                    }
                    for (int m = 0; m < Alternatives; m++)
                    {
                        // Six identifier cells, two cells per included prior, then the error and
                        // the total utility.
                        object[] row = new object[6 + parameterCount + parameterCount + 2];
                        row[0] = (j + 1).ToString();
                        row[1] = (block + 1).ToString();
                        // Running respondent-block number: respondent index 2 with three blocks
                        // and block 1 gives 2·3 + 1 + 1 = 8.
                        row[2] = (j * BlockCount + block + 1).ToString();
                        row[3] = (l + 1).ToString();
                        row[4] = (m + 1).ToString();
                        row[5] = (chosen[m, l, j] ? StringTable.a(18470) : StringTable.a(18468));
                        List<double> levels = new List<double>();
                        List<double> values = new List<double>();
                        double utility = 0.0;
                        List<Ngene.Attribute> attributes = spec.Columns[m];
                        for (int n = 0; n < attributes.Count; n++)
                        {
                            Prior prior = priors[n];
                            if (!prior.HasFixedMean || IncludeFixed)
                            {
                                double value = 0.0;
                                double level = 0.0;
                                if (attributes[n] != null)
                                {
                                    value = GetSimulationValue(prior, j, block, -1, 1);
                                    if (IsRelative && value == 0.0)
                                    {
                                        value = ChoiceModelBase.dx;
                                    }
                                    level = attributeLevels[l, m, n];
                                    if (IsRelative)
                                    {
                                        level = cs(l, m, n, value);
                                    }
                                }
                                values.Add(value);
                                levels.Add(level);
                                if (IsRelative)
                                {
                                    utility -= value * level;
                                }
                                else
                                {
                                    utility += value * level;
                                }
                            }
                            else if (attributes[n] != null)
                            {
                                double value = GetSimulationValue(prior, j, block, -1, 1);
                                if (IsRelative)
                                {
                                    if (value == 0.0)
                                    {
                                        value = ChoiceModelBase.dx;
                                    }
                                    utility -= value * cs(l, m, n, value);
                                }
                                else
                                {
                                    utility += value * attributeLevels[l, m, n];
                                }
                            }
                        }
                        // The error and total are placed right after the last value column,
                        // counted from the number of collected levels.
                        for (int index = 0; index < levels.Count; index++)
                        {
                            row[6 + index] = levels[index];
                            row[6 + levels.Count + index] = Math.Round(values[index], Options.Precision);
                        }
                        utility += sampler.values[m, l, j];
                        row[6 + levels.Count + levels.Count] = Math.Round(sampler.values[m, l, j], Options.Precision);
                        row[6 + levels.Count + levels.Count + 1] = Math.Round(utility, Options.Precision);
                        dataTable.Rows.Add(row);
                    }
                }
            }
        }
        ReleaseBuffers();
        return dataTable;
    }

    protected override void AddResultColumns(DataTable table, bool includeHidden)
    {
        // Columns follow the matrix layout. Estimated means come first, with hidden ones only when
        // includeHidden is set. Then comes one spread column per random parameter, whose suffix
        // depends on the prior type.
        DesignSpec spec = BaseScenario.Dimension;
        List<Prior> priors = spec.Priors;
        foreach (Prior item in priors)
        {
            if (!item.IsHidden || includeHidden)
            {
                if (!item.HasFixedMean)
                {
                    table.Columns.Add(new DataColumn(item.Label(spec), Type.GetType(StringTable.a(18755))));
                }
            }
        }
        for (int i = 0; i < ParameterCount; i++)
        {
            if (!IsRandomParameter(i))
            {
                continue;
            }
            string text = "";
            Prior prior = priors[i];
            if (prior is GaussHermitePrior2)
            {
                text = prior.Label(spec) + StringTable.a(18466);
            }
            else if (prior is BlendedPrior)
            {
                text = prior.Label(spec) + StringTable.a(18488);
            }
            table.Columns.Add(new DataColumn(text, Type.GetType(StringTable.a(18755))));
        }
    }

    protected override List<string> GetColumnNames(bool includeHidden)
    {
        // Returns the same names in the same order as AddResultColumns, as plain strings for the
        // summary rows.
        List<string> list = new List<string>();
        foreach (Prior item in BaseScenario.Dimension.Priors)
        {
            if (!item.IsHidden || includeHidden)
            {
                if (!item.HasFixedMean)
                {
                    list.Add(item.Label(BaseScenario.Dimension));
                }
            }
        }
        for (int i = 0; i < ParameterCount; i++)
        {
            if (!IsRandomParameter(i))
            {
                continue;
            }
            string str = "";
            Prior prior = BaseScenario.Dimension.Priors[i];
            if (prior is GaussHermitePrior2)
            {
                str = prior.Label(BaseScenario.Dimension) + StringTable.a(18466);
            }
            else if (prior is BlendedPrior)
            {
                str = prior.Label(BaseScenario.Dimension) + StringTable.a(18488);
            }
            list.Add(str);
        }
        return list;
    }

    protected override void BuildSummaryRows(bool detailed, List<List<string>> rows)
    {
        // Builds four rows: column names (hidden ones included when the cache option is off),
        // prior means followed by spread means, sample sizes from duh, and standard errors from
        // dui. Values equal to double.MaxValue or infinity print as a fixed string-table entry,
        // and others are rounded to Options.Precision.
        List<Prior> priors = Scenario.Dimension.Priors;
        List<string> list = new List<string>();
        list.Add(StringTable.a(18480));
        foreach (string item in GetColumnNames(!Options.UseCache))
        {
            list.Add(item);
        }
        rows.Add(list);
        List<string> list2 = new List<string>();
        list2.Add(StringTable.a(18442));
        foreach (Prior item2 in priors)
        {
            if ((!item2.IsHidden || !Options.UseCache) && !item2.HasFixedMean)
            {
                list2.Add(item2.Mean.ToString());
            }
        }
        for (int i = 0; i < ParameterCount; i++)
        {
            if (IsRandomParameter(i))
            {
                Prior prior = priors[i];
                list2.Add(prior.SpreadPrior().Mean.ToString());
            }
        }
        rows.Add(list2);
        List<string> list3 = new List<string>();
        list3.Add(StringTable.a(18456));
        for (int j = 0; j < duh.Length; j++)
        {
            double value = duh[j];
            if (value == double.MaxValue || double.IsInfinity(value))
            {
                list3.Add(StringTable.a(18539));
            }
            else
            {
                value = Math.Round(value, Options.Precision);
                list3.Add(value.ToString());
            }
        }
        rows.Add(list3);
        List<string> list4 = new List<string>();
        list4.Add(StringTable.a(18529));
        for (int k = 0; k < dui.Length; k++)
        {
            double value2 = dui[k];
            if (value2 == double.MaxValue || double.IsInfinity(value2))
            {
                list4.Add(StringTable.a(18539));
            }
            else
            {
                value2 = Math.Round(value2, Options.Precision);
                list4.Add(value2.ToString());
            }
        }
        rows.Add(list4);
    }

    /// <summary>
    /// Receives percentages from the draw loop of TryEvaluate, from 0 up to but not including 100.
    /// </summary>
    protected void ReportProgress(int percent)
    {
    }
}
