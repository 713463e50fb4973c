/*
 * A settings dialog for the sales-per-branch gadget that parses the stored strings into bindable
 * properties, lets the user edit them, and exposes the edited values for the gadget to write back.
 * It also defines the keys that the gadget and its control use to read those settings. The
 * constructor fills the properties before InitializeComponent and sets DataContext last, so the
 * bindings see the parsed values.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Validation;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Common.BL;

namespace MileLio.Gadgets
{
	public partial class VentasPorSucursalSettings : DXWindow, INotifyPropertyChanged
	{
		/// <summary>
		/// These are keys into the gadget's settings table; renaming one leaves any values already
		/// stored under the old key unread.
		/// </summary>
		public static string SETTING_TIMER_INTERVAL = "TimerInterval";
		public static string SETTING_FILTER_TYPE = "FilterType";
		public static string SETTING_FILTER_TYPE_LAST_X_DAYS = "FilterType_LastXDays";
		public static string SETTING_FILTER_TYPE_FROM_DATE = "FilterType_FrmaDate";
		public static string SETTING_SHOW_CHART_PERCENT = "ShowChartPercent";
		public static string SETTING_SHOW_CHART = "ShowChart";
		public static string SETTING_SHOW_CHART_IN_CURRENCY_CODE = "ShowChartInCurrencyCode";
		public decimal Interval { get; set; }
		public ListBoxItem FiltroType { get; set; }
		public DateTime FiltroDesde { get; set; }
		public decimal FiltroUltimosDias { get; set; }
		public bool MostrarPorcentaje { get; set; }
		private bool mostrarGrafica;
		public bool MostrarGrafica
		{
			get { return mostrarGrafica; }
			set
			{
				mostrarGrafica = value;
				NotifyPropertyChanged ("MostrarGrafica");
			}
		}
		public Moneda MonedaMostar { get; set; }

		public VentasPorSucursalSettings (
			GadgetCommonFacade facade, 
			string interval, 
			string filterType, 
			string filterTypeFromDate,
			string filterTypeLastXDays,
			string showChartPercent, 
			string showChart,
			string showCurrencyCode)
		{
			// Index 1 is the weekly filter, used when no filter type is stored or when the stored
			// type is not recognized.
			int selectedIndex = 1;
			if (!String.IsNullOrWhiteSpace (interval))
				Interval = Convert.ToDecimal (interval);
			if (!String.IsNullOrWhiteSpace (filterType))
			{
				selectedIndex = SetFilterType (filterType);
				// The start date and day count are parsed only when a filter type is stored;
				// otherwise they keep their default values.
				if (!String.IsNullOrWhiteSpace (filterTypeFromDate))
					FiltroDesde = new DateTime (Convert.ToInt64 (filterTypeFromDate));
				if (!String.IsNullOrWhiteSpace (filterTypeLastXDays))
					FiltroUltimosDias = Convert.ToInt32 (filterTypeLastXDays);
			}
			if (!String.IsNullOrWhiteSpace (showChart))
				MostrarGrafica = Convert.ToBoolean (showChart);
			if (!String.IsNullOrWhiteSpace (showChartPercent))
				MostrarPorcentaje = Convert.ToBoolean (showChartPercent);
			// The stored code selects its currency; an unknown code leaves none selected.
			if (!String.IsNullOrWhiteSpace (showCurrencyCode))
				MonedaMostar = facade.GetAllMonedas ().SingleOrDefault (x => x.Codigo == showCurrencyCode);
			
			InitializeComponent ();

			// The period picker accepts dates from ten years before today up to the current
			// moment.
			dtFiltroDesde.MinValue = DateTime.Today.AddYears (-10);
			dtFiltroDesde.MaxValue = DateTime.Now;
			
			FilterTypeList.SelectedItem = FilterTypeList.Items[selectedIndex];
			// FiltroType is read back from the list so that it refers to the item actually
			// selected, whose Name the gadget stores.
			FiltroType = FilterTypeList.SelectedItem as ListBoxItem;
			
			txtInterval.Focus ();
			
			DataContext = this;
		}
		
		private void Accept_Click (object sender, RoutedEventArgs e)
		{
			try
			{
				// Setting DialogResult on a window shown as a dialog closes it and makes the
				// dialog report true.
				DialogResult = true;
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException (ex, this);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The returned index must equal the item's position in FilterTypeList, because the
		/// constructor selects Items[index]. Unknown types fall back to 1 without setting
		/// FiltroType.
		/// </summary>
		private int SetFilterType (string type)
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
		
		private void ChkShowChart_Unchecked (object sender, RoutedEventArgs e)
		{
			try
			{
				// MostrarPorcentaje does not raise change notification on its own, so the event is
				// raised here to clear the bound percent option when the chart is turned off.
				MostrarPorcentaje = false;
				NotifyPropertyChanged ("MostrarPorcentaje");
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleException (ex, this);
			}
		}

		private void NotifyPropertyChanged (String str)
		{
			if (PropertyChanged != null) 
			{
				PropertyChanged (this, new PropertyChangedEventArgs (str));
			}
		}
	}
}
