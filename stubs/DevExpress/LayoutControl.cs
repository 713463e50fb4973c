// Stand-in for DevExpress's WPF layout control: groups stack their items, and an item holds one
// editor under a label. Nothing is drawn beyond what the WPF base classes draw.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : StackPanel
    {
        public object Header { get; set; }
        public string View { get; set; }
        public Thickness Padding { get; set; }
    }

    public class LayoutControl : LayoutGroup
    {
    }

    public class LayoutItem : ContentControl
    {
        public object Label { get; set; }
    }
}
