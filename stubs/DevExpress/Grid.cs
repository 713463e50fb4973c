// Stand-in for DevExpress's WPF data grid: it holds its data, columns, view options and summaries,
// and restores a saved column layout. Nothing is drawn beyond what the WPF base classes draw.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid
{
    public class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public object Header { get; set; }
        public object HeaderToolTip { get; set; }
        public bool Visible { get; set; } = true;
        public bool ShowInColumnChooser { get; set; } = true;
        public bool ReadOnly { get; set; }
        public double Width { get; set; }
        public ControlTemplate DisplayTemplate { get; set; }
        public DataTemplate TotalSummaryContentTemplate { get; set; }
        public TextEditSettings EditSettings { get; set; }
    }

    public class GridSummaryItem
    {
        public string FieldName { get; set; }
        public string SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class TableView
    {
        public bool AllowEditing { get; set; }
        public bool AllowBestFit { get; set; }
        public bool AllowCascadeUpdate { get; set; }
        public bool AllowFixedColumnMenu { get; set; }
        public bool AllowPerPixelScrolling { get; set; }
        public int AlternationCount { get; set; }
        public bool AutoWidth { get; set; }
        public string ColumnFilterPopupMode { get; set; }
        public bool FadeSelectionOnLostFocus { get; set; }
        public bool IsColumnMenuEnabled { get; set; }
        public string NavigationStyle { get; set; }
        public bool ShowColumnHeaders { get; set; }
        public bool ShowDataNavigator { get; set; }
        public bool ShowFixedTotalSummary { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
        public bool ShowSearchPanelCloseButton { get; set; }
        public bool ShowSearchPanelFindButton { get; set; }
        public bool ShowTotalSummary { get; set; }
        public ScrollBarVisibility VerticalScrollbarVisibility { get; set; }
    }

    public class GridControl : Control
    {
        public object ItemsSource { get; set; }
        public TableView View { get; set; }
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public List<GridSummaryItem> TotalSummary { get; } = new List<GridSummaryItem>();
        public string AutoGenerateColumns { get; set; }
        public bool EnableSmartColumnsGeneration { get; set; }
        public bool ShowLoadingPanel { get; set; }

        /// <summary>
        /// Nothing is drawn, so there is nothing to draw again.
        /// </summary>
        public void RefreshData()
        {
        }

        /// <summary>
        /// Reads a layout of &lt;Column Name="..." Header="..." Visible="..."/&gt; elements: each
        /// sets the column of that name, and a name that no column has adds an unbound column.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            foreach (XElement element in XDocument.Load(stream).Descendants("Column"))
            {
                string name = (string)element.Attribute("Name");
                GridColumn column = Columns.FirstOrDefault(x => x.Name == name);
                if (column == null)
                {
                    column = new GridColumn { Name = name };
                    Columns.Add(column);
                }
                column.Header = (string)element.Attribute("Header") ?? column.Header;
                column.Visible = (bool?)element.Attribute("Visible") ?? column.Visible;
            }
        }
    }
}
