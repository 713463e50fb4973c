/*
 * Provides the visual container for one favorites bar and attaches it to the hosting window's main
 * BarManager, so the bar lives in that shared manager and is only displayed here. The container
 * name, the bar's Name and the bar's DockInfo.ContainerName all use the same "GadgetFavoritosBar_"
 * + ID string. That shared string is how GetBar finds an existing bar and where a newly created
 * bar docks.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using System.Collections.Specialized;
using MileLio.Common.BL;
using MileLio.Commons.Classes;
using DevExpress.Xpf.Grid;
using MileLio.Commons.Utils;
using MileLio.Commons.UI.Interfaces;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for FavoritosControl.xaml
    /// </summary>
    public partial class FavoritosControl : UserControl
    {
        private long GadgetUsuarioID;

        /// <summary>
        /// Null until UserControl_Loaded finds the ancestor IGadgetWindow. Favoritos checks it for
        /// null before building the bar.
        /// </summary>
        internal BarManager PrincipalBarManager { get; private set; }

        /// <summary>
        /// The GadgetUsuario ID makes the container name unique per placed gadget.
        /// </summary>
        public FavoritosControl(long gadgetUsuarioID)
        {
            GadgetUsuarioID = gadgetUsuarioID;
            this.InitializeComponent();
            (this.Content as BarContainerControl).Name = "GadgetFavoritosBar_" + gadgetUsuarioID.ToString();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Programa principal
            PrincipalBarManager = CommonsUIHelper.FindAncestor<IGadgetWindow>( this).PrincipalBarManager;
            BarManager.SetBarManager(this.Content as BarContainerControl, PrincipalBarManager);

            // Favoritos
            GetBar(GadgetUsuarioID, PrincipalBarManager).ItemLinks.CollectionChanged += ItemLinks_CollectionChanged;

            
        }

        private void ItemLinks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals and resets carry no NewItems, so only additions are processed.
            if (e.NewItems == null) return;
            // Added button links are set to show both text and glyph; other kinds of link keep
            // their own display mode.
            foreach (BarButtonItemLink item in e.NewItems.OfType<BarButtonItemLink>())
                item.BarItemDisplayMode = BarItemDisplayMode.ContentAndGlyph;
        }

        /// <summary>
        /// Looks up the bar by this gadget's name. On first use it creates, configures and adds a
        /// bar to barManager, so later calls with the same ID return that same bar.
        /// </summary>
        internal static Bar GetBar(long gadgetUsuarioID, BarManager barManager)
        {
            Bar theBar = barManager.Bars["GadgetFavoritosBar_" + gadgetUsuarioID.ToString()];
            if (theBar == null)
            {
                theBar = new DevExpress.Xpf.Bars.Bar();
                theBar.Caption = Commons.UI.Properties.Labels.Bar_GadgetFavoritos_Caption;
                theBar.Name = "GadgetFavoritosBar_" + gadgetUsuarioID.ToString();
                theBar.ShowDragWidget = false;
                theBar.IsMultiLine = true;
                theBar.UseWholeRow = DevExpress.Utils.DefaultBoolean.True;
                theBar.GlyphSize = DevExpress.Xpf.Bars.GlyphSize.Custom;
                theBar.RotateWhenVertical = false;
                theBar.DockInfo = new BarDockInfo { ContainerName = "GadgetFavoritosBar_" + gadgetUsuarioID.ToString() };

                barManager.Bars.Add(theBar);
            }
            return theBar;
        }
        
        #region Misc Events

        private void BarContainerControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Marks the double click as handled so it stops at this container instead of
                // routing further up the tree.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }
        #endregion //Misc Events
    }
}
