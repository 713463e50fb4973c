/*
 * Shows sales for a chosen management unit, either as two pie charts (amount and units) or as a
 * summary grid, with a tree for picking the unit. The constructor loads the first-level units that
 * have sub-units and binds them to the tree. The gadget's SetControlSettings then calls the Set
 * methods to fix the unit, filter start date, label format, visible chart and currency.
 * RefreshData asks the server for the summary using FiltroDesde, SelectedUnidad and moneda, and
 * RefreshUI fills the grid, both series, the totals and the empty-data labels from that list.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using MileLio.Commons.UI;
using MileLio.Commons.UI.Util;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Labels = MileLio.Gadgets.Properties.Labels;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for VentasPorUnidadGestionControl.xaml
    /// </summary>
    public partial class VentasPorUnidadGestionControl : GadgetControlBase
    {
        public List<UnidadGestion> Unidades { get; set; }
        private UnidadGestion _SelectedUnidad;
        /// <summary>
        /// Every assignment also saves the unit's ID in the gadget settings, so SetControlSettings
        /// restores the same unit next time.
        /// </summary>
        private UnidadGestion SelectedUnidad { get { return _SelectedUnidad; } set { _SelectedUnidad = value; Gadget.SetSetting(VentasPorUnidadGestionSettings.SETTING_UNIDAD_GESTION_ID, value.ID.ToString()); } }
        private GadgetServerFacade GadgetServerFacade;
        public DateTime FiltroDesde { get; set; }
        private bool _ShowImporte;
        /// <summary>
        /// Saves the choice and switches the visible pie; SetShowChartInImporte also reselects the
        /// matching radio item.
        /// </summary>
        public bool ShowImporte { get { return _ShowImporte; } set { _ShowImporte = value; Gadget.SetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_IMPORTE, value.ToString()); SetShowChartInImporte(value); } }
        private decimal TotalImporte;
        private double TotalUnidades;
        /// <summary>
        /// Set by SetChartCurrencySymbol; used for the amount labels and sent to the server by
        /// RefreshData, so it must be set before any refresh.
        /// </summary>
        private Moneda moneda;


        public VentasPorUnidadGestionControl(VentasPorUnidadGestion gadget, GadgetServerFacade facade, MileLio.Entities.GadgetUsuario gadgetUsuario)
            : base(gadget)
        {
            this.GadgetServerFacade = facade;
            this.Unidades = facade.GetFirstLevelUnidadesGestion().Where(x => x.SubUnidadesGestion.Count > 0).OrderBy(x => x.Nombre).ToList(); //sólo las que tengan subniveles
            // Sorting happens before this entry is appended, so it always stays last. It also
            // means the list is never empty, which keeps Unidades.First() in SetUnidadGestion from
            // throwing.
            this.Unidades.Add(new UnidadGestion() { Nombre = "* Unidades Nivel 1 *", IDUnidadGestion = -1 });

            InitializeComponent();

            this.TreeUnidades.ItemsSource = this.Unidades;

            SeriesVentasImporte.Model = new GlarePie2DModel();
            SeriesVentasUnidades.Model = new GlarePie2DModel();
            new PieSeries2DChartHelper(this, ChrtVentasImporte);
            new PieSeries2DChartHelper(this, ChrtVentasUnidades);
            // Lets the XAML bindings resolve against this control's own properties.
            this.DataContext = this;
        }


        private void GridResumen_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Commons.Utils.ExceptionHandler.HandleException(ex, this);
            }
        }
        private void GridResumen_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Commons.Utils.ExceptionHandler.HandleException(ex, this);
            }
        }
        private void ShowChartRBList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Ignores selection changes made before the control is loaded, such as when
                // SetShowChartInImporte selects an item during setup, so they are not written back
                // as settings.
                if (!IsLoaded)
                    return;

                var radioItem = e.AddedItems != null ? e.AddedItems[0] as ListBoxItem : null;
                if (radioItem != null)
                {
                    if (radioItem.Name == "ShowChart_Importe") this.ShowImporte = true;
                    else if (radioItem.Name == "ShowChart_Unidades") this.ShowImporte = false;
                }
            }
            catch (Exception ex)
            {
                Commons.Utils.ExceptionHandler.HandleException(ex, this);
            }
        }
        /// <summary>
        /// Assigning SelectedUnidad saves the choice for any node, including one without sub-units.
        /// The wait cursor lasts only while RefreshGadget runs.
        /// </summary>
        private void TreeUnidades_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                this.SelectedUnidad = e.NewValue as UnidadGestion;
                if (this.SelectedUnidad.SubUnidadesGestion.Count > 0) //Solo ejecuta si tiene subunidades
                {
                    using (new Commons.Utils.WaitCursorHelper(this))
                    {
                        Gadget.RefreshGadget();
                    }
                }
            }
            catch (Exception ex)
            {
                Commons.Utils.ExceptionHandler.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Each case computes the start date at call time, so a Filter_Week setting moves with the
        /// calendar. filterLastDays is read only by Filter_LastDays and filterDesde only by
        /// Filter_Period. For Filter_LastDays with 7, FiltroDesde is midnight seven days before
        /// today. An unknown name keeps the previous FiltroDesde, which is DateTime's default
        /// before any case has matched.
        /// </summary>
        public void SetFilter(string filterType, int filterLastDays, DateTime filterDesde)
        {
            switch (filterType)
            {
                case "Filter_Today":
                    FiltroDesde = DateTimeUtil.GetDateFloor(DateTime.Today);
                    break;
                case "Filter_Week":
                    FiltroDesde = DateTimeUtil.GetStartOfCurrentWeek();
                    break;
                case "Filter_Month":
                    FiltroDesde = DateTimeUtil.GetFirstDayOfCurrentMonth();
                    break;
                case "Filter_LastDays":
                    FiltroDesde = DateTime.Today.AddDays(-filterLastDays);
                    break;
                case "Filter_Period":
                    FiltroDesde = DateTimeUtil.GetDateFloor(filterDesde);
                    break;
            }
            LblFrom.Text = StringUtils.FormatString(Labels.VentasPorUnidadGestion_FromDateLabel, FiltroDesde);
        }
        /// <summary>
        /// {VP} shows each slice as a percentage of the pie and {V} as its raw value, applied to
        /// both series.
        /// </summary>
        public void SetShowChartPercent(bool value)
        {
            if (value)
            {
                SeriesVentasImporte.Label.TextPattern = "{VP}";
                SeriesVentasUnidades.Label.TextPattern = "{VP}";
            }
            else
            {
                SeriesVentasImporte.Label.TextPattern = "{V}";
                SeriesVentasUnidades.Label.TextPattern = "{V}";
            }
        }
        /// <summary>
        /// Returns without effect while the amount chart element is absent. Only one of the two
        /// pies is visible at a time.
        /// </summary>
        public void SetShowChartInImporte(bool value)
        {
            if (this.ChrtVentasImporte == null)
                return;

            if (value)
            {
                this.ChrtVentasImporte.Visibility = Visibility.Visible;
                this.ChrtVentasUnidades.Visibility = Visibility.Collapsed;
                this.ShowChartRBList.SelectedItem = ShowChart_Importe;
            }
            else
            {
                this.ChrtVentasImporte.Visibility = Visibility.Collapsed;
                this.ChrtVentasUnidades.Visibility = Visibility.Visible;
                this.ShowChartRBList.SelectedItem = ShowChart_Unidades;
            }
        }
        /// <summary>
        /// The charts and the summary grid are mutually exclusive; false shows only the grid.
        /// </summary>
        public void SetShowChart(bool value)
        {
            if (value)
            {
                this.ChartsGrid.Visibility = Visibility.Visible;
                this.GridResumen.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.ChartsGrid.Visibility = Visibility.Collapsed;
                this.GridResumen.Visibility = System.Windows.Visibility.Visible;
            }
        }
        /// <summary>
        /// Reads the full currency list from the server on every call. SingleOrDefault throws if
        /// two currencies share the code, and the fallback First throws if the server returns none.
        /// The chosen symbol is also used in the amount total label.
        /// </summary>
        public void SetChartCurrencySymbol(string code)
        {
            var monedas = GadgetServerFacade.GetAllMonedas();
            this.moneda = monedas.SingleOrDefault(x => x.Codigo == code);
            if (this.moneda == null) //Si no esta la moneda en la lista (poco probable) establecer la primera
                this.moneda = monedas.First();

            //Chart Importe
            this.LblImporteTitle.Content = Labels.VentasPorUnidadGestion_ChartImporteTitle + " (" + moneda.Simbolo + ")";
        }
        /// <summary>
        /// Clears the series first so points from an earlier refresh don't linger. Amounts are cast
        /// to double for the chart, but the total is summed in decimal. Two rows of 100.50 and
        /// 49.50 give TotalImporte 150.00, formatted with moneda's symbol, so
        /// SetChartCurrencySymbol must have run.
        /// </summary>
        private void UpdateChartImporteSource(List<RptVentasPorAtributo> ventas)
        {
            SeriesVentasImporte.Points.Clear();
            foreach (var venta in ventas)
                SeriesVentasImporte.Points.Add(new SeriesPoint(venta.NombreValor, (double)venta.Importe));

            TotalImporte = ventas.Sum(x => x.Importe);
            LblTotalImporte.Content = String.Format(Labels.VentasPorUnidadGestion_ChartImporte_Total, moneda.Simbolo, TotalImporte);
        }


        /// <summary>
        /// An ID that FindUnidad can't locate, or no ID at all, falls back to the first unit in
        /// list order. The tree can only show the choice once it has loaded, so the selection is
        /// deferred to its Loaded event. Each call adds another handler, and each one reads
        /// SelectedUnidad when the event fires, so they all select the latest unit.
        /// </summary>
        public void SetUnidadGestion(long? unidadGestionID)
        {
            if (unidadGestionID.HasValue)
                this.SelectedUnidad = FindUnidad(unidadGestionID.Value, this.Unidades) ?? Unidades.First();
            else
                this.SelectedUnidad = Unidades.First();

            //Seleccionar el unidad.. 
            TreeUnidades.Loaded += (object sender, RoutedEventArgs e) =>
            {
                TreeViewHelper.SelectItem(TreeUnidades, this.SelectedUnidad);
            };
        }
        /// <summary>
        /// Depth-first search: each unit is checked before its sub-units, and the first match wins.
        /// Returns null when neither the list nor any sub-list holds the ID, including for an empty
        /// list.
        /// </summary>
        private UnidadGestion FindUnidad(long id, List<UnidadGestion> list)
        {
            foreach (var unidad in list)
            {
                if (unidad.ID == id)
                    return unidad;
                else
                {
                    var sub = FindUnidad(id, unidad.SubUnidadesGestion.ToList());
                    if (sub != null)
                        return sub;
                }
            }
            return null;
        }
        /// <summary>
        /// Depends on SetControlSettings having set FiltroDesde, SelectedUnidad and moneda; it only
        /// returns the server result, which RefreshUI then displays.
        /// </summary>
        public object RefreshData()
        {
            return GadgetServerFacade.GetResumenVentasPorUnidadGestion(this.FiltroDesde, this.SelectedUnidad.GetEntityID(), this.moneda);
        }
        /// <summary>
        /// Expects the list RefreshData returned. The unit series is rebuilt the same way as the
        /// amount series; its total is a double, so three rows of 2, 3 and 5 units show 10.
        /// </summary>
        public void RefreshUI(object data)
        {
            List<RptVentasPorAtributo> ventas = data as List<RptVentasPorAtributo>;
            GridResumen.ItemsSource = ventas;
            UpdateChartImporteSource(ventas);

            //Chart Unidades
            SeriesVentasUnidades.Points.Clear();
            foreach (var venta in ventas)
                SeriesVentasUnidades.Points.Add(new SeriesPoint(venta.NombreValor, venta.Unidades));

            TotalUnidades = ventas.Sum(x => x.Unidades);
            LblTotalUnidades.Content = String.Format(Labels.VentasPorUnidadGestion_ChartUnidades_Total, TotalUnidades);

            // With no rows both empty labels appear and both totals read zero.
            LblEmpty0.Visibility = ventas.Any() ? Visibility.Collapsed : Visibility.Visible;
            LblEmpty1.Visibility = ventas.Any() ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
