/*
 * Plain holder pairing a level count with the OrderedEntry whose Members CoverageChecker reads row
 * by row, plus a list of entries and the CoverageChecker it belongs to.
 */
using System.Collections.Generic;

internal class FactorLevel
{
	private int levelCount;

	private OrderedEntry entry;

	private List<OrderedEntry> entries = new List<OrderedEntry>();

	private CoverageChecker group;

	public int LevelCount
	{
		get
		{
			return this.levelCount;
		}
		set
		{
			this.levelCount = value;
		}
	}

	public OrderedEntry Entry
	{
		get
		{
			return this.entry;
		}
		set
		{
			this.entry = value;
		}
	}

	public List<OrderedEntry> Entries
	{
		get
		{
			return this.entries;
		}
		set
		{
			this.entries = value;
		}
	}

	public CoverageChecker Group
	{
		get
		{
			return this.group;
		}
		set
		{
			this.group = value;
		}
	}
}
