/*
 * Holds the settings, parameter list and per-column codes of one model, and turns them into the
 * draw matrices and per-row multipliers that an evaluator object works on. Parameters and terms
 * are added first. Assemble then builds a DesignMatrix2 from this object and records its row
 * count, and CreateEvaluator hands that count and ColumnCount to a new model object.
 * BuildContrastMatrix relies on Assembler.ProcessedRuns, RowIndexes and ColumnIndexes. It fills
 * Matrices, Gradients and Jacobian either from a fixed grid of nodes and weights or from a sampler
 * chosen by ColumnEnd. ApplyOrder, CreateSubModel and CreateReduced then rearrange or derive
 * models from this state.
 */
using System;
using System.Collections.Generic;
using System.Data;

public class ModelSpec : OutputSettings, ICloneable
{
	private int columnCount;
	public int ColumnCount
	{
		get
		{
			return columnCount;
		}
		set
		{
			columnCount = value;
		}
	}
	private int rowCount;
	public int RowCount
	{
		get
		{
			return rowCount;
		}
		set
		{
			rowCount = value;
		}
	}
	private int levelIndex;
	public int LevelIndex
	{
		get
		{
			return levelIndex;
		}
		set
		{
			levelIndex = value;
		}
	}
	private int stageIndex;
	public int StageIndex
	{
		get
		{
			return stageIndex;
		}
		set
		{
			stageIndex = value;
		}
	}
	private int groupKind;
	public int GroupKind
	{
		get
		{
			return groupKind;
		}
		set
		{
			groupKind = value;
		}
	}
	private bool isFinalized;
	public bool IsFinalized
	{
		get
		{
			return isFinalized;
		}
		set
		{
			isFinalized = value;
		}
	}
	/// <summary>
	/// Filled only by InitializeQuadrature, which BuildContrastMatrix calls when ColumnEnd is 4.
	/// Row n-1 holds the n nodes, and the matching row of QuadratureWeights holds their n weights.
	/// </summary>
	protected double[][] QuadratureNodes;
	protected double[][] QuadratureWeights;
	/// <summary>
	/// -1 means no fixed node count. BuildContrastMatrix tests this value against -1 rather than
	/// reading HasFixedLevel.
	/// </summary>
	protected int fixedLevel = -1;
	public int FixedLevel
	{
		get
		{
			return fixedLevel;
		}
		// Any assignment, even of -1, sets hasFixedLevel, and nothing in this class clears it
		// again.
		set
		{
			fixedLevel = value;
			hasFixedLevel = true;
		}
	}
	protected bool hasFixedLevel;
	public bool HasFixedLevel
	{
		get
		{
			return hasFixedLevel;
		}
	}
	/// <summary>
	/// Becomes true only through AddTerm or AddTerms. Assigning Indexes directly leaves it
	/// unchanged, so it can be false while Indexes holds entries.
	/// </summary>
	protected bool hasTerms;
	public bool HasTerms
	{
		get
		{
			return hasTerms;
		}
	}
	/// <summary>
	/// In the grid branch of BuildContrastMatrix these entries are the node counts, one per drawn
	/// dimension, taken in order when FixedLevel is -1.
	/// </summary>
	private List<int> indexes = new List<int>();
	public List<int> Indexes
	{
		get
		{
			return indexes;
		}
		set
		{
			indexes = value;
		}
	}
	public void AddTerm(int term)
	{
		indexes.Add(term);
		hasTerms = true;
	}
	/// <summary>
	/// An empty list adds nothing and leaves HasTerms as it was.
	/// </summary>
	public void AddTerms(List<int> terms)
	{
		foreach (int term in terms)
		{
			indexes.Add(term);
			hasTerms = true;
		}
	}
	public int TermCount
	{
		get
		{
			return indexes.Count;
		}
	}
	private bool useCentering;
	public bool UseCentering
	{
		get
		{
			return useCentering;
		}
		set
		{
			useCentering = value;
		}
	}
	private bool useScaling;
	public bool UseScaling
	{
		get
		{
			return useScaling;
		}
		set
		{
			useScaling = value;
		}
	}
	private int order = -1;
	public int Order
	{
		get
		{
			return order;
		}
		set
		{
			order = value;
		}
	}
	private bool isSymmetric;
	public bool IsSymmetric
	{
		get
		{
			return isSymmetric;
		}
		set
		{
			isSymmetric = value;
		}
	}
	private double threshold = 1E-05;
	public double Threshold
	{
		get
		{
			return threshold;
		}
		set
		{
			threshold = value;
		}
	}
	private int dimension;
	public int Dimension
	{
		get
		{
			return dimension;
		}
		set
		{
			dimension = value;
		}
	}
	protected string label;
	public string Label2
	{
		get
		{
			return label;
		}
		set
		{
			label = value;
		}
	}
	protected string title;
	public string Title
	{
		get
		{
			return title;
		}
		set
		{
			title = value;
		}
	}
	protected string caption;
	public string Caption
	{
		get
		{
			return caption;
		}
		set
		{
			caption = value;
		}
	}
	protected string prefix = "";
	public string Prefix
	{
		get
		{
			return prefix;
		}
		set
		{
			prefix = value;
		}
	}
	protected string suffix = "";
	public string Suffix
	{
		get
		{
			return suffix;
		}
		set
		{
			suffix = value;
		}
	}
	protected double[] values;
	public double[] Values
	{
		get
		{
			return values;
		}
		set
		{
			values = value;
		}
	}
	/// <summary>
	/// The default text comes from the shared string table. Assigning through DefaultName also sets
	/// IsLabelSet, but writing the field directly does not.
	/// </summary>
	protected string defaultName = StringTable.a(39899);
	public string DefaultName
	{
		get
		{
			return defaultName;
		}
		set
		{
			defaultName = value;
			IsLabelSet = true;
		}
	}
	public bool IsLabelSet = false;
	private double precision = 1E-06;
	public double Precision3
	{
		get
		{
			return precision;
		}
		set
		{
			precision = value;
		}
	}
	/// <summary>
	/// Each parameter's Position equals its index here only when every parameter is added through
	/// AddParameter. CreateReduced indexes this list by those positions.
	/// </summary>
	public List<Ngene.Parameter> Parameters = new List<Ngene.Parameter>();
	public List<Ngene.Parameter> ExtraParameters = new List<Ngene.Parameter>();
	private bool[] activeFlags;
	public bool[] ActiveFlags
	{
		get
		{
			return activeFlags;
		}
		set
		{
			activeFlags = value;
		}
	}
	protected SampleSet basis;
	public SampleSet Basis
	{
		get
		{
			return basis;
		}
		set
		{
			basis = value;
		}
	}
	private DesignMatrix2 assembler;
	public DesignMatrix2 Assembler
	{
		get
		{
			return assembler;
		}
		set
		{
			assembler = value;
		}
	}
	public List<string> Names = new List<string>();
	private List<int> columnIndexes = new List<int>();
	public List<int> ColumnIndexes
	{
		get
		{
			return columnIndexes;
		}
		set
		{
			columnIndexes = value;
		}
	}
	private List<int> rowIndexes = new List<int>();
	public List<int> RowIndexes
	{
		get
		{
			return rowIndexes;
		}
		set
		{
			rowIndexes = value;
		}
	}
	private List<double[,]> matrices = new List<double[,]>();
	public List<double[,]> Matrices
	{
		get
		{
			return matrices;
		}
		set
		{
			matrices = value;
		}
	}
	private List<double[,]> gradients = new List<double[,]>();
	public List<double[,]> Gradients
	{
		get
		{
			return gradients;
		}
		set
		{
			gradients = value;
		}
	}
	/// <summary>
	/// One value per row and grid point. In the grid branch each value is the point count times the
	/// product of the point's weights. In the sampler branch each value is reset to 1.
	/// </summary>
	private double[,] jacobian;
	public double[,] Jacobian
	{
		get
		{
			return jacobian;
		}
		set
		{
			jacobian = value;
		}
	}
	private int[] columnOrder;
	public int[] ColumnOrder
	{
		get
		{
			return columnOrder;
		}
		set
		{
			columnOrder = value;
		}
	}
	private bool isActive = true;
	public bool IsActive
	{
		get
		{
			return isActive;
		}
		set
		{
			isActive = value;
		}
	}
	private bool defaults;
	public bool Defaults
	{
		get
		{
			return defaults;
		}
		set
		{
			defaults = value;
		}
	}
	private bool isBalanced;
	public bool IsBalanced
	{
		get
		{
			return isBalanced;
		}
		set
		{
			isBalanced = value;
		}
	}
	private string description = "";
	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}
	private int partCount;
	public int PartCount
	{
		get
		{
			return partCount;
		}
		set
		{
			partCount = value;
		}
	}
	private int partSize;
	public int PartSize
	{
		get
		{
			return partSize;
		}
		set
		{
			partSize = value;
		}
	}
	private int partOffset;
	public int PartOffset
	{
		get
		{
			return partOffset;
		}
		set
		{
			partOffset = value;
		}
	}
	private bool isOrthogonal;
	public bool IsOrthogonal
	{
		get
		{
			return isOrthogonal;
		}
		set
		{
			isOrthogonal = value;
		}
	}
	private bool isWeighted;
	public bool IsWeighted
	{
		get
		{
			return isWeighted;
		}
		set
		{
			isWeighted = value;
		}
	}
	private bool isSealed;
	public bool IsSealed
	{
		get
		{
			return isSealed;
		}
		set
		{
			isSealed = value;
		}
	}
	private double tolerance = 0;
	public double Tolerance
	{
		get
		{
			return tolerance;
		}
		set
		{
			tolerance = value;
		}
	}
	private bool isLocked = false;
	public bool IsLocked
	{
		get
		{
			return isLocked;
		}
		set
		{
			isLocked = value;
		}
	}
	private bool isVisible = true;
	public bool IsVisible
	{
		get
		{
			return isVisible;
		}
		set
		{
			isVisible = value;
		}
	}
	private bool isSaturated = false;
	public bool IsSaturated
	{
		get
		{
			return isSaturated;
		}
		set
		{
			isSaturated = value;
		}
	}
	private int startIndex = -1;
	public int StartIndex
	{
		get
		{
			return startIndex;
		}
		set
		{
			startIndex = value;
		}
	}
	private int endIndex = -1;
	public int EndIndex
	{
		get
		{
			return endIndex;
		}
		set
		{
			endIndex = value;
		}
	}
	private int sourceIndex = -1;
	public int SourceIndex
	{
		get
		{
			return sourceIndex;
		}
		set
		{
			sourceIndex = value;
		}
	}
	/// <summary>
	/// Exposed under the property name bq.
	/// </summary>
	private int targetIndex = -1;
	public int bq
	{
		get
		{
			return targetIndex;
		}
		set
		{
			targetIndex = value;
		}
	}
	private int minIndex = -1;
	public int MinIndex
	{
		get
		{
			return minIndex;
		}
		set
		{
			minIndex = value;
		}
	}
	/// <summary>
	/// Stays -1 until BuildContrastMatrix sets it, and HasPivot reports whether that has happened.
	/// It is the number of points per row in each matrix.
	/// </summary>
	private int maxIndex = -1;
	public int MaxIndex
	{
		get
		{
			return maxIndex;
		}
		set
		{
			maxIndex = value;
		}
	}
	/// <summary>
	/// The number of draws read per row in the sampler branch. It is set equal to MaxIndex by the
	/// grid branch and by the symmetry step.
	/// </summary>
	private int resultIndex = -1;
	public int ResultIndex
	{
		get
		{
			return resultIndex;
		}
		set
		{
			resultIndex = value;
		}
	}
	private int anchorIndex = -1;
	public int AnchorIndex
	{
		get
		{
			return anchorIndex;
		}
		set
		{
			anchorIndex = value;
		}
	}
	private int columnStart = -1;
	public int ColumnStart
	{
		get
		{
			return columnStart;
		}
		set
		{
			columnStart = value;
		}
	}
	private int columnEnd = -1;
	public int ColumnEnd
	{
		get
		{
			return columnEnd;
		}
		set
		{
			columnEnd = value;
		}
	}
	private bool useSymmetry = false;
	public bool UseSymmetry
	{
		get
		{
			return useSymmetry;
		}
		set
		{
			useSymmetry = value;
		}
	}
	/// <summary>
	/// True once MaxIndex holds anything other than its -1 default.
	/// </summary>
	public bool HasPivot
	{
		get
		{
			if (maxIndex == -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
	private int minimumWidth = 1;
	public int MinimumWidth
	{
		get
		{
			return minimumWidth;
		}
		set
		{
			minimumWidth = value;
		}
	}
	private bool isDirty;
	public bool IsDirty
	{
		get
		{
			return isDirty;
		}
		set
		{
			isDirty = value;
		}
	}
	private SampleSet transform;
	public SampleSet Transform
	{
		get
		{
			return transform;
		}
		set
		{
			transform = value;
		}
	}
	public List<Condition2> Terms = new List<Condition2>();
	private List<int> indexList;
	public List<int> IndexList
	{
		get
		{
			return indexList;
		}
		set
		{
			indexList = value;
		}
	}
	public List<Condition2> Effects = new List<Condition2>();
	public List<ProcessingOptions> Levels = new List<ProcessingOptions>();
	private List<Ngene.Variable> variables = new List<Ngene.Variable>();
	public List<Ngene.Variable> Variables
	{
		get
		{
			return variables;
		}
		set
		{
			variables = value;
		}
	}
	private int kind = -1;
	public int Kind
	{
		get
		{
			return kind;
		}
		set
		{
			kind = value;
		}
	}
	public ModelSpec()
	{
		// Kind starts from a value read from SettingsStore, not from the field's -1 initializer.
		Kind = SettingsStore.CachedNumSearchItemsRetainedInMemory;
	}
	object ICloneable.Clone()
	{
		return Clone();
	}
	/// <summary>
	/// MemberwiseClone copies only references. The Parameters list and the ActiveFlags and
	/// ColumnOrder arrays are then copied, so changing their membership does not touch the
	/// original, but the Parameter objects inside are still shared. Indexes, Names, RowIndexes,
	/// ColumnIndexes, Matrices, Gradients, Terms, Effects, Levels and Variables remain the same
	/// instances in both objects.
	/// </summary>
	public virtual ModelSpec Clone()
	{
		ModelSpec copy = MemberwiseClone() as ModelSpec;
		if (Parameters != null)
		{
			copy.Parameters = new List<Ngene.Parameter>(Parameters);
		}
		if (ActiveFlags != null)
		{
			copy.ActiveFlags = (bool[])ActiveFlags.Clone();
		}
		if (columnOrder != null)
		{
			copy.ColumnOrder = (int[])ColumnOrder.Clone();
		}
		return copy;
	}
	public void AddEffect(Condition2 effect)
	{
		Effects.Add(effect);
	}
	public void AddLevel(ProcessingOptions level)
	{
		Levels.Add(level);
	}
	/// <summary>
	/// RowIndexes and ColumnIndexes are parallel lists holding a code per column. A ColumnIndexes
	/// value of -1 marks the column as inactive for every drawing step in this class.
	/// </summary>
	public bool IsCategorical(int index)
	{
		if (RowIndexes[index] == 5)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True only for code 5 columns that are also active.
	/// </summary>
	public bool IsMarked(int index)
	{
		if (RowIndexes[index] == 5 && ColumnIndexes[index] != -1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Codes 1 and 4 are always true and code 5 is always false. Any other code is true only when
	/// the column is active. BuildContrastMatrix uses this to decide which non-drawn columns still
	/// get a null placeholder in Matrices.
	/// </summary>
	public bool IsContinuous(int index)
	{
		if (RowIndexes[index] == 1)
		{
			return true;
		}
		if (RowIndexes[index] == 4)
		{
			return true;
		}
		if (RowIndexes[index] == 5)
		{
			return false;
		}
		if (ColumnIndexes[index] == -1)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// True for code 4 whatever its ColumnIndexes value, and true for code 2 only when the column
	/// is inactive.
	/// </summary>
	public bool IsIgnored(int index)
	{
		if (RowIndexes[index] == 4)
		{
			return true;
		}
		if (ColumnIndexes[index] == -1 && RowIndexes[index] == 2)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// True as soon as any parameter has Rounded set, and false for an empty list.
	/// </summary>
	public bool HasRandomParameter
	{
		get
		{
			foreach (Ngene.Parameter parameter in Parameters)
			{
				if (parameter.Rounded)
				{
					return true;
				}
			}
			return false;
		}
	}
	public void AddParameter(Ngene.Parameter parameter)
	{
		// Position is the count before the add, so parameters added this way get 0, 1, 2 and so
		// on, matching their list index.
		parameter.Position = Parameters.Count;
		Parameters.Add(parameter);
	}
	/// <summary>
	/// Only unlocked parameters contribute. CollectVariables gets the variables field by reference,
	/// so it may replace the list that Variables returns.
	/// </summary>
	public override void Configure(List<ParseMessage> messages)
	{
		foreach (Ngene.Parameter parameter in Parameters)
		{
			if (!parameter.Locked)
			{
				parameter.CollectVariables(ref variables, this);
			}
		}
	}
	/// <summary>
	/// Other GroupKind values leave ColumnCount untouched.
	/// </summary>
	public void SyncColumnCount()
	{
		if (GroupKind == 5 || GroupKind == 6)
		{
			ColumnCount = RowIndexes.Count;
		}
	}
	/// <summary>
	/// Each call builds a new assembler from the current Basis, Terms, Effects and Levels.
	/// StageIndex takes the resulting row count, which CreateEvaluator later reads, so Assemble
	/// must run first.
	/// </summary>
	public void Assemble(ref List<ParseMessage> messages)
	{
		Assembler = new DesignMatrix2(this);
		Assembler.Build(ref messages, Basis, Terms, Effects, Levels);
		StageIndex = Assembler.RowCount;
	}
	/// <summary>
	/// GroupKind must be 1, 5 or 6, choosing among the three model classes. The model is sized from
	/// ColumnCount and StageIndex before Allocate is called, so both must be set beforehand.
	/// </summary>
	public ChoiceModel CreateEvaluator()
	{
		ChoiceModel model = null;
		if (GroupKind == 1)
		{
			model = new ChoiceModel();
		}
		else
		{
			if (GroupKind == 5)
			{
				model = new ProbabilityModel();
			}
			else
			{
				if (GroupKind == 6)
				{
					model = new LogProbabilityModel();
				}
			}
		}
		model.Design = this;
		model.parameterCount = ColumnCount;
		model.rowCount = StageIndex;
		model.Allocate();
		return model;
	}
	/// <summary>
	/// Builds a GroupKind 1 copy with one locked parameter for each level from 1 to LevelIndex-1,
	/// and then assembles it. For example, LevelIndex 3 gives two parameters for levels 1 and 2,
	/// ColumnCount 2, and ActiveFlags [true, true, false]. Clearing Parameters here does not empty
	/// this object's list, because Clone gave the copy its own list.
	/// </summary>
	public ModelSpec CreateSubModel()
	{
		ModelSpec subModel = Clone();
		subModel.GroupKind = 1;
		subModel.ColumnCount = LevelIndex - 1;
		subModel.IsFinalized = true;
		subModel.Matrices = new List<double[,]>();
		subModel.ActiveFlags = new bool[LevelIndex];
		subModel.Parameters.Clear();
		for (int level = 1; level < LevelIndex; level++)
		{
			Ngene.Parameter parameter = new Ngene.Parameter(LevelIndex);
			string levelText = level.ToString();
			// Each label is the string-table prefix followed by the level number.
			parameter.Label = StringTable.a(39894) + levelText;
			parameter.Locked = true;
			parameter.AddLevelEntry(level, new List<string>());
			subModel.AddParameter(parameter);
			subModel.ActiveFlags[level - 1] = true;
		}
		subModel.ActiveFlags[LevelIndex - 1] = false;
		List<ParseMessage> messages = new List<ParseMessage>();
		subModel.Assemble(ref messages);
		return subModel;
	}
	public DataTable GetDataTable()
	{
		// base.Precision is the OutputSettings value, not Precision3.
		List<string> labels = CollectLabels();
		return Basis.SummarizeSelected(base.Precision, labels);
	}
	/// <summary>
	/// Walks every parameter and, within each, levels 1 to LevelIndex, keeping the first spelling
	/// of each name. Names are compared in lower case, so "Price" followed by "price" yields only
	/// "Price".
	/// </summary>
	protected List<string> CollectLabels()
	{
		List<string> labels = new List<string>();
		Dictionary<string, string> seen = new Dictionary<string, string>();
		foreach (Ngene.Parameter parameter in Parameters)
		{
			for (int level = 0; level < LevelIndex; level++)
			{
				foreach (List<string> entry in parameter.GetLevelEntries(level + 1))
				{
					foreach (string name in entry)
					{
						if (!seen.ContainsKey(name.ToLower()))
						{
							labels.Add(name);
							seen.Add(name.ToLower(), "");
						}
					}
				}
			}
		}
		return labels;
	}

	/// <summary>
	/// The number is 1-based and must be at least 1. With Names ["a","b"], GetName(2) returns "b"
	/// and GetName(3) falls back to "3".
	/// </summary>
	public string GetName(int number)
	{
		string name = number.ToString();
		if (number <= Names.Count)
		{
			name = Names[number - 1];
		}
		return name;
	}
	/// <summary>
	/// Only parameters with Rounded set are joined, with the string-table separator between them
	/// and none before the first. If none qualify, the result is the empty string.
	/// </summary>
	public string JoinNames()
	{
		string joined = "";
		bool first = true;
		foreach (Ngene.Parameter parameter in Parameters)
		{
			if (parameter.Rounded)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					joined = joined + StringTable.a(2841);
				}
				joined = joined + parameter.Label;
			}
		}
		return joined;
	}
	protected bool IsOrdinal
	{
		get
		{
			if (GroupKind == 6)
			{
				return true;
			}
			return false;
		}
	}
	public void AddBasisTerm(Condition2 term)
	{
		Terms.Add(term);
	}
	/// <summary>
	/// Row n-1 of each table holds an n-point rule, for n from 1 to 32. Nodes are symmetric about
	/// zero, odd rows have a zero middle node, and each weight row sums to about one. Outer weights
	/// below the printed precision appear as 0 in the larger rows.
	/// </summary>
	private void InitializeQuadrature()
	{
		QuadratureNodes = new double[32][];
		QuadratureNodes[0] = new double[]
			{
				0
			};
		QuadratureNodes[1] = new double[]
			{
				-0.707106781,
				0.707106781
			};
		QuadratureNodes[2] = new double[]
			{
				-1.224744871,
				0,
				1.224744871
			};
		QuadratureNodes[3] = new double[]
			{
				-1.650680124,
				-0.524647623,
				0.524647623,
				1.650680124
			};
		QuadratureNodes[4] = new double[]
			{
				-2.02018287,
				-0.958572465,
				0,
				0.958572465,
				2.02018287
			};
		QuadratureNodes[5] = new double[]
			{
				-2.350604974,
				-1.335849074,
				-0.436077412,
				0.436077412,
				1.335849074,
				2.350604974
			};
		QuadratureNodes[6] = new double[]
			{
				-2.651961357,
				-1.673551629,
				-0.816287883,
				0,
				0.816287883,
				1.673551629,
				2.651961357
			};
		QuadratureNodes[7] = new double[]
			{
				-2.93063742,
				-1.981656757,
				-1.157193712,
				-0.38118699,
				0.38118699,
				1.157193712,
				1.981656757,
				2.93063742
			};
		QuadratureNodes[8] = new double[]
			{
				-3.190993202,
				-2.266580585,
				-1.468553289,
				-0.723551019,
				0,
				0.723551019,
				1.468553289,
				2.266580585,
				3.190993202
			};
		QuadratureNodes[9] = new double[]
			{
				-3.436159119,
				-2.532731674,
				-1.756683649,
				-1.03661083,
				-0.342901327,
				0.342901327,
				1.03661083,
				1.756683649,
				2.532731674,
				3.436159119
			};
		QuadratureNodes[10] = new double[]
			{
				-3.668470847,
				-2.7832901,
				-2.025948016,
				-1.326557084,
				-0.656809567,
				0,
				0.656809567,
				1.326557084,
				2.025948016,
				2.7832901,
				3.668470847
			};
		QuadratureNodes[11] = new double[]
			{
				-3.889724898,
				-3.020637025,
				-2.279507081,
				-1.597682635,
				-0.947788391,
				-0.314240376,
				0.314240376,
				0.947788391,
				1.597682635,
				2.279507081,
				3.020637025,
				3.889724898
			};
		QuadratureNodes[12] = new double[]
			{
				-4.101337596,
				-3.246608978,
				-2.519735686,
				-1.853107652,
				-1.220055037,
				-0.605763879,
				0,
				0.605763879,
				1.220055037,
				1.853107652,
				2.519735686,
				3.246608978,
				4.101337596
			};
		QuadratureNodes[13] = new double[]
			{
				-4.30444857,
				-3.462656934,
				-2.748470725,
				-2.095183259,
				-1.476682731,
				-0.878713787,
				-0.291745511,
				0.291745511,
				0.878713787,
				1.476682731,
				2.095183259,
				2.748470725,
				3.462656934,
				4.30444857
			};
		QuadratureNodes[14] = new double[]
			{
				-4.499990707,
				-3.669950373,
				-2.967166928,
				-2.325732486,
				-1.719992575,
				-1.136115585,
				-0.565069583,
				0,
				0.565069583,
				1.136115585,
				1.719992575,
				2.325732486,
				2.967166928,
				3.669950373,
				4.499990707
			};
		QuadratureNodes[15] = new double[]
			{
				-4.688738939,
				-3.869447905,
				-3.176999162,
				-2.546202158,
				-1.951787991,
				-1.380258539,
				-0.822951449,
				-0.273481046,
				0.273481046,
				0.822951449,
				1.380258539,
				1.951787991,
				2.546202158,
				3.176999162,
				3.869447905,
				4.688738939
			};
		QuadratureNodes[16] = new double[]
			{
				-4.871345194,
				-4.061946676,
				-3.378932091,
				-2.757762916,
				-2.173502827,
				-1.612924314,
				-1.067648726,
				-0.531633001,
				0,
				0.531633001,
				1.067648726,
				1.612924314,
				2.173502827,
				2.757762916,
				3.378932091,
				4.061946676,
				4.871345194
			};
		QuadratureNodes[17] = new double[]
			{
				-5.048364009,
				-4.248117874,
				-3.573769068,
				-2.961377506,
				-2.386299089,
				-1.835531604,
				-1.300920858,
				-0.776682919,
				-0.258267751,
				0.258267751,
				0.776682919,
				1.300920858,
				1.835531604,
				2.386299089,
				2.961377506,
				3.573769068,
				4.248117874,
				5.048364009
			};
		QuadratureNodes[18] = new double[]
			{
				-5.220271691,
				-4.428532807,
				-3.762187352,
				-3.157848818,
				-2.59113379,
				-2.04923171,
				-1.524170619,
				-1.010368387,
				-0.503520163,
				0,
				0.503520163,
				1.010368387,
				1.524170619,
				2.04923171,
				2.59113379,
				3.157848818,
				3.762187352,
				4.428532807,
				5.220271691
			};
		QuadratureNodes[19] = new double[]
			{
				-5.38748089,
				-4.60368245,
				-3.94476404,
				-3.347854567,
				-2.788806058,
				-2.254974002,
				-1.738537712,
				-1.234076215,
				-0.737473729,
				-0.245340708,
				0.245340708,
				0.737473729,
				1.234076215,
				1.738537712,
				2.254974002,
				2.788806058,
				3.347854567,
				3.94476404,
				4.60368245,
				5.38748089
			};
		QuadratureNodes[20] = new double[]
			{
				-5.550351873,
				-4.773992343,
				-4.121995547,
				-3.531972877,
				-2.979991208,
				-2.453552125,
				-1.944962949,
				-1.448934251,
				-0.961499634,
				-0.479450707,
				0,
				0.479450707,
				0.961499634,
				1.448934251,
				1.944962949,
				2.453552125,
				2.979991208,
				3.531972877,
				4.121995547,
				4.773992343,
				5.550351873
			};
		QuadratureNodes[21] = new double[]
			{
				-5.709201353,
				-4.939834131,
				-4.294312481,
				-3.710701533,
				-3.165265909,
				-2.645637441,
				-2.144233593,
				-1.655874373,
				-1.176713958,
				-0.703686097,
				-0.23417914,
				0.23417914,
				0.703686097,
				1.176713958,
				1.655874373,
				2.144233593,
				2.645637441,
				3.165265909,
				3.710701533,
				4.294312481,
				4.939834131,
				5.709201353
			};
		QuadratureNodes[22] = new double[]
			{
				-5.864309499,
				-5.10153461,
				-4.462091174,
				-3.884472708,
				-3.34512716,
				-2.831803787,
				-2.337016211,
				-1.855677038,
				-1.384039586,
				-0.919151465,
				-0.45853835,
				0,
				0.45853835,
				0.919151465,
				1.384039586,
				1.855677038,
				2.337016211,
				2.831803787,
				3.34512716,
				3.884472708,
				4.462091174,
				5.10153461,
				5.864309499
			};
		QuadratureNodes[23] = new double[]
			{
				-6.015925561,
				-5.259382928,
				-4.625662756,
				-4.053664402,
				-3.520006813,
				-3.012546138,
				-2.523881017,
				-2.049003574,
				-1.584250011,
				-1.126760818,
				-0.674171107,
				-0.224414547,
				0.224414547,
				0.674171107,
				1.126760818,
				1.584250011,
				2.049003574,
				2.523881017,
				3.012546138,
				3.520006813,
				4.053664402,
				4.625662756,
				5.259382928,
				6.015925561
			};
		QuadratureNodes[24] = new double[]
			{
				-6.164272434,
				-5.413636355,
				-4.785320367,
				-4.218609444,
				-3.690282877,
				-3.188294924,
				-2.705320237,
				-2.23642013,
				-1.778001124,
				-1.327280702,
				-0.881982756,
				-0.440147299,
				0,
				0.440147299,
				0.881982756,
				1.327280702,
				1.778001124,
				2.23642013,
				2.705320237,
				3.188294924,
				3.690282877,
				4.218609444,
				4.785320367,
				5.413636355,
				6.164272434
			};
		QuadratureNodes[25] = new double[]
			{
				-6.309550386,
				-5.564524982,
				-4.941324957,
				-4.379602663,
				-3.85628842,
				-3.359427182,
				-2.88176222,
				-2.418415765,
				-1.965854786,
				-1.521361517,
				-1.082733011,
				-0.648095214,
				-0.215777856,
				0.215777856,
				0.648095214,
				1.082733011,
				1.521361517,
				1.965854786,
				2.418415765,
				2.88176222,
				3.359427182,
				3.85628842,
				4.379602663,
				4.941324957,
				5.564524982,
				6.309550386
			};
		QuadratureNodes[26] = new double[]
			{
				-6.451940141,
				-5.712255553,
				-5.093910003,
				-4.536906663,
				-4.01831867,
				-3.52627534,
				-3.05358242,
				-2.595416339,
				-2.148296645,
				-1.709560739,
				-1.277066817,
				-0.849011342,
				-0.423807901,
				0,
				0.423807901,
				0.849011342,
				1.277066817,
				1.709560739,
				2.148296645,
				2.595416339,
				3.05358242,
				3.52627534,
				4.01831867,
				4.536906663,
				5.093910003,
				5.712255553,
				6.451940141
			};
		QuadratureNodes[27] = new double[]
			{
				-6.591605442,
				-5.857014641,
				-5.243285373,
				-4.690756524,
				-4.176636742,
				-3.689134238,
				-3.221112077,
				-2.767795353,
				-2.325749843,
				-1.892360497,
				-1.465537263,
				-1.043535274,
				-0.62483672,
				-0.208067383,
				0.208067383,
				0.62483672,
				1.043535274,
				1.465537263,
				1.892360497,
				2.325749843,
				2.767795353,
				3.221112077,
				3.689134238,
				4.176636742,
				4.690756524,
				5.243285373,
				5.857014641,
				6.591605442
			};
		QuadratureNodes[28] = new double[]
			{
				-6.728695199,
				-5.998971289,
				-5.389640522,
				-4.841363651,
				-4.331478294,
				-3.848266792,
				-3.384645141,
				-2.935882504,
				-2.498585691,
				-2.070181076,
				-1.648622914,
				-1.232215755,
				-0.819498681,
				-0.409164636,
				0,
				0.409164636,
				0.819498681,
				1.232215755,
				1.648622914,
				2.070181076,
				2.498585691,
				2.935882504,
				3.384645141,
				3.848266792,
				4.331478294,
				4.841363651,
				5.389640522,
				5.998971289,
				6.728695199
			};
		QuadratureNodes[29] = new double[]
			{
				-6.863345294,
				-6.13827922,
				-5.533147152,
				-4.988918969,
				-4.483055357,
				-4.003908604,
				-3.544443873,
				-3.09997053,
				-2.667132125,
				-2.243391468,
				-1.826741144,
				-1.4155278,
				-1.008338271,
				-0.603921059,
				-0.201128577,
				0.201128577,
				0.603921059,
				1.008338271,
				1.4155278,
				1.826741144,
				2.243391468,
				2.667132125,
				3.09997053,
				3.544443873,
				4.003908604,
				4.483055357,
				4.988918969,
				5.533147152,
				6.13827922,
				6.863345294
			};
		QuadratureNodes[30] = new double[]
			{
				-6.995680124,
				-6.275078705,
				-5.673961445,
				-5.133595577,
				-4.631559506,
				-4.156271756,
				-3.700743403,
				-3.260320732,
				-2.831680453,
				-2.412317705,
				-2.000258549,
				-1.59388586,
				-1.191826998,
				-0.792876977,
				-0.395942736,
				0,
				0.395942736,
				0.792876977,
				1.191826998,
				1.59388586,
				2.000258549,
				2.412317705,
				2.831680453,
				3.260320732,
				3.700743403,
				4.156271756,
				4.631559506,
				5.133595577,
				5.673961445,
				6.275078705,
				6.995680124
			};
		QuadratureNodes[31] = new double[]
			{
				-7.12581391,
				-6.409498149,
				-5.81222595,
				-5.275550987,
				-4.777164504,
				-4.305547953,
				-3.853755485,
				-3.417167493,
				-2.992490825,
				-2.577249538,
				-2.169499184,
				-1.767654109,
				-1.370376411,
				-0.976500464,
				-0.584978765,
				-0.194840742,
				0.194840742,
				0.584978765,
				0.976500464,
				1.370376411,
				1.767654109,
				2.169499184,
				2.577249538,
				2.992490825,
				3.417167493,
				3.853755485,
				4.305547953,
				4.777164504,
				5.275550987,
				5.81222595,
				6.409498149,
				7.12581391
			};
		QuadratureWeights = new double[32][];
		QuadratureWeights[0] = new double[]
			{
				1
			};
		QuadratureWeights[1] = new double[]
			{
				0.5,
				0.5
			};
		QuadratureWeights[2] = new double[]
			{
				0.166666667,
				0.666666667,
				0.166666667
			};
		QuadratureWeights[3] = new double[]
			{
				0.045875855,
				0.454124145,
				0.454124145,
				0.045875855
			};
		QuadratureWeights[4] = new double[]
			{
				0.011257411,
				0.222075922,
				0.533333333,
				0.222075922,
				0.011257411
			};
		QuadratureWeights[5] = new double[]
			{
				0.002555784,
				0.088615746,
				0.40882847,
				0.40882847,
				0.088615746,
				0.002555784
			};
		QuadratureWeights[6] = new double[]
			{
				0.000548269,
				0.030757124,
				0.240123179,
				0.457142857,
				0.240123179,
				0.030757124,
				0.000548269
			};
		QuadratureWeights[7] = new double[]
			{
				0.000112615,
				0.00963522,
				0.117239908,
				0.373012258,
				0.373012258,
				0.117239908,
				0.00963522,
				0.000112615
			};
		QuadratureWeights[8] = new double[]
			{
				2.23458E-05,
				0.002789141,
				0.049916407,
				0.244097503,
				0.406349206,
				0.244097503,
				0.049916407,
				0.002789141,
				2.23458E-05
			};
		QuadratureWeights[9] = new double[]
			{
				4.31065E-06,
				0.000758071,
				0.019111581,
				0.135483703,
				0.344642335,
				0.344642335,
				0.135483703,
				0.019111581,
				0.000758071,
				4.31065E-06
			};
		QuadratureWeights[10] = new double[]
			{
				8.12185E-07,
				0.000195672,
				0.006720285,
				0.066138746,
				0.2422403,
				0.369408369,
				0.2422403,
				0.066138746,
				0.006720285,
				0.000195672,
				8.12185E-07
			};
		QuadratureWeights[11] = new double[]
			{
				1.49993E-07,
				4.83718E-05,
				0.002203381,
				0.029116688,
				0.146967048,
				0.321664362,
				0.321664362,
				0.146967048,
				0.029116688,
				0.002203381,
				4.83718E-05,
				1.49993E-07
			};
		QuadratureWeights[12] = new double[]
			{
				2.7226E-08,
				1.15266E-05,
				0.000681236,
				0.011770561,
				0.079168956,
				0.237871523,
				0.340992341,
				0.237871523,
				0.079168956,
				0.011770561,
				0.000681236,
				1.15266E-05,
				2.7226E-08
			};
		QuadratureWeights[13] = new double[]
			{
				4.868E-09,
				2.66099E-06,
				0.00020034,
				0.004428919,
				0.038650109,
				0.15408334,
				0.302634627,
				0.302634627,
				0.15408334,
				0.038650109,
				0.004428919,
				0.00020034,
				2.66099E-06,
				4.868E-09
			};
		QuadratureWeights[14] = new double[]
			{
				8.59E-10,
				5.97542E-07,
				5.64215E-05,
				0.001567358,
				0.017365774,
				0.089417795,
				0.232462294,
				0.318259518,
				0.232462294,
				0.089417795,
				0.017365774,
				0.001567358,
				5.64215E-05,
				5.97542E-07,
				8.59E-10
			};
		QuadratureWeights[15] = new double[]
			{
				1.5E-10,
				1.30947E-07,
				1.53E-05,
				0.000525985,
				0.007266938,
				0.047284752,
				0.158338373,
				0.286568521,
				0.286568521,
				0.158338373,
				0.047284752,
				0.007266938,
				0.000525985,
				1.53E-05,
				1.30947E-07,
				1.5E-10
			};
		QuadratureWeights[16] = new double[]
			{
				2.6E-11,
				2.808E-08,
				4.01268E-06,
				0.000168491,
				0.002858946,
				0.023086657,
				0.097406371,
				0.226706308,
				0.29953837,
				0.226706308,
				0.097406371,
				0.023086657,
				0.002858946,
				0.000168491,
				4.01268E-06,
				2.808E-08,
				2.6E-11
			};
		QuadratureWeights[17] = new double[]
			{
				4E-12,
				5.905E-09,
				1.02155E-06,
				5.1799E-05,
				0.001065485,
				0.010516518,
				0.054896632,
				0.160685304,
				0.272783235,
				0.272783235,
				0.160685304,
				0.054896632,
				0.010516518,
				0.001065485,
				5.1799E-05,
				1.02155E-06,
				5.905E-09,
				4E-12
			};
		QuadratureWeights[18] = new double[]
			{
				1E-12,
				1.22E-09,
				2.53222E-07,
				1.53511E-05,
				0.000378502,
				0.004507235,
				0.028666691,
				0.103603657,
				0.220941712,
				0.283773193,
				0.220941712,
				0.103603657,
				0.028666691,
				0.004507235,
				0.000378502,
				1.53511E-05,
				2.53222E-07,
				1.22E-09,
				1E-12
			};
		QuadratureWeights[19] = new double[]
			{
				0,
				2.48E-10,
				6.1275E-08,
				4.40212E-06,
				0.000128826,
				0.001830103,
				0.013997837,
				0.061506372,
				0.161739334,
				0.260793063,
				0.260793063,
				0.161739334,
				0.061506372,
				0.013997837,
				0.001830103,
				0.000128826,
				4.40212E-06,
				6.1275E-08,
				2.48E-10,
				0
			};
		QuadratureWeights[20] = new double[]
			{
				0,
				5E-11,
				1.4507E-08,
				1.22536E-06,
				4.21923E-05,
				0.000708048,
				0.006439697,
				0.03395273,
				0.108392286,
				0.215333716,
				0.270260184,
				0.215333716,
				0.108392286,
				0.03395273,
				0.006439697,
				0.000708048,
				4.21923E-05,
				1.22536E-06,
				1.4507E-08,
				5E-11,
				0
			};
		QuadratureWeights[21] = new double[]
			{
				0,
				1E-11,
				3.367E-09,
				3.31985E-07,
				1.3346E-05,
				0.000262283,
				0.002808761,
				0.017569073,
				0.067196311,
				0.161906293,
				0.250243597,
				0.250243597,
				0.161906293,
				0.067196311,
				0.017569073,
				0.002808761,
				0.000262283,
				1.3346E-05,
				3.31985E-07,
				3.367E-09,
				1E-11,
				0
			};
		QuadratureWeights[22] = new double[]
			{
				0,
				2E-12,
				7.67E-10,
				8.7751E-08,
				4.08998E-06,
				9.34082E-05,
				0.001167629,
				0.008579678,
				0.038867184,
				0.112073383,
				0.20995967,
				0.258509741,
				0.20995967,
				0.112073383,
				0.038867184,
				0.008579678,
				0.001167629,
				9.34082E-05,
				4.08998E-06,
				8.7751E-08,
				7.67E-10,
				2E-12,
				0
			};
		QuadratureWeights[23] = new double[]
			{
				0,
				0,
				1.72E-10,
				2.2675E-08,
				1.21766E-06,
				3.2095E-05,
				0.000464719,
				0.003976609,
				0.021126344,
				0.072069364,
				0.161459513,
				0.240870116,
				0.240870116,
				0.161459513,
				0.072069364,
				0.021126344,
				0.003976609,
				0.000464719,
				3.2095E-05,
				1.21766E-06,
				2.2675E-08,
				1.72E-10,
				0,
				0
			};
		QuadratureWeights[24] = new double[]
			{
				0,
				0,
				3.8E-11,
				5.738E-09,
				3.53015E-07,
				1.06722E-05,
				0.000177767,
				0.00175785,
				0.010856756,
				0.04337997,
				0.114880924,
				0.204851026,
				0.248169351,
				0.204851026,
				0.114880924,
				0.04337997,
				0.010856756,
				0.00175785,
				0.000177767,
				1.06722E-05,
				3.53015E-07,
				5.738E-09,
				3.8E-11,
				0,
				0
			};
		QuadratureWeights[25] = new double[]
			{
				0,
				0,
				8E-12,
				1.424E-09,
				9.9868E-08,
				3.44341E-06,
				6.55756E-05,
				0.000744203,
				0.005302198,
				0.024597666,
				0.076229532,
				0.160586546,
				0.232470736,
				0.232470736,
				0.160586546,
				0.076229532,
				0.024597666,
				0.005302198,
				0.000744203,
				6.55756E-05,
				3.44341E-06,
				9.9868E-08,
				1.424E-09,
				8E-12,
				0,
				0
			};
		QuadratureWeights[26] = new double[]
			{
				0,
				0,
				2E-12,
				3.47E-10,
				2.7619E-08,
				1.08058E-06,
				2.33956E-05,
				0.00030284,
				0.002471872,
				0.013211026,
				0.047489576,
				0.116996265,
				0.20001497,
				0.238977894,
				0.20001497,
				0.116996265,
				0.047489576,
				0.013211026,
				0.002471872,
				0.00030284,
				2.33956E-05,
				1.08058E-06,
				2.7619E-08,
				3.47E-10,
				2E-12,
				0,
				0
			};
		QuadratureWeights[27] = new double[]
			{
				0,
				0,
				0,
				8.3E-11,
				7.479E-09,
				3.30486E-07,
				8.09358E-06,
				0.000118829,
				0.001104306,
				0.00675246,
				0.027935785,
				0.079773366,
				0.159418194,
				0.22488863,
				0.22488863,
				0.159418194,
				0.079773366,
				0.027935785,
				0.00675246,
				0.001104306,
				0.000118829,
				8.09358E-06,
				3.30486E-07,
				7.479E-09,
				8.3E-11,
				0,
				0,
				0
			};
		QuadratureWeights[28] = new double[]
			{
				0,
				0,
				0,
				2E-11,
				1.986E-09,
				9.869E-08,
				2.72113E-06,
				4.50839E-05,
				0.000474366,
				0.003297972,
				0.015594006,
				0.051210835,
				0.118560319,
				0.195445957,
				0.230737277,
				0.195445957,
				0.118560319,
				0.051210835,
				0.015594006,
				0.003297972,
				0.000474366,
				4.50839E-05,
				2.72113E-06,
				9.869E-08,
				1.986E-09,
				2E-11,
				0,
				0,
				0
			};
		QuadratureWeights[29] = new double[]
			{
				0,
				0,
				0,
				5E-12,
				5.18E-10,
				2.8822E-08,
				8.90909E-07,
				1.658E-05,
				0.000196513,
				0.001544707,
				0.008295748,
				0.03111177,
				0.082786837,
				0.158046953,
				0.217999972,
				0.217999972,
				0.158046953,
				0.082786837,
				0.03111177,
				0.008295748,
				0.001544707,
				0.000196513,
				1.658E-05,
				8.90909E-07,
				2.8822E-08,
				5.18E-10,
				5E-12,
				0,
				0,
				0
			};
		QuadratureWeights[30] = new double[]
			{
				0,
				0,
				0,
				1E-12,
				1.33E-10,
				8.244E-09,
				2.84561E-07,
				5.9232E-06,
				7.87162E-05,
				0.000696031,
				0.004221718,
				0.017967876,
				0.054567259,
				0.11968311,
				0.191132005,
				0.223294139,
				0.191132005,
				0.11968311,
				0.054567259,
				0.017967876,
				0.004221718,
				0.000696031,
				7.87162E-05,
				5.9232E-06,
				2.84561E-07,
				8.244E-09,
				1.33E-10,
				1E-12,
				0,
				0,
				0
			};
		QuadratureWeights[31] = new double[]
			{
				0,
				0,
				0,
				0,
				3.3E-11,
				2.313E-09,
				8.8813E-08,
				2.05962E-06,
				3.05598E-05,
				0.000302557,
				0.002062051,
				0.009903462,
				0.034109848,
				0.085344808,
				0.156538994,
				0.21170557,
				0.21170557,
				0.156538994,
				0.085344808,
				0.034109848,
				0.009903462,
				0.002062051,
				0.000302557,
				3.05598E-05,
				2.05962E-06,
				8.8813E-08,
				2.313E-09,
				3.3E-11,
				0,
				0,
				0,
				0
			};
	}
	/// <summary>
	/// Advances an array of count digits, each from 0 to count-1, like an odometer, with the last
	/// digit moving fastest. At full length it keeps a copy only when no value repeats. For count 2
	/// this gives [0,1] and then [1,0]. The symmetry step in BuildContrastMatrix uses each kept
	/// array to say which active column's draws fill each block.
	/// </summary>
	public List<int[]> EnumerateCombinations(int count)
	{
		List<int[]> permutations = new List<int[]>();
		int[] current = new int[count];
		for (int index = 0; index < count; index++)
		{
			current[index] = index;
		}
		int position = 0;
		while (position >= 0)
		{
			// A complete candidate. It is kept only if all its values differ, and the last digit
			// is then advanced for the next candidate.
			if (position == count)
			{
				bool hasDuplicate = false;
				for (int first = 0; first < position - 1; first++)
				{
					for (int second = first + 1; second < position; second++)
					{
						if (current[first] == current[second])
						{
							hasDuplicate = true;
						}
					}
				}
				if (!hasDuplicate)
				{
					permutations.Add((int[])current.Clone());
				}
				position--;
				current[position]++;
			}
			else
			{
				// When a digit passes count-1 it resets to 0 and the digit to its left advances,
				// carrying like an odometer.
				if (current[position] >= count)
				{
					current[position] = 0;
					position--;
					if (position >= 0)
					{
						current[position]++;
						// When earlier digits already repeat, the current digit is pushed further
						// ahead so that branches that can only give repeated candidates are cut
						// short.
						for (int first = 0; first < position - 1; first++)
						{
							for (int second = first + 1; second < position; second++)
							{
								if (current[first] == current[second])
								{
									current[position]++;
									first = position;
									second = position;
									if (current[position] < count - 1)
									{
										current[position]++;
										position++;
									}
								}
							}
						}
					}
				}
				else
				{
					position++;
				}
			}
		}
		return permutations;
	}
	/// <summary>
	/// Rebuilds Matrices, Gradients and Jacobian from scratch. Only active columns whose code is
	/// not 1 get drawn values. Each drawn column adds one clone to Gradients and its matrix to
	/// Matrices twice, or once when its code is 4. Active code 1 columns and inactive code 1 or 4
	/// columns get a null entry instead. ColumnEnd 4 uses the fixed node grid, and every other
	/// value draws from a sampler.
	/// </summary>
	internal void BuildContrastMatrix(ref List<ParseMessage> messages)
	{
		gradients.Clear();
		int activeCount = 0;
		for (int column = 0; column < ColumnCount; column++)
		{
			if (ColumnIndexes[column] != -1)
			{
				activeCount++;
			}
		}
		Matrices = new List<double[,]>();
		Sampler sampler = null;
		bool isComposite = false;
		// noTypeTwo turns false when an active column has code 2 or 4, and noTypeThree turns false
		// when an active column has code 3. Together they decide between the standard and
		// composite samplers.
		bool noTypeTwo = true;
		bool noTypeThree = true;
		for (int column = 0; column < ColumnCount; column++)
		{
			if (RowIndexes[column] == 2 && ColumnIndexes[column] != -1)
			{
				noTypeTwo = false;
			}
			if (RowIndexes[column] == 4 && ColumnIndexes[column] != -1)
			{
				noTypeTwo = false;
			}
			else if (RowIndexes[column] == 3 && ColumnIndexes[column] != -1)
			{
				noTypeThree = false;
			}
		}

		// Grid branch: every drawn column is one dimension of a full grid, and every row of the
		// design gets the same grid.
		if (ColumnEnd == 4)
		{
			InitializeQuadrature();
			int pointCount = 1;
			int dimensionCount = 0;
			int[] nodesPerDimension = new int[activeCount];
			for (int column = 0; column < ColumnCount; column++)
			{
				if (RowIndexes[column] != 1 && ColumnIndexes[column] != -1)
				{
					if (FixedLevel != -1)
					{
						nodesPerDimension[dimensionCount] = FixedLevel;
					}
					else
					{
						// With no fixed level, each dimension needs its own entry in Indexes.
						// Running out adds a notice and aborts with a ParseException.
						if (dimensionCount == Indexes.Count)
						{
							messages.Add(new ParseMessage(ParseMessage.Notice, StringTable.a(39888)));
							throw new ParseException(StringResources.au);
						}
						else
						{
							nodesPerDimension[dimensionCount] = Indexes[dimensionCount];
						}
					}
					// The point count is the product of the per-dimension node counts. For
					// example, 3 and 2 nodes give 6 points.
					pointCount *= nodesPerDimension[dimensionCount];
					dimensionCount++;
				}
			}
			MaxIndex = pointCount;
			ResultIndex = pointCount;
			double[,] nodes = new double[activeCount,pointCount];
			double[,] weights = new double[activeCount,pointCount];
			int blockLength = 1;
			// Lays out the grid with the last dimension changing fastest. For node counts [3,2],
			// dimension 1 runs 0,1,0,1,0,1 and dimension 0 runs 0,0,1,1,2,2, giving every pair
			// once. blockLength is how many points each node is held for.
			for (int dim = dimensionCount - 1; dim >= 0; dim--)
			{
				int nodeCount = nodesPerDimension[dim];
				int nodeIndex = 0;
				int repeat = 1;
				for (int point = 0; point < pointCount; point++)
				{
					// The table index is nodeCount-1, so node counts must be 1 to 32. Nodes are
					// scaled by the square root of 2, so the 2-node pair ±0.707106781 becomes
					// about ±1.0.
					nodes[dim,point] = QuadratureNodes[nodeCount - 1][nodeIndex] * Math.Sqrt(2);
					weights[dim,point] = QuadratureWeights[nodeCount - 1][nodeIndex];
					repeat++;
					if (repeat > blockLength)
					{
						nodeIndex++;
						repeat = 1;
						if (nodeIndex >= nodeCount)
						{
							nodeIndex = 0;
						}
					}
				}
				blockLength *= nodeCount;
			}
			int activeIndex = 0;
			// Every entry starts at the point count and is then multiplied by each drawn
			// dimension's weight at that point.
			Jacobian = new double[Assembler.ProcessedRuns,MaxIndex];
			for (int row = 0; row < Assembler.ProcessedRuns; row++)
			{
				for (int point = 0; point < MaxIndex; point++)
				{
					Jacobian[row,point] = MaxIndex;
				}
			}
			for (int column = 0; column < ColumnCount; column++)
			{
				if (RowIndexes[column] != 1 && ColumnIndexes[column] != -1)
				{
					double[,] columnValues = new double[Assembler.ProcessedRuns,MaxIndex];
					int counter = 0;
					for (int row = 0; row < Assembler.ProcessedRuns; row++)
					{
						int target = 0;
						for (int point = 0; point < MaxIndex; point++)
						{
							double value = nodes[activeIndex,point];
							columnValues[row,target] = value;
							Jacobian[row,target] *= weights[activeIndex,point];
							target++;
							counter++;
						}
					}
					// Gradients gets an independent copy, which ApplyOrder later uses to rebuild
					// Matrices. The one or two Matrices entries share this array.
					Gradients.Add((double[,])columnValues.Clone());
					Matrices.Add(columnValues);
					if (RowIndexes[column] != 4)
					{
						Matrices.Add(columnValues);
					}
					activeIndex++;
				}
				else
				{
					if (IsContinuous(column))
					{
						Matrices.Add(null);
					}
				}
			}
		}
		else
		{
			// Sampler branch: a single sampler is created for the first drawn column and reused
			// for the rest, so later columns continue from where earlier ones stopped drawing.
			int activeIndex = 0;
			for (int column = 0; column < ColumnCount; column++)
			{
				if (RowIndexes[column] != 1 && ColumnIndexes[column] != -1)
				{
					if (sampler == null)
					{
						if (ColumnEnd == 1)
						{
							sampler = new FileBackedSampleSource(2);
						}
						else
						{
							if (ColumnEnd == 5)
							{
								sampler = new DataSourceSampler(1, messages, Transform);
							}
							else
							{
								if (ColumnEnd == 6)
								{
									sampler = new RandomSampler();
								}
								else
								{
									// For 2 and 7, a standard sampler is used when the drawn
									// columns have only code 3, or only codes 2 and 4. A composite
									// sampler covers the mixed case, and also the case where
									// neither kind is present.
									if (ColumnEnd == 2 || ColumnEnd == 7)
									{
										if (noTypeTwo && !noTypeThree)
										{
											sampler = new StandardSampler(1, messages);
											// Indices in IndexList are handed to the sampler's
											// DiscardConsumed before any draws are taken.
											if (IndexList != null)
											{
												((StandardSampler)sampler).DiscardConsumed(IndexList);
											}
										}
										else
										{
											if (noTypeThree && !noTypeTwo)
											{
												sampler = new StandardSampler(2, messages);
												if (IndexList != null)
												{
													((StandardSampler)sampler).DiscardConsumed(IndexList);
												}
											}
											else
											{
												sampler = new CompositeSampler(2, messages);
												isComposite = true;
												if (IndexList != null)
												{
													((CompositeSampler)sampler).DiscardConsumed(IndexList);
												}
											}
										}
									}
									else
									{
										if (ColumnEnd == 3)
										{
											sampler = new BufferedSampleSource(1, messages);
											if (IndexList != null)
											{
												((BufferedSampleSource)sampler).DiscardConsumed(IndexList);
											}
										}
										else
										{
											sampler = new FileBackedSampleSource(2);
										}
									}
								}
							}
						}
						// With IsDirty, every row gets its own ResultIndex draws. Otherwise a
						// single set of ResultIndex draws is shared by all rows.
						if (IsDirty)
						{
							sampler.Budget = ResultIndex * Assembler.ProcessedRuns;
						}
						else
						{
							sampler.Budget = ResultIndex;
						}
						sampler.Precision = MinimumWidth;
					}
					List<double> draws = null;
					try
					{
						// Mode 2 is requested only from a composite sampler and only for code 2 or
						// code 4 columns.
						int mode = 1;
						if (RowIndexes[column] == 2 & isComposite)
						{
							mode = 2;
						}
						else
						{
							if (RowIndexes[column] == 4 & isComposite)
							{
								mode = 2;
							}
						}
						draws = sampler.GenerateValues(mode);
					}
					catch (ProcessingException)
					{
						messages.Add(new ParseMessage(StringResources.cx, StringResources.cw));
						throw new ParseException(StringResources.cw);
					}
					double[,] columnValues = new double[Assembler.ProcessedRuns,MaxIndex];
					// Jacobian is reallocated and set to 1 for every drawn column, so the sampler
					// branch always leaves it at all ones.
					Jacobian = new double[Assembler.ProcessedRuns,MaxIndex];
					for (int row = 0; row < Assembler.ProcessedRuns; row++)
					{
						for (int point = 0; point < MaxIndex; point++)
						{
							Jacobian[row,point] = 1;
						}
					}
					int drawIndex = 0;
					for (int row = 0; row < Assembler.ProcessedRuns; row++)
					{
						int target = 0;
						for (int draw = 0; draw < ResultIndex; draw++)
						{
							double value;
							if (IsDirty)
							{
								value = draws[drawIndex];
							}
							else
							{
								value = draws[draw];
							}
							// With ColumnEnd 3, values for code 2 and code 4 columns are passed
							// through NormalQuantile.InverseNormal before use.
							if (RowIndexes[column] == 2 && ColumnEnd == 3)
							{
								value = NormalQuantile.InverseNormal(value);
							}
							else
							{
								if (RowIndexes[column] == 4 && ColumnEnd == 3)
								{
									value = NormalQuantile.InverseNormal(value);
								}
							}
							// With ColumnEnd 7 each draw is written 2^activeCount times, so
							// MaxIndex must be at least ResultIndex times that count to fit one
							// row.
							int repeats = 1;
							if (ColumnEnd == 7)
							{
								repeats = 1 << activeCount;
							}
							for (int pattern = 0; pattern < repeats; pattern++)
							{
								// Bit activeIndex of the pattern picks the sign: clear gives
								// +value and set gives -value. With two active columns, column 0
								// gets +,-,+,- and column 1 gets +,+,-,-, so every sign
								// combination appears once per draw.
								int mask = 1 << activeIndex;
								int sign = ((pattern & mask) > 0 ? 1 : 0);
								sign = -1 * (2 * sign - 1);
								columnValues[row,target] = value * sign;
								target++;
							}
							drawIndex++;
						}
					}
					Gradients.Add((double[,])columnValues.Clone());
					Matrices.Add(columnValues);
					if (RowIndexes[column] != 4)
					{
						Matrices.Add(columnValues);
					}
					activeIndex++;
				}
				else
				{
					if (IsContinuous(column))
					{
						Matrices.Add(null);
					}
				}
			}
			// Widens each drawn matrix by one block per kept array from EnumerateCombinations.
			// Block p of the k-th active column copies the draws of the active column named at
			// position k of array p. With two active columns and MaxIndex 100, this gives 200
			// points: the first column holds its own draws and then the second column's.
			if (UseSymmetry)
			{
				int[] columnMap = new int[activeCount];
				List<double[,]> originals = new List<double[,]>();
				int mapped = 0;
				for (int column = 0; column < ColumnCount; column++)
				{
					if (ColumnIndexes[column] != -1)
					{
						columnMap[mapped] = column;
						// Snapshots are taken before Matrices is replaced, because the rebuilt
						// list reads from them.
						originals.Add((double[,])Matrices[column].Clone());
						mapped++;
					}
				}
				Matrices = null;
				Matrices = new List<double[,]>();
				List<int[]> permutations = EnumerateCombinations(activeCount);
				double[,] combined = new double[Assembler.ProcessedRuns,MaxIndex * permutations.Count];
				int permutedIndex = 0;
				for (int column = 0; column < ColumnCount; column++)
				{
					if (ColumnIndexes[column] == -1)
					{
						Matrices.Add(null);
					}
					else
					{
						for (int permutation = 0; permutation < permutations.Count; permutation++)
						{
							int source = permutations[permutation][permutedIndex];
							for (int row = 0; row < Assembler.ProcessedRuns; row++)
							{
								for (int point = 0; point < MaxIndex; point++)
								{
									combined[row,permutation * MaxIndex + point] = originals[source][row,point];
								}
							}
						}
						Matrices.Add((double[,])combined.Clone());
						// A column whose code is not 4 fills two entries, so the loop also skips
						// the next column. This keeps the walk in step with the doubled entries.
						if (RowIndexes[column] != 4)
						{
							Matrices.Add((double[,])combined.Clone());
							column++;
						}
						permutedIndex++;
					}
				}
				// The point count grows by the number of kept arrays. The resultIndex field is
				// written directly to the same value.
				MaxIndex *= permutations.Count;
				resultIndex = MaxIndex;
			}
		}
	}
	/// <summary>
	/// Rebuilds Matrices from clones of Gradients. The k-th active column takes
	/// Gradients[ordering[k]], so ordering needs one valid Gradients index per active column.
	/// Inactive columns get null, and columns whose code is not 4 take two entries and skip the
	/// next column, as in the symmetry step.
	/// </summary>
	public void ApplyOrder(int[] ordering)
	{
		Matrices = null;
		Matrices = new List<double[,]>();
		int activeIndex = 0;
		for (int column = 0; column < ColumnCount; column++)
		{
			if (ColumnIndexes[column] == -1)
			{
				Matrices.Add(null);
			}
			else
			{
				int source = ordering[activeIndex];
				Matrices.Add((double[,])Gradients[source].Clone());
				if (RowIndexes[column] != 4)
				{
					Matrices.Add((double[,])Gradients[source].Clone());
					column++;
				}
				activeIndex++;
			}
		}
	}
	/// <summary>
	/// Builds a GroupKind 1 copy that keeps only inactive entries whose parameter, looked up
	/// through ExtraParameters[index].Position, is not Enabled. Each kept entry gets code 1 and
	/// ColumnIndexes -1. parameterIndex counts every inactive entry, enabled or not, and chooses
	/// which Parameters item is taken. The copy gets new lists for the kept items and is assembled
	/// before it is returned.
	/// </summary>
	internal ModelSpec CreateReduced()
	{
		ModelSpec reduced = Clone();
		reduced.GroupKind = 1;
		reduced.ColumnCount = 0;
		List<Ngene.Parameter> extraParameters = new List<Ngene.Parameter>();
		List<Ngene.Parameter> parameters = new List<Ngene.Parameter>();
		List<int> reducedRowIndexes = new List<int>();
		List<int> reducedColumnIndexes = new List<int>();
		int parameterIndex = -1;
		for (int index = 0; index < ExtraParameters.Count; index++)
		{
			if (ColumnIndexes[index] == -1 && !Parameters[ExtraParameters[index].Position].Enabled)
			{
				reduced.ColumnCount++;
				parameterIndex++;
				parameters.Add(Parameters[parameterIndex]);
				extraParameters.Add(ExtraParameters[index]);
				reducedRowIndexes.Add(1);
				reducedColumnIndexes.Add(-1);
			}
			else
			{
				if (ColumnIndexes[index] == -1 && Parameters[ExtraParameters[index].Position].Enabled)
				{
					parameterIndex++;
				}
			}
		}
		// RowCount matches the number of kept entries.
		reduced.RowCount = reduced.ColumnCount;
		reduced.Parameters = parameters;
		reduced.ExtraParameters = extraParameters;
		reduced.RowIndexes = reducedRowIndexes;
		reduced.ColumnIndexes = reducedColumnIndexes;
		List<ParseMessage> messages = new List<ParseMessage>();
		reduced.Assemble(ref messages);
		return reduced;
	}
	/// <summary>
	/// Counts the columns among the first ColumnCount whose ColumnIndexes value is not -1, the same
	/// count BuildContrastMatrix uses for activeCount.
	/// </summary>
	public int CountActive()
	{
		int count = 0;
		for (int column = 0; column < ColumnCount; column++)
		{
			if (ColumnIndexes[column] != -1)
			{
				count++;
			}
		}
		return count;
	}
}
