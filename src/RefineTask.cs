/// <summary>
/// Fits a model built from Spec twice. The first fit uses reset coefficients and sets
/// ReferenceLogLikelihood. The second comes after CreateNext and uses InitialValues copied into the
/// leading coefficients. For GroupKind 5 or 6, the result of Run supplies LowerLogLikelihood in
/// between. A ComputeException in either fit is logged, passed to the host and ends the step.
/// </summary>
internal class RefineTask : DesignOptimizer
{
	protected System.Collections.Generic.List<double> InitialValues = null;
	public RefineTask(ref ModelSpec spec, System.Collections.Generic.List<double> values)
	{
		this.Spec = spec;
		this.InitialValues = values;
	}
	public override string Description
	{
		get
		{
			return StringTable.Get(26733);
		}
	}
	protected override void Execute()
	{
		this.Current = this.Spec.CreateEvaluator();
		this.Current.ResetCoefficients();
		try
		{
			this.Current.Fit(1, true);
		}
		catch (ComputeException)
		{
			this.Log(StringTable.Get(25599));
			this.host.j(StringTable.Get(25599));
			return;
		}
		this.Current.ReferenceLogLikelihood = this.Current.LogLikelihood;
		if (this.Spec.GroupKind == 5 || this.Spec.GroupKind == 6)
		{
			ChoiceModel model = this.Run();
			if (this.ShouldStop())
			{
				return;
			}
			this.Current.LowerLogLikelihood = model.LogLikelihood;
		}
		this.Current = this.Current.CreateNext(false);
		// Values are copied by position, one for each entry of InitialValues.
		for (int index = 0; index < this.InitialValues.Count; index++)
		{
			this.Current.Coefficients[index] = this.InitialValues[index];
		}
		try
		{
			this.Current.Fit(1);
		}
		catch (ComputeException)
		{
			this.Log(StringTable.Get(25599));
			this.host.j(StringTable.Get(25599));
			return;
		}
		this.Current.Stamp();
		this.Current.UpperLogLikelihood = this.BestValue;
		this.RecordCurrent();
		this.ShouldStop();
		return;
	}
}
