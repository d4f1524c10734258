/*
 * Turns an array of numbers into a histogram bar chart, and holds small helper types for dialogs,
 * tree nodes, property-grid labels and chart results. HistogramChartBuilder takes the data, then
 * CreateChart calls ComputeBins to fill equal-width bins and binds the resulting HistogramBin
 * items to a DevExpress bar series. InputDialog2 is a modal text prompt whose Result stays empty
 * unless OK is pressed. NodeBase2 links nodes into a tree that is refreshed from its root and
 * drained of pending ChartData depth-first.
 */
using System; 
using System.Windows.Forms; 
using System.Drawing; 
using System.ComponentModel; 
using System.Collections.Generic;

namespace Ngene 
{ 
	/// <summary>히스토그램을 생성한다.</summary>
	internal class HistogramChartBuilder
	{
		//N/////////////////////////////////////////////////////////////////////////////

		/// <summary>데이터 값</summary>
		protected double[] values;

		/// <summary>카운트와 값 배열</summary>
		protected int[] binCounts;
		/// <summary>
		/// Parallel to binCounts and indexed by bin number; ComputeBins reallocates all three on
		/// every call, so counts restart at zero.
		/// </summary>
		protected double[] binLowerBounds;
		protected double[] binUpperBounds;

		/// <summary>구간 항목</summary>
		protected HistogramBin[] bins;

		/// <summary>소구간 갯수</summary>
		public int BinCount
		{
			get{return binCount;}
			set{binCount = value;}
		}
		/// <summary>
		/// ComputeBins reads this on each CreateChart call, so a change applies to the next chart
		/// built.
		/// </summary>
		private int binCount = 5;

		/// <summary>X축 이름</summary>
		public string XAxisTitle = "";

		/// <summary>Y축 이름</summary>
		public string YAxisTitle = "";

		//C/////////////////////////////////////////////////////////////////////////////

		/// <summary>생성자</summary>
		public HistogramChartBuilder(double[] data)
		{
			// The array reference is stored, not copied, so later edits to the caller's array show
			// up in the next chart.
			values = data;
		}
		
		//M/////////////////////////////////////////////////////////////////////////////
		
		/// <summary>그래프를 표시한다.</summary>
		public DevExpress.XtraCharts.ChartControl CreateChart()
		{
			//히스토그램을 그린다.
			ComputeBins();

			DevExpress.XtraCharts.ChartControl chart = new DevExpress.XtraCharts.ChartControl();
			chart.AppearanceName = "Gray";
			chart.Legend.Visible = false;

			DevExpress.XtraCharts.Series series = new DevExpress.XtraCharts.Series("Series", DevExpress.XtraCharts.ViewType.Bar);
			// A qualitative argument scale treats each range label as a separate category, so bars
			// appear in array order rather than being placed on a numeric axis.
			series.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.Qualitative;
			series.Label.Visible = true;
			// The member names "Label" and "Value" must match HistogramBin's property names, or
			// the binding finds no data.
			series.DataSource = this.bins;
			series.ArgumentDataMember = "Label";
			series.ValueDataMembers.AddRange(new string[] { "Value" });
			chart.Series.Add(series);

			//X축 문구
			if(this.XAxisTitle != "")
			{
                chart.Diagram.AxisX.Title.Text = this.XAxisTitle;
                chart.Diagram.AxisX.Title.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
                chart.Diagram.AxisX.Title.Visible = true;
			}

			//Y축 문구
			if(this.YAxisTitle != "")
			{
                chart.Diagram.AxisY.Title.Text = this.YAxisTitle;
                chart.Diagram.AxisY.Title.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10);
                chart.Diagram.AxisY.Title.Visible = true;
			}
            
            return chart;
		}

		/// <summary>구간을 계산하여 배열을 채운다.</summary>
		private void ComputeBins()
		{
			binCounts = new int[BinCount];
			binLowerBounds = new double[BinCount];
			binUpperBounds = new double[BinCount];

			// Starting from the opposite extremes lets the first value replace both bounds.
			double minValue = double.MaxValue;
			double maxValue = double.MinValue;

			for(int index=0; index<values.Length; index++)
			{
				double value = values[index];

				if(value < minValue)
					minValue = value;

				if(value > maxValue)
					maxValue = value;
			}

			//데이터 구간을 체크해 카운트 값을 채운다.
			double width = (maxValue - minValue) / BinCount;

			//구간 계산
			double lower = minValue;
			// Example: values 2, 4 and 10 with five bins give width (10-2)/5 = 1.6 and ranges
			// 2~3.6, 3.6~5.2, 5.2~6.8, 6.8~8.4, 8.4~10.
			double upper = minValue + width;

			// Bounds are built by repeated addition, so the last upper bound can differ slightly
			// from the maximum through floating-point rounding.
			for(int bin=0; bin<BinCount; bin++)
			{
				binLowerBounds[bin] = lower;
				binUpperBounds[bin] = upper;

				lower += width;
				upper += width;
			}

			for(int index=0; index<values.Length; index++)
			{
				bool counted = false;

				// Each value goes to the first bin whose upper bound exceeds it, and a value equal
				// to a boundary falls into the next bin. The last bin takes whatever reaches it,
				// which is why the maximum is counted. In the example above, 2 goes to bin 0, 4 to
				// bin 1 and 10 to bin 4, giving counts 1, 1, 0, 0, 1.
				for(int bin=0; bin<BinCount && counted==false; bin++)
				{
					if(bin == BinCount - 1)//끝 값인 경우
					{
						binCounts[bin]++;
						counted = true;
					}
					else if(values[index] < binUpperBounds[bin])
					{
						binCounts[bin]++;
						counted = true;
					}
				}
			}

			this.bins = new HistogramBin[BinCount];

			for(int bin=0; bin<BinCount; bin++)
			{
				HistogramBin item = new HistogramBin();
				item.Value = binCounts[bin];

				// Rounding to three decimals affects only the label text; counting already used
				// the unrounded bounds. The numbers are formatted with the current culture.
				double roundedLower = System.Math.Round(binLowerBounds[bin], 3);
				double roundedUpper = System.Math.Round(binUpperBounds[bin], 3);

				string label = roundedLower.ToString() + "~" + roundedUpper.ToString();
				item.Label = label;
				this.bins[bin] = item;
			}
		}
	}

	/// <summary>히스토그램 바인딩</summary>
	internal class HistogramBin
	{
		//D/////////////////////////////////////////////////////////////////////////////

		//멤버 변수
		private string label;
		private double value;

		//P/////////////////////////////////////////////////////////////////////////////
		
		/// <summary>구간</summary>
		public string Label
		{
			get{return this.label;}
			set{this.label = value;}
		}
		
		/// <summary>Y밸류 값</summary>
		public double Value
		{
			get{return this.value;}
			set{this.value = value;}
		}

		//C/////////////////////////////////////////////////////////////////////////////

		/// <summary>생성자</summary>
		public HistogramBin()
		{
		}
	}

	/// <summary>입력 창</summary>
	internal class InputDialog2 : System.Windows.Forms.Form 
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.TextBox inputTextBox;
		private string result;
		private System.Drawing.Point startLocation;
		
		private System.ComponentModel.Container components = null;

		/// <summary>생성자</summary>
		public InputDialog2()
		{
			//UI 작성
			InitializeComponent();

			//변수 초기화
			result = "";
		}

		/// <summary>자원을 해제한다.</summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && this.components != null)
				this.components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>폼 생성</summary>
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.inputTextBox = new System.Windows.Forms.TextBox();
			this.messageLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.okButton.Location = new System.Drawing.Point(288, 8);
			this.okButton.Name = "button1";
			this.okButton.Size = new System.Drawing.Size(64, 24);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "확인";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);

			this.inputTextBox.Location = new System.Drawing.Point(8, 80);
			this.inputTextBox.Name = "textBox1";
			this.inputTextBox.Size = new System.Drawing.Size(344, 20);
			this.inputTextBox.TabIndex = 0;

			this.messageLabel.Location = new System.Drawing.Point(16, 8);
			this.messageLabel.Name = "label1";
			this.messageLabel.Size = new System.Drawing.Size(264, 64);
			this.messageLabel.TabIndex = 2;
			this.messageLabel.Text = "항목을 추가할 시점의 이름을 입력하세요.";

			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(288, 40);
			this.cancelButton.Name = "button2";
			this.cancelButton.Size = new System.Drawing.Size(64, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "취소";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);

			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(362, 111);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.inputTextBox);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InputBox";
			this.Text = "항목을 추가할 시점의 이름을 입력하세요.";
			this.Load += new System.EventHandler(this.InputDialog2_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		/// <summary>로딩시</summary>
		private void InputDialog2_Load(object sender, System.EventArgs e)
		{
			// Point.IsEmpty is true when both X and Y are zero, so an assigned start location of
			// (0,0) also leaves the default position.
			if(!startLocation.IsEmpty)
			{
				// X is assigned to Left and Y to Top.
				this.Top = this.startLocation.Y;
				this.Left = this.startLocation.X;
			}
		}
		
		/// <summary>확인 버튼 이벤트</summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Result is filled only here. Cancel, Escape (through CancelButton) or closing the
			// window leaves the empty string set in the constructor, so callers cannot tell an
			// empty entry from a cancel.
			this.result = inputTextBox.Text;
			this.Close();
		}
		
		/// <summary>취소 버튼 이벤트</summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>타이틀을 수정한다.</summary>
		public string Title
		{
			set{this.Text = value;}
		}
		
		/// <summary>박스에 문구를 쓴다.</summary>
		public string Message
		{
			set{this.messageLabel.Text = value;}
		}
		
		/// <summary>입력된 값</summary>
		public string Result
		{
			get{return this.result;}
		}

		/// <summary>기본값을 쓴다.</summary>
		public string InputText
		{
			set
			{
				// Selecting the default text lets the user overwrite it by simply typing.
				this.inputTextBox.Text = value;
				this.inputTextBox.SelectAll();
			}
		}
        
		/// <summary>폼 위치</summary>
		public System.Drawing.Point StartLocation
		{
			set{startLocation = value;}
		}
	}

	/// <summary>상자 그림 요약 값</summary>
	internal class BoxPlotSummary
	{
		//D/////////////////////////////////////////////////////////////////////////////

		//멤버 변수
		protected double minimum;
		protected double lowerQuartile;
		protected double median;
		protected double upperQuartile;
		protected double maximum;
		
		//P/////////////////////////////////////////////////////////////////////////////

		//내 파라미터를 쉽게 읽어가기 위해
		public double Minimum
		{
			get{return this.minimum;}
		}
		public double LowerQuartile
		{
			get{return this.lowerQuartile;}
		}
		public double Median
		{
			get{return this.median;}
		}
		public double UpperQuartile
		{
			get{return this.upperQuartile;}
		}
		public double Maximum
		{
			get{return this.maximum;}
		}

		//C/////////////////////////////////////////////////////////////////////////////

		/// <summary>생성자</summary>
		public BoxPlotSummary(double minimum, double lowerQuartile, double median, double upperQuartile, double maximum)
		{
			this.minimum = minimum;
			this.lowerQuartile = lowerQuartile;
			this.median = median;
			this.upperQuartile = upperQuartile;
			this.maximum = maximum;
		}

	}//C end
	
	/// <summary>트리 항목들</summary>
	public class NodeBase2
	{
		//M///////////////////////////////////////////////////////////////////////////////////

		/// <summary>자식과 부모</summary>
		protected List<NodeBase2> children;
		/// <summary>
		/// A null parent marks the root; RefreshRoot relies on this to stop climbing.
		/// </summary>
		protected NodeBase2 parent;

		/// <summary>결과</summary>
		protected ChartData pendingData;

		//C///////////////////////////////////////////////////////////////////////////////////

		/// <summary>부모는 반드시 있다.</summary>
		public NodeBase2(NodeBase2 parentNode)
		{
			//리스트 생성
			children = new List<NodeBase2>();

			//부모 설정
			parent = parentNode;
		}

		//M///////////////////////////////////////////////////////////////////////////////////

		/// <summary>자식을 추가한다.</summary>
		public void AddChild(NodeBase2 child)
		{
			children.Add(child);
		}

		/// <summary>리셋</summary>
		protected void RefreshRoot()
		{
			//내가 루트면..
			if(parent == null)
			{
				// Calling RefreshRoot on any node climbs to the root first, so the whole tree is
				// refreshed, not just the subtree below the caller.
				Refresh();
			}
			else
			{
				//상위 항목으로 초기화
				parent.RefreshRoot();
			}
		}

		/// <summary>아래로 초기화</summary>
		protected void Refresh()
		{
			//내꺼 호출
			OnRefresh();

			// OnRefresh runs on a node before its children, in the order they were added, giving a
			// pre-order walk.
			foreach(NodeBase2 child in children)
			{
				child.Refresh();
			}
		}

		/// <summary>초기화 시 호출된다.</summary>
		protected virtual void OnRefresh()
		{
		}

		/// <summary>데이터 하나 꺼낸다.</summary>
		public ChartData TakePendingData()
		{
			//내꺼 꺼내고
			if(pendingData != null)
			{
				// Clearing the field hands each item out once. The search checks this node first,
				// then each child's subtree in added order, and returns null when no node holds
				// data.
				ChartData data = pendingData;
				pendingData = null;
				return data;
			}

			//자식 리턴
			foreach(NodeBase2 child in this.children)
			{
				ChartData data = child.TakePendingData();
				if(data != null)
					return data;
			}

			return null;
		}
	}

	/// <summary>덤프 테이블</summary>
	internal class ExpandableTextConverter : System.ComponentModel.ExpandableObjectConverter
	{
		///<summary>문자열로 바꾸기</summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			// Only the string form is replaced, so the property grid shows fixed text while the
			// base converter still supplies the expandable sub-properties.
			if(destType == typeof(string))
				return "Dump Table";
			return base.ConvertTo(context, culture, value, destType);
		} 
	}

	/// <summary>덤프 클럭</summary>
	internal class ExpandableLabelConverter : System.ComponentModel.ExpandableObjectConverter
	{
		///<summary>문자열로 바꾸기</summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			if(destType == typeof(string))
				return "Dump Clock";
			return base.ConvertTo(context, culture, value, destType);
		} 
	}
    
	/// <summary>덤프 테이블</summary>
	internal class ExpandableSummaryConverter : System.ComponentModel.ExpandableObjectConverter
	{
		///<summary>문자열로 바꾸기</summary>
		public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType)
		{
			// Unlike the two converters above, this returns the fixed text for every destination
			// type, not only for string.
			return "Dump Table";
		} 
	}
	
	/// <summary>차트 데이터</summary>
	public class ChartData
	{
		//M//////////////////////////////////////////////////////////////////////////////////

		/// <summary>타이틀</summary>
		public string name = "";
		/// <summary>표</summary>		
		public System.Data.DataTable table;
		/// <summary>그래프</summary>	
		public DevExpress.XtraCharts.ChartControl chart;

		public ChartData()
		{
		}
	}
} 
