/*
 * Owns the data lists behind every graph the model tree can select, and builds that tree around
 * them. Each list starts with one zero placeholder point, and the first Refresh after construction
 * or ResetItems empties every list once. BuildModelTree wraps these same list objects in
 * GraphSource instances, so later changes to the lists show through the sources without rebuilding
 * the tree. It adds the Bayesian branch only when the candidate's model reports a locked state.
 */
using System.Collections.Generic;
using Ngene;

public class DesignGraph
{
	/// <summary>
	/// True while the lists hold placeholders that the next Refresh must clear.
	/// </summary>
	protected bool needsInit = true;
	/// <summary>
	/// Five fixed-value lists are followed by twenty Bayesian ones, four statistics for each of the
	/// same five kinds; only this first list is public.
	/// </summary>
	public List<GraphItem> dErrorItems = new List<GraphItem>();
	protected List<GraphItem> aErrorItems = new List<GraphItem>();
	protected List<GraphItem> bEstimateItems = new List<GraphItem>();
	protected List<GraphItem> sEstimateItems = new List<GraphItem>();
	protected List<GraphItem> wtpItems = new List<GraphItem>();
	protected List<GraphItem> bayesDErrorMeanItems = new List<GraphItem>();
	protected List<GraphItem> bayesDErrorMedianItems = new List<GraphItem>();
	protected List<GraphItem> bayesDErrorStdDevItems = new List<GraphItem>();
	protected List<GraphItem> bayesDErrorRangeItems = new List<GraphItem>();
	protected List<GraphItem> bayesAErrorMeanItems = new List<GraphItem>();
	protected List<GraphItem> bayesAErrorMedianItems = new List<GraphItem>();
	protected List<GraphItem> bayesAErrorStdDevItems = new List<GraphItem>();
	protected List<GraphItem> bayesAErrorRangeItems = new List<GraphItem>();
	protected List<GraphItem> bayesBEstimateMeanItems = new List<GraphItem>();
	protected List<GraphItem> bayesBEstimateMedianItems = new List<GraphItem>();
	protected List<GraphItem> bayesBEstimateStdDevItems = new List<GraphItem>();
	protected List<GraphItem> bayesBEstimateRangeItems = new List<GraphItem>();
	protected List<GraphItem> bayesSEstimateMeanItems = new List<GraphItem>();
	protected List<GraphItem> bayesSEstimateMedianItems = new List<GraphItem>();
	protected List<GraphItem> bayesSEstimateStdDevItems = new List<GraphItem>();
	protected List<GraphItem> bayesSEstimateRangeItems = new List<GraphItem>();
	protected List<GraphItem> bayesWtpMeanItems = new List<GraphItem>();
	protected List<GraphItem> bayesWtpMedianItems = new List<GraphItem>();
	protected List<GraphItem> bayesWtpStdDevItems = new List<GraphItem>();
	protected List<GraphItem> bayesWtpRangeItems = new List<GraphItem>();
	public DesignGraph()
	{
		MarkUninitialized();
		AddDefaultItems();
	}
	protected void MarkUninitialized()
	{
		needsInit = true;
	}
	/// <summary>
	/// Empties all twenty-five lists in place, keeping the same list objects so existing
	/// GraphSource instances stay bound to them.
	/// </summary>
	protected void ClearAllItems()
	{
		dErrorItems.Clear();
		aErrorItems.Clear();
		bEstimateItems.Clear();
		sEstimateItems.Clear();
		wtpItems.Clear();
		bayesDErrorMeanItems.Clear();
		bayesDErrorMedianItems.Clear();
		bayesDErrorStdDevItems.Clear();
		bayesDErrorRangeItems.Clear();
		bayesAErrorMeanItems.Clear();
		bayesAErrorMedianItems.Clear();
		bayesAErrorStdDevItems.Clear();
		bayesAErrorRangeItems.Clear();
		bayesBEstimateMeanItems.Clear();
		bayesBEstimateMedianItems.Clear();
		bayesBEstimateStdDevItems.Clear();
		bayesBEstimateRangeItems.Clear();
		bayesSEstimateMeanItems.Clear();
		bayesSEstimateMedianItems.Clear();
		bayesSEstimateStdDevItems.Clear();
		bayesSEstimateRangeItems.Clear();
		bayesWtpMeanItems.Clear();
		bayesWtpMedianItems.Clear();
		bayesWtpStdDevItems.Clear();
		bayesWtpRangeItems.Clear();
	}
	/// <summary>
	/// Appends one point to each list without clearing it first, built with 1 and 0.0. Range lists
	/// get a GraphItemRange with both extra values at 0.0, so range sources hold range items. If a
	/// list already has data, the placeholder lands after it.
	/// </summary>
	protected void AddDefaultItems()
	{
		dErrorItems.Add(new GraphItem(1, 0.0));
		aErrorItems.Add(new GraphItem(1, 0.0));
		bEstimateItems.Add(new GraphItem(1, 0.0));
		sEstimateItems.Add(new GraphItem(1, 0.0));
		wtpItems.Add(new GraphItem(1, 0.0));
		bayesDErrorMeanItems.Add(new GraphItem(1, 0.0));
		bayesDErrorMedianItems.Add(new GraphItem(1, 0.0));
		bayesDErrorStdDevItems.Add(new GraphItem(1, 0.0));
		bayesDErrorRangeItems.Add(new GraphItemRange(1, 0.0, 0.0));
		bayesAErrorMeanItems.Add(new GraphItem(1, 0.0));
		bayesAErrorMedianItems.Add(new GraphItem(1, 0.0));
		bayesAErrorStdDevItems.Add(new GraphItem(1, 0.0));
		bayesAErrorRangeItems.Add(new GraphItemRange(1, 0.0, 0.0));
		bayesBEstimateMeanItems.Add(new GraphItem(1, 0.0));
		bayesBEstimateMedianItems.Add(new GraphItem(1, 0.0));
		bayesBEstimateStdDevItems.Add(new GraphItem(1, 0.0));
		bayesBEstimateRangeItems.Add(new GraphItemRange(1, 0.0, 0.0));
		bayesSEstimateMeanItems.Add(new GraphItem(1, 0.0));
		bayesSEstimateMedianItems.Add(new GraphItem(1, 0.0));
		bayesSEstimateStdDevItems.Add(new GraphItem(1, 0.0));
		bayesSEstimateRangeItems.Add(new GraphItemRange(1, 0.0, 0.0));
		bayesWtpMeanItems.Add(new GraphItem(1, 0.0));
		bayesWtpMedianItems.Add(new GraphItem(1, 0.0));
		bayesWtpStdDevItems.Add(new GraphItem(1, 0.0));
		bayesWtpRangeItems.Add(new GraphItemRange(1, 0.0, 0.0));
	}
	public void Refresh(Candidate candidate)
	{
		_ = candidate.RevisionCount;
		// Clearing happens once per reset. While placeholders are present, the first call empties
		// every list and drops the flag, and later calls change nothing here.
		if (needsInit)
		{
			needsInit = false;
			ClearAllItems();
		}
	}
	/// <summary>
	/// Example: after a Refresh each list is empty, ResetItems leaves one placeholder in each, and
	/// the next Refresh empties them again. Lists that still held data keep it, with the
	/// placeholder appended, until that Refresh clears everything.
	/// </summary>
	public void ResetItems()
	{
		MarkUninitialized();
		AddDefaultItems();
	}
	public ModelRootNode BuildModelTree(Candidate candidate)
	{
		// The root gets a null parent, which makes it the node where RaiseResult stops, resets the
		// tree and fires ResultProduced.
		ModelRootNode root = new ModelRootNode(null);
		CriteriaNode criteriaNode = new CriteriaNode(root);
		criteriaNode.DErrorSource = new GraphSource(dErrorItems, StringTable.a(55624));
		criteriaNode.AErrorSource = new GraphSource(aErrorItems, StringTable.a(55638));
		criteriaNode.BEstimateSource = new GraphSource(bEstimateItems, StringTable.a(55716));
		criteriaNode.SEstimateSource = new GraphSource(sEstimateItems, StringTable.a(55695));
		criteriaNode.WtpSource = new GraphSource(wtpItems, StringTable.a(55706));
		// The d-error source is queued as the initial pending value, so the first TakeNextValue
		// from the root returns it unless it was already taken or replaced.
		criteriaNode.PendingValue = criteriaNode.DErrorSource;
		// Without a locked model the criteria node gets no Bayesian child, and its Bayesian
		// property stays null.
		if (candidate.Model.IsLockedState)
		{
			BayesianCriteria bayesian = new BayesianCriteria(criteriaNode);
			BayesianSummary dErrorSummary = new BayesianSummary(bayesian);
			dErrorSummary.MeanSource = new GraphSource(bayesDErrorMeanItems, StringTable.a(55779));
			dErrorSummary.MedianSource = new GraphSource(bayesDErrorMedianItems, StringTable.a(55753));
			dErrorSummary.StdDevSource = new GraphSource(bayesDErrorStdDevItems, StringTable.a(55341));
			// The extra argument marks the range source; the other three statistics use the
			// two-argument constructor, which leaves IsRange false.
			dErrorSummary.RangeSource = new GraphSource(bayesDErrorRangeItems, StringTable.a(55297), true);
			bayesian.SetDErrorGroup(dErrorSummary);
			BayesianSummary aErrorSummary = new BayesianSummary(bayesian);
			aErrorSummary.MeanSource = new GraphSource(bayesAErrorMeanItems, StringTable.a(55415));
			aErrorSummary.MedianSource = new GraphSource(bayesAErrorMedianItems, StringTable.a(55389));
			aErrorSummary.StdDevSource = new GraphSource(bayesAErrorStdDevItems, StringTable.a(55457));
			aErrorSummary.RangeSource = new GraphSource(bayesAErrorRangeItems, StringTable.a(55445), true);
			bayesian.SetAErrorGroup(aErrorSummary);
			BayesianSummary bEstimateSummary = new BayesianSummary(bayesian);
			bEstimateSummary.MeanSource = new GraphSource(bayesBEstimateMeanItems, StringTable.a(55499));
			bEstimateSummary.MedianSource = new GraphSource(bayesBEstimateMedianItems, StringTable.a(55086));
			bEstimateSummary.StdDevSource = new GraphSource(bayesBEstimateStdDevItems, StringTable.a(55055));
			bEstimateSummary.RangeSource = new GraphSource(bayesBEstimateRangeItems, StringTable.a(55136), true);
			bayesian.SetBEstimateGroup(bEstimateSummary);
			BayesianSummary sEstimateSummary = new BayesianSummary(bayesian);
			sEstimateSummary.MeanSource = new GraphSource(bayesSEstimateMeanItems, StringTable.a(55123));
			sEstimateSummary.MedianSource = new GraphSource(bayesSEstimateMedianItems, StringTable.a(55222));
			sEstimateSummary.StdDevSource = new GraphSource(bayesSEstimateStdDevItems, StringTable.a(55191));
			sEstimateSummary.RangeSource = new GraphSource(bayesSEstimateRangeItems, StringTable.a(55240), true);
			bayesian.SetSEstimateGroup(sEstimateSummary);
			BayesianSummary wtpSummary = new BayesianSummary(bayesian);
			wtpSummary.MeanSource = new GraphSource(bayesWtpMeanItems, StringTable.a(54843));
			wtpSummary.MedianSource = new GraphSource(bayesWtpMedianItems, StringTable.a(54812));
			wtpSummary.StdDevSource = new GraphSource(bayesWtpStdDevItems, StringTable.a(54907));
			wtpSummary.RangeSource = new GraphSource(bayesWtpRangeItems, StringTable.a(54954), true);
			bayesian.SetWtpGroup(wtpSummary);
			// Each group was attached through its Set method, which stores the group and adds the
			// child link. The branch becomes reachable from the criteria node only at this point.
			criteriaNode.SetBayesian(bayesian);
		}
		// The criteria node already points at root through its constructor; this adds the child
		// link that tree-wide reset and TakeNextValue follow.
		root.SetCriteriaNode(criteriaNode);
		return root;
	}
}
