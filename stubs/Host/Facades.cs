// Stand-in for the host program's business facades. The host's data access can't be had, so they
// answer from the lists and query results that the host program puts into a CommonFacade.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MileLio.Commons.UI.Busquedas;
using MileLio.Entities;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Common.BL
{
    /// <summary>
    /// The data that the facades answer from; the host program fills Current.
    /// </summary>
    public class CommonFacade
    {
        public static CommonFacade Current { get; } = new CommonFacade();

        public List<Empresa> Empresas { get; } = new List<Empresa>();
        public List<GrupoSucursales> GruposSucursales { get; } = new List<GrupoSucursales>();
        public List<Moneda> Monedas { get; } = new List<Moneda>();
        public List<Usuario> Usuarios { get; } = new List<Usuario>();
        public List<Cliente> Clientes { get; } = new List<Cliente>();
        public List<ProductoEmpresa> Productos { get; } = new List<ProductoEmpresa>();
        public List<Temporada> Temporadas { get; } = new List<Temporada>();
        public List<ListaPrecio> ListasPrecios { get; } = new List<ListaPrecio>();
        public List<UnidadGestion> UnidadesGestion { get; } = new List<UnidadGestion>();
        public List<ConsultaSQL> ConsultasSQL { get; } = new List<ConsultaSQL>();
        /// <summary>
        /// What each query returns, by the query's ID.
        /// </summary>
        public Dictionary<long, DataTable> ResultadosConsultas { get; } = new Dictionary<long, DataTable>();
        public List<RptResumenVentas> ResumenVentas { get; } = new List<RptResumenVentas>();
        public List<RptVentasEmpleado> VentasEmpleados { get; } = new List<RptVentasEmpleado>();
        /// <summary>
        /// The sales of each management unit's sub-units, by the unit's ID.
        /// </summary>
        public Dictionary<long, List<RptVentasPorAtributo>> VentasPorUnidadGestion { get; } = new Dictionary<long, List<RptVentasPorAtributo>>();
        /// <summary>
        /// The targets in force now, one or more for each branch.
        /// </summary>
        public List<RptObjetivoSucursal> ObjetivosActuales { get; } = new List<RptObjetivoSucursal>();
        /// <summary>
        /// The named targets (by Codigo) of every branch.
        /// </summary>
        public List<RptObjetivoSucursal> Objetivos { get; } = new List<RptObjetivoSucursal>();

        /// <summary>
        /// Every entity of that type that a parameter can select, the companies' branches among them.
        /// </summary>
        public List<T> GetAll<T>()
        {
            IEnumerable[] listas = { Empresas.SelectMany(x => x.Sucursales), Usuarios, Clientes, Productos, Temporadas, ListasPrecios };
            return listas.SelectMany(x => x.OfType<T>()).ToList();
        }
    }

    /// <summary>
    /// The facade of a gadget, bound to the company and branch that the gadget was created for.
    /// </summary>
    public class GadgetCommonFacade
    {
        public GadgetCommonFacade(CommonFacade facade, Empresa empresa, Sucursal sucursal)
        {
            Facade = facade;
            Empresa = empresa;
            Sucursal = sucursal;
        }

        public CommonFacade Facade { get; private set; }
        public Empresa Empresa { get; private set; }
        public Sucursal Sucursal { get; private set; }

        public List<Empresa> GetEmpresas()
        {
            return Facade.Empresas;
        }

        public List<GrupoSucursales> GetGruposSucursales()
        {
            return Facade.GruposSucursales;
        }

        public List<Moneda> GetAllMonedas()
        {
            return Facade.Monedas;
        }

        public List<string> GetNombresObjetivos()
        {
            return Facade.Objetivos.Select(x => x.Codigo).Distinct().ToList();
        }

        public List<RptVentasEmpleado> GetVentasEmpleados(DateTime desde)
        {
            return Facade.VentasEmpleados;
        }

        public List<ConsultaSQL> GetAllConsultasSQL()
        {
            return Facade.ConsultasSQL;
        }

        public ConsultaSQL GetConsultaSQL(long id)
        {
            return Facade.ConsultasSQL.FirstOrDefault(x => x.ID == id);
        }

        /// <summary>
        /// The query's result, or null where the host gave none.
        /// </summary>
        public DataTable ExecuteConsulta(ConsultaSQL consulta, List<ConsultaSQLParamInstance> parametros)
        {
            DataTable resultado;
            return Facade.ResultadosConsultas.TryGetValue(consulta.ID, out resultado) ? resultado : null;
        }

        public SucursalSelection GetSucursalByID(EntityID<Sucursal> id)
        {
            return GetSelection<Sucursal, SucursalSelection>(id.ID);
        }

        public UsuarioSelection GetUsuarioByID(EntityID<Usuario> id)
        {
            return GetSelection<Usuario, UsuarioSelection>(id.ID);
        }

        public ClienteSelection GetClienteByID(EntityID<Cliente> id)
        {
            return GetSelection<Cliente, ClienteSelection>(id.ID);
        }

        public ProductoEmpresaSelection GetProductoByID(EntityID<Producto> id)
        {
            return GetSelection<Producto, ProductoEmpresaSelection>(id.ID);
        }

        public TemporadaSelection GetTemporadaByID(EntityID<Temporada> id)
        {
            return GetSelection<Temporada, TemporadaSelection>(id.ID);
        }

        public ListaPrecioSelection GetListaPreciosByID(long id)
        {
            return GetSelection<ListaPrecio, ListaPrecioSelection>(id);
        }

        /// <summary>
        /// The entity of that ID as the selection popup gives it, or null where there is none.
        /// </summary>
        private TSelection GetSelection<TEntity, TSelection>(long id) where TEntity : Entidad where TSelection : EntitySelectionData, new()
        {
            TEntity entidad = Facade.GetAll<TEntity>().FirstOrDefault(x => x.ID == id);
            return entidad == null ? null : EntitySelectionData.Create<TSelection>(entidad);
        }
    }
}

namespace MileLio.Server.BL
{
    using MileLio.Common.BL;

    /// <summary>
    /// The facade of a gadget that reports on every branch of the head office.
    /// </summary>
    public class GadgetServerFacade : GadgetCommonFacade
    {
        public GadgetServerFacade(CommonFacade facade, Empresa empresa, Sucursal sucursal) : base(facade, empresa, sucursal)
        {
        }

        public List<UnidadGestion> GetFirstLevelUnidadesGestion()
        {
            return Facade.UnidadesGestion;
        }

        /// <summary>
        /// The sales of each branch, of the facade's company only where it is bound to one.
        /// </summary>
        public List<RptResumenVentas> GetResumenVentas(DateTime desde, DateTime? hasta, bool porSucursal)
        {
            return Facade.ResumenVentas.Where(x => Empresa == null || x.EmpresaNombre == Empresa.Nombre).ToList();
        }

        public List<RptVentasPorAtributo> GetResumenVentasPorUnidadGestion(DateTime desde, EntityID<UnidadGestion> unidadGestion, Moneda moneda)
        {
            List<RptVentasPorAtributo> ventas;
            return Facade.VentasPorUnidadGestion.TryGetValue(unidadGestion.ID, out ventas) ? ventas : new List<RptVentasPorAtributo>();
        }

        /// <summary>
        /// The target of that name for each of the given branches.
        /// </summary>
        public List<RptObjetivoSucursal> GetObjetivosSucursales(string objetivo, string anio, EntityID<Sucursal>[] sucursales, bool dia)
        {
            List<string> nombres = Facade.GetAll<Sucursal>().Where(x => sucursales.Contains(x.GetEntityID())).Select(x => x.Nombre).ToList();
            return Facade.Objetivos.Where(x => x.Codigo == objetivo && nombres.Contains(x.Sucursal)).ToList();
        }
    }
}

namespace MileLio.Branch.BL
{
    using MileLio.Common.BL;

    /// <summary>
    /// The facade of a gadget that reports on its own branch.
    /// </summary>
    public class GadgetBranchFacade : GadgetCommonFacade
    {
        public GadgetBranchFacade(CommonFacade facade, Empresa empresa, Sucursal sucursal) : base(facade, empresa, sucursal)
        {
        }

        /// <summary>
        /// The targets in force for the facade's branch, or for every branch where it is bound to none.
        /// </summary>
        public List<RptObjetivoSucursal> GetObjetivosActualesSucursal(bool soloVigentes)
        {
            return Facade.ObjetivosActuales.Where(x => Sucursal == null || x.Sucursal == Sucursal.Nombre).ToList();
        }
    }
}
