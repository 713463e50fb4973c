// Stand-in for the host program's selection data: what an entity parameter's editor holds, whether
// the facade looked the entity up or the selection popup picked it.
using MileLio.Entities;

namespace MileLio.Commons.UI.Busquedas
{
    public class EntitySelectionData
    {
        public long ID { get; set; }
        public string Nombre { get; set; }

        public static TSelection Create<TSelection>(Entidad entidad) where TSelection : EntitySelectionData, new()
        {
            return new TSelection { ID = entidad.ID, Nombre = entidad.Nombre };
        }

        public override string ToString()
        {
            return Nombre;
        }
    }

    public class SucursalSelection : EntitySelectionData
    {
    }

    public class UsuarioSelection : EntitySelectionData
    {
    }

    public class ClienteSelection : EntitySelectionData
    {
    }

    public class ProductoEmpresaSelection : EntitySelectionData
    {
    }

    public class TemporadaSelection : EntitySelectionData
    {
    }

    public class ListaPrecioSelection : EntitySelectionData
    {
    }
}
