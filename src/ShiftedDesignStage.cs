using System.Collections.Generic;

/// <summary>
/// Shifted design: the first alternative takes its rows from an array of the array library, and
/// every other alternative is the first one with each attribute's levels shifted by a fixed number
/// of steps. The stage tries each shift pattern the generator's AttributeCombiner offers (those
/// with the most differing levels between alternatives) and keeps the most efficient design.
/// </summary>
internal class ShiftedDesignStage : DesignNode
{
    /// <summary>Per visible matrix: the shift patterns to try, and the one currently applied.</summary>
    private List<List<List<List<int>>>> patterns = new List<List<List<List<int>>>>();
    private List<int> chosen = new List<int>();

    public ShiftedDesignStage(ReportOptions options) : base(options)
    {
    }

    public override string Description => StringTable.a(29222);

    public override bool PrepareRun(bool notify)
    {
        foreach (DesignGenerator generator in options.Sections)
        {
            if (generator.Report == null)
            {
                generator.Report = new AttributeCombiner();
            }
            // Only the first alternative is read from the array library; the others are shifts.
            if (!generator.Report.BuildWith(generator, true))
            {
                Log(StringTable.a(30451));
                host.j(StringTable.a(30451));
                return false;
            }
            bool adjusted;
            bool halved;
            int depth;
            generator.Report.g(generator, this, out adjusted, out halved, out depth);
            if (ShouldStop())
            {
                return false;
            }
        }
        Run();
        if (dme == null)
        {
            return false;
        }
        patterns.Clear();
        chosen.Clear();
        foreach (DesignMatrix matrix in dme.VisibleNodes)
        {
            bool approximate;
            List<List<List<int>>> shifts = matrix.Space.Report.GenerateCandidates(matrix.Space, out approximate);
            patterns.Add(shifts);
            chosen.Add(0);
            if (!ApplyPattern(matrix, shifts, 0))
            {
                Log(StringTable.a(30083));
                return false;
            }
        }
        dmh = dme.Evaluate(new CancelCheck(ShouldStop));
        d();
        b();
        if (notify)
        {
            c();
        }
        return true;
    }

    /// <summary>
    /// Matrix by matrix, tries every shift pattern with the other matrices kept as they are, and
    /// keeps the pattern of the best design found.
    /// </summary>
    protected override void Execute()
    {
        for (int index = 0; index < dme.VisibleNodes.Count; index++)
        {
            DesignMatrix matrix = dme.VisibleNodes[index];
            List<List<List<int>>> shifts = patterns[index];
            for (int pattern = 1; pattern < shifts.Count; pattern++)
            {
                if (ShouldStop())
                {
                    return;
                }
                if (!ApplyPattern(matrix, shifts, pattern))
                {
                    continue;
                }
                double value = dme.Evaluate(new CancelCheck(ShouldStop));
                d();
                if (!dme.HasViolations() && dme.IsBetterThan(dmf, new CancelCheck(ShouldStop)))
                {
                    dmh = value;
                    chosen[index] = pattern;
                    b();
                    c();
                }
            }
            // The next matrix is tried with this one's best pattern in place.
            ApplyPattern(matrix, shifts, chosen[index]);
        }
    }

    private bool ApplyPattern(DesignMatrix matrix, List<List<List<int>>> shifts, int pattern)
    {
        // A generator with one alternative has no patterns; its array alone is the design.
        if (shifts.Count == 0)
        {
            return matrix.Space.Report.h(matrix);
        }
        return matrix.Space.Report.Apply(matrix, pattern, shifts[pattern]);
    }
}
