/*
 * Defines the sales-per-employee gadget as a thin shell around VentasPorEmpleadoControl.
 * CreateGadget builds and stores the control, and the settings, refresh and UI overrides forward
 * to it, so they depend on CreateGadget having run. The filter settings are a type name, a start
 * date stored as DateTime ticks, and a day count; the dialog saves them as strings and
 * SetControlSettings parses them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;

// ReSharper disable once CheckNamespace

namespace MileLio.Gadgets
{
	public class VentasPorEmpleado : GadgetBase
	{
		private VentasPorEmpleadoControl control;
		public VentasPorEmpleado(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade) : base(empresa, sucursal, pos, usuario, createFacade) { }
		public override long GadgetID { get { return 10005; } }
		public override string GadgetName { get { return Labels.VentasPorEmpleado_GadgetName; } }
		public override System.Drawing.Bitmap PreviewImage { get { return Resources.VentasVendedor; } }
		public override Hashtable DefaultSettings
		{
			get
			{
				Hashtable settingsHash = new Hashtable();
				settingsHash.Add(VentasPorEmpleadoSettings.SETTING_TIMER_INTERVAL, 600);
				settingsHash.Add(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE, "Filter_Today"); //"Filter_Period", "Filter_Today", "Filter_Week", "Filter_Month", "Filter_LastDays"
				// The default start date is the moment DefaultSettings is read, stored as ticks
				// text; SetFilter uses it only for the Filter_Period type.
				settingsHash.Add(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_FROM_DATE, DateTime.Now.Ticks.ToString());
				// Day count for Filter_LastDays, stored as the text "7".
				settingsHash.Add(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, 7.ToString());
				return settingsHash;
			}
		}
		public override bool ShowGadgetTitle { get { return true; } }
		public override Style GadgetTitleStyle { get { return null; } }
		public override GadgetType GadgetType { get { return GadgetType.SumaPiso; } }
		public override bool CanResize { get { return true; } }
		public override bool HasGadgetSettings { get { return true; } }
		public override bool AllowRefresh { get { return true; } }
		public override List<string> RequiredPermissions { get { return new List<string>() { Commons.Properties.FuncionesSeguridadCodes.PUEDE_VER_VENTAS }; } }


		protected override System.Windows.Controls.UserControl CreateGadget(object gadgetUsuario)
		{
			control = new VentasPorEmpleadoControl(this, GadgetFacade, gadgetUsuario as GadgetUsuario);
			return control;
		}
		public override void SetControlSettings()
		{
			// Reads the Settings indexer directly instead of going through GetSetting.
			int interval = Convert.ToInt32(Settings[VentasPorEmpleadoSettings.SETTING_TIMER_INTERVAL]);
			string filterType = Settings[VentasPorEmpleadoSettings.SETTING_FILTER_TYPE].ToString();
			// Ticks text becomes a date again, so a value saved from FiltroDesde.Ticks restores
			// the same instant.
			DateTime filterDesde = new DateTime(Convert.ToInt64(Settings[VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_FROM_DATE]));
			int filterLastDays = Convert.ToInt32(Settings[VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_LAST_X_DAYS]);
			control.UpdateTimerInterval(interval);
			// SetFilter must run before any refresh, because RefreshData queries from the
			// FiltroDesde it computes.
			control.SetFilter(filterType, filterLastDays, filterDesde);

			control.SettingsSetted();
		}

		public override bool EditGadgetSettings(WaitCursorHelper wait)
		{
			VentasPorEmpleadoSettings settingsDialog = new VentasPorEmpleadoSettings(GadgetFacade, GetSetting(VentasPorEmpleadoSettings.SETTING_TIMER_INTERVAL), GetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE), GetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_FROM_DATE), GetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_LAST_X_DAYS));
			if (settingsDialog.ShowWindowDialog(wait) == true)
			{
				SetSetting(VentasPorEmpleadoSettings.SETTING_TIMER_INTERVAL, settingsDialog.Interval.ToString());
				// Saves the filter's Name, which SetFilter matches against its Filter_* cases.
				SetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE, settingsDialog.FiltroType.Name);
				SetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_FROM_DATE, settingsDialog.FiltroDesde.Ticks.ToString());
				SetSetting(VentasPorEmpleadoSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, settingsDialog.FiltroUltimosDias.ToString());
				return true;
			}
			return false;
		}
		public override object RefreshData(bool isRefreshFromConstructor = false)
		{
			return control.RefreshData();
		}
		public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
		{
			control.RefreshUI(data);
		}
	}
}
