/*
 * Defines a resizable gadget that shows the result of a stored SQL query chosen in a settings
 * dialog. CreateGadget builds the control and keeps it in Control. EditGadgetSettings saves the
 * dialog's choices as string settings. SetControlSettings reads them back, loads the query through
 * GadgetFacade, and pushes the query, view and parameters into the control before calling
 * SettingsSetted. RefreshData and RefreshUI pass the work to the same control, so every method
 * that uses Control needs CreateGadget to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MileLio.Commons.Interfaces;
using MileLio.Commons.UI;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Gadgets
{
    public class ConsultaSQLViewer : GadgetBase
    {
        private ConsultaSQLViewerControl Control;

        public ConsultaSQLViewer(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade) : 
            base(empresa, sucursal, pos, usuario, createFacade)
        {}

        public override long GadgetID
        {
            get { return 10007; }
        }

        public override string GadgetName
        {
            get { return "Visor de Consultas"; }
        }

        public override bool ShowGadgetTitle
        {
            get { return false; }
        }

        public override System.Windows.Style GadgetTitleStyle
        {
            get { return null; }
        }

        /// <summary>
        /// A new, empty table on every read, so this gadget declares no default values for its
        /// settings.
        /// </summary>
        public override Hashtable DefaultSettings
        {
            get { return new Hashtable(); }
        }

        public override GadgetType GadgetType
        {
            get { return GadgetType.Size2Square; }
        }

        public override bool CanResize
        {
            get { return true; }
        }

        public override bool AllowRefresh
        {
            get { return true; }
        }

        public override bool HasGadgetSettings
        {
            get { return true; }
        }

        public override System.Drawing.Bitmap PreviewImage
        {
            get { return MileLio.Gadgets.Properties.Resources.Consultas; }
        }

        /// <summary>
        /// An empty list, so showing this gadget needs no permission.
        /// </summary>
        public override List<string> RequiredPermissions
        {
            get
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// The control kept here is used by SetControlSettings, RefreshData and RefreshUI. Because
        /// gadgetUsuario goes through an as-cast, an argument of any other type reaches the control
        /// as null.
        /// </summary>
        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            this.Control = new ConsultaSQLViewerControl(this, GadgetFacade, gadgetUsuario as GadgetUsuario);
            return this.Control;
        }

        public override bool EditGadgetSettings(WaitCursorHelper wait)
        {
            // The dialog is seeded with the four stored settings, so it opens on the current
            // interval, query, view and parameters.
            ConsultaSQLViewerSettings settings = new ConsultaSQLViewerSettings(GadgetFacade, GetSetting(ConsultaSQLViewerSettings.SETTING_TIMER_INTERVAL),
                                                                                GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_ID),
                                                                                GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_VIEW_ID),
                                                                                GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_PARAMETERS));
            // Only an affirmative dialog result writes the new values; otherwise nothing is stored
            // and the method returns false.
            if (WindowExtensions.ShowWindowDialog(settings, wait).Value)
            {
                this.SetSetting(ConsultaSQLViewerSettings.SETTING_TIMER_INTERVAL, settings.Interval.ToString());
                // A cleared query or view is saved as empty text. SetControlSettings then skips it
                // because it tests with IsNullOrWhiteSpace.
                this.SetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_ID, settings.Consulta != null ? settings.Consulta.ID.ToString() : "");
                this.SetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_VIEW_ID, settings.View != null ? settings.View.ID.ToString() : "");
                this.SetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_PARAMETERS, settings.ParametersAsString);
                return true;
            }
            return false;
        }

        public override void SetControlSettings()
        {
            // The interval is applied before any query lookup, so it takes effect even when no
            // query is configured.
            int timerInterval = Convert.ToInt32(GetSetting(ConsultaSQLViewerSettings.SETTING_TIMER_INTERVAL));
            string consultaID = GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_ID);
            string viewID = GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_VIEW_ID);
            string parametersAsString = GetSetting(ConsultaSQLViewerSettings.SETTING_CONSULTA_PARAMETERS);
            Control.UpdateTimerInterval(timerInterval);
            // With a blank query ID, the query, view and parameters already held by the control
            // stay as they were; only SettingsSetted runs.
            if (!String.IsNullOrWhiteSpace(consultaID))
            {
                ConsultaSQL consulta = GadgetFacade.GetConsultaSQL(Int64.Parse(consultaID));
                // If the lookup returns no query, the view and parameters are not applied either.
                if (consulta != null)
                {
                    Control.SetConsulta(consulta);
                    if (!String.IsNullOrWhiteSpace(viewID))
                        Control.SetView(consulta.Views.Where(x => x.ID == Int64.Parse(viewID)).FirstOrDefault()); 
                    // Parameters are rebuilt from their stored string against the loaded query.
                    Control.SetParameters(ConsultaSQLViewerSettings.GetParametersFromString(GadgetFacade, parametersAsString, consulta));
                }
            }
            // Reached on every path, after whatever settings could be applied.
            Control.SettingsSetted();
        }

        /// <summary>
        /// Returns the query result, or null when the control has no query; that value is what
        /// RefreshUI later receives.
        /// </summary>
        public override object RefreshData(bool isRefreshFromConstructor = false)
        {
            return Control.Refresh();
        }

        /// <summary>
        /// A null data value makes the control clear both its grid and its pivot.
        /// </summary>
        public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
            Control.RefreshUI(data);
        }
    }
}
