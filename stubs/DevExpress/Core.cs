// Stand-in for DevExpress's WPF core: its window, its radio button list and the XAML namespaces
// that the gadgets use. Plain WPF types underneath; nothing is drawn beyond what they draw.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/layoutcontrol", "DevExpress.Xpf.LayoutControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pivotgrid", "DevExpress.Xpf.PivotGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/charts", "DevExpress.Xpf.Charts")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/gauges", "DevExpress.Xpf.Gauges")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
        public bool ShowIcon { get; set; }
    }

    /// <summary>
    /// A list of exclusive choices; the selection is the ListBox's own, except that once an item is
    /// chosen the user can move the choice but not clear it, as Ctrl+click would in a ListBox.
    /// </summary>
    public class RadioButtonList : ListBox
    {
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (SelectedItem == null && e.RemovedItems.Count > 0 && Items.Contains(e.RemovedItems[0]))
            {
                SelectedItem = e.RemovedItems[0];
                return;
            }
            base.OnSelectionChanged(e);
        }
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType { None, Critical }
}
