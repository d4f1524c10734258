/*
 * Packs several FactorLevel columns into one code per design row. It then reorders Factor by these
 * codes and reports whether the number of distinct codes equals Factor.ValueCount.
 */
using System;
using System.Collections.Generic;

internal class CoverageChecker
{
	private Ngene.Attribute factor;

	private List<FactorLevel> levels = new List<FactorLevel>();

	public Ngene.Attribute Factor
	{
		get
		{
			return factor;
		}
		set
		{
			factor = value;
		}
	}

	public List<FactorLevel> Levels
	{
		get
		{
			return this.levels;
		}
		set
		{
			this.levels = value;
		}
	}

	public bool IsComplete(DesignMatrix matrix)
	{
		List<int> codes = new List<int>();
		Dictionary<int, int> distinct = new Dictionary<int, int>();
		for (int row = 0; row < matrix.Space.Depth; row++)
		{
			int code = 0;
			int weight = 1;
			// The last level is least significant: with LevelCounts [2,3] and values [1,2], the
			// code is 2 + 3·1 = 5.
			for (int level = this.Levels.Count - 1; level >= 0; level--)
			{
				int value = this.Levels[level].Entry.Members[row];
				code += weight * value;
				weight *= this.Levels[level].LevelCount;
			}
			codes.Add(code);
			if (!distinct.ContainsKey(code))
			{
				distinct.Add(code, 0);
			}
		}
		// The reorder and MarkChanged happen even when the check then returns false.
		this.Factor.ReorderBy(matrix, codes);
		matrix.MarkChanged();
		return distinct.Count == this.Factor.ValueCount;
	}
}
