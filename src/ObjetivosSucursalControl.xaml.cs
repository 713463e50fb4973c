/*
 * Draws the current branch goal on a gauge with text labels, using either amounts or units. The
 * constructor clears every display element and applies the stored refresh interval, with 600 as
 * the fallback. RefreshData fetches the goal list through the branch facade. RefreshUI takes that
 * object, uses only its first entry, and fills the mode label, the gauge range and marker, the
 * needle and the day and period values. SetShowMonto must be called before RefreshUI to pick
 * amounts or units.
 */
using MileLio.Branch.BL;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL.Model.ReportsDTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for ObjetivosSucursal.xaml
    /// </summary>
    public partial class ObjetivosSucursalControl : GadgetControlBase
    {
        private GadgetBranchFacade GadgetBranchFacade;
        /// <summary>
        /// Holds the last list given to RefreshUI. It is null when the data was missing or of
        /// another type.
        /// </summary>
        private List<RptObjetivoSucursal> Objetivos;
        /// <summary>
        /// false until SetShowMonto is called, so the default display is units.
        /// </summary>
        private bool ShowMonto;

        public ObjetivosSucursalControl(ObjetivosSucursal gadget, GadgetBranchFacade facade, GadgetUsuario gadgetUsuario)
            : base(gadget)
        {
            GadgetBranchFacade = facade;
            InitializeComponent();
            // Clears the placeholder texts and sets the needle to 0, so nothing stale shows before
            // the first RefreshUI.
            lblObjetivoMes.Text = "";
            lblValorObjetivoDia.Text = "";
            lblValorObjetivoMes.Content = "";
            lblValorActualMes.Text = "";
            lblValorActualDia.Text = "";
            MesNeedle.Value = 0;

            this.DataContext = this;

            var timerIntervalSetting = gadget.GetSetting(ObjetivosSucursalSettings.SETTING_TIMER_INTERVAL);
            int timerInterval = 0;
            if (timerIntervalSetting != null) timerInterval = Convert.ToInt32(timerIntervalSetting);
            else timerInterval = 10 * 60;
            UpdateTimerInterval(timerInterval);
        }
        public void SetShowMonto(bool value)
        {
            ShowMonto = value;
        }

        // RefreshData
        public object RefreshData()
        {
            return GadgetBranchFacade.GetObjetivosActualesSucursal(true);
        }

        // ConvertIvaIncBoolToString
        private string ConvertIvaIncBoolToString(double? iva)
        {
            // Only null or exactly 1 gives "IVA Inc". For example, 0 or 1.5 gives "Sin IVA".
            if (iva == null || iva == 1) return "IVA Inc";
            return "Sin IVA";
        }

        // RefreshUI
        public void RefreshUI(object data)
        {
            Objetivos = data as List<RptObjetivoSucursal>;
            // Missing, mistyped or empty data returns early and leaves the previous display as it
            // was.
            if (Objetivos == null || Objetivos.Count == 0) return;            

            // Only the first goal in the list drives the IVA text and every value shown below.
            var ivaText = ConvertIvaIncBoolToString(Objetivos.First()?.Dato1);            
            var ObjetivoActual = Objetivos[0];

            // Labels
            SetLabels(ObjetivoActual.Codigo, DateTime.Now);

            // Mode
            SetMode(ShowMonto, ivaText);

            // Rago Valores objetivo
            if (ShowMonto)
            {
                SetRangoObjetivo(ObjetivoActual.ObjetivoPeriodoMonto, ObjetivoActual.ObjetivoDiaMonto);
                SetValorObjetivo(ObjetivoActual.ValorPeriodoMonto, ObjetivoActual.ValorDiaMonto);
            }
            else
            {
                SetRangoObjetivo(ObjetivoActual.ObjetivoPeriodoUnidades, ObjetivoActual.ObjetivoDiaUnidades);
                SetValorObjetivo(ObjetivoActual.ValorPeriodoUnidades, ObjetivoActual.ValorDiaUnidades);
            }
        }

        public void SetRangoObjetivo(decimal objetivoPeriodo, decimal objetivoDia)
        {
            // The scale ends at goal × 10 / 9, which puts the goal marker at 90% of the arc. For
            // example, a goal of 9000 gives an end value of 10000.
            arcScaleMes.EndValue = (float)(objetivoPeriodo * 10.0M / 9.0M);
            MesMarker.Value = (double)objetivoPeriodo;
            // Above 10000, the "0," format divides labels by 1000 and a literal dot is added after
            // them. For example, an end value of 20000 shows as "20.", while 10000 or less keeps
            // full numbers with thousand separators.
            if (arcScaleMes.EndValue > 10000) arcScaleMes.LabelOptions.FormatString = "{0:0,}.";
            else arcScaleMes.LabelOptions.FormatString = "{0:#,0}";
            lblValorObjetivoDia.Text = string.Format("{0:#,0}", objetivoDia);
            lblValorObjetivoMes.Content = string.Format("{0:#,0}", objetivoPeriodo);
        }

        public void SetValorObjetivo(decimal periodo, decimal dia)
        {
            // The needle shows the period's actual value against the marker set in
            // SetRangoObjetivo. The day value appears only as text.
            MesNeedle.Value = (double)periodo;
            lblValorActualDia.Text = string.Format("{0:#,0}", dia);
            lblValorActualMes.Text = string.Format("{0:#,0}", periodo);
        }

        public void SetLabels(string codigo, DateTime fecha)
        {
            lblObjetivoMes.Text = codigo;
        }
        public void SetMode(bool showMonto, string ivaText)
        {
            if (showMonto) lblMode.Text = string.Format("{0} - {1}", Properties.Labels.ObjetivosSucursal_Mode_Monto, ivaText);
            else lblMode.Text = Properties.Labels.ObjetivosSucursal_ModeUnidades;
        }
    }
}
