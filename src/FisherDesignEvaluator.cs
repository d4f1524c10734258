/*
 * Builds and inverts the Fisher information matrix of a logit choice design, optionally averaging
 * over parameter draws and adding a spread column for each active random prior, then turns the
 * result into per-parameter statistics and report tables. Initialize lays out the matrix columns:
 * one per prior without a fixed mean, then one per active prior, storing each prior's position in
 * parameterIndex and activeIndex. TryEvaluate allocates working buffers and, for every draw, runs
 * ComputeGradient, ComputeSoftmaxProbabilities, ComputeScores, ComputeSecondDerivatives and
 * Accumulate in that order, since each step reads arrays the previous one filled.
 * FillInformationMatrix then converts the draw-weighted sums into matrix entries before inversion.
 * An aggregate evaluator instead sums its children's matrices weighted by layer proportions and
 * reads its flags and counts from its first child.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MathNet.Numerics.LinearAlgebra;
using Ngene;

public class FisherDesignEvaluator : ChoiceModelBase
{
    private bool averageMode;

    private bool pairedMode;

    /// <summary>
    /// Number of priors with a fixed mean, counted in Initialize; these priors get no mean column.
    /// </summary>
    protected int fixedCount = 0;

    /// <summary>
    /// One flag per prior, true when the prior adds a spread column after the mean columns;
    /// Initialize sets the rule.
    /// </summary>
    protected bool[] isActive;

    protected int activeCount = 0;

    /// <summary>
    /// Per prior, its position among active priors, or -1; an active prior's spread row and column
    /// is freeCount plus this value.
    /// </summary>
    protected int[] activeIndex;

    /// <summary>
    /// Per prior, its position among priors without a fixed mean, or -1 for fixed-mean priors,
    /// whose mean terms AddInformationTerm drops.
    /// </summary>
    protected int[] parameterIndex;

    /// <summary>
    /// Indexed [prior, alternative, situation]: attribute value (or the cs value in relative mode)
    /// times the choice probability for the current draw.
    /// </summary>
    protected double[,,] gradientCube;

    /// <summary>
    /// Indexed [prior, situation]: gradientCube summed over alternatives, the probability-weighted
    /// average attribute value.
    /// </summary>
    protected double[,] sumMatrix;

    /// <summary>
    /// Indexed [prior, alternative, situation]: derivative of each choice probability with respect
    /// to the prior's coefficient for the current draw.
    /// </summary>
    protected double[,,] jacobianCube;

    /// <summary>
    /// Indexed [first, second, alternative, situation]: the first prior's attribute value times
    /// jacobianCube of the second.
    /// </summary>
    protected double[,,,] productCube;

    /// <summary>
    /// Indexed [first, second, situation]: productCube summed over alternatives.
    /// </summary>
    protected double[,,] tensorSum;

    /// <summary>
    /// Indexed [first, second, alternative, situation]: second derivative of each choice
    /// probability for the current draw.
    /// </summary>
    protected double[,,,] hessianBlock;

    /// <summary>
    /// Indexed [alternative, situation]: draw-weighted sum of utilities; Initialize allocates it
    /// and ReleaseBuffers keeps it for BuildResultTable.
    /// </summary>
    protected double[,] meanGradient;

    /// <summary>
    /// Indexed [alternative, situation]: draw-weighted sum of choice probabilities, the simulated
    /// probability that AddInformationTerm divides by; the Fisher matrix itself is the Matrix
    /// passed to FillInformationMatrix.
    /// </summary>
    protected double[,] informationMatrix;

    /// <summary>
    /// Indexed [prior, order, alternative, situation]: draw-weighted probability derivatives for
    /// the prior's mean column (order 0) and spread column (order 1).
    /// </summary>
    protected double[,,,] derivativeTensor;

    /// <summary>
    /// Indexed [first, second, firstOrder, secondOrder, alternative, situation]: draw-weighted
    /// second derivatives, using the same order convention as derivativeTensor.
    /// </summary>
    protected double[,,,,,] hessianTensor;

    protected bool isSolved = false;

    /// <summary>
    /// Counts hidden priors without a fixed mean, plus hidden active spread columns when
    /// Options.UseCache is set; EffectiveCount subtracts it only under UseCache.
    /// </summary>
    private int excludedCount;

    /// <summary>
    /// Appends one StringTable entry for each of AverageMode, PairedMode and IsRelative that is
    /// set, in that order.
    /// </summary>
    public override string Description
    {
        get
        {
            string code = "";
            if (AverageMode)
            {
                code += StringTable.a(19197);
            }

            if (PairedMode)
            {
                code += StringTable.a(19194);
            }

            if (IsRelative)
            {
                code += StringTable.a(19184);
            }

            return code;
        }
    }

    /// <summary>
    /// Example: AverageMode on and PairedMode off give 7, or 15 when IsRelative is also set; both
    /// flags off and IsRelative off give 1.
    /// </summary>
    public override int Code
    {
        get
        {
            // Codes 14 to 17 mirror 1, 7, 8 and 9 for the IsRelative variant.
            if (IsRelative)
            {
                if (AverageMode && PairedMode)
                    return 17;
                if (AverageMode)
                    return 15;
                if (PairedMode)
                    return 16;
                return 14;
            }

            if (AverageMode && PairedMode)
                return 9;
            if (AverageMode)
                return 7;
            if (PairedMode)
                return 8;
            return 1;
        }
    }

    /// <summary>
    /// On an aggregate the getter returns the first child's flag, so the local field is ignored
    /// there; FirstChild must be a FisherDesignEvaluator or the cast throws.
    /// </summary>
    public bool AverageMode
    {
        get
        {
            if (IsAggregate)
            {
                return ((FisherDesignEvaluator)FirstChild).AverageMode;
            }

            return averageMode;
        }

        set
        { averageMode = value; }
    }

    /// <summary>
    /// Follows the same delegation to the first child as AverageMode.
    /// </summary>
    public bool PairedMode
    {
        get
        {
            if (IsAggregate)
            {
                return ((FisherDesignEvaluator)FirstChild).PairedMode;
            }

            return pairedMode;
        }

        set
        { pairedMode = value; }
    }

    /// <summary>
    /// Aggregates answer from their first child, so all children are expected to share one column
    /// layout.
    /// </summary>
    public bool IsActive(int index)
    {
        if (IsAggregate)
        {
            return ((FisherDesignEvaluator)FirstChild).IsActive(index);
        }

        return this.isActive[index];
    }

    /// <summary>
    /// Taken from BaseScenario, while loops index Scenario.Dimension.Priors; arrays sized by this
    /// count assume both lists have the same length.
    /// </summary>
    protected int priorCount
    {
        get
        {
            return BaseScenario.Dimension.Priors.Count;
        }
    }

    protected int activeOutputCount { get { return activeCount; } }

    /// <summary>
    /// Alternatives per choice situation; the "point" dimension of every buffer.
    /// </summary>
    protected int pointCount => BaseScenario.Dimension.AlternativeCount;

    /// <summary>
    /// Number of choice situations; the "respondent" dimension of every buffer.
    /// </summary>
    protected int sampleSize => ChoiceSituationCount;

    public override int Size
    {
        get
        {
            return this.EffectiveCount;
        }
    }

    /// <summary>
    /// All matrix columns, means of free priors plus active spreads, without removing hidden ones.
    /// </summary>
    public override int TotalCount
    {
        get
        {
            if (IsAggregate)
            {
                return ((FisherDesignEvaluator)FirstChild).TotalCount;
            }

            return this.freeCount + this.activeOutputCount;
        }
    }

    /// <summary>
    /// Equals the number of true entries Initialize puts in dtw. Example under UseCache: 4 free
    /// priors with 1 hidden and 2 active, none hidden, give 4 + 2 − 1 = 5.
    /// </summary>
    public override int EffectiveCount
    {
        get
        {
            if (IsAggregate)
            {
                return ((FisherDesignEvaluator)FirstChild).EffectiveCount;
            }
            if (Options.UseCache)
            {
                return freeCount + activeOutputCount - excludedCount;
            }

            return freeCount + activeOutputCount;
        }
    }

    /// <summary>
    /// Holds 1 until Initialize recounts it as the number of priors without a fixed mean.
    /// </summary>
    protected int freeCount = 1;

    /// <summary>
    /// Both mode flags are set before Initialize because it reads them to choose the active priors;
    /// Initialize run first would lay out columns from the default false flags.
    /// </summary>
    public FisherDesignEvaluator(Scenario scenario, bool useAverage, bool usePaired)
        : base(scenario)
    {
        Scenario = scenario;
        IsAggregate = false;
        AverageMode = useAverage;
        PairedMode = usePaired;
        Initialize();
    }

    /// <summary>
    /// Aggregate form: no column layout is built here, because the counting properties and flags
    /// defer to the first child.
    /// </summary>
    public FisherDesignEvaluator(Layer layer, List<ChoiceModelBase> children) : base(layer, children)
    {
    }

    /// <summary>
    /// MemberwiseClone leaves every array shared, so each non-null work buffer is copied with
    /// Array.Clone, which copies the double values; isActive, activeIndex, parameterIndex and the
    /// dtw and du* arrays stay shared with the source.
    /// </summary>
    public FisherDesignEvaluator CloneWithContext(Scenario scenario)
    {
        FisherDesignEvaluator clone = this.MemberwiseClone() as FisherDesignEvaluator;
        clone.Scenario = scenario;
        e(clone);
        if (this.gradientCube != null)
        {
            clone.gradientCube = (double[,,])this.gradientCube.Clone();
        }

        if (this.sumMatrix != null)
        {
            clone.sumMatrix = (double[,])this.sumMatrix.Clone();
        }

        if (this.jacobianCube != null)
        {
            clone.jacobianCube = (double[,,])this.jacobianCube.Clone();
        }

        if (this.productCube != null)
        {
            clone.productCube = (double[,,,])this.productCube.Clone();
        }

        if (this.tensorSum != null)
        {
            clone.tensorSum = (double[,,])this.tensorSum.Clone();
        }

        if (this.hessianBlock != null)
        {
            clone.hessianBlock = (double[,,,])this.hessianBlock.Clone();
        }

        if (this.meanGradient != null)
        {
            clone.meanGradient = (double[,])this.meanGradient.Clone();
        }

        if (this.informationMatrix != null)
        {
            clone.informationMatrix = (double[,])this.informationMatrix.Clone();
        }

        if (this.derivativeTensor != null)
        {
            clone.derivativeTensor = (double[,,,])this.derivativeTensor.Clone();
        }

        if (this.hessianTensor != null)
        {
            clone.hessianTensor = (double[,,,,,])this.hessianTensor.Clone();
        }

        return clone;
    }

    /// <summary>
    /// Shares every array with the source, including meanGradient and informationMatrix, so
    /// evaluations on either object write into the same buffers.
    /// </summary>
    public FisherDesignEvaluator CloneWithData(Layer layer)
    {
        FisherDesignEvaluator clone = this.MemberwiseClone() as FisherDesignEvaluator;
        clone.OwnerLayer = layer;
        e(clone);
        return clone;
    }

    /// <summary>
    /// Counts the priors, assigns each a matrix position and records one dtw flag per column in
    /// column order: first all priors without a fixed mean, then all active priors.
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        if (!IsAggregate)
        {
            // These two persist across evaluations, unlike the buffers from AllocateBuffers, which
            // is why ClearAccumulators has to zero them.
            this.meanGradient = new double[pointCount, sampleSize];
            this.informationMatrix = new double[pointCount, sampleSize];
            this.parameterIndex = new int[priorCount];
            this.freeCount = 0;
            this.fixedCount = 0;
            this.dtw.Clear();
            DesignSpec spec = this.Scenario.Dimension;
            bool excludeFlagged = Options.UseCache;
            for (int index = 0; index < priorCount; index++)
            {
                Prior prior = spec.Priors[index];
                // A hidden prior gets a false flag under UseCache, and a fixed-mean prior gets no
                // flag because it has no mean column.
                if (prior.IsHidden && excludeFlagged)
                {
                    if (!prior.HasFixedMean)
                    {
                        dtw.Add(false);
                    }
                }
                else if (!prior.HasFixedMean)
                {
                    this.dtw.Add(true);
                }

                // Example with three priors where only prior 1 has a fixed mean: parameterIndex
                // becomes [0, -1, 1] and freeCount 2.
                if (prior.HasFixedMean)
                {
                    parameterIndex[index] = -1;
                    fixedCount++;
                }
                else
                {
                    parameterIndex[index] = this.freeCount;
                    this.freeCount++;
                }
            }

            this.isActive = new bool[priorCount];
            this.activeIndex = new int[priorCount];
            activeCount = 0;
            excludedCount = 0;
            for (int index = 0; index < priorCount; index++)
            {
                Prior prior = spec.Priors[index];
                // Counted whatever UseCache is; EffectiveCount ignores it unless UseCache is set.
                if (prior.IsHidden && !prior.HasFixedMean)
                {
                    this.excludedCount++;
                }

                GaussHermitePrior2 gaussPrior = prior as GaussHermitePrior2;
                BlendedPrior blendedPrior = prior as BlendedPrior;
                // Only GaussHermitePrior2 and BlendedPrior priors can be active: free ones when
                // AverageMode is on, fixed-mean ones when PairedMode is on.
                bool activeFree = (gaussPrior != null || blendedPrior != null) && AverageMode && !prior.HasFixedMean;
                bool activeFixed = (gaussPrior != null || blendedPrior != null) && PairedMode && prior.HasFixedMean;
                if (activeFree || activeFixed)
                {
                    this.isActive[index] = true;
                    // Continuing the example, if priors 1 and 2 are both active, activeIndex
                    // becomes [-1, 0, 1], so their spread columns are 2 and 3.
                    activeIndex[index] = this.activeCount;
                    this.activeCount++;
                    // Since activeFixed already implies a fixed mean, this excludes a hidden
                    // spread column only when the prior is active through AverageMode; paired
                    // fixed-mean spreads stay in.
                    if (prior.IsHidden && excludeFlagged && !(activeFixed && prior.HasFixedMean))
                    {
                        dtw.Add(false);
                        this.excludedCount++;
                    }
                    else
                    {
                        this.dtw.Add(true);
                    }
                }
                else
                {
                    isActive[index] = false;
                    activeIndex[index] = -1;
                }
            }

            h();
            // The four per-column result arrays are sized to EffectiveCount, one entry per column
            // kept after exclusion.
            this.duh = new double[EffectiveCount];
            this.duo = new double[EffectiveCount];
            this.dui = new double[EffectiveCount];
            this.dup = new double[EffectiveCount];
        }
    }

    /// <summary>
    /// Allocates per-evaluation buffers. productCube and hessianBlock each hold P²·J·N doubles and
    /// hessianTensor four times that; with 10 priors, 3 alternatives and 24 situations
    /// hessianTensor alone holds 28,800 doubles.
    /// </summary>
    protected void AllocateBuffers()
    {

        if (!IsAggregate)
        {
            this.gradientCube = new double[priorCount, pointCount, sampleSize];
            this.sumMatrix = new double[priorCount, sampleSize];
            this.jacobianCube = new double[priorCount, pointCount, sampleSize];
            this.productCube = new double[priorCount, priorCount, pointCount, sampleSize];
            this.tensorSum = new double[priorCount, priorCount, sampleSize];
            this.hessianBlock = new double[priorCount, priorCount, pointCount, sampleSize];
            this.derivativeTensor = new double[priorCount, 2, pointCount, sampleSize];
            this.hessianTensor = new double[priorCount, priorCount, 2, 2, pointCount, sampleSize];
        }
    }

    /// <summary>
    /// Drops the per-evaluation buffers after an evaluation; meanGradient and informationMatrix are
    /// kept because BuildResultTable reads them.
    /// </summary>
    protected void ReleaseBuffers()
    {
        if (!IsAggregate)
        {
            this.gradientCube = null;
            this.sumMatrix = null;
            this.jacobianCube = null;
            this.productCube = null;
            this.tensorSum = null;
            this.hessianBlock = null;
            this.derivativeTensor = null;
            this.hessianTensor = null;
        }
    }

    /// <summary>
    /// Returns false and calls Invalidate on any failure: no matrix for the slot, cancellation, a
    /// ConfigurationException, a listed MathNet failure or null reference in inversion, a true
    /// result from al, or a negative variance. On success the covariance is stored through ba.
    /// </summary>
    public override bool TryEvaluate(int mode, int index, bool propagate, int slot, CancelCheck cancel)
    {
        Matrix<double> information = GetInformationMatrix(slot);

        try
        {
            if (information == null)
            {
                Invalidate();
                return false;
            }

            // The slot's matrix is reused, so it is zeroed before the terms are added into it with
            // +=.
            information.Clear();
            if (!IsAggregate)
            {
                AllocateBuffers();
                ClearAccumulators();
                ak();
                // Per draw, utilities feed the probabilities, which feed the first derivatives,
                // then the second derivatives, and Accumulate adds this draw's weighted share;
                // changing the order would read stale arrays.
                for (int draw = 0; draw < Scenario.Dimension.Draws.Count; draw++)
                {
                    // Cancellation returns at once, before ReleaseBuffers and before the matrix is
                    // stored.
                    if (cancel != null && cancel())
                    {
                        return false;
                    }

                    ComputeGradient(index, mode, draw);
                    ComputeSoftmaxProbabilities(index, mode);
                    ComputeScores(index, mode, draw);
                    ComputeSecondDerivatives(index, mode, draw);
                    Accumulate(draw, mode, index);
                }

                // FillInformationMatrix runs only after every draw is accumulated, since each
                // entry divides by the summed probabilities.
                FillInformationMatrix(ref information);
                ApplyBoundary(information);
                if (Options.RepeatHeader)
                {
                    am(information);
                }

                az(slot, information);
                ReleaseBuffers();
            }
            else
            {
                int position = 0;
                foreach (ChoiceModelBase child in this.Children)
                {
                    child.TryEvaluate(mode, index, !IsAggregate, slot, cancel);
                    // Each child's matrix is scaled by its layer proportion; with proportions 0.3
                    // and 0.7 the result is 0.3·M1 + 0.7·M2.
                    information += child.GetInformationMatrix(slot) * OwnerLayer.Proportion(position);
                    child.Refresh();
                    position++;
                }

                az(slot, information);
            }
        }
        catch (ConfigurationException)
        {
            Invalidate();
            return false;
        }

        Matrix<double> covariance;
        try
        {
            // Invert takes the matrix by ref, so the information used below is whatever Invert
            // leaves in it.
            covariance = Invert(ref information);
        }
        catch (Exception ex) when (ex is MathNet.Numerics.NonConvergenceException || ex is MathNet.Numerics.InvalidParameterException || ex is MathNet.Numerics.MemoryAllocationException || ex is MathNet.Numerics.NativeInterfaceException || ex is MathNet.Numerics.NumericalBreakdownException || ex is MathNet.Numerics.SingularUMatrixException)
        {
            Invalidate();
            return false;
        }
        catch (NullReferenceException)
        {
            Invalidate();
            return false;
        }

        if (al(information, covariance))
        {
            Invalidate();
            return false;
        }

        // After reduction only the EffectiveCount kept columns remain, and a negative variance on
        // any diagonal rejects the design.
        ReduceToIncluded(ref covariance);
        for (int diagonal = 0; diagonal < EffectiveCount; diagonal++)
        {
            if (covariance[diagonal, diagonal] < 0)
            {
                Invalidate();
                return false;
            }
        }

        ba(slot, covariance);
        // Only slot 2 adds into informationAverage, scaled by DrawWeight(index) when
        // UsesWeightedDraws is set.
        if (slot == 2)
        {
            this.informationAverage = this.informationAverage + (UsesWeightedDraws ? information * DrawWeight(index) : information);
        }

        return true;
    }

    /// <summary>
    /// Zeroes the whole row and column of each estimable prior flagged ZeroInformation, including
    /// the diagonal. The position advances only on priors IsEstimable accepts, first over all
    /// priors, then over the active ones, so spread positions continue where the mean positions
    /// stop.
    /// </summary>
    protected override void ApplyBoundary(Matrix<double> matrix)
    {
        int size = matrix.ColumnCount;
        int position = 0;
        List<Prior> priors = Scenario.Dimension.Priors;
        int count = priorCount;
        foreach (Prior prior in priors)
        {
            if (IsEstimable(prior))
            {
                if (prior.ZeroInformation)
                {
                    for (int column = 0; column < size; column++)
                    {
                        matrix[column, position] = 0;
                        matrix[position, column] = 0;
                    }
                }

                position++;
            }
        }

        for (int index = 0; index < count; index++)
        {
            if (IsActive(index))
            {
                Prior prior = BaseScenario.Dimension.Priors[index];
                if (IsEstimable(prior))
                {
                    if (prior.ZeroInformation)
                    {
                        for (int column = 0; column < size; column++)
                        {
                            matrix[column, position] = 0;
                            matrix[position, column] = 0;
                        }
                    }

                    position++;
                }
            }
        }
    }

    /// <summary>
    /// Zeroes the accumulated sums for each included situation so draws of a new evaluation do not
    /// add onto the previous one; the per-draw buffers need no clearing because every draw
    /// overwrites them.
    /// </summary>
    private void ClearAccumulators()
    {
        int respondents = this.sampleSize;
        int points = this.pointCount;
        int priors = this.priorCount;

        if (!IsAggregate)
        {
            for (int respondent = 0; respondent < respondents; respondent++)
            {
                if (this.IsIncluded(respondent))
                {
                    for (int point = 0; point < points; point++)
                    {
                        this.meanGradient[point, respondent] = 0;
                        this.informationMatrix[point, respondent] = 0;
                        for (int first = 0; first < priors; first++)
                        {
                            derivativeTensor[first, 0, point, respondent] = 0;
                            derivativeTensor[first, 1, point, respondent] = 0;
                            for (int second = 0; second < priors; second++)
                            {
                                for (int firstOrder = 0; firstOrder < 2; firstOrder++)
                                {
                                    for (int secondOrder = 0; secondOrder < 2; secondOrder++)
                                    {
                                        hessianTensor[first, second, firstOrder, secondOrder, point, respondent] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true for every situation, so each IsIncluded check lets all situations through.
    /// </summary>
    public bool IsIncluded(int respondent)
    {
        return true;
    }

    /// <summary>
    /// Writes each alternative's utility into utilities: the sum over attribute slots of
    /// coefficient times attribute level. Attribute slot k of an alternative pairs with prior k,
    /// and null slots add nothing.
    /// </summary>
    protected virtual void ComputeGradient(int index, int mode, int draw)
    {
        Scenario scenario = Scenario;
        DesignSpec spec = scenario.Dimension;
        int alternativeCount = spec.Alternatives.Count;
        for (int respondent = 0; respondent < ChoiceSituationCount; respondent++)
        {
            for (int alternative = 0; alternative < alternativeCount; alternative++)
            {
                double utility = 0;
                List<Ngene.Attribute> attributes = spec.Columns[alternative];
                for (int attributeIndex = 0; attributeIndex < attributes.Count; attributeIndex++)
                {
                    if (attributes[attributeIndex] != null)
                    {
                        Prior prior = spec.Priors[attributeIndex];
                        double value = EvaluatePrior(prior, draw, index, mode);
                        // In relative mode a zero coefficient is replaced by dx before calling cs,
                        // and the product is subtracted instead of added.
                        if (IsRelative)
                        {
                            if (value == 0)
                            {
                                value = ChoiceModelBase.dx;
                            }

                            double covariance = cs(respondent, alternative, attributeIndex, value);
                            utility -= value * covariance;
                        }
                        else
                        {
                            utility += value * attributeLevels[respondent, alternative, attributeIndex];
                        }
                    }
                }

                utilities[respondent, alternative] = utility;
            }
        }
    }

    /// <summary>
    /// Fixed-mean priors, and all priors when AverageMode is on, take a draw-dependent value from
    /// ParameterValue; otherwise ValueAt returns the same value for every draw.
    /// </summary>
    protected double EvaluatePrior(Prior prior, int draw, int index, int mode)
    {
        if (prior.HasFixedMean)
        {
            return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, index, mode, Scenario.Counts);
        }

        if (AverageMode)
        {
            return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, index, mode, Scenario.Counts);
        }

        return prior.ValueAt(index, mode, Scenario.Counts);
    }

    /// <summary>
    /// Computes, per situation, the logit derivative ∂P_j/∂β_a = P_j·(x_ja − Σ_k P_k·x_ka).
    /// Example: two alternatives with x = 1 and 0 and probabilities 0.7 and 0.3 give sumMatrix 0.7
    /// and jacobians 0.21 and −0.21, which sum to zero.
    /// </summary>
    private void ComputeScores(int index, int mode, int draw)
    {
        int respondents = sampleSize;
        int points = pointCount;
        int priors = priorCount;
        DesignSpec spec = Scenario.Dimension;
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int parameter = 0; parameter < priors; parameter++)
                    {
                        // Relative mode recomputes the prior value and the cs term for every cell,
                        // with the same zero-to-dx substitution as ComputeGradient.
                        if (IsRelative)
                        {
                            Prior prior = spec.Priors[parameter];
                            double value = EvaluatePrior(prior, draw, index, mode);
                            if (value == 0)
                            {
                                value = ChoiceModelBase.dx;
                            }

                            double covariance = cs(respondent, point, parameter, value);
                            gradientCube[parameter, point, respondent] = covariance * probabilities[respondent, point];
                        }
                        else
                        {
                            gradientCube[parameter, point, respondent] = attributeLevels[respondent, point, parameter] * probabilities[respondent, point];
                        }
                    }
                }
            }
        }

        // The alternative sum must be complete before the next loop subtracts it from each
        // alternative's value.
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int parameter = 0; parameter < priors; parameter++)
                {
                    double sum = 0d;
                    for (int point = 0; point < points; point++)
                    {
                        sum += gradientCube[parameter, point, respondent];
                    }

                    sumMatrix[parameter, respondent] = sum;
                }
            }
        }

        // Relative mode uses the cs value in place of the attribute level, as in the first loop.
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int parameter = 0; parameter < priors; parameter++)
                    {
                        if (IsRelative)
                        {
                            Prior prior = spec.Priors[parameter];
                            double value = EvaluatePrior(prior, draw, index, mode);
                            if (value == 0)
                            {
                                value = ChoiceModelBase.dx;
                            }

                            double covariance = cs(respondent, point, parameter, value);
                            jacobianCube[parameter, point, respondent] = probabilities[respondent, point] * (covariance - sumMatrix[parameter, respondent]);
                        }
                        else
                        {
                            jacobianCube[parameter, point, respondent] = probabilities[respondent, point] * (attributeLevels[respondent, point, parameter] - sumMatrix[parameter, respondent]);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds second derivatives of the probabilities from jacobianCube. Continuing the
    /// ComputeScores example with one prior: productCube is 0.21 and 0, tensorSum 0.21, and
    /// hessianBlock is 0.0441/0.7 − 0.7·0.21 = −0.084 for the first alternative and 0.084 for the
    /// second.
    /// </summary>
    private void ComputeSecondDerivatives(int index, int mode, int draw)
    {
        int respondents = sampleSize;
        int points = pointCount;
        int priors = priorCount;
        DesignSpec spec = Scenario.Dimension;
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int first = 0; first < priors; first++)
                    {
                        for (int second = 0; second < priors; second++)
                        {
                            // Only the first prior's value passes through cs here; the second
                            // prior enters through jacobianCube.
                            if (IsRelative)
                            {
                                Prior prior = spec.Priors[first];
                                double value = EvaluatePrior(prior, draw, index, mode);
                                if (value == 0)
                                {
                                    value = ChoiceModelBase.dx;
                                }

                                double covariance = cs(respondent, point, first, value);
                                productCube[first, second, point, respondent] = jacobianCube[second, point, respondent] * covariance;
                            }
                            else
                            {
                                productCube[first, second, point, respondent] = jacobianCube[second, point, respondent] * attributeLevels[respondent, point, first];
                            }
                        }
                    }
                }
            }
        }

        // The full sum over alternatives is needed before any hessianBlock entry can be formed.
        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int first = 0; first < priors; first++)
                {
                    for (int second = 0; second < priors; second++)
                    {
                        double sum = 0d;
                        for (int point = 0; point < points; point++)
                        {
                            sum += productCube[first, second, point, respondent];
                        }

                        tensorSum[first, second, respondent] = sum;
                    }
                }
            }
        }

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int first = 0; first < priors; first++)
                    {
                        for (int second = 0; second < priors; second++)
                        {
                            // Second derivative of the probability: P⁻¹·(∂P/∂a)(∂P/∂b) − P·Σ_j
                            // x_ja·∂P_j/∂b. The probability must be nonzero or this divides by zero.
                            double value = (1 / probabilities[respondent, point]) * jacobianCube[first, point, respondent] * jacobianCube[second, point, respondent] - probabilities[respondent, point] * tensorSum[first, second, respondent];
                            hessianBlock[first, second, point, respondent] = value;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds this draw's weighted contribution to every running sum. With 100 equally weighted draws
    /// each adds 0.01 of its value, so after all draws the sums are averages over draws.
    /// </summary>
    private void Accumulate(int draw, int mode, int index)
    {
        double weight = GetDrawWeight(draw);

        int drawType = Scenario.Dimension.Draws.Kind;
        int respondents = sampleSize;
        int points = pointCount;
        int priors = priorCount;
        DesignSpec spec = Scenario.Dimension;

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    meanGradient[point, respondent] += utilities[respondent, point] * weight;
                }
            }
        }

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    informationMatrix[point, respondent] += probabilities[respondent, point] * weight;
                }
            }
        }

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int parameter = 0; parameter < priors; parameter++)
                    {
                        Prior prior = spec.Priors[parameter];
                        // The factor from ParameterDerivative with selector 1 scales the
                        // derivative into the mean slot; only active priors also get a spread slot
                        // from selector 2.
                        double meanBasis = prior.ParameterDerivative(1, draw, drawType, index, mode);
                        derivativeTensor[parameter, 0, point, respondent] += jacobianCube[parameter, point, respondent] * meanBasis * weight;
                        if (IsActive(parameter))
                        {
                            double spreadBasis = prior.ParameterDerivative(2, draw, drawType, index, mode);
                            derivativeTensor[parameter, 1, point, respondent] += jacobianCube[parameter, point, respondent] * spreadBasis * weight;
                        }
                    }
                }
            }
        }

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            if (IsIncluded(respondent))
            {
                for (int point = 0; point < points; point++)
                {
                    for (int first = 0; first < priors; first++)
                    {
                        for (int second = 0; second < priors; second++)
                        {
                            Prior firstPrior = spec.Priors[first];
                            Prior secondPrior = spec.Priors[second];
                            double term = hessianBlock[first, second, point, respondent] * weight;
                            // Each prior contributes a chain-rule factor per order only when
                            // active; an inactive prior contributes no factor and fills only order
                            // slot 0.
                            if (IsActive(first))
                            {
                                double firstMean = firstPrior.ParameterDerivative(1, draw, drawType, index, mode);
                                double firstSpread = firstPrior.ParameterDerivative(2, draw, drawType, index, mode);
                                if (IsActive(second))
                                {
                                    double secondMean = secondPrior.ParameterDerivative(1, draw, drawType, index, mode);
                                    double secondSpread = secondPrior.ParameterDerivative(2, draw, drawType, index, mode);
                                    hessianTensor[first, second, 0, 0, point, respondent] += term * firstMean * secondMean;
                                    hessianTensor[first, second, 0, 1, point, respondent] += term * firstMean * secondSpread;
                                    hessianTensor[first, second, 1, 0, point, respondent] += term * firstSpread * secondMean;
                                    hessianTensor[first, second, 1, 1, point, respondent] += term * firstSpread * secondSpread;
                                }
                                else
                                {
                                    hessianTensor[first, second, 0, 0, point, respondent] += term * firstMean;
                                    hessianTensor[first, second, 1, 0, point, respondent] += term * firstSpread;
                                }
                            }
                            else if (IsActive(second))
                            {
                                double secondMean = secondPrior.ParameterDerivative(1, draw, drawType, index, mode);
                                double secondSpread = secondPrior.ParameterDerivative(2, draw, drawType, index, mode);
                                hessianTensor[first, second, 0, 0, point, respondent] += term * secondMean;
                                hessianTensor[first, second, 0, 1, point, respondent] += term * secondSpread;
                            }
                            else
                            {
                                hessianTensor[first, second, 0, 0, point, respondent] += term;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draw kind 3 weights each draw by ComputeWeightProduct; any other kind weights all draws
    /// equally, e.g. 0.005 each for 200 draws.
    /// </summary>
    private double GetDrawWeight(int draw)
    {
        if (Scenario.Dimension.Draws.Kind == 3)
        {
            return ComputeWeightProduct(draw);
        }

        return 1d / Scenario.Dimension.Draws.Count;
    }

    /// <summary>
    /// Multiplies the ParameterWeight of every prior for this draw, passing draw + 1 rather than
    /// the zero-based loop index.
    /// </summary>
    protected virtual double ComputeWeightProduct(int draw)
    {
        List<Prior> priors = Scenario.Dimension.Priors;
        double product = 1d;
        foreach (Prior prior in priors)
        {
            double probability = prior.ParameterWeight(draw + 1);
            product *= probability;
        }

        return product;
    }

    /// <summary>
    /// Visits every pair of priors and every order combination the active flags allow: mean–mean
    /// always, mean–spread when the second prior is active, spread–mean and spread–spread when the
    /// first is.
    /// </summary>
    private void FillInformationMatrix(ref Matrix<double> matrix)
    {
        int count = this.priorCount;
        int first;
        int second;
        for (first = 0; first < count; first++)
        {
            for (second = 0; second < count; second++)
            {
                AddInformationTerm(first, second, 1, 1, ref matrix);
                if (IsActive(second))
                {
                    AddInformationTerm(first, second, 1, 2, ref matrix);
                }

                if (IsActive(first))
                {
                    AddInformationTerm(first, second, 2, 1, ref matrix);
                    if (IsActive(second))
                    {
                        AddInformationTerm(first, second, 2, 2, ref matrix);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sums Σ (∂P̄_a·∂P̄_b / P̄ − ∂²P̄_ab) over situations and alternatives, with P̄ the
    /// draw-averaged probability. With the single-draw example from ComputeScores and chain-rule
    /// factors of 1 this gives (0.063 + 0.084) + (0.147 − 0.084) = 0.21.
    /// </summary>
    private void AddInformationTerm(int first, int second, int firstOrder, int secondOrder, ref Matrix<double> matrix)
    {
        int respondents = this.sampleSize;
        int points = this.pointCount;
        double value = 0;
        int row;
        int column;
        int respondent;
        int point;
        double curvature;
        double product;
        double probability;
        for (respondent = 0; respondent < respondents; respondent++)
        {
            for (point = 0; point < points; point++)
            {
                curvature = hessianTensor[first, second, firstOrder - 1, secondOrder - 1, point, respondent];
                product = derivativeTensor[first, firstOrder - 1, point, respondent] * derivativeTensor[second, secondOrder - 1, point, respondent];
                probability = informationMatrix[point, respondent];
                // A zero simulated probability makes this division infinite or NaN.
                value -= curvature - product / probability;
            }
        }

        // Spread orders map to freeCount plus the active position; a mean order of a fixed-mean
        // prior has index -1, and the term is dropped after being summed.
        row = parameterIndex[first];
        if (firstOrder == 2 && activeIndex[first] != -1)
        {
            row = freeCount + activeIndex[first];
        }
        else if (row == -1)
        {
            return;
        }

        column = parameterIndex[second];
        if (secondOrder == 2 && activeIndex[second] != -1)
        {
            column = freeCount + activeIndex[second];
        }
        else if (column == -1)
        {
            return;
        }

        // Adds rather than assigns, so the matrix must be cleared before FillInformationMatrix, as
        // TryEvaluate does.
        matrix[row, column] += value;
    }

    /// <summary>
    /// For each active spread column kept in the reduced matrix, computes ratio = z²·variance /
    /// mean², using the mean of the prior's SpreadPrior, and the value stored as error. Example: a
    /// zValue of 2, variance 0.5 and mean 0.25 give 4·0.5/0.0625 = 32.
    /// </summary>
    protected override void AccumulateVariance(int slot, int mode, int index, double weight)
    {
        base.AccumulateVariance(slot, mode, index, weight);
        int count = this.priorCount;
        DesignSpec spec = Scenario.Dimension;
        int position = 0;
        for (int parameter = 0; parameter < count; parameter++)
        {
            if (IsActive(parameter))
            {
                Prior prior = spec.Priors[parameter];
                // Mirrors the exclusion rule in Initialize, so position counts only the spread
                // columns that remain after reduction.
                if (!prior.IsHidden || !Options.UseCache || (PairedMode && prior.HasFixedMean))
                {
                    double mean = prior.SpreadPrior().ValueAt(index, mode, Scenario.Counts);
                    // Example without hidden priors: 2 free and 1 active give EffectiveCount 3, so
                    // the first spread column is 3 − 1 + 0 = 2.
                    int column = EffectiveCount - activeOutputCount + position;
                    double variance = GetCovarianceMatrix(slot)[column, column];
                    double ratio = zValue * zValue * variance / (mean * mean);
                    // Equals √variance for positive variance, e.g. 4/2 = 2 for a variance of 4.
                    double error = System.Math.Abs(variance / System.Math.Sqrt(variance));
                    double rawRatio = ratio;
                    // A zero mean with nonzero variance gives infinity; it is zeroed only for the
                    // sEstimate comparison, while the raw value is still stored. A zero variance
                    // with zero mean gives NaN, which passes this check and never exceeds
                    // sEstimate.
                    if (double.IsInfinity(ratio))
                    {
                        ratio = 0;
                    }

                    // Mode 1 stores values directly and raises sEstimate to the largest finite
                    // ratio seen.
                    if (mode == 1)
                    {
                        duh[column] = rawRatio;
                        dui[column] = error;
                        if (ratio > sEstimate)
                        {
                            sEstimate = ratio;
                        }
                    }
                    else if (mode == 2)
                    {
                        // Mode 2 adds a 1/Budget share per call; with a Budget of 50, a ratio of
                        // 30 adds 0.6.
                        duo[column] += rawRatio / spec.PriorDrawSampler.Budget;
                        dup[column] += error / spec.PriorDrawSampler.Budget;
                    }
                    else if (mode == 3)
                    {
                        // Mode 3 adds the caller's weight times each value.
                        duo[column] += rawRatio * weight;
                        dup[column] += error * weight;
                    }
                    else
                    {
                        // Any mode other than 1, 2 or 3 throws a ConfigurationException.
                        throw new ConfigurationException(StringTable.a(19147));
                    }

                    position++;
                }
            }
        }
    }

    /// <summary>
    /// Builds one row per choice situation, numbered from 1, with one column per alternative,
    /// holding either the draw-averaged probabilities (informationMatrix) or the averaged utilities
    /// (meanGradient), rounded to Options.Precision.
    /// </summary>
    protected override DataTable BuildResultTable(bool probabilities)
    {
        List<string> alternatives = this.Scenario.Dimension.Alternatives;
        int respondents = this.ChoiceSituationCount;
        int alternativeCount = this.AlternativeCount;
        int precision = this.Options.Precision;
        CancelCheck cancel = null;
        this.EnsureUpdated(cancel);
        DataTable table;
        if (probabilities)
        {
            table = new DataTable(this.bf(StringTable.a(18741)));
        }
        else
        {
            table = new DataTable(this.bf(StringTable.a(18713)));
        }

        table.Columns.Add(new DataColumn(StringTable.a(18785), Type.GetType(StringTable.a(18755))));
        foreach (string alternative in alternatives)
        {
            table.Columns.Add(new DataColumn(alternative, Type.GetType(StringTable.a(18755))));
        }

        // Called with index -1 and mode 1 before the rows are read; the rows copy the accumulated
        // fields, not utilities or probabilities.
        this.ComputeUtilities(-1, 1);
        if (probabilities)
        {
            this.ComputeSoftmaxProbabilities(-1, 1);
        }

        for (int respondent = 0; respondent < respondents; respondent++)
        {
            object[] row = new object[this.AlternativeCount + 1];
            row[0] = respondent + 1;
            for (int alternative = 0; alternative < alternativeCount; alternative++)
            {
                double value;
                if (probabilities)
                {
                    value = this.informationMatrix[alternative, respondent];
                }
                else
                {
                    value = this.meanGradient[alternative, respondent];
                }

                value = Math.Round(value, precision);
                row[alternative + 1] = value;
            }

            table.Rows.Add(row);
        }

        return table;
    }

    /// <summary>
    /// Column order matches the matrix layout: free priors (hidden ones only when includeFlagged is
    /// set), then every active prior with a suffix chosen by its prior type.
    /// </summary>
    protected override void AddResultColumns(DataTable table, bool includeFlagged)
    {
        DesignSpec spec = BaseScenario.Dimension;
        List<Prior> priors = spec.Priors;

        foreach (Prior prior in priors)
        {
            if (!prior.IsHidden || includeFlagged)
            {
                if (!prior.HasFixedMean)
                {
                    table.Columns.Add(new DataColumn(prior.Label(spec), Type.GetType(StringTable.a(18755))));
                }
            }
        }

        // Active spread columns are added whether hidden or not; Initialize marks only
        // GaussHermitePrior2 and BlendedPrior priors active, so one of the two suffixes always
        // applies.
        for (int index = 0; index < priorCount; index++)
        {
            if (IsActive(index))
            {
                string name = "";
                Prior prior = priors[index];

                GaussHermitePrior2 gaussPrior = prior as GaussHermitePrior2;
                BlendedPrior blendedPrior = prior as BlendedPrior;

                if (gaussPrior != null)
                {
                    name = prior.Label(spec) + StringTable.a(18466);
                }
                else if (blendedPrior != null)
                {
                    name = prior.Label(spec) + StringTable.a(18488);
                }

                table.Columns.Add(new DataColumn(name, Type.GetType(StringTable.a(18755))));
            }
        }
    }


    /// <summary>
    /// Returns the same names, in the same order, as AddResultColumns adds as columns.
    /// </summary>
    protected override List<string> GetColumnNames(bool includeFlagged)
    {
        List<string> names = new List<string>();
        DesignSpec spec = BaseScenario.Dimension;
        List<Prior> priors = spec.Priors;

        foreach (Prior prior in priors)
        {
            if (!prior.IsHidden || includeFlagged)
            {
                if (!prior.HasFixedMean)
                {
                    names.Add(prior.Label(spec));
                }
            }
        }

        for (int index = 0; index < priorCount; index++)
        {
            if (IsActive(index))
            {
                string name = "";
                Prior prior = priors[index];

                GaussHermitePrior2 gaussPrior = prior as GaussHermitePrior2;
                BlendedPrior blendedPrior = prior as BlendedPrior;

                if (gaussPrior != null)
                {
                    name = prior.Label(spec) + StringTable.a(18466);
                }
                else if (blendedPrior != null)
                {
                    name = prior.Label(spec) + StringTable.a(18488);
                }

                names.Add(name);
            }
        }

        return names;
    }

    /// <summary>
    /// Appends four rows: column names, the means of free priors followed by the spread means of
    /// active priors, the ratios from duh and the errors from dui. The last two have one entry per
    /// kept column.
    /// </summary>
    protected override void BuildSummaryRows(bool detailed, List<List<string>> rows)
    {
        List<Prior> priors = Scenario.Dimension.Priors;
        bool excludeFlagged = Options.UseCache;
        int precision = this.Options.Precision;
        List<string> headerRow = new List<string>();
        headerRow.Add(StringTable.a(18480));

        foreach (string name in GetColumnNames(!excludeFlagged))
        {
            headerRow.Add(name);
        }

        rows.Add(headerRow);

        List<string> meanRow = new List<string>();
        meanRow.Add(StringTable.a(18442));

        foreach (Prior prior in priors)
        {
            // The non-short-circuit & gives the same result as && here, since both operands are
            // plain booleans.
            if (!(prior.IsHidden & excludeFlagged) && !prior.HasFixedMean)
            {
                meanRow.Add(prior.Mean.ToString());
            }
        }

        for (int index = 0; index < this.priorCount; index++)
        {
            if (this.IsActive(index))
            {
                Prior prior = priors[index];
                meanRow.Add(prior.SpreadPrior().Mean.ToString());
            }
        }

        rows.Add(meanRow);

        List<string> ratioRow = new List<string>();
        ratioRow.Add(StringTable.a(18456));
        for (int index = 0; index < this.duh.Length; index++)
        {
            double ratio = this.duh[index];
            // Infinite or double.MaxValue entries are shown as a fixed StringTable entry instead
            // of a number.
            if (ratio == double.MaxValue || double.IsInfinity(ratio))
            {
                ratioRow.Add(StringTable.a(18539));
            }
            else
            {
                ratio = Math.Round(ratio, precision);
                ratioRow.Add(ratio.ToString());
            }
        }

        rows.Add(ratioRow);

        List<string> errorRow = new List<string>();
        errorRow.Add(StringTable.a(18529));
        for (int index = 0; index < this.dui.Length; index++)
        {
            double error = this.dui[index];
            if (error == double.MaxValue || double.IsInfinity(error))
            {
                errorRow.Add(StringTable.a(18539));
            }
            else
            {
                error = Math.Round(error, precision);
                errorRow.Add(error.ToString());
            }
        }

        rows.Add(errorRow);
    }
}
