// Stand-in for DevExpress's WPF charts: a chart holds its diagram, titles and legend, and each series
// its points and label patterns. Nothing is drawn beyond what the WPF base classes draw, so no
// point is ever under the mouse.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    public class SeriesPoint
    {
        public SeriesPoint(string argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public string Argument { get; private set; }
        public double Value { get; private set; }
        public object Tag { get; set; }
    }

    public class SeriesLabel
    {
        public string TextPattern { get; set; }
    }

    public class Title : ContentControl
    {
        public Dock Dock { get; set; }
    }

    public class AxisTitle : ContentControl
    {
    }

    public class AxisY2D
    {
        public AxisTitle Title { get; set; }
    }

    public class Legend
    {
    }

    [RuntimeNameProperty("Name")]
    public abstract class Series
    {
        public string Name { get; set; }
        public List<SeriesPoint> Points { get; } = new List<SeriesPoint>();
    }

    public class BarSideBySideStackedSeries2D : Series
    {
        public double BarWidth { get; set; }
    }

    public abstract class Pie2DModel
    {
    }

    public class GlarePie2DModel : Pie2DModel
    {
    }

    public class PieSeries2D : Series
    {
        public SeriesLabel Label { get; set; }
        public bool LabelsVisibility { get; set; }
        public string LegendTextPattern { get; set; }
        public Pie2DModel Model { get; set; }
        public List<Title> Titles { get; } = new List<Title>();
        public bool ToolTipEnabled { get; set; }
        public string ToolTipPointPattern { get; set; }
    }

    [ContentProperty("Series")]
    public abstract class Diagram
    {
        public List<Series> Series { get; } = new List<Series>();
    }

    public class SimpleDiagram2D : Diagram
    {
    }

    public class XYDiagram2D : Diagram
    {
        public AxisY2D AxisY { get; set; }
    }

    public class ChartHitInfo
    {
        public SeriesPoint SeriesPoint { get; set; }
    }

    [ContentProperty("Diagram")]
    public class ChartControl : Control
    {
        public Diagram Diagram { get; set; }
        public List<Title> Titles { get; } = new List<Title>();
        public Legend Legend { get; set; }

        /// <summary>
        /// What lies at a point of the chart: no point of a series, as none is drawn.
        /// </summary>
        public ChartHitInfo CalcHitInfo(Point point)
        {
            return new ChartHitInfo();
        }
    }
}
