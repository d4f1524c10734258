/// <summary>
/// Holds the run settings and stop checks that the search steps share. Run resets callCount, the
/// start and last-improvement times and storedEvaluations. It then calls PrepareRun with publish
/// true and, only if that returns true, OnStarted, Execute and OnFinished in that order. ShouldStop
/// measures from startTime and lastImprovementTime, so a subclass that moves lastImprovementTime on
/// an improvement extends the stall window. The constructor calls the virtual Initialize, which
/// runs before any subclass constructor body.
/// </summary>
public class OptimizerBase
{
	private bool timeLimitEnabled;
	protected System.DateTime startTime;
	private bool stallLimitEnabled;
	protected System.DateTime lastImprovementTime;
	private bool showProgress;
	private bool trackBestState;
	protected ulong storedEvaluations;
	protected long callCount;
	private bool stopRequested;
	protected DesignModel host;
	public bool TimeLimitEnabled
	{
		get
		{
			return this.timeLimitEnabled;
		}
		set
		{
			this.timeLimitEnabled = value;
		}
	}
	public int TimeLimitSeconds
	{
		get
		{
			return this.timeLimitSeconds;
		}
		set
		{
			this.timeLimitSeconds = value;
		}
	}
	public bool StallLimitEnabled
	{
		get
		{
			return this.stallLimitEnabled;
		}
		set
		{
			this.stallLimitEnabled = value;
		}
	}
	public int StallLimitSeconds
	{
		get
		{
			return this.stallLimitSeconds;
		}
		set
		{
			this.stallLimitSeconds = value;
		}
	}
	public bool ShowProgress
	{
		get
		{
			return this.showProgress;
		}
		set
		{
			this.showProgress = value;
		}
	}
	public ulong ReportInterval
	{
		get
		{
			return this.reportInterval;
		}
		set
		{
			this.reportInterval = value;
		}
	}
	public bool TrackBestState
	{
		get
		{
			return this.trackBestState;
		}
		set
		{
			this.trackBestState = value;
		}
	}
	public ulong CheckInterval
	{
		get
		{
			return this.checkInterval;
		}
		set
		{
			this.checkInterval = value;
		}
	}
	protected bool StopRequested
	{
		get
		{
			return this.stopRequested;
		}
		set
		{
			this.stopRequested = value;
		}
	}
	public DesignModel Host
	{
		get
		{
			return this.host;
		}
		set
		{
			this.host = value;
		}
	}
	public virtual string Description
	{
		get
		{
			return StringTable.Get(25174);
		}
	}
	/// <summary>
	/// The defaults are a 60-second time limit and a 5-second stall window; neither applies until
	/// its Enabled flag is set, and both flags start false.
	/// </summary>
	private int timeLimitSeconds = 60;
	private int stallLimitSeconds = 5;
	private ulong reportInterval = 60ul;
	private ulong checkInterval = 5ul;
	public OptimizerBase()
	{
		this.Initialize();
	}
	protected virtual void Initialize()
	{
	}
	public virtual Candidate CreateState()
	{
		return null;
	}
	public void Run()
	{
		// RaiseStarting is raised even when PrepareRun then returns false.
		this.host.RaiseStarting();
		this.callCount = 0L;
		this.startTime = System.DateTime.Now;
		this.lastImprovementTime = System.DateTime.Now;
		this.storedEvaluations = 0ul;
		if (this.PrepareRun(true))
		{
			this.OnStarted();
			this.Execute();
			this.OnFinished();
		}
	}
	public virtual bool PrepareRun(bool publish)
	{
		return true;
	}
	protected virtual void OnStarted()
	{
	}
	protected virtual void Execute()
	{
	}
	protected virtual void OnFinished()
	{
	}
	public virtual void ResetCounter()
	{
		this.callCount = 0L;
	}
	/// <summary>
	/// Checks run in a fixed order: host cancel first, then the host's pause point, then the stop
	/// flag, elapsed time and time since the last improvement.
	/// </summary>
	public virtual bool ShouldStop()
	{
		if (this.host.StopRequested)
		{
			return true;
		}
		// The pause point: a paused run waits here until it is resumed.
		this.host.SuspendThread();
		if (this.StopRequested)
		{
			return true;
		}
		if (this.timeLimitEnabled)
		{
			// The comparison is strict: with the default 60, a check at 60.5 seconds stops the run
			// and one at exactly 60.0 does not.
			System.TimeSpan elapsed = System.DateTime.Now - this.startTime;
			if (elapsed.TotalSeconds > this.timeLimitSeconds)
			{
				return true;
			}
		}
		if (this.stallLimitEnabled)
		{
			// lastImprovementTime is set by Run, so with no improvement the window counts from the
			// start; with 5 seconds, a check 5.2 seconds later stops the run.
			if ((System.DateTime.Now - this.lastImprovementTime).TotalSeconds > this.stallLimitSeconds)
			{
				return true;
			}
		}
		return false;
	}
	public void Log(string message)
	{
		this.host.RaiseMessage(message);
	}
	public virtual void ApplyOptions(System.Collections.Generic.Dictionary<string, string> options, System.Collections.Generic.List<ParseMessage> messages, SampleSetLoader loader, bool strict)
	{
	}
	public virtual void ApplyLevel(int level)
	{
	}
}
