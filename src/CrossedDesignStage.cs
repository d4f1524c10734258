using System.Collections.Generic;

/// <summary>
/// Crossed design: the first alternative is drawn at random and every other alternative is built
/// from it, so all alternatives show each attribute's levels equally often (the script must give
/// the same levels to an attribute in every alternative). Three ways to build an alternative can be
/// switched on, and each alternative takes one of the enabled ways at random:
///   shift: alternative i takes the first alternative's level i steps further (cyclically);
///   reverse: it takes the mirrored level (last for first), shifted by i - 1 steps;
///   permute: it takes the first alternative's levels of another row (a random row order).
/// Designs are drawn again and again until stopped; the most efficient one without violations is
/// kept.
/// </summary>
internal class CrossedDesignStage : DesignNode
{
    private const int Shift = 1;
    private const int Reverse = 2;
    private const int Permute = 3;

    private readonly List<int> methods = new List<int>();

    public CrossedDesignStage(ReportOptions options, bool shift, bool reverse, bool permute) : base(options)
    {
        if (shift)
        {
            methods.Add(Shift);
        }
        if (reverse)
        {
            methods.Add(Reverse);
        }
        if (permute)
        {
            methods.Add(Permute);
        }
        if (methods.Count == 0)
        {
            methods.Add(Shift);
        }
    }

    public override bool IsTerminal
    {
        get { return true; }
    }

    public override bool PrepareRun(bool notify)
    {
        Run();
        if (dme == null)
        {
            return false;
        }
        bool feasible = false;
        while (!feasible)
        {
            if (ShouldStop())
            {
                return false;
            }
            if (!Build())
            {
                return false;
            }
            dmh = dme.Evaluate(new CancelCheck(ShouldStop));
            feasible = !dme.HasViolations();
        }
        d();
        b();
        if (notify)
        {
            c();
        }
        return true;
    }

    protected override void Execute()
    {
        while (!ShouldStop())
        {
            if (!Build())
            {
                return;
            }
            double value = dme.Evaluate(new CancelCheck(ShouldStop));
            d();
            if (!dme.HasViolations() && dme.IsBetterThan(dmf, new CancelCheck(ShouldStop)))
            {
                dmh = value;
                b();
                c();
            }
        }
    }

    /// <summary>Draws every matrix afresh and rebuilds its other alternatives from the first.</summary>
    private bool Build()
    {
        foreach (DesignMatrix matrix in dme.VisibleNodes)
        {
            if (!matrix.RunWithProgress(new CancelCheck(ShouldStop), new Build2(Log)))
            {
                if (matrix.Status != "")
                {
                    Log(StringTable.a(27927) + matrix.Status);
                }
                return false;
            }
            Cross(matrix);
        }
        return true;
    }

    private void Cross(DesignMatrix matrix)
    {
        List<Ngene.Alternative> alternatives = matrix.Space.Alternatives;
        if (alternatives.Count < 2)
        {
            return;
        }
        List<Ngene.Attribute> baseAttributes = alternatives[0].dnt;
        int rows = matrix.Space.Depth;
        for (int i = 1; i < alternatives.Count; i++)
        {
            int method = methods[random.Next(methods.Count)];
            var order = new List<int>();
            for (int row = 0; row < rows; row++)
            {
                order.Insert(random.Next(order.Count + 1), row);
            }
            List<Ngene.Attribute> own = alternatives[i].dnt;
            for (int position = 0; position < own.Count && position < baseAttributes.Count; position++)
            {
                Ngene.Attribute item = own[position];
                Ngene.Attribute source = baseAttributes[position];
                int levels = item.Values.Count;
                if (item.IsFixed || source.IsFixed || levels == 0)
                {
                    continue;
                }
                for (int row = 0; row < rows; row++)
                {
                    int sourceRow = method == Permute ? order[row] : row;
                    int index = source.GetIndex(matrix.GetValue(sourceRow, source.Locus));
                    if (index < 0)
                    {
                        continue;
                    }
                    if (method == Shift)
                    {
                        index = index + i;
                    }
                    else if (method == Reverse)
                    {
                        index = levels - 1 - (index % levels) + (i - 1);
                    }
                    matrix.SetValue(item.Values[index % levels], row, item.Locus);
                }
            }
        }
        matrix.MarkChanged();
    }
}
