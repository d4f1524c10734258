/// <summary>
/// Runs a restarted local search on the first visible node. Execute builds a batch of iterations
/// designs, keeps the best in dmf, stores it as BestSolution and continues from a copy of it. It
/// then loops until ShouldStop: ImproveLocally refines the current design, a new batch starts the
/// next restart, and BestSolution is raised whenever the restart's dmf beats it. extendedSearch
/// chooses RunWithProgress builds and swap-based refinement; otherwise RunThirdPassSearch builds
/// and single-cell moves are used. OnFinished returns BestSolution unless the final dmf beats it.
/// </summary>
internal class LocalSearch : DesignNode
{
	/// <summary>
	/// Null until the first batch in Execute ends, which is why OnFinished checks it before
	/// comparing.
	/// </summary>
	protected Candidate BestSolution;
	protected double BestValue;
	/// <summary>
	/// The number of builds per batch, set through ApplyOptions. With 0 or 1, each restart keeps
	/// only its first, unconditional build.
	/// </summary>
	private int iterations = 10;
	/// <summary>
	/// Chooses both the build call and the branch of ImproveLocally that runs.
	/// </summary>
	private bool extendedSearch = true;
	public LocalSearch()
	{

	}
	public LocalSearch(ReportOptions options) : base(options)
	{

	}
	public override string Description
	{
		get
		{
			return StringTable.Get(25070);
		}
	}
	protected override void Initialize()
	{
	}
	protected override void OnStarted()
	{
	}
	/// <summary>
	/// A restart uses dmf as its own incumbent, so on leaving the step hands on the best design of
	/// all restarts unless the current one beats it.
	/// </summary>
	protected override void OnFinished()
	{
		if (this.BestSolution != null && !this.dmf.IsBetterThan(this.BestSolution, null))
		{
			this.dmf = this.BestSolution;
			this.dmh = this.BestValue;
		}
	}
	protected override void Execute()
	{
		// This delegate is shared by the ImproveLocally calls; every other call creates its own.
		CancelCheck cancel = new CancelCheck(this.ShouldStop);
		if (this.extendedSearch)
		{
			this.Log(StringTable.Get(25061));
			// The first batch compares each build with whatever dmf holds on entry and calls b and
			// c on each improvement.
			for (int run = 0; run < this.iterations; run++)
			{
				if (this.ShouldStop())
				{
					return;
				}
				this.dme.VisibleNodes[0].RunWithProgress(new CancelCheck(this.ShouldStop), new Build2(this.Log));
				double value = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				this.d();
				if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
				{
					this.dmh = value;
					this.b();
					this.c();
				}
			}
			// RevisionCount and ViolationCount are saved across the clone, so dme's counters keep
			// running while its contents become a copy of the best design.
			this.BestSolution = this.dmf.Clone();
			this.BestValue = this.dmh;
			ulong revisions = this.dme.RevisionCount;
			int violations = this.dme.ViolationCount;
			this.dme = this.dmf.Clone();
			this.dme.RevisionCount = revisions;
			this.dme.ViolationCount = violations;
			// Rounding to the model's Precision is only for the log; dmh keeps the full value.
			double rounded = System.Math.Round(this.dmh, this.dme.Model.Precision);
			this.Log(StringTable.Get(25029) + rounded.ToString() + StringTable.Get(24609));
			this.Log(StringTable.Get(24639));
			// This loop has no exit condition; only the ShouldStop checks after ImproveLocally and
			// inside each batch leave it.
			while (true)
			{
				// ImproveLocally may replace dme, dmh and dmf, and can raise BestSolution on its
				// own before this restart begins.
				this.ImproveLocally(this.dme, cancel, this.extendedSearch);
				if (this.ShouldStop())
				{
					return;
				}
				this.Log(StringTable.Get(24594));
				this.dme.VisibleNodes[0].RunWithProgress(new CancelCheck(this.ShouldStop), new Build2(this.Log));
				// Each restart's first design is accepted unconditionally as the new current
				// value, without touching the stall clocks. The remaining iterations-1 attempts
				// replace it only when better.
				double restartValue = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				this.d();
				this.dmh = restartValue;
				this.dmf = this.dme.Clone();
				this.dmf.Touch();
				for (int attempt = 1; attempt < this.iterations; attempt++)
				{
					if (this.ShouldStop())
					{
						return;
					}
					this.dme.VisibleNodes[0].RunWithProgress(new CancelCheck(this.ShouldStop), new Build2(this.Log));
					double attemptValue = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
					this.d();
					if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
					{
						this.dmh = attemptValue;
						this.dmf = this.dme.Clone();
						this.dmf.Touch();
					}
				}
				// Only the restart's final dmf is compared with BestSolution. A win moves
				// lastImprovementTime when the stall limit is on, which restarts ShouldStop's
				// stall window, and stores RevisionCount when TrackBestState is set.
				if (this.dmf.IsBetterThan(this.BestSolution, new CancelCheck(this.ShouldStop)))
				{
					this.BestValue = this.dmh;
					this.BestSolution = this.dmf.Clone();
					this.c();
					if (this.StallLimitEnabled)
					{
						this.lastImprovementTime = System.DateTime.Now;
					}
					if (this.TrackBestState)
					{
						this.storedEvaluations = this.dme.RevisionCount;
					}
				}
				rounded = System.Math.Round(this.dmh, this.dme.Model.Precision);
				this.Log(StringTable.Get(24668) + rounded.ToString() + StringTable.Get(24609));
				this.Log(StringTable.Get(24758));
			}
		}
		else
		{
			// Same flow as the branch above, but builds use RunThirdPassSearch and ImproveLocally
			// takes its single-move path.
			this.Log(StringTable.Get(25061));
			for (int run = 0; run < this.iterations; run++)
			{
				if (this.ShouldStop())
				{
					return;
				}
				this.dme.VisibleNodes[0].RunThirdPassSearch(new CancelCheck(this.ShouldStop));
				double value = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				this.d();
				if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
				{
					this.dmh = value;
					this.b();
					this.c();
				}
			}
			this.BestSolution = this.dmf.Clone();
			this.BestValue = this.dmh;
			ulong revisions = this.dme.RevisionCount;
			int violations = this.dme.ViolationCount;
			this.dme = this.dmf.Clone();
			this.dme.RevisionCount = revisions;
			this.dme.ViolationCount = violations;
			double rounded = System.Math.Round(this.dmh, this.dme.Model.Precision);
			this.Log(StringTable.Get(25029) + rounded.ToString() + StringTable.Get(24609));
			this.Log(StringTable.Get(24639));
			while (true)
			{
				this.ImproveLocally(this.dme, cancel, this.extendedSearch);
				if (this.ShouldStop())
				{
					return;
				}
				this.Log(StringTable.Get(24594));
				this.dme.VisibleNodes[0].RunThirdPassSearch(new CancelCheck(this.ShouldStop));
				double restartValue = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
				this.d();
				this.dmh = restartValue;
				this.dmf = this.dme.Clone();
				this.dmf.Touch();
				for (int attempt = 1; attempt < this.iterations; attempt++)
				{
					if (this.ShouldStop())
					{
						return;
					}
					this.dme.VisibleNodes[0].RunThirdPassSearch(new CancelCheck(this.ShouldStop));
					double attemptValue = this.dme.Evaluate(new CancelCheck(this.ShouldStop));
					this.d();
					if (this.dme.IsBetterThan(this.dmf, new CancelCheck(this.ShouldStop)))
					{
						this.dmh = attemptValue;
						this.dmf = this.dme.Clone();
						this.dmf.Touch();
					}
				}
				if (this.dmf.IsBetterThan(this.BestSolution, new CancelCheck(this.ShouldStop)))
				{
					this.BestValue = this.dmh;
					this.BestSolution = this.dmf.Clone();
					this.c();
					if (this.StallLimitEnabled)
					{
						this.lastImprovementTime = System.DateTime.Now;
					}
					if (this.TrackBestState)
					{
						this.storedEvaluations = this.dme.RevisionCount;
					}
				}
				rounded = System.Math.Round(this.dmh, this.dme.Model.Precision);
				this.Log(StringTable.Get(24668) + rounded.ToString() + StringTable.Get(24609));
				this.Log(StringTable.Get(24758));
			}
		}
	}
	/// <summary>
	/// Each key that is handled is removed from options, so the keys left over are ones this step
	/// did not consume. A bad number or an unknown extendedSearch value adds an error and throws
	/// before its key is removed.
	/// </summary>
	public override void ApplyOptions(System.Collections.Generic.Dictionary<string, string> options, System.Collections.Generic.List<ParseMessage> messages, SampleSetLoader loader, bool strict)
	{
		if (options.ContainsKey(StringTable.Get(24809)))
		{
			this.iterations = this.ParseInt(options[StringTable.Get(24809)], StringTable.Get(24809), messages);
			options.Remove(StringTable.Get(24809));
		}
		if (options.ContainsKey(StringTable.Get(24802)))
		{
			if (options[StringTable.Get(24802)] == StringTable.Get(24825))
			{
				this.extendedSearch = true;
			}
			else if (options[StringTable.Get(24802)] == StringTable.Get(24820))
			{
				this.extendedSearch = false;
			}
			else
			{
				string message = StringTable.Get(24782);
				messages.Add(new ParseMessage(ParseMessage.Error, message));
				throw new ParseException(message);
			}
			options.Remove(StringTable.Get(24802));
		}
	}
	/// <summary>
	/// A non-numeric value and one outside the int range add the same error message and throw
	/// ParseException; for example, "12" returns 12.
	/// </summary>
	protected int ParseInt(string value, string name, System.Collections.Generic.List<ParseMessage> messages)
	{
		string message = StringTable.Get(32514) + name + StringTable.Get(32586);
		try
		{
			return System.Convert.ToInt32(value);
		}
		catch (System.FormatException)
		{
			messages.Add(new ParseMessage(ParseMessage.Error, message));
			throw new ParseException(message);
		}
		catch (System.OverflowException)
		{
			messages.Add(new ParseMessage(ParseMessage.Error, message));
			throw new ParseException(message);
		}
	}
	/// <summary>
	/// The same direction rule as Candidate.IsBetterThan: with IndentLevel 1 a lower score is
	/// better, otherwise a higher one.
	/// </summary>
	private bool Improves(Candidate candidate, double trial, double reference)
	{
		if (candidate.Model.IndentLevel == 1)
		{
			return trial < reference;
		}
		return trial > reference;
	}
	/// <summary>
	/// Hill-climbs the candidate in passes over every row and column of the first visible node. In
	/// each pass every allowed level of every feasible cell is scored, and only the strictly best
	/// move is remembered: with IndentLevel 1 and a score of 10, trials of 9 and then 8 leave 8.
	/// The plain path applies that move and repeats while a move was found. The extended path uses
	/// the move only to seed row swaps, and repeats while a swap beat dmh.
	/// </summary>
	private void ImproveLocally(Candidate candidate, CancelCheck cancel, bool extended)
	{
		// A trial is kept only when it is strictly better than the current score, in the direction
		// of the model (see Improves).
		int columns = candidate.VisibleNodes[0].Space.NamedAttributes.Count;
		int rows = candidate.VisibleNodes[0].Space.Depth;
		System.Collections.Generic.List<double> levels = new System.Collections.Generic.List<double>();
		double currentLevel = 0d;
		double score;
		int bestRow = 0;
		int bestColumn = 0;
		double bestLevel = 0d;
		double previousLevel = 0d;
		double trialScore = 0d;
		bool improved;
		bool found = false;
		if (extended)
		{
			do
			{
				// score is re-evaluated at the start of each pass, because an earlier pass may
				// have replaced candidate.
				score = candidate.Evaluate(cancel);
				improved = false;
				found = false;
				for (int row = 0; row < rows; row++)
				{
					for (int column = 0; column < columns; column++)
					{
						if (this.ShouldStop())
						{
							return;
						}
						// Every level is set, checked and scored, and the cell is then restored to
						// currentLevel, so the scan leaves the candidate unchanged.
						levels = candidate.VisibleNodes[0].GetRemainingValues(row, column, out currentLevel);
						if (levels.Count > 0)
						{
							foreach (double level in levels)
							{
								candidate.VisibleNodes[0].SetAndRefresh(row, column, level);
								if (!candidate.VisibleNodes[0].FindViolation())
								{
									trialScore = candidate.Evaluate(cancel);
									this.d();
									if (this.Improves(candidate, trialScore, score))
									{
										score = trialScore;
										bestRow = row;
										bestColumn = column;
										bestLevel = level;
										previousLevel = currentLevel;
										found = true;
									}
								}
							}
							candidate.VisibleNodes[0].SetAndRefresh(row, column, currentLevel);
						}
					}
				}
				// In extended mode the best move is not applied; it only fixes bestRow, bestColumn
				// and bestLevel for the swap search below.
				if (found)
				{
					this.Log(StringTable.Get(32605) + score.ToString() + StringTable.Get(32680) + (bestRow + 1).ToString() + StringTable.Get(32702) + (bestColumn + 1).ToString() + StringTable.Get(32691) + bestLevel.ToString() + StringTable.Get(32645) + previousLevel.ToString() + StringTable.Get(32743));
					// Every row that holds bestLevel in bestColumn becomes a swap partner for
					// bestRow, and otherColumns lists every column except bestColumn.
					foreach (int matchingRow in candidate.VisibleNodes[0].FindRowsWithValue(bestColumn, bestLevel))
					{
						int[] otherColumns = new int[columns - 1];
						int position = 0;
						for (int column = 0; column < columns; column++)
						{
							if (column != bestColumn)
							{
								otherColumns[position++] = column;
							}
						}
						// Subsets of otherColumns are tried by size, from 0 up to all of them.
						// With 4 columns and bestColumn 1, otherColumns is {0, 2, 3} and sizes 0
						// to 3 are tried.
						for (int size = 0; size <= otherColumns.Length; size++)
						{
							if (this.ShouldStop())
							{
								return;
							}
							Combination combination = new Combination(otherColumns.Length, size);
							int[] selected = new int[size];
							// A Combination of size 0 gives only one trial, so the break below
							// ends its loop after one pass.
							for (; combination != null; combination = combination.Next())
							{
								// Each trial works on a clone, so every swap starts from the same
								// candidate.
								Candidate trial = candidate.Clone();
								selected = combination.Select(otherColumns);
								trial.VisibleNodes[0].SwapValues(selected, bestRow, matchingRow, bestColumn);
								if (!trial.VisibleNodes[0].FindViolation())
								{
									score = trial.Evaluate(cancel);
									this.d();
									// Trials are judged against dmh, the step's kept score, not
									// the score of the pass. A winner replaces dme, dmh and dmf,
									// and the counters are carried over.
									if (this.Improves(candidate, score, this.dmh))
									{
										ulong revisions = this.dme.RevisionCount;
										int violations = this.dme.ViolationCount;
										this.dme = trial.Clone();
										this.dme.RevisionCount = revisions;
										this.dme.ViolationCount = violations;
										this.dmh = score;
										this.dmf = this.dme.Clone();
										this.dmf.Touch();
										improved = true;
										this.Log(StringTable.Get(32605) + score.ToString() + StringTable.Get(32743));
									}
									// BestSolution is checked after every feasible trial,
									// including trials that did not beat dmh.
									if (this.dmf.IsBetterThan(this.BestSolution, new CancelCheck(this.ShouldStop)))
									{
										this.BestValue = this.dmh;
										this.BestSolution = this.dmf.Clone();
										this.c();
										if (this.StallLimitEnabled)
										{
											this.lastImprovementTime = System.DateTime.Now;
										}
										if (this.TrackBestState)
										{
											this.storedEvaluations = this.dme.RevisionCount;
										}
									}
								}
								if (size == 0)
								{
									break;
								}
							}
						}
					}
					// The next pass starts from the improved design; without an improvement the do
					// loop ends.
					if (improved)
					{
						candidate = this.dme.Clone();
					}
				}
			}
			while (improved);
			return;
		}
		// On this path score carries over between passes, so each pass must beat the best move
		// found by the pass before it.
		score = candidate.Evaluate(cancel);
		do
		{
			found = false;
			for (int row = 0; row < rows; row++)
			{
				for (int column = 0; column < columns; column++)
				{
					if (this.ShouldStop())
					{
						return;
					}
					levels = candidate.VisibleNodes[0].GetRemainingValues(row, column, out currentLevel);
					if (levels.Count > 0)
					{
						foreach (double level in levels)
						{
							candidate.VisibleNodes[0].SetAndRefresh(row, column, level);
							if (!candidate.VisibleNodes[0].FindViolation())
							{
								trialScore = candidate.Evaluate(cancel);
								this.d();
								if (this.Improves(candidate, trialScore, score))
								{
									score = trialScore;
									bestRow = row;
									bestColumn = column;
									bestLevel = level;
									previousLevel = currentLevel;
									found = true;
								}
							}
						}
						candidate.VisibleNodes[0].SetAndRefresh(row, column, currentLevel);
					}
				}
			}
			if (found)
			{
				this.Log(StringTable.Get(32605) + score.ToString() + StringTable.Get(32680) + (bestRow + 1).ToString() + StringTable.Get(32702) + (bestColumn + 1).ToString() + StringTable.Get(32691) + bestLevel.ToString() + StringTable.Get(32645) + previousLevel.ToString() + StringTable.Get(32743));
				// The chosen move is set again and checked for violations before it is scored and
				// compared with dmh.
				candidate.VisibleNodes[0].SetAndRefresh(bestRow, bestColumn, bestLevel);
				if (!candidate.VisibleNodes[0].FindViolation())
				{
					score = candidate.Evaluate(cancel);
					this.d();
					if (this.Improves(candidate, score, this.dmh))
					{
						ulong revisions = this.dme.RevisionCount;
						int violations = this.dme.ViolationCount;
						this.dme = candidate.Clone();
						this.dme.RevisionCount = revisions;
						this.dme.ViolationCount = violations;
						this.dmh = score;
						this.dmf = this.dme.Clone();
						this.dmf.Touch();
					}
					// As in the swap search, BestSolution is checked even when dmh did not
					// improve.
					if (this.dmf.IsBetterThan(this.BestSolution, new CancelCheck(this.ShouldStop)))
					{
						this.BestValue = this.dmh;
						this.BestSolution = this.dmf.Clone();
						this.c();
						if (this.StallLimitEnabled)
						{
							this.lastImprovementTime = System.DateTime.Now;
						}
						if (this.TrackBestState)
						{
							this.storedEvaluations = this.dme.RevisionCount;
						}
					}
				}
			}
		}
		while (found);
	}
}
