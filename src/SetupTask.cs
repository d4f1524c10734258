/// <summary>
/// PrepareRun creates the first candidate through options.CreateCandidate, resizes the first
/// visible node and sets the revision to 1. A null candidate makes it return false. Execute hands a
/// clone of the candidate to the host's OnItemCompleted.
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
		MessageHandler config = new MessageHandler(this.host.RaiseMessageFrom);
		ProgressHandler progress = new ProgressHandler(this.host.RaiseSummary);
		this.dme = this.options.CreateCandidate(this, config, progress);
		if (this.dme == null)
		{
			return false;
		}
		this.dme.VisibleNodes[0].ResizeToRows();
		this.SetRevision(1);
		this.b();
		return true;
	}
	protected override void Execute()
	{
		Candidate snapshot = this.dme.Clone();
		this.host.OnItemCompleted(this, snapshot);
	}
}
