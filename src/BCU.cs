/*
 * Wraps gadget 10000, whose content is a BCUControl, with no settings, no title, no resizing and
 * no required permissions. The host calls CreateGadget to build the control. This class keeps that
 * control so RefreshUI can later forward a refresh to it, which means RefreshUI depends on
 * CreateGadget having run first.
 */
using System.Collections.Generic;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using System.Windows.Controls;
using MileLio.Gadgets.Properties;
using System.Drawing;
using System.Collections;

namespace MileLio.Gadgets
{
    public class BCU : GadgetBase
    {
        public BCU(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade)
            : base(empresa, sucursal, pos, usuario, createFacade)
        {
        }

        #region Public Properties

        public override long GadgetID
        {
            get
            {
                return 10000;
            }
        }

        public override string GadgetName
        {
            get
            {
                return "Cotizaciones del BCU";
            }
        }

        public override bool ShowGadgetTitle
        {
            get
            {
                return false;
            }
        }

        public override System.Windows.Style GadgetTitleStyle
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a new empty Hashtable on each read, so the gadget starts with no stored settings
        /// and no caller shares an instance with another.
        /// </summary>
        public override Hashtable DefaultSettings
        {
            get
            {
                return new Hashtable();
            }
        }

        public override GadgetType GadgetType
        {
            get
            {
                return GadgetType.NoFilter;
            }
        }
        public override bool CanResize
        {
            get
            {
                return false;
            }
        }

        public override bool AllowRefresh
        {
            get
            {
                return true;
            }
        }

        public override bool HasGadgetSettings
        {
            get
            {
                return false;
            }
        }

        public override Bitmap PreviewImage
        {
            get
            {
                return Resources.Cotizaciones;
            }
        }

        public override List<string> RequiredPermissions
        {
            get
            {
                return new List<string>();
            }
        }

        #endregion

        /// <summary>
        /// Holds the single control handed to the host. A second CreateGadget call replaces it, and
        /// RefreshUI then reaches only the newest instance.
        /// </summary>
        private BCUControl Control;

        #region Private Methods

        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            Control = new BCUControl();
            return Control;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns false without opening any dialog, which matches HasGadgetSettings being false.
        /// </summary>
        public override bool EditGadgetSettings(Commons.Utils.WaitCursorHelper wait)
        {
            return false;
        }

        public override void SetControlSettings()
        {

        }

        /// <summary>
        /// Ignores both data and isRefreshFromConstructor; all refresh work goes to the control's
        /// own Refresh.
        /// </summary>
        public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
            // Refrescar control
            Control.Refresh();
        }
        #endregion

    }
}
