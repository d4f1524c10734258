// Stand-in for the DevExpress WinForms chart control (DevExpress.XtraCharts). The chart is a
// renderer only: a plain panel that holds the diagram and the series it is given.
// Written from the callers in src/ only.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar }

    public enum ScaleType { Auto, Numerical, Qualitative }

    public class ChartTitle
    {
        public bool Visible { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; }
    }

    public class AxisRange
    {
        public bool SideMarginsEnabled { get; set; }
    }

    public class Axis
    {
        public ChartTitle Title { get; } = new ChartTitle();
        public AxisRange Range { get; } = new AxisRange();
    }

    public class XYDiagram : ISupportInitialize
    {
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LineSeriesView : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PointSeriesLabel : ISupportInitialize
    {
        public bool Visible { get; set; } = true;
        public string HiddenSerializableString { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, params double[] values)
        {
            Argument = argument;
            Values = values;
        }

        public object Argument { get; }
        public double[] Values { get; }
    }

    public class Series : ISupportInitialize
    {
        public Series() { }

        public Series(string name, ViewType viewType)
        {
            Name = name;
            ViewType = viewType;
        }

        public string Name { get; set; }
        public ViewType ViewType { get; }
        public ScaleType ArgumentScaleType { get; set; }
        public string PointOptionsTypeName { get; set; }
        public PointSeriesLabel Label { get; set; } = new PointSeriesLabel();
        public LineSeriesView View { get; set; }
        public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();
        public object DataSource { get; set; }
        public string ArgumentDataMember { get; set; }
        public List<string> ValueDataMembers { get; } = new List<string>();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SeriesTemplate
    {
        public string PointOptionsTypeName { get; set; }
        public LineSeriesView View { get; set; }
    }

    public class Legend
    {
        public bool Visible { get; set; } = true;
    }

    /// <summary>
    /// ChartControl here is a plain Panel that paints nothing. Unlike the DevExpress chart, it
    /// stores its series, points, titles, legend and diagram but never draws them.
    /// </summary>
    public class ChartControl : Panel, ISupportInitialize
    {
        private XYDiagram diagram;

        public string AppearanceName { get; set; }
        public Legend Legend { get; } = new Legend();
        public List<Series> Series { get; } = new List<Series>();
        public SeriesTemplate SeriesTemplate { get; } = new SeriesTemplate();

        /// <summary>The diagram; a chart of XY series gets one when it is first asked for.</summary>
        public XYDiagram Diagram
        {
            get { return diagram ?? (diagram = new XYDiagram()); }
            set { diagram = value; }
        }

        /// <summary>
        /// BeginInit and EndInit do nothing here, so batched changes between them are not held back
        /// as they are in the library.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
