/*
 * Hosts a user-configurable favorites toolbar as gadget 10002 and stores its contents in one
 * "BarLayout" setting. CreateGadget builds a FavoritosControl keyed by the placed gadget's ID and
 * waits until that control has loaded before calling SetControlSettings. SetControlSettings parses
 * the stored layout into bar item links. EditGadgetSettings opens the bar manager's customization
 * window, and once that window closes, CustomizationHelper_IsCustomizationModeChanged writes the
 * edited bar back. Both directions use the text format "[TypeName:BarItemName]" joined by commas,
 * with "[SEPARATOR]" for separators.
 */
using System;
using System.Collections.Generic;
using MileLio.Entities;
using MileLio.Commons.Interfaces;
using System.Windows.Controls;
using MileLio.Gadgets.Properties;
using System.Drawing;
using System.Collections;

using System.Windows;
using MileLio.Common.BL;
using MileLio.Commons.Classes;
using MileLio.Commons.Utils;

namespace MileLio.Gadgets
{
    public class Favoritos : GadgetBase
    {
        public Favoritos(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade)
            : base(empresa, sucursal, pos, usuario, createFacade)
        { }

        #region Public Properties

        public override long GadgetID
        {
            get
            {
                return 10002;
            }
        }

        public override string GadgetName
        {
            get
            {
                return Labels.Favoritos_Name;
            }
        }

        public override bool HasGadgetSettings
        {
            get
            {
                return true;
            }
        }

        public override bool ShowGadgetTitle
        {
            get
            {
                return false;
            }
        }

        public override bool CanResize
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRefresh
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
                return Resources.Favoritos1;
            }
        }

        public override Style GadgetTitleStyle
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// New placements start with one button link to the item named SubMenu_Home, written in the
        /// same bracketed format that SetControlSettings parses.
        /// </summary>
        public override Hashtable DefaultSettings
        {
            get
            {
                Hashtable settings = new Hashtable();
                settings.Add("BarLayout", "[BarButtonItemLink:SubMenu_Home]");
                return settings;
            }
        }

        public override GadgetType GadgetType
        {
            get
            {
                return GadgetType.NoFilter;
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

        private FavoritosControl _Control;
        /// <summary>
        /// Stays 0 when CreateGadget receives anything other than a GadgetUsuario. Because this ID
        /// names the bar, every such placement shares the bar whose name ends in 0.
        /// </summary>
        private long GadgetUsuarioID;

        #region Private Methods

        protected override UserControl CreateGadget(object gadgetUsuario)
        {
            if (gadgetUsuario is GadgetUsuario)
                GadgetUsuarioID = (gadgetUsuario as GadgetUsuario).ID;
            _Control = new FavoritosControl(GadgetUsuarioID);
            // Settings are applied on Loaded rather than here because SetControlSettings needs
            // PrincipalBarManager, which FavoritosControl assigns only in its UserControl_Loaded
            // handler.
            _Control.Loaded += _Control_Loaded;
            return _Control;
        }

        void _Control_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself so that a later Loaded event does not rebuild the bar from settings
            // again.
            _Control.Loaded -= _Control_Loaded;
            SetControlSettings();
        }

        void CustomizationHelper_IsCustomizationModeChanged(object sender, EventArgs e)
        {
            DevExpress.Xpf.Bars.BarManagerCustomizationHelper helper = sender as DevExpress.Xpf.Bars.BarManagerCustomizationHelper;
            // Skips the change that opens the customization form and acts only once the form is no
            // longer visible.
            if (!helper.IsCustomizationFormVisible)
            {
                string layout = "";
                foreach (DevExpress.Xpf.Bars.BarItemLinkBase itemLink in FavoritosControl.GetBar(GadgetUsuarioID, _Control.PrincipalBarManager).ItemLinks)
                {
                    if (itemLink is DevExpress.Xpf.Bars.BarItemLinkSeparator)
                        layout += "[SEPARATOR],";
                    else if (itemLink is DevExpress.Xpf.Bars.BarItemLink)
                    {
                        DevExpress.Xpf.Bars.BarItemLink link = itemLink as DevExpress.Xpf.Bars.BarItemLink;
                        // Writes the runtime type name, e.g. "[BarButtonItemLink:SubMenu_Home],",
                        // so the name must match a case in SetControlSettings' switch; unmatched
                        // names are rebuilt as button links. Links that are neither separators nor
                        // BarItemLink are not written.
                        layout += "[" + link.GetType().Name + ":" + link.BarItemName + "],";
                    }
                }
                // Drops the trailing comma. An empty bar leaves layout as "", and that empty
                // string is what gets saved.
                if ( layout.Length > 1)
                    layout = layout.Substring(0, layout.Length - 1);
                SetSetting("BarLayout", layout);
                // Unsubscribes after saving because each EditGadgetSettings call subscribes again;
                // staying attached would save more than once per close.
                _Control.PrincipalBarManager.CustomizationHelper.IsCustomizationModeChanged -= CustomizationHelper_IsCustomizationModeChanged;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only subscribes and opens the window. The layout is saved later by the mode-changed
        /// handler, not as part of this call.
        /// </summary>
        public override bool EditGadgetSettings(WaitCursorHelper wait)
        {
            _Control.PrincipalBarManager.CustomizationHelper.IsCustomizationModeChanged += CustomizationHelper_IsCustomizationModeChanged;
            _Control.PrincipalBarManager.CustomizationHelper.ShowCustomizationWindow();
            return false;
        }

        public override void SetControlSettings()
        {
           
            if (_Control.PrincipalBarManager != null)
            {
                DevExpress.Xpf.Bars.Bar TheBar = FavoritosControl.GetBar(GadgetUsuarioID, _Control.PrincipalBarManager);
                if (TheBar != null)
                {
                    // Clears the existing links first so the bar matches the stored layout
                    // exactly; with no stored layout the bar stays empty.
                    TheBar.ItemLinks.Clear();
                    string layout = GetSetting("BarLayout");
                    if (layout != null)
                    {
                        string[] items = layout.Split(',');
                        foreach (string item in items)
                        {
                            if (item == "[SEPARATOR]")
                                TheBar.ItemLinks.Add(new DevExpress.Xpf.Bars.BarItemLinkSeparator());
                            else
                            {
                                try
                                {
                                    // Example: "[BarCheckItemLink:SubMenu_Home]" gives name
                                    // "BarCheckItemLink:SubMenu_Home", type "BarCheckItemLink" and
                                    // BarItemName "SubMenu_Home". An item without a colon, or the
                                    // lone "" produced by splitting an empty layout, throws here,
                                    // and the catch skips only that item.
                                    string name = item.Substring(1, item.Length - 2);
                                    string type = name.Substring(0, name.IndexOf(":"));
                                    DevExpress.Xpf.Bars.BarItemLink link = null;
                                    switch (type)
                                    {
                                        case "BarSubItemLink": link = new DevExpress.Xpf.Bars.BarSubItemLink(); break;
                                        case "BarStaticItemLink": link = new DevExpress.Xpf.Bars.BarStaticItemLink(); break;
                                        case "BarItemLink": link = new DevExpress.Xpf.Bars.BarItemLink(); break;
                                        case "BarEditItemLink": link = new DevExpress.Xpf.Bars.BarEditItemLink(); break;
                                        case "BarCheckItemLink": link = new DevExpress.Xpf.Bars.BarCheckItemLink(); break;
                                        case "BarButtonItemLink": link = new DevExpress.Xpf.Bars.BarButtonItemLink(); break;
                                        default: link = new DevExpress.Xpf.Bars.BarButtonItemLink(); break;
                                    }
                                    link.BarItemName = name.Substring(name.IndexOf(":") + 1);
                                    if (link != null)
                                        TheBar.ItemLinks.Add(link);
                                }
                                catch
                                {
                                }
                            }
                        }

                    }

                }
            }
        }

        #endregion
    }
}
