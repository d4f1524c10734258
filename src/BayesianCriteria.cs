/*
 * Holds up to five summary groups under one parent node, one for each error or estimate kind. It
 * exposes them as read-only properties with Category and Description attributes for
 * property-browsing UI.
 */
using System.ComponentModel; using Ngene;

[Description("Multinomial logit model"), TypeConverter(typeof(ExpandableTextConverter))]
public class BayesianCriteria : DesignNode2
{
	public BayesianSummary DErrorGroup;
	public BayesianSummary AErrorGroup;
	public BayesianSummary BEstimateGroup;
	public BayesianSummary SEstimateGroup;
	public BayesianSummary WtpGroup;
	public BayesianCriteria(DesignNode2 parent) : base(parent)
	{
	}
	/// <summary>
	/// Each Set method stores the summary and also appends it to the child list. The child link is
	/// what lets tree-wide resets and value searches reach the summary. Calling a Set method twice
	/// keeps both summaries as children.
	/// </summary>
	public void SetDErrorGroup(BayesianSummary summary)
	{
		DErrorGroup = summary;
		AddChild(summary);
	}
	public void SetAErrorGroup(BayesianSummary summary)
	{
		AErrorGroup = summary;
		AddChild(summary);
	}
	public void SetBEstimateGroup(BayesianSummary summary)
	{
		BEstimateGroup = summary;
		AddChild(summary);
	}
	public void SetSEstimateGroup(BayesianSummary summary)
	{
		SEstimateGroup = summary;
		AddChild(summary);
	}
	public void SetWtpGroup(BayesianSummary summary)
	{
		WtpGroup = summary;
		AddChild(summary);
	}
	[Category(""), Description("Bayesian d-error")]
	public BayesianSummary DErrorSummary => DErrorGroup;
	[Category(""), Description("Bayesian a-error")]
	public BayesianSummary AErrorSummary => AErrorGroup;
	[Category(""), Description("Bayesian b-estimate")]
	public BayesianSummary BEstimateSummary => BEstimateGroup;
	[Category(""), Description("Bayesian s-estimate")]
	public BayesianSummary SEstimateSummary => SEstimateGroup;
	[Category(""), Description("Bayesian wtp-estimate")]
	public BayesianSummary WtpSummary => WtpGroup;
}
