/*
 * Loads candidate layouts from XML, binds each one's numbered entries to design attributes,
 * applies a chosen layout to a design matrix, and runs local searches that keep a change only when
 * the evaluated candidate beats a supplied best. CoveringArrayBuilder owns the candidate list and
 * the working state (segments, checkers, levels, arrays) that ApplyCandidate sets and that
 * ImproveOnce, ExploreCombinations and ApplyMask then use. When IsOrthogonal is set, BuildArrays
 * must run before ApplyArray, because ApplyArray reads the random permutation arrays it builds.
 * The Sampler classes produce value lists for draws: a base with defaults, buffer-backed samplers,
 * a composite that keeps two samplers' read positions in step, a full factorial node-index
 * assignment over priors, and a stratified shuffled uniform generator.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Xml;
using Ngene;
using System.IO;
using Attribute = Ngene.Attribute;

/// <summary>
/// Holds the loaded candidates and the state of the candidate that was applied last. ImproveOnce
/// and ExploreCombinations read the levels list set by ApplyCandidate, so ApplyCandidate must
/// succeed before either is called.
/// </summary>
public class CoveringArrayBuilder
{
    /// <summary>
    /// -1 selects every attribute of the generator. Any other value is read as a 1-based
    /// alternative number in GetAttributes.
    /// </summary>
    protected int Level;
    /// <summary>
    /// After LoadFromXml this list is sorted ascending by Order, so index 0 holds the lowest order.
    /// </summary>
    internal List<Candidate2> candidates;
    /// <summary>
    /// These three fields refer to the applied candidate's own lists, not to copies. Entry swaps
    /// made by ImproveOnce therefore change the FactorLevel objects held by that candidate.
    /// </summary>
    private List<OrderedEntry> segments;
    private List<CoverageChecker> checkers;
    private List<FactorLevel> levels;
    /// <summary>
    /// Holds one rows-by-depth permutation array per RowCount, built by BuildArrays and indexed by
    /// ApplyArray.
    /// </summary>
    private List<int[,]> arrays;
    public int Trials;
    /// <summary>
    /// Gives the number of arrays to build and try, but only when IsOrthogonal is true.
    /// </summary>
    private int arrayCount = 100;
    private bool orthogonal;

    public int RowCount
    {
        // Without orthogonal arrays there is a single fixed arrangement, so the search loops run
        // once per trial. The setter stores its value either way, so it takes effect if
        // IsOrthogonal is switched on later.
        get
        {
            if (!IsOrthogonal) return 1;
            else return arrayCount;
        }
        set { arrayCount = value; }
    }

    public bool IsOrthogonal
    {
        get { return orthogonal; }
        set { orthogonal = value; }
    }
    public int CandidateCount
    {
        get { return candidates.Count; }
    }

	public CoveringArrayBuilder(int level)
	{
		this.Level = level;
  	}

	/// <summary>
	/// Returns the Order of the first candidate, which after sorting is the smallest. Returns 0
	/// when nothing was loaded or LoadFromXml has not run yet.
	/// </summary>
	public int FirstOrder()
	{
		if (this.candidates == null || this.candidates.Count < 1)
			return 0;

		return this.candidates[0].Order;
	}

	/// <summary>
	/// Replaces the candidate list with the candidates parsed from the stream, then sorts them and
	/// indexes their segments. The order argument is not read here. A ConfigurationException raised
	/// while parsing is not caught and reaches the caller. Only an XmlException is turned into a
	/// reported error and a false result.
	/// </summary>
	public bool LoadFromXml(MemoryStream stream, DesignGenerator generator, int order)
	{
		this.candidates = new List<Candidate2>();
		List<Attribute> attributes = this.GetAttributes(generator);

		try
		{
            XmlTextReader reader = new XmlTextReader(stream);
            // With a null resolver the reader fetches no external resources that the document
            // refers to.
            reader.XmlResolver = null;

			reader.Read();
			// MoveToContent skips the declaration, comments and whitespace and stops on the root
			// element, whose name is checked next.
			reader.MoveToContent();

			if (reader.Name != StringTable.a(37989))
				throw new ConfigurationException(StringTable.a(38007) + reader.LineNumber.ToString() + StringTable.a(38021) + reader.LinePosition.ToString());

			// Moves inside the root so the loop starts at the first candidate element.
			reader.Read();

			while (reader.MoveToContent() != XmlNodeType.None)
			{
				// The closing root tag ends the loop normally. Any other element name at this
				// level is rejected with its line and column.
				if (reader.NodeType == XmlNodeType.EndElement && reader.Name == StringTable.a(37989))
					break;

				if (reader.Name != StringTable.a(38040))
					throw new ConfigurationException(StringTable.a(38123) + reader.LineNumber.ToString() + StringTable.a(38021) + reader.LinePosition.ToString());

				Candidate2 candidate = new Candidate2();

				// A candidate whose ReadXml returns false is dropped without an error. This
				// happens when its order is below the generator depth or an attribute has no entry
				// with a matching key.
				if (candidate.ReadXml(reader, generator, attributes))
					this.candidates.Add(candidate);

				// ReadXml leaves the reader on the candidate's end tag. This Read steps past it to
				// the next sibling.
				reader.Read();
			}
		}
		catch (XmlException)
		{
			// Candidates added before the failure stay in the list, but they are left unsorted and
			// unindexed.
			Error.Report(StringTable.a(37668));
			return false;
		}

		// Sorting uses Candidate2.CompareTo, which compares by Order ascending. List.Sort is not
		// stable, so candidates with equal Order may change places.
		this.candidates.Sort();

		// Indexing must come after ReadXml, because it reads the Links built by ResolveLinks.
		foreach (Candidate2 candidate in this.candidates)
			candidate.IndexSegments();

		return true;
	}

	/// <summary>
	/// Raises the matrix space depth to the lowest candidate order when that order is larger. For
	/// example, with depth 3 and a first Order of 5, the depth becomes 5, changed is true and depth
	/// reports 5. Otherwise the outputs stay false and 0. The same matrix object is returned.
	/// </summary>
	public DesignMatrix UpdateMaxValue(DesignMatrix matrix, OptimizerBase optimizer, out bool changed, out int depth)
	{
		changed = false;
		depth = 0;

		if (this.candidates.Count > 0)
		{
			Candidate2 first = this.candidates[0];
			if (first.Order > matrix.Space.Depth)
			{
                matrix.Space.Depth = first.Order;
                changed = true;
                depth = first.Order;
			}
		}

		return matrix;
	}

	/// <summary>
	/// Keeps only the candidates whose Order equals the given value and preserves their sorted
	/// order. If none match, the list becomes empty and FirstOrder then returns 0.
	/// </summary>
	public void FilterByOrder(int order)
	{
		List<Candidate2> filtered = new List<Candidate2>();
		foreach (Candidate2 candidate in this.candidates)
			if (candidate.Order == order)
				filtered.Add(candidate);

		this.candidates = filtered;
	}

	/// <summary>
	/// Makes the candidate at index the working candidate and lays its arrangement onto the matrix.
	/// A negative index is not caught by the first check and fails in the list indexer. The working
	/// fields are replaced before the checks run, so they stay switched even when false is
	/// returned.
	/// </summary>
	public bool ApplyCandidate(DesignMatrix matrix, int index)
    {
		if (index >= this.CandidateCount)
			throw new ConfigurationException(StringTable.a(37662));

        Candidate2 candidate = this.candidates[index];

        this.GetAttributes(matrix.Space);
        this.segments = candidate.Segments;
        this.checkers = candidate.Branches;
        this.levels = candidate.Links;

        // Every checker must accept the matrix. The first one that does not ends the call before
        // any array is applied.
        foreach (CoverageChecker checker in this.checkers)
			if (!checker.IsComplete(matrix))
				return false;

		// Array 0 is the default arrangement. Later searches restore it after each level they try.
		this.ApplyArray(matrix, 0);

		return true;
	}

	/// <summary>
	/// A Level of 1 reads Alternatives[0]. Any value other than -1 is used as a 1-based index.
	/// </summary>
	public List<Attribute> GetAttributes(DesignGenerator generator)
	{
        List<Attribute> attributes;

        if (this.Level == -1)
            attributes = generator.Attributes;
        else
            attributes = generator.Alternatives[this.Level - 1].dnt;

		return attributes;
	}

	/// <summary>
	/// Runs one hill-climbing pass over all levels. For each level it tries every inactive entry
	/// combined with every array, evaluates the candidate, and afterwards restores the level's
	/// entry. At the end, the single best swap is committed only if it also beats bestCandidate.
	/// Returns true when a swap was committed.
	/// </summary>
	public bool ImproveOnce(DesignMatrix matrix, Candidate candidate, DesignMatrix bestMatrix, Candidate bestCandidate, CancelCheck cancel, DesignNode node)
    {
		FactorLevel bestLevel = null;
		OrderedEntry bestEntry = null;
		int bestArray = 0;
		Candidate best = null;

		bool first = true;

        foreach (FactorLevel level in this.levels)
		{
			// Saves the entry in use so the level can be put back once its alternatives have been
			// tried.
			OrderedEntry current = level.Entry;
			foreach (OrderedEntry entry in level.Entries)
			{
				// Active entries are already held by some level. Skipping them keeps one entry
				// from serving two levels, since levels with the same LevelCount share entry
				// objects.
				if (!entry.IsActive)
				{
					level.Entry = entry;
					// Array trials run only for an entry that the level's checker accepts on the
					// matrix.
					if (level.Group.IsComplete(matrix))
					{
						for (int arrayIndex = 0; arrayIndex < this.RowCount; arrayIndex++)
						{
							ApplyArray(matrix, arrayIndex);
							candidate.Evaluate(cancel);
							node.d();
							// The first trial only sets the baseline that later trials are
							// compared to. A swap is recorded only when a later trial beats that
							// baseline.
							if (first)
							{
								best = candidate.Clone();
								best.FindNodeByName(matrix.Space.Name);
								first = false;
							}
							else if (candidate.IsBetterThan(best, cancel))
							{
								best = candidate.Clone();
								best.FindNodeByName(matrix.Space.Name);
								bestLevel = level;
								bestEntry = entry;
								bestArray = arrayIndex;
							}
						}
					}
				}
			}
			// Puts back the saved entry, lets its checker see the matrix again, and reapplies
			// array 0, so each level is tried from the same starting arrangement.
			level.Entry = current;
			level.Group.IsComplete(matrix);
			ApplyArray(matrix, 0);
		}

		// bestLevel is set only together with best, so a null best never reaches the IsBetterThan
		// call.
		if (bestLevel != null && bestEntry != null && best.IsBetterThan(bestCandidate, cancel))
		{
			// Moves the active flag from the entry being replaced to the new one, keeping the rule
			// that each entry is held by at most one level.
			bestLevel.Entry.IsActive = false;
			bestLevel.Entry = bestEntry;
			bestEntry.IsActive = true;
			bestLevel.Group.IsComplete(matrix);
			ApplyArray(matrix, bestArray);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Tries subsets of levels whose factors are reversed, combined with every array. It keeps the
	/// best arrangement if it beats bestCandidate and returns true in that case.
	/// </summary>
	public bool ExploreCombinations(DesignMatrix matrix, Candidate candidate, DesignMatrix bestMatrix, Candidate bestCandidate, CancelCheck cancel, DesignNode node)
	{
		int levelCount = this.levels.Count;
		int combinationCount;

		bool exhaustive = true;
		// 14 levels give 2^14 = 16384 masks. Beyond that, enumeration would grow too large, so a
		// fixed sample of random masks is used instead.
		if (levelCount <= 14) // Limit to 2^14 starting designs
		{
			exhaustive = true;
			combinationCount = (int)Math.Pow(2.0, levelCount);
		}
		else
		{
			exhaustive = false;
			// With more than 14 levels, 10000 masks are drawn at random, so repeats and unvisited
			// subsets are possible.
			combinationCount = 10000;
		}

		bool[,] masks = new bool[combinationCount, levelCount];

		if (exhaustive)
		{
			// Builds a binary count with the last column changing fastest. For 2 levels, column 1
			// (block 1) reads T,F,T,F and column 0 (block 2) reads T,T,F,F. The rows are then TT,
			// TF, FT, FF, which covers every subset once, and row 0 is all true.
			int blockSize = 1;

			for (int column = levelCount - 1; column >= 0; column--)
			{
				int state = 0;
				int position = 1;

				for (int row = 0; row < combinationCount; row++)
				{
					if (state == 0)
						masks[row, column] = true;
					else
						masks[row, column] = false;

					position++;

					if (position > blockSize)
					{
						state++;
						position = 1;
						if (state >= 2)
							state = 0;
					}
				}

				blockSize *= 2;
			}
		}
		else
		{
			// Seeded from the clock, so the random masks differ between runs.
			Random random = new Random();

			for (int row = 0; row < combinationCount; row++)
				for (int column = 0; column < levelCount; column++)
					masks[row, column] = (random.Next(0, 2) == 0);
		}

		Candidate best = null;
		bool first = true;
		int bestRow = 0;
		int bestArray = 0;

		for (int row = 0; row < combinationCount; row++)
			for (int arrayIndex = 0; arrayIndex < this.RowCount; arrayIndex++)
			{
				// The mask is applied, the candidate is evaluated, and then the same mask is
				// applied again. Each flagged factor's Reverse therefore runs twice per trial
				// before the next row.
				ApplyMask(matrix, ExtractRow(masks, levelCount, row), arrayIndex);
				candidate.Evaluate(cancel);
				node.d();
				if (first)
				{
					best = candidate.Clone();
					best.FindNodeByName(matrix.Space.Name);
					first = false;
				}
				else if (candidate.IsBetterThan(best, cancel))
				{
					best = candidate.Clone();
					best.FindNodeByName(matrix.Space.Name);
					bestRow = row;
					bestArray = arrayIndex;
				}
				ApplyMask(matrix, ExtractRow(masks, levelCount, row), arrayIndex);
			}

		if (best.IsBetterThan(bestCandidate, cancel))
		{
			// Reapplies the winning mask and array so the matrix is left holding the best
			// arrangement.
			ApplyMask(matrix, ExtractRow(masks, levelCount, bestRow), bestArray);
            return true;
		}

        return false;
	}

	/// <summary>
	/// Calls Reverse on the factor of each level whose mask slot is true, then lays out the given
	/// array and marks the matrix changed. Mask positions follow the order of the levels list, so
	/// the mask needs at least levels.Count slots.
	/// </summary>
	protected void ApplyMask(DesignMatrix matrix, bool[] mask, int arrayIndex)
	{
		int position = 0;
		foreach (FactorLevel level in this.levels)
		{
			if (mask[position])
				level.Group.Factor.Reverse(matrix);
			position++;
		}

		ApplyArray(matrix, arrayIndex);
		matrix.MarkChanged();
	}

	/// <summary>
	/// Copies one row of the mask table into its own array so ApplyMask can take a single
	/// combination.
	/// </summary>
	public bool[] ExtractRow(bool[,] masks, int length, int row)
	{
		bool[] result = new bool[length];
		for (int column = 0; column < length; column++)
			result[column] = masks[row, column];

		return result;
	}

	/// <summary>
	/// Mirrors the members of every segment of every candidate. Segment objects are shared with the
	/// levels, so the levels see the longer member lists too.
	/// </summary>
	internal void ExpandSegments()
	{
        foreach (Candidate2 candidate in this.candidates)
			candidate.MirrorSegments();
	}

	/// <summary>
	/// Builds RowCount permutation arrays with one shared clock-seeded Random, so their contents
	/// differ from run to run. The matrix depth and alternative count must already be final,
	/// because they fix each array's size.
	/// </summary>
	public void BuildArrays(DesignMatrix matrix)
	{
		this.arrays = new List<int[,]>();
		Random random = new Random();
		for (int index = 0; index < this.RowCount; index++)
		{
			int[,] array = CreateArray(matrix, random);
			this.arrays.Add(array);
		}
	}

    /// <summary>
    /// Returns an AlternativeCount-by-Depth table of 1-based column positions. Each row is a
    /// permutation of 1..Depth, and row 0 is the identity.
    /// </summary>
    private int[,] CreateArray(DesignMatrix matrix, Random random)
    {
        int rows = matrix.Space.AlternativeCount;
        int columns = matrix.Space.Depth;

        int[,] array = new int[rows, columns];
        List<int> order = new List<int>();

        for (int column = 0; column < columns; column++)
        {
            array[0, column] = column + 1;
            order.Add(column + 1);
        }

        for (int row = 1; row < rows; row++)
        {
            // The same list is reshuffled in place, so each row starts from the previous row's
            // order rather than from the identity.
            Shuffle(order, random);

            for (int column = 0; column < columns; column++)
                array[row, column] = order[column];
        }

        bool repeatsFixed = true;
        bool duplicatesFixed = true;

        // Both repairs run on every pass. The loop stops only after a pass in which neither repair
        // swapped anything.
        while (repeatsFixed | duplicatesFixed)
        {
            repeatsFixed = this.RemoveRepeatsInColumns(ref array, rows, columns, random);
            duplicatesFixed = this.RemoveDuplicateColumns(ref array, rows, columns, random);
        }

        return array;
    }

    /// <summary>
    /// Makes each column hold distinct values down its rows by swapping a repeated cell with
    /// another cell in the same row. Rows therefore stay permutations. Rescans until a full scan
    /// finds no repeat, and reports whether any swap was made.
    /// </summary>
    private bool RemoveRepeatsInColumns(ref int[,] array, int rows, int columns, Random random)
    {
        bool changed = false;

        bool repeat = true;
        while (repeat)
        {
            repeat = false;

            for (int column = 0; column < columns; column++)
            {
                Dictionary<int, bool> seen = new Dictionary<int, bool>();

                // Row 0 is never moved here, so its value seeds the set for each column.
                seen.Add(array[0, column], true);

                for (int row = 1; row < rows; row++)
                {
                    int value = array[row, column];

                    if (seen.ContainsKey(value))
                    {
                        SwapWithRandomColumn(ref array, row, column, columns, random);
                        repeat = true;
                        changed = true;
                    }
                    else
                        seen.Add(value, true);
                }
            }
        }

        return changed;
    }

    /// <summary>
    /// Looks for columns whose sorted contents are equal and breaks each match by swapping that
    /// column's row-1 cell with a random other column. Repeats until all column keys differ, and
    /// reports whether anything moved.
    /// </summary>
    private bool RemoveDuplicateColumns(ref int[,] array, int rows, int columns, Random random)
    {
        bool changed = false;

        // When there are at least as many rows as columns, every column holds the same set of
        // values, so sorted keys always match and no swap can separate them.
        if (rows >= columns)
            return changed;

        bool repeat = true;
        while (repeat)
        {
            repeat = false;
            Dictionary<string, bool> seen = new Dictionary<string, bool>();

            for (int column = 0; column < columns; column++)
            {
                List<int> values = new List<int>();
                for (int row = 0; row < rows; row++)
                {
                    values.Add(array[row, column]);
                }

                // Sorting makes the key depend only on which values a column holds, not on their
                // row order. For example, columns {2,1,3} and {3,2,1} both give the same key.
                values.Sort();
                string key = "";
                foreach (int value in values)
                    key += value.ToString() + StringTable.a(18547);

                if (seen.ContainsKey(key))
                {
                    // Row 0 is left untouched, which keeps the identity reference row intact.
                    SwapWithRandomColumn(ref array, 1, column, columns, random);
                    repeat = true;
                    changed = true;
                }
                else
                    seen.Add(key, true);
            }
        }

        return changed;
    }

    /// <summary>
    /// Swaps one cell with the same row's cell in a different, randomly chosen column. It needs at
    /// least two columns, since the draw repeats until it differs from column.
    /// </summary>
    private void SwapWithRandomColumn(ref int[,] array, int row, int column, int columns, Random random)
    {
        int other = random.Next(100000) % columns;
        while (other == column)
            other = random.Next(100000) % columns;

        int temp = array[row, other];
        array[row, other] = array[row, column];
        array[row, column] = temp;
    }

    /// <summary>
    /// Swaps each position with a random position taken modulo the count, permuting the list in
    /// place.
    /// </summary>
    private void Shuffle(List<int> values, Random random)
    {
        for (int index = 0; index < values.Count; index++)
        {
            int other = random.Next(100000) % values.Count;
            int first = values[index];
            int second = values[other];
            values[index] = second;
            values[other] = first;
        }
    }
  
	/// <summary>
	/// Does nothing unless IsOrthogonal is true. Otherwise, for every alternative after the first
	/// and every depth column, it passes the 0-based position from the selected array together with
	/// alternative 0 as the reference. For example, a row of {2,1} gives positions 1 and 0.
	/// </summary>
	public void ApplyArray(DesignMatrix matrix, int index)
	{
		if (this.IsOrthogonal)
		{
			int[,] array = this.arrays[index];

			Alternative reference = matrix.Space.Alternatives[0];
			int alternativeCount = matrix.Space.AlternativeCount;
			int depth = matrix.Space.Depth;

			// Row 0 of each array is the identity and alternative 0 is the reference, so only the
			// rows from 1 onward are applied.
			for (int row = 1; row < alternativeCount; row++)
			{
				Alternative alternative = matrix.Space.Alternatives[row];

				for (int column = 0; column < depth; column++)
				{
					int position = array[row, column] - 1;
					alternative.b(matrix, reference, position, column);
				}
			}

			matrix.MarkChanged();
		}
	}
}


/// <summary>
/// One candidate layout read from XML. It holds numbered entries of integer members and the links
/// that bind each attribute to one entry whose key equals that attribute's value count.
/// </summary>
internal class Candidate2 : IComparable
{ 
	private int order;
	private string label;
	/// <summary>
	/// Entries in file order. The same objects are shared with SegmentsByLevel and with each
	/// FactorLevel.
	/// </summary>
	public List<OrderedEntry> Segments = new List<OrderedEntry>();
	/// <summary>
	/// Groups entries by their Key. Filled by IndexSegments.
	/// </summary>
	public Dictionary<int, List<OrderedEntry>> SegmentsByLevel = new Dictionary<int, List<OrderedEntry>>();
	/// <summary>
	/// One checker per attribute, created in ResolveLinks, each with the FactorLevel it owns. Links
	/// collects those same FactorLevels across all checkers.
	/// </summary>
	public List<CoverageChecker> Branches = new List<CoverageChecker>();
	public List<FactorLevel> Links = new List<FactorLevel>();

	public Candidate2()
	{
	}

	public int Order
	{
		get { return this.order; }
		set { this.order = value; }
	}

	/// <summary>
	/// Compares by Order only. The argument must be a Candidate2, otherwise the cast throws.
	/// </summary>
	public int CompareTo(object obj)
	{
		Candidate2 other = (Candidate2)obj;
		return Order.CompareTo(other.Order);
	}

	/// <summary>
	/// Reads the order and label attributes, then one child element per entry, each with an integer
	/// key attribute and comma-separated integer text. Malformed input raises a
	/// ConfigurationException that carries the reader position. The return value comes from
	/// ResolveLinks, so a well-formed candidate can still be rejected.
	/// </summary>
	public bool ReadXml(System.Xml.XmlTextReader reader, DesignGenerator generator, List<Attribute> attributes)
	{
		try
		{
			string value = reader.GetAttribute(StringTable.a(37715));
			// A missing attribute is rejected here, because Convert.ToInt32 would otherwise turn
			// null into 0.
			if (value == null) throw new ConfigurationException(BuildErrorMessage(StringTable.a(37803), StringTable.a(37787), reader));
			Order = Convert.ToInt32(value);
		}
		catch (FormatException)
		{
			throw new ConfigurationException(BuildErrorMessage(StringTable.a(37803), StringTable.a(37787), reader));
		}
		catch (OverflowException)
		{
			throw new ConfigurationException(BuildErrorMessage(StringTable.a(37803), StringTable.a(37787), reader));
		}

		label = reader.GetAttribute(StringTable.a(44196));
		if (label == null) throw new ConfigurationException(BuildErrorMessage(StringTable.a(37776), StringTable.a(37787), reader));

		reader.Read();
		reader.MoveToContent();

		// Loops until the reader reaches the candidate's own end tag. Each pass consumes exactly
		// one child element.
		while (reader.NodeType != XmlNodeType.EndElement || reader.Name != StringTable.a(38040))
		{
			int key;
			try
			{
				string keyText = reader.GetAttribute(StringTable.a(37412));
				if (keyText == null)
					throw new ConfigurationException(BuildErrorMessage(StringTable.a(37434), StringTable.a(37787), reader));
				key = Convert.ToInt32(keyText);
			}
			catch (FormatException)
			{
				throw new ConfigurationException(BuildErrorMessage(StringTable.a(37434), StringTable.a(37787), reader));
			}
			catch (OverflowException)
			{
				throw new ConfigurationException(BuildErrorMessage(StringTable.a(37434), StringTable.a(37787), reader));
			}

			reader.Read();
			reader.MoveToContent();

			// Entry content must be a text node. An empty child element has none and is rejected.
			if (reader.NodeType == XmlNodeType.Text)
			{
				string text = reader.Value.Trim();
				// Each comma-separated piece must parse as an integer. For example, "0,2,3" gives
				// members [0,2,3], while an empty piece such as in "1,,2" fails with an error.
				string[] parts = text.Split(',');
				List<int> members = new List<int>();
				foreach (string part in parts)
				{
					try
					{
						int member = Convert.ToInt32(part);
						members.Add(member);
					}
					catch (FormatException)
					{
                        throw new ConfigurationException(BuildErrorMessage(StringTable.a(37453), StringTable.a(37787), reader));
					}
					catch (OverflowException)
					{
                        throw new ConfigurationException(BuildErrorMessage(StringTable.a(37453), StringTable.a(37787), reader));
					}
				}
				OrderedEntry entry = new OrderedEntry();
				entry.Key = key;
				entry.Members = members;
				this.Segments.Add(entry);

			} 
			else throw new ConfigurationException(BuildErrorMessage(StringTable.a(37457), StringTable.a(37787), reader));

			reader.Read();
			reader.MoveToContent();

			// After the text the next node must be the matching end tag, so a child element with
			// mixed or nested content is rejected.
			if (reader.NodeType != XmlNodeType.EndElement || reader.Name != StringTable.a(37510))
				throw new ConfigurationException(BuildErrorMessage(StringTable.a(37532), StringTable.a(37787), reader));

			reader.Read();
			reader.MoveToContent();
		}

		return ResolveLinks(generator, attributes);
	}

	/// <summary>
	/// Binds attributes to entries only when the generator depth does not exceed this candidate's
	/// Order, and returns false otherwise. Attributes are taken in descending sort order, and each
	/// one claims a still-free entry whose Key equals its value count. Fails as soon as one
	/// attribute finds no such entry.
	/// </summary>
	protected bool ResolveLinks(DesignGenerator generator, List<Attribute> attributes)
	{
		List<OrderedEntry> remaining = new List<OrderedEntry>(this.Segments);

		if (generator.Depth <= this.Order)
		{
            List<Attribute> sorted = new List<Attribute>();

			foreach (Attribute item in attributes)
				sorted.Add(item);
			// Attributes and entries are both sorted by their own comparisons and then reversed,
			// so matching runs from the largest down.
			sorted.Sort();
			sorted.Reverse();
			List<Attribute> pending = new List<Attribute>(sorted);
 
            remaining.Sort();
			remaining.Reverse();

			while (pending.Count > 0)
			{
				Attribute attribute = pending[0];
				int valueCount = attribute.ValueCount;
				pending.RemoveAt(0);

				CoverageChecker checker = new CoverageChecker();
				checker.Factor = attribute;
				this.Branches.Add(checker);

				// Each matched entry is removed from the remaining list, so no two attributes can
				// claim the same entry. For example, with keys [3,2,2], attributes of 3 and 2
				// values each take a different entry.
				if (!AttachEntry(valueCount, ref remaining, checker))
					return false;
			}

			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Creates the FactorLevel tying the checker to the entry, registers it with both the checker
	/// and Links, and marks the entry as in use.
	/// </summary>
	private void AddLink(CoverageChecker checker, OrderedEntry entry)
	{
		FactorLevel level = new FactorLevel();
		level.LevelCount = entry.Key;
		level.Group = checker;
		level.Entry = entry;
		checker.Levels.Add(level);
		this.Links.Add(level);

		entry.IsActive = true;
	}

	/// <summary>
	/// Picks the last entry in the list whose Key equals key, since later matches overwrite earlier
	/// ones. The entry is taken off the list before it is linked.
	/// </summary>
	private bool AttachEntry(int key, ref List<OrderedEntry> entries, CoverageChecker checker)
	{
		OrderedEntry match = null;
		foreach (OrderedEntry entry in entries)
			if (key == entry.Key)
				match = entry;

		if (match != null)
		{
			entries.Remove(match);
			AddLink(checker, match);
			return true;
		}
		else return false;
	}

	/// <summary>
	/// Joins the element and item names with the reader's current line and column into one message.
	/// </summary>
	protected string BuildErrorMessage(string item, string element, System.Xml.XmlTextReader reader)
	{
		return StringTable.a(37627) + element + StringTable.a(17287) + item + StringTable.a(37578) + reader.LineNumber.ToString() + StringTable.a(38021) + reader.LinePosition.ToString();
	}

	/// <summary>
	/// Builds the key-to-entries index, then gives each level its own list of the entries that
	/// share its LevelCount. Levels without matching entries keep whatever Entries they had.
	/// </summary>
	public void IndexSegments()
	{
		foreach (OrderedEntry entry in this.Segments)
		{
			if (!this.SegmentsByLevel.ContainsKey(entry.Key))
				this.SegmentsByLevel.Add(entry.Key, new List<OrderedEntry>());
			this.SegmentsByLevel[entry.Key].Add(entry);
		}

		foreach (FactorLevel level in this.Links)
			if (this.SegmentsByLevel.ContainsKey(level.LevelCount))
			{
				List<OrderedEntry> entries = this.SegmentsByLevel[level.LevelCount];
				// The list is copied but its entries are the same objects, so IsActive flags are
				// seen by every level with that LevelCount.
				level.Entries = new List<OrderedEntry>(entries);
			}
	}

	/// <summary>
	/// Doubles each member list by appending the mirror of every member after the originals. For
	/// example, key 4 with [0,1,3] becomes [0,1,3,3,2,0].
	/// </summary>
	internal void MirrorSegments()
	{
		foreach (OrderedEntry entry in this.Segments)
		{
			List<int> members = entry.Members;

			int count = members.Count;
			List<int> expanded = new List<int>(count * 2);

			for (int index = 0; index < count; index++)
				expanded.Add(members[index]);

			for (int index = 0; index < count; index++)
				expanded.Add(Mirror(members[index], entry.Key));

			entry.Members = expanded;
		}
	}

	/// <summary>
	/// Reflects a 0-based value within levelCount levels. For example, with 4 levels, 0 maps to 3
	/// and 1 maps to 2.
	/// </summary>
	private int Mirror(int value, int levelCount)
	{
		return levelCount - value - 1;
	}
}



/// <summary>
/// Default sampler. It gives two values per draw, reports itself as enabled, accepts any
/// preparation, and generates no values until a subclass supplies them.
/// </summary>
public class Sampler
{
    public const int KindOne = 1;
    public const int KindTwo = 2;
    public const int KindThree = 3;
    public const int KindFour = 4;
    public const int KindFive = 5;
    public const int KindSix = 6;

    public const int Unset = -1;
    public const int ModeOne = 1;
    public const int ModeTwo = 2;
    public const int ModeThree = 3;

    public const int LevelOne = 1;
    public const int LevelTwo = 2;

    protected bool Built;
    protected int Resolution = 1; //seed used in random draws
    protected int Quota = 200; //  number of random draws
    /// <summary>
    /// Read back through MaxValue, and overwritten each time Budget is set.
    /// </summary>
    protected int Limit = 200;
    protected int Ceiling = 200;
    protected int Depth = 1;
    private int index = -1;    


    public virtual int Precision
    {
        get { return Resolution; }
        set { Resolution = value; }
    }
    /// <summary>
    /// Setting Budget also sets MaxValue, so after Budget = 50, MaxValue is 50 unless it is set
    /// again.
    /// </summary>
    public virtual int Budget
    {
        get { return Quota; }
        set { Limit = value; Quota = value; }
    }
    public virtual int MaxValue
    {
        get { return Limit; }
        set { Limit = value; }
    }
    public virtual int Capacity
    {
        get { return Ceiling; }
        set { Ceiling = value; }
    }

    public Sampler(int depth)
    {
        Depth = depth;
    }
    public Sampler()
    {
    }

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    public virtual string Description
    {
        get { return ""; }
    }    

    public virtual int ValueCount
    {
        get { return 2; }
    }    

    public virtual bool IsEnabled
    {
        get { return true; }
    }    

    public virtual bool Prepare(DesignSpec spec, OptimizerBase optimizer, MessageHandler config)
    {
        return true;
    }

    public virtual bool PrepareRelative(DesignSpec spec, Sampler other, OptimizerBase optimizer)
    {
        return true;
    }

    /// <summary>
    /// The base returns null, so callers need a subclass that overrides it.
    /// </summary>
    public virtual List<double> GenerateValues()
    {
        return null;
    }

    /// <summary>
    /// Here the level is ignored and the call falls back to the plain overload. CompositeSampler
    /// overrides this method to route by level.
    /// </summary>
    public virtual List<double> GenerateValues(int level)
    {
        return GenerateValues();
    }
}

/// <summary>
/// A buffer-backed sampler whose channels are copied from a loaded sample set. Each series becomes
/// one channel.
/// </summary>
internal class DataSourceSampler : SampleBuffer
{
    protected SampleSet Source;
    protected int Factors = 11;
    protected int MaxSteps = 250000;

    public DataSourceSampler(int depth, List<ParseMessage> messages, SampleSet source)
    {
        this.Depth = depth;
        Offset = 1;
        this.Source = source;
        // These must be set before the loops, because ChannelCount and RowCount read them. There
        // is one channel per series, and the shortest series length is the row count.
        MaxSteps = source.ShortestSeriesLength;
        Factors = source.SeriesCount;
        for (int index = 0; index < ChannelCount; index++)
        {
            double[] series = Source.GetSeriesAt(index);
            Channels.Add(new List<double>(series));
        }

        for (int index = 0; index < ChannelCount; index++)
        {
            // Every channel starts with a consumed count of 10 and the buffer's initial offset.
            Consumed.Add(10);
            Offsets.Add(InitialOffset);
        }
    }

    public DataSourceSampler()
    {
    }

    protected override int ChannelCount
    {
        get { return Factors; }
    }

    protected override int RowCount
    {
        get { return MaxSteps; }
    }

    protected override int Mode
    {
        get { return SampleBuffer.TextMode; }
    }

    public override string Description
    {
        get { return StringTable.a(37594); }
    }

    protected override string FileName
    {
        get { return Source.FileName; }
    }    
}

/// <summary>
/// A buffer sampler with a fixed shape of 11 channels and 250000 rows, in binary mode, with an
/// initial offset of 20.
/// </summary>
public class StandardSampler : SampleBuffer
{    
    public StandardSampler(int depth, List<ParseMessage> messages)
        : base(depth, messages)
    {
        this.Offset = 1;
    }

    protected override int ChannelCount
    {
        get { return 11; }
    }

    protected override int RowCount
    {
        get { return 250000; }
    }

    protected override int InitialOffset
    {
        get { return 20; }
    }    

    protected override int Mode
    {
        get { return SampleBuffer.BinaryMode; }
    }

    public override string Description
    {
        get { return StringTable.a(24300); }
    }

    protected virtual int Multiplier
    {
        get { return 2; }
    }

    /// <summary>
    /// Picks one of four file names from the mode and from whether Depth is 2. With Mode fixed to
    /// binary here, only the last two can be returned unless a subclass changes Mode.
    /// </summary>
    protected override string FileName
    {
        get
        {
            if (Mode == SampleBuffer.TextMode)
            {
                if (Depth == 2) return StringTable.a(37587);
                else return StringTable.a(37157);
            }
            if (Depth == 2) return StringTable.a(37178);
            else return StringTable.a(37132);
        }
    }
}

/// <summary>
/// Wraps one depth-1 and one depth-2 sampler. Budget, precision and discards are passed on to both,
/// and each draw is routed to one of them by level.
/// </summary>
internal class CompositeSampler : StandardSampler
{
    private StandardSampler lowSampler;
    private StandardSampler highSampler;

    public CompositeSampler(int depth, List<ParseMessage> messages)
        : base(depth, messages)
    {
        lowSampler = new StandardSampler(1, messages);
        highSampler = new StandardSampler(2, messages);
    }

    /// <summary>
    /// Unlike the base setter, this one leaves Limit unchanged, so MaxValue keeps its earlier
    /// value.
    /// </summary>
    public override int Budget
    {
        set
        {
            Quota = value;
            if (lowSampler != null) lowSampler.Budget = value;
            if (highSampler != null) highSampler.Budget = value;
        }
        get { return Quota; }
    }

    public override int Precision
    {
        get { return Resolution; }
        set
        {
            Resolution = value;
            if (lowSampler != null) lowSampler.Precision = value;
            if (highSampler != null) highSampler.Precision = value;
        }
    }

    public override void DiscardConsumed(List<int> consumed)
    {
        if (lowSampler != null) lowSampler.DiscardConsumed(consumed);
        if (highSampler != null) highSampler.DiscardConsumed(consumed);
    }    

    /// <summary>
    /// Draws from the sampler that matches the level, then copies its read position to the other
    /// sampler, so the next draw from either one continues from the same place. Any other level
    /// uses this object's own buffer.
    /// </summary>
    public override List<double> GenerateValues(int level)
    {
        if (level == LevelTwo)
        {
            List<double> values = highSampler.GenerateValues();
            lowSampler.ReadIndex = highSampler.ReadIndex;
            return values;
        }
        else if (level == LevelOne)
        {
            List<double> values = lowSampler.GenerateValues();
            highSampler.ReadIndex = lowSampler.ReadIndex;
            return values;
        }

        return GenerateValues();
    }
}

/// <summary>
/// Gives each node-capable prior a node index for every row of a full factorial over all their node
/// counts. It sets Budget to the number of rows.
/// </summary>
internal class PriorSampler : Sampler  //generates a full factorial design
{
    protected bool isFixed = false;
    protected bool HasFixedValues = false;
    protected int fixedIndex = 0;
    protected int FixedValue = -1;
    protected List<int> FixedValues = new List<int>();

    /// <summary>
    /// Reading Capacity returns the Budget, which Prepare sets to the factorial size.
    /// </summary>
    public override int Capacity
    {
        get { return Budget; }
        set { } //technically, should not write to this
    }

    public PriorSampler()
    {
    }
    
    public override string Description
    {
        get { return StringTable.a(24314); }
    }

    public override int ValueCount
    {
        get { return 3; }
    }
        
    protected virtual int LevelCount
    {
        get { return 4; }
    }

    public override bool IsEnabled
    {
        get { return false; }
    }

    /// <summary>
    /// Setting a fixed level makes it override every collected prior's node count, and it takes
    /// precedence over the fixed-values list.
    /// </summary>
    public int FixedLevel
    {
        get { return FixedValue; }
        set { FixedValue = value; isFixed = true; }
    }
    public bool IsFixed
    {
        get { return isFixed; }
    }
    public bool HasFixedValuesFlag
    {
        get { return HasFixedValues; }
    }

    /// <summary>
    /// Values are used in order, one per collected prior, so the list needs at least as many
    /// entries as priors collected.
    /// </summary>
    public void AddFixedValue(int value)
    {
        FixedValues.Add(value);
        HasFixedValues = true;
    }
    public void AddFixedValues(List<int> values)
    {
        foreach (int value in values)
        {
            AddFixedValue(value);
            HasFixedValues = true;
        }
    }

    /// <summary>
    /// Collects the unprepared Bayesian, node-capable priors drawn by the given prior and
    /// multiplies total by each one's node count. For example, starting from 1, counts 2 and 3 give
    /// 6. The parent is recorded as an owner when it contributed at least one prior.
    /// </summary>
    protected int CollectPriors(Prior prior, List<Prior> collected, List<int> counts, int total, List<Prior> owners)
    {
        int result = total;
        List<Prior> children = prior.DrawnPriors();
        bool added = false;

        foreach (Prior child in children)
            if (child.IsBayesian && child.CanUseNodes && !child.IsPrepared)
            {
                if (IsFixed)
                    child.NodeCount = FixedLevel;
                else if (HasFixedValuesFlag)
                {
                    child.NodeCount = FixedValues[fixedIndex];
                    fixedIndex++;
                }

                collected.Add(child);
                int count = child.NodeCount;
                result *= count;
                counts.Add(count);
                // Marking the prior as prepared keeps a prior reached from several places from
                // being counted twice.
                child.IsPrepared = true;
                added = true;
            }

        if (added) owners.Add(prior);

        return result;
    }    

    /// <summary>
    /// Runs once per instance, guarded by Built. Collects priors from the first item set's node
    /// sources and then from the spec's priors, and gives each owner the row total. It then writes
    /// each collected prior's index column. A stop request returns false before Built is set.
    /// </summary>
    public override bool Prepare(DesignSpec spec, OptimizerBase optimizer, MessageHandler config)
	{
		if (!Built)
		{
			List<Prior> collected = new List<Prior>();
			List<int> counts = new List<int>();
            List<Prior> owners = new List<Prior>();
            int total = 1;
            // The position in the fixed-values list restarts on each build so values line up with
            // the collection order.
            fixedIndex = 0;
            
            if (spec.ItemSets.Count >= 1)
            {
                foreach (NodeBase node in spec.ItemSets[0].Items)
                {
                    if (optimizer != null && optimizer.ShouldStop()) return false;

                    Prior prior = node.Source;
                    total = CollectPriors(prior, collected, counts, total, owners);
                }
            }

            foreach (Prior prior in spec.Priors)
            {
                if (optimizer != null && optimizer.ShouldStop()) return false;
                total = CollectPriors(prior, collected, counts, total, owners);
            }

            foreach (Prior owner in owners)
                owner.DrawCount = total;

            // A mixed-radix count in which the last prior changes fastest. For counts [2,3], the
            // total is 6: the last prior gets 0,1,2,0,1,2, then the block grows to 3 and the first
            // prior gets 0,0,0,1,1,1. Each combination appears exactly once.
            int blockSize = 1;
            for (int position = collected.Count - 1; position >= 0; position--)
            {
                Prior prior = collected[position];
                int count = counts[position];
                
                List<int> indices = new List<int>();
                int value = 0;
                int step = 1;

                for (int row = 0; row < total; row++)
                {
                    indices.Add(value);
                    step++;

                    if (step > blockSize)
                    {
                        value++;
                        step = 1;

                        if (value >= count)
                            value = 0;
                    }
                }

                prior.SetNodeIndices(indices);
                blockSize *= count;
            }

            // Sets both Quota and Limit to the row count, so Capacity and MaxValue match it too.
            Budget = total;

            Built = true;
        }

        return true;
	}

    /// <summary>
    /// Same collection order and stop checks as Prepare. Priors are tested directly with
    /// CollectPrior instead of through the priors they draw.
    /// </summary>
    public override bool PrepareRelative(DesignSpec spec, Sampler other, OptimizerBase optimizer)
    {
        if (!Built)
        {
            List<Prior> collected = new List<Prior>();
            List<int> counts = new List<int>();
            int total = 1;
            fixedIndex = 0;

            if (spec.ItemSets.Count >= 1)
            {
                foreach (NodeBase node in spec.ItemSets[0].Items)
                {
                    if (optimizer != null && optimizer.ShouldStop()) return false;

                    Prior prior = node.Source;
                    total = CollectPrior(prior, collected, counts, total);
                }
            }

            foreach (Prior prior in spec.Priors)
            {
                if (optimizer != null && optimizer.ShouldStop()) return false;
                total = CollectPrior(prior, collected, counts, total);
            }

            // This uses the same block scheme as Prepare, but the indices go through SetParameterNodeIndices rather
            // than SetNodeIndices, and no owner totals are written.
            int blockSize = 1;
            for (int position = collected.Count - 1; position >= 0; position--)
            {
                Prior prior = collected[position];
                int count = counts[position];

                List<int> indices = new List<int>();
                int value = 0;
                int step = 1;

                for (int row = 0; row < total; row++)
                {
                    indices.Add(value);
                    step++;

                    if (step > blockSize)
                    {
                        value++;
                        step = 1;

                        if (value >= count)
                            value = 0;
                    }
                }

                prior.SetParameterNodeIndices(indices);
                blockSize *= count;
            }

            Budget = total;

            Built = true;
        }

        return true;
    }

    /// <summary>
    /// Adds the prior itself when it is random and able to use nodes, with the same fixed-level and
    /// fixed-value overrides as CollectPriors. Unlike CollectPriors, it does not check IsPrepared,
    /// so each prior reached counts again.
    /// </summary>
    protected int CollectPrior(Prior prior, List<Prior> collected, List<int> counts, int total)
    {
        int result = total;
        
        if (prior.IsRandom && !prior.CannotUseNodes)
        {
            if (IsFixed)
                prior.NodeCount = FixedLevel;
            else if (HasFixedValuesFlag)
            {
                prior.NodeCount = FixedValues[fixedIndex];
                fixedIndex++;
            }

            collected.Add(prior);
            int count = prior.NodeCount;
            result *= count;
            counts.Add(count);
            prior.IsPrepared = true;
        }

        return result;
    }
}

/// <summary>
/// Draws values for Bayesian priors from stratified uniform samples in random order.
/// </summary>
internal class RandomSampler : Sampler  //generates a random design
{    
    private Random random;

    public RandomSampler()
    {
    }

    protected virtual int SampleCount
    {
        get { return 5; }
    }

    /// <summary>
    /// Asks each unprepared Bayesian prior, first in the spec's priors and then in every item set,
    /// to draw from this sampler. Marking each one prepared keeps shared priors from drawing twice.
    /// Stops with false on a failed draw or a stop request.
    /// </summary>
    public override bool Prepare(DesignSpec spec, OptimizerBase optimizer, MessageHandler config)
    {
        if (!Built)
        {
            foreach (Prior prior in spec.Priors)
            {
                if (!prior.IsPrepared && prior.IsBayesian)
                {
                    if (!prior.DrawFrom(this, config)) return false;
                    prior.IsPrepared = true;
                }

                if (optimizer != null && optimizer.ShouldStop()) return false;
            }

            foreach (ItemSet set in spec.ItemSets)
            {
                foreach (NodeBase node in set.Items)
                {
                    Prior prior = node.Source;
                    if (!prior.IsPrepared && prior.IsBayesian)
                    {
                        if (!prior.DrawFrom(this, config)) return false;
                        prior.IsPrepared = true;
                    }

                    if (optimizer != null && optimizer.ShouldStop()) return false;
                }
            }

            Built = true;
        }

        return true;
    }

    /// <summary>
    /// Fills each tabulated prior using this sampler's MaxValue, together with the other sampler's
    /// MaxValue and ValueCount. It uses 1 and 1 when there is no other sampler.
    /// </summary>
    public override bool PrepareRelative(DesignSpec spec, Sampler other, OptimizerBase optimizer)
	{
		if (!Built)
		{
            foreach (Prior prior in spec.Priors)
            {
                TabulatedPrior tabulated = prior as TabulatedPrior;
                if (tabulated != null)
                    if (other == null)
                        tabulated.Fill(this, MaxValue, 1, 1, null);
                    else
                        tabulated.Fill(this, MaxValue, other.MaxValue, other.ValueCount, null);

                if (optimizer != null && optimizer.ShouldStop()) return false;
            }

            Built = true;
		}

		return true;
	}

    /// <summary>
    /// The generator is created on the first call with Precision as its seed. Later calls continue
    /// the same sequence, and a later change to Precision has no effect on it.
    /// </summary>
    public override List<double> GenerateValues()
    {
        if (random == null)
            random = new Random(Precision);

        List<double> values = new List<double>();
        // A single random offset in [0, 1/Budget) shifts every stratum equally. For example,
        // Budget 4 and offset 0.1 give 0.1, 0.35, 0.6 and 0.85.
        double offset = random.NextDouble() / Budget;

        for (int index = 0; index < Budget; index++)
        {
            double value = (double)index / Budget;
            value += offset;
            values.Add(value);
        }

        // Picking a random remaining value and removing it produces a random order in which each
        // value appears once.
        List<double> shuffled = new List<double>();
        for (int index = 0; index < Budget; index++)
        {
            int pick = random.Next(0, values.Count);
            double value = values[pick];
            shuffled.Add(value);
            values.RemoveAt(pick);
        }

        return shuffled;
    }

}
