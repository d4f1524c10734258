/*
 * Prepares every configured section generator and then checks and evaluates the resulting design.
 * PrepareRun validates each generator through its Report and calls Report.g, whose out flags
 * decide which depth messages are logged. It then calls Run, and reports failure when dme is left
 * null or a stop is requested. Execute requires each visible matrix to pass its Report checks
 * before it evaluates dme with a cancellation callback and calls d, b and c in that order.
 */
using System.Configuration;
internal class FeasibilityStage : DesignNode {
    public FeasibilityStage(ReportOptions options) : base(options) {
    }

    public override string Description => StringTable.a(30462);

    public override bool PrepareRun(bool notify) {
        foreach (DesignGenerator generator in options.Sections) {
            var adjusted = false;
            var halved = false;
            int code;
            // Depth is read before Report.g runs so the log can show the value from before the
            // call next to the one after it.
            var depth = generator.Depth;
            if (generator.Report != null) {
                if (!generator.Report.c(generator)) {
                    Log(StringTable.a(30451));
                    host.j(StringTable.a(30451));
                    return false;
                }

                generator.Report.g(generator, this, out adjusted, out halved, out code);
                if (adjusted) {
                    Log(halved
                        ? StringTable.a(29988) + depth + StringTable.a(29983) + generator.Depth / 2 +
                          StringTable.a(31981)
                        : StringTable.a(29988) + depth + StringTable.a(29983) + generator.Depth + StringTable.a(31981));
                }

                if (halved) {
                    Log(StringTable.a(30078) + generator.Depth + StringTable.a(31981));
                }

                if (!ShouldStop()) {
                    continue;
                }

                // We have been cancelled!
                return false;
            }

            // Reached only when Report is null, because the non-null branch ends in continue or
            // return; one missing Report aborts preparation with an exception.
            throw new ConfigurationException(StringTable.a(30035));
        }

        Run();
        if (dme == null) // We are cancelled
        {
            return false;
        }

        return true;
    }

    protected override void Execute() {
        if (ShouldStop()) {
            return;
        }

        foreach (DesignMatrix matrix in dme.VisibleNodes) {
            if (matrix.Space.Report.a()) {
                if (!matrix.Space.Report.h(matrix)) {
                    Log(StringTable.a(30083));
                    return;
                }

                Log(StringTable.a(30185));
            } else {
                Log(StringTable.a(30083));
                return;
            }
        }

        dme.Evaluate(new CancelCheck(ShouldStop));
        d();
        b();
        c();
    }
}
