using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

/// <summary>
/// Runs a small design through DesignModel with each search step a script can name, and stops a
/// running search. The design is built directly: two alternatives with two generic three-level
/// attributes, six choice situations, fixed priors, scored by its D-error (lower is better).
/// The fixed-run stages (FeasibilityStage, RefinementStage) need the encrypted array library, which
/// cannot be made here (see notes/hidden-failures.md), so they have no test.
/// </summary>
public class EngineTests
{
    // The D-error of the design under fixed priors: lower is better.
    private class FixedD : Condition
    {
        public FixedD(string label)
        {
            n = label;
            Error = ChoiceModelBase.MeasureD;
            Moment = ChoiceModelBase.MomentFixed;
        }
    }

    internal static ReportOptions SmallDesign(bool compact, int blocks = 0, bool grouped = false)
    {
        ReportOptions options = new ReportOptions();
        options.IsCompact = compact;
        options.MaxDepth = 0; // each blocking pass ends after its first draw
        DesignSpec spec = new DesignSpec(options);
        spec.Name = "test";
        spec.AddAlternative("alt1", false);
        spec.AddAlternative("alt2", false);
        Ngene.Prior[] priors = { new Ngene.Prior { Name = "b1", Mean = 0.5 }, new Ngene.Prior { Name = "b2", Mean = -0.3 } };
        // Grouped: a second design block in one group with the first, as the parser groups blocks,
        // with the same attributes, so CreateCandidate binds them by position to the first block's.
        for (int block = 0; block < (grouped ? 2 : 1); block++)
        {
            DesignGenerator generator = new DesignGenerator(options);
            generator.BlockCount = blocks;
            generator.Name = grouped ? "g" : "";
            generator.Depth = 6;
            generator.Width = 6;
            foreach (string name in new string[] { "alt1", "alt2" })
            {
                Ngene.Alternative alternative = new Ngene.Alternative();
                alternative.e = name;
                generator.Alternatives.Add(alternative);
                for (int i = 0; i < priors.Length; i++)
                {
                    Ngene.Attribute attribute = new Ngene.Attribute();
                    attribute.Name = "x" + (i + 1);
                    attribute.AddValue(0);
                    attribute.AddValue(1);
                    attribute.AddValue(2);
                    attribute.Option = alternative;
                    alternative.a(attribute);
                    generator.AddAttribute(attribute);
                    attribute.Context = generator;
                    if (block == 0)
                    {
                        spec.AddColumn(priors[i], name, attribute, 1, 0);
                    }
                }
            }
            options.Sections.Add(generator);
        }
        if (grouped)
        {
            options.SectionGroups.Add("g", new List<DesignGenerator>(options.Sections));
        }
        options.Rules.Add(spec);
        options.Conditions.Add(new FixedD("test"));
        options.k(new List<ParseMessage>());
        return options;
    }

    private static DesignNode CreateStep(string typeName, ReportOptions options)
    {
        Type type = typeof(DesignNode).Assembly.GetType(typeName, true);
        return (DesignNode)Activator.CreateInstance(type, new object[] { options });
    }

    private static bool NoCancel()
    {
        return false;
    }

    // The restarting stages (LocalSearch, LocalSearch2, TabuSearchStage) used to end on a restart's
    // design, worse than one already published, whenever the time limit fell inside a restart.
    // The end must be no worse than the start nor than any design published on the way.
    [Theory]
    [InlineData("IterativeSearch", false)]
    [InlineData("TabuSearchStage", false)]
    [InlineData("LocalSearch", false)]
    [InlineData("SearchAlgorithm", false)]
    [InlineData("LocalSearch2", true)]
    [InlineData("ExhaustiveSearch", true)]
    [InlineData("CoordinateSearch", false)]
    [InlineData("SimplexSearchOptimizer", false)]
    public void RunEndsWithAFiniteEfficiencyNoWorseThanTheStart(string stage, bool compact)
    {
        DesignNode step = CreateStep(stage, SmallDesign(compact));
        step.TimeLimitEnabled = true;
        step.TimeLimitSeconds = 1;
        DesignModel model = new DesignModel();
        model.a(step);
        List<Candidate> published = new List<Candidate>();
        bool failed = false;
        model.ItemCompleted += delegate (object sender, Candidate candidate) { published.Add(candidate); };
        model.Failed += delegate (object sender) { failed = true; };

        model.d();

        Assert.False(failed);
        Assert.NotNull(step.dmf);
        Candidate start = published.Count > 0 ? published[0] : step.dmf;
        double end = step.dmf.Evaluate(new CancelCheck(NoCancel));
        Assert.False(double.IsNaN(end) || double.IsInfinity(end));
        foreach (Candidate shown in published)
        {
            Assert.False(shown.IsBetterThan(step.dmf, new CancelCheck(NoCancel)));
        }
        Assert.True(end <= start.Evaluate(new CancelCheck(NoCancel)));
    }

    // LocalSearch's restarts used to refresh the stall clock, so a stall limit never ended it.
    [Theory]
    [InlineData("IterativeSearch", false)]
    [InlineData("LocalSearch", true)]
    public void RunEndingOnItsTimeOrStallLimitIsCompleted(string stage, bool stall)
    {
        DesignNode step = CreateStep(stage, SmallDesign(false));
        step.TimeLimitEnabled = !stall;
        step.StallLimitEnabled = stall;
        step.TimeLimitSeconds = 1;
        step.StallLimitSeconds = 1;
        DesignModel model = new DesignModel();
        model.a(step);
        ManualResetEvent ended = new ManualResetEvent(false);
        bool completed = false;
        model.Completed += delegate (object sender) { completed = true; ended.Set(); };
        model.Stopped += delegate (object sender) { ended.Set(); };
        model.Failed += delegate (object sender) { ended.Set(); };

        model.Start();

        bool endedInTime = ended.WaitOne(20000);
        model.Stop();
        Assert.True(endedInTime);
        Assert.True(completed);
        Assert.True(model.IsIdle);
    }

    [Fact]
    public void GivenDesignIsEvaluatedAsItIs()
    {
        double[][] columns =
        {
            new double[] { 0, 1, 2, 0, 1, 2 }, new double[] { 0, 1, 2, 1, 2, 0 },
            new double[] { 1, 2, 0, 2, 0, 1 }, new double[] { 2, 0, 1, 0, 1, 2 },
        };
        SampleSet given = new SampleSet();
        given.AddSeries("case", new double[] { 1, 1, 1, 1, 1, 1 });
        given.AddSeries("row", new double[] { 1, 2, 3, 4, 5, 6 });
        for (int i = 0; i < columns.Length; i++)
        {
            given.AddSeries("c" + i, columns[i]);
        }
        FilterStep step = new FilterStep(SmallDesign(false), given);
        DesignModel model = new DesignModel();
        model.a(step);
        List<Candidate> published = new List<Candidate>();
        model.ItemCompleted += delegate (object sender, Candidate candidate) { published.Add(candidate); };

        model.d();

        Candidate result = Assert.Single(published);
        for (int row = 0; row < 6; row++)
        {
            for (int column = 0; column < columns.Length; column++)
            {
                Assert.Equal(columns[column][row], result.VisibleNodes[0].GetValue(row, column));
            }
        }
        double value = result.Evaluate(new CancelCheck(NoCancel));
        Assert.True(value > 0 && value < double.MaxValue);
    }

    // The genetic search's crossover used to copy each bound design's own column onto itself, so
    // a design bound to the first block of its group kept columns the first block no longer had.
    [Fact]
    public void GroupedBlocksEndWithTheFirstBlocksColumns()
    {
        DesignNode step = CreateStep("SearchAlgorithm", SmallDesign(false, 0, true));
        step.TimeLimitEnabled = true;
        step.TimeLimitSeconds = 1;
        DesignModel model = new DesignModel();
        model.a(step);

        model.d();

        Assert.Equal(2, step.dmf.Nodes.Count);
        for (int row = 0; row < 6; row++)
        {
            for (int column = 0; column < 4; column++)
            {
                Assert.Equal(step.dmf.Nodes[0].GetValue(row, column), step.dmf.Nodes[1].GetValue(row, column));
            }
        }
    }

    [Fact]
    public void BlockingAssignsEveryRowABlock()
    {
        DesignNode step = CreateStep("IterativeSearch", SmallDesign(false, 2));
        step.TimeLimitEnabled = true;
        step.TimeLimitSeconds = 1;
        DesignModel model = new DesignModel();
        model.a(step);

        model.d();

        DesignMatrix matrix = step.dmf.VisibleNodes[0];
        int[] rowsPerBlock = new int[2];
        for (int row = 0; row < 6; row++)
        {
            rowsPerBlock[matrix.GetResponseValue(row)]++;
        }
        Assert.Equal(new int[] { 3, 3 }, rowsPerBlock);
    }

    [Fact]
    public void StoppedRunEndsCleanly()
    {
        DesignNode step = CreateStep("TabuSearchStage", SmallDesign(false));
        DesignModel model = new DesignModel();
        model.a(step);
        ManualResetEvent published = new ManualResetEvent(false);
        ManualResetEvent release = new ManualResetEvent(false);
        ManualResetEvent ended = new ManualResetEvent(false);
        bool stopped = false;
        bool otherEnd = false;
        // The first design is published on the worker, which waits there until released.
        model.ItemCompleted += delegate (object sender, Candidate candidate) { published.Set(); release.WaitOne(10000); };
        model.Stopped += delegate (object sender) { stopped = true; ended.Set(); };
        model.Completed += delegate (object sender) { otherEnd = true; ended.Set(); };
        model.Failed += delegate (object sender) { otherEnd = true; ended.Set(); };

        model.Start();
        Assert.True(published.WaitOne(10000));
        // A pause that is resumed before the worker reaches its pause point lets the run go on,
        // and so does one resumed after the worker waits at it.
        model.Pause();
        model.Resume();
        release.Set();
        model.Pause();
        Thread.Sleep(200);
        model.Resume();
        model.Stop();

        Assert.True(ended.WaitOne(10000));
        Assert.True(stopped);
        Assert.False(otherEnd);
        Assert.True(model.IsIdle);
        Assert.True(model.worker.Join(10000));
        Assert.NotNull(step.dmf);
    }
}
