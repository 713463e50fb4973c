/*
 * Settings dialog for a gadget that runs a saved SQL query. The constructor loads every query from
 * the facade and restores the chosen query, view, refresh interval and parameter values from their
 * stored strings. UpdateParameters then builds one editor per parameter of the selected query, and
 * Accept_Click copies the editors' values back into Parameters before closing with DialogResult
 * true. ParametersAsString and GetParametersFromString form a round trip: the first writes
 * Parameters as one string, and the second parses that string back, turning saved entity IDs into
 * entities through the facade. Instances are matched to the query's parameters by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MileLio.Commons.UI;
using MileLio.Commons.UI.BaseWindows;
using MileLio.Commons.UI.Busquedas;
using MileLio.Commons.UI.Util;
using MileLio.Commons.Utils;
using MileLio.Common.BL;
using MileLio.Entities;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.XtraEditors.DXErrorProvider;

namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for ConsultaSQLViewerSettings.xaml
    /// </summary>
    public partial class ConsultaSQLViewerSettings : DevExpress.Xpf.Core.DXWindow, INotifyPropertyChanged
    {
        #region Constantes
        
        /// <summary>
        /// Setting names for the values this dialog takes as strings or exposes: refresh interval,
        /// query ID, view ID, serialized parameters and the show-chart flag.
        /// </summary>
        public static string SETTING_TIMER_INTERVAL = "TimerInterval";
        public static string SETTING_CONSULTA_ID = "ConsultaID";
        public static string SETTING_CONSULTA_VIEW_ID = "ViewID";
        public static string SETTING_CONSULTA_PARAMETERS = "Parameters";
        public static string SETTING_CONSULTA_SHOW_CHART = "ShowChart";

        #endregion

        #region Atributos

        /// <summary>
        /// Source of the query list, of the entity lookups by ID, and (through Facade.Facade) of
        /// the CommonApp the entity pop-ups need.
        /// </summary>
        private GadgetCommonFacade Facade;

        #endregion

        #region Propiedades

        /// <summary>
        /// Loaded once in the constructor; Consulta is looked up in it by ID.
        /// </summary>
        public List<ConsultaSQL> Consultas { get; set; }
        /// <summary>
        /// Refresh interval; 60 when nothing was saved. Convert.ToDecimal throws on a saved value
        /// that is not a number in the current culture.
        /// </summary>
        public decimal Interval { get; set; }
        /// <summary>
        /// Selected query; UpdateParameters and CmbConsulta_SelectedIndexChanged read it to decide
        /// which editors and views to show.
        /// </summary>
        public ConsultaSQL Consulta { get; set; }
        /// <summary>
        /// Selected view; CmbConsulta_SelectedIndexChanged replaces it with the query's first view
        /// when its IDConsultaSQL belongs to another query.
        /// </summary>
        public ConsultaSQLView View { get; set; }
        /// <summary>
        /// Saved and edited values, matched to the query's parameters by Nombre and not by
        /// reference, so an instance outlives a change of query.
        /// </summary>
        public List<ConsultaSQLParamInstance> Parameters { get; set; }
        public string ParametersAsString
        {
            get
            {
                // Both a null list and an empty list give "", which GetParametersFromString reads
                // back as an empty list.
                if (Parameters == null) return "";
                else
                {
                    // Example: a parameter "Cli" whose value is an EntitySelectionData with ID 15
                    // and which has no default is written as "Nombre=Cli,Tipo=<its enum
                    // number>,ValorDefecto=,ValorInstanciado=15;". Only the entity's ID is stored,
                    // and a default of "a;b" is written as "a%3Bb".
                    string res = "";
                    foreach (ConsultaSQLParamInstance p in Parameters)
                    {
                        // Each parameter is written as
                        // "Nombre=...,Tipo=...,ValorDefecto=...,ValorInstanciado=...;".
                        // GetParametersFromString splits first on ';' and then on ',', so the
                        // default and the value are escaped, and a name that contains ';' or ','
                        // will not read back intact.
                        res += "Nombre=" + p.Parameter.Nombre + 
                            ",Tipo=" + ((int)p.Parameter.Tipo) + 
                            ",ValorDefecto=" + Uri.EscapeDataString(p.Parameter.ValorDefecto ?? "") +
                            ",ValorInstanciado=" + Uri.EscapeDataString(Convert.ToString(p.Value is EntitySelectionData ? (p.Value as EntitySelectionData).ID : p.Value)) +
                            ";";
                    }
                    return res;
                }
            }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Every argument is a stored string and any of them may be blank. A blank consultaID, or
        /// one that matches no query, leaves Consulta, View and Parameters empty and skips the
        /// saved parameters and view. long.Parse throws on an ID that is not numeric.
        /// </summary>
        public ConsultaSQLViewerSettings(GadgetCommonFacade facade, string interval, string consultaID, string viewID, string parameters)
        {
            Facade = facade;
            Parameters = new List<ConsultaSQLParamInstance>();
            Consultas = Facade.GetAllConsultasSQL();
            Interval = 60;
            if (!string.IsNullOrWhiteSpace(interval)) Interval = Convert.ToDecimal(interval);

            if (!string.IsNullOrWhiteSpace(consultaID))
            {
                long _consultaID = long.Parse(consultaID);
                Consulta = Consultas.Where(x => x.ID == _consultaID).FirstOrDefault();
                if (Consulta != null)
                {
                    // The query must be known before parsing, because entity parameters take their
                    // entity kind from the query's own parameter of the same name.
                    Parameters = GetParametersFromString(facade, parameters, Consulta);                    

                    // GrpParams does not exist until InitializeComponent runs, so this call stops
                    // at its null guard. The editors are built later, when
                    // CmbConsulta_SelectedIndexChanged runs.
                    UpdateParameters();

                    // A view ID is only resolved against the views of the found query; an ID from
                    // another query leaves View null.
                    if (!string.IsNullOrWhiteSpace(viewID))
                    {
                        long _viewID = long.Parse(viewID);
                        View = Consulta.Views.Where(x => x.ID == _viewID).FirstOrDefault();
                    }
                }
            }

            // DataContext is set after every property is filled, so the bindings see the restored
            // query, view and interval from the start.
            InitializeComponent();
            DataContext = this;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Rebuilds the editors for the newly selected query. Parameters is not cleared, so a value
        /// saved for a parameter with the same name in the previous query prefills the new query's
        /// editor.
        /// </summary>
        private void CmbConsulta_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                UpdateParameters();
                if (Consulta != null)
                {
                    // When the current View belongs to the new query it is kept; otherwise the
                    // query's first view is chosen, or null when the query has no views.
                    cmbView.ItemsSource = Consulta.Views;
                    if (View == null || View.IDConsultaSQL != Consulta.ID)
                        View = Consulta.Views.FirstOrDefault();
                    cmbView.SelectedItem = View;
                }
            }
            catch (Exception ex)
            {
                // Errors from building editors, such as a stored value that does not convert, are
                // reported here and leave the group partly built.
                ExceptionHandler.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Copies each editor's value into Parameters and closes the dialog. It finds each
        /// parameter's ConsultaSQLParam through the editor's Tag, which UpdateParameters sets.
        /// </summary>
        private void Accept_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (WaitCursorHelper waitHelper = new WaitCursorHelper(this))
                {
                    foreach (var item in GrpParams.Children)
                    {
                        if (item is DevExpress.Xpf.LayoutControl.LayoutItem)
                        {                            
                            var content = (item as DevExpress.Xpf.LayoutControl.LayoutItem).Content as BaseEdit;                            

                            var val = content.EditValue;
                            ConsultaSQLParam consultaParam = content.Tag as ConsultaSQLParam;
                            // This check does not depend on control_Validate: any required editor
                            // that is null or blank stops the accept.
                            if ((val == null || StringUtils.IsNullOrWhiteSpace(val.ToString())) && !consultaParam.IsNulleable)
                            {
                                // The early return leaves DialogResult unset, so the window stays
                                // open. Values already copied for earlier editors in this loop
                                // stay in Parameters.
                                MessageHandler.ShowErrorMessage(this, "Debe llenar todos los campos requeridos.", waitHelper);
                                return;
                            }

                            // An instance restored from the string is updated in place and keeps
                            // its parsed Parameter; a parameter with no saved instance gets a new
                            // one that holds the query's own ConsultaSQLParam.
                            ConsultaSQLParamInstance paramInstance = Parameters.Where(x => x.Parameter.Nombre == consultaParam.Nombre).FirstOrDefault();
                            if (paramInstance != null)
                                paramInstance.Value = val;
                            else
                                Parameters.Add(new ConsultaSQLParamInstance() { Parameter = consultaParam, Value = val });
                        }
                    }

                    // Setting DialogResult to true closes the modal window and reports acceptance
                    // to the caller.
                    this.DialogResult = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        /// <summary>
        /// Rebuilds the parameter group from scratch. Each editor first shows the parameter's
        /// ValorDefecto, and the value of a saved instance with the same name then overrides it.
        /// </summary>
        private void UpdateParameters()
        {
            // The constructor calls this method before InitializeComponent, when GrpParams is
            // still null.
            if (GrpParams == null) return;

            GrpParams.Children.Clear();
            // The group stays collapsed when no query is selected or the query has no parameters.
            GrpParams.Visibility = System.Windows.Visibility.Collapsed;

            if (Consulta != null)
            {
                if (!Consulta.Parametros.Any()) return;

                GrpParams.Visibility = System.Windows.Visibility.Visible;

                foreach (var param in Consulta.Parametros)
                {
                    DevExpress.Xpf.LayoutControl.LayoutItem gridItem = new DevExpress.Xpf.LayoutControl.LayoutItem();
                    gridItem.Label = param.Nombre;

                    // A saved instance with the same name takes priority over the parameter's
                    // default value. Its value is converted to the editor's type, so a stored
                    // value that does not match the type throws from Convert; a blank one leaves
                    // the editor empty.
                    var p = Parameters.Where(x => x.Parameter.Nombre == param.Nombre).FirstOrDefault();

                    BaseEdit control = null;
                    switch (param.Tipo)
                    {
                        case TipoParametroConsultaSQL.Logico:
                            var checkEdit = new CheckEdit();
                            checkEdit.AllowNullInput = false;
                            checkEdit.IsThreeState = false;
                            // Only a default of exactly "1" starts checked. A saved true is stored
                            // as "True", which Convert.ToBoolean reads back as true; a null saved
                            // value gives false.
                            checkEdit.IsChecked = param.ValorDefecto == "1";
                            control = checkEdit;
                            if (p != null) control.EditValue = Convert.ToBoolean(p.Value);
                            break;
                        case TipoParametroConsultaSQL.Decimal:
                            control = new TextEdit
                            {
                                AllowNullInput = true,
                                Mask = (Application.Current.FindResource("MaskDecimalTwoDecimals") as string),
                                MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                                MaskUseAsDisplayFormat = true,
                                Text = param.ValorDefecto
                            };
                            // Decimal text from the string form is converted with the current
                            // culture; the mask comes from the application resources.
                            if (p != null) control.EditValue = p.Value == null ? null : (object)Convert.ToDecimal(p.Value);
                            break;
                        case TipoParametroConsultaSQL.Fecha:
                            var date = new DateEdit
                            {
                                AllowNullInput = true,
                                MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret,
                                Mask = "dd/MM/yyyy HH:mm:ss",
                                MaskUseAsDisplayFormat = true,
                                Text = param.ValorDefecto
                            };
                            control = date;
                            if (p != null) control.EditValue = p.Value == null ? null : (object)Convert.ToDateTime(p.Value);
                            break;
                        case TipoParametroConsultaSQL.FechaHasta:
                            var dateHasta = new DateEdit
                            {
                                AllowNullInput = true,
                                MaskType = DevExpress.Xpf.Editors.MaskType.DateTimeAdvancingCaret,
                                Mask = "dd/MM/yyyy HH:mm:ss",
                                MaskUseAsDisplayFormat = true,
                                Text = param.ValorDefecto
                            };
                            control = dateHasta;
                            // The handler is attached before the saved value is applied. Restoring
                            // a value into the empty editor therefore triggers
                            // FechaHasta_EditValueChanged, which adjusts that value and then
                            // detaches itself.
                            control.EditValueChanged += FechaHasta_EditValueChanged;
                            if (p != null) control.EditValue = p.Value == null ? null : (object)Convert.ToDateTime(p.Value);
                            break;
                        case TipoParametroConsultaSQL.Int:
                            control = new TextEdit
                            {
                                AllowNullInput = true,
                                Mask = (Application.Current.FindResource("MaskInt") as string),
                                MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                                MaskUseAsDisplayFormat = true,
                                Text = param.ValorDefecto
                            };
                            // Int and Long share the MaskInt mask. A stored number outside the
                            // Int32 range throws here but fits the Long case.
                            if (p != null) control.EditValue = p.Value == null ? null : (object)Convert.ToInt32(p.Value);
                            break;
                        case TipoParametroConsultaSQL.Long:
                            control = new TextEdit
                            {
                                AllowNullInput = true,
                                Mask = (Application.Current.FindResource("MaskInt") as string),
                                MaskType = DevExpress.Xpf.Editors.MaskType.Numeric,
                                MaskUseAsDisplayFormat = true,
                                Text = param.ValorDefecto
                            };
                            if (p != null) control.EditValue = p.Value == null ? null : (object)Convert.ToInt64(p.Value);
                            break;
                        case TipoParametroConsultaSQL.String:
                            control = new TextEdit
                            {
                                Style = (Application.Current.FindResource("CampoTextoDX") as Style),
                                Text = param.ValorDefecto
                            };
                            // Convert.ToString of a null value gives an empty string, so a saved
                            // null leaves the editor blank.
                            if (p != null) control.EditValue = Convert.ToString(p.Value);                            
                            break;
                        case TipoParametroConsultaSQL.Entidad:
                            var btnEdit = new ButtonEdit { ShowEditorButtons = true };
                            // The editor is read-only, so its value is set only by the pop-up, by
                            // Vaciar or by the lookup below.
                            btnEdit.IsReadOnly = true;
                            control = btnEdit;

                            object value = null;

                            //Primero intento recuperar el valor defecto
                            long initID = 0;
                            // Example: a default of "ID=15;..." splits to "ID=15", and removing
                            // "ID=" leaves "15".
                            if (!StringUtils.IsNullOrWhiteSpace(param.ValorDefecto)) value = param.ValorDefecto.Split(';')[0].Replace("ID=", "");

                            //Ahora busco los historicos
                            if (p != null)
                                value = p.Value;

                            if (value != null)
                            {
                                // Any value that is not an EntitySelectionData, such as the string
                                // "15", goes through Convert.ToInt64, which throws on text that is
                                // not numeric.
                                if (value is EntitySelectionData) initID = (value as EntitySelectionData).ID;
                                else initID = Convert.ToInt64(value);
                            }

                            // An ID of 0 means no selection, so no lookup runs.
                            if (initID != 0)
                            {
                                EntidadParametroConsultaSQL entidad;
                                // The result of TryParse is ignored. When param.Entidad does not
                                // parse, entidad holds the enum's default value and the switch
                                // treats it like any other value.
                                Enum.TryParse(param.Entidad, out entidad);

                                switch (entidad)
                                {
                                    case EntidadParametroConsultaSQL.Sucursal:
                                        btnEdit.EditValue = Facade.GetSucursalByID(new EntityID<Sucursal>(initID));
                                        break;
                                    case EntidadParametroConsultaSQL.Usuario:
                                        btnEdit.EditValue = Facade.GetUsuarioByID(new EntityID<Usuario>(initID));
                                        break;
                                    case EntidadParametroConsultaSQL.Cliente:
                                        btnEdit.EditValue = Facade.GetClienteByID(new EntityID<Cliente>(initID));
                                        break;
                                    case EntidadParametroConsultaSQL.Producto:
                                        btnEdit.EditValue = Facade.GetProductoByID(new EntityID<Producto>(initID));
                                        break;
                                    case EntidadParametroConsultaSQL.Temporada:
                                        btnEdit.EditValue = Facade.GetTemporadaByID(new EntityID<Temporada>(initID));
                                        break;
                                    case EntidadParametroConsultaSQL.ListaPreciosVenta:
                                        btnEdit.EditValue = Facade.GetListaPreciosByID(initID);
                                        break;
                                    default:
                                        throw new NotImplementedException("Case de EntidadParametroConsultaSQL para '" + entidad.ToString() + "'");
                                }
                            }

                            // "Vaciar" clears the selection. On a required parameter, Accept_Click
                            // then refuses to close until a new entity is picked.
                            var bi = new ButtonInfo { Content = "Vaciar" };
                            bi.Click += (object sender, RoutedEventArgs e) => btnEdit.EditValue = null;
                            btnEdit.Buttons.Add(bi);
                            // The default button opens the selection pop-up for the parameter's
                            // entity kind. Cancelling the pop-up also clears the current
                            // selection, not just leaves it.
                            btnEdit.DefaultButtonClick += (object sender, RoutedEventArgs e) =>
                            {
                                EntidadParametroConsultaSQL entidad;
                                Enum.TryParse(param.Entidad, out entidad);

                                // A new CommonApp is built on each click from the facade's inner
                                // facade.
                                CommonApp app = new CommonApp(Facade.Facade);
                                switch (entidad)
                                {
                                    case EntidadParametroConsultaSQL.Sucursal:
                                        var selSucursal = SingletonEntitySelectionWindow<Sucursal, SucursalSelection>.GetSingle(app, null, true);
                                        if (selSucursal.ShowPopup(this))
                                            btnEdit.EditValue = selSucursal.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    case EntidadParametroConsultaSQL.Usuario:
                                        var selUsuario = SingletonEntitySelectionWindow<Usuario, UsuarioSelection>.GetSingle(app, null, true);
                                        if (selUsuario.ShowPopup(this))
                                            btnEdit.EditValue = selUsuario.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    case EntidadParametroConsultaSQL.Producto:
                                        var selProducto = SingletonEntitySelectionWindow<ProductoEmpresa, ProductoEmpresaSelection>.GetSingle(app, null, true);
                                        if (selProducto.ShowPopup(this))
                                            btnEdit.EditValue = selProducto.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    case EntidadParametroConsultaSQL.Cliente:
                                        var selCliente = SingletonEntitySelectionWindow<Cliente, ClienteSelection>.GetSingle(app, null, true);
                                        if (selCliente.ShowPopup(this))
                                            btnEdit.EditValue = selCliente.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    case EntidadParametroConsultaSQL.Temporada:
                                        var selTemporada = SingletonEntitySelectionWindow<Temporada, TemporadaSelection>.GetSingle(app, null, true);
                                        if (selTemporada.ShowPopup(this))
                                            btnEdit.EditValue = selTemporada.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    case EntidadParametroConsultaSQL.ListaPreciosVenta:
                                        var selLPV = SingletonEntitySelectionWindow<ListaPrecio, ListaPrecioSelection>.GetSingle(app, null, true);
                                        if (selLPV.ShowPopup(this))
                                            btnEdit.EditValue = selLPV.SelectedItem;
                                        else
                                            btnEdit.EditValue = null;
                                        break;
                                    default:
                                        throw new NotImplementedException("Case de EntidadParametroConsultaSQL para '" + entidad.ToString() + "'");
                                }
                            };
                            break;
                        default:
                            break;
                    }

                    // Types that have no case get no editor, yet their labelled LayoutItem is
                    // still added to the group.
                    if (control != null)
                    {
                        // The Tag lets both control_Validate and Accept_Click find the parameter
                        // behind the editor.
                        control.Tag = param;
                        control.Validate += control_Validate;
                        gridItem.Content = control;
                    }

                    GrpParams.Children.Add(gridItem);
                }
            }
        }

        /// <summary>
        /// Applies DateTimeUtil.GetDateCeiling the first time an empty "until" date gets a value,
        /// then unhooks itself. Later edits keep the date as typed. Setting EditValue inside the
        /// handler raises the event again, but by then OldValue is not null, so the condition fails
        /// and there is no loop.
        /// </summary>
        private void FechaHasta_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (e.OldValue == null && e.NewValue != null)
            {
                (sender as DateEdit).EditValue = DateTimeUtil.GetDateCeiling((DateTime)e.NewValue);
                (sender as DateEdit).EditValueChanged -= FechaHasta_EditValueChanged;
            }
        }

        /// <summary>
        /// Marks a required parameter's editor with a critical error when its value is null or
        /// blank; nullable parameters pass with no check.
        /// </summary>
        private void control_Validate(object sender, ValidationEventArgs e)
        {
            ConsultaSQLParam param = (sender as FrameworkElement).Tag as ConsultaSQLParam;
            if (param.IsNulleable) return;

            if (e.Value == null || string.IsNullOrWhiteSpace(e.Value.ToString()))
            {
                e.SetError("El parámetro no puede ser vacío.", ErrorType.Critical);
            }
        }

        /// <summary>
        /// Parses the output of ParametersAsString into new ConsultaSQLParamInstance objects. Each
        /// one carries only the Nombre, Tipo and ValorDefecto read from the string, plus the
        /// Entidad taken from the query. Other values stay as unescaped strings, and
        /// UpdateParameters converts them to its editors' types.
        /// </summary>
        public static List<ConsultaSQLParamInstance> GetParametersFromString(GadgetCommonFacade facade, string parameters, ConsultaSQL consulta)
        {
            List<ConsultaSQLParamInstance> ret = new List<ConsultaSQLParamInstance>();

            if (!string.IsNullOrWhiteSpace(parameters))
            {
                // Empty pieces are dropped, so the trailing ';' and a blank input both add no
                // extra instance.
                var paramsSplit = parameters.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var paramSplit in paramsSplit)
                {
                    ConsultaSQLParam param = new ConsultaSQLParam();
                    object value = null;
                    // Example: "Nombre=Cli,Tipo=<t>,ValorDefecto=,ValorInstanciado=15" gives
                    // Nombre "Cli", a ValorDefecto of "" and the value "15". Keys it does not know
                    // are ignored.
                    foreach (var splitted in paramSplit.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (splitted.StartsWith("Nombre="))
                            param.Nombre = splitted.Replace("Nombre=", "");
                        else if (splitted.StartsWith("Tipo="))
                        {
                            // int.Parse throws on a Tipo that is not numeric; a number with no
                            // matching enum member is cast without error.
                            int tipo = int.Parse(splitted.Replace("Tipo=", ""));
                            param.Tipo = (TipoParametroConsultaSQL)tipo;
                        }
                        else if (splitted.StartsWith("ValorDefecto="))
                            param.ValorDefecto = Uri.UnescapeDataString(splitted.Replace("ValorDefecto=", ""));
                        else if (splitted.StartsWith("ValorInstanciado="))
                        {
                            string _value = Uri.UnescapeDataString(splitted.Replace("ValorInstanciado=", ""));
                            // A blank value is stored as null, so an empty editor stays empty when
                            // read back.
                            value = StringUtils.IsNullOrWhiteSpace(_value) ? null : _value;
                        }
                    }

                    //Si es entidad, recupero el histórico
                    if (param.Tipo == TipoParametroConsultaSQL.Entidad)
                    {
                        EntidadParametroConsultaSQL entidad;
                        // The entity is the one that the query's own parameter of that name
                        // selects.
                        param.Entidad = consulta.Parametros.Where(x => x.Nombre == param.Nombre).Select(x => x.Entidad).FirstOrDefault();
                        // When the query has no parameter of this name, Entidad is null, TryParse
                        // fails, and entidad keeps the enum's default value.
                        Enum.TryParse(param.Entidad, out entidad);

                        // The saved ValorInstanciado is the picked entity's ID; it is replaced by
                        // that entity's lookup whenever it parses as a long.
                        var initID = Convert.ToString(value);
                        long _initID;
                        // A value that is not a long, or a blank one, is left as it is and skips
                        // the lookup.
                        if (!StringUtils.IsNullOrWhiteSpace(initID) && long.TryParse(initID, out _initID))
                        {
                            switch (entidad)
                            {
                                case EntidadParametroConsultaSQL.Sucursal:
                                    value = facade.GetSucursalByID(new EntityID<Sucursal>(_initID));
                                    break;
                                case EntidadParametroConsultaSQL.Usuario:
                                    value = facade.GetUsuarioByID(new EntityID<Usuario>(_initID));
                                    break;
                                case EntidadParametroConsultaSQL.Cliente:
                                    value = facade.GetClienteByID(new EntityID<Cliente>(_initID));
                                    break;
                                case EntidadParametroConsultaSQL.Producto:
                                    value = facade.GetProductoByID(new EntityID<Producto>(_initID));
                                    break;
                                case EntidadParametroConsultaSQL.Temporada:
                                    value = facade.GetTemporadaByID(new EntityID<Temporada>(_initID));
                                    break;
                                case EntidadParametroConsultaSQL.ListaPreciosVenta:
                                    value = facade.GetListaPreciosByID(_initID);
                                    break;
                                default:
                                    throw new NotImplementedException("Case de EntidadParametroConsultaSQL para '" + entidad.ToString() + "'");
                            }
                        }
                    }

                    // Every piece of the string gives an instance, even when its name does not
                    // match any parameter of the current query.
                    ret.Add(new ConsultaSQLParamInstance { Parameter = param, Value = value });
                }
            }

            return ret;
        }

        /// <summary>
        /// The chart option only appears for grid views whose layout asks for a chart. Otherwise it
        /// is unchecked and Hidden, which keeps its space in the layout, unlike Collapsed.
        /// </summary>
        private void CmbView_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            if (View.TipoView == TipoViewConsultaSQL.Grid && ConsultaSQLLayoutUtil.ShowChart(View.Layout))
            {
                chkShowChart.IsChecked = true;
                chkShowChart.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                chkShowChart.IsChecked = false;
                chkShowChart.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property, but only when a handler is subscribed.
        /// </summary>
        private void NotifyPropertyChanged(String str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        } 
        #endregion
    }
}
