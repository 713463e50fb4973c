// Stand-in for DevExpress's WPF bars: a bar manager holds named bars of item links and opens a
// customization window; a container control is joined to a manager. Nothing is drawn beyond what
// the WPF base classes draw.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Xpf.Bars
{
    public enum BarItemDisplayMode { Default, ContentAndGlyph }

    public enum GlyphSize { Default, Custom }

    public class BarItemLinkBase
    {
    }

    public class BarItemLinkSeparator : BarItemLinkBase
    {
    }

    public class BarItemLink : BarItemLinkBase
    {
        public string BarItemName { get; set; }
    }

    public class BarButtonItemLink : BarItemLink
    {
        public BarItemDisplayMode BarItemDisplayMode { get; set; }
    }

    public class BarCheckItemLink : BarItemLink
    {
    }

    public class BarEditItemLink : BarItemLink
    {
    }

    public class BarStaticItemLink : BarItemLink
    {
    }

    public class BarSubItemLink : BarItemLink
    {
    }

    public class BarDockInfo
    {
        public string ContainerName { get; set; }
    }

    public class Bar
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public BarDockInfo DockInfo { get; set; }
        public GlyphSize GlyphSize { get; set; }
        public bool IsMultiLine { get; set; }
        public bool RotateWhenVertical { get; set; }
        public bool ShowDragWidget { get; set; }
        public DefaultBoolean UseWholeRow { get; set; }
        public ObservableCollection<BarItemLinkBase> ItemLinks { get; } = new ObservableCollection<BarItemLinkBase>();
    }

    public class BarCollection : Collection<Bar>
    {
        /// <summary>
        /// The bar of that name, or null.
        /// </summary>
        public Bar this[string name]
        {
            get { return this.FirstOrDefault(x => x.Name == name); }
        }
    }

    public class BarManagerCustomizationHelper
    {
        public bool IsCustomizationFormVisible { get; private set; }

        public event EventHandler IsCustomizationModeChanged;

        /// <summary>
        /// Opens the customization window; its opening and its closing each change the mode.
        /// </summary>
        public void ShowCustomizationWindow()
        {
            Window form = new Window { Title = "Personalizar", Width = 300, Height = 200 };
            form.Closed += (sender, e) => SetCustomizationFormVisible(false);
            form.Show();
            SetCustomizationFormVisible(true);
        }

        private void SetCustomizationFormVisible(bool visible)
        {
            IsCustomizationFormVisible = visible;
            IsCustomizationModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BarManager : ContentControl
    {
        public static readonly DependencyProperty BarManagerProperty = DependencyProperty.RegisterAttached("BarManager", typeof(BarManager), typeof(BarManager));

        public BarCollection Bars { get; } = new BarCollection();
        public BarManagerCustomizationHelper CustomizationHelper { get; } = new BarManagerCustomizationHelper();

        public static void SetBarManager(DependencyObject element, BarManager value)
        {
            element.SetValue(BarManagerProperty, value);
        }
    }

    /// <summary>
    /// Holds the bars whose DockInfo names this container.
    /// </summary>
    public class BarContainerControl : ContentControl
    {
    }
}
