/*
 * Dialog for a refresh interval, a date filter and chart options, plus a display currency picked
 * from every currency the facade returns. Stored strings are parsed into the properties before
 * InitializeComponent, and DataContext is set to the dialog last, so bindings first read the
 * stored values. Unchecking the chart option also clears the percentage option and tells the view.
 */
using DevExpress.Xpf.Core;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MileLio.Gadgets
{
    public partial class VentasPorUnidadGestionSettings : DXWindow, INotifyPropertyChanged
    {
        public static string SETTING_TIMER_INTERVAL = "TimerInterval";

        public static string SETTING_FILTER_TYPE = "FilterType";
        public static string SETTING_FILTER_TYPE_LAST_X_DAYS = "FilterType_LastXDays";
        public static string SETTING_FILTER_TYPE_FROM_DATE = "FilterType_FrmaDate";

        public static string SETTING_SHOW_CHART_PERCENT = "ShowChartPercent";
        public static string SETTING_SHOW_CHART = "ShowChart";
        public static string SETTING_SHOW_CHART_IN_CURRENCY_CODE = "ShowChartInCurrencyCode";
        public static string SETTING_SHOW_CHART_IN_IMPORTE = "ShowChartInImporte";
        public static string SETTING_UNIDAD_GESTION_ID = "UnidadGestionID";

        /// <summary>
        /// Filled once in the constructor. MonedaMostar is chosen from this list, so it is the same
        /// instance the list holds.
        /// </summary>
        public List<Moneda> Monedas { get; set; }
        
        public VentasPorUnidadGestionSettings(GadgetCommonFacade facade, string interval, string filterType, string filterTypeFromDate, string filterTypeLastXDays, 
            string showChartPercent, string showChart, string showCurrencyCode)
        {
            int indexListBox = 1;

            // Convert.ToDecimal parses using the current culture's decimal separator.
            if (!string.IsNullOrWhiteSpace(interval))
                Interval = Convert.ToDecimal(interval);
            if (!string.IsNullOrWhiteSpace(filterType))
            {
                indexListBox = SetFilterType(filterType);
                if (!string.IsNullOrWhiteSpace(filterTypeFromDate))
                    FiltroDesde = new DateTime(Convert.ToInt64(filterTypeFromDate));
                if (!string.IsNullOrWhiteSpace(filterTypeLastXDays))
                    FiltroUltimosDias = Convert.ToInt32(filterTypeLastXDays);
            }
            // Convert.ToBoolean accepts "True" or "False" in any letter case; any other non-blank
            // text throws FormatException out of the constructor.
            if (!string.IsNullOrWhiteSpace(showChart))
                MostrarGrafica = Convert.ToBoolean(showChart);
            if (!string.IsNullOrWhiteSpace(showChartPercent))
                MostrarPorcentaje = Convert.ToBoolean(showChartPercent);
            
            Monedas = facade.GetAllMonedas();
            if (!string.IsNullOrWhiteSpace(showCurrencyCode)) 
                MonedaMostar = Monedas.SingleOrDefault(x => x.Codigo == showCurrencyCode);

            InitializeComponent();

            // This from-date picker reaches back ten years; the employee dialog allows only five.
            dtFiltroDesde.MinValue = DateTime.Today.AddYears(-10);
            dtFiltroDesde.MaxValue = DateTime.Now;

            FilterTypeList.SelectedItem = FilterTypeList.Items[indexListBox] as ListBoxItem;
            FiltroType = FilterTypeList.SelectedItem as ListBoxItem;
            txtInterval.Focus();
            this.DataContext = this;
        }

        public decimal Interval { get; set; }

        public ListBoxItem FiltroType { get; set; }
        public DateTime FiltroDesde { get; set; }
        public decimal FiltroUltimosDias { get; set; }

        public bool MostrarPorcentaje { get; set; }
        /// <summary>
        /// Backing field so the setter can raise PropertyChanged. MostrarPorcentaje has no such
        /// setter and is announced manually in ChkShowChart_Unchecked.
        /// </summary>
        private bool mostrarGrafica;
        public bool MostrarGrafica
        {
            get { return mostrarGrafica; }
            set
            {
                mostrarGrafica = value;
                NotifyPropertyChanged("MostrarGrafica");
            }
        }

        public Moneda MonedaMostar { get; set; }

        
        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DialogResult = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Maps a stored filter name to its list index (Today 0, Week 1, Month 2, LastDays 3,
        /// Period 4); any other name falls back to 1.
        /// </summary>
        private int SetFilterType(string type)
        {
            switch (type)
            {
                case "Filter_Today":
                    FiltroType = Filter_Today;
                    return 0;
                case "Filter_Week":
                    FiltroType = Filter_Week;
                    return 1;
                case "Filter_Month":
                    FiltroType = Filter_Month;
                    return 2;
                case "Filter_LastDays":
                    FiltroType = Filter_LastDays;
                    return 3;
                case "Filter_Period":
                    FiltroType = Filter_Period;
                    return 4;
                default:
                    return 1;
            }
        }

        private void ChkShowChart_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Hiding the chart turns the percentage off too. The manual notification is needed
                // because MostrarPorcentaje's auto-property setter raises nothing.
                MostrarPorcentaje = false;
                NotifyPropertyChanged("MostrarPorcentaje");
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// MostrarPorcentaje and MostrarGrafica raise this event; the other properties do not notify
        /// the view.
        /// </summary>
        private void NotifyPropertyChanged(string str)
        {
            // The event is null when nothing has subscribed, so the check avoids a
            // NullReferenceException before bindings attach.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
