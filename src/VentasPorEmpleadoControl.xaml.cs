/*
 * Lists sales per employee in a grid, starting from a date chosen by the filter settings.
 * SetFilter turns the filter type into FiltroDesde and the label text. RefreshData queries the
 * facade from that date, and RefreshUI binds the result to the grid. Clicking the date label
 * reopens the gadget's settings dialog and reapplies the settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Gadgets
{
	public partial class VentasPorEmpleadoControl
	{
		private GadgetCommonFacade GadgetFacade;
		/// <summary>
		/// Holds the default DateTime until SetFilter runs; RefreshData uses whatever value it has.
		/// </summary>
		public DateTime FiltroDesde { get; set; }

		public VentasPorEmpleadoControl(VentasPorEmpleado gadget, GadgetCommonFacade facade, GadgetUsuario gadgetUsuario)
			: base(gadget)
		{
			GadgetFacade = facade;
			InitializeComponent();

			DataContext = this;
			UpdateTimerInterval(gadget.GetSetting(VentasPorEmpleadoSettings.SETTING_TIMER_INTERVAL));
		}

		#region EVENT HANDLERS

		private void GridResumen_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, this);
			}
		}
		private void GridResumen_PreviewMouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, this);
			}
		}

		#endregion

		#region FILTROS

		private void LblFrom_Clicked(object sender, RoutedEventArgs e)
		{
			try
			{
				using (WaitCursorHelper wait = new WaitCursorHelper(this))
				{
					// Only an accepted dialog leads to save, reapply and refresh, in that order,
					// so the refresh sees the new FiltroDesde.
					if (Gadget.EditGadgetSettings(wait))
					{
						Gadget.SaveGadgetSettings();
						Gadget.SetControlSettings();
						Gadget.RefreshGadget();
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException(ex, this);
			}
		}

		public void SetFilter(string filterType, int filterLastDays, DateTime filterDesde)
		{
			string filter = "";
			// An unknown type leaves the label prefix empty and FiltroDesde unchanged.
			switch (filterType)
			{
				case "Filter_Today": filter = "HOY"; FiltroDesde = DateTimeUtil.GetDateFloor(DateTime.Today); break;
				case "Filter_Week": filter = "SEMANAL (Domingo a Sábado)"; FiltroDesde = DateTimeUtil.GetStartOfCurrentWeek(); break;
				case "Filter_Month": filter = "MENSUAL"; FiltroDesde = DateTimeUtil.GetFirstDayOfCurrentMonth(); break;
				// For example, 7 gives midnight seven days before today, with the label "ÚLTIMOS 7
				// DÍAS".
				case "Filter_LastDays": filter = $"ÚLTIMOS {filterLastDays} DÍAS"; FiltroDesde = DateTime.Today.AddDays(-filterLastDays); break;
				case "Filter_Period": filter = "Período"; FiltroDesde = DateTimeUtil.GetDateFloor(filterDesde); break;
			}
			LblFrom.Text = filter + " | " + StringUtils.FormatString(Labels.VentasPorEmpleado_FromDateLabel, FiltroDesde);
		}

		#endregion

		#region Update UI

		public object RefreshData()
		{
			return GadgetFacade.GetVentasEmpleados(FiltroDesde);
		}
		public void RefreshUI(object data)
		{
			var ventas = data as List<RptVentasEmpleado>;
			// Data that is not a List<RptVentasEmpleado> becomes null and leaves the grid empty.
			GridData.ItemsSource = ventas;
		}

		#endregion

	}
}
