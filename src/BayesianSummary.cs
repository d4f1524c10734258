/*
 * Carries four graph sources for one group (mean, median, standard deviation and range) plus a
 * flag for each, which records the one last turned on. Turning a flag on queues its source and
 * raises a result through the tree, and the reset that follows clears every flag.
 */
using System;
using System.ComponentModel; using Ngene;

[Description("Multinomial logit model"), TypeConverter(typeof(ExpandableTextConverter))]
public class BayesianSummary : DesignNode2
{
	protected bool MeanActive = false;
	protected bool MedianActive = false;
	protected bool StdDevActive = false;
	protected bool RangeActive = false;
	public GraphSource MeanSource;
	public GraphSource MedianSource;
	public GraphSource StdDevSource;
	public GraphSource RangeSource;
	public BayesianSummary(DesignNode2 parent) : base(parent)
	{
	}
	/// <summary>
	/// Runs during the root's tree-wide reset, so a RaiseResult from any node in the tree clears
	/// these flags.
	/// </summary>
	protected override void OnInitialize()
	{
		MeanActive = false;
		MedianActive = false;
		StdDevActive = false;
		RangeActive = false;
	}
	[Category(""), Description("The mean Bayesian error values.")]
	public bool Mean
	{
		get
		{
			return MeanActive;
		}
		set
		{
			// A false value is ignored. The flag is assigned after RaiseResult because that call
			// resets every flag in the tree; if it were assigned earlier, the reset would wipe it
			// and leave no flag true.
			if (value)
			{
				PendingValue = MeanSource;
				RaiseResult();
				MeanActive = value;
			}
		}
	}
	[Category(""), Description("The median Bayesian error values.")]
	public bool Median
	{
		get
		{
			return MedianActive;
		}
		set
		{
			if (value)
			{
				PendingValue = MedianSource;
				RaiseResult();
				MedianActive = value;
			}
		}
	}
	[Category(""), Description("The standard deviation of the Bayesian error values.")]
	public bool StandardDeviation
	{
		get
		{
			return StdDevActive;
		}
		set
		{
			if (value)
			{
				PendingValue = StdDevSource;
				RaiseResult();
				StdDevActive = value;
			}
		}
	}
	[Category(""), Description("The minimum and maximum Bayesian error value.")]
	public bool Range
	{
		get
		{
			return RangeActive;
		}
		set
		{
			if (value)
			{
				PendingValue = RangeSource;
				RaiseResult();
				RangeActive = value;
			}
		}
	}
}
