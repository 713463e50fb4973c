// Stand-in for DevExpress's WPF pivot grid: it holds its data source and fields. Nothing is drawn
// beyond what the WPF base classes draw.
using System.Collections.Generic;
using System.Windows.Controls;

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridField
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
    }

    public class PivotGridControl : Control
    {
        public object DataSource { get; set; }
        public List<PivotGridField> Fields { get; } = new List<PivotGridField>();

        /// <summary>
        /// Nothing is drawn, so there is nothing to draw again.
        /// </summary>
        public void RefreshData()
        {
        }
    }
}
