/// <summary>
/// Builds the start design from the host settings and submits a copy as the result without
/// searching.
/// </summary>
internal class SetupTask : DesignNode
{
	public SetupTask()
	{

	}
	public SetupTask(ReportOptions options) : base(options)
	{

	}
	public override string Description
	{
		get
		{
			return StringTable.Get(32741);
		}
	}
	public override bool PrepareRun(bool publish)
	{
		Config config = new Config(this.host.Settings);
		ProgressHandler progress = new ProgressHandler(this.host.OnProgress);
		// The first visible node is resized before the null check, so a null result from Create
		// would throw at that line rather than return false.
		this.Working = SearchFactory.Create(this, config, progress);
		this.Working.VisibleNodes[0].ResizeToRows();
		this.SetPhase(1);
		this.RecordImprovement();
		if (this.Working == null)
		{
			return false;
		}
		return true;
	}
	protected override void Execute()
	{
		Candidate snapshot = this.Working.Clone();
		this.host.SubmitResult(this, snapshot);
	}
}
