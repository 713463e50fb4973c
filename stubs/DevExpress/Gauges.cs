// Stand-in for DevExpress's WPF gauges: a circular gauge holds arc scales, each with its range,
// label format, needles, markers and custom labels. Nothing is drawn beyond what the WPF base
// classes draw.
using System.Collections.Generic;
using System.Windows.Controls;

namespace DevExpress.Xpf.Gauges
{
    public class ScaleLabelOptions
    {
        public string FormatString { get; set; }
    }

    public class ScaleCustomLabel : ContentControl
    {
    }

    public class ScaleCustomElement : ContentControl
    {
    }

    public class ArcScaleNeedle
    {
        public double Value { get; set; }
    }

    public class ArcScaleMarker
    {
        public double Value { get; set; }
    }

    public class ArcScale
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public ScaleLabelOptions LabelOptions { get; } = new ScaleLabelOptions();
        public List<ScaleCustomLabel> CustomLabels { get; } = new List<ScaleCustomLabel>();
        public List<ScaleCustomElement> CustomElements { get; } = new List<ScaleCustomElement>();
        public List<ArcScaleNeedle> Needles { get; } = new List<ArcScaleNeedle>();
        public List<ArcScaleMarker> Markers { get; } = new List<ArcScaleMarker>();
    }

    public class CircularGaugeControl : Control
    {
        public List<ArcScale> Scales { get; } = new List<ArcScale>();
    }
}
