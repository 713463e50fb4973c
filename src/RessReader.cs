/*
 * Wraps an RSSReaderControl as a resizable task-type gadget with no title, no settings and no
 * required permissions. CreateGadget creates the control, and RefreshUI ignores the data it
 * receives and just calls the control's Refresh. The settings members report no settings: the
 * default table is empty, editing always returns false and SetControlSettings does nothing.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using MileLio.Gadgets.Properties;

namespace MileLio.Gadgets
{
    public class RessReader : GadgetBase
    {
        /// <summary>
        /// Set only in CreateGadget, so RefreshUI needs CreateGadget to have run first.
        /// </summary>
        private RSSReaderControl Control;

        public RessReader(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade) : base(empresa, sucursal, pos, usuario, createFacade)
        {

        }
        public override long GadgetID
        {
            get { return (long)GadgetIDs.RssReader; }
        }
        public override string GadgetName
        {
            get { return "Lector de Noticias"; }
        }
        public override bool ShowGadgetTitle
        {
            get { return false; }
        }
        public override Style GadgetTitleStyle
        {
            get { return null; }
        }
        public override Hashtable DefaultSettings
        {
            // A new empty table is returned on each read, since the gadget stores no settings.
            get { return new Hashtable(); }
        }
        public override GadgetType GadgetType
        {
            get { return GadgetType.Task; }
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
            get { return false; }
        }
        public override Bitmap PreviewImage
        {
            get { return Properties.Resources.RSS; }
        }
        public override List<string> RequiredPermissions
        {
            // An empty list, so no permission is needed to show this gadget.
            get { return new List<string>(); }
        }

        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            Control = new RSSReaderControl();
            return Control;
        }
        public override bool EditGadgetSettings(WaitCursorHelper wait)
        {
            // Always false, which reports that no settings changed. This matches HasGadgetSettings
            // being false.
            return false;
        }

        public override void SetControlSettings()
        {
        }
        public override void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
            // The data argument is not used, so the control refreshes its own content.
            Control.Refresh();
        }        
    }
}
