/*
 * Pairs a list of graph points with a label and a range flag; the list is held by reference, not
 * copied.
 */
using System.Collections.Generic;
using Ngene;

public class GraphSource
{
	public List<GraphItem> Items;
	public bool IsRange;
	public string Label;
	public GraphSource(List<GraphItem> items, string label)
	{
		Items = items;
		Label = label;
	}
	public GraphSource(List<GraphItem> items, string label, bool isRange)
	{
		Items = items;
		Label = label;
		IsRange = isRange;
	}
}
