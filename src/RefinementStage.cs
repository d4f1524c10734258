/*
 * Prepares the section generators, builds and evaluates a design, then improves it by local
 * search. RunSearchPass repeats the generator checks used by PrepareRun, calls Run, validates
 * every visible matrix and stores the evaluated score in dmh, calling c only when notify is set.
 * Execute walks the sections in order, paired by position with dme.VisibleNodes, and lets each
 * section's builders improve that matrix. Every improvement re-evaluates dme, refreshes dmf as a
 * touched clone and passes through UpdateBestIfBetter, which keeps BestSolution as the best design
 * seen.
 */
using System.Configuration;
internal class RefinementStage : DesignNode {
    protected Candidate BestSolution;

    public RefinementStage(ReportOptions options) : base(options) {
    }

    public override string Description => StringTable.a(30195);

    public override bool PrepareRun(bool notify) => RunSearchPass(notify, 1);

    public bool RunSearchPass(bool notify, int pass) {
        double score;
        foreach (DesignGenerator generator in options.Sections) {
            var adjusted = false;
            var halved = false;
            int code;
            var depth = generator.Depth;
            if (generator.Report != null) {
                if (!generator.Report.c(generator)) {
                    Log(StringTable.a(30174));
                    host.j(StringTable.a(30174));
                    return false;
                }

                generator.Report.g(generator, this, out adjusted, out halved, out code);
                if (adjusted) {
                    Log(halved
                        ? StringTable.a(29701) + depth + StringTable.a(29983) + generator.Depth / 2 +
                          StringTable.a(31981)
                        : StringTable.a(29701) + depth + StringTable.a(29983) + generator.Depth + StringTable.a(31981));
                }

                if (halved) {
                    Log(StringTable.a(29814) + generator.Depth + StringTable.a(31981));
                }

                if (!ShouldStop()) {
                    continue;
                }

                // We have been cancelled!
                return false;
            }

            throw new ConfigurationException(StringTable.a(30035));
        }

        Run();
        foreach (DesignMatrix matrix in dme.VisibleNodes) {
            if (matrix.Space.Report.a()) {
                if (!matrix.Space.Report.h(matrix)) {
                    Log(StringTable.a(29857));
                    return false;
                }

                Log(StringTable.a(29853));
            } else {
                Log(StringTable.a(29857));
                return false;
            }
        }

        score = dme.Evaluate(new CancelCheck(ShouldStop));
        d();
        dmh = score;
        b();
        if (notify) {
            c();
        }

        return true;
    }

    protected override void Execute() {
        if (ShouldStop()) {
            return;
        }

        BestSolution =
            dme
                .Clone();
        // index assumes that options.Sections and dme.VisibleNodes list matching matrices in the
        // same order; it advances once per section.
        var index = 0;
        foreach (DesignGenerator generator in options.Sections) {
            var builders = generator.Report.b();
            var done = false;
            var first = true;
            // The first pass runs without conditions; each later pass runs only while Report.ei_
            // is true, and a pass whose Report.q call returns false is skipped before the flag is
            // checked again.
            while (!done) {
                if (first) {
                    first = false;
                } else if (generator.Report.ei_) {
                    var changed = generator.Report.q(dme.VisibleNodes[index]);
                    Log(StringTable.a(29949) + generator.Report.ej_ + StringTable.a(29484) + generator.Report.ek_);
                    if (!changed) {
                        continue;
                    }
                } else {
                    done = true;
                    continue; //We are done!!!
                }

                var improved = true;
                var builderIndex = 0;
                // Builders are used round-robin, but the loop ends as soon as the current builder
                // improves nothing with either method; for builders [A, B], A improving and then B
                // failing stops the loop after two turns.
                while (improved) {
                    improved = false;
                    var builder = builders[builderIndex];
                    var improvedOnce = false;
                    try {
                        improvedOnce = builder.ImproveOnce(dme.VisibleNodes[index], dme, dmf.VisibleNodes[index], dmf, null, this);
                        if (ShouldStop()) {
                            // Throwing here lets the single catch below end Execute, whether the
                            // stop was noticed here or thrown from within the builder call.
                            throw new StopRequestedException();
                        }

                        if (improvedOnce) {
                            // dmf is reset to a touched clone of the improved dme so the next
                            // builder call receives the improved design as dmf.
                            dmh = dme.Evaluate(new CancelCheck(ShouldStop));
                            dmf = dme.Clone();
                            dmf.Touch();
                            UpdateBestIfBetter(new CancelCheck(ShouldStop));
                        }
                    } catch (StopRequestedException) {
                        return; //We have been terminated!
                    }

                    var improvedByExploring = false;
                    try {
                        improvedByExploring = builder.ExploreCombinations(dme.VisibleNodes[index], dme, dmf.VisibleNodes[index], dmf, null, this);

                        if (ShouldStop()) {
                            throw new StopRequestedException();
                        }

                        if (improvedByExploring) {
                            dmh = dme.Evaluate(new CancelCheck(ShouldStop));
                            dmf = dme.Clone();
                            dmf.Touch();
                            UpdateBestIfBetter(new CancelCheck(ShouldStop));
                        }
                    } catch (StopRequestedException) {
                        return; //We have been terminated!
                    }

                    improved = improvedOnce || improvedByExploring;
                    builderIndex++;
                    if (builderIndex >= builders.Count) {
                        builderIndex = 0;
                    }
                }
            }

            index++;
        }
    }

    /// <summary>
    /// Compares the live dme with BestSolution; c runs before BestSolution is replaced, and the
    /// stall timer and revision count are stamped only when their flags are enabled.
    /// </summary>
    protected void UpdateBestIfBetter(CancelCheck check) {
        if (!dme.IsBetterThan(BestSolution, check)) {
            return;
        }

        c();
        BestSolution = dme.Clone();
        if (StallLimitEnabled) {
            lastImprovementTime = System.DateTime.Now;
        }

        if (TrackBestState) {
            storedEvaluations = dme.RevisionCount;
        }
    }
}
