/*
 * Dialog that edits a refresh interval and a date-range filter, exposing the results as public
 * properties. The constructor turns stored setting strings into those properties before
 * InitializeComponent, then selects the matching filter entry and sets itself as DataContext. The
 * static keys name the settings under which these values are stored.
 */
using DevExpress.Xpf.Core;
using MileLio.Common.BL;
using MileLio.Commons.Utils;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MileLio.Gadgets
{
    public partial class VentasPorEmpleadoSettings : DXWindow
    {
        public static string SETTING_TIMER_INTERVAL = "TimerInterval";

        public static string SETTING_FILTER_TYPE = "FilterType";
        public static string SETTING_FILTER_TYPE_LAST_X_DAYS = "FilterType_LastXDays";
        public static string SETTING_FILTER_TYPE_FROM_DATE = "FilterType_FrmaDate";
        
        public VentasPorEmpleadoSettings(GadgetCommonFacade facade, string interval, string filterType, string filterTypeFromDate, string filterTypeLastXDays)
        {
            // Index 1 (Filter_Week) is the default when no filter type is stored or the stored
            // name is unrecognised.
            int indexListBox = 1;
            if (!string.IsNullOrWhiteSpace(interval))
                Interval = Convert.ToDecimal(interval);
            if (!string.IsNullOrWhiteSpace(filterType))
            {
                indexListBox = SetFilterType(filterType);
                // The from-date is stored as a DateTime tick count parsed with Convert.ToInt64.
                // This value and the day count are read only when a filter type is stored.
                if (!string.IsNullOrWhiteSpace(filterTypeFromDate))
                    FiltroDesde = new DateTime(Convert.ToInt64(filterTypeFromDate));
                if (!string.IsNullOrWhiteSpace(filterTypeLastXDays))
                    FiltroUltimosDias = Convert.ToInt32(filterTypeLastXDays);
            }

            InitializeComponent();

            // Selects the list item at the returned index, then reassigns FiltroType from that
            // item, so the index decides which entry is shown.
            FilterTypeList.SelectedItem = FilterTypeList.Items[indexListBox] as ListBoxItem;
            FiltroType = FilterTypeList.SelectedItem as ListBoxItem;

             // The from-date picker accepts values from five years before today up to the moment
             // the dialog opens.
             dtFiltroDesde.MinValue = DateTime.Today.AddYears(-5);
            dtFiltroDesde.MaxValue = DateTime.Now;
            txtInterval.Focus();
            this.DataContext = this;
        }
        public decimal Interval { get; set; }

        public ListBoxItem FiltroType { get; set; }
        public DateTime FiltroDesde { get; set; }
        public decimal FiltroUltimosDias { get; set; }

        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes the dialog with a true result.
                DialogResult = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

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
    }
}
