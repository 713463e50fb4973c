/*
 * Defines a dashboard gadget that charts branch sales against their objectives and hands all data
 * and drawing work to an ObjetivosSucursal2Control. CreateGadget builds that control and keeps it
 * in a field, and the settings, refresh and UI overrides below forward to that field, so they need
 * CreateGadget to have run first. Settings travel as strings: EditGadgetSettings seeds a dialog
 * with the current values and writes back the accepted ones, and SetControlSettings parses them
 * and pushes them into the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;

// ReSharper disable once CheckNamespace

namespace MileLio.Gadgets
{
	public class ObjetivosSucursal2 : GadgetBase
	{
		/// <summary>
		/// Assigned only by CreateGadget and null until then.
		/// </summary>
		private ObjetivosSucursal2Control control;
		public ObjetivosSucursal2(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade) : base(empresa, sucursal, pos, usuario, createFacade) { }
		public override long GadgetID { get { return 10004; } }
		public override string GadgetName { get { return Labels.ObjetivosSucursal2_GadgetName; } }
		public override System.Drawing.Bitmap PreviewImage { get { return Resources.Objectivos; } }
		/// <summary>
		/// Builds a new table on every read. Only the interval and the two display flags get
		/// defaults here; the objective, branch groups and companies have no default entry.
		/// </summary>
		public override Hashtable DefaultSettings
		{
			get
			{
				Hashtable settingsHash = new Hashtable();
				// Stored as an int here but written back as a string by EditGadgetSettings;
				// SetControlSettings goes through Convert.ToInt32, so either form parses.
				settingsHash.Add(ObjetivosSucursal2Settings.SETTING_TIMER_INTERVAL, 600);
				// Kept as the text "True", the same format bool.ToString produces, so
				// Convert.ToBoolean reads defaults and saved values alike.
				settingsHash.Add(ObjetivosSucursal2Settings.SETTING_SHOW_MONTO, "True");
				settingsHash.Add(ObjetivosSucursal2Settings.SETTING_SHOW_PERIODO, "True");
				return settingsHash;
			}
		}
		public override bool ShowGadgetTitle { get { return true; } }
		public override Style GadgetTitleStyle { get { return null; } }
		public override GadgetType GadgetType { get { return GadgetType.Report; } }
		public override bool CanResize { get { return true; } }
		public override bool HasGadgetSettings { get { return true; } }
		public override bool AllowRefresh { get { return true; } }
		public override List<string> RequiredPermissions { get { return new List<string>() { Commons.Properties.FuncionesSeguridadCodes.PUEDE_VER_VENTAS }; } }


		protected override System.Windows.Controls.UserControl CreateGadget(object gadgetUsuario)
		{
			control = new ObjetivosSucursal2Control(this, GadgetServerFacade, gadgetUsuario as GadgetUsuario);
			return control;
		}
		/// <summary>
		/// All values are pushed into the control before SettingsSetted, because SettingsSetted
		/// reads ShowMonto to choose the Y-axis title.
		/// </summary>
		public override void SetControlSettings()
		{
			int interval = Convert.ToInt32(GetSetting(ObjetivosSucursal2Settings.SETTING_TIMER_INTERVAL));
			bool showMonto = Convert.ToBoolean(GetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_MONTO));
			bool showPeriodo = Convert.ToBoolean(GetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_PERIODO));
			string objetivo = GetSetting(ObjetivosSucursal2Settings.SETTING_OBJETIVO);
			string gruposSucursales = GetSetting(ObjetivosSucursal2Settings.SETTING_GRUPOS);
			string empresas = GetSetting(ObjetivosSucursal2Settings.SETTING_EMPRESAS);
			control.UpdateTimerInterval(interval);
			control.SetShowMonto(showMonto);
			control.SetShowPeriodo(showPeriodo);
			control.SetObjetivo(objetivo);
			control.SetGruposSucursales(gruposSucursales);
			control.SetEmpresas(empresas);
			control.SettingsSetted();
		}

		public override bool EditGadgetSettings(WaitCursorHelper wait)
		{
			ObjetivosSucursal2Settings dialog = new ObjetivosSucursal2Settings(GadgetServerFacade, GetSetting(ObjetivosSucursal2Settings.SETTING_TIMER_INTERVAL), GetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_MONTO), GetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_PERIODO), GetSetting(ObjetivosSucursal2Settings.SETTING_OBJETIVO), GetSetting(ObjetivosSucursal2Settings.SETTING_GRUPOS), GetSetting(ObjetivosSucursal2Settings.SETTING_EMPRESAS));
			// Settings are written only when the dialog returns true; otherwise nothing is changed
			// and false is returned.
			if (dialog.ShowWindowDialog(wait) == true)
			{
				// Booleans are saved through ToString as "True" or "False", matching the defaults.
				SetSetting(ObjetivosSucursal2Settings.SETTING_TIMER_INTERVAL, dialog.Interval.ToString());
				SetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_MONTO, dialog.ShowMonto.ToString());
				SetSetting(ObjetivosSucursal2Settings.SETTING_SHOW_PERIODO, dialog.ShowPeriodo.ToString());
				SetSetting(ObjetivosSucursal2Settings.SETTING_OBJETIVO, dialog.Objetivo);
				SetSetting(ObjetivosSucursal2Settings.SETTING_GRUPOS, dialog.GruposSucursales);
				SetSetting(ObjetivosSucursal2Settings.SETTING_EMPRESAS, dialog.Empresas);
				return true;
			}
			return false;
		}
		/// <summary>
		/// The control returns a List&lt;RptObjetivoSucursal&gt;, which is the type its RefreshUI
		/// casts the data back to.
		/// </summary>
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
