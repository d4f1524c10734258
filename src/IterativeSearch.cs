/*
 * Repeatedly rebuilds every visible matrix and keeps a design whenever it beats the incumbent dmf.
 * PrepareRun rebuilds until the whole design has no violations, then clones dme into dmf. Execute
 * loops until ShouldStop: it rebuilds, evaluates and compares. It can also end the search itself
 * once stallCount passes stallLimit.
 */
using System.Configuration;
internal class IterativeSearch : DesignNode
{
	protected long stallCount;
	protected long stallLimit;
	public IterativeSearch()
	{

	}
	public IterativeSearch(ref DesignGenerator generator) : base(ref generator)
	{

	}
	public IterativeSearch(ref DesignGenerator generator, int limit) : base(ref generator)
	{
		this.stallLimit = limit;
	}
	public IterativeSearch(ReportOptions options) : base(options)
	{

	}
	public override string Description
	{
		get
		{
			return StringTable.Get(32763);
		}
	}
	public override bool IsTerminal
	{
		get
		{
			return true;
		}
	}
	/// <summary>
	/// A stallLimit of -1 turns the pass limit off; Execute tests for that value before it compares
	/// the count.
	/// </summary>
	protected override void Initialize()
	{
		this.stallCount = 0L;
		this.stallLimit = -1L;
	}
	public override bool PrepareRun(bool publish)
	{
		this.Run();
		if (this.dme == null)
		{
			return false;
		}
		this.SetRevision(this.initialRevision);
		foreach (DesignMatrix matrix in this.dme.VisibleNodes)
		{
			bool feasible = false;
			// Feasibility is checked on the whole design, so a matrix is rebuilt until dme has no
			// violations; a failed build returns false and logs Status when one is set.
			while (!feasible)
			{
				if (!matrix.RunWithProgress(new CancelCheck(this.ShouldStop), new Build2(this.Log)))
				{
					if (matrix.Status != "")
					{
						this.Log(StringTable.Get(32756) + matrix.Status);
					}
					return false;
				}
				this.dmh = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				feasible = !this.dme.HasViolations();
			}
		}
		this.d();
		this.dmf = this.dme.Clone();
		if (publish)
		{
			this.c();
		}
		return true;
	}
	protected override void OnStarted()
	{
		this.stallCount = 0L;
	}
	protected override void Execute()
	{
		while (true)
		{
			if (this.ShouldStop())
			{
				return;
			}
			if (this.dme == null)
			{
				// A missing design throws here, unlike PrepareRun, which returns false.
				throw new ConfigurationException(StringTable.Get(32716));
			}
			double value;
			foreach (DesignMatrix matrix in this.dme.VisibleNodes)
			{
				if (!matrix.RunWithProgress(new CancelCheck(this.ShouldStop), new Build2(this.Log)))
				{
					if (matrix.Status != "")
					{
						this.Log(StringTable.Get(32756) + matrix.Status);
					}
					return;
				}
			}
			value = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
			this.d();
			if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
			{
				this.dmh = value;
				this.b();
				this.c();
				this.stallCount = 0L;
			}
			// The count goes up even after a reset, so an improving pass leaves it at 1. Starting
			// from 0 with stallLimit 3, the fourth pass without an improvement reaches 4 and calls
			// Stop and FinishSearch.
			this.stallCount = this.stallCount + 1;
			if (this.stallLimit != -1L)
			{
				if (this.stallCount > this.stallLimit)
				{
					this.host.Stop();
					this.host.FinishSearch();
				}
			}
		}
	}
}
