using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// Fitting a logit model to choices simulated from known coefficients gives those coefficients
/// back. Each data set has 3 alternatives per choice set and attributes drawn from N(0,1); the
/// simulated chooser takes the alternative with the largest utility plus a Gumbel error, so the
/// choices follow the logit model exactly.
/// </summary>
public class EstimationTests
{
    /// <summary>
    /// A spec whose data are nSets choice sets of 3 alternatives; parameter k reads attribute
    /// column k with mean weight means[k] and, when spreads is not null, a normal spread per
    /// choice set of spreads[k].
    /// </summary>
    internal static ModelSpec Simulate(int groupKind, double[] means, double[] spreads, int nSets, int seed)
    {
        const int alternatives = 3;
        int k = means.Length;
        int rows = nSets * alternatives;
        Random random = new Random(seed);
        ModelSpec spec = new ModelSpec();
        spec.GroupKind = groupKind;
        spec.LevelIndex = alternatives;
        DesignMatrix2 data = new DesignMatrix2(spec);
        data.RowCount = rows;
        data.RunCount = nSets;
        data.RunLengths = new int[rows];
        data.LevelAssignments = new int[rows];
        data.Responses = new double[rows, k];
        data.ChoiceColumn = new double[rows];
        data.Weight = new double[rows];
        for (int set = 0; set < nSets; set++)
        {
            int best = -1;
            double bestUtility = double.NegativeInfinity;
            double[] beta = new double[k];
            for (int p = 0; p < k; p++)
            {
                beta[p] = means[p] + (spreads == null ? 0.0 : spreads[p] * Normal(random));
            }
            for (int a = 0; a < alternatives; a++)
            {
                int row = set * alternatives + a;
                data.RunLengths[row] = alternatives;
                data.LevelAssignments[row] = a + 1;
                data.Weight[row] = 1.0;
                double utility = -Math.Log(-Math.Log(1.0 - random.NextDouble()));
                for (int p = 0; p < k; p++)
                {
                    data.Responses[row, p] = Normal(random);
                    utility += beta[p] * data.Responses[row, p];
                }
                if (utility > bestUtility)
                {
                    bestUtility = utility;
                    best = row;
                }
            }
            data.ChoiceColumn[best] = 1.0;
        }
        spec.Assembler = data;
        spec.StageIndex = rows;
        for (int p = 0; p < k; p++)
        {
            spec.Parameters.Add(new Ngene.Parameter(alternatives) { Label = "b" + p });
        }
        spec.ColumnCount = k;
        if (groupKind == 1)
        {
            return spec;
        }
        // Random parameters: each takes a mean coefficient (type 2, pointing at its spread) and
        // a spread coefficient, both reading the same 100 draws per choice set.
        spec.MaxIndex = 100;
        Random drawRandom = new Random(seed + 1);
        for (int p = 0; p < k; p++)
        {
            spec.ColumnIndexes.Add(spec.ColumnIndexes.Count + 1);
            spec.ColumnIndexes.Add(-1);
            double[,] values = new double[nSets, spec.MaxIndex];
            for (int cell = 0; cell < values.Length; cell++)
            {
                values[cell / spec.MaxIndex, cell % spec.MaxIndex] = Normal(drawRandom);
            }
            for (int twice = 0; twice < 2; twice++)
            {
                spec.RowIndexes.Add(2);
                spec.ExtraParameters.Add(spec.Parameters[p]);
                spec.Matrices.Add(values);
            }
        }
        spec.ColumnCount = spec.RowIndexes.Count;
        return spec;
    }

    private static double Normal(Random random)
    {
        return Math.Sqrt(-2.0 * Math.Log(1.0 - random.NextDouble())) * Math.Cos(2.0 * Math.PI * random.NextDouble());
    }

    /// <summary>The loop DesignOptimizer runs: fit, then step on until the model stalls.</summary>
    private static ChoiceModel FitToEnd(ChoiceModel model, int method)
    {
        model.Fit(method);
        while (!model.IsStalled())
        {
            model = model.CreateNext();
            model.Fit(method);
        }
        return model;
    }

    /// <summary>
    /// 4000 choice sets give standard errors of about 0.03, so a tolerance of 0.15 (about five
    /// standard errors) separates a working estimator from a broken one without flaky failures.
    /// </summary>
    [Fact]
    public void LogitFitRecoversSimulatingCoefficients()
    {
        double[] truth = { 1.0, -0.5, 0.25 };
        ModelSpec spec = Simulate(1, truth, null, 4000, 17);
        ChoiceModel model = spec.CreateEvaluator();
        model.ResetCoefficients();
        model = FitToEnd(model, 1);
        Assert.True(model.Iteration < 50);
        for (int p = 0; p < truth.Length; p++)
        {
            Assert.InRange(model.Coefficients[p], truth[p] - 0.15, truth[p] + 0.15);
            // The estimate also lies within 4 of its own standard errors of the truth.
            double error = model.StandardError(p);
            Assert.InRange(error, 0.005, 0.1);
            Assert.InRange(Math.Abs(model.Coefficients[p] - truth[p]) / error, 0.0, 4.0);
        }
        // At zero coefficients each of the 3 alternatives has probability 1/3.
        ChoiceModel reference = spec.CreateEvaluator();
        reference.ResetCoefficients();
        reference.Fit(1, true);
        Assert.Equal(4000 * Math.Log(1.0 / 3.0), reference.LogLikelihood, 6);
        Assert.True(model.LogLikelihood > reference.LogLikelihood);
    }

    /// <summary>
    /// Simulated mixed logit (ProbabilityModel) with normal coefficients: 1500 choice sets and
    /// 100 draws give standard errors of about 0.09 for the means and 0.2 for the spreads, so the
    /// means must come back within 0.3 and the spreads (whose sign is not identified, so in
    /// absolute value) within 0.45.
    /// </summary>
    [Fact]
    public void MixedLogitFitRecoversMeansAndSpreads()
    {
        double[] means = { 1.0, -1.0 };
        double[] spreads = { 1.0, 0.5 };
        ModelSpec spec = Simulate(5, means, spreads, 1500, 23);
        ChoiceModel model = spec.CreateEvaluator();
        Assert.Equal("ProbabilityModel", model.GetType().Name);
        model.ResetCoefficients();
        for (int p = 0; p < means.Length; p++)
        {
            model.Coefficients[2 * p + 1] = 0.1;
        }
        // Near zero spreads the log-likelihood need not be concave, so, as DesignOptimizer does
        // when Newton-Raphson fails, the fit runs with BFGS (method 3).
        model = FitToEnd(model, 3);
        for (int p = 0; p < means.Length; p++)
        {
            Assert.InRange(model.Coefficients[2 * p], means[p] - 0.3, means[p] + 0.3);
            Assert.InRange(Math.Abs(model.Coefficients[2 * p + 1]), spreads[p] - 0.45, spreads[p] + 0.45);
        }
    }

    /// <summary>
    /// Resampling and k-fold runs on 40 simulated choice sets, read from a data set as a script's
    /// data set is read, write one results row per sample or fold to the file in Description.
    /// Stratified: segments of 10 and 30 sets draw 10 and 30 sets (Values 0.25 and 0.75 of
    /// PartCount 40), so each segment is drawn whole. Restarts and sweep: resampling leaves no
    /// model, so the perturbed restarts and the saturation sweep are skipped. K-fold: each fold is
    /// explored once, so no model is reported after its fold's results row.
    /// </summary>
    [Theory]
    [InlineData("stratified")]
    [InlineData("restarts")]
    [InlineData("sweep")]
    [InlineData("kfold")]
    public void ResamplingAndFoldRunsWriteOneResultsRowPerFit(string mode)
    {
        ModelSpec spec = Simulate(1, new double[] { 1.0, -0.5 }, null, 40, 5);
        DesignMatrix2 data = spec.Assembler;
        spec.Basis = new SampleSet();
        spec.Basis.AddSeries("n", data.RunLengths.Select(x => (double)x).ToArray());
        spec.Basis.AddSeries("alt", data.LevelAssignments.Select(x => (double)x).ToArray());
        spec.Basis.AddSeries("choice", data.ChoiceColumn.ToArray());
        for (int p = 0; p < spec.Parameters.Count; p++)
        {
            spec.Basis.AddSeries("x" + p, Enumerable.Range(0, data.RowCount).Select(row => data.Responses[row, p]).ToArray());
            for (int level = 1; level <= spec.LevelIndex; level++)
            {
                spec.Parameters[p].AddLevelEntry(level, new List<string> { "x" + p });
            }
        }
        spec.ExtraParameters.AddRange(spec.Parameters);
        spec.Label2 = "n";
        spec.Title = "alt";
        spec.Caption = "choice";
        // Each choice set is a respondent of its own.
        data.ProcessedRuns = data.DistinctLevels = 40;
        data.RepeatCounts = Enumerable.Repeat(1, data.RowCount).ToArray();
        spec.IsBalanced = mode != "kfold";
        spec.PartSize = 2;
        spec.PartCount = 30;
        spec.EndIndex = mode == "restarts" ? 1 : -1;
        spec.IsSaturated = mode == "sweep";
        if (mode == "stratified")
        {
            spec.Defaults = true;
            spec.PartCount = 40;
            spec.Values = new double[] { 0.25, 0.75 };
            data.GroupCount = 2;
            data.GroupSizes = Enumerable.Range(0, data.RowCount).Select(row => row < 30 ? 10 : 30).ToArray();
        }
        spec.IsSealed = mode == "kfold";
        spec.Tolerance = 0.5;
        string path = Path.Combine(Path.GetTempPath(), "estimationtests-" + Guid.NewGuid().ToString("N") + ".csv");
        spec.Description = path;
        // Rows end in StringTable.a(25893), the header row too.
        Func<int> rows = () => File.Exists(path) ? File.ReadAllText(path).Split(new[] { StringTable.a(25893) }, StringSplitOptions.None).Length - 1 : 0;
        DesignModel model = new DesignModel();
        model.a(new DesignOptimizer(spec));
        // The run's messages and failure, and each model reported after the row of its sample or
        // fold (which starts with a status line) was written.
        List<string> events = new List<string>();
        int rowsAtStart = 0;
        model.e += delegate (object sender, string message) { events.Add(message); };
        model.Failed += delegate (object sender) { events.Add("Failed"); };
        model.StatusChanged += delegate (object sender, string status) { rowsAtStart = rows(); };
        model.ReportReady += delegate (object sender, ChoiceModel fit)
        {
            if (rows() != rowsAtStart)
            {
                events.Add("reported after its row");
            }
        };
        try
        {
            model.d();
            Assert.DoesNotContain("Failed", events);
            Assert.DoesNotContain("reported after its row", events);
            // A header and a row for each of the 2 samples or folds.
            Assert.Equal(3, rows());
        }
        finally
        {
            File.Delete(path);
        }
    }
}
