/*
 * Searches for a better design with a Nelder–Mead style simplex over the numeric values of every
 * factor attribute in every visible matrix of dme. Each restart builds a simplex from clones of
 * dme and randomizes them, keeping the first as dme once dme has been revised. It then repeatedly
 * replaces the worst vertex by an expanded, reflected or contracted point, or shrinks everything
 * toward the best one, until all vertices lie within a threshold of the best. Distances and the
 * threshold come from Euclidean helpers over the same cells that are moved, and the best vertex is
 * copied back into dme after each step.
 */
using System;
using System.Collections.Generic;
using Ngene;
using Attribute = Ngene.Attribute;

internal class SimplexSearchOptimizer : DesignNode {
    public SimplexSearchOptimizer() {
    }

    public SimplexSearchOptimizer(ref DesignGenerator generator) : base(ref generator) {
    }

    public SimplexSearchOptimizer(ReportOptions options) : base(options) {
    }

    public override string Description => StringTable.a(30973);

    public override bool IsRunnable => true;

    /// <summary>
    /// Two candidates whose Euclidean distance is below this are treated as the same design by the
    /// equality helpers.
    /// </summary>
    private const double SameDesignTolerance = 1e-06;

    /// <summary>
    /// Multiplied by CandidateRange to get the convergence radius; with a range of 6 the default
    /// gives 0.006.
    /// </summary>
    protected double ThresholdFactor = 0.001; // Default value for tolerance %

    // Algorithm tuning parameters
    protected int MaxRounds = 1;

    /// <summary>
    /// -1 means Execute takes a seed from the clock and stores it, so later runs of this instance
    /// reuse that seed.
    /// </summary>
    protected int Seed = -1;

    /// <summary>
    /// When true, dme is updated and b and c are called each time the best vertex index changes;
    /// when false, only after a restart converges.
    /// </summary>
    protected bool UpdateBest = true;
    /// <summary>
    /// When true, any vertex equal to an earlier one is re-randomized before the search starts.
    /// </summary>
    protected bool DeduplicateSamples = true;

    /// <summary>
    /// This field hides the inherited ReportProgress method, which is why Execute calls
    /// base.ReportProgress().
    /// </summary>
    protected bool ReportProgress = true;
    /// <summary>
    /// Euclidean distance between two matrices over every factor attribute cell, rows 0 to Size-1
    /// at the attribute's locus; cells differing by 3 and 4 give 5. The second matrix is read with
    /// the first's attribute list, so both must share a layout.
    /// </summary>
    private double MatrixDistance(DesignMatrix first, DesignMatrix second) {
        var sum = 0.0;
        foreach (Attribute attribute in first.Space.FactorAttributes) {
            var locus = attribute.Locus;
            for (var row = 0; row < attribute.Size; row++) {
                var firstValue = first.GetValue(row, locus);
                var secondValue = second.GetValue(row, locus);
                sum += (firstValue - secondValue) * (firstValue - secondValue);
            }
        }

        sum = Math.Sqrt(sum);
        return sum;
    }

    /// <summary>
    /// Combines the per-matrix distances as the square root of their squared sum, giving one
    /// Euclidean distance over all visible nodes; second must have at least as many nodes as first.
    /// </summary>
    private double CandidateDistance(Candidate first, Candidate second) {
        var sum = 0.0;
        for (var index = 0; index < first.VisibleNodes.Count; index++) {
            var distance = MatrixDistance(first.VisibleNodes[index], second.VisibleNodes[index]);
            sum += distance * distance;
        }

        sum = Math.Sqrt(sum);
        return sum;
    }

    /// <summary>
    /// Uses the same root-sum-of-squares combination as CandidateDistance, applied to each matrix's
    /// range.
    /// </summary>
    private double CandidateRange(Candidate candidate) {
        var sum = 0.0;
        for (var index = 0; index < candidate.VisibleNodes.Count; index++) {
            var range = MatrixRange(candidate.VisibleNodes[index]);
            sum += range * range;
        }

        sum = Math.Sqrt(sum);
        return sum;
    }

    /// <summary>
    /// Scale of the search box: for each attribute, Size times the squared width between Low and
    /// High, summed and rooted; one attribute with Size 4, Low 0 and High 3 gives sqrt(36) = 6.
    /// </summary>
    private double MatrixRange(DesignMatrix matrix) {
        var sum = 0.0;
        foreach (Attribute attribute in matrix.Space.FactorAttributes) {
            var low = attribute.Low;
            var high = attribute.High;
            sum += attribute.Size *
                   (low - high) * (low - high);
        }

        sum = Math.Sqrt(sum);
        return sum;
    }

    private bool AreMatricesEqual(DesignMatrix first, DesignMatrix second) => MatrixDistance(first, second) < SameDesignTolerance;
    private bool AreCandidatesEqual(Candidate first, Candidate second) => CandidateDistance(first, second) < SameDesignTolerance;
    private void RandomizeCandidate(Candidate candidate, Random random) {
        for (var index = 0; index < candidate.VisibleNodes.Count; index++) {
            RandomizeMatrix(candidate.VisibleNodes[index], random);
        }
    }

    /// <summary>
    /// MarkChanged follows the writes, as it does after every bulk change of matrix values in this
    /// class.
    /// </summary>
    private void RandomizeMatrix(DesignMatrix matrix, Random random) {
        foreach (Attribute attribute in matrix.Space.FactorAttributes) {
            attribute.Randomize(matrix, random);
        }

        matrix.MarkChanged();
    }

    private void Trace(Candidate candidate, string label) {
    }

    private void ClearCandidate(Candidate candidate) {
        for (var index = 0; index < candidate.VisibleNodes.Count; index++) {
            foreach (Attribute attribute in candidate.VisibleNodes[index].Space.FactorAttributes) {
                var locus = attribute.Locus;
                for (var row = 0; row < attribute.Size; row++) {
                    candidate.VisibleNodes[index].SetValue(0.0, row, locus);
                }
            }

            candidate.VisibleNodes[index].MarkChanged();
        }
    }

    protected override void Execute() {
        host.RaiseMessage(StringTable.a(30962));
        var totalSteps = 0;
        if (Seed == -1) {
            // The cast keeps only the low 32 bits of the tick count.
            Seed = (int)DateTime.Now.Ticks;
        }

        var random = new Random(Seed);
        // One vertex more than the number of free dimensions, counted as attributes times Depth
        // per matrix: matrices with 3 attributes at Depth 4 and 2 at Depth 5 give 1 + 12 + 10 = 23
        // vertices.
        var vertexCount = 1;
        foreach (DesignMatrix matrix in dme.VisibleNodes) {
            vertexCount += matrix.Space.FactorAttributes.Count * matrix.Space.Depth;
        }

        var threshold = ThresholdFactor * CandidateRange(dme);
        var vertices = new Candidate[vertexCount];
        // These four scratch candidates are cloned once and overwritten cell by cell at each step,
        // so only accepted points are cloned again into the simplex.
        var centroid = dme.Clone();
        var reflected = dme.Clone();
        var expanded = dme.Clone();
        var contracted = dme.Clone();
        var outsideContracted = dme.Clone();
        var round = 0;
        while (!ShouldStop()) {
            // step counts simplex steps across all restarts of a round and becomes
            // dme.RevisionCount; restart counts rebuilds of the simplex.
            var step = 1;
            var restart = 0;
            host.RaiseMessage(StringTable.a(30932) + (round + 1));
            while (!ShouldStop()) {
                var lastBest = 0;
                host.RaiseMessage(StringTable.a(30511) +
                          (restart + 1) + StringTable.a(30506) + (step + (restart > 0 ? 1 : 0)));
                // Every restart rebuilds the simplex from the current dme, which by then holds the
                // last best vertex copied at the end of a step.
                for (var vertex = 0; vertex < vertexCount; vertex++) {
                    vertices[vertex] = dme.Clone();
                }

                for (var vertex = 0; vertex < vertexCount; vertex++) {
                    // Vertex 0 keeps dme's values unless dme has not been revised yet
                    // (RevisionCount 0), in which case it is randomized too.
                    if (vertex > 0 || dme.RevisionCount == 0) {
                        RandomizeCandidate(vertices[vertex], random);
                    }
                }

                if (DeduplicateSamples)
                    for (var vertex = 1; vertex < vertexCount; vertex++) {
                        for (var other = 0; other < vertex; other++) {
                            if (!AreCandidatesEqual(vertices[vertex], vertices[other])) {
                                continue;
                            }

                            RandomizeCandidate(vertices[vertex], random);
                            // Setting other to -1 restarts the comparison from vertex 0 after the
                            // loop increment, so the new random values are checked against every
                            // earlier vertex again.
                            other = -1;
                        }
                    }

                // lastBest starts at 0, so publishing happens only once vertex 0 stops being best;
                // in later rounds the first restart uses -1 so its first best is published
                // whatever its index.
                if (round > 0 &&
                    restart == 0) {
                    lastBest = -1;
                }

                while (!ShouldStop()) {
                    var best = 0;
                    var worst = 0;
                    // best moves only on a strictly better vertex, while worst moves whenever a
                    // vertex is not better than the current worst, so ties for worst go to the
                    // higher index.
                    for (var vertex = 1; vertex < vertexCount; vertex++) {
                        if (vertices[vertex].IsBetterThan(vertices[best], new CancelCheck(ShouldStop))) {
                            best = vertex;
                        }

                        if (!vertices[vertex].IsBetterThan(vertices[worst], new CancelCheck(ShouldStop))) {
                            worst = vertex;
                        }
                    }

                    if (UpdateBest && best != lastBest) {
                        lastBest = best;
                        dme = vertices[best].Clone();
                        // RevisionCount is overwritten with the step number, which the vertex-0
                        // check above reads on the next restart.
                        dme.RevisionCount = (ulong)step;
                        b();
                        c();
                    }

                    // Converged when every vertex lies within threshold of the best; a single
                    // vertex farther away keeps the search going.
                    var converged = true;
                    for (var vertex = 0; vertex < vertexCount; vertex++) {
                        if (!(CandidateDistance(vertices[best], vertices[vertex]) > threshold)) {
                            continue;
                        }

                        converged = false;
                        break;
                    }

                    if (converged) {
                        break;
                    }

                    // Centroid of all vertices except the worst, per cell: with 4 vertices, where
                    // the worst holds 10 and the others hold 1, 2 and 3, the centroid is 2.
                    for (var node = 0; node < centroid.VisibleNodes.Count; node++) {
                        foreach (Attribute attribute in centroid.VisibleNodes[node].Space.FactorAttributes) {
                            var locus = attribute.Locus;
                            for (var row = 0; row < attribute.Size; row++) {
                                var sum = 0.0;
                                var count =
                                    0;
                                for (var vertex = 0; vertex < vertexCount; vertex++) {
                                    if (vertex == worst) {
                                        continue;
                                    }

                                    sum += vertices[vertex].VisibleNodes[node].GetValue(row,
                                        locus);
                                    count++;
                                }

                                attribute.AssignValueAt(centroid.VisibleNodes[node], sum /
                                                  count, row);
                            }
                        }

                        centroid.VisibleNodes[node].MarkChanged();
                    }

                    Trace(centroid, StringTable.a(30525));
                    Trace(vertices[worst], StringTable.a(30516));
                    for (var node = 0; node < reflected.VisibleNodes.Count; node++) {
                        foreach (Attribute attribute in reflected.VisibleNodes[node].Space.FactorAttributes) {
                            var locus = attribute.Locus;
                            for (var row = 0; row < attribute.Size; row++) {
                                // Reflection through the centroid, 2c - w, clamped to the
                                // attribute's Low..High: c = 2 and w = 1 give 3.
                                var value = 2.0 * centroid.VisibleNodes[node]
                                    .GetValue(row, locus) - vertices[worst].VisibleNodes[node].GetValue(row, locus);
                                value = Math.Max(value, attribute.Low);
                                value = Math.Min(value, attribute.High);
                                attribute.AssignValueAt(reflected.VisibleNodes[node], value, row);
                            }
                        }

                        reflected.VisibleNodes[node].MarkChanged();
                    }

                    Trace(reflected, StringTable.a(30478));
                    for (var node = 0; node < expanded.VisibleNodes.Count; node++) {
                        foreach (Attribute attribute in expanded.VisibleNodes[node].Space.FactorAttributes) {
                            var locus = attribute.Locus;
                            for (var row = 0; row < attribute.Size; row++) {
                                // Expansion goes twice as far, 3c - 2w = c + 2(c - w): c = 2 and w
                                // = 1 give 4, or High if that is lower.
                                var value =
                                    3.0 * centroid.VisibleNodes[node].GetValue(row, locus) - 2.0 * vertices[worst].VisibleNodes[node].GetValue(row, locus);
                                value = Math.Max(value, attribute.Low);
                                value = Math.Min(value, attribute.High);
                                attribute.AssignValueAt(expanded.VisibleNodes[node], value, row);
                            }
                        }

                        expanded.VisibleNodes[node].MarkChanged();
                    }

                    Trace(expanded, StringTable.a(30470));

                    // Expansion
                    if (expanded.IsBetterThan(vertices[worst], new CancelCheck(ShouldStop))) {
                        vertices[worst] = expanded.Clone();
                    } else if (reflected.IsBetterThan(vertices[worst], new CancelCheck(ShouldStop))) {
                        // Reflection
                        vertices[worst] = reflected.Clone();
                    } else {
                        for (var node = 0; node < contracted.VisibleNodes.Count; node++) {
                            foreach (Attribute attribute in contracted.VisibleNodes[node].Space.FactorAttributes) {
                                var locus = attribute.Locus;
                                for (var row = 0; row < attribute.Size; row++) {
                                    // Inside contraction lies halfway between centroid and worst,
                                    // (2 + 1) / 2 = 1.5 for c = 2 and w = 1, and is not clamped.
                                    var value = 0.5 * (centroid.VisibleNodes[node]
                                        .GetValue(row, locus) + vertices[worst].VisibleNodes[node].GetValue(row, locus));
                                    attribute.AssignValueAt(contracted.VisibleNodes[node], value, row);
                                }
                            }

                            contracted.VisibleNodes[node].MarkChanged();
                            foreach (Attribute attribute in outsideContracted.VisibleNodes[node].Space.FactorAttributes) {
                                var locus = attribute.Locus;
                                for (var row = 0; row < attribute.Size; row++) {
                                    // Outside contraction, (3c - w) / 2 = c + (c - w) / 2: c = 2
                                    // and w = 1 give 2.5, clamped like the other outward points.
                                    var value = 0.5 * (3.0 * centroid.VisibleNodes[node].GetValue(row, locus) -
                                                    vertices[worst].VisibleNodes[node].GetValue(row, locus));
                                    value = Math.Max(value, attribute.Low);
                                    value = Math.Min(value, attribute.High);
                                    attribute.AssignValueAt(outsideContracted.VisibleNodes[node], value, row);
                                }
                            }

                            outsideContracted.VisibleNodes[node].MarkChanged();
                        }

                        // The inside point wins only if it beats both the outside point and the
                        // worst vertex; otherwise the outside point is tried against the worst
                        // alone.
                        if (contracted.IsBetterThan(outsideContracted, new CancelCheck(ShouldStop)) && contracted.IsBetterThan(vertices[worst], new CancelCheck(ShouldStop))) {
                            vertices[worst] = contracted.Clone();
                        } else if (outsideContracted.IsBetterThan(vertices[worst], new CancelCheck(ShouldStop))) {
                            // Outside contraction
                            vertices[worst] = outsideContracted.Clone();
                        } else {
                            // Shrink
                            for (var vertex = 0; vertex < vertexCount; vertex++) {
                                if (vertex == best) {
                                    continue;
                                }

                                for (var node = 0; node < vertices[vertex].VisibleNodes.Count; node++) {
                                    foreach (Attribute attribute in vertices[vertex].VisibleNodes[node].Space.FactorAttributes) {
                                        var locus = attribute.Locus;
                                        for (var row = 0; row < attribute.Size; row++) {
                                            // Shrink moves every vertex except the best halfway
                                            // toward the best, cell by cell, and does not re-rank
                                            // them here.
                                            var value = 0.5 * (vertices[best].VisibleNodes[node]
                                                .GetValue(row, locus) + vertices[vertex].VisibleNodes[node].GetValue(row, locus));
                                            attribute.AssignValueAt(vertices[vertex]
                                                    .VisibleNodes[node], value, row);
                                        }
                                    }

                                    vertices[vertex].VisibleNodes[node].MarkChanged();
                                }
                            }
                        }
                    }

                    // After any move, dme takes a clone of the best vertex as ranked at the start
                    // of this step, and progress is reported.
                    step++;
                    dme = vertices[best].Clone();
                    dme.RevisionCount = (ulong)step;
                    base.ReportProgress();
                }

                // With UpdateBest off, b and c run once per converged restart instead of on every
                // change of best.
                if (!UpdateBest) {
                    b();
                    c();
                }

                restart++;
            }

            // A round ends here only after the restart loop exits; RevisionCount is reset so the
            // next round randomizes vertex 0 as well.
            totalSteps += step;
            round++;
            if (round >= MaxRounds) {
                break;
            }

            dme.RevisionCount = 0;
        }
    }

    /// <summary>
    /// Each recognized key is parsed, stored and then removed from options, so any keys left
    /// afterwards were not used here. A value that does not parse records an error message and
    /// throws ParseException, which leaves that key and the later ones in place.
    /// </summary>
    public override void ApplyOptions(Dictionary<string, string> options, List<ParseMessage> messages, SampleSetLoader loader, bool strict) {
        if (options.ContainsKey(StringTable.a(30495))) {
            var message = StringTable.a(30486);
            try {
                ThresholdFactor = Convert.ToDouble(options[StringTable.a(30495)]);
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }

            options.Remove(StringTable.a(30495));
        }

        if (options.ContainsKey(StringTable.a(30636))) {
            var message = StringTable.a(30631);
            try {
                Seed = Convert.ToInt32(options[StringTable.a(30636)]);
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }

            options.Remove(StringTable.a(30636));
        }

        if (options.ContainsKey(StringTable.a(30689))) {
            var message = StringTable.a(30716);
            try {
                MaxRounds = Convert.ToInt32(options[StringTable.a(30689)]);
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }

            options.Remove(StringTable.a(30689));
        }

        if (options.ContainsKey(StringTable.a(30262))) {
            var message = StringTable.a(30219);
            try {
                var value = Convert.ToInt32(options[StringTable.a(30262)]);
                // Only the value 1 clears ReportProgress; any other integer leaves it unchanged.
                if (value == 1) {
                    ReportProgress = false;
                }
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }

            options.Remove(StringTable.a(30262));
        }

        // The key's presence alone turns UpdateBest off; its value is not read.
        if (options.ContainsKey(StringTable.a(30303))) {
            UpdateBest = false;
            options.Remove(StringTable.a(30303));
        }

        if (options.ContainsKey(StringTable.a(30293))) {
            var message = StringTable.a(30378);
            try {
                var value = Convert.ToInt32(options[StringTable.a(30293)]);
                // Only 0 disables DeduplicateSamples.
                if (value == 0) {
                    DeduplicateSamples = false;
                }
            }
            catch (FormatException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            catch (OverflowException) {
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }

            options.Remove(StringTable.a(30293));
        }
    }
}
