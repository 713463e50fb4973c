// Stand-in for the host program's query helpers: the application context, the entity selection
// popup, the grid and pivot helpers and the saved query layouts.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PivotGrid;
using MileLio.Common.BL;
using MileLio.Commons.UI.Busquedas;
using MileLio.Entities;

namespace MileLio.Commons.UI
{
    public class CommonApp
    {
        public CommonApp(CommonFacade facade)
        {
            Facade = facade;
        }

        public CommonFacade Facade { get; private set; }
    }
}

namespace MileLio.Commons.UI.BaseWindows
{
    /// <summary>
    /// One selection popup for each kind of entity.
    /// </summary>
    public class SingletonEntitySelectionWindow<TEntity, TSelection> where TEntity : Entidad where TSelection : EntitySelectionData, new()
    {
        private static SingletonEntitySelectionWindow<TEntity, TSelection> Single;
        private CommonApp App;

        public TSelection SelectedItem { get; private set; }

        public static SingletonEntitySelectionWindow<TEntity, TSelection> GetSingle(CommonApp app, object filtro, bool seleccionUnica)
        {
            if (Single == null) Single = new SingletonEntitySelectionWindow<TEntity, TSelection>();
            Single.App = app;
            return Single;
        }

        /// <summary>
        /// Lists the facade's entities of this kind; a double click picks one. Returns whether one
        /// was picked.
        /// </summary>
        public bool ShowPopup(Window owner)
        {
            ListBox lista = new ListBox { ItemsSource = App.Facade.GetAll<TEntity>(), DisplayMemberPath = "Nombre" };
            Window popup = new Window { Owner = owner, Title = typeof(TEntity).Name, Width = 300, Height = 400, Content = lista, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            lista.MouseDoubleClick += (sender, e) => popup.DialogResult = lista.SelectedItem != null;
            SelectedItem = popup.ShowDialog() == true ? EntitySelectionData.Create<TSelection>((TEntity)lista.SelectedItem) : null;
            return SelectedItem != null;
        }
    }
}

namespace MileLio.Commons.UI.Util
{
    public class ChartConfigData
    {
        public bool ShowChart { get; set; }
    }

    /// <summary>
    /// A saved view's layout is XML whose root may carry ShowChart="true".
    /// </summary>
    public static class ConsultaSQLLayoutUtil
    {
        public static bool ShowChart(string layout)
        {
            return !string.IsNullOrWhiteSpace(layout) && (bool?)XElement.Parse(layout).Attribute("ShowChart") == true;
        }

        public static ChartConfigData LoadPivotLayout(string layout, PivotGridControl pivot)
        {
            return new ChartConfigData { ShowChart = ShowChart(layout) };
        }
    }

    public static class GridControlHelper
    {
        /// <summary>
        /// Names each column after its field, which is how a saved layout finds it.
        /// </summary>
        public static void SetAutoColumNames(GridControl grid)
        {
            foreach (GridColumn column in grid.Columns) column.Name = column.FieldName;
        }

        /// <summary>
        /// Binds each column that a layout added unbound to the field of its name.
        /// </summary>
        public static void FixUnboundColumnFieldNames(GridControl grid)
        {
            foreach (GridColumn column in grid.Columns.Where(x => string.IsNullOrEmpty(x.FieldName))) column.FieldName = column.Name;
        }

        public static void SetAutoFieldNames(PivotGridControl pivot)
        {
            foreach (PivotGridField field in pivot.Fields) field.Name = field.FieldName;
        }
    }

    /// <summary>
    /// Stand-in for the host's mouse behaviour on a pie chart: with no chart drawn there is none to
    /// add.
    /// </summary>
    public class PieSeries2DChartHelper
    {
        public PieSeries2DChartHelper(FrameworkElement owner, ChartControl chart)
        {
        }
    }
}
