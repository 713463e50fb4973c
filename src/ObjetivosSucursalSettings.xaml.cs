/*
 * Provides a modal settings window for the branch-goals gadget, covering the refresh interval and
 * amount versus units. The constructor parses the stored strings, builds the UI, selects the
 * matching radio item and focuses the interval box. The caller reads Interval and ShowMonto after
 * Accept_Click sets DialogResult.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Validation;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Windows;
using System.Windows.Controls;
using MileLio.Common.BL;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for ObjetivosSucursalSettings.xaml
    /// </summary>
    public partial class ObjetivosSucursalSettings : DXWindow
    {
        /// <summary>
        /// Key names used by ObjetivosSucursal to store and read these two settings.
        /// </summary>
        public static String SETTING_TIMER_INTERVAL = "TimerInterval";
        public static String SETTING_SHOW_MONTO = "ShowMonto";

        public Decimal Interval { get; set; }
        public Boolean ShowMonto { get; set; }

        public ObjetivosSucursalSettings(GadgetCommonFacade facade, String interval, String showMonto)
        {
            // Blank text keeps Interval at 0 and ShowMonto at false. Unparseable text throws from
            // Convert.
            if (!String.IsNullOrWhiteSpace(interval)) Interval = Convert.ToDecimal(interval);
            if (!String.IsNullOrWhiteSpace(showMonto)) ShowMonto = Convert.ToBoolean(showMonto);

            InitializeComponent();

            // Runs after InitializeComponent because the radio items only exist after it.
            if (ShowMonto) RbListType.SelectedItem = Show_Monto;
            else RbListType.SelectedItem = Show_Unidades;
            txtInterval.Focus();

            this.DataContext = this;
        }

        private void Accept_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Closes the modal window and makes ShowWindowDialog report true to the gadget.
                // Failures go to ExceptionHandler.
                this.DialogResult = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        private void RbListType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try {
                // Any item other than Show_Monto means units.
                ShowMonto = RbListType.SelectedItem == Show_Monto;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }    
     }
}
