/*
 * Base for nodes in a tree where a result raised anywhere climbs to the parentless root. The root
 * resets every node top-down before notifying listeners, and pending values are pulled back out
 * depth-first.
 */
using System.Collections.Generic;

public class DesignNode2
{
	protected List<DesignNode2> Children;
	protected DesignNode2 Parent;
	public object PendingValue;
	public AnnotationData Annotation;
	public event ResultHandler ResultProduced;
	public DesignNode2(DesignNode2 parent)
	{
		Children = new List<DesignNode2>();
		Parent = parent;
	}
	public void AddChild(DesignNode2 child)
	{
		Children.Add(child);
	}
	protected void RaiseResult()
	{
		if (Parent == null)
		{
			InitializeTree();
			if (ResultProduced != null)
			{
				ResultProduced(this);
			}
		}
		else
		{
			Parent.RaiseResult();
		}
	}
	protected void InitializeTree()
	{
		OnInitialize();
		foreach (DesignNode2 child in Children)
		{
			child.InitializeTree();
		}
	}
	protected virtual void OnInitialize()
	{
	}
	/// <summary>
	/// Returns and clears this node's pending value if it has one. Otherwise it returns the first
	/// non-null value found among the children in order, or null when nothing is pending.
	/// </summary>
	public object TakeNextValue()
	{
		if (PendingValue != null)
		{
			object result = PendingValue;
			PendingValue = null;
			return result;
		}
		foreach (DesignNode2 child in Children)
		{
			object obj = child.TakeNextValue();
			if (obj != null)
			{
				return obj;
			}
		}
		return null;
	}
}
