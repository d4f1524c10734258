/*
 * Top criteria node with five fixed-value graph sources, an optional Bayesian subtree and a flag
 * per source marking the one last selected. Selecting a source queues it as the pending value and
 * raises a result. After that, the selected source's flag is the only true flag in the attached
 * tree.
 */
using System.ComponentModel; using Ngene;

[Description("Multinomial logit model"), TypeConverter(typeof(ExpandableTextConverter))]
public class CriteriaNode : DesignNode2
{
	/// <summary>
	/// Starts true, but OnInitialize sets it false. It therefore stays true only until the first
	/// result is raised anywhere in the tree, unless DErrorFixed raised that result.
	/// </summary>
	protected bool DErrorActive = true;
	public BayesianCriteria BayesianChild;
	protected bool AErrorActive = false;
	protected bool BEstimateActive = false;
	protected bool SEstimateActive = false;
	protected bool WtpActive = false;
	public GraphSource DErrorSource;
	public GraphSource AErrorSource;
	public GraphSource BEstimateSource;
	public GraphSource SEstimateSource;
	public GraphSource WtpSource;
	public CriteriaNode(DesignNode2 parent) : base(parent)
	{
	}
	protected override void OnInitialize()
	{
		DErrorActive = false;
		AErrorActive = false;
		BEstimateActive = false;
		SEstimateActive = false;
		WtpActive = false;
	}
	/// <summary>
	/// The constructor only links the child to its parent; this adds the reverse link that reset
	/// and TakeNextValue need to reach the Bayesian nodes.
	/// </summary>
	public void SetBayesian(BayesianCriteria bayesian)
	{
		BayesianChild = bayesian;
		AddChild(bayesian);
	}
	[Category(""), Description("Bayesian")]
	public BayesianCriteria Bayesian => BayesianChild;
	[Category(""), Description("The fixed d-error value.")]
	public bool DErrorFixed
	{
		get
		{
			return DErrorActive;
		}
		set
		{
			// A false value does nothing. The flag is assigned after RaiseResult so the tree-wide
			// reset cannot clear it, and the other four setters use the same order.
			if (value)
			{
				PendingValue = DErrorSource;
				RaiseResult();
				DErrorActive = value;
			}
		}
	}
	[Category(""), Description("The fixed a-error value.")]
	public bool AErrorFixed
	{
		get
		{
			return AErrorActive;
		}
		set
		{
			if (value)
			{
				PendingValue = AErrorSource;
				RaiseResult();
				AErrorActive = value;
			}
		}
	}
	[Category(""), Description("The fixed b-estimate value.")]
	public bool BEstimateFixed
	{
		get
		{
			return BEstimateActive;
		}
		set
		{
			if (value)
			{
				PendingValue = BEstimateSource;
				RaiseResult();
				BEstimateActive = value;
			}
		}
	}
	[Category(""), Description("The fixed s-estimate value.")]
	public bool SEstimateFixed
	{
		get
		{
			return SEstimateActive;
		}
		set
		{
			if (value)
			{
				PendingValue = SEstimateSource;
				RaiseResult();
				SEstimateActive = value;
			}
		}
	}
	[Category(""), Description("The fixed wtp-estimate value.")]
	public bool WtpFixed
	{
		get
		{
			return WtpActive;
		}
		set
		{
			if (value)
			{
				PendingValue = WtpSource;
				RaiseResult();
				WtpActive = value;
			}
		}
	}
}
