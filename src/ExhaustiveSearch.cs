/// <summary>
/// Walks the combinations of depth entries drawn from the value list of the first visible node's
/// space, and compares each feasible one with dmf. Execute first rejects a space whose
/// TotalCombinations is unknown or above maxCombinations. It then clones dme into dmf as the
/// incumbent and counts the combinations. Each Combination is placed with TryAssign, checked with
/// FindViolation and compared with IsBetterThan, and b and c are called on a win. Next returning
/// null ends the walk, and dmf is then scored once more.
/// </summary>
internal class ExhaustiveSearch : DesignNode
{
	protected System.Collections.Generic.List<System.Collections.Generic.List<double>> Combinations = null;
	public long MaxEvaluations
	{
		get
		{
			return this.maxEvaluations;
		}
		set
		{
			this.maxEvaluations = value;
		}
	}
	private long maxCombinations = 531441L;
	private long maxEvaluations = 531441L;
	public ExhaustiveSearch(ReportOptions options) : base(options)
	{

	}
	public override string Description
	{
		get
		{
			return StringTable.Get(25260);
		}
	}
	public override bool PrepareRun(bool publish)
	{
		return true;
	}
	protected override void Execute()
	{
		this.Run();
		if (this.dme == null)
		{
			return;
		}
		Combination combination = null;
		bool assigned;
		double total;
		// A TotalCombinations of -1 is handled like one over maxCombinations: both log and return
		// before anything is cloned.
		long totalCombinations = this.dme.VisibleNodes[0].Space.TotalCombinations;
		if (totalCombinations == -1L || totalCombinations > this.maxCombinations)
		{
			this.Log(StringTable.Get(25274));
			return;
		}
		// dmf starts as a copy of the prepared design, and the revision counter is zeroed only on
		// dme, after the clone.
		this.dmf = this.dme.Clone();
		this.dme.RevisionCount = 0uL;
		this.Combinations = this.dme.VisibleNodes[0].Space.CopyResults();
		int depth = this.dme.VisibleNodes[0].Space.Depth;
		try
		{
			// An overflow while counting is logged and ends the run.
			total = Combination.CountCombinations(this.Combinations.Count, depth);
		}
		catch (System.OverflowException)
		{
			this.Log(StringTable.Get(25284));
			return;
		}
		// Counts above 100000000 are formatted with a format string from the table; smaller ones
		// use plain ToString.
		if (total > 100000000.0)
		{
			this.Log(StringTable.Get(24861) + total.ToString(StringTable.Get(24959)) + StringTable.Get(24957));
		}
		else
		{
			this.Log(StringTable.Get(24861) + total.ToString() + StringTable.Get(24957));
		}
		this.dme.Threshold = total;
		combination = new Combination(this.Combinations.Count, depth);
		if (combination != null)
		{
			// assigned matters only for spaces with categorical attributes, where a combination
			// that TryAssign could not place is never compared.
			assigned = this.dme.VisibleNodes[0].TryAssign(ref this.Combinations, ref combination);
			this.dme.Evaluate(new CancelCheck(this.ShouldStop));
			while (true)
			{
				if (this.ShouldStop())
				{
					return;
				}
				this.CountStep();
				if (!this.dme.VisibleNodes[0].FindViolation())
				{
					if (this.dme.VisibleNodes[0].Space.HasCategorical)
					{
						if (assigned && this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
						{
							this.b();
							this.c();
						}
					}
					else if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
					{
						this.b();
						this.c();
					}
				}
				// A combination with a violation still advances the walk here; a ShouldStop exit
				// returns before dmf is scored.
				combination = combination.Next();
				if (combination == null)
				{
					break;
				}
				assigned = this.dme.VisibleNodes[0].TryAssign(ref this.Combinations, ref combination);
			}
		}
		if (this.dmf.Evaluate(new CancelCheck(this.ShouldStop)) == double.MaxValue)
		{
			this.Log(StringTable.Get(24899));
		}
	}
	/// <summary>
	/// Levels 1 and 7 through 20 all set the same MaxEvaluations; any other level leaves it
	/// unchanged.
	/// </summary>
	public override void ApplyLevel(int level)
	{
		if (level == 1 || level == 14)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 7 || level == 15)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 10 || level == 18)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 8 || level == 16)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 11 || level == 19)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 9 || level == 17)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 12 || level == 20)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
		if (level == 13)
		{
			this.MaxEvaluations = 531441L;
			return;
		}
	}
}
