using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// D-error of a tiny multinomial logit design (2 alternatives, 2 generic attributes, 3 choice
/// situations) under fixed priors, checked against the closed form for two alternatives:
/// I = Σ_s p1·p2·d·d' with d = x1 - x2, D-error = det(I⁻¹)^(1/K).
/// </summary>
public class EvaluationTests
{
    private class FixedD : Condition
    {
        public FixedD()
        {
            Error = ChoiceModelBase.MeasureD;
            Moment = ChoiceModelBase.MomentFixed;
        }
    }

    // Rows are choice situations; columns are alt1.x1, alt1.x2, alt2.x1, alt2.x2.
    private static readonly double[,] Design =
    {
        { 1, 0, 0, 0 },
        { 0, 1, 0, 0 },
        { 1, 1, 0, 0 },
    };

    private static ChoiceModelBase BuildModel(double[,] design, double beta1, double beta2)
    {
        ReportOptions options = new ReportOptions();
        DesignGenerator generator = new DesignGenerator(options);
        var attributes = new List<Ngene.Attribute>();
        for (int column = 0; column < 4; column++)
        {
            Ngene.Attribute attribute = new Ngene.Attribute();
            attribute.SetLocus(column);
            attribute.Values.Add(0);
            attribute.Values.Add(1);
            generator.AddAttribute(attribute);
            attributes.Add(attribute);
        }
        generator.Depth = design.GetLength(0);
        DesignMatrix matrix = new DesignMatrix(generator);
        matrix.Allocate();
        for (int row = 0; row < design.GetLength(0); row++)
        {
            for (int column = 0; column < 4; column++)
            {
                matrix.SetValue(design[row, column], row, column);
            }
        }
        DesignSpec spec = new DesignSpec(options);
        spec.u = "test";
        spec.c("alt1", false);
        spec.c("alt2", false);
        Ngene.Prior first = new Ngene.Prior { s = "b1", Mean = beta1 };
        Ngene.Prior second = new Ngene.Prior { s = "b2", Mean = beta2 };
        // Linear coding (1): the attribute's raw level enters the utility.
        spec.d(first, "alt1", attributes[0], 1, 0);
        spec.d(first, "alt2", attributes[2], 1, 0);
        spec.d(second, "alt1", attributes[1], 1, 0);
        spec.d(second, "alt2", attributes[3], 1, 0);
        Candidate candidate = new Candidate(options);
        candidate.Nodes.Add(matrix);
        Scenario scenario = new Scenario(spec, candidate);
        return scenario.Root;
    }

    private static double HandDError(double[,] design, double beta1, double beta2)
    {
        double i11 = 0, i12 = 0, i22 = 0;
        for (int row = 0; row < design.GetLength(0); row++)
        {
            double d1 = design[row, 0] - design[row, 2];
            double d2 = design[row, 1] - design[row, 3];
            double p1 = 1 / (1 + Math.Exp(-(beta1 * d1 + beta2 * d2)));
            double w = p1 * (1 - p1);
            i11 += w * d1 * d1;
            i12 += w * d1 * d2;
            i22 += w * d2 * d2;
        }
        double determinant = i11 * i22 - i12 * i12;
        return Math.Sqrt(1 / determinant);
    }

    [Fact]
    public void DErrorUnderZeroPriorsMatchesHandComputation()
    {
        // With zero priors every probability is 1/2 and I = (1/4)·[[2,1],[1,2]], det I = 3/16,
        // so the D-error is sqrt(16/3).
        double value = BuildModel(Design, 0, 0).i(new FixedD(), null);
        Assert.Equal(Math.Sqrt(16.0 / 3.0), value, 9);
        Assert.Equal(HandDError(Design, 0, 0), value, 9);
    }

    [Fact]
    public void DErrorUnderFixedPriorsMatchesHandComputation()
    {
        double value = BuildModel(Design, 0.5, -0.3).i(new FixedD(), null);
        Assert.Equal(HandDError(Design, 0.5, -0.3), value, 9);
    }

    [Fact]
    public void SingularDesignScoresMaxValue()
    {
        // The second attribute repeats the first in every row, so the information is singular.
        double[,] singular =
        {
            { 1, 1, 0, 0 },
            { 0, 0, 1, 1 },
            { 1, 1, 0, 0 },
        };
        double value = BuildModel(singular, 0.5, -0.3).i(new FixedD(), null);
        Assert.Equal(double.MaxValue, value);
    }
}
