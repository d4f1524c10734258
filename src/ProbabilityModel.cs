/*
 * Computes a Pearson correlation between two response columns, and two choice models that average
 * logit-style probabilities over simulated draws. PairCorrelation keeps only the levels both
 * parameters have, pairs values from the rows that pass, and formats a result row with a t
 * statistic. Rows are walked in consecutive blocks, and each block's length is read from
 * RunLengths at its first row. For each draw, ProbabilityModel.Compute calls
 * ComputeLinearPredictors, then NormalizeGroups, then AccumulateGradients, and each step reads
 * arrays the previous one filled. LogProbabilityModel swaps the per-row weights for products of
 * chosen-row probabilities over runs of blocks, and uses their sums for the log-likelihood.
 */
using System;
using System.Collections.Generic;
using Ngene;

class PairCorrelation
	{
		protected int firstColumn;
		protected Parameter firstParameter;
		protected int secondColumn;
		protected Parameter secondParameter;
		/// <summary>
		/// When true, every row is used and having no shared level makes ComputeCorrelation return
		/// false; when false, only rows whose level assignment equals targetValue are used.
		/// </summary>
		protected bool matchAllRows;
		protected int targetValue;
		protected ModelSpec parameters;
		protected DesignMatrix2 data;

		/// <summary>
		/// Indexed by level minus one and filled by FilterValidRows; ComputeCorrelation reads it
		/// for each row's level.
		/// </summary>
		protected bool[] validRows;
		protected double correlation;
		protected int sampleCount;

		public PairCorrelation(int firstColumn, int secondColumn, bool matchAllRows, int targetValue, ModelSpec parameters, DesignMatrix2 data)
		{
			this.firstColumn = firstColumn;
			this.secondColumn = secondColumn;
			this.matchAllRows = matchAllRows;
			this.targetValue = targetValue;
			this.parameters = parameters;
			this.data = data;
			this.firstParameter = this.parameters.Parameters[this.firstColumn];
			this.secondParameter = this.parameters.Parameters[this.secondColumn];
		}

		/// <summary>
		/// Returns false only when matchAllRows is set and no level is shared. With zero collected
		/// samples the sums stay 0, the means are 0/0, and correlation ends as NaN while the method
		/// still returns true.
		/// </summary>
		public bool ComputeCorrelation()
		{
			bool hasValidRows = this.FilterValidRows();
			bool result;
			if (this.matchAllRows && !hasValidRows)
			{
				result = false;
			}
			else
			{
				List<double> list = new List<double>();
				List<double> list2 = new List<double>();
				for (int i = 0; i < this.data.RowCount; i++)
				{
					int num = this.data.LevelAssignments[i];
					if (this.matchAllRows || num == this.targetValue)
					{
						// Level assignments are treated as 1-based, so level L is looked up at
						// validRows[L - 1].
						if (this.validRows[num - 1])
						{
							list.Add(this.data.Responses[i, this.firstColumn]);
							list2.Add(this.data.Responses[i, this.secondColumn]);
						}
					}
				}
				this.sampleCount = list.Count;
				double num2 = 0.0;
				double num3 = 0.0;
				for (int j = 0; j < this.sampleCount; j++)
				{
					num2 += list[j];
					num3 += list2[j];
				}
				double num4 = num2 / this.sampleCount;
				double num5 = num3 / this.sampleCount;
				double num6 = 0.0;
				double num7 = 0.0;
				double num8 = 0.0;
				for (int k = 0; k < this.sampleCount; k++)
				{
					double num9 = list[k] - num4;
					double num10 = list2[k] - num5;
					num6 += num9 * num10;
					num7 += num9 * num9;
					num8 += num10 * num10;
				}
				// A column with no spread, for example values 3, 3, 3, gives a zero sum of
				// squares, so correlation is set to NaN instead of dividing by zero.
				if (num7 == 0.0 || num8 == 0.0)
				{
					this.correlation = (0.0 / 0.0);
				}
				else
				{
					// r is the sum of cross-deviations divided by the square root of the product
					// of both sums of squared deviations.
					double num11 = Math.Sqrt(num7) * Math.Sqrt(num8);
					this.correlation = num6 / num11;
				}
				result = true;
			}
			return result;
		}

		protected bool FilterValidRows()
		{
			// Covers levels 1 through LevelIndex, and the result is true if at least one level is
			// present in both parameters.
			this.validRows = new bool[this.parameters.LevelIndex];
			bool result = false;
			for (int i = 1; i <= this.parameters.LevelIndex; i++)
			{
				if (this.firstParameter.HasLevel(i) && this.secondParameter.HasLevel(i))
				{
					this.validRows[i - 1] = true;
					result = true;
				}
				else
				{
					this.validRows[i - 1] = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Row layout is an optional target-group name, the pair label, r, the t text, the density
		/// cell and the sample count. The num offset shifts every cell right by one when a target
		/// group is given.
		/// </summary>
		public object[] BuildOutputRow()
		{
			int num = 0;
			if (!this.matchAllRows)
			{
				num = 1;
			}
			object[] array = ChoiceModel.CreateRow(5 + num);
			if (!this.matchAllRows)
			{
				array[0] = this.parameters.GetName(this.targetValue);
			}
			string value = this.parameters.Parameters[this.firstColumn].Label + StringTable.Get(40532) + this.parameters.Parameters[this.secondColumn].Label;
			array[num] = value;
			double d = Math.Round(this.correlation, this.parameters.Precision);
			array[1 + num] = d.ToString();
			array[2 + num] = this.TStatisticText;
			// When |r| is close to 1, the t text is the marker string from the table and the
			// density cell repeats it. Otherwise the cell holds the standard normal density at t.
			if (this.TStatisticText == StringTable.Get(25858))
			{
				array[3 + num] = StringTable.Get(25858);
			}
			else
			{
				double d2 = Math.Round(ChoiceModel.NormalDensity(this.TStatistic, 0.0, 1.0), this.parameters.Precision);
				array[3 + num] = d2;
			}
			array[4 + num] = this.sampleCount;
			return array;
		}

		/// <summary>
		/// t = r·sqrt(n−2)/sqrt(1−r²); for example r = 0.6 and n = 11 give 1.8/0.8 = 2.25. Here the
		/// 1E-06 cutoff is applied to sqrt(1−r²), whereas TStatisticText tests 1−r² itself. With n
		/// &lt; 2 the square root is NaN.
		/// </summary>
		protected double TStatistic
		{
			get
			{
				double num = this.correlation * Math.Sqrt(this.sampleCount - 2);
				double num2 = Math.Sqrt(1.0 - this.correlation * this.correlation);
				double result;
				if (num2 <= 1E-06)
				{
					result = double.MaxValue;
				}
				else
				{
					result = num / num2;
				}
				return result;
			}
		}

		protected string TStatisticText
		{
			get
			{
				double num = this.correlation * Math.Sqrt(this.sampleCount - 2);
				double num2 = 1.0 - this.correlation * this.correlation;
				string result;
				if (num2 <= 1E-06)
				{
					result = StringTable.Get(25858);
				}
				else
				{
					double num3 = Math.Sqrt(num2);
					result = Math.Round(num / num3, this.parameters.Precision).ToString();
				}
				return result;
			}
		}
	}
class ProbabilityModel : ChoiceModel
	{
		/// <summary>
		/// Each row's share of its block's exponentiated utility for the current draw.
		/// </summary>
		protected double[] normalizedWeights;

		/// <summary>
		/// Per-draw row weight used by AccumulateGradients; overwritten on every draw.
		/// </summary>
		protected double[] scaledWeights;

		/// <summary>
		/// Accumulated across draws and later used by Compute to divide residualDesign row by row.
		/// It is zero-filled at allocation, and NormalizeGroups only adds to it.
		/// </summary>
		protected double[] weightSums;

		public override string Title
		{
			get
			{
				return StringTable.Get(39879);
			}
		}

		/// <summary>
		/// AnchorIndex defaults to MaxIndex. A positive MinIndex replaces MaxIndex, the draw count
		/// every loop uses, and is then reset to 0. Both are adjusted before the base allocation
		/// runs.
		/// </summary>
		protected override void AllocateWorkspace()
		{
			if (this.Design.AnchorIndex <= 0)
			{
				this.Design.AnchorIndex = this.Design.MaxIndex;
			}
			if (this.Design.MinIndex > 0)
			{
				this.Design.MaxIndex = this.Design.MinIndex;
				this.Design.MinIndex = 0;
			}
			base.AllocateWorkspace();
			this.normalizedWeights = new double[this.rowCount];
			this.scaledWeights = new double[this.rowCount];
			this.weightSums = new double[this.rowCount];
		}

		/// <summary>
		/// Zeroes probabilities, because NormalizeGroups only adds into them across draws.
		/// </summary>
		protected override void ReleaseWorkspace()
		{
			base.ReleaseWorkspace();
			this.normalizedWeights = null;
			for (int i = this.probabilities.Length - 1; i >= 0; i--)
			{
				this.probabilities[i] = 0.0;
			}
		}

		protected override void Compute()
		{
			for (int i = 0; i < this.Design.MaxIndex; i++)
			{
				this.ComputeLinearPredictors(i);
				this.NormalizeGroups(i);
				this.AccumulateGradients(i);
			}
			for (int j = 0; j < this.rowCount; j++)
			{
				// Turns the per-draw sums into averages over the MaxIndex draws.
				this.probabilities[j] /= this.Design.MaxIndex;
				for (int k = 0; k < this.parameterCount; k++)
				{
					// Rows whose accumulated weight is zero, for example rows with a zero choice
					// value, are left undivided.
					if (this.weightSums[j] != 0.0)
					{
						this.residualDesign[j, k] /= this.weightSums[j];
					}
				}
			}
			// Each gradient entry is the Weight-weighted column sum of residualDesign.
			this.gradientVector = MathNet.Numerics.LinearAlgebra.Matrix<double>.Build.Dense(this.parameterCount, 1, 0.0);
			for (int l = 0; l < this.parameterCount; l++)
			{
				double num = 0.0;
				for (int m = 0; m < this.rowCount; m++)
				{
					num += this.residualDesign[m, l] * this.Data.Weight[m];
				}
				this.gradientVector[l, 0] = num;
			}
		}

		/// <summary>
		/// For each block and each non-categorical parameter, first finds the block's
		/// probability-weighted mean of that parameter's response column. It then adds choice ×
		/// scaledWeight × (value − mean) × multiplier to residualDesign.
		/// </summary>
		protected virtual void AccumulateGradients(int draw)
		{
			int i = 0;
			int group = 0;
			while (i < this.rowCount)
			{
				int num = this.Data.RunLengths[i];
				int num2 = i + num;
				// Response column counter that starts at −1, so the first continuous or marked
				// parameter reads column 0.
				int num3 = -1;
				for (int j = 0; j < this.parameterCount; j++)
				{
					if (this.Design.IsContinuous(j) || this.Design.IsMarked(j))
					{
						num3++;
					}
					if (!this.Design.IsCategorical(j))
					{
						double num4 = 0.0;
						for (int k = i; k < num2; k++)
						{
							num4 += this.normalizedWeights[k] * this.Data.Responses[k, num3];
						}
						// The multiplier depends on the RowIndexes code. Code 4 uses the draw
						// value. Code 2 uses the draw value only for non-continuous parameters.
						// Code 3 uses 1 − draw for continuous parameters and the draw otherwise.
						// Code 1 and any other code keep 1.
						double num5 = 1.0;
						int num6 = this.Design.RowIndexes[j];
						if (num6 == 4)
						{
							num5 = this.Design.Matrices[j][group, draw];
						}
						else if (num6 != 1)
						{
							bool flag = this.Design.IsContinuous(j);
							if (num6 == 2)
							{
								if (!flag)
								{
									num5 = this.Design.Matrices[j][group, draw];
								}
							}
							else if (num6 == 3)
							{
								if (flag)
								{
									num5 = 1.0 - this.Design.Matrices[j][group, draw];
								}
								else
								{
									num5 = this.Design.Matrices[j][group, draw];
								}
							}
						}
						for (int l = i; l < num2; l++)
						{
							double num7 = this.Data.ChoiceColumn[l] * this.scaledWeights[l] * (this.Data.Responses[l, num3] - num4) * num5;
							this.residualDesign[l, j] += num7;
						}
					}
				}
				group++;
				i += num;
			}
		}

		/// <summary>
		/// Softmax within each block; for example, exps 1 and 3 become 0.25 and 0.75.
		/// </summary>
		protected virtual void NormalizeGroups(int draw)
		{
			int i = 0;
			while (i < this.rowCount)
			{
				int num = this.Data.RunLengths[i];
				int num2 = i + num;
				double num3 = 0.0;
				for (int j = i; j < num2; j++)
				{
					num3 += this.expValues[j];
				}
				for (int k = i; k < num2; k++)
				{
					double num4 = this.expValues[k] / num3;
					this.normalizedWeights[k] = num4;
					// Summed over draws and averaged later in Compute.
					this.probabilities[k] += num4;
				}
				for (int l = i; l < num2; l++)
				{
					this.scaledWeights[l] = this.Data.ChoiceColumn[l] * this.normalizedWeights[l];
					this.weightSums[l] += this.Data.ChoiceColumn[l] * this.normalizedWeights[l];
				}
				i += num;
			}
		}

		/// <summary>
		/// Each row's utility is the sum, over continuous parameters, of the draw-specific
		/// coefficient times that row's response value. The exponent is stored in expValues.
		/// </summary>
		protected virtual void ComputeLinearPredictors(int draw)
		{
			double[] array = new double[this.rowCount];
			int num = 0;
			int i = 0;
			while (i < this.rowCount)
			{
				int num2 = this.Data.RunLengths[i];
				int num3 = i + num2;
				for (int j = i; j < num3; j++)
				{
					double num4 = 0.0;
					int num5 = 0;
					for (int k = 0; k < this.parameterCount; k++)
					{
						if (this.Design.IsContinuous(k))
						{
							double num6 = this.GetVariableUtility(k, draw, num);
							double num7 = this.Data.Responses[j, num5];
							num4 += num6 * num7;
							num5++;
						}
						else if (this.Design.IsCategorical(k) && this.Levels[k].Index == k)
						{
							num5++;
						}
					}
					array[j] = num4;
					this.expValues[j] = Math.Exp(array[j]);
				}
				i += num2;
				// Block counter passed as the group index into the draw matrices.
				num++;
			}
		}

		protected override void ComputeLogLikelihood()
		{
			this.logLikelihoodValue = 0.0;
			for (int i = 0; i < this.rowCount; i++)
			{
				if (this.Data.ChoiceColumn[i] >= 0.0)
				{
					// Each row with a non-negative choice value adds log(probability) weighted by
					// both Weight and the choice value.
					this.logLikelihoodValue += Math.Log(this.probabilities[i]) * this.Data.Weight[i] * this.Data.ChoiceColumn[i];
				}
			}
		}

		/// <summary>
		/// Repeats the predictor and softmax steps for the given coefficients in local arrays,
		/// leaving model state untouched, and returns probabilities averaged over draws.
		/// </summary>
		protected override double[] ProbabilitiesAt(double[] coefficients)
		{
			double[] array = new double[this.rowCount];
			for (int i = 0; i < this.Design.MaxIndex; i++)
			{
				double[] array2 = new double[this.rowCount];
				int num = 0;
				int j = 0;
				while (j < this.rowCount)
				{
					int num2 = this.Data.RunLengths[j];
					int num3 = j + num2;
					for (int k = j; k < num3; k++)
					{
						double num4 = 0.0;
						int num5 = 0;
						for (int l = 0; l < this.parameterCount; l++)
						{
							if (this.Design.IsContinuous(l))
							{
								num4 += this.EvaluateWeighted(l, i, num, coefficients) * this.Data.Responses[k, num5];
								num5++;
							}
							else if (this.Design.IsCategorical(l) && this.Levels[l].Index == l)
							{
								num5++;
							}
						}
						array2[k] = Math.Exp(num4);
					}
					j += num2;
					num++;
				}
				j = 0;
				while (j < this.rowCount)
				{
					int num6 = this.Data.RunLengths[j];
					int num7 = j + num6;
					double num8 = 0.0;
					for (int m = j; m < num7; m++)
					{
						num8 += array2[m];
					}
					for (int n = j; n < num7; n++)
					{
						double num9 = array2[n] / num8;
						array[n] += num9;
					}
					j += num6;
				}
			}
			for (int num10 = 0; num10 < this.rowCount; num10++)
			{
				array[num10] /= this.Design.MaxIndex;
			}
			return array;
		}

		/// <summary>
		/// By RowIndexes code: code 1 returns the coefficient itself, and code 4 returns the
		/// coefficient at ColumnIndexes times the draw value. Code 2 gives coefficient + other ×
		/// draw, and code 3 interpolates between the two coefficients. For example, 1 and 3 with a
		/// draw of 0.25 give 1 + 0.25 × 2 = 1.5. Any other code gives 0.
		/// </summary>
		protected override double GetVariableUtility(int index, int draw, int group)
		{
			int num = this.Design.RowIndexes[index];
			double result;
			if (num == 1)
			{
				result = this.Coefficients[index];
			}
			else if (num == 4)
			{
				double num2 = this.Design.Matrices[index][group, draw];
				result = this.Coefficients[this.Design.ColumnIndexes[index]] * num2;
			}
			else
			{
				double num3 = this.Design.Matrices[index][group, draw];
				double num4 = this.Coefficients[index];
				double num5 = this.Coefficients[this.Design.ColumnIndexes[index]];
				if (this.Design.RowIndexes[index] == 2)
				{
					result = num4 + num5 * num3;
				}
				else if (this.Design.RowIndexes[index] == 3)
				{
					result = num4 + num3 * (num5 - num4);
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Same mapping as GetVariableUtility, but reads the supplied coefficient array.
		/// </summary>
		protected double EvaluateWeighted(int index, int draw, int group, double[] coefficients)
		{
			int num = this.Design.RowIndexes[index];
			double result;
			if (num == 1)
			{
				result = coefficients[index];
			}
			else if (num == 4)
			{
				double num2 = this.Design.Matrices[index][group, draw];
				result = coefficients[this.Design.ColumnIndexes[index]] * num2;
			}
			else
			{
				double num3 = this.Design.Matrices[index][group, draw];
				double num4 = coefficients[index];
				double num5 = coefficients[this.Design.ColumnIndexes[index]];
				if (this.Design.RowIndexes[index] == 2)
				{
					result = num4 + num5 * num3;
				}
				else if (this.Design.RowIndexes[index] == 3)
				{
					result = num4 + num3 * (num5 - num4);
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Scans for the position where the count of earlier ColumnIndexes == −1 entries equals
		/// parameter. With ColumnIndexes [−1, 3, −1], parameter 1 maps to index 1. If nothing
		/// matches, index 0 is used. The result is that index's utility averaged over draws.
		/// </summary>
		protected override double GetUtility(int parameter, int group)
		{
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < this.parameterCount; i++)
			{
				if (parameter == num2)
				{
					num = i;
					break;
				}
				if (this.Design.ColumnIndexes[i] == -1)
				{
					num2++;
				}
			}
			double num4 = 0.0;
			for (int j = 0; j < this.Design.MaxIndex; j++)
			{
				num4 += this.GetVariableUtility(num, j, group);
			}
			return num4 / this.Design.MaxIndex;
		}

		/// <summary>
		/// Source coefficients are taken in order, one per visible continuous parameter; the
		/// position advances even when a preset lower bound is used instead.
		/// </summary>
		public override void SetCoefficients(ChoiceModel source)
		{
			int num = 0;
			Random random = new Random((int)DateTime.Now.Ticks);
			for (int i = 0; i < this.parameterCount; i++)
			{
				if (this.Design.IsContinuous(i) && !this.Design.ExtraParameters[i].Hidden)
				{
					if (this.Design.ExtraParameters[i].IsSet)
					{
						this.Coefficients[i] = this.Design.ExtraParameters[i].LowerBound;
					}
					else
					{
						this.Coefficients[i] = source.Coefficients[num];
					}
					num++;
				}
				else if (this.Design.IsCategorical(i))
				{
					this.Coefficients[i] = 1.0;
				}
				else if (this.Design.ExtraParameters[i].IsSet)
				{
					this.Coefficients[i] = this.Design.ExtraParameters[i].UpperBound;
				}
				else if (this.Design.IsSymmetric)
				{
					// random.Next() % 2 * 2 − 1 is −1 or 1, so symmetric designs start at ±0.01
					// with a sign that depends on the clock seed.
					this.Coefficients[i] = (random.Next() % 2 * 2 - 1) * 0.01;
				}
				else
				{
					this.Coefficients[i] = 0.01;
				}
			}
		}
	}
class LogProbabilityModel : ProbabilityModel
	{
		protected int GroupCount
		{
			get
			{
				return this.Data.ExpandedRunCount;
			}
		}

		/// <summary>
		/// Number of outer units walked by NormalizeGroups and subtracted in the log-likelihood
		/// penalty.
		/// </summary>
		protected int ParameterCount
		{
			get
			{
				return this.Data.DistinctLevels;
			}
		}

		public override string Title
		{
			get
			{
				return StringTable.Get(39876);
			}
		}

		protected override void AllocateWorkspace()
		{
			base.AllocateWorkspace();
		}

		/// <summary>
		/// After the block softmax, walks ParameterCount units from row 0. Each unit spans
		/// RepeatCounts blocks read at its first row, and the lengths of those blocks are read as
		/// the walk goes. A row with choice 1 multiplies in its probability directly; any other
		/// nonzero choice multiplies it in raised to that power; choice 0 adds nothing.
		/// </summary>
		protected override void NormalizeGroups(int draw)
		{
			int i = 0;
			while (i < this.rowCount)
			{
				int num = this.Data.RunLengths[i];
				int num2 = i + num;
				double num3 = 0.0;
				for (int j = i; j < num2; j++)
				{
					num3 += this.expValues[j];
				}
				for (int k = i; k < num2; k++)
				{
					double num4 = this.expValues[k] / num3;
					this.normalizedWeights[k] = num4;
					this.probabilities[k] += num4;
				}
				i += num;
			}
			int num5 = 0;
			for (int l = 0; l < this.ParameterCount; l++)
			{
				double num6 = 1.0;
				i = num5;
				int num7 = this.Data.RepeatCounts[num5];
				for (int m = 0; m < num7; m++)
				{
					int num8 = this.Data.RunLengths[num5];
					for (int n = 0; n < num8; n++)
					{
						if (this.Data.Choice[num5] == 1.0)
						{
							num6 *= this.normalizedWeights[num5];
						}
						else if (this.Data.Choice[num5] != 0.0)
						{
							num6 *= Math.Pow(this.normalizedWeights[num5], this.Data.Choice[num5]);
						}
						num5++;
					}
				}
				// Every row of the unit gets the same product; for example, chosen probabilities
				// 0.5 and 0.4 give 0.2. weightSums accumulates it across draws.
				for (int num9 = i; num9 < num5; num9++)
				{
					this.scaledWeights[num9] = num6;
					this.weightSums[num9] += num6;
				}
			}
		}

		/// <summary>
		/// Takes the log of weightSums at each unit's first row, which is the sum of the products
		/// over draws. Subtracting ParameterCount × log(MaxIndex) turns each log of a sum into the
		/// log of an average, since log(s/R) = log s − log R.
		/// </summary>
		protected override void ComputeLogLikelihood()
		{
			this.logLikelihoodValue = 0.0;
			int i = 0;
			while (i < this.rowCount)
			{
				this.logLikelihoodValue += Math.Log(this.weightSums[i]);
				int num = this.Data.RepeatCounts[i];
				for (int j = 0; j < num; j++)
				{
					i += this.Data.RunLengths[i];
				}
			}
			this.logLikelihoodValue -= this.ParameterCount * Math.Log(this.Design.MaxIndex);
		}

		/// <summary>
		/// Returns per-row sums of the unit products over draws without averaging; LogLikelihoodAt
		/// makes up for this with the log(MaxIndex) term.
		/// </summary>
		protected override double[] ProbabilitiesAt(double[] coefficients)
		{
			double[] array = new double[this.rowCount];
			double[] array2 = new double[this.rowCount];
			double[] array3 = new double[this.rowCount];
			for (int i = 0; i < this.Design.MaxIndex; i++)
			{
				int num = 0;
				int j = 0;
				while (j < this.rowCount)
				{
					int num2 = this.Data.RunLengths[j];
					int num3 = j + num2;
					for (int k = j; k < num3; k++)
					{
						double num4 = 0.0;
						int num5 = 0;
						for (int l = 0; l < this.parameterCount; l++)
						{
							if (this.Design.IsContinuous(l))
							{
								num4 += this.EvaluateWeighted(l, i, num, coefficients) * this.Data.Responses[k, num5];
								num5++;
							}
							else if (this.Design.IsCategorical(l) && this.Levels[l].Index == l)
							{
								num5++;
							}
						}
						array[k] = Math.Exp(num4);
					}
					j += num2;
					num++;
				}
				j = 0;
				while (j < this.rowCount)
				{
					int num6 = this.Data.RunLengths[j];
					int num7 = j + num6;
					double num8 = 0.0;
					for (int m = j; m < num7; m++)
					{
						num8 += array[m];
					}
					for (int n = j; n < num7; n++)
					{
						array2[n] = array[n] / num8;
					}
					j += num6;
				}
				int num9 = 0;
				for (int num10 = 0; num10 < this.ParameterCount; num10++)
				{
					double num11 = 1.0;
					j = num9;
					int num12 = this.Data.RepeatCounts[num9];
					for (int num13 = 0; num13 < num12; num13++)
					{
						int num14 = this.Data.RunLengths[num9];
						for (int num15 = 0; num15 < num14; num15++)
						{
							if (this.Data.Choice[num9] == 1.0)
							{
								num11 *= array2[num9];
							}
							else if (this.Data.Choice[num9] != 0.0)
							{
								num11 *= Math.Pow(array2[num9], this.Data.Choice[num9]);
							}
							num9++;
						}
					}
					for (int num16 = j; num16 < num9; num16++)
					{
						array3[num16] += num11;
					}
				}
			}
			return array3;
		}

		/// <summary>
		/// Same unit walk and penalty as ComputeLogLikelihood, applied to probabilities computed
		/// from the supplied coefficients.
		/// </summary>
		protected override double LogLikelihoodAt(double[] coefficients)
		{
			double[] array = this.ProbabilitiesAt(coefficients);
			double num = 0.0;
			int i = 0;
			while (i < this.rowCount)
			{
				num += Math.Log(array[i]);
				int num2 = this.Data.RepeatCounts[i];
				for (int j = 0; j < num2; j++)
				{
					i += this.Data.RunLengths[i];
				}
			}
			return num - this.ParameterCount * Math.Log(this.Design.MaxIndex);
		}
	}
