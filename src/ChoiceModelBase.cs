/*
 * Scores a choice design under a logit model. For each choice situation it turns prior
 * coefficients and attribute levels into utilities and softmax probabilities, and from those
 * builds a score matrix whose cross-product is the information matrix. It inverts that matrix and
 * reduces the covariance to D, A, S and B measures, per-model ratio statistics and an attribute
 * balance. Update runs one fixed-prior pass through l and, when a draw sampler exists, one pass
 * per draw; the results are cached until NeedsUpdate is set again. An aggregate instance sums its
 * children's information matrices, weighted by layer proportions. Any failure goes through
 * Invalidate; the remaining methods format results as strings and DataTables.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Text;
using MathNet.Numerics.LinearAlgebra;

/// <summary>
/// A base instance works on one Scenario. An aggregate instance (IsAggregate) has no Scenario of
/// its own and takes its counts, alternatives and draw settings from its first child. Most steps
/// are virtual, so a subclass can replace any of them.
/// </summary>
public class ChoiceModelBase
{
    /// <summary>
    /// Set by the scenario constructor or by c. It stays null in an instance built by the aggregate
    /// constructor, so members that dereference Scenario directly fail there.
    /// </summary>
    private Scenario scenario;
    /// <summary>
    /// Number of estimable priors that stay in the reduced covariance: not fixed-mean, and not
    /// hidden while caching is on. Size returns it, and it is the root order and divisor of the D
    /// and A measures.
    /// </summary>
    protected int effectiveCount;
    /// <summary>
    /// Number of estimable (not fixed-mean) priors, hidden or not. It sizes the information
    /// matrices, the score matrix columns and the table builders' rows.
    /// </summary>
    protected int totalCount;
    /// <summary>
    /// When true, ComputeUtilities and FillAttributeLevels use the cs difference form instead of
    /// raw levels, and Code and Description switch to their relative variants.
    /// </summary>
    private bool isRelative = false;
    private Layer layer;
    private bool isAggregate = false;
    private List<ChoiceModelBase> children = new List<ChoiceModelBase>();
    /// <summary>
    /// Item set whose Label, when assigned, overrides the stored tag in az_.
    /// </summary>
    private ItemSet itemSet = null;

    /// <summary>
    /// Both are indexed [choice situation, alternative]. They are overwritten by each evaluation,
    /// so after a draw pass they hold the last draw's values.
    /// </summary>
    protected double[,] utilities;
    protected double[,] probabilities;
    /// <summary>
    /// Scratch buffer for one situation's exponentiated utilities, one slot per alternative.
    /// </summary>
    protected double[] expUtilities;
    /// <summary>
    /// TotalCount-square information matrices: one for the fixed pass, one for the current draw,
    /// and a running sum over draws that the KindWeighted code maps to.
    /// </summary>
    protected Matrix<double> informationFixed;
    protected Matrix<double> informationDraw;
    protected Matrix<double> informationAverage;
    /// <summary>
    /// covarianceFixed and covarianceDraw hold the reduced EffectiveCount-square inverse stored by
    /// TryEvaluate. covarianceAverage is the full inverse of the averaged information matrix,
    /// computed at the end of a draw pass.
    /// </summary>
    protected Matrix<double> covarianceFixed;
    protected Matrix<double> covarianceDraw;
    protected Matrix<double> covarianceAverage;
    /// <summary>
    /// Filled only by ak as [situation, alternative, prior] scores.
    /// </summary>
    protected double[,,] attributeLevels;
    /// <summary>
    /// Rows are situation-major (row × AlternativeCount + alternative) and columns follow the
    /// design's column count. weightedLevels holds level × probability, and expectedLevels holds
    /// the per-situation probability-weighted mean repeated on every alternative row.
    /// </summary>
    protected double[,] levels;
    protected double[,] weightedLevels;
    protected double[,] expectedLevels;
    /// <summary>
    /// One row per situation-alternative pair and one column per estimable prior. Its transpose
    /// times itself is the information matrix.
    /// </summary>
    protected Matrix<double> scoreMatrix;
    /// <summary>
    /// One flag per estimable prior, true when that prior stays in the reduced covariance.
    /// ReduceToIncluded and the aggregate Initialize depend on its order matching the information
    /// matrix rows.
    /// </summary>
    public List<bool> dtw = new List<bool>();
    /// <summary>
    /// One flag per prior in Dimension.Priors order, false only for fixed-mean priors.
    /// BuildScoreMatrix uses it to skip their columns.
    /// </summary>
    public List<bool> EstimableParameters = new List<bool>();
    /// <summary>
    /// double.MaxValue is the "no valid result" value for D, A and S. Invalidate restores it, and
    /// the formatters print a placeholder for it.
    /// </summary>
    protected double dError = double.MaxValue;
    protected double aError = double.MaxValue;
    protected double sEstimate = double.MaxValue;
    /// <summary>
    /// Starts at a tiny positive value, not 0. Invalidate sets it to 0, and Calculate and its draw
    /// branches turn a zero B into double.MaxValue instead of dividing by it.
    /// </summary>
    protected double bEstimate = 0.00000000001;
    /// <summary>
    /// Per reduced parameter from the fixed pass: duh holds z²·variance/coefficient², and dui holds
    /// the absolute t-ratio. Both are written by AccumulateVariance and shown by BuildSummaryRows.
    /// </summary>
    protected double[] duh;
    protected double[] dui;
    /// <summary>
    /// Mean chi-square value from ComputeAttributeBalance, returned for MeasureBalance.
    /// </summary>
    protected double attributeBalance;
    /// <summary>
    /// During a draw pass these hold the current draw's measures. After a complete pass they hold
    /// the mean across draws, or the weighted sum on the weighted path.
    /// </summary>
    protected double dErrorDraw = double.MaxValue;
    protected double aErrorDraw = double.MaxValue;
    protected double bEstimateDraw = double.MaxValue;
    protected double sEstimateDraw = double.MaxValue;
    /// <summary>
    /// Draw-pass counterparts of duh and dui. They are zeroed by ResetAverages and then built up as
    /// averages (divide by Budget) or weighted sums.
    /// </summary>
    protected double[] duo;
    protected double[] dup;
    /// <summary>
    /// One slot per draw, indexed draw − 1. bEstimateDraws stores B × 100 while bEstimateDraw keeps
    /// the raw B.
    /// </summary>
    protected double[] dErrorDraws;
    protected double[] aErrorDraws;
    protected double[] bEstimateDraws;
    protected double[] sEstimateDraws;
    /// <summary>
    /// Set by Calculate when no branch matches the requested moment and measure pair.
    /// </summary>
    protected bool unsupportedRequest = false;

    private bool failed = false;
    /// <summary>
    /// successCount rises after each completed draw pass; failedDrawCount and
    /// invalidDeterminantCount count the draw and determinant failures that stop a pass.
    /// </summary>
    protected int successCount = 0;
    protected int failedDrawCount = 0;
    protected int counterA = 0;
    protected int counterB = 0;
    protected int invalidDeterminantCount = 0;

    /// <summary>
    /// One working set per entry of Dimension.Models, in the same order. OnValueUpdated, the
    /// MeasureWtp lookups and BuildSummaryTable match them by index.
    /// </summary>
    protected List<Ngene.WorkingSet> workingSets = new List<Ngene.WorkingSet>();

    /// <summary>
    /// When false, Update reuses the stored results. It is cleared at the end of Update even when
    /// that pass invalidated, so a failure stays cached until Refresh.
    /// </summary>
    public bool NeedsUpdate = true;
    /// <summary>
    /// Multiplier in AccumulateVariance's size term. Calculate overwrites it from the condition
    /// before updating.
    /// </summary>
    protected double zValue = 1.96;

    /// <summary>
    /// Measure codes accepted by Calculate. GetStatistic and GetDraws handle only D, A, S and B.
    /// </summary>
    public const int MeasureD = 1;
    public const int MeasureA = 2;
    public const int MeasureS = 3;
    public const int MeasureB = 4;
    public const int MeasureC = 5;
    public const int MeasureDiscrepancy = 6;
    public const int MeasureWtp = 7;
    public const int MeasureDp = 8;
    public const int MeasureBalance = 9;

    public const int StageOne = 1;
    public const int StageTwo = 2;

    /// <summary>
    /// Code returns ModelType14 for relative instances and ModelType1 otherwise.
    /// </summary>
    public const int DefaultModelType = 1;
    public const int ModelType1 = 1;
    public const int ModelType2 = 2;
    public const int ModelType3 = 3;
    public const int ModelType4 = 4;
    public const int ModelType5 = 5;
    public const int ModelType6 = 6;
    public const int ModelType7 = 7;
    public const int ModelType8 = 8;
    public const int ModelType9 = 9;
    public const int ModelType10 = 10;
    public const int ModelType11 = 11;

    public const int ModelType12 = 12;
    public const int ModelType13 = 13;
    public const int ModelType14 = 14;
    public const int ModelType15 = 15;
    public const int ModelType16 = 16;
    public const int ModelType17 = 17;
    public const int ModelType18 = 18;
    public const int ModelType19 = 19;
    public const int ModelType20 = 20;

    /// <summary>
    /// Moment codes. MomentFixed selects the fixed-prior results; the others need draws.
    /// </summary>
    public const int MomentMean = 1;
    public const int MomentMedian = 2;
    public const int MomentStdDev = 3;
    public const int MomentMin = 4;
    public const int MomentMax = 5;
    public const int MomentFixed = 6;

    /// <summary>
    /// KindFixed and KindDraw select the matching information and covariance matrices; KindWeighted
    /// selects the average ones. The same codes also tell Prior.ValueAt how to read a coefficient.
    /// </summary>
    public const int KindFixed = 1;
    public const int KindDraw = 2;
    public const int KindWeighted = 3;

    /// <summary>
    /// In relative mode a zero coefficient is replaced by this tiny negative value, so cs takes its
    /// negative-part branch and the coefficient used in the utility is not exactly zero.
    /// </summary>
    internal const double dx = -0.000000000001;


    /// <summary>
    /// The getter prefers the item set's label. The setter writes only the tag, which stays hidden
    /// for as long as bk_ is assigned.
    /// </summary>
    public string az_
    {
        get { return bk_ != null ? bk_.Label : tag; }
        set { tag = value; }
    }

    private string tag = "";

    /// <summary>
    /// Chooses one of two StringTable entries by IsRelative. The text prefixes every export key in
    /// AddEntry and every table title in bf.
    /// </summary>
    public virtual string Description
    {
        get
        {
            if (IsRelative)
            {
                return StringTable.a(16607);
            }
            else
            {
                return StringTable.a(26763);
            }
        }
    }
    /// <summary>
    /// Empty for an aggregate, which has no Scenario to name.
    /// </summary>
    public string ba_
    {
        get
        {
            if (IsAggregate)
            {
                return "";
            }
            else
            {
                return Scenario.Dimension.Name;
            }
        }
    }
    /// <summary>
    /// Subclasses override this together with Description to report their own model type.
    /// </summary>
    public virtual int Code
    {
        get
        {
            if (IsRelative)
            {
                return global::ChoiceModelBase.ModelType14;
            }
            else
            {
                return global::ChoiceModelBase.ModelType1;
            }
        }
    }
    protected Scenario Scenario
    {
        get { return scenario; }
        set { scenario = value; }
    }
    /// <summary>
    /// The aggregate case exists because an aggregate has no Scenario; DrawWeight reads its priors
    /// from here.
    /// </summary>
    protected Scenario BaseScenario
    {
        get
        {
            if (IsAggregate)
            {
                return FirstChild.Scenario;
            }
            else
            {
                return Scenario;
            }
        }
    }
    /// <summary>
    /// Falls back from the scenario's options to the owner layer's source and then to null.
    /// Initialize, the formatters and the table builders dereference the result without a null
    /// check.
    /// </summary>
    public ReportOptions Options
    {
        get
        {
            if (Scenario != null)
            {
                return Scenario.Dimension.Options;
            }
            else if (OwnerLayer != null)
            {
                return OwnerLayer.Source.e;
            }
            else
            {
                return null;
            }
        }
    }
    /// <summary>
    /// An aggregate delegates to its first child. An instance with neither a scenario nor children
    /// reports 0, and any array sized from it is then empty.
    /// </summary>
    protected virtual int AlternativeCount
    {
        get
        {
            if (Scenario != null)
            {
                return Scenario.Dimension.AlternativeCount;
            }
            else if (IsAggregate)
            {
                return FirstChild.AlternativeCount;
            }
            else
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Equals the depth of the scenario's design space, the number of rows in the utility and
    /// probability arrays.
    /// </summary>
    protected int ChoiceSituationCount
    {
        get
        {
            if (Scenario != null)
            {
                return Scenario.Model.Space.Depth;
            }
            else if (IsAggregate)
            {
                return FirstChild.ChoiceSituationCount;
            }
            else
            {
                return 0;
            }
        }
    }

    public virtual int EffectiveCount
    {
        get { return effectiveCount; }
        set { effectiveCount = value; }
    }
    public virtual int TotalCount
    {
        get { return totalCount; }
        set { totalCount = value; }
    }
    /// <summary>
    /// Root order and divisor for the D and A measures. For example, 4 parameters and a covariance
    /// determinant of 0.0016 give D = 0.0016^(1/4) = 0.2.
    /// </summary>
    public virtual int Size
    {
        get
        {
            return EffectiveCount;
        }
    }
    public bool IsRelative
    {
        get { return isRelative; }
        set { isRelative = value; }
    }
    public Layer OwnerLayer
    {
        get { return layer; }
        set { layer = value; }
    }
    public bool IsAggregate
    {
        get { return isAggregate; }
        set { isAggregate = value; }
    }
    public List<ChoiceModelBase> Children
    {
        get { return children; }
        set { children = value; }
    }
    /// <summary>
    /// Throws ConfigurationException when there are no children, so every aggregate property that
    /// delegates here fails for an empty member list.
    /// </summary>
    protected ChoiceModelBase FirstChild
    {
        get
        {
            if (Children.Count > 0)
            {
                return Children[0];
            }
            else
            {
                throw new ConfigurationException(StringTable.a(23132));
            }
        }
    }

    public void ClearSelection()
    {
        Scenario.Model.ClearSelection();
    }

    public ItemSet bk_
    {
        get { return itemSet; }
        set { itemSet = value; }
    }
    /// <summary>
    /// Same effect as assigning bk_.
    /// </summary>
    public void b(ItemSet items)
    {
        bk_ = items;
    }
    /// <summary>
    /// Update runs a draw pass after the fixed pass only when this is true.
    /// </summary>
    public bool UsesDraws
    {
        get
        {
            if (Scenario != null)
            {
                return Scenario.Dimension.UsesPriorDraws;
            }
            if (IsAggregate)
            {
                return FirstChild.UsesDraws;
            }
            return false;
        }
    }
    /// <summary>
    /// True only when the sampler's Description equals one StringTable entry. Update then uses
    /// ComputeWeightedDraws, and Calculate returns single weighted aggregates for every non-fixed
    /// moment.
    /// </summary>
    protected bool UsesWeightedDraws
    {
        get
        {
            if (Scenario != null)
            {
                return (Scenario.Dimension.PriorDrawSampler != null && Scenario.Dimension.PriorDrawSampler.Description == StringTable.a(24314));
            }
            if (IsAggregate)
            {
                return FirstChild.UsesWeightedDraws;
            }
            return false;
        }
    }
    /// <summary>
    /// Its Budget is the number of draws. Draw arrays are sized to it, and draws are numbered 1 to
    /// Budget.
    /// </summary>
    protected Sampler DrawSampler
    {
        get
        {
            if (Scenario != null)
            {
                return Scenario.Dimension.PriorDrawSampler;
            }
            if (IsAggregate)
            {
                return FirstChild.DrawSampler;
            }
            return null;
        }
    }
    public bool UnsupportedRequest
    {
        get { return unsupportedRequest; }
        set { unsupportedRequest = value; }
    }
    public bool Failed
    {
        get { return failed; }
        set { failed = value; }
    }
    /// <summary>
    /// Marks the results stale so the next Update recomputes instead of reusing cached values.
    /// </summary>
    public virtual void Refresh()
    {
        NeedsUpdate = true;
    }

    /// <summary>
    /// Leaves every buffer unallocated; Initialize is not called here.
    /// </summary>
    public ChoiceModelBase()
    {
    }
    /// <summary>
    /// Scenario must be assigned first, because DrawSampler and Initialize read it. Each model
    /// definition gets one working set sized with the draw budget, or −1 when there is no sampler,
    /// before the buffers are allocated.
    /// </summary>
    public ChoiceModelBase(Scenario owner)
    {
        Scenario = owner;
        IsAggregate = false;
        foreach (ModelDefinition definition in owner.Dimension.Models)
        {
            int budget = -1;
            if (DrawSampler != null)
            {
                budget = DrawSampler.Budget;
            }
            workingSets.Add(new Ngene.WorkingSet(definition, budget));
        }
        Initialize();
    }
    /// <summary>
    /// Initialize reads the first child's counts, so the members must already be initialized and
    /// the list must not be empty.
    /// </summary>
    public ChoiceModelBase(Layer owner, List<ChoiceModelBase> members)
    {
        OwnerLayer = owner;
        Children = members;
        IsAggregate = true;
        Initialize();
    }
    /// <summary>
    /// MemberwiseClone shares every reference, so e replaces the buffers that passes write into.
    /// The clone still shares Children, OwnerLayer and the item set with the source.
    /// </summary>
    public ChoiceModelBase c(Scenario target)
    {
        var result = this.MemberwiseClone() as ChoiceModelBase;
        result.Scenario = target;
        e(result);
        return result;
    }
    /// <summary>
    /// Same as c but retargets the owner layer. The scenario reference stays shared with the
    /// source.
    /// </summary>
    public ChoiceModelBase CloneFor(Layer target)
    {
        var result = this.MemberwiseClone() as ChoiceModelBase;
        result.OwnerLayer = target;
        e(result);
        return result;
    }
    /// <summary>
    /// Also do deep copying
    /// </summary>
    protected void e(ChoiceModelBase target)
    {
        // Matrices are copied with DenseOfMatrix and arrays with Clone, so later passes on the
        // target do not overwrite this instance's results. An aggregate copies only the D and A
        // draw arrays, the flag lists and the six matrices; the per-scenario buffers and working
        // sets belong to its children.
        if (dErrorDraws != null)
        {
            target.dErrorDraws = (double[])this.dErrorDraws.Clone();
        }
        if (aErrorDraws != null)
        {
            target.aErrorDraws = (double[])this.aErrorDraws.Clone();
        }
        target.dtw = new List<bool>(dtw);
        target.EstimableParameters = new List<bool>(EstimableParameters);
        if (informationFixed != null)
        {
            target.informationFixed = Matrix<double>.Build.DenseOfMatrix(informationFixed);
        }
        if (informationDraw != null)
        {
            target.informationDraw = Matrix<double>.Build.DenseOfMatrix(informationDraw);
        }
        if (informationAverage != null)
        {
            target.informationAverage = Matrix<double>.Build.DenseOfMatrix(informationAverage);
        }
        if (covarianceFixed != null)
        {
            target.covarianceFixed = Matrix<double>.Build.DenseOfMatrix(covarianceFixed);
        }
        if (covarianceDraw != null)
        {
            target.covarianceDraw = Matrix<double>.Build.DenseOfMatrix(covarianceDraw);
        }
        if (covarianceAverage != null)
        {
            target.covarianceAverage = Matrix<double>.Build.DenseOfMatrix(covarianceAverage);
        }
        if (IsAggregate == false)
        {
            if (bEstimateDraws != null)
            {
                target.bEstimateDraws = (double[])this.bEstimateDraws.Clone();
            }
            if (sEstimateDraws != null)
            {
                target.sEstimateDraws = (double[])this.sEstimateDraws.Clone();
            }
            if (utilities != null)
            {
                target.utilities = (double[,])this.utilities.Clone();
            }
            if (probabilities != null)
            {
                target.probabilities = (double[,])this.probabilities.Clone();
            }
            if (expUtilities != null)
            {
                target.expUtilities = (double[])this.expUtilities.Clone();
            }
            if (duh != null)
            {
                target.duh = (double[])this.duh.Clone();
            }
            if (duo != null)
            {
                target.duo = (double[])this.duo.Clone();
            }
            if (dui != null)
            {
                target.dui = (double[])this.dui.Clone();
            }
            if (dup != null)
            {
                target.dup = (double[])this.dup.Clone();
            }
            if (levels != null)
            {
                target.levels = (double[,])this.levels.Clone();
            }
            if (weightedLevels != null)
            {
                target.weightedLevels = (double[,])this.weightedLevels.Clone();
            }
            if (expectedLevels != null)
            {
                target.expectedLevels = (double[,])this.expectedLevels.Clone();
            }
            if (scoreMatrix != null)
            {
                target.scoreMatrix = Matrix<double>.Build.DenseOfMatrix(scoreMatrix);
            }
            // Clones each working set so the copy accumulates into its own totals.
            target.SetWorkingSets(workingSets);
        }
    }
    public void SetWorkingSets(List<Ngene.WorkingSet> source)
    {
        // A new list of clones, so working sets are never shared with the source list.
        workingSets = new List<Ngene.WorkingSet>();
        foreach (Ngene.WorkingSet workingSet in source)
        {
            workingSets.Add(workingSet.Clone());
        }
    }
    public virtual void Initialize()
    {
        // Example with UseCache on and priors [fixed-mean, normal, hidden, normal]:
        // EstimableParameters is [F, T, T, T], TotalCount is 3, dtw is [T, F, T] and
        // EffectiveCount is 2.
        if (IsAggregate == false)
        {
            EffectiveCount = 0;
            TotalCount = 0;
            EstimableParameters.Clear();
            dtw.Clear();
            List<Ngene.Prior> priors = Scenario.Dimension.Priors;
            bool useCache = Options.UseCache;
            foreach (Ngene.Prior prior in priors)
            {
                if (IsEstimable(prior))
                {
                    EstimableParameters.Add(true);
                    TotalCount += 1;
                    if (prior.IsHidden && useCache)
                    {
                        dtw.Add(false);
                    }
                    else
                    {
                        dtw.Add(true);
                        EffectiveCount += 1;
                    }
                }
                else
                {
                    EstimableParameters.Add(false);
                }
            }
            // For example, 12 situations × 3 alternatives give 36 rows in levels, weightedLevels,
            // expectedLevels and scoreMatrix.
            utilities = new double[ChoiceSituationCount, AlternativeCount];
            probabilities = new double[ChoiceSituationCount, AlternativeCount];
            expUtilities = new double[AlternativeCount];
            int rows = ChoiceSituationCount * AlternativeCount;
            int columns = Scenario.Dimension.ColumnCount;
            levels = new double[rows, columns];
            weightedLevels = new double[rows, columns];
            expectedLevels = new double[rows, columns];
            scoreMatrix = Matrix<double>.Build.Dense(rows, TotalCount);
            for (int column = 0; column < columns; column++)
            {
                for (int row = 0; row < rows; row++)
                {
                    levels[row, column] = 0;
                    weightedLevels[row, column] = 0;
                }
            }
            // Runs after the counting loop because it sizes the information matrices from the
            // final TotalCount.
            h();
            // These are sized by EffectiveCount because AccumulateVariance advances its index only
            // for priors kept in the reduced covariance.
            duh = new double[EffectiveCount];
            duo = new double[EffectiveCount];
            dui = new double[EffectiveCount];
            dup = new double[EffectiveCount];
        }
        else
        {
            // The aggregate takes its parameter layout from the first child only. Its information
            // matrices are then summed from children of that size.
            EffectiveCount = FirstChild.EffectiveCount;
            TotalCount = FirstChild.TotalCount;
            dtw = new List<bool>(FirstChild.dtw);
            h();
        }
    }
    protected bool IsEstimable(Ngene.Prior prior)
    {
        // A prior with a fixed mean is not estimated, so it gets no information matrix row or
        // score column.
        if (prior.HasFixedMean == true)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Fisher information matrix
    /// </summary>
    public void h()
    {
        // Replaces all three information matrices with zero matrices of TotalCount square; the
        // covariance matrices are left as they are.
        informationFixed = Matrix<double>.Build.Dense(TotalCount, TotalCount);
        informationDraw = Matrix<double>.Build.Dense(TotalCount, TotalCount);
        informationAverage = Matrix<double>.Build.Dense(TotalCount, TotalCount);
    }
    public double i(Condition condition, CancelCheck cancel)
    {
        // A variance scale of −1 is passed on to Update.
        return Calculate(condition, -1, cancel);
    }
    public virtual double Calculate(Condition condition, double varianceScale, CancelCheck cancel)
    {
        // Must be set before Update, because AccumulateVariance reads zValue during the fixed and
        // draw passes.
        zValue = condition.ZScoreValue;
        Update(varianceScale, cancel);
        // The fixed branch reads the fixed-prior pass. An unknown measure here falls back to
        // dError rather than to the unsupported path.
        if (condition.Moment == MomentFixed)
        {
            if (condition.Error == MeasureD)
            {
                return dError;
            }
            else if (condition.Error == MeasureDiscrepancy)
            {
                // Only a base instance can answer this; an aggregate throws.
                if (Scenario != null)
                {
                    return Scenario.TotalDiscrepancy();
                }
                else
                {
                    throw new ConfigurationException(StringTable.a(23182));
                }
            }
            else if (condition.Error == MeasureA)
            {
                return aError;
            }
            else if (condition.Error == MeasureS)
            {
                return sEstimate;
            }
            else if (condition.Error == MeasureWtp)
            {
                // MeasureWtp looks up a model definition by name, case-insensitively, and returns
                // the StdError field of its working set, which OnValueUpdated fills with the
                // weighted variance sum. No match gives double.MaxValue.
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return workingSets[index].StdError;
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureDp)
            {
                return dError;
            }
            else if (condition.Error == MeasureB)
            {
                if (bEstimate == 0)
                {
                    return double.MaxValue;
                }
                // B is returned as a reciprocal so that smaller means better like the other
                // measures. For example, B = 0.25 returns 4.
                return 1 / bEstimate;
            }
            else if (condition.Error == MeasureBalance)
            {
                return attributeBalance;
            }
            return dError;
        }
        // With weighted draws every non-fixed moment lands here and returns the weighted pass
        // aggregate. A measure without a branch falls through to the unsupported path.
        if (UsesWeightedDraws)
        {
            if (condition.Error == MeasureD)
            {
                return dErrorDraw;
            }
            else if (condition.Error == MeasureA)
            {
                return aErrorDraw;
            }
            else if (condition.Error == MeasureS)
            {
                return sEstimateDraw;
            }
            else if (condition.Error == MeasureDp)
            {
                return dErrorDraw;
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        // PathWeights entries were already multiplied by their draw weights in
                        // OnValueUpdated, so their plain sum is the weighted total.
                        return SumOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureB)
            {
                if (bEstimateDraw == 0)
                {
                    return double.MaxValue;
                }
                return 1 / bEstimateDraw;
            }
        }
        else if (condition.Moment == MomentMean)
        {
            // Each draw moment requires a sampler and throws ConfigurationException when the
            // dimension uses no prior draws.
            if (!UsesDraws)
            {
                throw new ConfigurationException(StringTable.a(23248));
            }
            if (condition.Error == MeasureD)
            {
                return Mean(MeasureD);
            }
            else if (condition.Error == MeasureA)
            {
                return Mean(MeasureA);
            }
            else if (condition.Error == MeasureS)
            {
                return Mean(MeasureS);
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return MeanOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureDp)
            {
                return Mean(MeasureD);
            }
            else if (condition.Error == MeasureB)
            {
                double value = Mean(MeasureB);
                if (value == 0)
                {
                    return double.MaxValue;
                }
                return 100 / value; // the draws hold B·100 (for the reports), the fixed B does not
            }
        }
        else if (condition.Moment == MomentMedian)
        {
            if (!UsesDraws)
            {
                throw new ConfigurationException(StringTable.a(22905));
            }
            if (condition.Error == MeasureD)
            {
                return Median(MeasureD);
            }
            else if (condition.Error == MeasureA)
            {
                return Median(MeasureA);
            }
            else if (condition.Error == MeasureS)
            {
                return Median(MeasureS);
            }
            else if (condition.Error == MeasureDp)
            {
                return Median(MeasureD);
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return MedianOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureB)
            {
                double value = Median(MeasureB);
                if (value == 0)
                {
                    return double.MaxValue;
                }
                return 100 / value;
            }
        }
        else if (condition.Moment == MomentStdDev)
        {
            if (!UsesDraws)
            {
                throw new ConfigurationException(StringTable.a(22912));
            }
            if (condition.Error == MeasureD)
            {
                return StandardDeviation(MeasureD, UsesWeightedDraws);
            }
            else if (condition.Error == MeasureA)
            {
                return StandardDeviation(MeasureA, UsesWeightedDraws);
            }
            else if (condition.Error == MeasureS)
            {
                return StandardDeviation(MeasureS, UsesWeightedDraws);
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return StdDevOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureDp)
            {
                return StandardDeviation(MeasureD, UsesWeightedDraws);
            }
            else if (condition.Error == MeasureB)
            {
                // Standard deviation, minimum and maximum of B read the stored B × 100 values
                // directly, without the reciprocal used for the mean and median.
                return StandardDeviation(MeasureB, UsesWeightedDraws);
            }
        }
        else if (condition.Moment == MomentMin)
        {
            if (!UsesDraws)
            {
                throw new ConfigurationException(StringTable.a(22587));
            }
            if (condition.Error == MeasureD)
            {
                return Minimum(MeasureD);
            }
            else if (condition.Error == MeasureA)
            {
                return Minimum(MeasureA);
            }
            else if (condition.Error == MeasureS)
            {
                return Minimum(MeasureS);
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return MinimumOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureDp)
            {
                return Minimum(MeasureD);
            }
            else if (condition.Error == MeasureB)
            {
                return Minimum(MeasureB);
            }
        }
        else if (condition.Moment == MomentMax)
        {
            if (!UsesDraws)
            {
                throw new ConfigurationException(StringTable.a(22593));
            }
            if (condition.Error == MeasureD)
            {
                return Maximum(MeasureD);
            }
            else if (condition.Error == MeasureA)
            {
                return Maximum(MeasureA);
            }
            else if (condition.Error == MeasureS)
            {
                return Maximum(MeasureS);
            }
            else if (condition.Error == MeasureWtp)
            {
                for (int index = 0; index < Scenario.Dimension.Models.Count; index++)
                {
                    if (Scenario.Dimension.Models[index].Name.ToLower() == condition.t.ToLower())
                    {
                        return MaximumOf(workingSets[index].PathWeights);
                    }
                }
                return double.MaxValue;
            }
            else if (condition.Error == MeasureDp)
            {
                return Maximum(MeasureD);
            }
            else if (condition.Error == MeasureB)
            {
                return Maximum(MeasureB);
            }
        }
        // Reached for a combination without a branch, such as MeasureBalance with MomentMean. The
        // flag is set and the worst value returned.
        unsupportedRequest = true;
        return double.MaxValue;
    }
    public virtual void Update(double varianceScale, CancelCheck cancel)
    {
        // An aggregate also counts as stale when any child is stale, even if its own flag is
        // clear.
        bool needsUpdate = NeedsUpdate;
        if (!needsUpdate && IsAggregate)
        {
            needsUpdate = false;
            foreach (ChoiceModelBase child in Children)
            {
                if (child.NeedsUpdate)
                {
                    needsUpdate = true;
                    break;
                }
            }
        }
        if (needsUpdate)
        {
            // The fixed pass runs first. On a base instance it also allocates nothing, but it
            // leaves covarianceFixed set, which HasDetails and the draw statistics check.
            l(cancel);
            if (UsesDraws)
            {
                if (UsesWeightedDraws)
                {
                    ComputeWeightedDraws(varianceScale, cancel);
                }
                else
                {
                    ComputeDraws(varianceScale, cancel);
                }
            }
            NeedsUpdate = false;
        }
    }
    public void j(CancelCheck cancel)
    {
        // Recomputes regardless of NeedsUpdate and leaves the flag as it was.
        l(cancel);
        if (UsesDraws)
        {
            if (UsesWeightedDraws)
            {
                ComputeWeightedDraws(-1, cancel);
            }
            else
            {
                ComputeDraws(-1, cancel);
            }
        }
    }
    public void EnsureUpdated(CancelCheck cancel)
    {
        Update(-1, cancel);
    }
    protected void l(CancelCheck cancel)
    {
        // The accumulate flag has no effect here because only KindDraw evaluations feed
        // informationAverage. D and A are computed for every instance; S, the per-model ratios, B
        // and balance are computed only on a base instance, so an aggregate keeps whatever those
        // fields last held.
        if (TryEvaluate(KindFixed, -1, IsAggregate == false, KindFixed, cancel))
        {
            if (TryComputeStatistic(KindFixed))
            {
                // Its failure only invalidates and does not stop the rest of this pass.
                OnCountChanged(KindFixed);
                if (IsAggregate == false)
                {
                    AccumulateVariance(KindFixed, KindFixed, -1, -1);
                    OnValueUpdated(KindFixed, KindFixed, -1, -1);
                    OnIndexChanged(KindFixed);
                    ComputeAttributeBalance();
                }
            }
            else
            {
                Invalidate();
                return;
            }
        }
        else
        {
            Invalidate();
        }
    }
    protected void ComputeDraws(double varianceScale, CancelCheck cancel)
    {
        double dSum = 0;
        double aSum = 0;
        double sSum = 0;
        double bSum = 0;
        dErrorDraws = new double[DrawSampler.Budget];
        aErrorDraws = new double[DrawSampler.Budget];
        bEstimateDraws = new double[DrawSampler.Budget];
        sEstimateDraws = new double[DrawSampler.Budget];
        // Must run before the loop, because AccumulateVariance and OnValueUpdated add each draw's
        // share into duo, dup and the working set totals.
        ResetAverages();
        // TryEvaluate adds each draw's information matrix into this sum, so it has to start from
        // zero.
        informationAverage.Clear();
        for (int draw = 1; draw <= DrawSampler.Budget; draw++)
        {
            // Any failed draw ends the whole pass early. Slots after that draw keep their zeros
            // and the averages are not formed.
            if (TryEvaluate(KindDraw, draw, true, KindDraw, cancel))
            {
                if (TryComputeStatistic(KindDraw))
                {
                    OnCountChanged(KindDraw);
                    if (IsAggregate == false)
                    {
                        AccumulateVariance(KindDraw, KindDraw, draw, -1);
                        OnValueUpdated(KindDraw, KindDraw, draw, -1);
                        OnIndexChanged(KindDraw);
                    }
                    dSum += dErrorDraw;
                    aSum += aErrorDraw;
                    sSum += sEstimateDraw;
                    bSum += bEstimateDraw;
                    dErrorDraws[draw - 1] = dErrorDraw;
                    aErrorDraws[draw - 1] = aErrorDraw;
                    // Scaled by 100 for the reports. The sum below stays in raw B, and Calculate
                    // undoes the scale with 100 / value.
                    bEstimateDraws[draw - 1] = bEstimateDraw * 100;
                    sEstimateDraws[draw - 1] = sEstimateDraw;
                }
                else
                {
                    Invalidate();
                    failedDrawCount++;
                    return;
                }
            }
            else
            {
                Invalidate();
                return;
            }
        }
        successCount++;
        // Plain means over the draws. For example, D values 0.2, 0.3, 0.25 and 0.25 over a budget
        // of 4 give 0.25.
        dErrorDraw = dSum / DrawSampler.Budget;
        aErrorDraw = aSum / DrawSampler.Budget;
        sEstimateDraw = sSum / DrawSampler.Budget;
        bEstimateDraw = bSum / DrawSampler.Budget;
        ComputeAttributeBalance();
        // Turns the summed information matrices into their mean before inversion, so
        // covarianceAverage is the inverse of the average information, not the average of the
        // inverses.
        informationAverage /= DrawSampler.Budget;
        try
        {
            covarianceAverage = Invert(ref informationAverage);
        }
        catch (Exception ex) when ((ex is MathNet.Numerics.NonConvergenceException ||
            ex is MathNet.Numerics.InvalidParameterException ||
            ex is MathNet.Numerics.MemoryAllocationException ||
            ex is MathNet.Numerics.NativeInterfaceException ||
            ex is MathNet.Numerics.NumericalBreakdownException ||
            ex is MathNet.Numerics.SingularUMatrixException))
        {
            Invalidate();
        }
        catch (NullReferenceException)
        {
        }
    }
    protected void ComputeWeightedDraws(double varianceScale, CancelCheck cancel)
    {
        double dSum = 0;
        double aSum = 0;
        double sSum = 0;
        double bSum = 0;
        dErrorDraws = new double[DrawSampler.Budget];
        aErrorDraws = new double[DrawSampler.Budget];
        bEstimateDraws = new double[DrawSampler.Budget];
        sEstimateDraws = new double[DrawSampler.Budget];
        ResetAverages();
        informationAverage.Clear();
        for (int draw = 1; draw <= DrawSampler.Budget; draw++)
        {
            // Coefficients are read as KindWeighted while the matrices used are the KindDraw ones.
            // TryEvaluate multiplies this draw's information by its weight before adding it to
            // informationAverage.
            if (TryEvaluate(KindWeighted, draw, true, KindDraw, cancel))
            {
                if (TryComputeStatistic(KindDraw))
                {
                    // The weight scales this draw's terms below. It is the product of node weights
                    // from DrawWeight.
                    double weight = DrawWeight(draw);
                    OnCountChanged(KindDraw);
                    if (IsAggregate == false)
                    {
                        AccumulateVariance(KindDraw, KindWeighted, draw, weight);
                        OnValueUpdated(KindDraw, KindWeighted, draw, weight);
                        OnIndexChanged(KindDraw);
                    }
                    // Weighted sums with no division afterwards. For example, weights 0.5 and 0.5
                    // with D values 0.2 and 0.4 give 0.3.
                    dSum += weight * dErrorDraw;
                    aSum += weight * aErrorDraw;
                    sSum += weight * sEstimateDraw;
                    bSum += weight * bEstimateDraw;
                    dErrorDraws[draw - 1] = dErrorDraw;
                    aErrorDraws[draw - 1] = aErrorDraw;
                    bEstimateDraws[draw - 1] = bEstimateDraw * 100;
                    sEstimateDraws[draw - 1] = sEstimateDraw;
                }
                else
                {
                    Invalidate();
                    failedDrawCount++;
                    return;
                }
            }
            else
            {
                Invalidate();
                return;
            }
        }
        successCount++;
        dErrorDraw = dSum;
        aErrorDraw = aSum;
        sEstimateDraw = sSum;
        bEstimateDraw = bSum;
        ComputeAttributeBalance();
        // informationAverage already holds weighted terms, so unlike the unweighted pass it is
        // inverted without a division.
        try
        {
            covarianceAverage = Invert(ref informationAverage);
        }
        catch (Exception ex) when ((ex is MathNet.Numerics.NonConvergenceException ||
            ex is MathNet.Numerics.InvalidParameterException ||
            ex is MathNet.Numerics.MemoryAllocationException ||
            ex is MathNet.Numerics.NativeInterfaceException ||
            ex is MathNet.Numerics.NumericalBreakdownException ||
            ex is MathNet.Numerics.SingularUMatrixException))
        {
            Invalidate();
        }
        catch (NullReferenceException)
        {
        }
    }

    protected virtual bool TryComputeStatistic(int kind)
    {
        try
        {
            // The determinant of the reduced covariance, taken to the power 1/Size. A negative
            // determinant fails before the root is taken; a NaN or non-positive root fails after.
            // Any exception, including a null matrix, also returns false.
            double determinant = GetCovarianceMatrix(kind).Determinant();
            if (determinant < 0)
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
            double value = Math.Pow(determinant, 1.0 / Size);
            if (kind == KindFixed)
            {
                dError = value;
            }
            else if (kind == KindDraw)
            {
                dErrorDraw = value;
            }
            if (double.IsNaN(value))
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
            else if (value <= 0)
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
        }
        catch (Exception)
        {
            Invalidate();
            return false;
        }
        return true;
    }
    protected virtual void OnCountChanged(int kind)
    {
        try
        {
            // Trace divided by Size. For example, diagonal variances 0.1 and 0.3 give 0.2. On
            // failure it invalidates but lets its caller continue.
            double value = GetCovarianceMatrix(kind).Trace() / Size;
            if (kind == KindFixed)
            {
                aError = value;
            }
            else if (kind == KindDraw)
            {
                aErrorDraw = value;
            }
        }
        catch (Exception)
        {
            Invalidate();
            return;
        }
    }
    protected virtual void AccumulateVariance(int matrixKind, int drawKind, int draw, double weight)
    {
        double maxSize = 0;
        int index = 0;
        List<Ngene.Prior> priors = Scenario.Dimension.Priors;
        bool useCache = Options.UseCache;
        // This walk must skip the same priors as dtw (hidden under caching) and as IsEstimable
        // (fixed mean), so that index follows the rows of the reduced covariance.
        foreach (Ngene.Prior prior in priors)
        {
            if (prior.IsHidden == false || useCache == false)
            {
                if (prior.HasFixedMean == false)
                {
                    double value = prior.ValueAt(draw, drawKind, Scenario.Counts);
                    double variance = GetCovarianceMatrix(matrixKind)[index, index];
                    // Example: z = 1.96, variance 0.04 and coefficient 0.5 give 3.8416 × 0.04 /
                    // 0.25 ≈ 0.615. The t-ratio below gives 0.5 / 0.2 = 2.5.
                    double size = zValue * zValue * variance / (value * value);
                    double rawSize = size;
                    double tRatio = Math.Abs(value / Math.Sqrt(variance));
                    // A zero coefficient makes the size infinite. It is left out of the maximum,
                    // but its raw value is still stored for the summary rows.
                    if (double.IsInfinity(size))
                    {
                        size = 0;
                    }
                    if (size > maxSize)
                    {
                        maxSize = size;
                    }
                    if (drawKind == KindFixed)
                    {
                        duh[index] = rawSize;
                        dui[index] = tRatio;
                    }
                    else if (drawKind == KindDraw)
                    {
                        // Dividing each draw's share by Budget builds the mean over draws without
                        // a separate pass. The weighted branch adds weight-scaled terms instead.
                        duo[index] += rawSize / DrawSampler.Budget;
                        dup[index] += tRatio / DrawSampler.Budget;
                    }
                    else if (drawKind == KindWeighted)
                    {
                        duo[index] += rawSize * weight;
                        dup[index] += tRatio * weight;
                    }
                    else
                    {
                        throw new ConfigurationException(StringTable.a(22759));
                    }
                    index++;
                }
            }
        }
        // S is the largest size over all included parameters. It is written to sEstimateDraw for
        // the weighted pass as well, since that pass uses KindDraw matrices.
        if (matrixKind == KindFixed)
        {
            sEstimate = maxSize;
        }
        else if (matrixKind == KindDraw)
        {
            sEstimateDraw = maxSize;
        }
    }
    protected virtual void OnIndexChanged(int kind)
    {
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        try
        {
            double sum = 0;
            for (int row = 0; row < rows; row++)
            {
                // Each situation contributes the product of its probabilities, divided by the
                // largest possible product, rows × (1/J)^J. For two alternatives, 0.5/0.5 gives
                // 0.25/0.25 = 1 and 0.9/0.1 gives 0.09/0.25 = 0.36.
                double product = 1;
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    product *= probabilities[row, alternative];
                }
                sum += product;
            }
            double maximum = rows * Math.Pow(1.0 / alternatives, alternatives);
            if (kind == KindFixed)
            {
                bEstimate = sum / maximum;
            }
            else if (kind == KindDraw)
            {
                bEstimateDraw = sum / maximum;
            }
        }
        catch (Exception)
        {
            Invalidate();
            return;
        }
    }
    protected virtual void OnValueUpdated(int matrixKind, int drawKind, int draw, double weight)
    {
        DesignSpec spec = Scenario.Dimension;
        List<ModelDefinition> definitions = spec.Models;
        try
        {
            // Uses the full, unreduced inverse, because spec.ColumnOf indexes by design column and
            // not by reduced position.
            Matrix<double> covariance = InvertInformationMatrix(matrixKind);
            for (int definitionIndex = 0; definitionIndex < definitions.Count; definitionIndex++)
            {
                ModelDefinition definition = definitions[definitionIndex];
                Ngene.WorkingSet workingSet = workingSets[definitionIndex];
                // The first constraint prior is the denominator of every component ratio in this
                // definition.
                Ngene.Prior denominatorPrior = definition.Constraints[0];
                int denominatorIndex = spec.ColumnOf(denominatorPrior);
                double denominator = denominatorPrior.ValueAt(draw, drawKind, Scenario.Counts);
                double denominatorVariance = covariance[denominatorIndex, denominatorIndex];
                double varianceSum = 0;
                double weightedVarianceSum = 0;
                double maxSize = 0;
                int position = 0;
                for (int component = 0; component < definition.Components.Count; component++)
                {
                    Ngene.Prior numeratorPrior = definition.Components[component];
                    double componentWeight = definition.Weights[component];
                    double numerator = numeratorPrior.ValueAt(draw, drawKind, Scenario.Counts);
                    int numeratorIndex = spec.ColumnOf(numeratorPrior);
                    double numeratorVariance = covariance[numeratorIndex, numeratorIndex];
                    double covarianceValue = covariance[numeratorIndex, denominatorIndex];
                    double ratio = numerator / denominator;
                    // Delta-method variance of numerator/denominator. For example, a = −1, b = −2
                    // gives r = 0.5; with var(a) = 0.04, var(b) = 0.09 and cov = 0.01 this yields
                    // (0.04 − 0.01 + 0.0225)/4 = 0.013125.
                    double variance = numeratorVariance - 2 * ratio * covarianceValue + ratio * ratio * denominatorVariance;
                    variance *= 1 / (denominator * denominator);
                    double weightedVariance = variance * componentWeight;
                    varianceSum += variance;
                    weightedVarianceSum += weightedVariance;
                    double tRatio = Math.Abs(ratio / Math.Sqrt(variance));
                    // 3.8416 equals 1.96², so unlike AccumulateVariance this size does not follow
                    // the condition's ZScoreValue.
                    double size = 3.8416 * variance / (ratio * ratio);
                    if (size > maxSize)
                    {
                        maxSize = size;
                    }
                    if (drawKind == KindFixed)
                    {
                        // On the fixed pass Sums holds the component variance, SumSquares the
                        // t-ratio and Counts the size, despite their names. The draw paths build
                        // the averages in Totals, Accumulators and Tallies.
                        workingSet.Sums[position] = variance;
                        workingSet.SumSquares[position] = tRatio;
                        workingSet.Counts[position] = size;
                    }
                    else if (drawKind == KindDraw)
                    {
                        workingSet.Totals[position] += variance / DrawSampler.Budget;
                        workingSet.Accumulators[position] += tRatio / DrawSampler.Budget;
                        workingSet.Tallies[position] += size / DrawSampler.Budget;
                    }
                    else if (drawKind == KindWeighted)
                    {
                        workingSet.Totals[position] += variance * weight;
                        workingSet.Accumulators[position] += tRatio * weight;
                        workingSet.Tallies[position] += size * weight;
                    }
                    position++;
                }
                if (drawKind == KindFixed)
                {
                    // Per definition, Estimate holds the variance sum, StdError the weight-scaled
                    // variance sum and Variance the largest size. The Path arrays keep the same
                    // three values for each draw.
                    workingSet.Estimate = varianceSum;
                    workingSet.StdError = weightedVarianceSum;
                    workingSet.Variance = maxSize;
                }
                else if (drawKind == KindDraw)
                {
                    workingSet.PathValues[draw - 1] = varianceSum;
                    workingSet.PathWeights[draw - 1] = weightedVarianceSum;
                    workingSet.PathIndices[draw - 1] = maxSize;
                }
                else if (drawKind == KindWeighted)
                {
                    // Pre-multiplied by the draw weight so that SumOf over the Path arrays yields
                    // the weighted total.
                    workingSet.PathValues[draw - 1] = varianceSum * weight;
                    workingSet.PathWeights[draw - 1] = weightedVarianceSum * weight;
                    workingSet.PathIndices[draw - 1] = maxSize * weight;
                }
            }
        }
        catch (Exception)
        {
            Invalidate();
            return;
        }
    }
    protected virtual double ComputeAttributeBalance()
    {
        if (IsAggregate == false)
        {
            Scenario current = Scenario;
            DesignSpec spec = current.Dimension;
            DesignMatrix design = current.Model;
            int alternativeCount = spec.Alternatives.Count;
            attributeBalance = 0;
            double total = 0;
            int count = 0;
            for (int alternative = 0; alternative < alternativeCount; alternative++)
            {
                List<Ngene.Attribute> attributes = spec.Columns[alternative];
                for (int index = 0; index < attributes.Count; index++)
                {
                    Ngene.Attribute attribute = attributes[index];
                    // The column position inside an alternative doubles as the prior index. Only
                    // present, non-fixed, unlocked attributes whose prior is not a further level
                    // count toward the balance.
                    if ((attribute != null && attribute.IsFixed == false) && attribute.IsLocked == false && spec.Priors[index].IsFurtherLevel(spec) == false)
                    {
                        total += attribute.ComputeChiSquare(design);
                        count++;
                    }
                }
            }
            // Stays 0 when no attribute qualifies.
            if (count != 0)
            {
                attributeBalance = total / count;
            }
        }
        else
        {
            // An aggregate reports the plain mean of its children's balances. With no children
            // this is 0/0, which is NaN.
            double sum = 0;
            foreach (ChoiceModelBase child in Children)
            {
                child.ComputeAttributeBalance();
                sum += child.ComputeAttributeBalance();
            }
            attributeBalance = sum / Children.Count;
        }
        return attributeBalance;
    }

    protected virtual bool TryComputeDeterminant(int kind)
    {
        try
        {
            // Repeats the determinant test of TryComputeStatistic step for step. It writes dError
            // or dErrorDraw, and any failure invalidates.
            double determinant = GetCovarianceMatrix(kind).Determinant();
            if (determinant < 0)
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
            double value = Math.Pow(determinant, 1.0 / Size);
            if (kind == KindFixed)
            {
                dError = value;
            }
            else if (kind == KindDraw)
            {
                dErrorDraw = value;
            }
            if (double.IsNaN(value))
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
            else if (value <= 0)
            {
                Invalidate();
                invalidDeterminantCount++;
                return false;
            }
        }
        catch (Exception)
        {
            Invalidate();
            return false;
        }
        return true;
    }
    public virtual double GetStatistic(int measure, int moment, CancelCheck cancel)
    {
        // Unlike Calculate, fixed B is returned raw here, not as a reciprocal. Draw moments use
        // the untrimmed draw arrays, and a measure other than D, A, B or S throws in GetDraws.
        EnsureUpdated(cancel);
        if (moment == MomentFixed)
        {
            if (measure == MeasureD)
            {
                return dError;
            }
            else if (measure == MeasureA)
            {
                return aError;
            }
            else if (measure == MeasureB)
            {
                return bEstimate;
            }
            else if (measure == MeasureS)
            {
                return sEstimate;
            }
        }
        else
        {
            if (DrawSampler == null)
            {
                throw new ConfigurationException(StringTable.a(22739));
            }
            if (moment == MomentMean)
            {
                return TrimmedMean(measure, 0, 0, cancel);
            }
            if (moment == MomentMedian)
            {
                return TrimmedMedian(measure, 0, 0, cancel);
            }
            if (moment == MomentStdDev)
            {
                return TrimmedStandardDeviation(measure, 0, 0, cancel);
            }
            if (moment == MomentMin)
            {
                return TrimmedMinimum(measure, 0, 0, cancel);
            }
            if (moment == MomentMax)
            {
                return TrimmedMaximum(measure, 0, 0, cancel);
            }
        }
        return double.MaxValue;
    }
    /// <summary>
    /// Calculation of the mean
    /// </summary>
    public double Mean(int measure)
    {
        // Reads the stored draw array without updating, so the caller must have run Update.
        // Calculate does so before calling this.
        double[] draws = GetDraws(measure);
        return MeanOf(draws);
    }
    /// <summary>
    /// Calculation of the mean
    /// </summary>
    public double TrimmedMean(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        // GetTrimmedDraws calls EnsureUpdated first, so this variant can be called on stale
        // results.
        double[] draws = GetTrimmedDraws(measure, lowerPercent, upperPercent, cancel);
        return MeanOf(draws);
    }
    protected double MeanOf(double[] values)
    {
        // HasDetails is true after Invalidate or before any fixed pass, so every draw statistic
        // reports double.MaxValue once the fixed results are gone.
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        return MathNet.Numerics.Statistics.Statistics.Mean(values);
    }
    protected double SumOf(double[] values)
    {
        // Meant for arrays whose entries already carry their draw weights, where the plain sum is
        // the weighted total.
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        double sum = 0;
        foreach (double value in values)
        {
            sum += value;
        }
        return sum;
    }
    /// <summary>
    /// Calculation of the median
    /// </summary>
    public double Median(int measure)
    {
        // Same update requirement as Mean; the median comes from MathNet without sorting the
        // stored array.
        double[] draws = GetDraws(measure);
        return MedianOf(draws);
    }
    /// <summary>
    /// Calculation of the median
    /// </summary>
    public double TrimmedMedian(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        // Median of the trimmed, sorted copy.
        double[] draws = GetTrimmedDraws(measure, lowerPercent, upperPercent, cancel);
        return MedianOf(draws);
    }
    protected double MedianOf(double[] values)
    {
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        return MathNet.Numerics.Statistics.Statistics.Median(values);
    }
    public double StandardDeviation(int measure, bool weighted)
    {
        double[] draws = GetDraws(measure);
        // With weighted = true the draws array is ignored and each draw is read again with its
        // weight.
        return StandardDeviationOf(measure, draws, weighted);
    }
    public double TrimmedStandardDeviation(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        double[] draws = GetTrimmedDraws(measure, lowerPercent, upperPercent, cancel);
        return StandardDeviationOf(measure, draws, false);
    }
    protected double StandardDeviationOf(int measure, double[] values, bool weighted)
    {
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (weighted)
        {
            // Computes sqrt(Σ w·(v² − m²)), where m is the pass aggregate. For example, weights
            // 0.5 and 0.5 with values 1 and 3 and m = 2 give sqrt(−1.5 + 2.5) = 1.
            double average = GetDrawAverage(measure);
            average *= average;
            double sum = 0;
            for (int draw = 1; draw <= DrawSampler.Budget; draw++)
            {
                double weight = DrawWeight(draw);
                double value = GetDraw(measure, draw);
                double term = weight * (value * value - average);
                sum += term;
            }
            return Math.Sqrt(sum);
        }
        else
        {
            if (values == null)
            {
                return double.MaxValue;
            }
            // MathNet's sample standard deviation, with an n − 1 divisor.
            return MathNet.Numerics.Statistics.Statistics.StandardDeviation(values);
        }
    }
    /// <summary>
    /// Calculation of the standard deviation
    /// </summary>
    protected double StdDevOf(double[] values)
    {
        // Same guards as MeanOf. It serves the working set Path arrays, which have no measure
        // code.
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        return MathNet.Numerics.Statistics.Statistics.StandardDeviation(values);
    }
    /// <summary>
    /// Calculation of the minimum
    /// </summary>
    public double Minimum(int measure)
    {
        // Smallest stored draw value; it needs a prior Update like Mean.
        double[] draws = GetDraws(measure);
        return MinimumOf(draws);
    }
    /// <summary>
    /// Calculation of the minimum
    /// </summary>
    public double TrimmedMinimum(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        // After trimming, this is the smallest value that remains.
        double[] draws = GetTrimmedDraws(measure, lowerPercent, upperPercent, cancel);
        return MinimumOf(draws);
    }
    protected double MinimumOf(double[] values)
    {
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        return MathNet.Numerics.Statistics.Statistics.Minimum(values);
    }
    /// <summary>
    /// Calculation of the maximum
    /// </summary>
    public double Maximum(int measure)
    {
        // Largest stored draw value; it needs a prior Update like Mean.
        double[] draws = GetDraws(measure);
        return MaximumOf(draws);
    }
    /// <summary>
    /// Calculation of the maximum
    /// </summary>
    public double TrimmedMaximum(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        // After trimming, this is the largest value that remains.
        double[] draws = GetTrimmedDraws(measure, lowerPercent, upperPercent, cancel);
        return MaximumOf(draws);
    }
    protected double MaximumOf(double[] values)
    {
        if (HasDetails())
        {
            return double.MaxValue;
        }
        if (values == null)
        {
            return double.MaxValue;
        }
        return MathNet.Numerics.Statistics.Statistics.Maximum(values);
    }
    public double[] GetDraws(int measure)
    {
        // Returns the stored array itself, not a copy, so a caller that changes it changes the
        // stored draws.
        if (measure == MeasureD)
        {
            return dErrorDraws;
        }
        if (measure == MeasureA)
        {
            return aErrorDraws;
        }
        if (measure == MeasureB)
        {
            return bEstimateDraws;
        }
        if (measure == MeasureS)
        {
            return sEstimateDraws;
        }
        throw new ConfigurationException(StringTable.a(22275));
    }
    public double[] GetTrimmedDraws(int measure, double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        double[] draws = GetDraws(measure);
        if (draws == null)
        {
            return null;
        }
        // A copy is sorted so the stored draws keep their draw order.
        List<double> sorted = new List<double>(draws);
        sorted.Sort();
        // Counts are a percentage of Budget rounded with Math.Round's default to-even rule. For
        // example, Budget 100 with 5 and 2.5 percent removes 5 low and 2 high values, leaving 93.
        // Cuts that together exceed the count make RemoveRange throw.
        int lower = System.Convert.ToInt32(Math.Round(lowerPercent * DrawSampler.Budget / 100, 0));
        int upper = System.Convert.ToInt32(Math.Round(upperPercent * DrawSampler.Budget / 100, 0));
        sorted.RemoveRange(0, lower);
        sorted.RemoveRange(sorted.Count - upper, upper);
        return sorted.ToArray();
    }
    protected double GetDraw(int measure, int draw)
    {
        // draw is 1-based. Any measure code other than D, A or B reads the S array.
        if (measure == MeasureD)
        {
            return dErrorDraws[draw - 1];
        }
        if (measure == MeasureA)
        {
            return aErrorDraws[draw - 1];
        }
        if (measure == MeasureB)
        {
            return bEstimateDraws[draw - 1];
        }
        return sEstimateDraws[draw - 1];
    }
    protected double GetDrawAverage(int measure)
    {
        // Returns the pass aggregate for a measure; codes other than D, A and B fall through to S.
        if (measure == MeasureD)
        {
            return dErrorDraw;
        }
        if (measure == MeasureA)
        {
            return aErrorDraw;
        }
        if (measure == MeasureB)
        {
            return bEstimateDraw;
        }
        return sEstimateDraw;
    }
    public int CountTrimmedDraws(double lowerPercent, double upperPercent, CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        // Uses the same trimming rule as GetTrimmedDraws on the D draws. A null array throws from
        // the List constructor.
        List<double> sorted = new List<double>(GetDraws(MeasureD));
        sorted.Sort();
        int lower = System.Convert.ToInt32(Math.Round(lowerPercent * DrawSampler.Budget / 100, 0));
        int upper = System.Convert.ToInt32(Math.Round(upperPercent * DrawSampler.Budget / 100, 0));
        sorted.RemoveRange(0, lower);
        sorted.RemoveRange(sorted.Count - upper, upper);
        return sorted.Count;
    }
    /// <summary>
    /// To be run on base only
    /// </summary>
    protected void ak()
    {
        // Fills a [situation, alternative, prior] table of scores, with 0 where an alternative
        // lacks the attribute. Each alternative's column list needs at least as many entries as
        // there are priors.
        Scenario current = Scenario;
        DesignSpec spec = current.Dimension;
        DesignMatrix design = current.Model;
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        int priorCount = spec.Priors.Count;
        attributeLevels = new double[rows, alternatives, priorCount];
        for (int row = 0; row < rows; row++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                List<Ngene.Attribute> attributes = spec.Columns[alternative];
                for (int index = 0; index < priorCount; index++)
                {
                    Ngene.Attribute attribute = attributes[index];
                    if (attribute != null)
                    {
                        attributeLevels[row, alternative, index] = attribute.Score(design, row, spec.Codings[index], spec.LevelColumns[index]);
                    }
                    else
                    {
                        attributeLevels[row, alternative, index] = 0;
                    }
                }
            }
        }
    }
    /// <summary>
    /// To be run on base only
    /// </summary>
    protected virtual double cs(int row, int alternative, int attributeIndex, double coefficient)
    {
        // Sums, over every other alternative, the positive part of (their level − own level) when
        // the coefficient is positive, or the negative part otherwise. Own 3 against 5 and 1 gives
        // 2 with a positive coefficient and −2 with a negative one.
        double total = 0;
        DesignMatrix design = Scenario.Model;
        DesignSpec spec = Scenario.Dimension;
        int alternativeCount = spec.Alternatives.Count;
        Ngene.Attribute attribute = spec.Columns[alternative][attributeIndex];
        // A missing attribute contributes 0, and so does a missing attribute in another
        // alternative's column.
        if (attribute != null)
        {
            int levelB = spec.LevelColumns[attributeIndex];
            int levelA = spec.Codings[attributeIndex];
            double own = attribute.Score(design, row, levelA, levelB);
            for (int other = 0; other < alternativeCount; other++)
            {
                if (other != alternative)
                {
                    Ngene.Attribute otherAttribute = Scenario.Dimension.Columns[other][attributeIndex];
                    double value = 0;
                    if (otherAttribute != null)
                    {
                        value = otherAttribute.Score(design, row, levelA, levelB);
                    }
                    if (coefficient > 0)
                    {
                        total += Math.Max(0, value - own);
                    }
                    else if (coefficient <= 0)
                    {
                        total += Math.Min(0, value - own);
                    }
                }
            }
        }
        return total;
    }
    public virtual bool TryEvaluate(int drawKind, int draw, bool accumulate, int matrixKind, CancelCheck cancel)
    {
        // Evaluation order: clear the matrix, then compute utilities, probabilities, levels,
        // weighted levels, expected levels and the score matrix. After that come ZᵀZ, boundary
        // zeroing, the optional diagonal terms and storage, followed by inversion, the consistency
        // check, reduction and a variance sign check.
        Matrix<double> information = GetInformationMatrix(matrixKind);
        Matrix<double> covariance;
        try
        {
            // An unknown kind has no matrix, and that counts as a failed evaluation.
            if (information == null)
            {
                Invalidate();
                return false;
            }
            information.Clear();
            if (IsAggregate == false)
            {
                ComputeUtilities(draw, drawKind);
                ComputeSoftmaxProbabilities(draw, drawKind);
                FillAttributeLevels(draw, drawKind);
                WeightLevels();
                SumWeightedLevels();
                BuildScoreMatrix();
                // MathNet's + operator returns a new matrix, so the local now points away from the
                // stored instance; az writes it back.
                Matrix<double> product = scoreMatrix.Transpose() * scoreMatrix;
                information += product;
                information.Determinant();
                ApplyBoundary(information);
                if (Options.RepeatHeader)
                {
                    am(information);
                }
                az(matrixKind, information);
            }
            else
            {
                int index = 0;
                foreach (ChoiceModelBase child in Children)
                {
                    // accumulate is false here, so the children do not add into their own
                    // informationAverage. Each child's result flag is not checked, and its matrix
                    // is added as that call left it.
                    child.TryEvaluate(drawKind, draw, IsAggregate == false, matrixKind, cancel);
                    // The proportion is looked up by the child's position in Children.
                    information += child.GetInformationMatrix(matrixKind) * OwnerLayer.Proportion(index);
                    // Marks the child stale, so its own next Update recomputes rather than reusing
                    // this pass's state.
                    child.Refresh();
                    index++;
                }
                az(matrixKind, information);
            }
        }
        catch (ConfigurationException)
        {
            Invalidate();
            return false;
        }
        try
        {
            // Inverts the full TotalCount-square information matrix; hidden parameters are dropped
            // only afterwards.
            covariance = Invert(ref information);
        }
        catch (Exception ex) when ((ex is MathNet.Numerics.NonConvergenceException ||
            ex is MathNet.Numerics.InvalidParameterException ||
            ex is MathNet.Numerics.MemoryAllocationException ||
            ex is MathNet.Numerics.NativeInterfaceException ||
            ex is MathNet.Numerics.NumericalBreakdownException ||
            ex is MathNet.Numerics.SingularUMatrixException))
        {
            Invalidate();
            return false;
        }
        catch (NullReferenceException)
        {
            Invalidate();
            return false;
        }
        // al returns true to reject, covering inversions that succeed without throwing but give an
        // inconsistent determinant.
        if (al(information, covariance))
        {
            Invalidate();
            return false;
        }
        // Keeps only the rows and columns flagged in dtw, so the stored covariance is
        // EffectiveCount square.
        ReduceToIncluded(ref covariance);
        // A negative variance on the diagonal rejects the evaluation.
        for (int index = 0; index < EffectiveCount; index++)
        {
            if (covariance[index, index] < 0)
            {
                Invalidate();
                return false;
            }
        }
        // Stores the reduced covariance under the matrix kind; the weighted pass therefore writes
        // covarianceDraw.
        ba(matrixKind, covariance);
        // Only draw-kind evaluations at the level where the pass started feed informationAverage. The
        // averaging step in ComputeDraws divides by Budget afterwards, while the weighted path
        // relies on pre-weighted terms.
        if (accumulate && matrixKind == KindDraw)
        {
            if (UsesWeightedDraws)
            {
                double weight = DrawWeight(draw);
                // For example, a draw weight of 0.2 adds one fifth of this draw's information to
                // the sum.
                informationAverage = informationAverage + information * weight;
            }
            else
            {
                informationAverage = informationAverage + information;
            }
        }
        return true;
    }
    protected bool al(Matrix<double> information, Matrix<double> covariance)
    {
        // Returns true (reject) for a non-positive information determinant, a negative inverse
        // determinant, or a root mismatch.
        double determinant = information.Determinant();
        if (determinant <= 0)
        {
            return true;
        }
        // For a true inverse, det(cov)^(1/K) equals 1/det(info)^(1/K). A gap above 1e-11 of that
        // value (1e-11 absolute below 1) is treated as a failed inversion, which catches
        // near-singular matrices that invert without throwing.
        double expected = 1 / Math.Pow(determinant, 1.0 / Size);
        // For example, det(info) = 625 with Size 4 expects 1/5 = 0.2 as the fourth root of the
        // inverse's determinant.
        double inverseDeterminant = covariance.Determinant();
        if (inverseDeterminant < 0)
        {
            return true;
        }
        double actual = Math.Pow(inverseDeterminant, 1.0 / Size);
        if (Math.Abs(expected - actual) > 0.00000000001 * Math.Max(1, expected))
        {
            return true;
        }
        return false;
    }
    protected virtual void ApplyBoundary(Matrix<double> information)
    {
        // index counts only estimable priors, so it follows the information matrix rows. A zeroed
        // row and column make the determinant 0, which al rejects unless a later step restores the
        // diagonal.
        int size = information.ColumnCount;
        int index = 0;
        foreach (Ngene.Prior prior in Scenario.Dimension.Priors)
        {
            if (IsEstimable(prior))
            {
                if (prior.ZeroInformation == true)
                {
                    for (int other = 0; other < size; other++)
                    {
                        information[other, index] = 0;
                        information[index, other] = 0;
                    }
                }
                index++;
            }
        }
    }
    protected void am(Matrix<double> information)
    {
        // Adds Spread² to the diagonal for Gauss-Hermite priors. offset counts the blended and
        // compound priors seen so far; a compound prior's scale part goes at index + offset. For
        // example, a first compound prior at index 2 puts its scale term at [3, 3].
        List<Ngene.Prior> priors = Scenario.Dimension.Priors;
        int offset = 0;
        for (int index = 0; index < priors.Count; index++)
        {
            Ngene.Prior prior = priors[index];
            if (prior is GaussHermitePrior)
            {
                information[index, index] = information[index, index] + prior.Spread * prior.Spread;
            }
            else if (prior is BlendedPrior)
            {
                offset++;
            }
            else if (prior is GaussHermitePrior2)
            {
                offset++;
                GaussHermitePrior2 compound = prior as GaussHermitePrior2;
                if (compound.OffsetPrior is GaussHermitePrior)
                {
                    information[index, index] = information[index, index] + compound.OffsetPrior.Spread * compound.OffsetPrior.Spread;
                }
                if (compound.ScalePrior is GaussHermitePrior)
                {
                    information[index + offset, index + offset] = information[index + offset, index + offset] + compound.ScalePrior.Spread * compound.ScalePrior.Spread;
                }
            }
        }
    }
    protected bool an(int drawKind, int draw, int matrixKind, CancelCheck cancel)
    {
        // The draw is evaluated only when the scenario accepts visiting it; otherwise the model is
        // invalidated.
        if (Scenario.TryVisit(draw))
        {
            return TryEvaluate(drawKind, draw, IsAggregate == false, matrixKind, cancel);
        }
        else
        {
            Invalidate();
            return false;
        }
    }
    /// <summary>
    /// To be run on base only
    /// </summary>
    protected virtual void ComputeUtilities(int draw, int drawKind)
    {
        // Utility is Σ coefficient × level over the alternative's attributes, with the column
        // index doubling as prior index. For example, coefficients (−0.5, 0.2) with levels (2, 10)
        // give 1. In relative mode, coefficient × cs difference is subtracted instead.
        Scenario current = Scenario;
        DesignSpec spec = current.Dimension;
        DesignMatrix design = current.Model;
        int rows = ChoiceSituationCount;
        int alternatives = spec.Alternatives.Count;
        for (int row = 0; row < rows; row++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                double utility = 0;
                List<Ngene.Attribute> attributes = spec.Columns[alternative];
                for (int index = 0; index < attributes.Count; index++)
                {
                    Ngene.Attribute attribute = attributes[index];
                    if (attribute != null)
                    {
                        double coefficient = spec.Priors[index].ValueAt(draw, drawKind, current.Counts);
                        int levelB = spec.LevelColumns[index];
                        int levelA = spec.Codings[index];
                        double level = attribute.Score(design, row, levelA, levelB);
                        if (IsRelative)
                        {
                            if (coefficient == 0)
                            {
                                coefficient = global::ChoiceModelBase.dx;
                            }
                            double difference = cs(row, alternative, index, coefficient);
                            utility -= coefficient * difference;
                        }
                        else
                        {
                            utility += coefficient * level;
                        }
                    }
                }
                utilities[row, alternative] = utility;
            }
        }
    }
    /// <summary>
    /// To be run on base only
    /// </summary>
    protected virtual void ComputeSoftmaxProbabilities(int draw, int drawKind)
    {
        // p = exp(u) / Σ exp(u). For example, utilities (0, ln 3) give 0.25 and 0.75. Utilities
        // are exponentiated as they are, so one above about 709 overflows to infinity and its row
        // becomes NaN.
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        for (int row = 0; row < rows; row++)
        {
            double sum = 0;
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                double value = Math.Exp(utilities[row, alternative]);
                expUtilities[alternative] = value;
                sum += value;
            }
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                probabilities[row, alternative] = expUtilities[alternative] / sum;
            }
        }
    }
    private void FillAttributeLevels(int draw, int drawKind)
    {
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        Scenario current = Scenario;
        DesignSpec spec = current.Dimension;
        DesignMatrix design = current.Model;
        // Row position is situation × alternatives + alternative; with 3 alternatives, situation 2
        // and alternative 1 go to row 7.
        for (int row = 0; row < rows; row++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                int position = row * alternatives + alternative;
                for (int index = 0; index < spec.Columns[alternative].Count; index++)
                {
                    Ngene.Attribute attribute = spec.Columns[alternative][index];
                    // A null attribute leaves its cell untouched, so it keeps the zero from
                    // Initialize as long as the column layout does not change.
                    if (attribute != null)
                    {
                        double coefficient = spec.Priors[index].ValueAt(draw, drawKind, current.Counts);
                        int levelA = spec.Codings[index];
                        int levelB = spec.LevelColumns[index];
                        double level = attribute.Score(design, row, levelA, levelB);
                        // In relative mode the coefficient only picks cs's branch, and the stored
                        // level is the difference cs returns.
                        if (IsRelative)
                        {
                            if (coefficient == 0)
                            {
                                coefficient = global::ChoiceModelBase.dx;
                            }
                            double difference = cs(row, alternative, index, coefficient);
                            levels[position, index] = difference;
                        }
                        else
                        {
                            levels[position, index] = level;
                        }
                    }
                }
            }
        }
    }
    private void WeightLevels()
    {
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        // Only the first Priors.Count columns are weighted, matching the columns that
        // FillAttributeLevels writes.
        int priorCount = Scenario.Dimension.Priors.Count;
        int position = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                for (int index = 0; index < priorCount; index++)
                {
                    weightedLevels[position, index] = levels[position, index] * probabilities[row, alternative];
                }
                position++;
            }
        }
    }
    private void SumWeightedLevels()
    {
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        int priorCount = Scenario.Dimension.Priors.Count;
        for (int row = 0; row < rows; row++)
        {
            for (int index = 0; index < priorCount; index++)
            {
                // The probability-weighted mean level of one situation is copied to every
                // alternative row. For example, p = (0.25, 0.75) and levels (2, 6) give 5.
                double sum = 0;
                int start = row * alternatives;
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    sum += weightedLevels[start + alternative, index];
                }
                for (int alternative = 0; alternative < alternatives; alternative++)
                {
                    expectedLevels[start + alternative, index] = sum;
                }
            }
        }
    }
    private void BuildScoreMatrix()
    {
        // Each entry is (level − expected) × sqrt(p), so ZᵀZ = Σ p (x − x̄)(x − x̄)ᵀ. Continuing
        // the example: −3 × 0.5 = −1.5 and 1 × 0.866; squared they sum to 3 = 0.25 × 9 + 0.75 × 1.
        int rows = ChoiceSituationCount;
        int alternatives = AlternativeCount;
        int priorCount = Scenario.Dimension.Priors.Count;
        int position = 0;
        for (int row = 0; row < rows; row++)
        {
            for (int alternative = 0; alternative < alternatives; alternative++)
            {
                int column = 0;
                for (int index = 0; index < priorCount; index++)
                {
                    // Fixed-mean priors get no column, which keeps scoreMatrix TotalCount wide.
                    if (EstimableParameters[index])
                    {
                        scoreMatrix[position, column] = (levels[position, index] - expectedLevels[position, index]) * Math.Sqrt(probabilities[row, alternative]);
                        column++;
                    }
                }
                position++;
            }
        }
    }
    protected virtual void ReduceToIncluded(ref Matrix<double> matrix)
    {
        // For example, dtw = [T, F, T] keeps rows and columns 0 and 2 in a 2 × 2 result. The ref
        // parameter lets the caller's variable point to the new matrix.
        Matrix<double> reduced = Matrix<double>.Build.Dense(EffectiveCount, EffectiveCount);
        int row = 0;
        for (int source = 0; source < TotalCount; source++)
        {
            if (dtw[source])
            {
                int column = 0;
                for (int other = 0; other < TotalCount; other++)
                {
                    if (dtw[other])
                    {
                        reduced[row, column] = matrix[source, other];
                        column++;
                    }
                }
                row++;
            }
        }
        matrix = reduced;
    }
    public virtual bool HasDetails()
    {
        // True when there is no fixed covariance, that is, before the first successful fixed pass
        // or after Invalidate. The statistics helpers then return double.MaxValue.
        return covarianceFixed == null;
    }
    protected void Invalidate()
    {
        // B is reset to 0 rather than MaxValue, because Calculate reports a zero B as
        // double.MaxValue. Draw arrays and working sets are left as they are.
        dError = double.MaxValue;
        aError = double.MaxValue;
        sEstimate = double.MaxValue;
        bEstimate = 0;
        dErrorDraw = double.MaxValue;
        aErrorDraw = double.MaxValue;
        sEstimateDraw = double.MaxValue;
        bEstimateDraw = 0;
        // Clearing this turns HasDetails true, so every draw statistic reports the worst value
        // until a fixed pass succeeds.
        covarianceFixed = null;
        if (IsAggregate == false)
        {
            Scenario.Reset();
        }
    }
    protected void at()
    {
        // Same as Invalidate, and additionally sets Failed.
        Invalidate();
        Failed = true;
    }
    protected void InvalidateWithError(string message)
    {
        // Reports the message through the error channel after resetting the results.
        Invalidate();
        Ngene.Error.Report(message);
    }
    protected void ResetAverages()
    {
        // Aggregates never allocate duo or dup, so they skip this step.
        if (IsAggregate == false)
        {
            for (int index = 0; index < duo.Length; index++)
            {
                duo[index] = 0;
                dup[index] = 0;
            }
            foreach (Ngene.WorkingSet workingSet in workingSets)
            {
                workingSet.ResetAccumulators();
            }
        }
    }
    protected virtual double DrawWeight(int draw)
    {
        // The weight is the product of the node weights of every drawn component of every prior.
        // For example, components at 0.4 and 0.25 give 0.1. BaseScenario lets an aggregate use its
        // first child's priors.
        List<Ngene.Prior> priors = BaseScenario.Dimension.Priors;
        double weight = 1;
        foreach (Ngene.Prior prior in priors)
        {
            foreach (Ngene.Prior component in prior.DrawnPriors())
            {
                double value = component.NodeWeight(draw);
                weight *= value;
            }
        }
        return weight;
    }
    /// <summary>
    /// Inverse and automatically check
    /// </summary>
    protected virtual Matrix<double> Invert(ref Matrix<double> matrix)
    {
        // Only the Inverse result is returned. A null matrix throws NullReferenceException here,
        // and MathNet failures propagate to the callers' catch blocks.
        matrix.Determinant();
        matrix.ConditionNumber();
        return matrix.Inverse();
    }
    /// <summary>
    /// Return the Fisher information matrix of the given kind
    /// </summary>
    public Matrix<double> GetInformationMatrix(int kind)
    {
        // KindWeighted maps to the average sum. An unknown kind returns null, which callers treat
        // as a failure.
        if (kind == KindFixed)
        {
            return informationFixed;
        }
        if (kind == KindDraw)
        {
            return informationDraw;
        }
        if (kind == KindWeighted)
        {
            return informationAverage;
        }
        return null;
    }
    protected Matrix<double> GetCovarianceMatrix(int kind)
    {
        // Same kind mapping as GetInformationMatrix.
        if (kind == KindFixed)
        {
            return covarianceFixed;
        }
        if (kind == KindDraw)
        {
            return covarianceDraw;
        }
        if (kind == KindWeighted)
        {
            return covarianceAverage;
        }
        return null;
    }
    protected Matrix<double> InvertInformationMatrix(int kind)
    {
        // Returns the full inverse, or null after invalidating when inversion fails.
        Matrix<double> information = GetInformationMatrix(kind);
        Matrix<double> covariance;
        try
        {
            covariance = Invert(ref information);
        }
        catch (Exception ex) when ((ex is MathNet.Numerics.NonConvergenceException ||
            ex is MathNet.Numerics.InvalidParameterException ||
            ex is MathNet.Numerics.MemoryAllocationException ||
            ex is MathNet.Numerics.NativeInterfaceException ||
            ex is MathNet.Numerics.NumericalBreakdownException ||
            ex is MathNet.Numerics.SingularUMatrixException))
        {
            Invalidate();
            return null;
        }
        catch (NullReferenceException)
        {
            Invalidate();
            return null;
        }
        if (covariance == null)
        {
            return null;
        }
        return covariance;
    }
    protected Matrix<double> az(int kind, Matrix<double> matrix)
    {
        // Writes the matrix back under its kind, since matrix arithmetic in TryEvaluate creates
        // new instances. The return value is always null.
        if (kind == KindFixed)
        {
            informationFixed = matrix;
        }
        else if (kind == KindDraw)
        {
            informationDraw = matrix;
        }
        else if (kind == KindWeighted)
        {
            informationAverage = matrix;
        }
        return null;
    }
    protected Matrix<double> ba(int kind, Matrix<double> matrix)
    {
        // Same kind mapping as az, for the covariance matrices. It also always returns null.
        if (kind == KindFixed)
        {
            covarianceFixed = matrix;
        }
        else if (kind == KindDraw)
        {
            covarianceDraw = matrix;
        }
        else if (kind == KindWeighted)
        {
            covarianceAverage = matrix;
        }
        return null;
    }
    public void ExportStatistics(Dictionary<string, string> values, CancelCheck cancel)
    {
        // With draws, this exports the four fixed values (B × 100) and five statistics per measure
        // read from the stored arrays without updating first. Without draws, the formatters run
        // EnsureUpdated and export strings.
        if (UsesDraws)
        {
            AddStatistic(StringTable.a(24006), "", dError, values);
            AddStatistic(StringTable.a(24001), "", aError, values);
            AddStatistic(StringTable.a(24028), "", bEstimate * 100, values);
            AddStatistic(StringTable.a(23653), "", sEstimate, values);
            AddStatistic(StringTable.a(24006), StringTable.a(23664), Mean(MeasureD), values);
            AddStatistic(StringTable.a(24006), StringTable.a(23627), Median(MeasureD), values);
            AddStatistic(StringTable.a(24006), StringTable.a(22387), StandardDeviation(MeasureD, UsesWeightedDraws), values);
            AddStatistic(StringTable.a(24006), StringTable.a(23616), Minimum(MeasureD), values);
            AddStatistic(StringTable.a(24006), StringTable.a(23644), Maximum(MeasureD), values);
            AddStatistic(StringTable.a(24001), StringTable.a(23664), Mean(MeasureA), values);
            AddStatistic(StringTable.a(24001), StringTable.a(23627), Median(MeasureA), values);
            AddStatistic(StringTable.a(24001), StringTable.a(22387), StandardDeviation(MeasureA, UsesWeightedDraws), values);
            AddStatistic(StringTable.a(24001), StringTable.a(23616), Minimum(MeasureA), values);
            AddStatistic(StringTable.a(24001), StringTable.a(23644), Maximum(MeasureA), values);
            AddStatistic(StringTable.a(24028), StringTable.a(23664), Mean(MeasureB), values);
            AddStatistic(StringTable.a(24028), StringTable.a(23627), Median(MeasureB), values);
            AddStatistic(StringTable.a(24028), StringTable.a(22387), StandardDeviation(MeasureB, UsesWeightedDraws), values);
            AddStatistic(StringTable.a(24028), StringTable.a(23616), Minimum(MeasureB), values);
            AddStatistic(StringTable.a(24028), StringTable.a(23644), Maximum(MeasureB), values);
            AddStatistic(StringTable.a(23653), StringTable.a(23664), Mean(MeasureS), values);
            AddStatistic(StringTable.a(23653), StringTable.a(23627), Median(MeasureS), values);
            AddStatistic(StringTable.a(23653), StringTable.a(22387), StandardDeviation(MeasureS, UsesWeightedDraws), values);
            AddStatistic(StringTable.a(23653), StringTable.a(23616), Minimum(MeasureS), values);
            AddStatistic(StringTable.a(23653), StringTable.a(23644), Maximum(MeasureS), values);
            return;
        }
        AddEntry(StringTable.a(24006), "", FormatDError(cancel), values);
        AddEntry(StringTable.a(24001), "", FormatAError(cancel), values);
        AddEntry(StringTable.a(24028), "", FormatBEstimate(cancel), values);
        AddEntry(StringTable.a(23653), "", FormatSEstimate(cancel), values);
    }
    protected void AddStatistic(string group, string detail, double value, Dictionary<string, string> values)
    {
        // Uses the current culture's default number format.
        string text = value.ToString();
        AddEntry(group, detail, text, values);
    }

    protected void AddEntry(string group, string detail, string value, Dictionary<string, string> values)
    {
        // The key is Description, group and, when present, detail, joined by one separator entry.
        // A repeated key throws, so exporting twice into one dictionary fails.
        string key = Description + StringTable.a(18547) + group;
        if (detail != "")
        {
            key = key + StringTable.a(18547) + detail;
        }
        if (values.ContainsKey(key))
        {
            throw new ConfigurationException(StringTable.a(22348));
        }
        values.Add(key, value);
    }
    public virtual string DetailDescription
    {
        get
        {
            // The prefix and name come from the owner layer's source for an aggregate and from the
            // scenario's dimension otherwise.
            StringBuilder builder = new StringBuilder();
            if (IsAggregate)
            {
                builder.Append(StringTable.a(22462));
                builder.Append(OwnerLayer.Source.Name);
            }
            else
            {
                builder.Append(StringTable.a(23136));
                builder.Append(Scenario.Dimension.Name);
            }
            builder.Append(StringTable.a(23161));
            builder.Append(Description);
            builder.Append(StringTable.a(16753));
            return builder.ToString();
        }
    }
    /// <summary>
    /// Summary Statistics
    /// </summary>
    public virtual DataTable BuildSummaryTable()
    {
        // Rows are built as string lists and padded by ToDataTable. Two header rows appear only
        // with a sampler. Each measure row has the fixed value, then either five draw statistics
        // or one weighted aggregate, then five trimmed statistics when Options.UseSortOrder is on
        // and weights are not used.
        CancelCheck cancel = null;
        bool hasDraws = DrawSampler != null;
        bool showTrimmed = Options.UseSortOrder;
        // Trimming is not shown for weighted draws, whose single aggregate has no order
        // statistics.
        if (UsesWeightedDraws)
        {
            showTrimmed = false;
        }
        List<List<string>> rows = new List<List<string>>();
        if (hasDraws)
        {
            if (UsesWeightedDraws == false)
            {
                List<string> header = new List<string>();
                header.Add("");
                header.Add("");
                header.Add(StringTable.a(22451));
                header.Add("");
                header.Add("");
                header.Add("");
                header.Add("");
                if (showTrimmed)
                {
                    header.Add(StringTable.a(22410));
                    header.Add("");
                    header.Add("");
                    header.Add("");
                    header.Add("");
                    // The header states the trim bounds and how many D draws remain after
                    // trimming.
                    string trimmed = StringTable.a(22423) + Options.LowerBound.ToString() + StringTable.a(22511) + Options.UpperBound.ToString() + StringTable.a(22498) + CountTrimmedDraws(Options.LowerBound, Options.UpperBound, cancel).ToString() + StringTable.a(22476);
                    header.Add(trimmed);
                }
                rows.Add(header);
            }
            List<string> columns = new List<string>();
            columns.Add("");
            columns.Add(StringTable.a(23093));
            if (UsesWeightedDraws == false)
            {
                columns.Add(StringTable.a(23047));
                columns.Add(StringTable.a(22491));
                columns.Add(StringTable.a(23042));
                columns.Add(StringTable.a(23067));
                columns.Add(StringTable.a(23055));
            }
            else
            {
                columns.Add(StringTable.a(22482));
            }
            if (showTrimmed)
            {
                columns.Add(StringTable.a(23047));
                columns.Add(StringTable.a(22491));
                columns.Add(StringTable.a(23042));
                columns.Add(StringTable.a(23067));
                columns.Add(StringTable.a(23055));
            }
            rows.Add(columns);
        }
        List<string> dRow = new List<string>();
        dRow.Add(StringTable.a(22052));
        dRow.Add(FormatDError(cancel));
        if (hasDraws)
        {
            if (UsesWeightedDraws == false)
            {
                dRow.Add(Options.p(TrimmedMean(MeasureD, 0, 0, cancel), false));
                dRow.Add(Options.p(TrimmedStandardDeviation(MeasureD, 0, 0, cancel), false));
                dRow.Add(Options.p(TrimmedMedian(MeasureD, 0, 0, cancel), false));
                dRow.Add(Options.p(TrimmedMinimum(MeasureD, 0, 0, cancel), false));
                dRow.Add(Options.p(TrimmedMaximum(MeasureD, 0, 0, cancel), false));
            }
            else
            {
                dRow.Add(Options.p(dErrorDraw, false));
            }
            if (showTrimmed)
            {
                dRow.Add(Options.p(TrimmedMean(MeasureD, Options.LowerBound, Options.UpperBound, cancel), false));
                dRow.Add(Options.p(TrimmedStandardDeviation(MeasureD, Options.LowerBound, Options.UpperBound, cancel), false));
                dRow.Add(Options.p(TrimmedMedian(MeasureD, Options.LowerBound, Options.UpperBound, cancel), false));
                dRow.Add(Options.p(TrimmedMinimum(MeasureD, Options.LowerBound, Options.UpperBound, cancel), false));
                dRow.Add(Options.p(TrimmedMaximum(MeasureD, Options.LowerBound, Options.UpperBound, cancel), false));
            }
        }
        rows.Add(dRow);
        List<string> aRow = new List<string>();
        aRow.Add(StringTable.a(22076));
        aRow.Add(FormatAError(cancel));
        if (hasDraws)
        {
            if (UsesWeightedDraws == false)
            {
                aRow.Add(Options.p(TrimmedMean(MeasureA, 0, 0, cancel), false));
                aRow.Add(Options.p(TrimmedStandardDeviation(MeasureA, 0, 0, cancel), false));
                aRow.Add(Options.p(TrimmedMedian(MeasureA, 0, 0, cancel), false));
                aRow.Add(Options.p(TrimmedMinimum(MeasureA, 0, 0, cancel), false));
                aRow.Add(Options.p(TrimmedMaximum(MeasureA, 0, 0, cancel), false));
            }
            else
            {
                aRow.Add(Options.p(aErrorDraw, false));
            }
            if (showTrimmed)
            {
                aRow.Add(Options.p(TrimmedMean(MeasureA, Options.LowerBound, Options.UpperBound, cancel), false));
                aRow.Add(Options.p(TrimmedStandardDeviation(MeasureA, Options.LowerBound, Options.UpperBound, cancel), false));
                aRow.Add(Options.p(TrimmedMedian(MeasureA, Options.LowerBound, Options.UpperBound, cancel), false));
                aRow.Add(Options.p(TrimmedMinimum(MeasureA, Options.LowerBound, Options.UpperBound, cancel), false));
                aRow.Add(Options.p(TrimmedMaximum(MeasureA, Options.LowerBound, Options.UpperBound, cancel), false));
            }
        }
        rows.Add(aRow);
        // Aggregates show only the D and A rows. B, S and the per-model rows need this instance's
        // own probabilities and working sets.
        if (IsAggregate == false)
        {
            List<string> bRow = new List<string>();
            bRow.Add(StringTable.a(22068));
            bRow.Add(FormatBEstimate(cancel));
            if (hasDraws)
            {
                if (UsesWeightedDraws == false)
                {
                    bRow.Add(Options.p(TrimmedMean(MeasureB, 0, 0, cancel), false));
                    bRow.Add(Options.p(TrimmedStandardDeviation(MeasureB, 0, 0, cancel), false));
                    bRow.Add(Options.p(TrimmedMedian(MeasureB, 0, 0, cancel), false));
                    bRow.Add(Options.p(TrimmedMinimum(MeasureB, 0, 0, cancel), false));
                    bRow.Add(Options.p(TrimmedMaximum(MeasureB, 0, 0, cancel), false));
                }
                else
                {
                    bRow.Add(Options.p(bEstimateDraw, false));
                }
                if (showTrimmed)
                {
                    bRow.Add(Options.p(TrimmedMean(MeasureB, Options.LowerBound, Options.UpperBound, cancel), false));
                    bRow.Add(Options.p(TrimmedStandardDeviation(MeasureB, Options.LowerBound, Options.UpperBound, cancel), false));
                    bRow.Add(Options.p(TrimmedMedian(MeasureB, Options.LowerBound, Options.UpperBound, cancel), false));
                    bRow.Add(Options.p(TrimmedMinimum(MeasureB, Options.LowerBound, Options.UpperBound, cancel), false));
                    bRow.Add(Options.p(TrimmedMaximum(MeasureB, Options.LowerBound, Options.UpperBound, cancel), false));
                }
            }
            rows.Add(bRow);
            List<string> sRow = new List<string>();
            sRow.Add(StringTable.a(22025));
            sRow.Add(FormatSEstimate(cancel));
            if (hasDraws)
            {
                if (UsesWeightedDraws == false)
                {
                    sRow.Add(Options.p(TrimmedMean(MeasureS, 0, 0, cancel), false));
                    sRow.Add(Options.p(TrimmedStandardDeviation(MeasureS, 0, 0, cancel), false));
                    sRow.Add(Options.p(TrimmedMedian(MeasureS, 0, 0, cancel), false));
                    sRow.Add(Options.p(TrimmedMinimum(MeasureS, 0, 0, cancel), false));
                    sRow.Add(Options.p(TrimmedMaximum(MeasureS, 0, 0, cancel), false));
                }
                else
                {
                    sRow.Add(Options.p(sEstimateDraw, false));
                }
                if (showTrimmed)
                {
                    sRow.Add(Options.p(TrimmedMean(MeasureS, Options.LowerBound, Options.UpperBound, cancel), false));
                    sRow.Add(Options.p(TrimmedStandardDeviation(MeasureS, Options.LowerBound, Options.UpperBound, cancel), false));
                    sRow.Add(Options.p(TrimmedMedian(MeasureS, Options.LowerBound, Options.UpperBound, cancel), false));
                    sRow.Add(Options.p(TrimmedMinimum(MeasureS, Options.LowerBound, Options.UpperBound, cancel), false));
                    sRow.Add(Options.p(TrimmedMaximum(MeasureS, Options.LowerBound, Options.UpperBound, cancel), false));
                }
            }
            rows.Add(sRow);
            for (int definitionIndex = 0; definitionIndex < Scenario.Dimension.Models.Count; definitionIndex++)
            {
                ModelDefinition definition = Scenario.Dimension.Models[definitionIndex];
                Ngene.WorkingSet workingSet = workingSets[definitionIndex];
                List<string> estimateRow = new List<string>();
                // IsDirty selects the row label and whether a separate row for the weighted
                // variance sum follows.
                if (definition.IsDirty)
                {
                    estimateRow.Add(StringTable.a(22046) + definition.Name + StringTable.a(22041));
                }
                else
                {
                    estimateRow.Add(StringTable.a(22046) + definition.Name + StringTable.a(22115));
                }
                estimateRow.Add(FormatValue(cancel, workingSet.Estimate));
                if (hasDraws)
                {
                    if (UsesWeightedDraws == false)
                    {
                        estimateRow.Add(Options.p(MeanOf(workingSet.PathValues), false));
                        estimateRow.Add(Options.p(StdDevOf(workingSet.PathValues), false));
                        estimateRow.Add(Options.p(MedianOf(workingSet.PathValues), false));
                        estimateRow.Add(Options.p(MinimumOf(workingSet.PathValues), false));
                        estimateRow.Add(Options.p(MaximumOf(workingSet.PathValues), false));
                    }
                    else
                    {
                        estimateRow.Add(Options.p(SumOf(workingSet.PathValues), false));
                    }
                }
                rows.Add(estimateRow);
                if (definition.IsDirty)
                {
                    List<string> weightedRow = new List<string>();
                    weightedRow.Add(StringTable.a(22046) + definition.Name + StringTable.a(22136));
                    weightedRow.Add(FormatValue(cancel, workingSet.StdError));
                    if (hasDraws)
                    {
                        if (UsesWeightedDraws == false)
                        {
                            weightedRow.Add(Options.p(MeanOf(workingSet.PathWeights), false));
                            weightedRow.Add(Options.p(StdDevOf(workingSet.PathWeights), false));
                            weightedRow.Add(Options.p(MedianOf(workingSet.PathWeights), false));
                            weightedRow.Add(Options.p(MinimumOf(workingSet.PathWeights), false));
                            weightedRow.Add(Options.p(MaximumOf(workingSet.PathWeights), false));
                        }
                        else
                        {
                            weightedRow.Add(Options.p(SumOf(workingSet.PathWeights), false));
                        }
                    }
                    rows.Add(weightedRow);
                }
                List<string> sizeRow = new List<string>();
                sizeRow.Add(StringTable.a(22046) + definition.Name + StringTable.a(22084));
                sizeRow.Add(FormatValue(cancel, workingSet.Variance));
                if (hasDraws)
                {
                    if (UsesWeightedDraws == false)
                    {
                        sizeRow.Add(Options.p(MeanOf(workingSet.PathIndices), false));
                        sizeRow.Add(Options.p(StdDevOf(workingSet.PathIndices), false));
                        sizeRow.Add(Options.p(MedianOf(workingSet.PathIndices), false));
                        sizeRow.Add(Options.p(MinimumOf(workingSet.PathIndices), false));
                        sizeRow.Add(Options.p(MaximumOf(workingSet.PathIndices), false));
                    }
                    else
                    {
                        sizeRow.Add(Options.p(SumOf(workingSet.PathIndices), false));
                    }
                }
                rows.Add(sizeRow);
            }
            // Empty list used as a blank spacer row.
            rows.Add(new List<string>());
            BuildSummaryRows(hasDraws, rows);
            int precision = Options.Precision;
            for (int definitionIndex = 0; definitionIndex < Scenario.Dimension.Models.Count; definitionIndex++)
            {
                ModelDefinition definition = Scenario.Dimension.Models[definitionIndex];
                Ngene.WorkingSet workingSet = workingSets[definitionIndex];
                rows.Add(new List<string>());
                List<string> labelRow = new List<string>();
                labelRow.Add(StringTable.a(18480));
                foreach (string label in definition.GetLabels(Scenario.Dimension))
                {
                    labelRow.Add(label);
                }
                rows.Add(labelRow);
                List<string> varianceRow = new List<string>();
                varianceRow.Add(StringTable.a(22080) + definition.Name + StringTable.a(22106));
                for (int index = 0; index < workingSet.Sums.Length; index++)
                {
                    double value = workingSet.Sums[index];
                    string text = "";
                    // Worst-value or infinite entries show a placeholder string instead of a
                    // number.
                    if (value == double.MaxValue || double.IsInfinity(value))
                    {
                        text = StringTable.a(18539);
                    }
                    else
                    {
                        value = Math.Round(value, precision);
                        text = value.ToString();
                    }
                    varianceRow.Add(text);
                }
                rows.Add(varianceRow);
                List<string> ratioRow = new List<string>();
                ratioRow.Add(StringTable.a(22080) + definition.Name + StringTable.a(22190));
                for (int index = 0; index < workingSet.SumSquares.Length; index++)
                {
                    double value = workingSet.SumSquares[index];
                    string text = "";
                    if (value == double.MaxValue || double.IsInfinity(value))
                    {
                        text = StringTable.a(18539);
                    }
                    else
                    {
                        value = Math.Round(value, precision);
                        text = value.ToString();
                    }
                    ratioRow.Add(text);
                }
                rows.Add(ratioRow);
                List<string> countRow = new List<string>();
                countRow.Add(StringTable.a(22080) + definition.Name + StringTable.a(22084));
                for (int index = 0; index < workingSet.Counts.Length; index++)
                {
                    double value = workingSet.Counts[index];
                    string text = "";
                    if (value == double.MaxValue || double.IsInfinity(value))
                    {
                        text = StringTable.a(18539);
                    }
                    else
                    {
                        value = Math.Round(value, precision);
                        text = value.ToString();
                    }
                    countRow.Add(text);
                }
                rows.Add(countRow);
                // The draw-averaged Totals, Accumulators and Tallies rows are shown only in the
                // locked state.
                if (Options.IsLockedState)
                {
                    List<string> totalsRow = new List<string>();
                    totalsRow.Add(StringTable.a(22179) + definition.Name + StringTable.a(22205));
                    for (int index = 0; index < workingSet.Totals.Length; index++)
                    {
                        double value = workingSet.Totals[index];
                        string text = "";
                        if (value == double.MaxValue || double.IsInfinity(value))
                        {
                            text = StringTable.a(18539);
                        }
                        else
                        {
                            value = Math.Round(value, precision);
                            text = value.ToString();
                        }
                        totalsRow.Add(text);
                    }
                    rows.Add(totalsRow);
                    List<string> accumulatorRow = new List<string>();
                    accumulatorRow.Add(StringTable.a(22179) + definition.Name + StringTable.a(22156));
                    for (int index = 0; index < workingSet.Accumulators.Length; index++)
                    {
                        double value = workingSet.Accumulators[index];
                        string text = "";
                        if (value == double.MaxValue || double.IsInfinity(value))
                        {
                            text = StringTable.a(18539);
                        }
                        else
                        {
                            value = Math.Round(value, precision);
                            text = value.ToString();
                        }
                        accumulatorRow.Add(text);
                    }
                    rows.Add(accumulatorRow);
                    List<string> tallyRow = new List<string>();
                    tallyRow.Add(StringTable.a(22179) + definition.Name + StringTable.a(22172));
                    for (int index = 0; index < workingSet.Tallies.Length; index++)
                    {
                        double value = workingSet.Tallies[index];
                        string text = "";
                        if (value == double.MaxValue || double.IsInfinity(value))
                        {
                            text = StringTable.a(18539);
                        }
                        else
                        {
                            value = Math.Round(value, precision);
                            text = value.ToString();
                        }
                        tallyRow.Add(text);
                    }
                    rows.Add(tallyRow);
                }
            }
        }
        // The table title comes from bf, so it carries Description and the dimension or layer
        // name.
        return ToDataTable(rows, bf(StringTable.a(22163)));
    }
    protected virtual void BuildSummaryRows(bool hasDraws, List<List<string>> rows)
    {
        // The name and prior rows drop hidden priors when caching is on, the same filter that
        // sizes duh and dui.
        int precision = Options.Precision;
        List<string> names = new List<string>();
        names.Add(StringTable.a(18480));
        foreach (string name in GetColumnNames(Options.UseCache == false))
        {
            names.Add(name);
        }
        rows.Add(names);
        List<string> priorRow = new List<string>();
        priorRow.Add(StringTable.a(18442));
        foreach (Ngene.Prior prior in Scenario.Dimension.Priors)
        {
            if (prior.IsHidden == false || Options.UseCache == false)
            {
                priorRow.Add(prior.Mean.ToString());
            }
        }
        rows.Add(priorRow);
        List<string> sizeRow = new List<string>();
        sizeRow.Add(StringTable.a(18456));
        for (int index = 0; index < duh.Length; index++)
        {
            double value = duh[index];
            if (value == double.MaxValue || double.IsInfinity(value))
            {
                sizeRow.Add(StringTable.a(18539));
            }
            else
            {
                value = Math.Round(value, precision);
                sizeRow.Add(value.ToString());
            }
        }
        rows.Add(sizeRow);
        List<string> ratioRow = new List<string>();
        ratioRow.Add(StringTable.a(18529));
        for (int index = 0; index < dui.Length; index++)
        {
            double value = dui[index];
            if (value == double.MaxValue || double.IsInfinity(value))
            {
                ratioRow.Add(StringTable.a(18539));
            }
            else
            {
                value = Math.Round(value, precision);
                ratioRow.Add(value.ToString());
            }
        }
        rows.Add(ratioRow);
        if (hasDraws)
        {
            List<string> averageSizeRow = new List<string>();
            averageSizeRow.Add(StringTable.a(22271));
            // duh and duo have the same length (EffectiveCount), so this bound also covers duo.
            for (int index = 0; index < duh.Length; index++)
            {
                double value = duo[index];
                if (value == double.MaxValue || double.IsInfinity(value))
                {
                    averageSizeRow.Add(StringTable.a(18539));
                }
                else
                {
                    value = Math.Round(value, precision);
                    averageSizeRow.Add(value.ToString());
                }
            }
            rows.Add(averageSizeRow);
            List<string> averageRatioRow = new List<string>();
            averageRatioRow.Add(StringTable.a(22221));
            for (int index = 0; index < dup.Length; index++)
            {
                double value = dup[index];
                if (value == double.MaxValue || double.IsInfinity(value))
                {
                    averageRatioRow.Add(StringTable.a(18539));
                }
                else
                {
                    value = Math.Round(value, precision);
                    averageRatioRow.Add(value.ToString());
                }
            }
            rows.Add(averageRatioRow);
        }
    }
    public string be()
    {
        // Export name for the summary table.
        return DetailDescription + StringTable.a(22236);
    }
    protected string bf(string title)
    {
        // Builds Description, separator and title. It adds the layer source's or dimension's name
        // between delimiters only when that name is not empty.
        StringBuilder builder = new StringBuilder();
        builder.Append(Description);
        builder.Append(StringTable.a(19753));
        builder.Append(title);
        if (IsAggregate)
        {
            if (OwnerLayer.Source.Name != "")
            {
                builder.Append(StringTable.a(26631));
                builder.Append(OwnerLayer.Source.Name);
                builder.Append(StringTable.a(24609));
            }
        }
        else if (Scenario.Dimension.Name != "")
        {
            builder.Append(StringTable.a(26631));
            builder.Append(Scenario.Dimension.Name);
            builder.Append(StringTable.a(24609));
        }
        return builder.ToString();
    }
    /// <summary>
    /// Var-cov matrix
    /// </summary>
    public DataTable bg()
    {
        // Fixed-prior covariance table.
        return BuildInverseTable(KindFixed);
    }
    public string GetExportName()
    {
        return DetailDescription + StringTable.a(16728);
    }
    public DataTable BuildMarginalTable()
    {
        // Table for the average information matrix's inverse.
        return BuildInverseTable(KindWeighted);
    }
    public string bj()
    {
        return DetailDescription + StringTable.a(16768);
    }
    public virtual DataTable BuildInverseTable(int kind)
    {
        CancelCheck cancel = null;
        EnsureUpdated(cancel);
        // Inverts the full TotalCount-square information matrix again, so hidden parameters appear
        // here too.
        Matrix<double> information = GetInformationMatrix(kind);
        Matrix<double> covariance = null;
        try
        {
            covariance = Invert(ref information);
        }
        catch (Exception ex) when ((ex is MathNet.Numerics.NonConvergenceException ||
            ex is MathNet.Numerics.InvalidParameterException ||
            ex is MathNet.Numerics.MemoryAllocationException ||
            ex is MathNet.Numerics.NativeInterfaceException ||
            ex is MathNet.Numerics.NumericalBreakdownException ||
            ex is MathNet.Numerics.SingularUMatrixException))
        {
            Invalidate();
            return null;
        }
        catch (NullReferenceException)
        {
        }
        // A null matrix, which is caught above, ends up here, and the caller gets a one-column
        // placeholder table instead of null.
        if (covariance == null)
        {
            string emptyTitle = StringTable.a(22228);
            if (kind == KindWeighted)
            {
                emptyTitle += StringTable.a(21794);
            }
            else if (kind == KindFixed)
            {
                emptyTitle += StringTable.a(21775);
            }
            DataTable empty = new DataTable(bf(emptyTitle));
            empty.Columns.Add(new DataColumn(StringTable.a(18539), Type.GetType(StringTable.a(18755))));
            return empty;
        }
        string title = StringTable.a(22228);
        if (kind == KindWeighted)
        {
            title += StringTable.a(21794);
        }
        else if (kind == KindFixed)
        {
            title += StringTable.a(21775);
        }
        DataTable table = new DataTable(bf(title));
        table.Columns.Add(new DataColumn(StringTable.a(18480), Type.GetType(StringTable.a(18755))));
        AddResultColumns(table, true);
        // AddResultColumns with includeAll adds one column per estimable prior, so column row + 1
        // carries this row's label.
        for (int row = 0; row < TotalCount; row++)
        {
            object[] values = new object[TotalCount + 1];
            values[0] = table.Columns[row + 1].ColumnName;
            for (int column = 0; column < TotalCount; column++)
            {
                string cell = Math.Round(covariance[row, column], Options.Precision).ToString();
                values[column + 1] = cell;
            }
            table.Rows.Add(values);
        }
        return table;
    }
    public DataTable bk()
    {
        return BuildMatrixTable(KindFixed);
    }
    public string bl()
    {
        return DetailDescription + StringTable.a(16806);
    }
    public DataTable bm()
    {
        return BuildMatrixTable(KindWeighted);
    }
    public string bn()
    {
        return DetailDescription + StringTable.a(16891);
    }
    public virtual DataTable BuildMatrixTable(int kind)
    {
        CancelCheck cancel = null;
        EnsureUpdated(cancel);
        Matrix<double> information = GetInformationMatrix(kind);
        // Unlike the inverse table, a missing matrix returns null rather than a placeholder.
        if (information == null)
        {
            return null;
        }
        string title = StringTable.a(21760);
        if (kind == KindWeighted)
        {
            title += StringTable.a(21794);
        }
        else if (kind == KindFixed)
        {
            title += StringTable.a(21775);
        }
        DataTable table = new DataTable(bf(title));
        table.Columns.Add(new DataColumn(StringTable.a(18480), Type.GetType(StringTable.a(18755))));
        AddResultColumns(table, true);
        for (int row = 0; row < TotalCount; row++)
        {
            object[] values = new object[TotalCount + 1];
            values[0] = table.Columns[row + 1].ColumnName;
            for (int column = 0; column < TotalCount; column++)
            {
                string cell = Math.Round(information[row, column], Options.Precision).ToString();
                values[column + 1] = cell;
            }
            table.Rows.Add(values);
        }
        return table;
    }
    public virtual DataTable db()
    {
        // Probability table.
        return BuildResultTable(true);
    }
    public string bo()
    {
        return DetailDescription + StringTable.a(21778);
    }
    public virtual DataTable dc()
    {
        // Utility table.
        return BuildResultTable(false);
    }
    public string bp()
    {
        return DetailDescription + StringTable.a(16778);
    }
    protected virtual DataTable BuildResultTable(bool asProbabilities)
    {
        CancelCheck cancel = null;
        EnsureUpdated(cancel);
        DataTable table;
        if (asProbabilities)
        {
            table = new DataTable(bf(StringTable.a(18741)));
        }
        else
        {
            table = new DataTable(bf(StringTable.a(18713)));
        }
        table.Columns.Add(new DataColumn(StringTable.a(18785), Type.GetType(StringTable.a(18755))));
        foreach (string alternative in Scenario.Dimension.Alternatives)
        {
            table.Columns.Add(new DataColumn(alternative, Type.GetType(StringTable.a(18755))));
        }
        // Recomputes utilities from the fixed priors (draw −1), overwriting the buffers left by
        // the last draw. Probabilities are recomputed only for the probability table.
        ComputeUtilities(-1, KindFixed);
        if (asProbabilities)
        {
            ComputeSoftmaxProbabilities(-1, KindFixed);
        }
        for (int row = 0; row < ChoiceSituationCount; row++)
        {
            object[] values = new object[AlternativeCount + 1];
            // Situations are numbered from 1 in the first column.
            values[0] = row + 1;
            for (int alternative = 0; alternative < AlternativeCount; alternative++)
            {
                double value;
                if (asProbabilities)
                {
                    value = probabilities[row, alternative];
                }
                else
                {
                    value = utilities[row, alternative];
                }
                value = Math.Round(value, Options.Precision);
                values[alternative + 1] = value;
            }
            table.Rows.Add(values);
        }
        return table;
    }
    public string FormatDError(CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        // The worst value becomes a placeholder; otherwise the value is rounded to
        // Options.Precision.
        if (dError == double.MaxValue)
        {
            return StringTable.a(18539);
        }
        return Math.Round(dError, Options.Precision).ToString();
    }
    public string FormatAError(CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        if (aError == double.MaxValue)
        {
            return StringTable.a(18539);
        }
        return Math.Round(aError, Options.Precision).ToString();
    }
    public string FormatBEstimate(CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        // Shown as B × 100. Only infinity becomes the placeholder, so an invalidated B of 0 prints
        // as 0.
        if (double.IsInfinity(bEstimate))
        {
            return StringTable.a(18539);
        }
        return Math.Round(bEstimate * 100, Options.Precision).ToString();
    }
    public string FormatValue(CancelCheck cancel, double value)
    {
        EnsureUpdated(cancel);
        if (value == double.MaxValue)
        {
            return StringTable.a(18539);
        }
        return Math.Round(value, Options.Precision).ToString();
    }
    public string FormatSEstimate(CancelCheck cancel)
    {
        EnsureUpdated(cancel);
        // S can also be infinite, so both worst-value forms map to the placeholder.
        if (sEstimate == double.MaxValue || double.IsInfinity(sEstimate))
        {
            return StringTable.a(18539);
        }
        return Math.Round(sEstimate, Options.Precision).ToString();
    }
    public List<string> DescribeDraws()
    {
        List<string> lines = new List<string>();
        // Each line lists the visible priors' values for one draw. The sampler's ValueCount fills
        // the ValueAt slot that other callers fill with a kind code.
        int valueCount = DrawSampler.ValueCount;
        List<Ngene.Prior> priors = Scenario.Dimension.Priors;
        for (int draw = 1; draw <= DrawSampler.Budget; draw++)
        {
            StringBuilder builder = new StringBuilder();
            foreach (Ngene.Prior prior in priors)
            {
                if (prior.IsHidden == false)
                {
                    double value = prior.ValueAt(draw, valueCount, Scenario.Counts);
                    builder.Append(value.ToString());
                    builder.Append(StringTable.a(18549));
                }
            }
            // Empty hook here; subclasses can append extra text per draw.
            AppendDrawDetails(draw, builder);
            lines.Add(builder.ToString());
        }
        return lines;
    }
    protected virtual void AppendDrawDetails(int draw, StringBuilder builder)
    {
    }
    /// <summary>
    /// Simulated samples
    /// </summary>
    public DataTable bw()
    {
        // Columns are draw number, D, A, B × 100, S, one per prior, and a weight column on the
        // weighted path. columnCount counts the same cells. It reads the stored draw arrays, which
        // must come from a draw pass.
        CancelCheck cancel = null;
        EnsureUpdated(cancel);
        DataTable table = new DataTable(bf(StringTable.a(21861)));
        int drawKind;
        if (UsesWeightedDraws)
        {
            drawKind = KindWeighted;
        }
        else
        {
            drawKind = KindDraw;
        }
        int columnCount = Scenario.Dimension.Priors.Count + 5;
        table.Columns.Add(new DataColumn(StringTable.a(21855), Type.GetType(StringTable.a(18755))));
        table.Columns.Add(new DataColumn(StringTable.a(21850), Type.GetType(StringTable.a(18755))));
        table.Columns.Add(new DataColumn(StringTable.a(21842), Type.GetType(StringTable.a(18755))));
        table.Columns.Add(new DataColumn(StringTable.a(23493), Type.GetType(StringTable.a(18755))));
        table.Columns.Add(new DataColumn(StringTable.a(23536), Type.GetType(StringTable.a(18755))));
        foreach (Ngene.Prior prior in Scenario.Dimension.Priors)
        {
            table.Columns.Add(new DataColumn(prior.Label(Scenario.Dimension), Type.GetType(StringTable.a(18755))));
        }
        if (UsesWeightedDraws)
        {
            table.Columns.Add(new DataColumn(StringTable.a(21930), Type.GetType(StringTable.a(18755))));
            columnCount++;
        }
        int precision = Options.Precision;
        List<Ngene.Prior> priors = Scenario.Dimension.Priors;
        for (int draw = 0; draw < DrawSampler.Budget; draw++)
        {
            object[] values = new object[columnCount];
            values[0] = draw + 1;
            values[1] = Math.Round(dErrorDraws[draw], precision);
            values[2] = Math.Round(aErrorDraws[draw], precision);
            values[3] = Math.Round(bEstimateDraws[draw], precision);
            values[4] = Math.Round(sEstimateDraws[draw], precision);
            int index;
            for (index = 0; index < priors.Count; index++)
            {
                Ngene.Prior prior = priors[index];
                // Draw numbers are 1-based for ValueAt, while the array index is 0-based.
                values[index + 5] = Math.Round(prior.ValueAt(draw + 1, drawKind, Scenario.Counts), precision);
            }
            if (UsesWeightedDraws)
            {
                values[index + 5] = Math.Round(DrawWeight(draw + 1), precision);
            }
            table.Rows.Add(values);
        }
        return table;
    }
    public string bx()
    {
        return DetailDescription + StringTable.a(21946);
    }
    protected virtual void AddResultColumns(DataTable table, bool includeAll)
    {
        DesignSpec spec;
        if (IsAggregate)
        {
            // An aggregate labels its columns from the first child's dimension.
            spec = Children[0].Scenario.Dimension;
        }
        else
        {
            spec = Scenario.Dimension;
        }
        foreach (Ngene.Prior prior in spec.Priors)
        {
            // includeAll adds hidden priors too; fixed-mean priors are never listed.
            if (prior.IsHidden == false || includeAll)
            {
                if (IsEstimable(prior))
                {
                    table.Columns.Add(new DataColumn(prior.Label(spec), Type.GetType(StringTable.a(18755))));
                }
            }
        }
    }
    protected virtual List<string> GetColumnNames(bool includeAll)
    {
        List<string> names = new List<string>();
        foreach (Ngene.Prior prior in Scenario.Dimension.Priors)
        {
            // Same filter as AddResultColumns, returned as a list for the summary rows.
            if (prior.IsHidden == false || includeAll)
            {
                if (IsEstimable(prior))
                {
                    names.Add(prior.Label(Scenario.Dimension));
                }
            }
        }
        return names;
    }
    /// <summary>
    /// Transform the list of lists into a DataTable
    /// </summary>
    public static DataTable ToDataTable(List<List<string>> rows, string name)
    {
        // The width is that of the longest row. Shorter rows leave their trailing cells null; for
        // example, rows of 3 and 1 cells give the second row two null cells.
        DataTable table = new DataTable(name);
        int width = 0;
        foreach (List<string> row in rows)
        {
            if (row.Count > width)
            {
                width = row.Count;
            }
        }
        // Each column name is one copy of the separator string longer than the last, since a
        // DataTable rejects duplicate column names.
        string columnName = StringTable.a(19753);
        for (int index = 0; index < width; index++)
        {
            table.Columns.Add(new DataColumn(columnName, Type.GetType(StringTable.a(18755))));
            columnName += StringTable.a(19753);
        }
        foreach (List<string> row in rows)
        {
            object[] values = new object[width];
            for (int index = 0; index < row.Count; index++)
            {
                values[index] = row[index];
            }
            table.Rows.Add(values);
        }
        return table;
    }

}
