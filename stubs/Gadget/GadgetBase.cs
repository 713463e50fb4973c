// Stand-in for the host program's dashboard: the base classes of its gadgets and their controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MileLio.Branch.BL;
using MileLio.Common.BL;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Server.BL;

namespace MileLio.Gadgets
{
    /// <summary>
    /// A gadget of the dashboard: what it tells the host, its settings, and its control, which the
    /// host gets through GetGadgetControl.
    /// </summary>
    public abstract class GadgetBase
    {
        protected GadgetBase(Empresa empresa, Sucursal sucursal, POS pos, Usuario usuario, bool createFacade)
        {
            Empresa = empresa;
            if (createFacade)
            {
                GadgetFacade = new GadgetCommonFacade(CommonFacade.Current, empresa, sucursal);
                GadgetServerFacade = new GadgetServerFacade(CommonFacade.Current, empresa, sucursal);
                GadgetBranchFacade = new GadgetBranchFacade(CommonFacade.Current, empresa, sucursal);
            }
            Settings = DefaultSettings;
        }

        public Empresa Empresa { get; private set; }
        public GadgetCommonFacade GadgetFacade { get; private set; }
        public GadgetServerFacade GadgetServerFacade { get; private set; }
        public GadgetBranchFacade GadgetBranchFacade { get; private set; }
        public Hashtable Settings { get; private set; }

        public abstract long GadgetID { get; }
        public abstract string GadgetName { get; }
        public abstract bool ShowGadgetTitle { get; }
        public abstract Style GadgetTitleStyle { get; }
        public abstract Hashtable DefaultSettings { get; }
        public abstract GadgetType GadgetType { get; }
        public abstract bool CanResize { get; }
        public abstract bool AllowRefresh { get; }
        public abstract bool HasGadgetSettings { get; }
        public abstract Bitmap PreviewImage { get; }
        public abstract List<string> RequiredPermissions { get; }

        protected abstract UserControl CreateGadget(object gadgetUsuario);
        public abstract bool EditGadgetSettings(WaitCursorHelper wait);
        public abstract void SetControlSettings();

        public virtual object RefreshData(bool isRefreshFromConstructor = false)
        {
            return null;
        }

        public virtual void RefreshUI(object data, bool isRefreshFromConstructor = false)
        {
        }

        /// <summary>
        /// The host's call: creates the gadget's control and applies the settings to it.
        /// </summary>
        public UserControl GetGadgetControl(object gadgetUsuario)
        {
            UserControl control = CreateGadget(gadgetUsuario);
            SetControlSettings();
            return control;
        }

        /// <summary>
        /// The setting as text, or null where there is none.
        /// </summary>
        public string GetSetting(string key)
        {
            return Settings[key]?.ToString();
        }

        public void SetSetting(string key, string value)
        {
            Settings[key] = value;
        }

        /// <summary>
        /// The host stores the settings of its users' gadgets; this stand-in keeps them in Settings.
        /// </summary>
        public void SaveGadgetSettings()
        {
        }

        public void RefreshGadget()
        {
            RefreshUI(RefreshData());
        }
    }

    /// <summary>
    /// A gadget's control, which refreshes its gadget every so many seconds once its settings are set.
    /// </summary>
    public class GadgetControlBase : UserControl
    {
        private readonly DispatcherTimer Timer = new DispatcherTimer();

        public GadgetControlBase()
        {
            Timer.Tick += (sender, e) => Gadget.RefreshGadget();
        }

        public GadgetControlBase(GadgetBase gadget) : this()
        {
            Gadget = gadget;
        }

        public GadgetBase Gadget { get; private set; }

        /// <summary>
        /// Seconds between refreshes, which SettingsSetted starts; none, or 0, means no refreshes.
        /// </summary>
        public void UpdateTimerInterval(string seconds)
        {
            UpdateTimerInterval(Convert.ToInt32(seconds));
        }

        public void UpdateTimerInterval(int seconds)
        {
            Timer.Stop();
            Timer.Interval = TimeSpan.FromSeconds(Math.Max(seconds, 0));
        }

        public virtual void SettingsSetted()
        {
            Gadget.RefreshGadget();
            if (Timer.Interval > TimeSpan.Zero) Timer.Start();
        }
    }
}
