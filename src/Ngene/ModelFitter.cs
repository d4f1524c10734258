/*
 * Computes a logit design's information matrix by simulation. For each draw of the priors it
 * builds utilities and softmax probabilities, flags each row's chosen alternative from the utility
 * plus the block evaluator's per-draw value, and forms derivatives of each respondent's
 * chosen-sequence probability with respect to the prior means and, where present, their spread
 * parameters. TryEvaluate runs these steps per draw in a fixed order, each step reading arrays the
 * step before filled, and adds each draw's weighted contribution into one matrix that is then
 * inverted. Initialize must run first, because it builds the index maps that put estimated means
 * first and spread parameters after them. The per-draw buffers live only between AllocateBuffers
 * and ReleaseBuffers, while the accumulated probabilities, utilities and respondent marginals
 * outlive them and feed the result tables and summary rows.
 */
using System;
using System.Collections.Generic; using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;

namespace Ngene
{
    /// <summary>
    /// Logit design evaluator that simulates choices for every draw and accumulates
    /// the derivative contributions used for the variance calculations.
    /// </summary>
    internal class ModelFitter : ChoiceDesignEvaluator
    {
        /// <span class="code-SummaryComment"><summary></span>
        /// Number of parameters whose mean is fixed.
        /// <span class="code-SummaryComment"></summary></span>
        private int nNLogPrior;
        /// <span class="code-SummaryComment"><summary></span>
        /// Flags indicating whether a parameter has an additional spread parameter.
        /// <span class="code-SummaryComment"></summary></span>
        private bool[] NLogPriors;
        /// <span class="code-SummaryComment"><summary></span>
        /// Number of additional spread parameters.
        /// <span class="code-SummaryComment"></summary></span>
        private int n_logp;
        /// <span class="code-SummaryComment"><summary></span>
        /// Index of each additional spread parameter, -1 if there is none.
        /// <span class="code-SummaryComment"></summary></span>
        private int[] iLogPriors;
        /// <span class="code-SummaryComment"><summary></span>
        /// Index of each estimated mean parameter, -1 if it is fixed.
        /// <span class="code-SummaryComment"></summary></span>
        private int[] LogPriorsIndex;
        /// <span class="code-SummaryComment"><summary></span>
        /// Attribute values weighted by choice probabilities.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,] dLogLis;
        /// <span class="code-SummaryComment"><summary></span>
        /// Expected attribute values (sum over alternatives).
        /// <span class="code-SummaryComment"></summary></span>
        private double[,] llog;
        /// <span class="code-SummaryComment"><summary></span>
        /// First derivatives of the choice probabilities.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,] lnlog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Products of first derivatives and attribute values.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,,] l2nlog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Sums of l2nlog over alternatives.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,] DNLogLik;
        /// <span class="code-SummaryComment"><summary></span>
        /// Second derivatives of the choice probabilities.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,,] l2p2nlog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Accumulated weighted utilities.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,] SDNLog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Accumulated weighted probabilities.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,] SNLog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Accumulated probabilities of each respondent's choices.
        /// <span class="code-SummaryComment"></summary></span>
        private double[] ALog;
        /// <span class="code-SummaryComment"><summary></span>
        /// First derivative terms per respondent.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,] dvnlog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Second derivative terms per respondent.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,,,] d2vnlog;
        /// <span class="code-SummaryComment"><summary></span>
        /// Respondent marginals, only filled when the marginal table is built.
        /// <span class="code-SummaryComment"></summary></span>
        private double[] LogLi;
        /// <span class="code-SummaryComment"><summary></span>
        /// Whether respondent marginals are collected.
        /// <span class="code-SummaryComment"></summary></span>
        private bool collectMarginals;
        /// <span class="code-SummaryComment"><summary></span>
        /// Probability of each respondent's chosen sequence for the current draw.
        /// <span class="code-SummaryComment"></summary></span>
        private double[] seqProbs;
        /// <span class="code-SummaryComment"><summary></span>
        /// First derivatives divided by the probability of the chosen alternative.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,] firstDerivRatio;
        /// <span class="code-SummaryComment"><summary></span>
        /// Second derivatives divided by the probability of the chosen alternative.
        /// <span class="code-SummaryComment"></summary></span>
        private double[,,,] secondDerivRatio;
        /// <span class="code-SummaryComment"><summary></span>
        /// Flags marking the chosen alternative of each row.
        /// <span class="code-SummaryComment"></summary></span>
        private bool[,] placesWhereIIsLargest;
        /// <span class="code-SummaryComment"><summary></span>
        /// Number of parameters left out of the effective count.
        /// <span class="code-SummaryComment"></summary></span>
        private int nExcluded;
        /// <span class="code-SummaryComment"><summary></span>
        /// Cached block evaluator.
        /// <span class="code-SummaryComment"></summary></span>
        protected BlockEvaluator evaluatorCache;

        /// <summary>
        /// Concatenates one text piece when random parameters are included and one when fixed ones
        /// are, then always appends a closing piece, so with both flags off the result is the
        /// closing piece alone.
        /// </summary>
        public override string Description
        {
            get
            {
                string description = "";
                if (IncludeRandom)
                {
                    description += StringTable.a(19197);
                }
                if (IncludeFixed)
                {
                    description += StringTable.a(19194);
                }
                description += StringTable.a(19191);
                return description;
            }
        }

        /// <summary>
        /// Picks one of eight integer codes from three flags: IsRelative selects the group, then
        /// both flags, random only, fixed only and neither are tested in that order, so with both
        /// flags set the combined code wins.
        /// </summary>
        public override int Code
        {
            get
            {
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

        /// <summary>
        /// Counts every prior, hidden or fixed, so arrays sized by it hold one slot per attribute
        /// column of the design spec, not one per estimated parameter.
        /// </summary>
        private int ParameterCount
        {
            get
            {
                return Scenario.Dimension.Priors.Count;
            }
        }

        private int NumAlternatives
        {
            get
            {
                return Scenario.Dimension.AlternativeCount;
            }
        }

        private int NumRows
        {
            get
            {
                return ChoiceSituationCount;
            }
        }

        private int NumDraws
        {
            get
            {
                return Scenario.Dimension.Draws.Count;
            }
        }

        /// <summary>
        /// A model with no blocks is treated as a single respondent, so the per-respondent arrays
        /// always have at least one slot.
        /// </summary>
        private int NumRespondents
        {
            get
            {
                if (Scenario.Model.Space.BlockCount == 0)
                {
                    return 1;
                }
                return Scenario.Model.Space.BlockCount;
            }
        }

        /// <summary>
        /// Estimated means come first and spread parameters after them, the same layout
        /// hCombinedMatrices writes into and AccumulateVariance reads from.
        /// </summary>
        public override int TotalCount
        {
            get
            {
                return nMeanParams + n_logp;
            }
        }

        /// <summary>
        /// Hidden priors with an estimated mean are dropped only under UseCache; e.g. three
        /// estimated means, one spread and one hidden mean give 4 without the cache and 3 with it.
        /// </summary>
        public override int EffectiveCount
        {
            get
            {
                if (Options.UseCache)
                {
                    return nMeanParams + n_logp - nExcluded;
                }
                return nMeanParams + n_logp;
            }
        }

        public override int Size
        {
            get
            {
                return this.EffectiveCount;
            }
        }

        /// <summary>
        /// Built on first use with the draw, alternative and row counts of that moment, then reused
        /// by every later call while the cached field is set, so later changes to those counts are
        /// not picked up by this getter.
        /// </summary>
        protected BlockEvaluator Evaluator
        {
            get
            {
                if (this.evaluatorCache != null)
                {
                    return this.evaluatorCache;
                }
                this.evaluatorCache = new BlockEvaluator(this.NumDraws, NumAlternatives, this.NumRows);
                this.evaluatorCache.a(Options);
                return this.evaluatorCache;
            }
        }

        /// <summary>
        /// Joins two fixed text pieces with the design's name and Description; the text pieces come
        /// from the string table.
        /// </summary>
        public override string DetailDescription
        {
            get
            {
                StringBuilder description = new StringBuilder();
                description.Append(StringTable.a(23136));
                description.Append(Scenario.Dimension.Name);
                description.Append(StringTable.a(23161));
                description.Append(this.Description);
                return description.ToString();
            }
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Number of estimated mean parameters.
        /// <span class="code-SummaryComment"></summary></span>
        private int nMeanParams = 1;

        /// <span class="code-SummaryComment"><summary></span>
        /// Constructor of the class ModelFitter
        /// <span class="code-SummaryComment"></summary></span>
        public ModelFitter( Scenario scenario, bool includeRandom, bool includeFixed )
            : base( scenario, includeRandom, includeFixed )
        {
            // The fields are assigned again after the base constructor, and Initialize comes last
            // because it reads Scenario, Options and both flags to build the parameter index maps.
            Scenario = scenario;
            IsAggregate = false;
            IncludeRandom = includeRandom;
            IncludeFixed = includeFixed;

            // Initialize
            this.Initialize();
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Constructor of the class ModelFitter
        /// <span class="code-SummaryComment"></summary></span>
        public ModelFitter( Layer source, List<ChoiceModelBase> models )
            : base( source, models )
        { }

        /// <summary>
        /// Creates a copy of the model that works on the given scenario.
        /// </summary>
        public ModelFitter CopyWithContext(Scenario scenario)
        {
            // MemberwiseClone copies array references, so without the Clone calls below the copy
            // and this instance would write into the same per-draw buffers; each allocated buffer
            // gets its own element copy and null buffers stay null.
            ModelFitter clone = (this.MemberwiseClone() as ModelFitter);
            clone.Scenario = scenario;

            // Copy base class variables
            this.e(clone);

            // Copy clone variables
            if (dLogLis != null)
            {
                clone.dLogLis = (Double[,,])this.dLogLis.Clone();
            }

            if (llog != null)
            {
                clone.llog = (Double[,])this.llog.Clone();
            }

            if (this.lnlog != null)
            {
                clone.lnlog = (Double[,,])this.lnlog.Clone();
            }

            if (this.l2nlog != null)
            {
                clone.l2nlog = (Double[,,,])this.l2nlog.Clone();
            }

            if (this.DNLogLik != null)
            {
                clone.DNLogLik = (Double[,,])this.DNLogLik.Clone();
            }

            if (this.l2p2nlog != null)
            {
                clone.l2p2nlog = (Double[,,,])this.l2p2nlog.Clone();
            }

            if (this.SNLog != null)
            {
                clone.SNLog = (Double[,])this.SNLog.Clone();
            }

            if (this.SDNLog != null)
            {
                clone.SDNLog = (Double[,])this.SDNLog.Clone();
            }

            if (this.ALog != null)
            {
                clone.ALog = (Double[])this.ALog.Clone();
            }

            if (this.dvnlog != null)
            {
                clone.dvnlog = (Double[,,])this.dvnlog.Clone();
            }

            if (this.d2vnlog != null)
            {
                clone.d2vnlog = (Double[, , ,,])this.d2vnlog.Clone();
            }

            if (this.seqProbs != null)
            {
                clone.seqProbs = (Double[])this.seqProbs.Clone();
            }

            if (this.firstDerivRatio != null)
            {
                clone.firstDerivRatio = (Double[,,])this.firstDerivRatio.Clone();
            }

            if (this.secondDerivRatio != null)
            {
                clone.secondDerivRatio = (Double[, ,,])this.secondDerivRatio.Clone();
            }

            if (this.placesWhereIIsLargest != null)
            {
                clone.placesWhereIIsLargest = (Boolean[,])this.placesWhereIIsLargest.Clone();
            }

            // NLogPriors, iLogPriors, LogPriorsIndex and LogLi are not given copies in this
            // method, so after it the clone holds the same arrays as this instance unless
            // something else replaces them.
            return clone;
        }

        /// <summary>
        /// Creates a shallow copy of the model that uses the given source.
        /// </summary>
        public ModelFitter CloneWithSource(Layer source)
        {
            // A shallow copy only: every array field, including SNLog, SDNLog and the index maps,
            // is shared with the original, so a write into an existing array by either instance is
            // seen by the other; only OwnerLayer is set apart.
            ModelFitter clone = (this.MemberwiseClone() as ModelFitter);
            clone.OwnerLayer = source;

            return clone;
        }

        /// <summary>
        /// Required setup before each estimation.
        /// </summary>
        public override void Initialize()
        {
            // The counts below are snapshots of Scenario.Dimension.Priors taken here, so a later
            // change to the prior list is not reflected until Initialize runs again.
            base.Initialize();

            int nAlternatives = NumAlternatives;
            int nRows = this.NumRows;
            int nbeta = ParameterCount;
            List<Prior> priors = Scenario.Dimension.Priors;
            // With UseCache on, hidden priors are flagged false in dtw instead of true.
            bool excludeFixed = Options.UseCache;
            SDNLog = new double[nAlternatives, nRows];
            SNLog = new double[nAlternatives, nRows];
            LogPriorsIndex = new int[nbeta];
            nMeanParams = 0;
            nNLogPrior = 0;
            // dtw is rebuilt with one flag per matrix position: this loop appends one for each
            // estimated mean, the next loop one for each spread, so its order matches the
            // means-then-spreads layout.
            dtw.Clear();
            for (int ni = 0; ni < nbeta; ni++)
            {
                Prior pi = priors[ni];
                // An estimated mean is flagged true unless its prior is hidden while UseCache is
                // on; a fixed mean adds no flag at all.
                if (!pi.IsHidden || !excludeFixed)
                {
                    if (!pi.HasFixedMean)
                    {
                        dtw.Add(true);
                    }
                }
                else if (!pi.HasFixedMean)
                {
                    dtw.Add(false);
                }

                // Estimated means are numbered in prior order; e.g. priors fixed, estimated,
                // estimated map to -1, 0 and 1, with nMeanParams ending at 2 and nNLogPrior at 1.
                if (pi.HasFixedMean)
                {
                    LogPriorsIndex[ni] = -1;
                    nNLogPrior++;
                }
                else
                {
                    LogPriorsIndex[ni] = nMeanParams;
                    nMeanParams++;
                }
            }

            // Set up indexes for the additional spread parameters
            NLogPriors = new bool[nbeta];
            iLogPriors = new int[nbeta];
            n_logp = 0;
            nExcluded = 0;
            for (int ni = 0; ni < nbeta; ni++)
            {
                Prior pi = priors[ni];
                if (pi.IsHidden && !pi.HasFixedMean)
                {
                    // nExcluded counts hidden priors with an estimated mean whether or not
                    // UseCache is on; EffectiveCount subtracts it only under UseCache.
                    nExcluded++;
                }
                GaussHermitePrior2 logitFunc = pi as GaussHermitePrior2;
                BlendedPrior cloglogFunc = pi as BlendedPrior;
                // A prior gets a spread slot only if it is one of the two distribution types and
                // either random parameters are included with an estimated mean (sho) or fixed
                // parameters are included with a fixed mean (shp); any other prior type never gets
                // one.
                bool sho = (logitFunc != null || cloglogFunc != null) && IncludeRandom && !pi.HasFixedMean;
                bool shp = (logitFunc != null || cloglogFunc != null) && IncludeFixed && pi.HasFixedMean;
                if (sho | shp)
                {
                    NLogPriors[ni] = true;
                    // Spreads are numbered in prior order and later placed at nMeanParams plus
                    // that number; e.g. A (estimated mean, spread) and B (fixed mean, spread,
                    // IncludeFixed) get spread numbers 0 and 1, at matrix positions 1 and 2 since
                    // nMeanParams is 1.
                    iLogPriors[ni] = n_logp;
                    n_logp++;
                    // A spread is flagged true unless its prior is hidden under UseCache, except
                    // that a spread on a fixed mean with IncludeFixed is always flagged true.
                    if (!pi.IsHidden || !excludeFixed || shp && pi.HasFixedMean)
                    {
                        dtw.Add(true);
                    }
                    else
                    {
                        dtw.Add(false);
                    }
                }
                else
                {
                    NLogPriors[ni] = false;
                    iLogPriors[ni] = -1;
                }
            }

            this.h();
            // These four arrays are allocated after the counts are final and sized by
            // EffectiveCount; AccumulateVariance writes spread results into their last n_logp
            // positions and BuildSummaryRows prints duh and dui.
            duh = new double[this.EffectiveCount];
            duo = new double[this.EffectiveCount];
            dui = new double[this.EffectiveCount];
            dup = new double[this.EffectiveCount];
        }

        /// <summary>
        /// Allocates memory of all instance arrays.
        /// </summary>
        protected override void AllocateBuffers()
        {
            // Every buffer is indexed by prior (all priors, not only estimated ones), alternative,
            // row or respondent; the four-dimensional ones grow with the square of the prior
            // count, e.g. 10 priors, 3 alternatives and 24 rows give 7200 doubles each.
            int nParams = ParameterCount;
            int nAlternatives = NumAlternatives;
            int nRows = this.NumRows;
            int nRespondents = this.NumRespondents;
            dLogLis = new Double[nParams, nAlternatives, nRows];
            llog = new Double[nParams, nRows];
            lnlog = new Double[nParams, nAlternatives, nRows];
            l2nlog = new Double[nParams, nParams, nAlternatives, nRows];
            DNLogLik = new Double[nParams, nParams, nRows];
            l2p2nlog = new Double[nParams, nParams, nAlternatives, nRows];
            ALog = new Double[nRespondents];
            dvnlog = new Double[nParams, 2, nRespondents];
            // d2vnlog keeps a 2 by 2 block per prior pair, slot 0 for the mean and slot 1 for the
            // spread, and dvnlog the matching two slots per prior.
            d2vnlog = new Double[nParams, nParams, 2, 2, nRespondents];
            seqProbs = new Double[nRespondents];
            firstDerivRatio = new Double[nParams, nAlternatives, nRows];
            secondDerivRatio = new Double[nParams, nParams, nAlternatives, nRows];
            placesWhereIIsLargest = new bool[nAlternatives, nRows];
        }

        /// <summary>
        /// Releases memory of all instance arrays.
        /// </summary>
        protected override void ReleaseBuffers()
        {            
            // SNLog, SDNLog and LogLi are not released here, so BuildResultTable and
            // BuildMarginalTable can still read them after an evaluation ends.
            dLogLis = null;
            llog = null;
            lnlog = null;
            l2nlog = null;
            DNLogLik = null;
            l2p2nlog = null;
            ALog = null;
            dvnlog = null;
            d2vnlog = null;
            seqProbs = null;
            firstDerivRatio = null;
            secondDerivRatio = null;
            placesWhereIIsLargest = null;
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Evaluates the design for all draws and prepares the estimation results.
        /// <span class="code-SummaryComment"></summary></span>
        /// <span class="code-SummaryComment"><returns></span>
        /// False if the evaluation was stopped or failed.
        /// <span class="code-SummaryComment"></returns></span>
        public override bool TryEvaluate(int mode, int point, bool detailed, int stage, CancelCheck cancel)
        {
            // A point other than -1 marks the whole model as selected; the matching ClearSelection
            // call is reached only on the successful path at the end.
            if (point != -1)
            {
                Scenario.Model.MarkAllSelected();
            }

            // A null matrix is treated as a stop request below; otherwise the same matrix is
            // cleared and used as the accumulator for every draw.
            MathNet.Numerics.LinearAlgebra.Matrix<Double> logLikelihoodPoints = this.GetInformationMatrix(stage);

            MathNet.Numerics.LinearAlgebra.Matrix<Double> system;
            try
            {
                // If a stop was requested, return
                if (logLikelihoodPoints == null)
                {
                    this.Invalidate();
                    return false;
                }

                // Allocate arrays
                AllocateBuffers();

                // Initialize matrix
                logLikelihoodPoints.Clear();

                // Initialize general structures
                ClearAccumulators();

                // Weights are optimised only when the model has blocks.
                if (Scenario.Model.Space.BlockCount > 0)
                {
                    Scenario.Model.OptimizeWeights();
                }

                // Per draw, the order matters: utilities, then probabilities, then the simulated
                // choices, then the derivatives that read the probabilities and lnlog, then the per-respondent
                // terms, and finally the addition to the matrix.
                for (int draw = 0; draw < this.NumDraws; draw++)
                {
                    // Cancellation is checked before each draw; on cancel the buffers are released
                    // and false is returned, leaving the matrix with only the earlier draws added.
                    if (cancel != null && cancel())
                    {
                        this.at();

                        // Release instance memory
                        ReleaseBuffers();

                        return false;
                    }

                    // Calculate utilities
                    ComputeUtilities(point, mode, draw);

                    // Calculate probabilistic choices
                    ComputeSoftmaxProbabilities(point, mode);

                    // Simulate the choices
                    if (!MarkChosenAlternatives(draw, cancel))
                    {
                        ReleaseBuffers();
                        return false;
                    }

                    // These two must run in this order, because the second-derivative step reads
                    // lnlog, which the first-derivative step writes from the current draw's
                    // probabilities.
                    AddFirstDerivativesOfUtilitytoGlobalMatrix();
                    AddSecondDerivativesOfUtilitytoGlobalMatrix();

                    // Reads the chosen flags, the probabilities and both derivative buffers to
                    // fill dvnlog and d2vnlog per respondent; MultiplyPartDerivatives then adds
                    // those into the matrix.
                    AddIndividualContributions(draw, mode, point);

                    MultiplyPartDerivatives(draw, ref logLikelihoodPoints);

                    // Progress is the share of draws started: with 200 draws, draw 50 reports 25
                    // and the last draw 99, so 100 is never reported from here.
                    double ng = 100d * draw / this.NumDraws;
                    this.ReportProgress((int)ng);
                }

                // Buffers are released before inversion, so only the accumulated matrix and
                // SNLog/SDNLog survive the loop.
                ReleaseBuffers();
            }
            catch (ConfigurationException)
            {
                // A ConfigurationException from any step of the loop marks the result invalid and
                // ends the evaluation with false.
                this.Invalidate();
                return false;
            }

            try
            {
                // Invert
                system = this.Invert(ref logLikelihoodPoints);
            }
            #region inversion exceptions
            catch (Exception ex) when (ex is MathNet.Numerics.NonConvergenceException
                || ex is MathNet.Numerics.InvalidParameterException
                || ex is MathNet.Numerics.MemoryAllocationException
                || ex is MathNet.Numerics.NativeInterfaceException
                || ex is MathNet.Numerics.NumericalBreakdownException
                || ex is MathNet.Numerics.SingularUMatrixException)
            {
                // Numerical failures from the MathNet inversion and a null reference during it all
                // end the same way: the result is marked invalid and false is returned.
                this.Invalidate();
                return false;
            }
            catch (System.NullReferenceException)
            {
                this.Invalidate();
                return false;
            }
            #endregion

            // If al returns true the evaluation is also invalidated, before any reduction is
            // applied.
            if (this.al(logLikelihoodPoints, system))
            {
                this.Invalidate();
                return false;
            }

            // ReduceToIncluded runs before the diagonal check, so the indices 0 to
            // EffectiveCount-1 below address the reduced matrix.
            this.ReduceToIncluded(ref system);

            // Check if a standard error is negative
            for (int i = 0; i < this.EffectiveCount; i++)
            {
                // A negative diagonal entry cannot be a variance, so at the first one found this
                // method returns the result of calling an instead of storing these matrices.
                if (system[i, i] < 0)
                {
                    return this.an(mode, point, stage, cancel);
                }
            }

            // Prepare result.
            this.az(stage, logLikelihoodPoints);

            // Prepare variance/covariance matrix.
            this.ba(stage, system);

            if (stage == 2)
            {
                // Only stage 2 adds the information matrix into informationAverage.
                informationAverage += logLikelihoodPoints;
            }

            Scenario.Model.ClearSelection();

            return true;
        }

        /// <summary>
        /// Initialize matricies, and set initial values
        /// </summary>
        private void ClearAccumulators()
        {
            // Runs once per evaluation, not per draw, so ALog, SNLog and SDNLog sum over all draws
            // of one evaluation, while dvnlog and d2vnlog start at zero only for the first draw.
            int nRespondents = this.NumRespondents;
            int nAlternatives = NumAlternatives;
            int n_params = ParameterCount;
            int n_rows = this.NumRows;
            for (int fr = 0; fr < nRespondents; fr++)
            {
                // LogLi is reset only while the marginal table is collecting it.
                this.ALog[fr] = 0;
                if (this.LogLi != null && collectMarginals)
                {
                    this.LogLi[fr] = 0;
                }
                for (int a = 0; a < nAlternatives; a++)
                {
                    for (int i = 0; i < n_params; i++)
                    {
                        this.dvnlog[i, 0, fr] = 0;
                        this.dvnlog[i, 1, fr] = 0;
                        for (int j = 0; j < n_params; j++)
                        {
                            for (int k = 0; k < 2; k++)
                            {
                                for (int l = 0; l < 2; l++)
                                {
                                    this.d2vnlog[i, j, k, l, fr] = 0;
                                }
                            }
                        }
                    }
                }
            }
            // SNLog and SDNLog were allocated in Initialize rather than with the per-draw buffers,
            // so they are zeroed here instead of being reallocated.
            for (int fu = 0; fu < nAlternatives; fu++)
            {
                for (int h = 0; h < n_rows; h++)
                {
                    this.SDNLog[fu, h] = 0;
                    this.SNLog[fu, h] = 0;
                }
            }
        }

        /// <summary>
        /// Marks for each row the alternative with the largest utility including its random component.
        /// </summary>
        private bool MarkChosenAlternatives(int draw, CancelCheck cancel)
        {
            // Each row flags at most one alternative, the first index with the strictly largest
            // sum, so ties go to the lower index; e.g. sums 1.2, 1.5, 1.5 flag alternative 1. If
            // no sum exceeds double.MinValue, as when all are NaN, bestAlternative stays -1 and
            // nothing in the row is flagged.
            BlockEvaluator evaluator = this.Evaluator;
            int n_rows = this.NumRows;
            int n_alternatives = NumAlternatives;
            for (int i = 0; i < n_rows; i++)
            {
                double best = double.MinValue;
                double bestAlternative = -1;
                for (int j = 0; j < n_alternatives; j++)
                {
                    double value = utilities[i, j];
                    // The evaluator's per-draw value is added only here, so the probabilities use
                    // utilities without it while the simulated choice uses utilities with it;
                    // utilities must already hold this draw's values from ComputeUtilities.
                    value += evaluator.b(draw, j, i);
                    if (value > best)
                    {
                        best = value;
                        bestAlternative = j;
                    }
                }
                for (int j = 0; j < n_alternatives; j++)
                {
                    if (j == bestAlternative)
                    {
                        placesWhereIIsLargest[j, i] = true;
                    }
                    else
                    {
                        placesWhereIIsLargest[j, i] = false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the weight of a prior for the given draw.
        /// </summary>
        private double GetWeight(Prior prior, int draw, int respondent, int point, int mode)
        {
            // Fixed-mean priors always use the draw value; with AllowEmpty it is requested for
            // this respondent out of NumRespondents, otherwise for respondent 0 of 1 whatever the
            // row's respondent is.
            if (prior.HasFixedMean)
            {
                if (Options.AllowEmpty)
                {
                    return prior.ParameterValue(draw, respondent, this.NumRespondents, Scenario.Dimension.Draws.Kind, point, mode, Scenario.Counts);
                }
                return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, point, mode, Scenario.Counts);
            }
            if (IncludeRandom)
            {
                if (Options.AllowEmpty)
                {
                    return prior.ParameterValue(draw, respondent, this.NumRespondents, Scenario.Dimension.Draws.Kind, point, mode, Scenario.Counts);
                }
                return prior.ParameterValue(draw, 0, 1, Scenario.Dimension.Draws.Kind, point, mode, Scenario.Counts);
            }
            // With random parameters off, an estimated-mean prior ignores the draw and contributes
            // the same ValueAt value in every draw.
            return prior.ValueAt(point, mode, Scenario.Counts);
        }

        /// <summary>
        /// Calculates and sets the utility of all alternatives for every row
        /// </summary>
        protected override void ComputeUtilities(int point, int mode, int draw)
        {
            // The utility of alternative a in row r sums, over its non-null attributes, prior
            // weight times attribute score; e.g. weights 0.5 and -1 with scores 2 and 1 give 0.5·2
            // − 1·1 = 0. The attribute list index doubles as the prior index, so Columns[a][k]
            // belongs to Priors[k].
            Int32 NRows = ChoiceSituationCount;
            Int32 NAlt = Scenario.Dimension.Alternatives.Count;
            DesignSpec spec = Scenario.Dimension;
            DesignMatrix design = Scenario.Model;

            for (Int32 rowLoop = 0; rowLoop < NRows; rowLoop++)
            {
                int respondent = Scenario.Model.GetResponseValue(rowLoop);

                for (Int32 my_alt_count = 0; my_alt_count < NAlt; my_alt_count++)
                {
                    double my_Utility = 0;
                    List<Attribute> lll = spec.Columns[my_alt_count];
                    for (Int32 Attribut_count = 0; Attribut_count < lll.Count; Attribut_count++)
                    {
                        Attribute my_Attribute = lll[Attribut_count];
                            if (my_Attribute != null)
                            {
                                Prior my_Prior = spec.Priors[Attribut_count];

                                // The row's respondent is passed, so per-respondent weights
                                // from GetWeight are used for the utilities here.
                                double Weight = GetWeight(my_Prior, draw, respondent, point, mode);

                                Int32 indMat = spec.LevelColumns[Attribut_count];
                                Int32 indEq = spec.Codings[Attribut_count];

                                double Attribut_Value = my_Attribute.Score(design, rowLoop, indEq, indMat);
                                my_Utility += Weight * Attribut_Value;
                            }
                    }

                    utilities[rowLoop, my_alt_count] = my_Utility;
                }
            }
        }

        /// <summary>
        /// Set the probabilistic choices
        /// </summary>
        protected override void ComputeSoftmaxProbabilities(int point, int mode)
        {
            // Each row's probabilities are exp(v) divided by the row's sum of exp(v) and add up to
            // 1; e.g. utilities 0 and ln 3 give exp values 1 and 3, so probabilities 0.25 and
            // 0.75. expUtilities is a scratch row rewritten for each row.
            Int32 NRows = ChoiceSituationCount;
            Int32 NAlt = this.AlternativeCount;
            for (Int32 rowLoop = 0; rowLoop < NRows; rowLoop++)
            {
                double my_Sum = 0.0;
                for (Int32 my_alt_count = 0; my_alt_count < NAlt; my_alt_count++)
                {
                    double my_val = System.Math.Exp(utilities[rowLoop, my_alt_count]);
                    expUtilities[my_alt_count] = my_val;
                    my_Sum += my_val;
                }

                for (Int32 my_alt_count = 0; my_alt_count < NAlt; my_alt_count++)
                {
                    probabilities[rowLoop, my_alt_count] = expUtilities[my_alt_count] / my_Sum;
                }
            }
        }

        /// <summary>
        /// Add first derivatives
        /// </summary>
        private void AddFirstDerivativesOfUtilitytoGlobalMatrix()
        {
            // Builds dP/dβ for every row, alternative and prior in three passes: attribute times
            // probability, the sum of those over alternatives as the probability-weighted mean
            // attribute, then P times the attribute minus that mean. An attribute that is null in
            // an alternative scores 0 there.
            int ni = this.NumRows;
            int na = NumAlternatives;
            int nParams = ParameterCount;
            DesignSpec priorSet = Scenario.Dimension;
            DesignMatrix evaluate = Scenario.Model;
            for (int i = 0; i < ni; i++)
            {
                for (int o = 0; o < na; o++)
                {
                    for (int u = 0; u < nParams; u++)
                    {
                        Attribute att = priorSet.Columns[o][u];
                        if (att != null)
                        {
                            int indEq = priorSet.Codings[u];
                            int indMat = priorSet.LevelColumns[u];
                            double val = att.Score(evaluate, i, indEq, indMat);
                            dLogLis[u, o, i] = val * probabilities[i, o];
                        }
                        else
                        {
                            dLogLis[u, o, i] = 0.0;
                        }
                    }
                }
            }

            for (int ck = 0; ck < ni; ck++)
            {
                for (int i = 0; i < nParams; i++)
                {
                    double index = 0.0;
                    for (int fi = 0; fi < na; fi++)
                    {
                        index += dLogLis[i, fi, ck];
                    }
                    // Example: two alternatives with scores 1 and 0 and probabilities 0.75 and
                    // 0.25 give a weighted mean attribute of 0.75.
                    llog[i, ck] = index;
                }
            }
            for (int i = 0; i < ni; i++)
            {
                for (int fv = 0; fv < na; fv++)
                {
                    for (int k = 0; k < nParams; k++)
                    {
                        Attribute att = priorSet.Columns[fv][k];
                        double val = 0.0;
                        if (att != null)
                        {
                            int indEq = priorSet.Codings[k];
                            int indMat = priorSet.LevelColumns[k];
                            val = att.Score(evaluate, i, indEq, indMat);
                        }
                        // Continuing the example, lnlog is 0.75·(1 − 0.75) = 0.1875 and 0.25·(0 −
                        // 0.75) = -0.1875; for one prior these always sum to zero over a row's
                        // alternatives, since the probabilities sum to 1.
                        lnlog[k, fv, i] = probabilities[i, fv] * (val - llog[k, i]);
                    }
                }
            }
        }

        /// <summary>
        /// Add second derivatives
        /// </summary>
        private void AddSecondDerivativesOfUtilitytoGlobalMatrix()
        {
            // Must run after AddFirstDerivativesOfUtilitytoGlobalMatrix in the same draw, because
            // every pass here reads lnlog as computed from the current probabilities.
            int ni = this.NumRows;
            int no = NumAlternatives;
            int nParams = ParameterCount;
            DesignSpec priorSet = Scenario.Dimension;
            DesignMatrix evaluate = Scenario.Model;
            for (int i = 0; i < ni; i++)
            {
                for (int l = 0; l < no; l++)
                {
                    for (int n = 0; n < nParams; n++)
                    {
                        for (int u = 0; u < nParams; u++)
                        {
                            Attribute att = priorSet.Columns[l][n];
                            if (att != null)
                            {
                                int index = priorSet.Codings[n];
                                int fr = priorSet.LevelColumns[n];
                                double val = att.Score(evaluate, i, index, fr);
                                // Stores dP_a/dβ_u times the n-th attribute score of alternative
                                // a, and zero where that attribute is null in a.
                                l2nlog[n, u, l, i] = this.lnlog[u, l, i] * val;
                            }
                            else
                            {
                                l2nlog[n, u, l, i] = 0.0;
                            }
                        }
                    }
                }
            }
            for (int fk = 0; fk < ni; fk++)
            {
                for (int l = 0; l < nParams; l++)
                {
                    for (int n = 0; n < nParams; n++)
                    {
                        double indes = 0.0;
                        for (int o = 0; o < no; o++)
                        {
                            indes += l2nlog[l, n, o, fk];
                        }
                        // With the two-alternative example and one prior this is 1·0.1875 +
                        // 0·(-0.1875) = 0.1875, the probability-weighted variance 0.75·0.25 of the
                        // attribute.
                        this.DNLogLik[l, n, fk] = indes;
                    }
                }
            }
            for (int ck = 0; ck < ni; ck++)
            {
                for (int o = 0; o < no; o++)
                {
                    for (int l = 0; l < nParams; l++)
                    {
                        for (int n = 0; n < nParams; n++)
                        {
                            // Second derivative of the choice probability for one row and
                            // alternative: P * x_l' * x_n' - P * sum over alternatives of x_l *
                            // P_a * x_n'. The first term is written as lnlog_l * lnlog_n / P
                            // because lnlog already holds P times the centred attribute. Dividing
                            // by the probability gives Infinity or NaN if exp() underflowed the probability to
                            // zero, and that value then flows into the accumulated matrix.
                            double index = (1.0 / (probabilities[ck, o])) * this.lnlog[l, o, ck] * this.lnlog[n, o, ck] - probabilities[ck, o] * this.DNLogLik[l, n, ck];
                            // In the example, alternative 0 gives 0.1875²/0.75 − 0.75·0.1875 =
                            // 0.046875 − 0.140625 = -0.09375, which is P(1−P)(1−2P), the second
                            // derivative of a binary logit probability.
                            this.l2p2nlog[l, n, o, ck] = index;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accumulate the contributions of the current draw for every respondent
        /// </summary>
        private void AddIndividualContributions(int draw, int mode, int point)
        {
            // Probability of the sequence of choices
            double seqProb = this.GetProbSeq(draw);

            // seqProb above is the draw's weight from GetProbSeq, not a choice probability;
            // everything accumulated below is weighted by it, so with equal weights the sums
            // become averages over draws.
            int drawType = Scenario.Dimension.Draws.Kind;
            DesignMatrix design = Scenario.Model;
            int na = NumAlternatives;
            int nInd = this.NumRows;
            int nParams = ParameterCount;
            int indN = this.NumRespondents;
            List<Prior> priorSet = Scenario.Dimension.Priors;

            for (int k = 0; k < na; k++)
            {
                for (int j = 0; j < nInd; j++)
                {
                    // After all draws these hold the weighted mean utility and probability per row
                    // and alternative, which BuildResultTable prints.
                    SDNLog[k, j] += utilities[j, k] * seqProb;
                    SNLog[k, j] += probabilities[j, k] * seqProb;
                }
            }

            // seqProbs[j] multiplies the probabilities of the chosen alternatives over the rows of
            // respondent j; e.g. chosen probabilities 0.75 and 0.4 give 0.3. A respondent with no
            // rows keeps 1.0, and each respondent scans every row, so this pass costs respondents
            // × alternatives × rows.
            for (int j = 0; j < indN; j++)
            {
                double v = 1.0;
                for (int k = 0; k < na; k++)
                {
                    for (int o = 0; o < nInd; o++)
                    {
                        // Rows are matched to respondents by GetResponseValue, the same mapping
                        // ComputeUtilities uses to pick per-respondent weights.
                        if (j == design.GetResponseValue(o) && placesWhereIIsLargest[k, o])
                        {
                            v = v * probabilities[o, k];
                        }
                    }
                }

                seqProbs[j] = v;
            }
            // For the chosen alternative, lnlog divided by P is the attribute minus its weighted
            // mean, the derivative of log P; e.g. 0.1875 / 0.75 = 0.25 = 1 − 0.75. Unchosen
            // alternatives get 0, so the sums over alternatives below pick up only the chosen one.
            for (int j = 0; j < nInd; j++)
            {
                for (int fm = 0; fm < na; fm++)
                {
                    for (int l = 0; l < nParams; l++)
                    {
                        if (placesWhereIIsLargest[fm, j])
                        {
                            firstDerivRatio[l, fm, j] = this.lnlog[l, fm, j] / probabilities[j, fm];
                        }
                        else
                        {
                            firstDerivRatio[l, fm, j] = 0.0;
                        }
                    }
                }
            }
            // Likewise the chosen alternative's second derivative is stored divided by its
            // probability, as d²P/P; e.g. -0.09375 / 0.75 = -0.125.
            for (int j = 0; j < nInd; j++)
            {
                for (int k = 0; k < na; k++)
                {
                    for (int l = 0; l < nParams; l++)
                    {

                        for (int n = 0; n < nParams; n++)
                        {
                            if (placesWhereIIsLargest[k, j])
                            {
                                secondDerivRatio[l, n, k, j] = (this.l2p2nlog[l, n, k, j] / probabilities[j, k]);
                            }
                            else
                            {
                                secondDerivRatio[l, n, k, j] = 0.0;
                            }
                        }

                    }

                }
            }
            for (int fr = 0; fr < indN; fr++)
            {
                // ALog becomes the draw-weighted simulated probability of each respondent's
                // choices; LogLi receives the same sum only while BuildMarginalTable is
                // collecting.
                ALog[fr] += seqProbs[fr] * seqProb;

                if (collectMarginals)
                    LogLi[fr] += seqProbs[fr] * seqProb;
            }
            for (int fr = 0; fr < indN; fr++)
            {
                for (int fs = 0; fs < nParams; fs++)
                {
                    // jp sums the chosen-alternative log-probability derivatives over the
                    // respondent's rows, which is d log L / dβ for the product L of those
                    // probabilities.
                    double jp = 0.0;
                    Prior my_Prior;
                    for (int fu = 0; fu < nInd; fu++)
                    {
                        if (fr == design.GetResponseValue(fu))
                        {

                            for (int fv = 0; fv < na; fv++)
                            {
                                jp += this.firstDerivRatio[fs, fv, fu];
                            }
                        }
                    }
                    my_Prior = priorSet[fs];
                    double val = my_Prior.ParameterDerivative(1, draw, drawType, point, mode);
                    // The gradient of the log sequence probability for respondent fr, taken with
                    // respect to the mean through the factor ParameterDerivative(1). If the prior has a spread
                    // parameter, it is also taken with respect to the spread through ParameterDerivative(2).
                    this.dvnlog[fs, 0, fr] = val * jp;
                    // For priors without a spread, slot 1 is never written in this loop and keeps
                    // the zero set by ClearAccumulators.
                    if (NLogPriors[fs])
                    {
                        double val2 = my_Prior.ParameterDerivative(2, draw, drawType, point, mode);
                        this.dvnlog[fs, 1, fr] = val2 * jp;
                    }
                }
            }
            for (int fr = 0; fr < indN; fr++)
            {
                for (int o = 0; o < nParams; o++)
                {
                    for (int l = 0; l < nParams; l++)
                    {
                        // For a product L of chosen probabilities, d²L/L = (Σg_o)(Σg_l) + Σ(d²P/P
                        // − g_o·g_l) with g = dP/P per row; jp and v are the two gradient sums and
                        // nr the per-row remainder, so qv is d²L/L for this respondent.
                        double jp = 0.0;
                        double v = 0.0;
                        double nr = 0.0;
                        for (int cc = 0; cc < nInd; cc++)
                        {
                            if (fr == design.GetResponseValue(cc))
                            {

                                for (int fv = 0; fv < na; fv++)
                                {
                                    jp += this.firstDerivRatio[o, fv, cc];
                                    v += this.firstDerivRatio[l, fv, cc];
                                    nr += this.secondDerivRatio[o, l, fv, cc] - this.firstDerivRatio[o, fv, cc] * this.firstDerivRatio[l, fv, cc];
                                }
                            }
                        }
                        // One row with g = 0.25 and d²P/P = -0.125 gives 0.0625 + (-0.125 −
                        // 0.0625) = -0.125, so for a single factor qv equals d²P/P.
                        double qv = (jp * v + nr);
                        Prior my_Prior_o = priorSet[o];
                        Prior my_Prior_l = priorSet[l];

                        // The chain rule to the mean (slot 0) and spread (slot 1) parameters
                        // multiplies qv by the draw's derivative factors ParameterDerivative(1) and (2). Only the
                        // slots that exist are written. The slots that are not written keep stale
                        // values from earlier draws. They are zeroed only once per evaluation, in
                        // ClearAccumulators, so hCombinedMatrices must never read slot 1 of a
                        // parameter without a spread parameter.
                        if (NLogPriors[o])
                        {
                            double valo1 = my_Prior_o.ParameterDerivative(1, draw, drawType, point, mode);
                            double valo2 = my_Prior_o.ParameterDerivative(2, draw, drawType, point, mode);
                            if (NLogPriors[l])
                            {
                                double val1 = my_Prior_l.ParameterDerivative(1, draw, drawType, point, mode);
                                double val2 = my_Prior_l.ParameterDerivative(2, draw, drawType, point, mode);

                                d2vnlog[o, l, 0, 0, fr] = qv * valo1 * val1;
                                d2vnlog[o, l, 0, 1, fr] = qv * valo1 * val2;
                                d2vnlog[o, l, 1, 0, fr] = qv * valo2 * val1;
                                d2vnlog[o, l, 1, 1, fr] = qv * valo2 * val2;
                            }
                            else
                            {
                                // Only o has a spread here, so the row side fills both slots while
                                // the column side uses slot 0 alone.
                                d2vnlog[o, l, 0, 0, fr] = qv * valo1;
                                d2vnlog[o, l, 1, 0, fr] = qv * valo2;
                            }
                        }
                        else
                        {
                            if (NLogPriors[l])
                            {
                                double val3 = my_Prior_l.ParameterDerivative(1, draw, drawType, point, mode);
                                double val4 = my_Prior_l.ParameterDerivative(2, draw, drawType, point, mode);
                                // Only l has a spread here, so the mean row gets both column
                                // slots.
                                d2vnlog[o, l, 0, 0, fr] = qv * val3;
                                d2vnlog[o, l, 0, 1, fr] = qv * val4;
                            }
                            else
                            {
                                d2vnlog[o, l, 0, 0, fr] = qv;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate the weight of a draw
        /// </summary>
        /// <param name="ind"></param>
        /// <returns></returns>
        private double GetProbSeq(int ind)
        {
            // Draw kind 3 weights each draw by the product of prior weights; any other kind gives
            // each draw the same weight, e.g. 1/200 = 0.005 with 200 draws, so those weights sum
            // to 1.
            if (Scenario.Dimension.Draws.Kind == 3)
            {
                return ProductOfPriorMoments(ind);
            }
            else
            {
                return 1.0 / Scenario.Dimension.Draws.Count;
            }
        }

        /// <summary>
        /// Calculates the product of the prior weights of a draw.
        /// </summary>
        /// <param name="ind"></param>
        /// <returns></returns>
        protected override double ProductOfPriorMoments(int ind)
        {
            // Multiplies the weights of every prior, fixed or hidden ones included, passing the
            // draw index plus one; an empty prior list gives 1.
            double my_SeqProb = 1.0;
            foreach (Prior my_Prior in Scenario.Dimension.Priors)
            {
                double val = my_Prior.ParameterWeight(ind + 1);
                my_SeqProb = my_SeqProb * val;
            }
            return my_SeqProb;
        }

        /// <summary>
        /// Multiply partial derivatives
        /// </summary>
        /// <param name="myLoop"></param>
        private void MultiplyPartDerivatives(int myLoop, ref MathNet.Numerics.LinearAlgebra.Matrix<Double> system)
        {
            // Visits every ordered prior pair and adds the mean-mean block, then mean-spread,
            // spread-mean and spread-spread only where the row or column prior has a spread;
            // hCombinedMatrices drops blocks that fall on a fixed mean. myLoop is the draw index.
            int nParams = ParameterCount;
            for (int i = 0; i < nParams; i++)
            {
                for (int j = 0; j < nParams; j++)
                {
                    hCombinedMatrices(i, j, 1, 1, myLoop, ref system);
                    if (NLogPriors[j])
                    {
                        hCombinedMatrices(i, j, 1, 2, myLoop, ref system);
                    }

                    if (NLogPriors[i])
                    {
                        hCombinedMatrices(i, j, 2, 1, myLoop, ref system);
                        if (NLogPriors[j])
                        {
                            hCombinedMatrices(i, j, 2, 2, myLoop, ref system);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calculate a element of the Hessian
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="k"></param>
        /// <param name="l"></param>
        /// <param name="myLoop"></param>
        /// <param name="system"></param>
        private void hCombinedMatrices(int i, int j, int k, int l, int myLoop, ref MathNet.Numerics.LinearAlgebra.Matrix<Double> system)
        {
            // k and l are 1 for the mean and 2 for the spread, shifted by one to the 0 and 1 slots
            // of dvnlog and d2vnlog.
            double h = GetProbSeq(myLoop);

            double valj = 0;

            for (int ind = 0; ind < this.NumRespondents; ind++)
            {
                double val = this.d2vnlog[i, j, k - 1, l - 1, ind];
                // The outer product of the first derivatives of log L less the second-derivative
                // term val (d2L / L), so each draw adds (grad * grad' - d2) weighted by the draw
                // weight h.
                double t_dR = this.dvnlog[i, k - 1, ind] * this.dvnlog[j, l - 1, ind];

                // Since d² log L = d²L/L − (∇log L)(∇log L)ᵀ, each (t_dR − val) is minus the
                // Hessian entry of log L for one respondent, so summing over respondents and draws
                // adds the information for this matrix cell.
                valj += (t_dR - val) * h;
            }

            // Mean slots use LogPriorsIndex and are skipped for a fixed mean; spread slots go to
            // nMeanParams plus the spread number. Example: A (estimated mean, spread) and B (fixed
            // mean, spread) put A's mean at 0, A's spread at 1 and B's spread at 2, while B's
            // mean-slot blocks add nothing.
            int kk = LogPriorsIndex[i];
            if (k == 2 && iLogPriors[i] != -1)
            {
                kk = nMeanParams + iLogPriors[i];
            }
            else if (kk == -1)
            {
                return;
            }

            int ll = LogPriorsIndex[j];
            if (l == 2 && iLogPriors[j] != -1)
            {
                ll = nMeanParams + iLogPriors[j];
            }
            else if (ll == -1)
            {
                return;
            }

            // Contributions add up across draws; the matrix was cleared once in TryEvaluate before
            // the draw loop.
            system[kk, ll] += valj;
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Accumulates the variance results of the additional spread parameters.
        /// <span class="code-SummaryComment"></summary></span>
        protected override void AccumulateVariance(int stage, int mode, int point, double weight)
        {
            // The base results come first; this override handles only spread parameters, which sit
            // in the last n_logp positions of the EffectiveCount-sized arrays, in prior order.
            base.AccumulateVariance(stage, mode, point, weight);
            int nParams = ParameterCount;
            // Without a prior draw sampler the mode-2 average divides by 1.
            int drawsNeeded = Scenario.Dimension.PriorDrawSampler == null ? 1 : Scenario.Dimension.PriorDrawSampler.Budget;
            List<Prior> parameterPriorArray = Scenario.Dimension.Priors;
            bool excludeFixed = Options.UseCache;
            int scalepos = 0;
            for (int scale = 0; scale < nParams; scale++)
            {
                if (NLogPriors[scale])
                {
                    Prior pri = parameterPriorArray[scale];
                    // A spread is reported unless its prior is hidden under UseCache, but a spread
                    // on a fixed mean with IncludeFixed is always reported; scalepos advances only
                    // for reported spreads.
                    if (!(pri.IsHidden & excludeFixed) || IncludeFixed && pri.HasFixedMean)
                    {
                        double draw;
                        draw = pri.SpreadPrior().ValueAt(point, mode, Scenario.Counts);
                         
                        // Example: EffectiveCount 4 with n_logp 2 puts the first reported spread
                        // at 2 and the second at 3.
                        int index2 = this.EffectiveCount - n_logp + scalepos;
                        double vv = GetCovarianceMatrix(stage)[index2, index2];
                        // v23 is z² times the variance divided by the squared spread value; e.g.
                        // zValue 1.96, variance 0.04 and value 0.5 give 3.8416·0.04/0.25 ≈ 0.615,
                        // and a value of 0 gives infinity.
                        double v23 = zValue * zValue * vv / (draw * draw);

                        // t-ratio of the spread, |value / standard error|.
                        double v4 = Math.Abs(draw / Math.Sqrt(vv));
                        // vJgirjn2 keeps the value before the infinity check, so duh and duo can
                        // hold infinity while sEstimate cannot; with the example numbers v4 is
                        // |0.5/0.2| = 2.5.
                        double vJgirjn2 = v23;
                        // Infinite values are not used for the maximum.
                        if (Double.IsInfinity(v23))
                        {
                            v23 = 0;
                        }
                        
                        // Mode 1 stores single-point values and raises sEstimate to the largest
                        // finite v23; mode 2 averages over drawsNeeded; mode 3 adds weighted
                        // values; any other mode throws a ConfigurationException.
                        if (mode == 1)
                        {
                            duh[index2] = vJgirjn2;
                            dui[index2] = v4;

                            if (v23 > sEstimate) sEstimate = v23;
                        }
                        else if (mode == 2)
                        {
                            duo[index2] += vJgirjn2 / drawsNeeded;
                            dup[index2] += v4 / drawsNeeded;
                        }
                        else if (mode == 3)
                        {
                            duo[index2] += vJgirjn2 * weight;
                            dup[index2] += v4 * weight;
                        }
                        else
                        {
                            throw new ConfigurationException(StringTable.a(19147));
                        }
                        scalepos++;
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing to the base refresh.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Builds a DataTable with the accumulated probabilities or utilities per row.
        /// <span class="code-SummaryComment"></summary></span>
        /// <span class="code-SummaryComment"><param name="probabilities"></span>
        /// True for probabilities, false for utilities.
        /// <span class="code-SummaryComment"></param></span>
        /// <span class="code-SummaryComment"><returns></returns></span>
        protected override DataTable BuildResultTable(bool probabilities)
        {
            // EnsureUpdated is called first with a null cancel check; the table then reads SNLog
            // or SDNLog, which keep the last evaluation's draw-weighted sums.
            CancelCheck _progress = null;
            this.EnsureUpdated(_progress);
            DataTable dataTable;
            Int32 numAlternatives = this.AlternativeCount;
            if (probabilities)
            {
                dataTable = new System.Data.DataTable(this.bf(StringTable.a(18741)));
            }
            else
            {
                dataTable = new System.Data.DataTable(this.bf(StringTable.a(18713)));
            }

            // The first column holds the row number and each alternative name adds one column, in
            // alternative order.
            dataTable.Columns.Add(new System.Data.DataColumn(StringTable.a(18785), System.Type.GetType(StringTable.a(18800))));
            foreach (string mat in Scenario.Dimension.Alternatives)
            {
                dataTable.Columns.Add(new System.Data.DataColumn(mat, System.Type.GetType(StringTable.a(18755))));
            }
            for (int i = 0; i < this.NumRows; i++)
            {
                Object[] dest = new Object[numAlternatives + 1];
                // Rows are numbered from 1, so row index 0 appears as 1, followed by one rounded
                // value per alternative.
                dest[0] = (i + 1);
                for (int j = 0; j < numAlternatives; j++)
                {
                    double value;
                    if (probabilities)
                    {
                        value = this.SNLog[j, i];
                    }
                    else
                    {
                        value = this.SDNLog[j, i];
                    }

                    value = System.Math.Round(value, Options.Precision);
                    dest[j + 1] = value;
                }
                dataTable.Rows.Add(dest);
            }

            return dataTable;
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Return the export name.
        /// <span class="code-SummaryComment"></summary></span>
        public override string GetExportName()
        {
            // Appends a fixed suffix from the string table to DetailDescription.
            return this.DetailDescription + StringTable.a(18773);
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Builds the table of respondent marginals
        /// <span class="code-SummaryComment"></summary></span>
        /// <span class="code-SummaryComment"><returns></returns></span>
        public override DataTable BuildMarginalTable()
        {
            // LogLi is filled once: the first call sets collectMarginals, allocates one slot per
            // respondent and calls j; LogLi is written only by AddIndividualContributions while
            // collectMarginals is true, and later calls, finding LogLi set, reuse it without
            // recomputing.
            if (this.LogLi == null)
            {
                collectMarginals = true;
                this.LogLi = new double[this.NumRespondents];
                this.j(null);
            }

            DataTable dataTable = new DataTable(this.bf(StringTable.a(23158)));

            dataTable.Columns.Add(new DataColumn(StringTable.a(18836), Type.GetType(StringTable.a(18755))));
            dataTable.Columns.Add(new DataColumn(StringTable.a(18926), Type.GetType(StringTable.a(18755))));

            for (int i = 0; i < this.NumRespondents; i++)
            {
                object[] dest = new object[2];

                // Respondents are numbered from 1, each with its accumulated sum rounded to
                // Options.Precision.
                dest[0] = i + 1;
                dest[1] = Math.Round(this.LogLi[i], Options.Precision);

                dataTable.Rows.Add(dest);
            }

            // Collection is switched off again, so later evaluations neither reset nor add to
            // LogLi.
            collectMarginals = false;

            return dataTable;
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Adds the parameter columns to a result table
        /// <span class="code-SummaryComment"></summary></span>
        protected override void AddResultColumns(System.Data.DataTable table, bool includeAll)
        {
            // Columns follow the matrix layout: first each estimated mean that is visible or
            // requested through includeAll, then one column per spread in prior order. The spread
            // loop does not check IsHidden, so every spread gets a column.
            foreach (Prior pri in Scenario.Dimension.Priors)
            {
                if (!pri.IsHidden || includeAll)
                {
                    if (!pri.HasFixedMean)
                    {
                        table.Columns.Add(new System.Data.DataColumn(pri.Label(Scenario.Dimension), System.Type.GetType(StringTable.a(18755))));
                    }
                }
            }

            for (int i = 0; i < ParameterCount; i++)
            {
                if (NLogPriors[i])
                {
                    string name = "";
                    Prior pri = Scenario.Dimension.Priors[i];
                    GaussHermitePrior2 bk = pri as GaussHermitePrior2;
                    BlendedPrior dkm = pri as BlendedPrior;
                    // NLogPriors is true only for these two prior types, so one branch always sets
                    // the name; the appended suffix tells the two types apart.
                    if (bk != null)
                    {
                        name = pri.Label(Scenario.Dimension) + StringTable.a(18466);
                    }
                    else if (dkm != null)
                    {
                        name = pri.Label(Scenario.Dimension) + StringTable.a(18488);
                    }
                    table.Columns.Add(new System.Data.DataColumn(name, System.Type.GetType(StringTable.a(18755))));
                }
            }
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Describe the columns of draws header
        /// <span class="code-SummaryComment"></summary></span>
        protected override List<string> GetColumnNames(bool includeAll)
        {
            // Builds the same header list as AddResultColumns, in the same order, as plain
            // strings.
            var exportColumnHeaders = new List<string>();

            foreach (Prior pri in Scenario.Dimension.Priors)
            {
                if (!pri.IsHidden || includeAll)
                {
                    if (!pri.HasFixedMean)
                    {
                        exportColumnHeaders.Add(pri.Label(Scenario.Dimension));
                    }
                }
            }

            for (int i = 0; i < ParameterCount; i++)
            {
                if (NLogPriors[i])
                {
                    string name = "";
                    Prior pri = Scenario.Dimension.Priors[i];
                    GaussHermitePrior2 bk = pri as GaussHermitePrior2;
                    BlendedPrior dkm = pri as BlendedPrior;
                    if (bk != null)
                    {
                        name = pri.Label(Scenario.Dimension) + StringTable.a(18466);
                    }
                    else if (dkm != null)
                    {
                        name = pri.Label(Scenario.Dimension) + StringTable.a(18488);
                    }

                    exportColumnHeaders.Add(name);
                }
            }

            return exportColumnHeaders;
        }

        /// <span class="code-SummaryComment"><summary></span>
        /// Write the summary rows of the estimation.
        /// <span class="code-SummaryComment"></summary></span>
        protected override void BuildSummaryRows(bool detailed, List<List<string>> rows)
        {
            // Produces four rows, each led by a label: column names, prior means, the duh values
            // and the dui values; column names and means include hidden priors only when UseCache
            // is off.
            List<string> r1 = new List<string>();

            r1.Add(StringTable.a(18480));
            foreach (string leaname in this.GetColumnNames(!Options.UseCache))
            {
                r1.Add(leaname);
            }

            rows.Add(r1);

            List<string> r2 = new List<string>();
            r2.Add(StringTable.a(18442));

            foreach (Prior pri in Scenario.Dimension.Priors)
            {
                if (!pri.IsHidden || !Options.UseCache)
                {
                    if (!pri.HasFixedMean)
                    {
                        r2.Add(pri.Mean.ToString());
                    }
                }
            }
            // Spread entries take the mean of each prior's spread prior, in the same order as the
            // spread columns.
            for (int i = 0; i < ParameterCount; i++)
            {
                if (NLogPriors[i])
                {
                    Prior pri = Scenario.Dimension.Priors[i];
                    r2.Add(pri.SpreadPrior().Mean.ToString());
                }
            }
            rows.Add(r2);

            List<string> r3 = new List<string>();
            r3.Add(StringTable.a(18456));
            // duh and dui have EffectiveCount entries; values equal to double.MaxValue or infinite
            // print as a fixed placeholder text, and the rest are rounded to Options.Precision.
            for (int i = 0; i < duh.Length; i++)
            {
                double d = duh[i];
                if (d == double.MaxValue || Double.IsInfinity(d))
                {
                    r3.Add(StringTable.a(18539));
                }
                else
                {
                    d = System.Math.Round(d, Options.Precision);
                    r3.Add(d.ToString());
                }
            }
            rows.Add(r3);

            List<string> r4 = new List<string>();
            r4.Add(StringTable.a(18529));
            // dui follows the same placeholder and rounding rule as duh.
            for (int i = 0; i < dui.Length; i++)
            {
                double f = dui[i];
                if (f == double.MaxValue || Double.IsInfinity(f))
                {
                    r4.Add(StringTable.a(18539));
                }
                else
                {
                    f = System.Math.Round(f, Options.Precision);
                    r4.Add(f.ToString());
                }
            }

            rows.Add(r4);
        }
    }
}
