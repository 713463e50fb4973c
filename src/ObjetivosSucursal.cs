/*
 * Wraps a branch-goals display as a resizable gadget whose stored settings are a refresh interval
 * and a flag for showing amounts instead of units. CreateGadget builds the
 * ObjetivosSucursalControl with the branch facade, and every later call goes through that control.
 * SetControlSettings passes the stored settings to the control, and EditGadgetSettings opens
 * ObjetivosSucursalSettings and writes the accepted values back as text. RefreshData fetches the
 * goals through the control, and RefreshUI hands the fetched object back to the control to draw
 * it.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using MileLio.Server.BL.Model.ReportsDTO;
using MileLio.Commons.Properties;
using MileLio.Gadgets.Properties;

namespace MileLio.Gadgets
{    
    public class ObjetivosSucursal : GadgetBase
    {
        /// <summary>
        /// Set only in CreateGadget. SetControlSettings, RefreshData and RefreshUI all use it, so
        /// CreateGadget has to run before any of them.
        /// </summary>
        private ObjetivosSucursalControl control;

        public ObjetivosSucursal(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade)
            : base(empresa, sucursal, pos, usuario, createFacade)
        {
        }
        public override long GadgetID
        {
            get { return (long)GadgetIDs.ObjetivosSucursal; }
        }
        public override string GadgetName
        {
            get { return Properties.Labels.ObjetivosSucursal_GadgetName; }
        }
        public override Bitmap PreviewImage
        {
            get { return Properties.Resources.Objectivos; }
        }
        public override Hashtable DefaultSettings
        {
            get 
            {
                // A new table is built on each read. The interval is stored as the integer 600 and
                // the flag as the text "True". SetControlSettings reads both through Convert, so
                // the numeric default and the text values saved later are read the same way.
                var settings = new Hashtable();
                settings.Add(ObjetivosSucursalSettings.SETTING_TIMER_INTERVAL, 600);
                settings.Add(ObjetivosSucursalSettings.SETTING_SHOW_MONTO, "True");
                return settings;
            }
        }
        public override bool ShowGadgetTitle
        {
            get { return true; }
        }
        public override Style GadgetTitleStyle
        {
            get { return null; }
        }
        public override GadgetType GadgetType
        {
            get { return GadgetType.Gadget; }
        }
        public override bool CanResize
        {
            get { return true; }
        }
        public override bool HasGadgetSettings
        {
            get { return true; }
        }
        public override bool AllowRefresh
        {
            get { return true; }
        }
        public override List<string> RequiredPermissions
        {
            // A new list is returned on each read, holding the single permission code the gadget
            // needs.
            get { return new List<string>() { FuncionesSeguridadCodes.PUEDE_VER_VENTAS }; }
        }

        // UserControl CreateGadget =========================
        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            control = new ObjetivosSucursalControl(this, GadgetBranchFacade, gadgetUsuario as GadgetUsuario);
            return control;
        }
        // SetControlSettings ===============================
        public override void SetControlSettings()
        {
            // Convert.ToInt32 accepts both the integer default 600 and saved text such as "600".
            // Convert.ToBoolean accepts "True" or "False" in any letter case.
            int timerInterval = Convert.ToInt32(Settings[ObjetivosSucursalSettings.SETTING_TIMER_INTERVAL]);
            bool showMonto = Convert.ToBoolean(Settings[ObjetivosSucursalSettings.SETTING_SHOW_MONTO]);
            control.UpdateTimerInterval(timerInterval);
            control.SetShowMonto(showMonto);
            // Called only after both values are on the control, so it runs with the interval and
            // mode already set.
            control.SettingsSetted();
        }

        // EditGadgetSettings  ===============================
        public override bool EditGadgetSettings(WaitCursorHelper wait)
        {
            // The dialog gets the current settings as strings, so values the user has never saved
            // come in as the raw defaults or as empty.
            ObjetivosSucursalSettings dialog = new ObjetivosSucursalSettings(this.GadgetBranchFacade, GetSetting(ObjetivosSucursalSettings.SETTING_TIMER_INTERVAL), GetSetting(ObjetivosSucursalSettings.SETTING_SHOW_MONTO));
            if (dialog.ShowWindowDialog(wait).Value)
            {
                // Interval is a decimal and its text is stored here. SetControlSettings reads it
                // back with Convert.ToInt32, which accepts only whole-number text such as "600".
                SetSetting(ObjetivosSucursalSettings.SETTING_TIMER_INTERVAL, dialog.Interval.ToString());
                // bool.ToString gives "True" or "False", which Convert.ToBoolean in
                // SetControlSettings reads back.
                SetSetting(ObjetivosSucursalSettings.SETTING_SHOW_MONTO, dialog.ShowMonto.ToString());
                // true reports that the settings changed. The false below leaves the stored
                // settings as they were.
                return true;
            }
            return false;
        }

        // RefreshData ======================================
        public override object RefreshData(bool isRefreshFromConstructor = false)
        {
            // isRefreshFromConstructor is not used here or in RefreshUI, so both kinds of refresh
            // take the same path.
            return control.RefreshData();
        }

        // RefreshUI ========================================
        public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
            control.RefreshUI(data);
        }
    }
}
