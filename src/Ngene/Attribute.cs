/*
 * Models one design attribute: its levels (or a Low–High range when uniform), optional per-level
 * minimum and maximum counts, and the column at Locus it owns in a DesignMatrix. The fill methods
 * (Randomize, RandomizeByCounts, RandomizeUniform, RandomizeSelection, FillByCounts) write that
 * column. Swap, shift, reorder and mirror methods then change it in place. After most changes the
 * code recomputes each transform attribute's column through that attribute's Evaluator and repeats
 * the change in bound matrices reached through design.Evaluator.Nodes, so those columns stay in
 * step. Score turns a stored value into a coded number, and GetViolation, ViolatesCounts and
 * ComputeChiSquare measure how the column's levels are spread. A derived attribute forwards level
 * lookups, ValueCount and several flags to its Parent.
 */
namespace Ngene
{
    using System;
    using System.Collections;
    using System.Collections.Generic; using System.Configuration;
    using System.Linq;

    /// <summary>
    /// Instances compare by Size alone through IComparable, so sorting a list of attributes orders
    /// them by row count, smallest first.
    /// </summary>
    public class Attribute : IComparable
    {
        // Fields
        protected string name = StringTable.a(19864);
        /// <summary>
        /// Row count used by the Size-based methods, such as RandomizeByCounts, Shuffle,
        /// ViolatesCounts, GetIndices and ComputeChiSquare; it defaults to 12.
        /// </summary>
        protected int size = 12;
        /// <summary>
        /// Row count used by Randomize, FillByCounts, SwapRandomly, SwapAt and SearchBySwaps; it is
        /// set apart from size, so a change to either field must be checked against the loops that
        /// read it.
        /// </summary>
        private int capacity = 12;
        /// <summary>
        /// Column index in every DesignMatrix this attribute reads or writes; bound attributes use
        /// their own locus in their own matrix.
        /// </summary>
        private int locus;

        /// <summary>
        /// The levels of the attribute
        /// </summary>
        protected List<double> values = new List<double>();
        /// <summary>
        /// Parallel to values by index and filled only by AddValueWithCounts; an empty list here
        /// and in maxCounts makes HasCounts false, so no count limits apply.
        /// </summary>
        private List<int> minCounts = new List<int>();
        /// <summary>
        /// Parallel to values by index; GetMaxCount reads an entry of -999 as Size, which leaves
        /// the level bounded only by the row count.
        /// </summary>
        private List<int> maxCounts = new List<int>();
        /// <summary>
        /// Attributes whose columns are recomputed row by row through their own Evaluator after
        /// this column changes; the list is only walked when hasTransforms is true.
        /// </summary>
        private List<Attribute> transforms = new List<Attribute>();
        private AttributeFormula evaluator = new AttributeFormula();
        protected bool isNormalized = true;
        protected bool isAdjustable = true;
        /// <summary>
        /// Supplies the NameIndex passed to each transform's Evaluator, so it must be set before
        /// any method that recomputes transforms runs.
        /// </summary>
        private DesignGenerator context;
        protected Alternative option;
        private bool isFixed;
        private bool isHidden;
        /// <summary>
        /// Set apart from the transforms list; a non-empty list is ignored while this is false.
        /// </summary>
        private bool hasTransforms;

        /// <summary>
        /// Lower bound for continuous attributes
        /// </summary>
        private double low;

        /// <summary>
        /// Upper bound for continuous attributes
        /// </summary>
        private double high;
        /// <summary>
        /// When true, fill methods write evenly spaced values from low to high instead of drawing
        /// levels, and Score returns the raw value for every coding.
        /// </summary>
        private bool isUniform;
        protected bool isPermutable;
        protected bool isClamped;
        protected bool isInverted;
        protected bool isFrozen;
        protected bool isSeeded;
        private double weight;
        /// <summary>
        /// When true, ValueCount, GetValue, GetIndex and the IsUniform, IsInverted, IsFrozen and
        /// IsSeeded getters read from parent instead of this instance.
        /// </summary>
        protected bool isDerived;
        private Attribute parent;
        private List<Attribute> children = new List<Attribute>();
        protected bool isMarked;
        /// <summary>
        /// Each key indexes design.Evaluator.Nodes to pick another DesignMatrix; the paired
        /// attribute's column in that matrix is refilled, swapped or copied whenever this column
        /// changes.
        /// </summary>
        private List<KeyValuePair<int, Attribute>> bindings = new List<KeyValuePair<int, Attribute>>();
        /// <summary>
        /// When true, SwapAt and TrySwap repeat each swap on every attribute in components within
        /// the same matrix, and PropagateToLinked copies this column into theirs.
        /// </summary>
        private bool isAggregate;
        private bool isPaired;
        private List<Attribute> components = new List<Attribute>();
        /// <summary>
        /// Null until BuildPermutations runs; GetPermutations and ReorderByPattern index into it.
        /// </summary>
        private object[][] permutations;
        /// <summary>
        /// Maps each level value to its position in values so GetIndex avoids a linear search; keys
        /// match only on exact double equality.
        /// </summary>
        protected Dictionary<double, int> indexByValue = new Dictionary<double, int>();
        /// <summary>
        /// Row n-1 holds n entries for an attribute with n levels, read by GetOffset; the
        /// constructor fills rows for 1 to 15 levels.
        /// </summary>
        protected List<int[]> offsets = new List<int[]>();

        /// <summary>
        /// Score tests its coding argument against the literals 1, 2 and 3, which equal these
        /// constants: 1 returns the raw value, 2 an indicator and 3 an indicator whose last level
        /// scores -1.
        /// </summary>
        public const int Identity = 1;
        public const int Equal = 2;
        public const int Boundary = 3;

        // Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public Attribute()
        {
            // Each instance builds its own table; rows for odd level counts have a 0 in the
            // middle, and rows for even counts do not. For example, 4 levels use {-3, -1, 1, 3}
            // and 5 levels use {-3, -1, 0, 1, 3}.
            this.offsets.Add(new int[1]);
            this.offsets.Add(new int[] { -1, 1 });
            this.offsets.Add(new int[] { -1, 0, 1 });
            this.offsets.Add(new int[] { -3, -1, 1, 3 });
            this.offsets.Add(new int[] { -3, -1, 0, 1, 3 });
            this.offsets.Add(new int[] { -7, -3, -1, 1, 3, 7 });
            this.offsets.Add(new int[] { -7, -3, -1, 0, 1, 3, 7 });
            this.offsets.Add(new int[] { -9, -7, -3, -1, 1, 3, 7, 9 });
            this.offsets.Add(new int[] { -9, -7, -3, -1, 0, 1, 3, 7, 9 });
            this.offsets.Add(new int[] { -11, -9, -7, -3, -1, 1, 3, 7, 9, 11 });
            this.offsets.Add(new int[] { -11, -9, -7, -3, -1, 0, 1, 3, 7, 9, 11 });
            this.offsets.Add(new int[] { -13, -11, -9, -7, -3, -1, 1, 3, 7, 9, 11, 13 });
            this.offsets.Add(new int[] { -13, -11, -9, -7, -3, -1, 0, 1, 3, 7, 9, 11, 13 });
            this.offsets.Add(new int[] { -15, -13, -11, -9, -7, -3, -1, 1, 3, 7, 9, 11, 13, 15 });
            this.offsets.Add(new int[] { -15, -13, -11, -9, -7, -3, -1, 0, 1, 3, 7, 9, 11, 13, 15 });
        }

        public static Attribute CreateFixed()
        {
            // Builds a one-level attribute holding 1.0. The collection initializer adds to the
            // values list directly, so indexByValue stays empty; because isFixed is set, Score
            // returns 1.0 before any index lookup.
            return new Attribute
            {
                Name = StringTable.a(19885),
                isFixed = true,
                Values = { 1.0 }
            };
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for a non-Attribute argument, and a null
            // argument fails when Size is read.
            Attribute attribute = (Attribute)obj;
            return this.Size.CompareTo(attribute.Size);
        }

        public void SetLocus(int column)
        {
            // Public route to the protected Locus setter.
            this.Locus = column;
        }

        /// <summary>
        /// Loads a given Attribute's information over this instance's information
        /// </summary>
        /// <param name="source">An existing Attribute</param>
        public void CopyFrom(Attribute source)
        {
            // Copies level data, counts, bounds and flags from source, while Size, Capacity,
            // Locus, Context, Option, isFixed, the aggregate and pairing flags, components and
            // permutations keep this instance's values.
            this.Name = source.Name;
            // Values, counts and indexByValue are copied into new collections, so later AddValue
            // or Reset calls on either attribute do not affect the other.
            this.Values = new List<double>(source.Values);
            this.MinCounts = new List<int>(source.MinCounts);
            this.MaxCounts = new List<int>(source.MaxCounts);
            this.indexByValue = new Dictionary<double, int>(source.indexByValue);
            this.Low = source.Low;
            this.High = source.High;
            // Flag getters such as IsUniform follow source's parent when source is derived, so the
            // copy stores the resolved value in its own field.
            this.IsUniform = source.IsUniform;
            this.IsNormalized = source.IsNormalized;
            this.IsAdjustable = source.IsAdjustable;
            this.IsPermutable = source.IsPermutable;
            this.IsClamped = source.IsClamped;
            this.IsInverted = source.IsInverted;
            this.IsFrozen = source.IsFrozen;
            this.IsSeeded = source.IsSeeded;
            this.Weight = source.Weight;
            this.IsDerived = source.IsDerived;
            // Registers the copy as one more child of the shared parent; Children is then replaced
            // with an empty list, so the copy does not take on source's children.
            this.Parent = source.Parent;
            if (this.Parent != null)
            {
                this.Parent.Children.Add(this);
            }
            this.Children = new List<Attribute>();
            this.IsHidden = source.IsHidden;
            this.HasTransforms = source.HasTransforms;
            // Transforms and Evaluator are assigned by reference, so both attributes share the
            // same transform list and evaluator object.
            this.Transforms = source.Transforms;
            this.Evaluator = source.Evaluator;
            this.IsMarked = source.IsMarked;
            // The list is new, but each pair still points at the same bound attributes as in
            // source.
            this.Bindings = new List<KeyValuePair<int, Attribute>>(source.Bindings);
        }

        public void CheckCompatible(Attribute other, List<ParseMessage> messages)
        {
            // Returns quietly when other is frozen, or when this is derived and has other's name;
            // otherwise it checks values, minimum counts, maximum counts, Low, High, IsClamped,
            // IsInverted and IsFrozen in that order. The first mismatch adds one error to messages
            // and throws ParseException, so later checks do not run.
            if (other.IsFrozen)
            {
                return;
            }
            if (this.IsDerived && this.Name == other.Name)
            {
                return;
            }
            // The suffix naming both attributes is built once and appended to whichever error
            // message fires.
            string suffix = StringTable.a(19876) + this.FullName + StringTable.a(19872) + other.FullName + StringTable.a(26256);
            // Levels must match in the same order with exact double equality, so {1, 2} against
            // {2, 1} fails here.
            if (!this.AreValuesEqual(this.Values, other.Values))
            {
                string message = StringTable.a(19899) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (!this.AreCountsEqual(this.MinCounts, other.MinCounts))
            {
                string message = StringTable.a(19952) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (!this.AreCountsEqual(this.MaxCounts, other.MaxCounts))
            {
                string message = StringTable.a(19475) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (this.Low != other.Low)
            {
                string message = StringTable.a(19638) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (this.High != other.High)
            {
                string message = StringTable.a(19655) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (this.IsClamped != other.IsClamped)
            {
                string message = StringTable.a(19224) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            if (this.IsInverted != other.IsInverted)
            {
                string message = StringTable.a(19368) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
            // Frozen others have already returned above, so this check fires only when this
            // attribute is frozen and other is not.
            if (this.IsFrozen != other.IsFrozen)
            {
                string message = StringTable.a(19452) + suffix;
                messages.Add(new ParseMessage(ParseMessage.Error, message));
                throw new ParseException(message);
            }
        }

        /// <summary>
        /// Order-sensitive comparison: lists of different length, or with any differing entry at
        /// the same index, are unequal; two empty lists are equal.
        /// </summary>
        protected bool AreCountsEqual(List<int> first, List<int> second)
        {
            if (first.Count != second.Count)
                return false;

            for (int i = 0; i < first.Count; i++)
            {
                if (first[i] != second[i])
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Uses exact ==, so levels that differ only by floating-point rounding count as different,
        /// and a NaN level never matches.
        /// </summary>
        protected bool AreValuesEqual(List<double> first, List<double> second)
        {
            if (first.Count != second.Count)
                return false;

            for (int i = 0; i < first.Count; i++)
            {
                if (first[i] != second[i])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the number of levels of this attribute
        /// </summary>
        public virtual int ValueCount
        {
            get
            {
                // A derived attribute reports its parent's level count, following the chain of
                // parents until it reaches one that is not derived.
                if (this.IsDerived)
                {
                    return this.Parent.ValueCount;
                }
                return this.values.Count;
            }
        }

        public virtual void AddValue(double value)
        {
            // Dictionary.Add runs first, so a duplicate level throws ArgumentException before the
            // list grows, and values and indexByValue stay aligned.
            this.indexByValue.Add(value, this.values.Count);
            this.values.Add(value);
        }
        /// <summary>
        /// A boolean to determine whether an attribute already has had a level added to it or not
        /// </summary>
        public bool HasValue(double value)
        {
            // Searches the list linearly rather than indexByValue, so it also sees levels added to
            // values directly, as CreateFixed does.
            if (this.values.Contains(value))
            {
                return true;
            }
            return false;
        }

        public virtual void AddValueWithCounts(double value, int minCount, int maxCount)
        {
            // The minimum and maximum lists only line up with values by index if every level is
            // added through this method rather than AddValue.
            this.indexByValue.Add(value, this.values.Count);
            this.values.Add(value);
            this.minCounts.Add(minCount);
            this.maxCounts.Add(maxCount);
        }

        /// <summary>
        /// A method to set the upper and lower bound of a continuous attributes
        /// </summary>
        public void SetRange(double lower, double upper)
        {
            // Setting the range also turns on IsUniform, so fill methods generate evenly spaced
            // values between the bounds and Score returns raw values.
            this.Low = lower;
            this.High = upper;
            this.IsUniform = true;
        }

        public void Reset()
        {
            // Replaces the level and count collections with empty ones; Low, High, IsUniform and
            // permutations are left as they were.
            this.values = new List<double>();
            this.minCounts = new List<int>();
            this.maxCounts = new List<int>();
            this.indexByValue = new Dictionary<double, int>();
        }

        /// <summary>
        /// Takes in an index value and returns the corresponding level value
        /// </summary>
        public virtual double GetValue(int index)
        {
            // Derived attributes read the parent's level at the same index; otherwise an index
            // outside values throws ArgumentOutOfRangeException.
            if (this.IsDerived)
            {
                return this.Parent.GetValue(index);
            }
            return this.values[index];
        }

        /// <summary>
        /// Takes in a level value (e.g. "0.1") and returns the index (e.g. 4).
        /// </summary>
        public virtual int GetIndex(double value)
        {
            if (this.IsDerived)
            {
                return this.Parent.GetIndex(value);
            }
            // A value that is not an exact level key, such as an evenly spaced value written for a
            // uniform attribute, reaches the ConfigurationException below.
            if (this.indexByValue.ContainsKey(value))
                return this.indexByValue[value];

            throw new ConfigurationException(StringTable.a(18950));
        }
        private int GetOffset(double value)
        {
            // Example: with 4 levels {10, 20, 30, 40}, value 30 has index 2, and offsets row 3 is
            // {-3, -1, 1, 3}, so the result is 1.
            int index = this.GetIndex(value);
            return this.offsets[this.ValueCount - 1][index];
        }

        public virtual double ReadValue(DesignMatrix design, int row)
        {
            // Base reading of this attribute's cell; ViolatesCounts, AdjustCounts, GetViolation
            // and ComputeChiSquare call it, so an override changes what they count.
            return design.GetValue(row, this.Locus);
        }

        public virtual double Score(DesignMatrix design, int row, int coding, int column)
        {
            // Reads the cell at this attribute's Locus and codes it through the value-based
            // overload.
            double value = design.GetValue(row, this.Locus);
            return this.Score(value, coding, column);
        }

        public virtual double Score(DesignMatrix design, int row, double level)
        {
            // Indicator of one level: 1.0 when the cell equals level exactly, else 0.0.
            if (design.GetValue(row, this.Locus) == level)
            {
                return 1.0;
            }
            return 0.0;
        }

        public virtual double Score(double value, int coding, int column)
        {
            // Checks run in order: a fixed attribute always scores 1.0, then coding 1 or a uniform
            // attribute returns the raw value, and only then is the value looked up as a level,
            // which throws if it is not one.
            if (this.isFixed)
            {
                return 1.0;
            }
            if ((coding == 1) || this.IsUniform)
            {
                return value;
            }
            int index = this.GetIndex(value);
            if (coding == 2)
            {
                if (column == index)
                {
                    return 1.0;
                }
                // Otherwise, return 0
                return 0.0;
            }
            // Example with levels {0, 5, 10}: value 10 is the last level and scores -1 in every
            // column; value 5 scores 1 in column 1 and 0 in columns 0 and 2.
            if (coding == 3)
            {
                // If this is the last level, it should be coded as -1
                if (index == (this.ValueCount - 1))
                {
                    return -1.0;
                }
                // If it is the same column as the one being passed in, then return 1
                if (column == index)
                {
                    return 1.0;
                }
                // Otherwise, return 0
                return 0.0;
            }

            // Any coding other than 1, 2 or 3 falls through to the raw value.
            return value;
        }

        public virtual int GetIndexAt(DesignMatrix design, int row)
        {
            // Level index of one row, read at Locus; it throws when the cell holds no exact level.
            double value = design.GetValue(row, this.Locus);
            return this.GetIndex(value);
        }
        public virtual List<int> GetIndices(DesignMatrix design)
        {
            List<int> list = new List<int>();
            // Covers rows 0 to Size-1 and throws on the first cell that is not a level.
            for (int i = 0; i < this.Size; i++)
            {
                double value = design.GetValue(i, this.Locus);
                list.Add(this.GetIndex(value));
            }
            return list;
        }
        public virtual List<int> GetPatternIndices(DesignMatrix design)
        {
            List<int> list = new List<int>();
            // Same walk as GetIndices, but each level is replaced by its entry in the offsets row
            // for this level count.
            for (int i = 0; i < this.Size; i++)
            {
                double value = design.GetValue(i, this.Locus);
                list.Add(this.GetOffset(value));
            }
            return list;
        }
        public void BuildPermutations()
        {
            // Permutes the level indices 0 to ValueCount-1 as boxed ints; the count grows as a
            // factorial, for example 120 patterns for 5 levels and 40320 for 8.
            object[] collection = new object[this.ValueCount];
            for (int i = 0; i < this.ValueCount; i++)
            {
                collection.SetValue(i, i);
            }
            this.permutations = Permute(collection);
        }
        protected object[][] GetPermutations()
        {
            // Returns null until BuildPermutations has run.
            return this.permutations;
        }
        private static object[][] Permute(object[] items)
        {
            List<object[]> list = new List<object[]>();
            // Recursive: each item in turn goes first, followed by every ordering of the rest. For
            // {0, 1, 2} this gives 012, 021, 102, 120, 201, 210. An empty input returns no arrays,
            // and a one-item input returns that same array instance.
            if (items.Length == 1)
            {
                list.Add(items);
            }
            else
            {
                for (int i = 0; i < items.Length; i++)
                {
                    object[] rest = new object[items.Length - 1];
                    Array.Copy(items, 0, rest, 0, i);
                    Array.Copy(items, i + 1, rest, i, rest.Length - i);
                    foreach (object[] tail in Permute(rest))
                    {
                        object[] permutation = new object[items.Length];
                        Array.Copy(items, i, permutation, 0, 1);
                        tail.CopyTo(permutation, 1);
                        list.Add(permutation);
                    }
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Fills Capacity rows of this attribute's column and then scrambles it. The count-limited
        /// path is left to FillByCounts, which recomputes transforms and bindings itself, so those
        /// steps sit only in the else branch here.
        /// </summary>
        public virtual void Randomize(DesignMatrix design, Random random)
        {
            if (this.HasCounts)
            {
                this.FillByCounts(design, random, this.isNormalized);
            }
            else
            {
                if (this.IsUniform)
                {
                    // Example: Low 0, High 1, Capacity 5 gives step 0.25 and rows 0, 0.25, 0.5,
                    // 0.75, 1, each rounded to two decimals before SwapRandomly mixes them.
                    double step = (this.High - this.Low) / (this.Capacity - 1);
                    double current = this.Low;
                    for (int i = 0; i < this.Capacity; i++)
                    {
                        double val = Math.Round(current, 2);
                        design.SetValue(val, i, this.Locus);
                        current += step;
                    }
                    this.SwapRandomly(design, random);
                }
                else
                {
                    // A shuffled copy of the levels is cycled down the column; for example, levels
                    // shuffled to {3, 1, 2} over 7 rows give 3, 1, 2, 3, 1, 2, 3, so counts differ
                    // by at most one.
                    List<double> list = this.ShuffledCopy(this.values, random);
                    int index = 0;
                    for (int j = 0; j < this.Capacity; j++)
                    {
                        design.SetValue(list[index], j, this.Locus);
                        index++;
                        if (index >= this.ValueCount)
                        {
                            index = 0;
                        }
                    }
                    this.SwapRandomly(design, random);
                }
                // Transform columns are recomputed after the column is final, since each
                // transform's Evaluator is fed whole rows of the design.
                if (this.HasTransforms)
                {
                    foreach (Attribute attribute in this.Transforms)
                    {
                        double transformed = 0.0;
                        for (int k = 0; k < this.Capacity; k++)
                        {
                            transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                            design.SetValue(transformed, k, attribute.locus);
                        }
                    }
                }
                // Each bound attribute refills its column in the matrix its key selects, by level
                // position copied from this column.
                if (this.HasBindings)
                {
                    foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                    {
                        DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                        pair.Value.ApplyMapping(bound, design, this);
                    }
                }
            }
        }
        protected List<double> ShuffledCopy(List<double> source, Random random)
        {
            // Fisher–Yates shuffle on a copy: from the end, each slot swaps with a random slot at
            // or before it, and the source list is left unchanged.
            List<double> list = new List<double>(source);
            int num = list.Count;
            while (num > 1)
            {
                num--;
                int index = random.Next(num + 1);
                double temp = list[index];
                list[index] = list[num];
                list[num] = temp;
            }
            return list;
        }
        /// <summary>
        /// Like Randomize, but it uses Size rows and fills discrete levels in full passes before
        /// randomizing the leftover rows.
        /// </summary>
        public virtual void RandomizeByCounts(DesignMatrix design, Random random)
        {
            if (this.HasCounts)
            {
                this.FillByCounts(design, random, this.isNormalized);
            }
            else
            {
                if (this.IsUniform)
                {
                    double step = (this.High - this.Low) / (this.Size - 1);
                    double current = this.Low;
                    for (int i = 0; i < this.Size; i++)
                    {
                        double val = Math.Round(current, 2);
                        design.SetValue(val, i, this.Locus);
                        current += step;
                    }
                    this.SwapRandomly(design, random);
                }
                else
                {
                    // Example: Size 7 with 3 levels gives rounds 2 and remainder 1, so rows 0–5
                    // get levels 0, 1, 2, 0, 1, 2 in order and row 6 gets a random level.
                    int remainder = this.Size % this.ValueCount;
                    int rounds = this.size / this.ValueCount;
                    List<int> used = new List<int>();
                    int index = 0;
                    for (int j = 0; j < this.Size; j++)
                    {
                        if (rounds > 0)
                        {
                            design.SetValue(this.values[index], j, this.Locus);
                            index++;
                            if (index >= this.ValueCount)
                            {
                                rounds--;
                                if (rounds == 0)
                                {
                                    design.SetValue(this.values[index - 1], j, this.Locus);
                                }
                                index = 0;
                                continue;
                            }
                        }
                        // Leftover rows each get a level not yet used among them, so each level
                        // appears at most once more than the full passes; because remainder is
                        // less than ValueCount, enough unused levels remain.
                        if ((rounds == 0) && (remainder > 0))
                        {
                            int pick = random.Next(this.ValueCount);
                            while (used.Contains(pick))
                            {
                                pick = random.Next(this.ValueCount);
                            }
                            used.Add(pick);
                            design.SetValue(this.values[pick], j, this.Locus);
                        }
                    }
                    // Reorders the filled rows by a random permutation, so the ordered passes do
                    // not stay in level order.
                    this.Shuffle(design, random);
                }
                if (this.HasTransforms)
                {
                    foreach (Attribute attribute in this.Transforms)
                    {
                        double transformed = 0.0;
                        for (int k = 0; k < this.Size; k++)
                        {
                            transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                            design.SetValue(transformed, k, attribute.locus);
                        }
                    }
                }
                if (this.HasBindings)
                {
                    foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                    {
                        DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                        pair.Value.ApplyMapping(bound, design, this);
                    }
                }
            }
        }
        /// <summary>
        /// Uniform attributes get the same evenly spaced fill as the other paths; discrete ones
        /// draw each of Size rows independently, so level counts can be uneven and no shuffle is
        /// needed.
        /// </summary>
        public virtual void RandomizeUniform(DesignMatrix design, Random random)
        {
            if (this.HasCounts)
            {
                this.FillByCounts(design, random, this.isNormalized);
            }
            else
            {
                if (this.IsUniform)
                {
                    double step = (this.High - this.Low) / (this.Size - 1);
                    double current = this.Low;
                    for (int i = 0; i < this.Size; i++)
                    {
                        double val = Math.Round(current, 2);
                        design.SetValue(val, i, this.Locus);
                        current += step;
                    }
                    this.SwapRandomly(design, random);
                }
                else
                {
                    // Each row draws any level with equal chance.
                    for (int j = 0; j < this.Size; j++)
                    {
                        design.SetValue(this.values[random.Next(this.ValueCount)], j, this.Locus);
                    }
                }
                if (this.HasTransforms)
                {
                    foreach (Attribute attribute in this.Transforms)
                    {
                        double transformed = 0.0;
                        for (int k = 0; k < this.Size; k++)
                        {
                            transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                            design.SetValue(transformed, k, attribute.locus);
                        }
                    }
                }
                if (this.HasBindings)
                {
                    foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                    {
                        DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                        pair.Value.ApplyMapping(bound, design, this);
                    }
                }
            }
        }
        /// <summary>
        /// Counts how often each level appears in rows 0 to Size-1 and returns true at the first
        /// level whose count falls below its minimum or above its maximum; without count lists it
        /// returns false.
        /// </summary>
        public bool ViolatesCounts(DesignMatrix design)
        {
            if (this.HasCounts)
            {
                for (int i = 0; i < this.ValueCount; i++)
                {
                    double level = this.Values[i];
                    int minCount = this.GetMinCount(i);
                    int maxCount = this.GetMaxCount(i);
                    int count = 0;
                    for (int j = 0; j < this.Size; j++)
                    {
                        if (this.ReadValue(design, j) == level)
                        {
                            count++;
                        }
                    }
                    if ((count < minCount) || (count > maxCount))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Moves the Size values into a random order: a source row is drawn until one is found that
        /// has not been used, then written to the next slot. Each ordering is equally likely, and
        /// the design is marked changed afterwards.
        /// </summary>
        public void Shuffle(DesignMatrix design, Random random)
        {
            double[] column = new double[this.size];
            bool[] used = new bool[this.size];
            for (int i = 0; i < this.size; i++)
            {
                column[i] = design.GetValue(i, this.locus);
            }
            int index = 0;
            while (index < this.size)
            {
                int pick = random.Next(0, this.size);
                if (!used[pick])
                {
                    design.SetValue(column[pick], index++, this.locus);
                    used[pick] = true;
                }
            }
            design.MarkChanged();
        }
        /// <summary>
        /// Follows the same steps as RandomizeUniform: independent level draws for discrete
        /// attributes, the evenly spaced fill for uniform ones, then transforms and bindings.
        /// </summary>
        public virtual void RandomizeSelection(DesignMatrix design, Random random)
        {
            if (this.HasCounts)
            {
                this.FillByCounts(design, random, this.isNormalized);
            }
            else
            {
                if (this.IsUniform)
                {
                    double step = (this.High - this.Low) / (this.Size - 1);
                    double current = this.Low;
                    for (int i = 0; i < this.Size; i++)
                    {
                        double val = Math.Round(current, 2);
                        design.SetValue(val, i, this.Locus);
                        current += step;
                    }
                    this.SwapRandomly(design, random);
                }
                else
                {
                    for (int j = 0; j < this.Size; j++)
                    {
                        design.SetValue(this.values[random.Next(this.ValueCount)], j, this.Locus);
                    }
                }
                if (this.HasTransforms)
                {
                    foreach (Attribute attribute in this.Transforms)
                    {
                        double transformed = 0.0;
                        for (int k = 0; k < this.Size; k++)
                        {
                            transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                            design.SetValue(transformed, k, attribute.locus);
                        }
                    }
                }
                if (this.HasBindings)
                {
                    foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                    {
                        DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                        pair.Value.ApplyMapping(bound, design, this);
                    }
                }
            }
        }
        /// <summary>
        /// Writes each level's minimum number of copies from row 0 in level order, then fills the
        /// remaining rows up to Capacity by drawing without replacement from a pool of each level's
        /// spare copies. The normalized argument is not read.
        /// </summary>
        protected void FillByCounts(DesignMatrix design, Random random, bool normalized)
        {
            int row = 0;
            for (int i = 0; i < this.ValueCount; i++)
            {
                int minCount = this.minCounts[i];
                for (int j = 0; j < minCount; j++)
                {
                    design.SetValue(this.values[i], row, this.Locus);
                    row++;
                }
            }
            // Each level adds (maximum minus minimum) copies to the pool. Example: min {2, 1}, max
            // {3, -999} with Size 5 gives rows a, a, b, then a pool of one a and four b.
            List<double> list = new List<double>();
            for (int k = 0; k < this.ValueCount; k++)
            {
                int extra = this.GetMaxCount(k) - this.minCounts[k];
                for (int m = 0; m < extra; m++)
                {
                    list.Add(this.values[k]);
                }
            }
            // The pool must hold at least Capacity minus the sum of minimums entries; once it is
            // empty, list[0] throws ArgumentOutOfRangeException.
            while (row < this.Capacity)
            {
                int index = random.Next(0, list.Count);
                design.SetValue(list[index], row, this.Locus);
                list.RemoveAt(index);
                row++;
            }
            // The minimum copies sit at the top of the column in level order, so the random swaps
            // spread them out.
            this.SwapRandomly(design, random);

            if (this.HasTransforms)
            {
                foreach (Attribute attribute in this.Transforms)
                {
                    double transformed = 0.0;
                    for (int k = 0; k < this.Capacity; k++)
                    {
                        transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                        design.SetValue(transformed, k, attribute.locus);
                    }
                }
            }

            if (this.HasBindings)
            {
                foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                {
                    DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                    pair.Value.ApplyMapping(bound, design, this);
                }
            }
        }
        /// <summary>
        /// Swaps each row with a randomly drawn row; every SwapAt call also recomputes transforms
        /// and bound columns, so the cost grows with Capacity times the transform work.
        /// </summary>
        public void SwapRandomly(DesignMatrix design, Random random)
        {
            for (int i = 0; i < this.Capacity; i++)
            {
                // Draws from 0 to 99999 and reduces the draw modulo Capacity to get a row index.
                int other = random.Next(0x186a0) % this.Capacity;
                this.SwapAt(i, other, design);
            }
        }
        /// <summary>
        /// Writes the level at indices[i] into row i, so the list holds level indices, not values;
        /// a length other than Size throws ConfigurationException before anything is written.
        /// </summary>
        public virtual void ReorderBy(DesignMatrix design, List<int> indices)
        {
            if (this.Size != indices.Count)
            {
                throw new ConfigurationException(StringTable.a(19023));
            }
            for (int i = 0; i < this.Size; i++)
            {
                int index = indices[i];
                design.SetValue(this.values[index], i, this.Locus);
            }
        }
        /// <summary>
        /// index is a level position; a derived attribute takes the value from its parent's list,
        /// since its own list may be empty.
        /// </summary>
        public virtual void AssignValue(DesignMatrix design, int index, int row)
        {
            double num = 0.0;
            if (this.IsDerived)
            {
                num = this.Parent.Values[index];
            }
            else
            {
                num = this.Values[index];
            }
            design.SetValue(num, row, this.Locus);
        }
        public virtual void AssignValueAt(DesignMatrix design, double value, int row)
        {
            design.SetValue(value, row, this.Locus);
        }
        /// <summary>
        /// Row by row, takes source's level index, adds shift and wraps modulo this ValueCount. For
        /// example, with 3 levels, index 2 and shift 2 give 4 % 3 = 1. The sum must stay
        /// non-negative to be a valid index.
        /// </summary>
        public virtual void ShiftFrom(DesignMatrix design, Attribute source, int shift)
        {
            for (int i = 0; i < this.Size; i++)
            {
                int index = (source.GetIndexAt(design, i) + shift) % this.ValueCount;
                double level = 0.0;
                if (this.IsDerived)
                {
                    level = this.Parent.Values[index];
                }
                else
                {
                    level = this.Values[index];
                }
                design.SetValue(level, i, this.Locus);
            }
        }
        /// <summary>
        /// Copies by level position, not value: for each row, the level index of sourceAttribute in
        /// source selects this attribute's level, which is written to target at this Locus. For
        /// example, source levels {10, 20} and this {1, 2} map 20 to 2.
        /// </summary>
        public virtual void ApplyMapping(DesignMatrix target, DesignMatrix source, Attribute sourceAttribute)
        {
            for (int i = 0; i < this.Size; i++)
            {
                int index = sourceAttribute.GetIndexAt(source, i);
                double level = this.values[index];
                target.SetValue(level, i, this.Locus);
            }
        }
        /// <summary>
        /// Takes in a design and a row within it and then
        /// moves that attribute's level up one level, wrapping if necessary
        /// </summary>
        public void Increment(DesignMatrix design, int row)
        {
            // Wraps past the last level, so with 3 levels index 2 becomes 0.
            int index = (this.GetIndexAt(design, row) + 1) % this.ValueCount;
            double level = this.values[index];
            design.SetValue(level, row, this.Locus);
        }
        public virtual void Reverse(DesignMatrix design)
        {
            for (int i = 0; i < this.Size; i++)
            {
                double level = design.GetValue(i, this.Locus);
                int index = this.GetIndex(level);
                // Mirrors each row's level index, so with 4 levels index 0 becomes 3 and index 1
                // becomes 2; reading a cell that is not a level throws.
                int mirrored = (this.ValueCount - index) - 1;
                design.SetValue(this.values[mirrored], i, this.Locus);
            }
        }
        /// <summary>
        /// Tries random swaps of two distinct rows until design.FindViolation reports false, and
        /// returns true with those rows in first and second. After 50000 rejected attempts it
        /// returns false, and the out values hold the last pair tried, already swapped back.
        /// </summary>
        public virtual bool SearchBySwaps(out int first, out int second, DesignMatrix design, Random random)
        {
            bool found = false;
            int maxAttempts = 0xc350;
            int attempt = 1;
            first = 0;
            second = 0;
            while (!found)
            {
                if (attempt > maxAttempts)
                {
                    return false;
                }
                first = random.Next(0x186a0) % this.Capacity;
                second = random.Next(0x186a0) % this.Capacity;
                // Needs Capacity of at least 2; with one row no different index exists and this
                // loop does not end.
                while (second == first)
                {
                    second = random.Next(0x186a0) % this.Capacity;
                }
                this.SwapAt(first, second, design);
                // A rejected swap is undone by swapping the same pair again, which also reruns
                // transforms and bindings so they match the restored column.
                if (design.FindViolation())
                {
                    this.SwapAt(first, second, design);
                    attempt++;
                }
                else
                {
                    found = true;
                }
            }
            design.MarkChanged();
            return true;
        }
        /// <summary>
        /// Exchanges two rows of this column and then keeps dependent columns aligned: components
        /// in the same matrix, transform columns over all Capacity rows, and the same two rows in
        /// each bound matrix.
        /// </summary>
        public virtual void SwapAt(int first, int second, DesignMatrix design)
        {
            double num = design.GetValue(first, this.Locus);
            double num2 = design.GetValue(second, this.Locus);
            design.SetValue(num2, first, this.Locus);
            design.SetValue(num, second, this.Locus);
            // Component swaps recurse through SwapAt, so nested components, transforms and
            // bindings follow as well.
            if (this.IsAggregate)
            {
                foreach (Attribute attribute in this.Components)
                {
                    attribute.SwapAt(first, second, design);
                }
            }
            if (this.HasTransforms)
            {
                foreach (Attribute attribute in this.Transforms)
                {
                    double transformed = 0.0;
                    for (int k = 0; k < this.Capacity; k++)
                    {
                        transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                        design.SetValue(transformed, k, attribute.locus);
                    }
                }
            }
            if (this.HasBindings)
            {
                foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                {
                    DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                    pair.Value.SwapAt(first, second, bound);
                }
            }
            design.MarkChanged();
        }
        /// <summary>
        /// Like SwapAt, but returns false without changing anything when both cells already hold
        /// the same value; components and bound attributes also go through TrySwap, so they skip
        /// their own equal pairs.
        /// </summary>
        public bool TrySwap(int first, int second, DesignMatrix design)
        {
            double num = design.GetValue(first, this.Locus);
            double val = design.GetValue(second, this.Locus);
            if (num == val)
            {
                return false;
            }
            design.SetValue(val, first, this.Locus);
            design.SetValue(num, second, this.Locus);
            if (this.IsAggregate)
            {
                foreach (Attribute attribute in this.Components)
                {
                    attribute.TrySwap(first, second, design);
                }
            }
            if (this.HasTransforms)
            {
                foreach (Attribute attribute in this.Transforms)
                {
                    double transformed = 0.0;
                    for (int k = 0; k < this.Size; k++)
                    {
                        transformed = attribute.Evaluator.eo(design.GetRow(k), this.Context.NameIndex);
                        design.SetValue(transformed, k, attribute.locus);
                    }
                }
            }
            if (this.HasBindings)
            {
                foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                {
                    DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                    pair.Value.TrySwap(first, second, bound);
                }
            }
            design.MarkChanged();
            return true;
        }
        /// <summary>
        /// Keeps drawing random level positions until it finds a level different from the current
        /// cell. It needs at least two distinct levels, because otherwise every draw matches and
        /// the loop does not end.
        /// </summary>
        public void ChangeValue(int row, Random random, DesignMatrix design)
        {
            double num = design.GetValue(row, this.locus);
            int index = random.Next(this.Values.Count);
            while (this.Values[index] == num)
            {
                index = random.Next(this.Values.Count);
            }
            design.SetValue(this.Values[index], row, this.locus);
            design.MarkChanged();
        }
        /// <summary>
        /// Copies this column unchanged into the columns of children, then components, then bound
        /// attributes in their bound matrices, and recomputes transforms at the end.
        /// </summary>
        public void PropagateToLinked(DesignMatrix design)
        {
            if (this.HasChildren)
            {
                foreach (Attribute attribute in this.Children)
                {
                    for (int i = 0; i < this.size; i++)
                    {
                        design.SetValue(design.GetValue(i, this.locus), i, attribute.locus);
                    }
                }
            }
            if (this.IsAggregate)
            {
                foreach (Attribute attribute in this.Components)
                {
                    for (int i = 0; i < this.size; i++)
                    {
                        design.SetValue(design.GetValue(i, this.locus), i, attribute.locus);
                    }
                }
            }
            if (this.HasBindings)
            {
                foreach (KeyValuePair<int, Attribute> pair in this.Bindings)
                {
                    DesignMatrix bound = design.Evaluator.Nodes[pair.Key];
                    for (int i = 0; i < this.size; i++)
                    {
                        // The copy reads this attribute's locus in this design and writes it to
                        // the bound attribute's locus in the bound design.
                        bound.SetValue(design.GetValue(i, this.locus), i, pair.Value.locus);
                    }
                }
            }
            // Transforms run after the copies so their Evaluator sees rows in which linked columns
            // already hold the new values.
            if (this.HasTransforms)
            {
                foreach (Attribute attribute in this.Transforms)
                {
                    double transformed = 0.0;
                    for (int i = 0; i < this.Size; i++)
                    {
                        transformed = attribute.Evaluator.eo(design.GetRow(i), this.Context.NameIndex);
                        design.SetValue(transformed, i, attribute.locus);
                    }
                }
            }
            design.MarkChanged();
        }
        /// <summary>
        /// Maps each source row's level index through one stored permutation and writes the result
        /// to target through ReorderBy. For example, pattern [2, 0, 1] turns source indices [0, 1,
        /// 2, 0] into [2, 0, 1, 2]. BuildPermutations must have run first.
        /// </summary>
        public void ReorderByPattern(int patternIndex, DesignMatrix target, DesignMatrix source)
        {
            List<int> list = this.GetIndices(source);
            List<int> list2 = new List<int>();
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            object[] pattern = this.GetPermutations()[patternIndex];
            for (int i = 0; i < pattern.Length; i++)
            {
                int num = (int)pattern[i];
                dictionary.Add(i, num);
            }
            foreach (int num2 in list)
            {
                list2.Add(dictionary[num2]);
            }
            this.ReorderBy(target, list2);
        }
        /// <summary>
        /// Snapshot of rows 0 to Size-1 of this column, in row order.
        /// </summary>
        public List<double> ReadValues(DesignMatrix design)
        {
            List<double> list = new List<double>();
            for (int i = 0; i < this.Size; i++)
            {
                list.Add(design.GetValue(i, this.Locus));
            }
            return list;
        }
        /// <summary>
        /// Consumes the caller's list from the front, removing Size entries, so the list must hold
        /// at least that many values and is shorter afterwards.
        /// </summary>
        public void WriteValues(DesignMatrix design, List<double> levels)
        {
            for (int i = 0; i < this.Size; i++)
            {
                double val = levels[0];
                levels.RemoveAt(0);
                design.SetValue(val, i, this.Locus);
            }
        }
        /// <summary>
        /// Adds this level's violation to counts[i] for every row that holds the level, and returns
        /// the violation. For example, a level with maximum 3 found in 5 rows adds 2 to each of
        /// those 5 entries. counts needs at least Size entries.
        /// </summary>
        public virtual int AdjustCounts(int index, DesignMatrix design, List<int> counts)
        {
            double level = this.GetValue(index);
            int violation = this.GetViolation(index, design);
            if (violation != 0)
            {
                for (int i = 0; i < this.Size; i++)
                {
                    if (this.ReadValue(design, i) == level)
                    {
                        counts[i] += violation;
                    }
                }
            }
            return violation;
        }
        protected int GetMinCount(int index)
        {
            return this.MinCounts[index];
        }
        protected int GetMaxCount(int index)
        {
            // -999 is read as "up to Size", so that level's maximum never limits the column.
            if (this.MaxCounts[index] == -999)
            {
                return this.Size;
            }
            return this.MaxCounts[index];
        }
        /// <summary>
        /// Returns how far the level's count lies outside its [minimum, maximum] range: for
        /// example, minimum 2 with no occurrences gives 2, maximum 3 with 5 occurrences gives 2,
        /// and any count within range gives 0.
        /// </summary>
        public virtual int GetViolation(int index, DesignMatrix design)
        {
            if (!this.HasCounts)
            {
                return 0;
            }
            double level = this.GetValue(index);
            int minCount = this.GetMinCount(index);
            int maxCount = this.GetMaxCount(index);
            int count = 0;
            for (int i = 0; i < this.Size; i++)
            {
                if (this.ReadValue(design, i) == level)
                {
                    count++;
                }
            }
            int violation = 0;
            if (count < minCount)
            {
                violation = Math.Abs(minCount - count);
            }
            else if (count > maxCount)
            {
                violation = Math.Abs(count - maxCount);
            }
            return violation;
        }
        /// <summary>
        /// Counts each level over Size rows, sums the squared gaps from the equal share Size /
        /// ValueCount, and divides by (Size - share)² + share² × (Size - 1). Example: Size 6, 3
        /// levels, share 2: counts {2, 2, 2} give 0, and {6, 0, 0} give 24 / 36 ≈ 0.667.
        /// </summary>
        public double ComputeChiSquare(DesignMatrix design)
        {
            double expected = this.Size / ((double)this.ValueCount);
            double sum = 0.0;
            Hashtable hashtable = new Hashtable();
            foreach (double level in this.Values)
            {
                // A level listed twice in Values makes Hashtable.Add throw.
                hashtable.Add(level, 0);
            }
            for (int i = 0; i < this.Size; i++)
            {
                double key = this.ReadValue(design, i);
                // Cells holding a value that is not a level are skipped and add to no count.
                if (hashtable.ContainsKey(key))
                {
                    hashtable[key] = ((int)hashtable[key]) + 1;
                }
            }
            foreach (double level in hashtable.Keys)
            {
                double deviation = ((int)hashtable[level]) - expected;
                sum += Math.Pow(deviation, 2.0);
            }
            double maximum = Math.Pow(this.Size - expected, 2.0);
            return (sum / (maximum + (Math.Pow(expected, 2.0) * (this.Size - 1))));
        }

        public DesignGenerator Context
        {
            get
            {
                return this.context;
            }
            set
            {
                this.context = value;
            }
        }

        public int Size
        {
            get
            {
                return this.size;
            }
            set
            {
                this.size = value;
            }
        }

        public int Capacity
        {
            get
            {
                return this.capacity;
            }
            set
            {
                this.capacity = value;
            }
        }

        public int Locus
        {
            get
            {
                return this.locus;
            }
            // Only subclasses set Locus directly; other callers go through SetLocus.
            protected set
            {
                this.locus = value;
            }
        }

        public Alternative Option
        {
            get
            {
                return this.option;
            }
            set
            {
                this.option = value;
            }
        }

        public bool IsFixed
        {
            get
            {
                return this.isFixed;
            }
            // Only subclasses change this flag; CreateFixed sets the field directly.
            protected set
            {
                this.isFixed = value;
            }
        }

        /// <summary>
        /// The levels of the attribute
        /// </summary>
        public List<double> Values
        {
            get
            {
                return this.values;
            }
            // The setter is private, so from outside the list is changed through AddValue,
            // AddValueWithCounts or Reset, which keep indexByValue aligned with it.
            private set
            {
                this.values = value;
            }
        }

        public List<int> MinCounts
        {
            get
            {
                return this.minCounts;
            }
            set
            {
                this.minCounts = value;
            }
        }

        public List<int> MaxCounts
        {
            get
            {
                return this.maxCounts;
            }
            set
            {
                this.maxCounts = value;
            }
        }

        public bool IsHidden
        {
            get
            {
                return this.isHidden;
            }
            set
            {
                this.isHidden = value;
            }
        }
        public bool HasTransforms
        {
            get
            {
                return this.hasTransforms;
            }
            set
            {
                this.hasTransforms = value;
            }
        }
        /// <summary>
        /// The base class always reports false; subclasses may override it.
        /// </summary>
        public virtual bool IsLocked
        {
            get
            {
                return false;
            }
        }
        public List<Attribute> Transforms
        {
            get
            {
                return this.transforms;
            }
            set
            {
                this.transforms = value;
            }
        }
        public AttributeFormula Evaluator
        {
            get
            {
                return this.evaluator;
            }
            set
            {
                this.evaluator = value;
            }
        }
        /// <summary>
        /// True when either count list has entries, which sends every fill method through
        /// FillByCounts and turns on the count checks.
        /// </summary>
        public bool HasCounts
        {
            get
            {
                return ((this.MinCounts.Count > 0) || (this.MaxCounts.Count > 0));
            }
        }
        public double Low
        {
            get
            {
                return this.low;
            }
            set
            {
                this.low = value;
            }
        }
        public double High
        {
            get
            {
                return this.high;
            }
            set
            {
                this.high = value;
            }
        }
        public bool IsUniform
        {
            get
            {
                // While derived, the getter ignores this instance's own field and reads the
                // parent's, so setting it on a derived attribute has no visible effect.
                if (this.IsDerived)
                {
                    return this.Parent.IsUniform;
                }
                return this.isUniform;
            }
            set
            {
                this.isUniform = value;
            }
        }
        public bool IsNormalized
        {
            get
            {
                return this.isNormalized;
            }
            set
            {
                this.isNormalized = value;
            }
        }
        /// <summary>
        /// The base class always reports true; subclasses may override it.
        /// </summary>
        public virtual bool IsRequired
        {
            get
            {
                return true;
            }
        }
        public virtual bool IsAdjustable
        {
            get
            {
                return this.isAdjustable;
            }
            set
            {
                this.isAdjustable = value;
            }
        }

        public bool IsPermutable
        {
            get
            {
                return this.isPermutable;
            }
            set
            {
                this.isPermutable = value;
            }
        }

        public bool IsClamped
        {
            get
            {
                return this.isClamped;
            }
            set
            {
                this.isClamped = value;
            }
        }

        /// <summary>
        /// Follows the parent while derived, like IsUniform.
        /// </summary>
        public bool IsInverted
        {
            get
            {
                if (this.IsDerived)
                {
                    return this.Parent.IsInverted;
                }
                return this.isInverted;
            }
            set
            {
                this.isInverted = value;
            }
        }

        /// <summary>
        /// Follows the parent while derived; CheckCompatible's early exit and final comparison both
        /// read this getter.
        /// </summary>
        public bool IsFrozen
        {
            get
            {
                if (this.IsDerived)
                {
                    return this.Parent.IsFrozen;
                }
                return this.isFrozen;
            }
            set
            {
                this.isFrozen = value;
            }
        }

        /// <summary>
        /// Follows the parent while derived, like IsUniform.
        /// </summary>
        public bool IsSeeded
        {
            get
            {
                if (this.IsDerived)
                {
                    return this.Parent.IsSeeded;
                }
                return this.isSeeded;
            }
            set
            {
                this.isSeeded = value;
            }
        }

        public double Weight
        {
            get
            {
                return this.weight;
            }
            set
            {
                this.weight = value;
            }
        }

        public bool IsDerived
        {
            get
            {
                return this.isDerived;
            }
            set
            {
                this.isDerived = value;
            }
        }

        public Attribute Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        /// CopyFrom adds copies to the parent's list; PropagateToLinked copies this column into
        /// each child's locus.
        /// </summary>
        public List<Attribute> Children
        {
            get
            {
                return this.children;
            }
            set
            {
                this.children = value;
            }
        }
        /// <summary>
        /// PropagateToLinked tests this before it copies to children.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return (this.children.Count > 0);
            }
        }

        public bool IsMarked
        {
            get
            {
                return this.isMarked;
            }
            set
            {
                this.isMarked = value;
            }
        }

        public List<KeyValuePair<int, Attribute>> Bindings
        {
            get
            {
                return this.bindings;
            }
            set
            {
                this.bindings = value;
            }
        }
        /// <summary>
        /// Each fill, swap and propagate method tests this before it walks the bindings.
        /// </summary>
        public bool HasBindings
        {
            get
            {
                return (this.bindings.Count > 0);
            }
        }
        public bool IsAggregate
        {
            get
            {
                return this.isAggregate;
            }
            set
            {
                this.isAggregate = value;
            }
        }
        public bool IsPaired
        {
            get
            {
                return this.isPaired;
            }
            set
            {
                this.isPaired = value;
            }
        }
        /// <summary>
        /// True when the attribute is aggregate, paired, or both.
        /// </summary>
        public bool IsCombined
        {
            get
            {
                return (this.IsAggregate || this.IsPaired);
            }
        }
        public List<Attribute> Components
        {
            get
            {
                return this.components;
            }
            set
            {
                this.components = value;
            }
        }
        /// <summary>
        /// Replaces the components list with the caller's list itself, so later changes to that
        /// list are seen here.
        /// </summary>
        public void a(List<Attribute> attributes)
        {
            this.components = attributes;
        }
        public object[][] Permutations
        {
            get
            {
                return this.permutations;
            }
            set
            {
                this.permutations = value;
            }
        }
        /// <summary>
        /// Zero when BuildPermutations has not run, or when it ran on an attribute with no levels.
        /// </summary>
        public int PermutationCount
        {
            get
            {
                if (this.permutations == null)
                {
                    return 0;
                }
                return this.permutations.Length;
            }
        }

        /// <summary>
        /// The name
        /// </summary>
        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// The full name
        /// </summary>
        public virtual string FullName
        {
            get
            {
                // When Option is set, Name is joined after a prefix built from Option; otherwise
                // the plain Name is returned.
                if (this.Option != null)
                {
                    return this.Option.e + StringTable.a(32743) + this.Name;
                }
                return this.Name;
            }
        }
    }
}
