/*
 * Registers a dashboard gadget that shows sales per branch as pie charts or as a grid, and maps
 * its stored string settings to and from the control and the settings dialog. The base class
 * supplies the company context, the facade and the Settings store. CreateGadget builds the
 * control, SetControlSettings parses the settings and pushes them into it, and RefreshData and
 * RefreshUI forward a fetch and a render to it. EditGadgetSettings opens the dialog with the
 * current strings and, when it is accepted, writes each edited value back as a string. The setting
 * keys are the static fields of VentasPorSucursalSettings, shared by all three classes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using MileLio.Commons.Interfaces;
using MileLio.Commons.UI.Util;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Commons.Properties;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Gadgets
{
	public class VentasPorSucursal : GadgetBase
	{
		private VentasPorSucursalControl control;
		
		public VentasPorSucursal (Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade) : base (empresa, sucursal, pos, usuario, createFacade)
		{
		}

		public override long GadgetID { get { return 10001; } }

		public override string GadgetName { get { return Labels.VentasPorSucursal_GadgetName; } }

		public override Bitmap PreviewImage { get { return Resources.chart; } }

		/// <summary>
		/// Each default is a string or number that SetControlSettings can parse with Convert: a
		/// timer interval of 600, the weekly filter, the current moment as a start date and a
		/// seven-day window. The currency code is added only when a company is present; without a
		/// matching code the control falls back to the first currency it gets from the facade.
		/// </summary>
		public override Hashtable DefaultSettings
		{
			get
			{
				Hashtable settings = new Hashtable ();
				settings.Add (VentasPorSucursalSettings.SETTING_TIMER_INTERVAL, 600);
				settings.Add (VentasPorSucursalSettings.SETTING_FILTER_TYPE, "Filter_Week");
				// The date is stored as a tick count because SetControlSettings and the dialog
				// both rebuild it with new DateTime(long); a formatted date string would not parse
				// there.
				settings.Add (VentasPorSucursalSettings.SETTING_FILTER_TYPE_FROM_DATE, DateTime.Now.Ticks.ToString());
				settings.Add (VentasPorSucursalSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, (7).ToString());
				settings.Add (VentasPorSucursalSettings.SETTING_SHOW_CHART_PERCENT, "false");
				settings.Add (VentasPorSucursalSettings.SETTING_SHOW_CHART, "true");
				if (Empresa != null)
					settings.Add (VentasPorSucursalSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE, Empresa.Moneda.Codigo);
				return settings;
			}
		}

		public override bool ShowGadgetTitle { get { return true; } }

		public override Style GadgetTitleStyle { get { return null; } }

		public override GadgetType GadgetType { get { return GadgetType.Medium; } }

		public override bool CanResize { get { return true; } }

		public override bool HasGadgetSettings { get { return true; } }

		public override bool AllowRefresh { get { return true; } }

		public override List<string> RequiredPermissions
		{
			get { return new List<string> { FuncionesSeguridadCodes.PUEDE_VER_VENTAS }; }
		}

		protected override UserControl CreateGadget (object gadgetUsuario)
		{
			// The control is kept in a field because SetControlSettings, RefreshData and RefreshUI
			// all forward to it, so any of them called before CreateGadget finds it null.
			control = new VentasPorSucursalControl (this, GadgetServerFacade, gadgetUsuario as GadgetUsuario);
			return control;
		}

		public override void SetControlSettings ()
		{
			int interval = Convert.ToInt32 (Settings[VentasPorSucursalSettings.SETTING_TIMER_INTERVAL]);
			bool showChartPercent = Convert.ToBoolean (Settings[VentasPorSucursalSettings.SETTING_SHOW_CHART_PERCENT]);
			bool showChart = Convert.ToBoolean (Settings[VentasPorSucursalSettings.SETTING_SHOW_CHART]);
			string filterType = Settings[VentasPorSucursalSettings.SETTING_FILTER_TYPE].ToString ();
			DateTime filterDesde = new DateTime (Convert.ToInt64 (Settings[VentasPorSucursalSettings.SETTING_FILTER_TYPE_FROM_DATE]));
			int filterLastDays = Convert.ToInt32 (Settings[VentasPorSucursalSettings.SETTING_FILTER_TYPE_LAST_X_DAYS]);
			string code = GetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE);
			
			// The currency set here is what the amount total label is formatted with, and the
			// filter fixes the start date that RefreshData sends to the server.
			control.UpdateTimerInterval (interval);
			control.SetShowChartPercent (showChartPercent);
			control.SetShowChart (showChart);
			control.SetFilter (filterType, filterLastDays, filterDesde);
			control.SetChartCurrencySymbol (code);
			control.SettingsSetted ();
		}
		
		public override bool EditGadgetSettings (WaitCursorHelper wait)
		{
			VentasPorSucursalSettings settings =
				new VentasPorSucursalSettings (
					GadgetServerFacade,
					GetSetting (VentasPorSucursalSettings.SETTING_TIMER_INTERVAL), 
					GetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE),
					GetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE_FROM_DATE),
					GetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE_LAST_X_DAYS),
					GetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART_PERCENT), 
					GetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART),
					GetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE));
			// Value unwraps the nullable dialog result, which the accept button sets to true; any
			// other close returns false and leaves the stored settings unchanged.
			if (settings.ShowWindowDialog (wait).Value)
			{
				SetSetting (VentasPorSucursalSettings.SETTING_TIMER_INTERVAL, settings.Interval.ToString ());
				SetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART_PERCENT, settings.MostrarPorcentaje.ToString ());
				SetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART, settings.MostrarGrafica.ToString ());
				// The filter is stored by the selected list item's Name, which must match the case
				// labels in SetFilter and SetFilterType, such as Filter_Week.
				SetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE, settings.FiltroType.Name);
				SetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE_FROM_DATE, settings.FiltroDesde.Ticks.ToString ());
				SetSetting (VentasPorSucursalSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, settings.FiltroUltimosDias.ToString ());
				// With no currency chosen an empty code is stored, and the control then uses the
				// first currency unless one matches that code.
				SetSetting (VentasPorSucursalSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE, settings.MonedaMostar != null ? settings.MonedaMostar.Codigo : "");
				return true;
			}
			else
				return false;
		}

		public override object RefreshData (bool isRefreshFromConstructor = false)
		{
			return control.RefreshData ();
		}
		
		public override void RefreshUI (object data, bool isRefreshFromConstructor = false)
		{
			control.RefreshUI (data);
		}
	}
}
