/*
 * Renders sales per branch either as two pie charts, one for amount and one for units, or as a
 * summary grid, driven by calls from the owning gadget. SetFilter fixes the start date,
 * SetChartCurrencySymbol picks the currency, and the other setters choose label patterns and which
 * view is visible. RefreshData then fetches summary rows from FiltroDesde onward, and RefreshUI
 * fills the grid, both series, the totals and the empty-state labels from them. The facade, the
 * chosen currency and the start date are the state these calls share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using MileLio.Commons.UI.Util;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Gadgets
{
	/// <summary>
	/// Interaction logic for VentasPorSucursalControl.xaml
	/// </summary>
	public partial class VentasPorSucursalControl : GadgetControlBase
	{
		private GadgetServerFacade GadgetServerFacade;
		private decimal TotalImporte;
		private long TotalUnidades;
		private Moneda moneda;

		public DateTime FiltroDesde { get; set; }

		public VentasPorSucursalControl (VentasPorSucursal gadget, GadgetServerFacade facade, GadgetUsuario gadgetUsuario)
			: base (gadget)
		{
			GadgetServerFacade = facade;
			
			InitializeComponent ();

			SeriesVentasImporte.Model = new GlarePie2DModel ();
			SeriesVentasUnidades.Model = new GlarePie2DModel ();
			
			new PieSeries2DChartHelper (this, ChrtVentasImporte);
			new PieSeries2DChartHelper (this, ChrtVentasUnidades);

			// When the facade has a company set, the company-name column is hidden and also kept
			// out of the column chooser, so users cannot bring it back.
			if (GadgetServerFacade.Empresa != null)
			{
				ColEmpresaNombre.Visible = false;
				ColEmpresaNombre.ShowInColumnChooser = false;
			}
			
			DataContext = this;
			UpdateTimerInterval (gadget.GetSetting (VentasPorSucursalSettings.SETTING_TIMER_INTERVAL));
		}
		
		void GridResumen_Loaded (object sender, RoutedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException (ex, this);
			}
		}

		private void GridResumen_PreviewMouseUp (object sender, MouseButtonEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException (ex, this);
			}
		}

		/// <summary>
		/// Each filter type sets both the start date and a label prefix. For example,
		/// Filter_LastDays with 7 sets FiltroDesde to seven days before today's midnight and the
		/// prefix to ÚLTIMOS 7 DÍAS. An unknown type leaves FiltroDesde unchanged and the prefix
		/// empty. filterDesde is used only by Filter_Period and filterLastDays only by
		/// Filter_LastDays.
		/// </summary>
		public void SetFilter (string filterType, int filterLastDays, DateTime filterDesde)
		{
			string FilterString = ""; 
			switch (filterType)
			{
				case "Filter_Today":
					FilterString = "HOY";
					FiltroDesde = DateTimeUtil.GetDateFloor (DateTime.Today);
					break;
				case "Filter_Week":
					FilterString = "SEMANAL (Domingo a Sábado)";
					FiltroDesde = DateTimeUtil.GetStartOfCurrentWeek();
					break;
				case "Filter_Month":
					FilterString = "MENSUAL";
					FiltroDesde = DateTimeUtil.GetFirstDayOfCurrentMonth();
					break;
				case "Filter_LastDays":
					FilterString = String.Format ("ÚLTIMOS {0} DÍAS", filterLastDays);
					FiltroDesde = DateTime.Today.AddDays (-filterLastDays);
					break;
				case "Filter_Period":
					FilterString = "Período";
					FiltroDesde = DateTimeUtil.GetDateFloor (filterDesde);
					break;
			}
			
			LblFrom.Text = FilterString + " | " + StringUtils.FormatString (Labels.VentasPorSucursal_FromDateLabel, FiltroDesde);
		}

		public void SetShowChartPercent (bool value)
		{
			// Tooltips always show both the share (VP) and the value (V). Only the slice labels
			// and the legend switch between the two, with labels rounded to whole units and
			// legends kept to two decimals. The amount series is formatted as currency and the
			// units series as a plain number.
			SeriesVentasImporte.ToolTipPointPattern = "{VP:p2}\n{V:c2}";
			SeriesVentasUnidades.ToolTipPointPattern = "{VP:p2}\n{V}";
			if (value)
			{
				SeriesVentasImporte.Label.TextPattern = "{A}: {VP:p0}";
				SeriesVentasImporte.LegendTextPattern = "{A}: {VP:p2}";
				SeriesVentasUnidades.Label.TextPattern = "{A}: {VP:p0}";
				SeriesVentasUnidades.LegendTextPattern = "{A}: {VP:p2}";
			}
			else
			{
				SeriesVentasImporte.Label.TextPattern = "{A}: {V:c0}";
				SeriesVentasImporte.LegendTextPattern = "{A}: {V:c2}";
				SeriesVentasUnidades.Label.TextPattern = "{A}: {V}";
				SeriesVentasUnidades.LegendTextPattern = "{A}: {V}";
			}
		}

		public void SetShowChart (bool value)
		{
			// Charts and grid are mutually exclusive, so exactly one view is visible after this
			// call.
			if (value)
			{
				ChrtVentasImporte.Visibility = Visibility.Visible;
				ChrtVentasUnidades.Visibility = Visibility.Visible;
				GridResumen.Visibility = Visibility.Collapsed;
			}
			else
			{
				ChrtVentasImporte.Visibility = Visibility.Collapsed;
				ChrtVentasUnidades.Visibility = Visibility.Collapsed;
				GridResumen.Visibility = Visibility.Visible;
			}
		}

		public void SetChartCurrencySymbol (string code)
		{
			// An unmatched code falls back to the first currency. First throws if the facade
			// returns no currencies, and SingleOrDefault throws if two currencies share the code.
			List<Moneda> monedas = GadgetServerFacade.GetAllMonedas ();
			moneda = monedas.SingleOrDefault (x => x.Codigo == code);
			if (moneda == null)
				moneda = monedas.First ();
			
			LblImporteTitle.Content = Labels.VentasPorSucursal_ChartImporteTitle + " (" + moneda.Simbolo + ")";
		}

		private void UpdateChartImporteSource (List<RptResumenVentas> ventas)
		{
			SeriesVentasImporte.Points.Clear ();
			foreach (RptResumenVentas venta in ventas)
				SeriesVentasImporte.Points.Add (new SeriesPoint (venta.SucursalNombre, (double)venta.Importe));

			TotalImporte = ventas.Sum (x => x.Importe);
			// Formats with the currency picked by SetChartCurrencySymbol, so that method must have
			// run before any data is rendered.
			LblTotalImporte.Content = string.Format (Labels.VentasPorSucursal_ChartImporte_Total, moneda.Simbolo, TotalImporte);
		}
		
		public object RefreshData ()
		{
			// Uses FiltroDesde as the last SetFilter call left it; before any such call it holds
			// DateTime's default value.
			return GadgetServerFacade.GetResumenVentas (FiltroDesde, null, true);
		}
		
		public void RefreshUI (object data)
		{
			// data must be the list that RefreshData returned. An empty list gives zero totals and
			// shows the empty labels over both charts.
			List<RptResumenVentas> ventas = data as List<RptResumenVentas>;

			GridResumen.ItemsSource = ventas;

			UpdateChartImporteSource (ventas);
			
			SeriesVentasUnidades.Points.Clear ();
			foreach (RptResumenVentas venta in ventas)
				SeriesVentasUnidades.Points.Add (new SeriesPoint (venta.SucursalNombre, (double)venta.Unidades));

			TotalUnidades = ventas.Sum (x => x.Unidades);
			LblTotalUnidades.Content = string.Format (Labels.VentasPorSucursal_ChartUnidades_Total, TotalUnidades);

			LblEmptyImporte.Visibility = ventas.Any() ?  Visibility.Collapsed : Visibility.Visible;
			LblEmptyUnidades.Visibility = ventas.Any() ?  Visibility.Collapsed : Visibility.Visible;
		}
	}
}
