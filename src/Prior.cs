using System;
using System.Collections.Generic;
using MathNet.Numerics.Distributions;

namespace Ngene
{
    /// <summary>
    /// A prior value for one design parameter. The plain prior is a fixed value (Mean). Subclasses
    /// draw from a distribution (Bayesian priors) or describe a random parameter whose mean and
    /// spread are themselves priors.
    /// Draw kinds follow ChoiceModelBase: 1 = fixed value, 2 = Bayesian draw (1-based), 3 =
    /// quadrature node of a full factorial grid (1-based row).
    /// </summary>
    public class Prior
    {
        public const int KindFixed = 1;
        public const int KindDraw = 2;
        public const int KindWeighted = 3;

        /// <summary>Name of the parameter as written in the design script.</summary>
        public string Name = "";
        /// <summary>Hidden from reporting when the options' UseCache is on.</summary>
        public bool IsHidden;
        /// <summary>The mean is fixed and not estimated.</summary>
        public bool HasFixedMean;
        /// <summary>Zero the information row and column of this parameter.</summary>
        public bool ZeroInformation;
        /// <summary>Draws (or quadrature nodes) are already prepared for this preparation pass.</summary>
        public bool IsPrepared;
        /// <summary>Number of quadrature nodes used when the prior is put on a full factorial grid.</summary>
        public int NodeCount = 3;
        /// <summary>Number of draws the prior is prepared for (the options' draw count, or the grid total).</summary>
        public int DrawCount;
        /// <summary>Spread (standard deviation) of a normal prior.</summary>
        public double Spread;

        private double mean;
        protected List<double> draws = new List<double>();
        private Random fallback;
        protected List<int> nodeIndices;
        protected double[] nodeValues;
        protected double[] nodeWeights;

        public Prior()
        {
        }

        public virtual double Mean
        {
            get { return mean; }
            set { mean = value; }
        }

        /// <summary>The single value of the prior (its mean).</summary>
        public double Value
        {
            get { return Mean; }
        }

        /// <summary>True when the prior has to be drawn (Bayesian prior).</summary>
        public virtual bool IsBayesian
        {
            get { return false; }
        }

        /// <summary>True when the prior can be put on quadrature nodes.</summary>
        public virtual bool CanUseNodes
        {
            get { return IsBayesian; }
        }

        /// <summary>True for a random parameter (it needs a table of random-parameter draws).</summary>
        public virtual bool IsRandom
        {
            get { return false; }
        }

        /// <summary>True when a random parameter cannot be put on quadrature nodes.</summary>
        public virtual bool CannotUseNodes
        {
            get { return false; }
        }

        /// <summary>
        /// The coefficient at a draw: kind 1 gives the fixed value, kind 2 the Bayesian draw
        /// number draw (1-based), kind 3 the quadrature node of grid row draw (1-based).
        /// </summary>
        public virtual double ValueAt(int draw, int kind, Dictionary<int, int> counts)
        {
            if (kind == KindFixed || !IsBayesian || draw < 1)
            {
                return Mean;
            }
            if (kind == KindWeighted && nodeIndices != null && nodeIndices.Count > 0)
            {
                return nodeValues[nodeIndices[(draw - 1) % nodeIndices.Count]];
            }
            return Quantile(GetUniform(draw - 1));
        }

        /// <summary>Quadrature weight of grid row draw (1-based); 1 when the prior has no nodes.</summary>
        public virtual double NodeWeight(int draw)
        {
            if (nodeIndices == null || nodeIndices.Count == 0 || draw < 1)
            {
                return 1;
            }
            return nodeWeights[nodeIndices[(draw - 1) % nodeIndices.Count]];
        }

        /// <summary>The priors that are drawn for this one: the prior itself, or the components.</summary>
        public virtual List<Prior> DrawnPriors()
        {
            return new List<Prior> { this };
        }

        /// <summary>Sets the node index of every grid row (Bayesian quadrature).</summary>
        public virtual void SetNodeIndices(List<int> indices)
        {
            int count = Math.Max(1, NodeCount);
            BuildNodes(count, out nodeValues, out nodeWeights);
            nodeIndices = new List<int>(indices);
        }

        /// <summary>Sets the node index of every grid row of the random-parameter draws.</summary>
        public virtual void SetParameterNodeIndices(List<int> indices)
        {
        }

        /// <summary>Draws the prior from the values of a sampler, one value per sampler row.</summary>
        public virtual bool DrawFrom(Sampler sampler, MessageHandler config)
        {
            if (!IsBayesian)
            {
                return true;
            }
            List<double> values = sampler.GenerateValues();
            if (values == null)
            {
                return false;
            }
            draws = new List<double>(values);
            return true;
        }

        /// <summary>Draws count values of the prior from a random generator.</summary>
        public virtual bool DrawRandom(Random random, int count, MessageHandler config)
        {
            if (!IsBayesian)
            {
                return true;
            }
            draws = new List<double>();
            for (int index = 0; index < count; index++)
            {
                draws.Add(random.NextDouble());
            }
            return true;
        }

        /// <summary>Lowest value the prior can take.</summary>
        public virtual double Lowest()
        {
            return Mean;
        }

        /// <summary>Highest value the prior can take.</summary>
        public virtual double Highest()
        {
            return Mean;
        }

        /// <summary>Column label of the parameter: its name, numbered when several priors share it.</summary>
        public virtual string Label(DesignSpec spec)
        {
            int same = 0;
            int position = 0;
            foreach (Prior other in spec.Priors)
            {
                if (string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase))
                {
                    same++;
                    if (other == this)
                    {
                        position = same;
                    }
                }
            }
            if (same > 1 && position > 0)
            {
                return Name + "(" + position.ToString() + ")";
            }
            return Name;
        }

        /// <summary>
        /// True when an earlier prior of the spec carries the same name, that is, this prior is a
        /// further level of an attribute that is already counted.
        /// </summary>
        public virtual bool IsFurtherLevel(DesignSpec spec)
        {
            foreach (Prior other in spec.Priors)
            {
                if (other == this)
                {
                    return false;
                }
                if (string.Equals(other.Name, Name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The coefficient at random-parameter draw draw (0-based) of a block. A prior that is not
        /// a random parameter gives its value at the Bayesian draw priorDraw.
        /// </summary>
        public virtual double ParameterValue(int draw, int block, int blockCount, int drawType, int priorDraw, int mode, Dictionary<int, int> counts)
        {
            return ValueAt(priorDraw, mode, counts);
        }

        /// <summary>
        /// Derivative of the coefficient at draw draw (0-based): order 1 by the mean, order 2 by the
        /// spread.
        /// </summary>
        public virtual double ParameterDerivative(int order, int draw, int drawType, int priorDraw, int mode)
        {
            return order == 1 ? 1 : 0;
        }

        /// <summary>Quadrature weight of random-parameter grid row draw (1-based); 1 if none.</summary>
        public virtual double ParameterWeight(int draw)
        {
            return 1;
        }

        /// <summary>The prior of the spread; a fixed zero for a prior without spread.</summary>
        public virtual Prior SpreadPrior()
        {
            return new Prior();
        }

        /// <summary>
        /// The coefficient of simulated respondent respondent in a block. A prior that is not a
        /// random parameter gives its value at the Bayesian draw priorDraw.
        /// </summary>
        public virtual double GetEntry(int respondent, int block, int priorDraw, int mode, Dictionary<int, int> counts)
        {
            return ValueAt(priorDraw, mode, counts);
        }

        /// <summary>The value of the prior at probability p (0 &lt; p &lt; 1).</summary>
        protected virtual double Quantile(double p)
        {
            return Mean;
        }

        /// <summary>Quadrature nodes and weights (weights sum to one) of the prior's distribution.</summary>
        protected virtual void BuildNodes(int count, out double[] values, out double[] weights)
        {
            values = new double[count];
            weights = new double[count];
            for (int index = 0; index < count; index++)
            {
                values[index] = Mean;
                weights[index] = 1.0 / count;
            }
        }

        /// <summary>
        /// The uniform number behind draw index (0-based). Draws that were not prepared by a
        /// sampler come from a generator with a fixed seed, so they repeat from run to run.
        /// </summary>
        protected double GetUniform(int index)
        {
            while (draws.Count <= index)
            {
                if (fallback == null)
                {
                    fallback = new Random(StableSeed(Name));
                }
                draws.Add(fallback.NextDouble());
            }
            return ClampProbability(draws[index]);
        }

        internal static double ClampProbability(double p)
        {
            if (double.IsNaN(p))
            {
                return 0.5;
            }
            // Sampler tables may hold 0 or 1 exactly; the normal quantile of those is infinite.
            return Math.Min(Math.Max(p, 1e-10), 1 - 1e-10);
        }

        internal static int StableSeed(string text)
        {
            int seed = 17;
            if (text != null)
            {
                foreach (char character in text)
                {
                    seed = unchecked(seed * 31 + character);
                }
            }
            return seed & 0x7fffffff;
        }

        /// <summary>
        /// Gauss-Hermite nodes and weights for the standard normal distribution (weights sum to
        /// one), by Newton iteration on the Hermite polynomials.
        /// </summary>
        internal static void StandardNormalNodes(int count, out double[] values, out double[] weights)
        {
            values = new double[count];
            weights = new double[count];
            double[] roots = new double[count];
            double[] physicsWeights = new double[count];
            double piQuarter = 0.7511255444649425;
            int half = (count + 1) / 2;
            double root = 0;
            for (int i = 0; i < half; i++)
            {
                if (i == 0)
                {
                    root = Math.Sqrt(2.0 * count + 1) - 1.85575 * Math.Pow(2.0 * count + 1, -0.16667);
                }
                else if (i == 1)
                {
                    root -= 1.14 * Math.Pow(count, 0.426) / root;
                }
                else if (i == 2)
                {
                    root = 1.86 * root - 0.86 * roots[0];
                }
                else if (i == 3)
                {
                    root = 1.91 * root - 0.91 * roots[1];
                }
                else
                {
                    root = 2.0 * root - roots[i - 2];
                }
                double derivative = 0;
                for (int iteration = 0; iteration < 100; iteration++)
                {
                    double p1 = piQuarter;
                    double p2 = 0;
                    for (int j = 1; j <= count; j++)
                    {
                        double p3 = p2;
                        p2 = p1;
                        p1 = root * Math.Sqrt(2.0 / j) * p2 - Math.Sqrt((double)(j - 1) / j) * p3;
                    }
                    derivative = Math.Sqrt(2.0 * count) * p2;
                    double previous = root;
                    root = previous - p1 / derivative;
                    if (Math.Abs(root - previous) <= 1e-14)
                    {
                        break;
                    }
                }
                roots[i] = root;
                roots[count - 1 - i] = -root;
                physicsWeights[i] = 2.0 / (derivative * derivative);
                physicsWeights[count - 1 - i] = physicsWeights[i];
            }
            // The physicists' rule integrates against exp(-x²); x·√2 and w/√π turn it into the
            // rule for the standard normal density.
            for (int i = 0; i < count; i++)
            {
                values[i] = roots[count - 1 - i] * Math.Sqrt(2.0);
                weights[i] = physicsWeights[count - 1 - i] / Math.Sqrt(Math.PI);
            }
        }

        /// <summary>Gauss-Legendre nodes on [-1, 1] with weights that sum to one.</summary>
        internal static void SymmetricUniformNodes(int count, out double[] values, out double[] weights)
        {
            values = new double[count];
            weights = new double[count];
            int half = (count + 1) / 2;
            for (int i = 0; i < half; i++)
            {
                double root = Math.Cos(Math.PI * (i + 0.75) / (count + 0.5));
                double derivative = 1;
                for (int iteration = 0; iteration < 100; iteration++)
                {
                    double p1 = 1;
                    double p2 = 0;
                    for (int j = 1; j <= count; j++)
                    {
                        double p3 = p2;
                        p2 = p1;
                        p1 = ((2.0 * j - 1) * root * p2 - (j - 1) * p3) / j;
                    }
                    derivative = count * (root * p1 - p2) / (root * root - 1);
                    double previous = root;
                    root = previous - p1 / derivative;
                    if (Math.Abs(root - previous) <= 1e-14)
                    {
                        break;
                    }
                }
                values[i] = -root;
                values[count - 1 - i] = root;
                weights[i] = 1.0 / ((1 - root * root) * derivative * derivative);
                weights[count - 1 - i] = weights[i];
            }
        }
    }
}

/// <summary>A normal prior N(Mean, u²), put on Gauss-Hermite nodes for quadrature.</summary>
public class GaussHermitePrior : Ngene.Prior
{
    public GaussHermitePrior()
    {
    }

    public override bool IsBayesian
    {
        get { return true; }
    }

    public override double Lowest()
    {
        return Spread == 0 ? Mean : double.NegativeInfinity;
    }

    public override double Highest()
    {
        return Spread == 0 ? Mean : double.PositiveInfinity;
    }

    protected override double Quantile(double p)
    {
        if (Spread <= 0)
        {
            return Mean;
        }
        return Normal.InvCDF(Mean, Spread, p);
    }

    protected override void BuildNodes(int count, out double[] values, out double[] weights)
    {
        StandardNormalNodes(count, out values, out weights);
        for (int index = 0; index < count; index++)
        {
            values[index] = Mean + Spread * values[index];
        }
    }
}

/// <summary>A uniform prior on [Lower, Upper]; its fixed value is the midpoint.</summary>
public class UniformDistribution : Ngene.Prior
{
    public double Lower;
    public double Upper;

    public UniformDistribution()
    {
    }

    public override double Mean
    {
        get { return (Lower + Upper) / 2; }
        set
        {
            double half = (Upper - Lower) / 2;
            Lower = value - half;
            Upper = value + half;
        }
    }

    public override bool IsBayesian
    {
        get { return true; }
    }

    public override double Lowest()
    {
        return Lower;
    }

    public override double Highest()
    {
        return Upper;
    }

    protected override double Quantile(double p)
    {
        return Lower + (Upper - Lower) * p;
    }

    protected override void BuildNodes(int count, out double[] values, out double[] weights)
    {
        SymmetricUniformNodes(count, out values, out weights);
        for (int index = 0; index < count; index++)
        {
            values[index] = Mean + (Upper - Lower) / 2 * values[index];
        }
    }
}

/// <summary>
/// Base of the random parameters: the coefficient is Centre + Spread·Z, where Z is a standard draw
/// taken from a table of random-parameter draws (one column per block), from quadrature nodes, or,
/// for simulated respondents, from a separate table.
/// </summary>
public class TabulatedPrior : Ngene.Prior
{
    protected List<List<double>> columns = new List<List<double>>();
    protected Sampler tableSampler;
    protected Random tableRandom;
    protected int tableSize;
    protected Dictionary<int, List<double>> respondentColumns = new Dictionary<int, List<double>>();
    protected List<int> gridIndices;
    protected double[] gridValues;
    protected double[] gridWeights;

    public TabulatedPrior()
    {
    }

    public override bool IsRandom
    {
        get { return true; }
    }

    public override bool IsBayesian
    {
        get
        {
            foreach (Ngene.Prior component in DrawnPriors())
            {
                if (component != this && component.IsBayesian)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public override bool CanUseNodes
    {
        get { return false; }
    }

    /// <summary>Fills the draw table from a sampler; count is the number of draws per column.</summary>
    public void Fill(Sampler sampler, int count, int priorDraws, int valueCount, MessageHandler config)
    {
        tableSampler = sampler;
        tableRandom = null;
        tableSize = count;
        columns = new List<List<double>>();
        AddColumn();
    }

    /// <summary>Fills the draw table from a random generator; count is the number of draws per column.</summary>
    public void Initialize(Random random, int count, int priorDraws, int valueCount, MessageHandler config)
    {
        tableSampler = null;
        tableRandom = random;
        tableSize = count;
        columns = new List<List<double>>();
        AddColumn();
    }

    private void AddColumn()
    {
        List<double> column = null;
        if (tableSampler != null)
        {
            column = tableSampler.GenerateValues();
        }
        else if (tableRandom != null)
        {
            column = new List<double>();
            for (int index = 0; index < tableSize; index++)
            {
                column.Add(tableRandom.NextDouble());
            }
        }
        columns.Add(column ?? new List<double>());
    }

    public override List<Ngene.Prior> DrawnPriors()
    {
        return new List<Ngene.Prior>();
    }

    public override double ValueAt(int draw, int kind, Dictionary<int, int> counts)
    {
        return Centre(draw, kind, counts);
    }

    public override double NodeWeight(int draw)
    {
        double weight = 1;
        foreach (Ngene.Prior component in DrawnPriors())
        {
            weight *= component.NodeWeight(draw);
        }
        return weight;
    }

    public override bool DrawFrom(Sampler sampler, MessageHandler config)
    {
        foreach (Ngene.Prior component in DrawnPriors())
        {
            if (component.IsBayesian && !component.IsPrepared && !component.DrawFrom(sampler, config))
            {
                return false;
            }
        }
        return true;
    }

    public override bool DrawRandom(Random random, int count, MessageHandler config)
    {
        foreach (Ngene.Prior component in DrawnPriors())
        {
            if (component.IsBayesian && !component.IsPrepared && !component.DrawRandom(random, count, config))
            {
                return false;
            }
        }
        return true;
    }

    public override void SetParameterNodeIndices(List<int> indices)
    {
        int count = Math.Max(1, NodeCount);
        StandardNodes(count, out gridValues, out gridWeights);
        gridIndices = new List<int>(indices);
    }

    public override double ParameterValue(int draw, int block, int blockCount, int drawType, int priorDraw, int mode, Dictionary<int, int> counts)
    {
        return Centre(priorDraw, mode, counts) + Spread(priorDraw, mode, counts) * StandardDraw(draw, block, drawType);
    }

    public override double ParameterDerivative(int order, int draw, int drawType, int priorDraw, int mode)
    {
        if (order == 1)
        {
            return 1;
        }
        return StandardDraw(draw, 0, drawType);
    }

    public override double ParameterWeight(int draw)
    {
        if (gridIndices == null || gridIndices.Count == 0 || draw < 1)
        {
            return 1;
        }
        return gridWeights[gridIndices[(draw - 1) % gridIndices.Count]];
    }

    public override double GetEntry(int respondent, int block, int priorDraw, int mode, Dictionary<int, int> counts)
    {
        List<double> column;
        if (!respondentColumns.TryGetValue(block, out column))
        {
            column = new List<double>();
            respondentColumns.Add(block, column);
        }
        if (column.Count <= respondent)
        {
            // Simulated respondents get their own draws, apart from the integration draws, from a
            // generator seeded by name and block so the same respondents come back every time.
            Random random = new Random(StableSeed(Name) ^ (block * 7919 + 104729));
            column.Clear();
            for (int index = 0; index <= Math.Max(respondent, 99); index++)
            {
                column.Add(random.NextDouble());
            }
        }
        double p = ClampProbability(column[respondent]);
        return Centre(priorDraw, mode, counts) + Spread(priorDraw, mode, counts) * Standard(p);
    }

    /// <summary>Standard draw number draw (0-based) of a block, or the quadrature node for draw type 3.</summary>
    protected double StandardDraw(int draw, int block, int drawType)
    {
        if (drawType == 3 && gridIndices != null && gridIndices.Count > 0)
        {
            return gridValues[gridIndices[draw % gridIndices.Count]];
        }
        if (block < 0)
        {
            block = 0;
        }
        while (columns.Count <= block)
        {
            if (tableSampler == null && tableRandom == null)
            {
                columns.Add(new List<double>());
            }
            else
            {
                AddColumn();
            }
        }
        List<double> column = columns[block];
        if (column.Count <= draw)
        {
            // Draws beyond the prepared table come from a generator with a fixed seed.
            Random random = new Random(StableSeed(Name) ^ (block * 31 + 7));
            for (int index = 0; index < column.Count; index++)
            {
                random.NextDouble();
            }
            while (column.Count <= draw)
            {
                column.Add(random.NextDouble());
            }
        }
        return Standard(ClampProbability(column[draw]));
    }

    protected virtual double Centre(int draw, int kind, Dictionary<int, int> counts)
    {
        return Mean;
    }

    protected virtual double Spread(int draw, int kind, Dictionary<int, int> counts)
    {
        return 0;
    }

    /// <summary>The standard draw at probability p.</summary>
    protected virtual double Standard(double p)
    {
        return Normal.InvCDF(0, 1, p);
    }

    protected virtual void StandardNodes(int count, out double[] values, out double[] weights)
    {
        StandardNormalNodes(count, out values, out weights);
    }
}

/// <summary>A normally distributed random parameter: mean OffsetPrior, standard deviation ScalePrior.</summary>
public class GaussHermitePrior2 : TabulatedPrior
{
    private Ngene.Prior offsetPrior = new Ngene.Prior();
    private Ngene.Prior scalePrior = new Ngene.Prior();

    public GaussHermitePrior2()
    {
    }

    public Ngene.Prior OffsetPrior
    {
        get { return offsetPrior; }
    }

    public Ngene.Prior ScalePrior
    {
        get { return scalePrior; }
    }

    public void SetOffsetPrior(Ngene.Prior prior)
    {
        offsetPrior = prior;
    }

    public void SetScalePrior(Ngene.Prior prior)
    {
        scalePrior = prior;
    }

    public override double Mean
    {
        get { return offsetPrior.Mean; }
        set { offsetPrior.Mean = value; }
    }

    public override List<Ngene.Prior> DrawnPriors()
    {
        return new List<Ngene.Prior> { offsetPrior, scalePrior };
    }

    public override double Lowest()
    {
        return double.NegativeInfinity;
    }

    public override double Highest()
    {
        return double.PositiveInfinity;
    }

    public override Ngene.Prior SpreadPrior()
    {
        return scalePrior;
    }

    protected override double Centre(int draw, int kind, Dictionary<int, int> counts)
    {
        return offsetPrior.ValueAt(draw, kind, counts);
    }

    protected override double Spread(int draw, int kind, Dictionary<int, int> counts)
    {
        return scalePrior.ValueAt(draw, kind, counts);
    }
}

/// <summary>
/// A uniformly distributed random parameter between the values of Left and Right. It is
/// estimated as a midpoint and a half range: the coefficient is midpoint + half range·(2p - 1).
/// </summary>
public class BlendedPrior : TabulatedPrior
{
    private Ngene.Prior left = new Ngene.Prior();
    private Ngene.Prior right = new Ngene.Prior();
    private HalfRangePrior halfRange;

    public BlendedPrior()
    {
        halfRange = new HalfRangePrior(this);
    }

    public Ngene.Prior Left
    {
        get { return left; }
    }

    public Ngene.Prior Right
    {
        get { return right; }
    }

    public void SetLeft(Ngene.Prior prior)
    {
        left = prior;
    }

    public void SetRight(Ngene.Prior prior)
    {
        right = prior;
    }

    public override double Mean
    {
        get { return (left.Mean + right.Mean) / 2; }
        set
        {
            double half = (right.Mean - left.Mean) / 2;
            left.Mean = value - half;
            right.Mean = value + half;
        }
    }

    public override List<Ngene.Prior> DrawnPriors()
    {
        return new List<Ngene.Prior> { left, right };
    }

    public override double Lowest()
    {
        return left.Lowest();
    }

    public override double Highest()
    {
        return right.Highest();
    }

    public override Ngene.Prior SpreadPrior()
    {
        return halfRange;
    }

    protected override double Centre(int draw, int kind, Dictionary<int, int> counts)
    {
        return (left.ValueAt(draw, kind, counts) + right.ValueAt(draw, kind, counts)) / 2;
    }

    protected override double Spread(int draw, int kind, Dictionary<int, int> counts)
    {
        return (right.ValueAt(draw, kind, counts) - left.ValueAt(draw, kind, counts)) / 2;
    }

    protected override double Standard(double p)
    {
        return 2 * p - 1;
    }

    protected override void StandardNodes(int count, out double[] values, out double[] weights)
    {
        SymmetricUniformNodes(count, out values, out weights);
    }

    /// <summary>The half range of a BlendedPrior, seen as a prior of its own.</summary>
    private class HalfRangePrior : Ngene.Prior
    {
        private readonly BlendedPrior owner;

        public HalfRangePrior(BlendedPrior owner)
        {
            this.owner = owner;
        }

        public override double Mean
        {
            get { return (owner.right.Mean - owner.left.Mean) / 2; }
            set { }
        }

        public override double ValueAt(int draw, int kind, Dictionary<int, int> counts)
        {
            return owner.Spread(draw, kind, counts);
        }
    }
}
