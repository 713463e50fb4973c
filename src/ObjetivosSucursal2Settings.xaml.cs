/*
 * Provides a modal settings window for a goals gadget. It covers the refresh interval, amount
 * versus units, period versus day, one named goal, and several branch groups and companies picked
 * by name. The constructor parses the stored strings, loads the lookups from the facade, builds
 * the UI and then restores the selections. Selection handlers keep ShowMonto and ShowPeriodo in
 * step with the radio lists. The caller reads Interval, ShowMonto, ShowPeriodo, Objetivo,
 * GruposSucursales and Empresas after the dialog returns true. Groups and companies travel as
 * comma-joined names, and the constructor splits that same format back into selections.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MileLio.Common.BL;
using System.Windows.Controls.Primitives;
using MileLio.Gadgets.Properties;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for ObjetivosSucursal2Settings.xaml
    /// </summary>
    public partial class ObjetivosSucursal2Settings : DXWindow
    {
        /// <summary>
        /// Static key names for the stored settings. The timer and amount keys have the same text
        /// as those in ObjetivosSucursalSettings.
        /// </summary>
        public static String SETTING_TIMER_INTERVAL = "TimerInterval";
        public static String SETTING_SHOW_MONTO = "ShowMonto";
        public static String SETTING_SHOW_PERIODO = "ShowPeriodo";
        public static String SETTING_OBJETIVO = "SelectedObjetivo";
        public static string SETTING_GRUPOS = "GruposSucursales";
        public static string SETTING_EMPRESAS = "GruposEmpresas";

        /// <summary>
        /// Stays 0 when the constructor receives blank interval text. ShowMonto and ShowPeriodo
        /// likewise stay false.
        /// </summary>
        public Decimal Interval { get; set; }
        public Boolean ShowMonto { get; set; }
        public Boolean ShowPeriodo { get; set; }
        /// <summary>
        /// Returns null when nothing is selected or the selected item is not a string.
        /// </summary>
        public string Objetivo {
            get { return CmbObj.SelectedItem as String; }
        }
        public String GruposSucursales {
            get {
                // Joins the selected group names with commas. For example, selecting "Norte" and
                // "Sur" gives "Norte,Sur,", and trimming the last character leaves "Norte,Sur".
                // With no selection the result is "".
                var nombreGrupos = CmbGrupoSucs.SelectedItems.OfType<GrupoSucursales>().Select(x => x.Nombre);
                String grupos = "";
                foreach (var item in nombreGrupos) grupos += item + ",";
                if (grupos.Length > 0) grupos = grupos.Substring(0, grupos.Length - 1);
                return grupos;
            }
        }
        public String Empresas
        {
            get
            {
                // Same join as GruposSucursales, applied to the selected companies.
                var nombreEmpresas = CmbEmpresas.SelectedItems.OfType<Empresa>().Select(x => x.Nombre);
                String empresas = "";
                foreach (var item in nombreEmpresas) empresas += item + ",";
                if (empresas.Length > 0) empresas = empresas.Substring(0, empresas.Length - 1);
                return empresas;
            }
        }
        public List<GrupoSucursales> GruposSucursalesLookup { get; set; }
        public List<Empresa> EmpresasLookup { get; set; }
        /// <summary>
        /// True only when the facade has no company set. It decides whether the company picker is
        /// shown and whether it is validated.
        /// </summary>
        private bool ShowComboEmpresas;

        public ObjetivosSucursal2Settings(GadgetCommonFacade facade, String interval, String showMonto, String showPeriodo, String objetivo, String grupos, String empresas)
        {
            // Parsing happens before InitializeComponent. Blank text keeps the default, and text
            // that Convert cannot parse throws out of the constructor.
            if (!String.IsNullOrWhiteSpace(interval)) Interval = Convert.ToDecimal(interval);
            if (!String.IsNullOrWhiteSpace(showMonto)) ShowMonto = Convert.ToBoolean(showMonto);
            if (!String.IsNullOrWhiteSpace(showPeriodo)) ShowPeriodo = Convert.ToBoolean(showPeriodo);
            // The lookups are loaded before InitializeComponent, so they are already set when the
            // window's controls are created.
            GruposSucursalesLookup = facade.GetGruposSucursales();
            EmpresasLookup = facade.GetEmpresas();
            ShowComboEmpresas = facade.Empresa == null;

            InitializeComponent();

            // The labels and combos exist only after InitializeComponent, so hiding and selecting
            // them has to come after it.
            if (ShowComboEmpresas == false) {
                LblEmpresas.Visibility = System.Windows.Visibility.Collapsed;
                CmbEmpresas.Visibility = System.Windows.Visibility.Collapsed;
            }


            // Selects the radio item that matches the parsed flag. The SelectionChanged handlers
            // derive the same flag back from it.
            if (ShowMonto) RbListType.SelectedItem = Show_Monto;
            else RbListType.SelectedItem = Show_Unidades;

            if (ShowPeriodo) RbListPeriodo.SelectedItem = Show_Periodo;
            else RbListPeriodo.SelectedItem = Show_Dia;

            CmbObj.ItemsSource = facade.GetNombresObjetivos();
            // Picks the first goal so something is selected by default. A stored goal name
            // replaces that choice on the next line.
            CmbObj.SelectedIndex = 0;
            if (!string.IsNullOrWhiteSpace(objetivo)) CmbObj.SelectedItem = objetivo;

            if (grupos != null) {
                // Each comma-separated name is matched exactly against the lookup, and names with
                // no match are skipped. For example, "Norte,Este" with only Norte in the lookup
                // selects just Norte.
                var arr = grupos.Split(',');
                for (int i = 0; i < arr.Length; i++) {
                    var value = arr[i];
                    var g = GruposSucursalesLookup.Where(x => x.Nombre == value).FirstOrDefault();
                    if (g != null) CmbGrupoSucs.SelectedItems.Add(g);
                }                
                CmbGrupoSucs.RefreshData();
            }
            if (empresas != null)
            {
                var arr = empresas.Split(',');
                for (int i = 0; i < arr.Length; i++)
                {
                    var value = arr[i];
                    var empresa = EmpresasLookup.Where(x => x.Nombre == value).FirstOrDefault();
                    if (empresa != null) CmbEmpresas.SelectedItems.Add(empresa);
                }
            }

            // Makes the window its own binding source, set last so the properties parsed above are
            // already filled in.
            this.DataContext = this;
        }

        private void Accept_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try {
                // Setting DialogResult closes the modal window and makes its show call return
                // true. Any failure goes to ExceptionHandler instead of escaping the click.
                this.DialogResult = true;
            }
            catch (Exception ex) {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        private void RbListType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try {
                // Recomputed on each selection change by comparing against the Show_Monto item, so
                // picking any other item means units.
                ShowMonto = RbListType.SelectedItem == Show_Monto;
            }
            catch (Exception ex) {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        private void RbListPeriodo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Same as ShowMonto: any item other than Show_Periodo means day.
                ShowPeriodo = RbListPeriodo.SelectedItem == Show_Periodo;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        #region Validación
        private void CmbGrupoSucs_Validate(object sender, ValidationEventArgs e) {
            try {
                // Rejects a null or whitespace value with a critical error, so at least one branch
                // group has to be chosen.
                if (e.Value == null || string.IsNullOrWhiteSpace(e.Value.ToString())) {
                    e.SetError(Labels.ObjectivosSucursales_SelectGrupo, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                }
            }
            catch (Exception ex) {
                ExceptionHandler.HandleException(ex, this);
            }
        }
        private void CmbEmpresas_Validate(object sender, ValidationEventArgs e)
        {
            try
            {
                // The company check applies only while the company picker is shown. When the
                // facade already has a company, an empty value passes.
                if (ShowComboEmpresas && (e.Value == null || string.IsNullOrWhiteSpace(e.Value.ToString())))
                {
                    e.SetError(Labels.ObjectivosSucursales_SelectEmpresa, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }
        #endregion

        private void chkObjetivoActual_CheckedChange(object sender, RoutedEventArgs e)
        {

        }
    }
}
