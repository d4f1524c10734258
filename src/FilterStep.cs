/// <summary>
/// Applies a stored SampleSet to the design and scores the result. PrepareRun sets IsOptimized to
/// true on non-interactive matrices and to false on interactive ones. Execute applies the filter,
/// marks every node changed, and then either reports the message from ApplyValues or takes a
/// snapshot, evaluates, and calls b and c when no measures are unset.
/// </summary>
internal class FilterStep : DesignNode
{
	protected SampleSet Filter = null;
	public FilterStep()
	{

	}
	public FilterStep(ReportOptions options) : base(options)
	{

	}
	public FilterStep(ReportOptions options, SampleSet filter) : base(options)
	{
		this.Filter = filter;
	}
	public override string Description
	{
		get
		{
			return StringTable.Get(24983);
		}
	}
	public override bool PrepareRun(bool publish)
	{
		this.Run();
		if (this.dme == null)
		{
			return false;
		}
		foreach (DesignMatrix matrix in this.dme.Nodes)
		{
			if (matrix.Space.IsInteractive)
			{
				matrix.IsOptimized = false;
			}
			else
			{
				matrix.IsOptimized = true;
			}
		}
		return true;
	}
	protected override void Execute()
	{
		// With no filter, which is the case for the first two constructors, Execute does nothing.
		if (this.Filter != null)
		{
			string message = this.Filter.ApplyValues(this.dme, false);
			foreach (DesignMatrix matrix in this.dme.Nodes)
			{
				matrix.MarkChanged();
			}
			// A message from ApplyValues stops the step before any evaluation.
			if (message != "")
			{
				this.host.RaiseMessage(message);
				return;
			}
			else
			{
				ProgressHandler progress = new ProgressHandler(this.host.RaiseSummary);
				this.dme.SetSnapshot(progress);
				this.dmh = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				this.d();
				if (!this.dme.HasUnsetMeasures())
				{
					this.b();
					this.c();
				}
			}
		}
	}
}
