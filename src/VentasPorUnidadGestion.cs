/*
 * Defines a dashboard gadget showing sales per management unit, which keeps its options as entries
 * in a settings table and drives a VentasPorUnidadGestionControl. CreateGadget builds and holds
 * the control. SetControlSettings converts the stored values and pushes them into that control,
 * and RefreshData and RefreshUI hand the fetch and the redraw straight to it, so none of these
 * three can run before CreateGadget. EditGadgetSettings opens a dialog seeded with the current
 * values and writes the accepted ones back as strings.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Properties;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
namespace MileLio.Gadgets
{
    public class VentasPorUnidadGestion : GadgetBase
    {
        /// <summary>
        /// Set only by CreateGadget; every later method that talks to the control dereferences it
        /// without a check.
        /// </summary>
        private VentasPorUnidadGestionControl _Control;
        public VentasPorUnidadGestion(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade)
            : base(empresa, sucursal, pos, usuario, createFacade) { }
        public override long GadgetID { get { return 10006; } }
        public override string GadgetName { get { return Labels.VentasPorUnidadGestion_GadgetName; } }
        public override bool HasGadgetSettings { get { return true; } }
        public override bool ShowGadgetTitle { get { return false; } }
        public override bool CanResize { get { return true; } }
        public override bool AllowRefresh { get { return true; } }
        public override GadgetType GadgetType { get { return GadgetType.Informative; } }
        public override System.Drawing.Bitmap PreviewImage { get { return Resources.chart1; } }
        public override Style GadgetTitleStyle { get { return null; } }
        /// <summary>
        /// Built fresh on each read, so the default start date is the moment the property is read,
        /// kept as a tick string. The unit ID setting is not included, and SetControlSettings then
        /// picks the first unit. The currency code is only added when Empresa is set.
        /// </summary>
        public override Hashtable DefaultSettings
        {
            get
            {
                Hashtable hash = new Hashtable();
                hash.Add(VentasPorUnidadGestionSettings.SETTING_TIMER_INTERVAL, 600); //10 minutos
                hash.Add(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE, "Filter_Week");
                hash.Add(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_FROM_DATE, DateTime.Now.Ticks.ToString());
                hash.Add(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, (7).ToString()); //Semana
                hash.Add(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_PERCENT, "false");
                hash.Add(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART, "true");
                hash.Add(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_IMPORTE, "true");
                if (Empresa != null)
                    hash.Add(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE, Empresa.Moneda.Codigo);
                return hash;
            }
        }
        public override List<string> RequiredPermissions
        {
            get { return new List<string>() { FuncionesSeguridadCodes.PUEDE_VER_VENTAS }; }
        }
        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            _Control = new VentasPorUnidadGestionControl(this, GadgetServerFacade, gadgetUsuario as MileLio.Entities.GadgetUsuario);
            return _Control;
        }
        /// <summary>
        /// Returns true only when the dialog is accepted and its values are saved; a cancelled
        /// dialog leaves every setting as it was. The show-in-importe setting is neither passed to
        /// nor read from the dialog; the control saves it itself when the user switches charts.
        /// </summary>
        public override bool EditGadgetSettings(WaitCursorHelper wait)
        {
            var win = new VentasPorUnidadGestionSettings(GadgetServerFacade,
                GetSetting(VentasPorUnidadGestionSettings.SETTING_TIMER_INTERVAL),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_FROM_DATE),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_LAST_X_DAYS),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_PERCENT),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART),
                GetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE));

            if (win.ShowWindowDialog(wait).Value)
            {
                SetSetting(VentasPorUnidadGestionSettings.SETTING_TIMER_INTERVAL, win.Interval.ToString());
                SetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_PERCENT, win.MostrarPorcentaje.ToString());
                SetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART, win.MostrarGrafica.ToString());
                // Stores the filter's name; SetFilter matches it against case labels such as
                // Filter_Week, and a name that matches none leaves the start date unchanged.
                SetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE, win.FiltroType.Name);
                SetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_FROM_DATE, win.FiltroDesde.Ticks.ToString());
                SetSetting(VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_LAST_X_DAYS, win.FiltroUltimosDias.ToString());
                // With no currency chosen an empty code is stored, and SetChartCurrencySymbol uses
                // the first currency when no code matches.
                SetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE, win.MonedaMostar != null ? win.MonedaMostar.Codigo : "");

                return true;
            }
            return false;
        }
        /// <summary>
        /// Stored values may be ints or strings (the default interval is the int 600), and Convert
        /// reads both alike. The start date is rebuilt from ticks, so a stored "0" would give
        /// DateTime.MinValue; it only matters for the Filter_Period case.
        /// </summary>
        public override void SetControlSettings()
        {
            int interval = Convert.ToInt32(Settings[VentasPorUnidadGestionSettings.SETTING_TIMER_INTERVAL]);
            bool mostrarPorcentaje = Convert.ToBoolean(Settings[VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_PERCENT]);
            bool mostrarGrafico = Convert.ToBoolean(Settings[VentasPorUnidadGestionSettings.SETTING_SHOW_CHART]);
            var filterType = Settings[VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE].ToString();
            var filterDesde = new DateTime(Convert.ToInt64(Settings[VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_FROM_DATE]));
            var filterLastDays = Convert.ToInt32(Settings[VentasPorUnidadGestionSettings.SETTING_FILTER_TYPE_LAST_X_DAYS]);
            string monedaCode = GetSetting(VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_CURRENCY_CODE);
            bool mostrarInImporte = Convert.ToBoolean(Settings[VentasPorUnidadGestionSettings.SETTING_SHOW_CHART_IN_IMPORTE]);

            // A missing unit ID becomes null, and SetUnidadGestion then selects the first unit in
            // the list.
            string s_uid = GetSetting(VentasPorUnidadGestionSettings.SETTING_UNIDAD_GESTION_ID);
            var uid = s_uid == null ? null : (long?)Convert.ToInt64(s_uid);
            // The unit and the currency are both set before SettingsSetted because RefreshData
            // sends SelectedUnidad and the chosen currency to the server.
            _Control.SetUnidadGestion(uid);
            _Control.UpdateTimerInterval(interval);
            _Control.SetShowChartPercent(mostrarPorcentaje);
            _Control.SetShowChart(mostrarGrafico);
            _Control.SetFilter(filterType, filterLastDays, filterDesde);
            _Control.SetChartCurrencySymbol(monedaCode);
            _Control.SetShowChartInImporte(mostrarInImporte);
            _Control.SettingsSetted(); //Debe esperar a que terminen de aplicarse los settings para refrescar la UI
        }
        /// <summary>
        /// Forwards to the control, which queries the server with its current start date, unit and
        /// currency.
        /// </summary>
        public override object RefreshData(bool isRefreshFromConstructor = false)
        {
            return _Control.RefreshData();
        }
        public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
            _Control.RefreshUI(data);
        }
    }
}
