/*
 * Keyed list of integers with an active flag. Sorting uses Key alone.
 */
using System;
using System.Collections.Generic;

internal class OrderedEntry : System.IComparable
{
	private int key;

	private List<int> members;

	private bool isActive;

	public int Key
	{
		get
		{
			return this.key;
		}
		set
		{
			this.key = value;
		}
	}

	public List<int> Members
	{
		get
		{
			return this.members;
		}
		set
		{
			this.members = value;
		}
	}

	public bool IsActive
	{
		get
		{
			return this.isActive;
		}
		set
		{
			this.isActive = value;
		}
	}

	/// <summary>
	/// Orders by ascending Key. Comparing with an object that is not an OrderedEntry throws at the
	/// cast.
	/// </summary>
	public int CompareTo(object obj)
	{
		return this.Key.CompareTo(((OrderedEntry)obj).Key);
	}
}
