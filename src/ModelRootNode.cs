/*
 * Root of the model tree; it holds the criteria node both as a field and as a child and exposes it
 * for property browsing.
 */
using System.ComponentModel;

public class ModelRootNode : DesignNode2
{
	public CriteriaNode CriteriaNode;
	public ModelRootNode(DesignNode2 parent) : base(parent)
	{
	}
	public void SetCriteriaNode(CriteriaNode node)
	{
		CriteriaNode = node;
		AddChild(node);
	}
	[Category(""), Description("Multinomial logit model")]
	public CriteriaNode Criteria => CriteriaNode;
}
