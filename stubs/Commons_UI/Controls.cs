// Stand-in for the host program's UI library: its lookup editor, its gadget window, its tree and
// visual tree helpers and the captions that the gadgets read.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;

namespace MileLio.Commons.UI.Controls
{
    /// <summary>
    /// A lookup editor; the selection and its events are the ComboBoxEdit's.
    /// </summary>
    public class LookUpEditExtended : ComboBoxEdit
    {
    }
}

namespace MileLio.Commons.UI.Interfaces
{
    /// <summary>
    /// The host's main window, whose bar manager holds the gadgets' bars.
    /// </summary>
    public interface IGadgetWindow
    {
        BarManager PrincipalBarManager { get; }
    }
}

namespace MileLio.Commons.UI.Properties
{
    public static class Labels
    {
        public static string Bar_GadgetFavoritos_Caption { get { return "Favoritos"; } }
    }
}

namespace MileLio.Commons.Classes
{
    public static class CommonsUIHelper
    {
        /// <summary>
        /// The nearest element above this one in the visual tree that is a T, or null.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : class
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T) return parent as T;
            }
            return null;
        }
    }
}

namespace MileLio.Commons.UI.Util
{
    public static class TreeViewHelper
    {
        /// <summary>
        /// Selects the item wherever it stands in the tree, expanding its parents; returns whether
        /// it was found.
        /// </summary>
        public static bool SelectItem(ItemsControl parent, object item)
        {
            foreach (object child in parent.Items)
            {
                TreeViewItem container = parent.ItemContainerGenerator.ContainerFromItem(child) as TreeViewItem;
                if (container == null) continue;
                if (child == item)
                {
                    container.IsSelected = true;
                    return true;
                }
                container.IsExpanded = true;
                container.UpdateLayout();
                if (SelectItem(container, item)) return true;
                container.IsExpanded = false;
            }
            return false;
        }
    }
}
