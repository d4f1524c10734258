/*
 * Gets a working candidate (dme) from options, or clones the StartState handed over by the model.
 * Without a StartState, it runs every visible DesignMatrix and evaluates the candidate again and
 * again until it has no violations or ShouldStop ends the run. b snapshots dme into dmf, which
 * CreateState returns to the model as the next step's start, and c sends a copy of dmf to the
 * host. ShouldStop is polled throughout; it also ends the run when revision limits are reached,
 * and it raises warning and notice events on the host. Progress events are limited by the time
 * stored in dme.CreatedAt.
 */
using System; using System.Configuration;

//An optimizer step that builds a valid starting design and reports its progress.
public class DesignNode : OptimizerBase
{
    /// <summary>
    /// Needed by Run to build the candidate; only the ReportOptions constructor sets it.
    /// </summary>
    protected ReportOptions options;
    protected Candidate dme;
    /// <summary>
    /// Snapshot taken by b and returned by CreateState; null before b runs and after ResetCounter.
    /// </summary>
    public Candidate dmf;
    protected object syncRoot;
    /// <summary>
    /// Last result of Evaluate; double.MaxValue until an evaluation runs or after a reset.
    /// </summary>
    protected double dmh;
    /// <summary>
    /// Revision count given to the cloned StartState by SetRevision.
    /// </summary>
    public int initialRevision;
    public const int PhaseOne = 1;
    public const int PhaseTwo = 2;
    public const int PhaseThree = 3;
    public const int PhaseFour = 4;
    public const int PhaseFive = 5;
    public const int PhaseSix = 6;
    private Candidate startState;
    protected DesignGenerator generator;
    protected DesignNode parent;
    protected bool prepared;
    protected bool finished;
    protected Random random;

    public Candidate StartState
    {
        get { return this.startState; }
        set { this.startState = value; }
    }

    public virtual bool IsTerminal
    {
        get { return false; }
    }
    public virtual bool IsRunnable { get { return false; } }
    public virtual bool IsDeterministic { get { return false; } }

    public override Candidate CreateState()
    {
        return dmf;
    }

    public DesignNode()
    {
        generator = null;
        syncRoot = new object();
        dme = null;
        dmf = null;
        dmh = double.MaxValue;
        prepared = false;
        finished = false;
        this.random = new Random((int)DateTime.Now.Ticks);
    }

    public DesignNode(ref DesignGenerator generator)
    {
        this.generator = generator;
        syncRoot = new object();
        dme = null;
        dmf = null;
        dmh = double.MaxValue;
        prepared = false;
        finished = false;
        this.random = new Random((int)DateTime.Now.Ticks);
    }

    public DesignNode(ReportOptions options)
    {
        this.options = options;
        syncRoot = new object();
        dme = null;
        dmf = null;
        dmh = double.MaxValue;
        this.random = new Random((int)DateTime.Now.Ticks);
    }

    public override string Description
    {
        get { return StringTable.a(27911); }
    }

    public override bool PrepareRun(bool notify)
    {
        if (this.StartState != null)
        {
            // The clone keeps the changes made here out of the previous step's dmf.
            dme = this.StartState.Clone();
            SetRevision(initialRevision);
        }
        else
        {
            // Run builds dme from options; if it builds nothing, preparation fails.
            Run();
            if (dme == null)
                return false;

            bool valid = false;
            int attempts = 0;
            DateTime started = DateTime.Now;
            bool warned = false;
            // No attempt limit: after more than 1000 attempts, or 10 minutes, one warning is
            // logged and the search goes on, and only ShouldStop or a failing matrix ends it
            // early. The time check runs only while nothing has been logged, so at most one of the
            // two warnings appears.
            while (!valid)
            {
                foreach (DesignMatrix matrix in dme.VisibleNodes)
                {
                    // Returning here skips b, so dmf keeps its earlier value.
                    if (ShouldStop())
                        return false;
                    // The matrix gets ShouldStop as its cancel check and Log for progress text; a
                    // false result ends preparation, and Status is logged only when non-empty.
                    if (!matrix.RunWithProgress(new CancelCheck(ShouldStop), new Build2(Log)))
                    {
                        if (matrix.Status != "")
                            Log(string.Concat(StringTable.a(27927), matrix.Status));
                        return false;
                    }
                }
                dmh = dme.Evaluate(new CancelCheck(ShouldStop));
                valid = !dme.HasViolations();
                attempts++;
                if (!warned && attempts > 1000)
                {
                    Log(StringTable.a(28015));
                    warned = true;
                }
                if (!warned)
                {
                    TimeSpan elapsed = DateTime.Now.Subtract(started);
                    if (elapsed.Minutes >= 10)
                    {
                        Log(StringTable.a(27448));
                        warned = true;
                    }
                }
                // Even on a stop, the current and possibly still-violating candidate is
                // snapshotted and reported before returning false.
                if (ShouldStop())
                {
                    b();
                    c();
                    return false;
                }
            }
        }

        // b always runs on success; recording, progress and the item report happen only when
        // notify is true.
        if (notify)
            d();
        b();
        if (notify)
            c();
        return true;
    }

    protected new void Run()
    {
        // Candidate messages and summaries go through the host's RaiseMessageFrom and
        // RaiseSummary. This Run is declared new, so a call through an OptimizerBase reference, as
        // in DesignModel.d, reaches the base Run and not this one.
        MessageHandler messageHandler = new MessageHandler(this.host.RaiseMessageFrom);
        ProgressHandler summaryHandler = new ProgressHandler(this.host.RaiseSummary);
        dme = options.CreateCandidate(this, messageHandler, summaryHandler);
    }

    protected void b()
    {
        if (dme == null)
            throw new ConfigurationException(StringTable.a(27065));
        // These set the baselines ShouldStop measures against: the last improvement time, and the
        // revision count stored when the snapshot is taken.
        if (base.StallLimitEnabled)
            this.lastImprovementTime = DateTime.Now;
        if (base.TrackBestState)
            this.storedEvaluations = dme.RevisionCount;
        dmf = dme.Clone();
        // dmf is a separate clone, so later changes to dme leave it alone.
        dmf.Touch();
    }

    protected void c()
    {
        if (dmf == null)
            throw new ConfigurationException(StringTable.a(27024));
        // Handlers get a copy, so they cannot change dmf.
        Candidate copy = dmf.Clone();
        Host.OnItemCompleted(this, copy);
    }

    public override bool ShouldStop()
    {
        if (base.ShouldStop())
            return true;
        if (dme == null)
            return false;
        // Two limits end the run, and each one first raises warning and notice events. For
        // example, with storedEvaluations 500 and CheckInterval 200, the second limit stops the
        // run at revision 700.
        if (base.ShowProgress && dme.RevisionCount >= base.ReportInterval)
        {
            this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString());
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
            return true;
        }
        if (base.TrackBestState && dme.RevisionCount - this.storedEvaluations >= CheckInterval)
        {
            this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString());
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
            return true;
        }
        return false;
    }

    public override void ResetCounter()
    {
        base.ResetCounter();
        // Clears the snapshot and best value, so the model's next run starts without them.
        dmf = null;
        dmh = double.MaxValue;
    }

    public void d()
    {
        dme.RecordViolation();
        ReportProgress();
    }

    public void ReportProgress()
    {
        // IsValid works as a "reported once" flag here. The first call reports at once and stamps
        // CreatedAt; after that, calls report only when more than 100 ms have passed.
        if (!dme.IsValid)
        {
            dme.IsValid = true;
            dme.CreatedAt = DateTime.Now;
            this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString());
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
            return;
        }
        if ((DateTime.Now - dme.CreatedAt).TotalMilliseconds > 100)
        {
            dme.CreatedAt = DateTime.Now;
            this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString());
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
        }
    }

    public void CountStep()
    {
        dme.RecordViolation();
        ReportProgressPercent();
    }

    public void ReportProgressPercent()
    {
        if (!dme.IsValid)
        {
            dme.IsValid = true;
            dme.CreatedAt = DateTime.Now;
            try
            {
                // Percent uses checked ulong math and integer division: RevisionCount 37 and
                // Threshold 200 give 3700 / 200 = 18. An overflow becomes a
                // ConfigurationException.
                this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString() + StringTable.a(26631)
                    + string.Format(StringTable.a(26628), checked(dme.RevisionCount * 100ul) / dme.Threshold)
                    + StringTable.a(26650));
            }
            catch (OverflowException ex)
            {
                throw new ConfigurationException(StringTable.a(26647) + ex.Message);
            }
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
            return;
        }
        // A 150 ms gap, or reaching Threshold exactly, triggers a report, so the final count is
        // always shown.
        if ((DateTime.Now - dme.CreatedAt).TotalMilliseconds > 150 || dme.RevisionCount == dme.Threshold)
        {
            dme.CreatedAt = DateTime.Now;
            try
            {
                this.host.RaiseWarning(this, StringTable.a(27072) + dme.RevisionCount.ToString() + StringTable.a(26631)
                    + string.Format(StringTable.a(26628), checked(dme.RevisionCount * 100ul) / dme.Threshold)
                    + StringTable.a(26650));
            }
            catch (OverflowException ex)
            {
                throw new ConfigurationException(StringTable.a(26647) + ex.Message);
            }
            this.host.RaiseNotice(this, StringTable.a(26667) + dme.ViolationCount.ToString());
        }
    }

    protected void SetRevision(int value)
    {
        // Reports through the same time-limited path as d.
        dme.RevisionCount = (ulong)value;
        ReportProgress();
    }
}
