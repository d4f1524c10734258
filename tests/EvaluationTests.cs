using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Efficiency of small logit designs (2 alternatives, 2 generic attributes) against the closed
/// form for two alternatives, I = Σ_s p1·p2·d·d' with d = x1 - x2: fixed priors, Bayesian priors
/// over each kind of prior draws, and a random parameter.
/// </summary>
public class EvaluationTests
{
    private class Measure : Condition
    {
        public Measure(int error, int moment)
        {
            Error = error;
            Moment = moment;
        }
    }

    // Rows are choice situations; columns are alt1.x1, alt1.x2, alt2.x1, alt2.x2.
    private static readonly double[,] Wide =
    {
        { 0, 1, 2, 0 }, { 1, 2, 0, 1 }, { 2, 0, 1, 2 }, { 0, 2, 1, 1 }, { 1, 0, 2, 2 }, { 2, 1, 0, 0 },
    };

    /// <summary>Builds the spec and its scenario as ReportOptions.CreateCandidate does.</summary>
    private static Scenario Build(double[,] design, ReportOptions options, Ngene.Prior first, Ngene.Prior second)
    {
        DesignGenerator generator = new DesignGenerator(options);
        var attributes = new List<Ngene.Attribute>();
        for (int column = 0; column < 4; column++)
        {
            Ngene.Attribute attribute = new Ngene.Attribute();
            attribute.SetLocus(column);
            attribute.Values.AddRange(new double[] { 0, 1, 2 });
            generator.AddAttribute(attribute);
            attributes.Add(attribute);
        }
        generator.Depth = design.GetLength(0);
        options.Sections.Add(generator);
        DesignMatrix matrix = new DesignMatrix(generator);
        matrix.Allocate();
        for (int cell = 0; cell < design.Length; cell++)
        {
            matrix.SetValue(design[cell / 4, cell % 4], cell / 4, cell % 4);
        }
        DesignSpec spec = new DesignSpec(options);
        spec.Name = "test";
        spec.AddAlternative("alt1", false);
        spec.AddAlternative("alt2", false);
        first.Name = "b1";
        second.Name = "b2";
        // Linear coding (1): the attribute's raw level enters the utility.
        for (int column = 0; column < 4; column++)
        {
            spec.AddColumn(column % 2 == 0 ? first : second, column < 2 ? "alt1" : "alt2", attributes[column], 1, 0);
        }
        Assert.True(spec.PreparePriorDraws(null, null, null));
        Assert.True(spec.PrepareParameterDraws(null, null, null));
        Candidate candidate = new Candidate(options);
        candidate.Nodes.Add(matrix);
        return new Scenario(spec, candidate);
    }

    private static ReportOptions Options(int drawType)
    {
        ReportOptions options = new ReportOptions();
        options.Precision2 = drawType;
        options.UpperLimit = 1000;
        options.LowerLimit = 3;
        return options;
    }

    /// <summary>By hand: { D, A, S (z = 1.96), B, I11, I12, I22 }.</summary>
    private static double[] Hand(double[,] design, double beta1, double beta2)
    {
        double i11 = 0, i12 = 0, i22 = 0, balance = 0;
        int rows = design.GetLength(0);
        for (int row = 0; row < rows; row++)
        {
            double d1 = design[row, 0] - design[row, 2];
            double d2 = design[row, 1] - design[row, 3];
            double p1 = 1 / (1 + Math.Exp(-(beta1 * d1 + beta2 * d2)));
            double w = p1 * (1 - p1);
            i11 += w * d1 * d1;
            i12 += w * d1 * d2;
            i22 += w * d2 * d2;
            balance += w;
        }
        double determinant = i11 * i22 - i12 * i12;
        double v1 = i22 / determinant, v2 = i11 / determinant;
        double s = 1.96 * 1.96 * Math.Max(v1 / (beta1 * beta1), v2 / (beta2 * beta2));
        return new double[] { Math.Sqrt(1 / determinant), (v1 + v2) / 2, s, balance / (rows * 0.25), i11, i12, i22 };
    }

    private static double Fixed(double[,] design, int error)
    {
        Scenario scenario = Build(design, Options(1), new Ngene.Prior { Mean = 0.5 }, new Ngene.Prior { Mean = -0.3 });
        return scenario.Root.i(new Measure(error, ChoiceModelBase.MomentFixed), null);
    }

    [Fact]
    public void FixedPriorMeasuresMatchHandComputation()
    {
        double[] hand = Hand(Wide, 0.5, -0.3);
        Assert.Equal(hand[0], Fixed(Wide, ChoiceModelBase.MeasureD), 9);
        Assert.Equal(hand[1], Fixed(Wide, ChoiceModelBase.MeasureA), 9);
        Assert.Equal(hand[2], Fixed(Wide, ChoiceModelBase.MeasureS), 9);
        // B is reported inverted, so that smaller is better as for the other measures.
        Assert.Equal(1 / hand[3], Fixed(Wide, ChoiceModelBase.MeasureB), 9);
    }

    [Fact]
    public void SingularDesignScoresMaxValue()
    {
        // The second attribute repeats the first in every row, so the information is singular.
        double[,] singular = { { 1, 1, 0, 0 }, { 0, 0, 1, 1 }, { 1, 1, 0, 0 } };
        Assert.Equal(double.MaxValue, Fixed(singular, ChoiceModelBase.MeasureD));
    }

    /// <summary>
    /// Each draw kind (1 pseudo-random, 4 quadrature nodes, 5 stratified random) averages the
    /// D-error over priors N(0.5, σ²) and N(-0.3, σ²): as σ goes to zero that is the fixed-prior
    /// D-error (and B the fixed B), and with σ = 0.4 the expectation worked out on a fine grid.
    /// (Kinds 2 and 3 read tables of draws from files that are not part of the sources.)
    /// </summary>
    [Theory]
    [InlineData(1)]
    [InlineData(4)]
    [InlineData(5)]
    public void BayesianMeasuresAverageOverPriorDraws(int drawType)
    {
        double[] hand = Hand(Wide, 0.5, -0.3);
        Assert.Equal(hand[0], Bayesian(drawType, 1e-6, ChoiceModelBase.MeasureD), 6);
        Assert.Equal(1 / hand[3], Bayesian(drawType, 1e-6, ChoiceModelBase.MeasureB), 6);
        double expected = 0, mass = 0;
        for (double z1 = -6; z1 <= 6; z1 += 0.05)
        {
            for (double z2 = -6; z2 <= 6; z2 += 0.05)
            {
                double density = Math.Exp(-(z1 * z1 + z2 * z2) / 2);
                expected += density * Hand(Wide, 0.5 + 0.4 * z1, -0.3 + 0.4 * z2)[0];
                mass += density;
            }
        }
        expected /= mass;
        Assert.InRange(Bayesian(drawType, 0.4, ChoiceModelBase.MeasureD), expected * 0.98, expected * 1.02);
    }

    private static double Bayesian(int drawType, double sigma, int measure)
    {
        Scenario scenario = Build(Wide, Options(drawType), new GaussHermitePrior { Mean = 0.5, Spread = sigma }, new GaussHermitePrior { Mean = -0.3, Spread = sigma });
        return scenario.Root.i(new Measure(measure, ChoiceModelBase.MomentMean), null);
    }

    private static Scenario RandomParameter(double[,] design, double spread, bool highlighted, bool flagged = false)
    {
        ReportOptions options = Options(1);
        options.GroupDepth = 1;
        options.GroupMode = 200;
        options.SortMode = 3;
        options.IsHighlighted = highlighted;
        // Flagged priors are excluded from the reported parameters when UseCache is on.
        options.UseCache = flagged;
        GaussHermitePrior2 random = new GaussHermitePrior2 { IsHidden = flagged };
        random.SetOffsetPrior(new Ngene.Prior { Mean = 0.5 });
        random.SetScalePrior(new Ngene.Prior { Mean = spread });
        return Build(design, options, random, new Ngene.Prior { Mean = -0.3 });
    }

    /// <summary>
    /// A normal random parameter b1 ~ N(0.5, σ²) next to the fixed b2 = -0.3: the
    /// expected-information (Fisher) and simulated-panel (ChoiceDesignEvaluator, ModelFitter)
    /// evaluators give a finite D-error with σ = 0.3, and with σ = 0 each carries the logit
    /// information for the means.
    /// </summary>
    [Fact]
    public void RandomParameterEvaluatorsGiveFiniteValues()
    {
        Condition d = new Measure(ChoiceModelBase.MeasureD, ChoiceModelBase.MomentFixed);
        Scenario spread = RandomParameter(Wide, 0.3, false);
        Assert.InRange(spread.Rows.i(d, null), 0.01, 100);
        Assert.InRange(spread.RowsScalar.i(d, null), 0.01, 100);
        // When highlighted, ModelFitter takes the simulated-panel slot.
        Assert.InRange(RandomParameter(Wide, 0.3, true).RowsScalar.i(d, null), 0.01, 100);
        Scenario none = RandomParameter(Wide, 0, false);
        double[] hand = Hand(Wide, 0.5, -0.3);
        foreach (ChoiceModelBase model in new ChoiceModelBase[] { none.Rows, none.RowsScalar, RandomParameter(Wide, 0, true).RowsScalar })
        {
            model.i(d, null);
            var information = model.GetInformationMatrix(ChoiceModelBase.KindFixed);
            Assert.Equal(hand[4], information[0, 0], 9);
            Assert.Equal(hand[5], information[0, 1], 9);
            Assert.Equal(hand[6], information[1, 1], 9);
        }
    }

    /// <summary>
    /// The random b1 flagged and flagged priors excluded (UseCache): the average-mode Fisher
    /// evaluator (Rows) drops both b1's mean and its spread, so only b2 is reported and its
    /// D-error is finite.
    /// </summary>
    [Fact]
    public void FlaggedRandomParameterIsExcludedWithItsSpread()
    {
        Scenario scenario = RandomParameter(Wide, 0.3, false, true);
        Assert.InRange(scenario.Rows.i(new Measure(ChoiceModelBase.MeasureD, ChoiceModelBase.MomentFixed), null), 0.01, 100);
    }
}
