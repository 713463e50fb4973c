/*
 * Shows the rows of a stored SQL query in either a grid or a pivot grid. The owning gadget sets
 * the state through SetConsulta, SetView and SetParameters. Refresh runs the query with those
 * parameters through the facade. RefreshUI rebuilds both controls from the returned DataTable,
 * then applies the selected view's saved layout only to the control that matches the view type.
 * Both displays are filled on every refresh; SetView only decides which one is visible.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows;
using System.Text;
using System.Collections.Generic;
using System.Windows.Documents;
using MileLio.Common.BL;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Data;
using MileLio.Entities;
using MileLio.Commons.UI;
using MileLio.Commons.Utils;
using System.IO;
using System.Windows.Threading;
using MileLio.Commons.UI.Util;
using DevExpress.Xpf.PivotGrid;
using System.Diagnostics.CodeAnalysis;

namespace MileLio.Gadgets
{
    public partial class ConsultaSQLViewerControl : GadgetControlBase
    {
        private GadgetUsuario GadgetUsuario;
        
        private GadgetCommonFacade Facade;
        
        /// <summary>
        /// Starts as an empty list, so a query can run before SetParameters is called.
        /// SetParameters then replaces this reference with the caller's list.
        /// </summary>
        private List<ConsultaSQLParamInstance> Parameters;

        private ConsultaSQL Consulta;
        
        /// <summary>
        /// Stays null until SetView receives a view. While it is null, RefreshUI restores no layout
        /// and the visibility of the grid and pivot is left unchanged.
        /// </summary>
        private ConsultaSQLView ConsultaView;

        public ConsultaSQLViewerControl(ConsultaSQLViewer gadget, GadgetCommonFacade facade, GadgetUsuario gadgetUsuario) : base(gadget)
        {
            this.GadgetUsuario = gadgetUsuario;
            this.Facade = facade;
            this.Parameters = new List<ConsultaSQLParamInstance>();
            InitializeComponent();
            // The stored interval is applied at construction, before the gadget's
            // SetControlSettings applies it again.
            UpdateTimerInterval(gadget.GetSetting(ConsultaSQLViewerSettings.SETTING_TIMER_INTERVAL));        
        }

        public void SetParameters(List<ConsultaSQLParamInstance> parameters)
        {
            this.Parameters = parameters;   
        }

        public void SetConsulta(ConsultaSQL consulta)
        {
            this.Consulta = consulta;
            // Each element is checked for null before use. When no query is set, both the title
            // and the tooltip fall back to the generic "Visor de Consultas".
            if (this.TxtTitle != null)
            {
                if (consulta == null)
                    this.TxtTitle.Text = "Visor de Consultas";
                else
                    this.TxtTitle.Text = this.Consulta.Nombre;
            }
            if (this.BrdTitle != null)
            {
                if (consulta == null)
                    this.BrdTitle.ToolTip = "Visor de Consultas";
                else
                    this.BrdTitle.ToolTip = this.Consulta.Descripcion;
            }
        }

        public void SetView(ConsultaSQLView view)
        {
            this.ConsultaView = view;
            // A null view changes nothing on screen. A Grid or Pivot view shows exactly one
            // control, and any other TipoView collapses both.
            if (view != null)
            {
                this.GridData.Visibility = view.TipoView == TipoViewConsultaSQL.Grid ? Visibility.Visible : Visibility.Collapsed;
                this.PivotData.Visibility = view.TipoView == TipoViewConsultaSQL.Pivot ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        internal object Refresh()
        {
            // Without a query, this returns null, which RefreshUI treats as a request to empty
            // both displays.
            if (this.Consulta != null)
                return Facade.ExecuteConsulta(this.Consulta, this.Parameters);
            return null;
        }

        internal void RefreshUI(object data)
        {
            // Columns, fields and sources are cleared, then RefreshData is called so each control
            // actually redraws empty.
            if (data == null)
            {
                this.GridData.Columns.Clear();
                this.GridData.ItemsSource = null;
                this.GridData.RefreshData();
                this.PivotData.Fields.Clear();
                this.PivotData.DataSource = null;
                this.PivotData.RefreshData();
            }
            else
            {
                DataTable dataTable = data as DataTable;
                // Grid
                {
                    // Columns are rebuilt from scratch on every refresh, so a query whose result
                    // shape changed never leaves stale columns behind.
                    this.GridData.Columns.Clear();
                    foreach (DataColumn dtColumn in dataTable.Columns)
                    {
                        GridColumn column = new GridColumn();
                        column.FieldName = dtColumn.ToString();
                        if (dtColumn.DataType == typeof(DateTime))
                            column.DisplayTemplate = this.FindResource("DateTimeTemplate") as ControlTemplate;
                        this.GridData.Columns.Add(column);
                    }
                    GridData.ItemsSource = dataTable;
                    GridData.RefreshData();
                }
                // Pivot
                {
                    // Each pivot field gets only a FieldName here. Any placement comes from the
                    // layout loaded further down.
                    this.PivotData.Fields.Clear();
                    foreach (var dtColumn in dataTable.Columns)
                        this.PivotData.Fields.Add(new PivotGridField() { FieldName = dtColumn.ToString() });
                    PivotData.DataSource = dataTable;
                    PivotData.RefreshData();

                    // Fijar columnas custom
                    if (ConsultaView != null)
                    {
                        // The saved layout is applied after the data and default columns are
                        // bound, so it restores onto the columns just created.
                        if (ConsultaView.TipoView == TipoViewConsultaSQL.Grid)
                        {
                            GridControlHelper.SetAutoColumNames(this.GridData);
                            string layout = ConsultaView.Layout;
                            if (!StringUtils.IsNullOrWhiteSpace(layout))
                            {
                                // The layout text is turned into UTF-8 bytes so the grid can
                                // restore it from a stream.
                                MemoryStream layoutStream = new MemoryStream(UTF8Encoding.UTF8.GetBytes(layout));
                                layoutStream.Position = 0;
                                this.GridData.RestoreLayoutFromStream(layoutStream);
                                GridControlHelper.FixUnboundColumnFieldNames(this.GridData);
                            }

                        }
                        else if (ConsultaView.TipoView == TipoViewConsultaSQL.Pivot)
                        {
                            // The pivot's layout text goes to ConsultaSQLLayoutUtil as it is,
                            // without the blank check used in the grid branch.
                            GridControlHelper.SetAutoFieldNames(this.PivotData);
                            ConsultaSQLLayoutUtil.LoadPivotLayout(ConsultaView.Layout, this.PivotData);
                        }
                    }
                }
            }
            
        }
    }
}
