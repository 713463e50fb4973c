// Stand-in for the host program's entities: the fields that the gadgets read, and no more.
using System.Collections.Generic;

namespace MileLio.Entities
{
    /// <summary>
    /// An ID that compares by value, typed by the entity it names.
    /// </summary>
    public struct EntityID<T>
    {
        public EntityID(long id)
        {
            ID = id;
        }

        public long ID { get; private set; }
    }

    public class Entidad
    {
        public long ID { get; set; }
        public string Nombre { get; set; }
    }

    public class Moneda
    {
        public string Codigo { get; set; }
        public string Simbolo { get; set; }
    }

    public class Empresa : Entidad
    {
        public Moneda Moneda { get; set; }
        public List<Sucursal> Sucursales { get; } = new List<Sucursal>();
    }

    public class GrupoSucursales : Entidad
    {
    }

    public class Sucursal : Entidad
    {
        public List<GrupoSucursales> GruposSucursales { get; } = new List<GrupoSucursales>();

        public EntityID<Sucursal> GetEntityID()
        {
            return new EntityID<Sucursal>(ID);
        }
    }

    public class POS : Entidad
    {
    }

    public class Usuario : Entidad
    {
    }

    public class GadgetUsuario : Entidad
    {
    }

    public class Cliente : Entidad
    {
    }

    public class Producto : Entidad
    {
    }

    public class ProductoEmpresa : Producto
    {
    }

    public class Temporada : Entidad
    {
    }

    public class ListaPrecio : Entidad
    {
    }

    public class UnidadGestion
    {
        public long IDUnidadGestion { get; set; }
        public long ID { get { return IDUnidadGestion; } }
        public string Nombre { get; set; }
        public List<UnidadGestion> SubUnidadesGestion { get; } = new List<UnidadGestion>();

        public EntityID<UnidadGestion> GetEntityID()
        {
            return new EntityID<UnidadGestion>(IDUnidadGestion);
        }
    }

    public enum TipoViewConsultaSQL { Grid, Pivot }

    public enum TipoParametroConsultaSQL { String, Int, Long, Decimal, Logico, Fecha, FechaHasta, Entidad }

    public enum EntidadParametroConsultaSQL { Sucursal, Usuario, Cliente, Producto, Temporada, ListaPreciosVenta }

    public class ConsultaSQLParam
    {
        public string Nombre { get; set; }
        public TipoParametroConsultaSQL Tipo { get; set; }
        /// <summary>
        /// For an entity, the name of an EntidadParametroConsultaSQL member.
        /// </summary>
        public string Entidad { get; set; }
        public string ValorDefecto { get; set; }
        public bool IsNulleable { get; set; }
    }

    public class ConsultaSQLParamInstance
    {
        public ConsultaSQLParam Parameter { get; set; }
        public object Value { get; set; }
    }

    public class ConsultaSQLView : Entidad
    {
        public long IDConsultaSQL { get; set; }
        public TipoViewConsultaSQL TipoView { get; set; }
        public string Layout { get; set; }
    }

    public class ConsultaSQL : Entidad
    {
        public string Descripcion { get; set; }
        public List<ConsultaSQLView> Views { get; } = new List<ConsultaSQLView>();
        public List<ConsultaSQLParam> Parametros { get; } = new List<ConsultaSQLParam>();
    }
}
