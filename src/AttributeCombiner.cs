/*
 * Builds choice situations for a design and steps through them. BuildWith decrypts a file under
 * the application folder and loads one or more CoveringArrayBuilder objects into items; Mode
 * decides how many. g then matches the builders' candidate orders against the generator's depth. h
 * applies a working candidate in each builder and fills combinations with every mix of candidate
 * indices, which q walks row by row, guided by ei_, ej_ and ek_. GenerateCandidates separately
 * works out level shifts for the non-base alternatives, and Apply uses such shifts to derive their
 * attributes from alternative 0. g, h, q and Apply all assume BuildWith has already succeeded.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Crypto;

public class AttributeCombiner
{
	/// <summary>
	/// The type of staggering for the attributes
	/// </summary>
	private int mode = 1;

	/// <summary>
	///List of choice situations
	/// </summary>
	protected List<CoveringArrayBuilder> items;

	/// <summary>
	/// These are the values BuildWith handles for Mode: 1, 2 and 3 each have their own branch, and
	/// any other value, including ModeFour, makes BuildWith throw.
	/// </summary>
	public const int ModeOne = 1;

	public const int ModeTwo = 2;

	public const int ModeThree = 3;

	public const int ModeFour = 4;

	/// <summary>
	/// Index into combinations of the row last applied by q. It starts at 0, and h does not reset
	/// it.
	/// </summary>
	private int position;

	/// <summary>
	/// Filled by h: one row for each mix of candidate indices, with one column per builder in
	/// items, in the same order as items.
	/// </summary>
	public List<List<int>> combinations = new List<List<int>>();

	private int repeat;

	/// <summary>
	/// Indicates the stagger to be used when generating choice situations
	/// </summary>
	public int Mode
	{
		get
		{
			return this.mode;
		}
		set
		{
			this.mode = value;
		}
	}

	public int Step
	{
		get
		{
			return 1;
		}
	}

	public int Repeat
	{
		get
		{
			return this.repeat;
		}
		set
		{
			this.repeat = value;
		}
	}

	/// <summary>
	/// Indicates if all choice situations have alternatives inserted on them or if there are any choice situation that is empty.
	/// </summary>
	/// <returns>True if there is no empty choice situations</returns>
	public bool a()
	{
		// items stays null until a BuildWith call gets past its first stream load.
		if (this.items == null)
		{
			return false;
		}
		foreach (CoveringArrayBuilder item in this.items)
		{
			if (item.CandidateCount < 1)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Getter for the list of choice situations
	/// </summary>
	/// <returns>the list of choice situations</returns>
	public List<CoveringArrayBuilder> b()
	{
		return this.items;
	}

	/// <summary>
	/// Initialize the choice situations in the design with alternatives
	/// </summary>
	/// <param name="generator">the design generator holding the alternatives</param>
	/// <returns>true on success</returns>
	public bool c(DesignGenerator generator)
	{
		// Passes firstOnly as false, so the Mode value alone picks the layout.
		return this.BuildWith(generator, false);
	}

	/// <summary>
	/// Initialize the choice situations in the design with alternatives
	/// </summary>
	/// <param name="generator">the design generator holding the alternatives</param>
	/// <param name="firstOnly">if true then the alternatives are inserted on the first choice situations</param>
	/// <returns>true on success</returns>
	public bool BuildWith(DesignGenerator generator, bool firstOnly)
	{
		// Decrypting once up front means an unreadable file returns false before items is
		// replaced, so the previous list survives that failure.
		Stream stream = LoadEncryptedStream();
		if (stream == null)
		{
			return false;
		}
		// From here on, any failure returns false with items only partly filled, holding the
		// builders loaded before the failure.
		this.items = new List<CoveringArrayBuilder>();
		// firstOnly overrides Mode: it loads a single builder with argument 1 and does not set the
		// orthogonal flag.
		if (firstOnly)
		{
			CoveringArrayBuilder builder = new CoveringArrayBuilder(1);
			MemoryStream source = LoadEncryptedStream();
			if (source == null)
			{
				return false;
			}
			if (!builder.LoadFromXml(source, generator, 1))
			{
				return false;
			}
			this.items.Add(builder);
			source.Close();
		}
		else if (this.mode == 1)
		{
			// Mode 1 loads a single builder, with -1 passed to both the constructor and
			// LoadFromXml.
			CoveringArrayBuilder builder = new CoveringArrayBuilder(-1);
			MemoryStream source = LoadEncryptedStream();
			if (source == null)
			{
				return false;
			}
			if (!builder.LoadFromXml(source, generator, -1))
			{
				return false;
			}
			this.items.Add(builder);
			source.Close();
		}
		else if (this.mode == 3)
		{
			// Mode 3 loads one builder per alternative, numbered from 1, so items[k] holds builder
			// k+1; with 3 alternatives that gives builders 1, 2 and 3.
			for (int i = 1; i <= generator.AlternativeCount; i++)
			{
				CoveringArrayBuilder builder = new CoveringArrayBuilder(i);
				// Each builder gets its own freshly decrypted stream, rewound to position 0.
				MemoryStream source = LoadEncryptedStream();
				if (source == null)
				{
					return false;
				}
				if (!builder.LoadFromXml(source, generator, i))
				{
					return false;
				}
				this.items.Add(builder);
				source.Close();
			}
		}
		else if (this.mode == 2)
		{
			CoveringArrayBuilder builder = new CoveringArrayBuilder(1);
			MemoryStream source = LoadEncryptedStream();
			if (source == null)
			{
				return false;
			}
			// The flag is set before loading; in mode 2, h also calls BuildArrays on this single
			// builder before applying candidates.
			builder.IsOrthogonal = true;
			if (!builder.LoadFromXml(source, generator, 1))
			{
				return false;
			}
			this.items.Add(builder);
			source.Close();
		}
		else
		{
			// Reached for ModeFour and for any other unhandled Mode value.
			throw new ConfigurationException(StringTable.a(38249));
		}
		return true;
	}

	protected MemoryStream LoadEncryptedStream()
	{
		// Path is the application startup folder, then a subfolder, then a file name, all joined
		// with the platform's directory separator.
		string path = Application.StartupPath + Path.DirectorySeparatorChar + StringTable.a(53345) + Path.DirectorySeparatorChar + StringTable.a(38310);
		try
		{
			CryptoProgressCallBack callback = OnProgress;
			// Decrypts the whole file into memory with a key from StringTable; the progress
			// callback does nothing.
			MemoryStream memoryStream = CryptoHelp.DecryptFileToStream(path, StringTable.a(38335), callback);
			// Rewinds so that LoadFromXml reads from the first byte.
			memoryStream.Position = 0L;
			return memoryStream;
		}
		catch (UnauthorizedAccessException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (ArgumentException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (DirectoryNotFoundException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (PathTooLongException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (IOException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (System.Security.SecurityException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (NotSupportedException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (ObjectDisposedException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		catch (CryptoHelpException)
		{
			Ngene.Error.Report(StringTable.a(38322) + path + StringTable.a(26256));
		}
		return null;
	}

	/// <summary>
	/// Empty body; it exists only to satisfy the CryptoProgressCallBack signature that decryption
	/// needs.
	/// </summary>
	private static void OnProgress(int min, int max, int value)
	{
	}

	/// <summary>
	/// Finds the order shared by all choice situations and updates the generator's depth with it
	/// </summary>
	/// <param name="generator">the design generator</param>
	/// <param name="optimizer">the running optimizer</param>
	/// <param name="depthChanged">true then the depth changed</param>
	/// <param name="doubled">true if the depth was doubled</param>
	/// <param name="depth">the resulting depth</param>
	public void g(DesignGenerator generator, OptimizerBase optimizer, out bool depthChanged, out bool doubled, out int depth)
	{
		// items must be non-null here. With no builders there is nothing to match, so the outputs
		// just echo the current depth.
		if (this.items.Count == 0)
		{
			depthChanged = false;
			depth = generator.Depth;
			doubled = false;
			return;
		}
		List<List<int>> orderSets = new List<List<int>>();
		foreach (CoveringArrayBuilder item in this.items)
		{
			// An empty builder aborts the whole method before any filtering, so no builder is
			// changed.
			if (item.CandidateCount == 0)
			{
				depthChanged = false;
				depth = generator.Depth;
				doubled = false;
				return;
			}
			// Distinct orders of this builder, kept in the order the candidates first show them.
			List<int> orders = new List<int>();
			foreach (Candidate2 candidate in item.candidates)
			{
				if (!orders.Contains(candidate.Order))
				{
					orders.Add(candidate.Order);
				}
			}
			orderSets.Add(orders);
		}
		List<int> common = new List<int>();
		for (int i = 0; i < orderSets.Count; i++)
		{
			if (i == 0)
			{
				common = new List<int>(orderSets[i]);
				continue;
			}
			// Intersects the lists, starting from the first builder's list. A snapshot is iterated
			// because removing from common while enumerating it would throw. Example: [2,4,3] and
			// [3,2] give [2,3].
			List<int> snapshot = new List<int>(common);
			foreach (int order in snapshot)
			{
				if (!orderSets[i].Contains(order))
				{
					common.Remove(order);
				}
			}
		}
		depth = generator.Depth;
		depthChanged = false;
		doubled = false;
		// With no shared order, every builder is filtered by int.MaxValue and the depth is left as
		// it was.
		if (common.Count == 0)
		{
			{
				foreach (CoveringArrayBuilder item in this.items)
				{
					item.FilterByOrder(int.MaxValue);
				}
				return;
			}
		}
		// first is the first shared order in the first builder's candidate order, which is not
		// necessarily the smallest; for the example above it is 2.
		int first = common[0];
		foreach (CoveringArrayBuilder item in this.items)
		{
			item.FilterByOrder(first);
		}
		// Depth is only ever raised here, never lowered, and the out parameter depth receives the
		// raised value.
		if (first > generator.Depth)
		{
			generator.Depth = first;
			depthChanged = true;
			depth = first;
		}
		// A fixed generator doubles the depth after any raise, and every builder expands its
		// segments. depthChanged reports only the raise: with Depth 4, first 6 and a fixed
		// generator, generator.Depth ends at 12 while depth reports 6.
		if (generator.IsFixed)
		{
			generator.Depth *= 2;
			doubled = true;
			foreach (CoveringArrayBuilder item in this.items)
			{
				item.ExpandSegments();
			}
		}
		else
		{
			doubled = false;
		}
	}

	/// <summary>
	/// Applies the first candidate of each choice situation and builds all combinations of candidate indices
	/// </summary>
	/// <param name="matrix">the design matrix</param>
	/// <returns>false if a choice situation could not be applied</returns>
	public bool h(DesignMatrix matrix)
	{
		// In mode 2 the orthogonal arrays are built on items[0] before any candidate is tried.
		if (this.mode == 2)
		{
			this.items[0].BuildArrays(matrix);
		}
		List<int> counts = new List<int>();
		foreach (CoveringArrayBuilder item in this.items)
		{
			bool applied = false;
			// Tries candidates in index order and stops calling ApplyCandidate once one succeeds.
			// If a builder has no candidates, or none of them applies, h returns false; builders
			// earlier in the list stay applied and combinations is left unchanged.
			for (int i = 0; i < item.CandidateCount; i++)
			{
				if (!applied)
				{
					applied = item.ApplyCandidate(matrix, i);
				}
			}
			if (!applied)
			{
				return false;
			}
			counts.Add(item.CandidateCount);
		}
		// The candidate counts decide the table size: counts [2,3] give 6 rows.
		this.combinations = this.BuildIndexTable(counts);
		return true;
	}

	/// <summary>
	/// Enumerates every mixed-radix index tuple, with the last column changing fastest. Sizes [2,3]
	/// give [0,0],[0,1],[0,2],[1,0],[1,1],[1,2]. Any zero size gives no rows, and an empty list
	/// gives one empty row.
	/// </summary>
	private List<List<int>> BuildIndexTable(List<int> sizes)
	{
		long total = 1L;
		foreach (int size in sizes)
		{
			total *= size;
		}
		int[,] table = new int[total, sizes.Count];
		int period = 1;
		for (int column = sizes.Count - 1; column >= 0; column--)
		{
			// A column's value advances once every period rows and wraps at its size; period is
			// multiplied by that size before moving one column left.
			int counter = 1;
			int value = 0;
			for (int row = 0; row < total; row++)
			{
				table[row, column] = value;
				counter++;
				if (counter > period)
				{
					value++;
					counter = 1;
					if (value >= sizes[column])
					{
						value = 0;
					}
				}
			}
			period *= sizes[column];
		}
		List<List<int>> result = new List<List<int>>();
		for (int row = 0; row < total; row++)
		{
			List<int> entry = new List<int>();
			for (int column = 0; column < sizes.Count; column++)
			{
				entry.Add(table[row, column]);
			}
			result.Add(entry);
		}
		return result;
	}

	public bool Apply(DesignMatrix matrix, int index, List<List<int>> shifts)
	{
		// Reruns h first, so candidates are reapplied and combinations is rebuilt before any
		// shifting.
		if (!this.h(matrix))
		{
			return false;
		}
		// Alternative 0 is the base. Its attributes are read but never shifted.
		List<Ngene.Attribute> baseAttributes = matrix.Space.Alternatives[0].dnt;
		if (matrix.Space.AlternativeCount >= 2)
		{
			for (int i = 1; i < matrix.Space.AlternativeCount; i++)
			{
				Ngene.Alternative alternative = matrix.Space.Alternatives[i];
				List<int> offsets = shifts[i];
				int position = 0;
				// Pairs attributes by position with the base. shifts[i][position] is the level
				// offset, which matches the rows SelectRow builds. Each alternative must have no
				// more attributes than the base.
				foreach (Ngene.Attribute item in alternative.dnt)
				{
					Ngene.Attribute attribute = baseAttributes[position];
					int shift = offsets[position];
					item.ShiftFrom(matrix, attribute, shift);
					position++;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// For each attribute of alternative 0, it finds shift vectors (one entry per alternative, with
	/// the first fixed at 0) that maximise the number of alternative pairs at different levels. It
	/// returns every acceptable mix. approximate turns true when some attribute has no vector
	/// reaching the CountTerms target.
	/// </summary>
	public List<List<List<int>>> GenerateCandidates(DesignGenerator generator, out bool approximate)
	{
		List<List<List<int>>> result = new List<List<List<int>>>();
		approximate = false;
		int otherCount = generator.AlternativeCount - 1;
		// With one alternative there is nothing to shift, so the result is empty and approximate
		// stays false.
		if (otherCount == 0)
		{
			return result;
		}
		List<Ngene.Attribute> baseAttributes = generator.Alternatives[0].dnt;
		List<List<List<int>>> options = new List<List<List<int>>>();
		foreach (Ngene.Attribute item in baseAttributes)
		{
			int levels = item.ValueCount;
			// CountTerms throws for an attribute with fewer than 2 levels, so the whole call
			// throws.
			int target = CountTerms(levels, generator.AlternativeCount);
			// Gives levels^otherCount vectors, each starting with 0; for 3 levels and 3
			// alternatives that is 9 vectors of length 3.
			List<List<int>> all = this.EnumerateCombinations(otherCount, levels);
			List<List<int>> exact = new List<List<int>>();
			int alternatives = generator.AlternativeCount;
			int rowIndex = 0;
			int best = 0;
			List<List<int>> bestRows = new List<List<int>>();
			List<List<int>> sample = new List<List<int>>();
			foreach (List<int> row in all)
			{
				// Counts unordered alternative pairs whose shifts differ: [0,1,1] gives 2, and
				// [0,1,2] gives 3, which is CountTerms(3,3).
				int differing = 0;
				for (int i = 0; i < alternatives - 1; i++)
				{
					for (int j = i + 1; j < alternatives; j++)
					{
						int first = row[i];
						int second = row[j];
						if (first != second)
						{
							differing++;
						}
					}
				}
				if (differing == target)
				{
					exact.Add(row);
				}
				else if (differing > best)
				{
					bestRows.Clear();
					bestRows.Add(all[rowIndex]);
					best = differing;
				}
				else if (differing == best)
				{
					bestRows.Add(all[rowIndex]);
				}
				rowIndex++;
			}
			if (exact.Count != 0)
			{
				// Each attribute keeps at most 10 vectors. Above that, 10 are drawn at random
				// without replacement, so repeated calls can return different candidates.
				if (exact.Count <= 10)
				{
					options.Add(exact);
				}
				else
				{
					Random random = new Random();
					int pick = 0;
					for (int k = 0; k < 10; k++)
					{
						pick = random.Next(exact.Count);
						sample.Add(exact[pick]);
						exact.RemoveAt(pick);
					}
					options.Add(sample);
				}
			}
			else
			{
				approximate = true;
				if (bestRows.Count <= 10)
				{
					options.Add(bestRows);
					continue;
				}
				Random random = new Random();
				int pick = 0;
				for (int k = 0; k < 10; k++)
				{
					pick = random.Next(bestRows.Count);
					sample.Add(bestRows[pick]);
					bestRows.RemoveAt(pick);
				}
				options.Add(sample);
			}
		}
		// Takes every mix of one vector per attribute, so the count is the product of the option
		// list sizes, which can reach 10 to the power of the attribute count.
		foreach (List<int> indices in this.Transpose(options))
		{
			List<List<int>> rows = this.SelectRow(options, indices, generator.AlternativeCount);
			// Drops mixes in which a non-base alternative gets all-zero shifts, or two
			// alternatives get identical shifts.
			if (this.AreRowsDistinct(rows, generator))
			{
				result.Add(rows);
			}
		}
		return result;
	}

	private bool AreRowsDistinct(List<List<int>> rows, DesignGenerator generator)
	{
		Dictionary<string, int> seen = new Dictionary<string, int>();
		// Starts at 1 because row 0, the base, is all zeros by construction. Each row is turned
		// into a text key with a StringTable separator, and the dictionary detects repeated keys.
		for (int i = 1; i < generator.AlternativeCount; i++)
		{
			List<int> row = rows[i];
			string key = "";
			bool nonZero = false;
			foreach (int value in row)
			{
				if (value != 0)
				{
					nonZero = true;
				}
				key = key + value.ToString() + StringTable.a(18547);
			}
			if (!nonZero)
			{
				return false;
			}
			if (seen.ContainsKey(key))
			{
				return false;
			}
			seen.Add(key, 0);
		}
		return true;
	}

	/// <summary>
	/// Uses the same mixed-radix enumeration as BuildIndexTable, over the lengths of the option
	/// lists; each row picks one index into each attribute's list.
	/// </summary>
	protected List<List<int>> Transpose(List<List<List<int>>> options)
	{
		List<List<int>> result = new List<List<int>>();
		long total = 1L;
		int columns = options.Count;
		foreach (List<List<int>> option in options)
		{
			int count = option.Count;
			total *= count;
		}
		int[,] table = new int[total, columns];
		int period = 1;
		for (int column = columns - 1; column >= 0; column--)
		{
			int counter = 1;
			List<List<int>> option = options[column];
			int value = 0;
			for (long row = 0L; row < total; row++)
			{
				table[row, column] = value;
				counter++;
				if (counter > period)
				{
					value++;
					counter = 1;
					if (value >= option.Count)
					{
						value = 0;
					}
				}
			}
			period *= option.Count;
		}
		for (int row = 0; row < total; row++)
		{
			List<int> entry = new List<int>();
			for (int column = 0; column < columns; column++)
			{
				entry.Add(table[row, column]);
			}
			result.Add(entry);
		}
		return result;
	}

	/// <summary>
	/// Picks option[index] for each attribute, then regroups so that result[i][a] is the shift of
	/// alternative i on attribute a. Vectors [0,1,2] and [0,2,1] give [0,0], [1,2] and [2,1]. count
	/// must not exceed the vector length.
	/// </summary>
	protected List<List<int>> SelectRow(List<List<List<int>>> options, List<int> indices, int count)
	{
		List<List<int>> result = new List<List<int>>();
		List<List<int>> chosen = new List<List<int>>();
		int position = 0;
		foreach (List<List<int>> option in options)
		{
			int index = indices[position];
			List<int> selected = option[index];
			chosen.Add(selected);
			position++;
		}
		for (int i = 0; i < count; i++)
		{
			List<int> row = new List<int>();
			foreach (List<int> selected in chosen)
			{
				row.Add(selected[i]);
			}
			result.Add(row);
		}
		return result;
	}

	/// <summary>
	/// Gives levels^length rows of length+1 entries, with column 0 fixed at 0. length 2 and levels
	/// 2 give [0,0,0],[0,0,1],[0,1,0],[0,1,1].
	/// </summary>
	protected List<List<int>> EnumerateCombinations(int length, int levels)
	{
		long total = (long)Math.Pow(levels, length);
		int[,] table = new int[total, length + 1];
		for (int i = 0; i < total; i++)
		{
			table[i, 0] = 0;
		}
		int period = 1;
		for (int column = length; column >= 1; column--)
		{
			int counter = 1;
			int value = 0;
			for (int row = 0; row < total; row++)
			{
				table[row, column] = value;
				counter++;
				if (counter > period)
				{
					value++;
					counter = 1;
					if (value >= levels)
					{
						value = 0;
					}
				}
			}
			period *= levels;
		}
		List<List<int>> result = new List<List<int>>();
		for (int row = 0; row < total; row++)
		{
			List<int> entry = new List<int>();
			for (int column = 0; column < length + 1; column++)
			{
				entry.Add(table[row, column]);
			}
			result.Add(entry);
		}
		return result;
	}

	/// <summary>
	/// Largest number of unequal pairs among alternatives values spread over levels values.
	/// </summary>
	public static int CountTerms(int levels, int alternatives)
	{
		if (levels < 2)
		{
			throw new ConfigurationException(StringTable.a(38369));
		}
		if (levels == 2)
		{
			// For two levels the result is floor(J²/4): 3 alternatives give 2, and 4 give 4.
			if (alternatives % 2 == 0)
			{
				return alternatives * alternatives / 4;
			}
			return (alternatives * alternatives - 1) / 4;
		}
		// When there are at least as many levels as alternatives, every pair can differ: 3
		// alternatives give 3.
		if (levels >= alternatives)
		{
			return alternatives * (alternatives - 1) / 2;
		}
		int remainder = -1;
		int quotient = -1;
		// Finds r in 0..levels-1 that makes alternatives − r a multiple of levels, with q the
		// quotient. The most even spread puts q+1 alternatives on r levels and q on the rest, so
		// the sum of squares is levels·q² + 2qr + r.
		for (int i = 0; i < levels; i++)
		{
			double exact = (double)(alternatives - i) / levels;
			double rounded = Math.Round(exact);
			if (exact == rounded)
			{
				remainder = i;
				quotient = Convert.ToInt32(rounded);
				break;
			}
		}
		if (quotient == -1 || remainder == -1)
		{
			throw new ConfigurationException(StringTable.a(37931));
		}
		// Subtracts equal pairs from all pairs. For 3 levels and 5 alternatives, r=2 and q=1, so
		// (25 − 9)/2 = 8.
		return (alternatives * alternatives - (levels * quotient * quotient + 2 * quotient * remainder + remainder)) / 2;
	}

	/// <summary>
	/// Indicates if there are more rows left from the orthogonal array index permutations
	/// </summary>
	public bool ei_
	{
		get
		{
			// True while a row after position remains; with zero or one rows it is false from the
			// start.
			if (this.position < this.combinations.Count - 1)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Finds the next row in the orthogonal array index permutation to base the nextchoice situations on.
	/// </summary>
	/// <param name="matrix">The design matrix</param>
	/// <returns>true if there are no errrors</returns>
	public bool q(DesignMatrix matrix)
	{
		// Callers must check ei_ first, or indexing throws. Stops at the first failing
		// builder, leaving earlier builders already applied.
		this.position++;
		// position is incremented before indexing, so q never applies row 0.
		List<int> row = this.combinations[this.position];
		for (int i = 0; i < row.Count; i++)
		{
			CoveringArrayBuilder item = this.items[i];
			int index = row[i];
			if (!item.ApplyCandidate(matrix, index))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Getter for the current permutation index
	/// </summary>
	public int ej_
	{
		get
		{
			// One-based number of the current row: 1 before any q call, 2 after the first.
			return this.position + 1;
		}
	}

	/// <summary>
	/// The number of permutations
	/// </summary>
	public int ek_
	{
		get
		{
			return this.combinations.Count;
		}
	}

	public bool Enabled = true;
}
