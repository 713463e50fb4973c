// Stand-in for DevExpress's WPF layout control: groups stack their items, and an item shows its
// label before its one editor. Nothing else is drawn beyond what the WPF base classes draw.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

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
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(object), typeof(LayoutItem));

        public LayoutItem()
        {
            FrameworkElementFactory label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetBinding(TextBlock.TextProperty, new Binding("Label") { RelativeSource = RelativeSource.TemplatedParent });
            label.SetValue(DockPanel.DockProperty, Dock.Left);
            label.SetValue(MarginProperty, new Thickness(0, 0, 8, 0));
            label.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(label);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(LayoutItem)) { VisualTree = panel };
        }

        public object Label { get { return GetValue(LabelProperty); } set { SetValue(LabelProperty, value); } }
    }
}
