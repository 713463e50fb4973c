/*
 * Fills a CommonFacade with a small sample set of entities and report rows for the gadgets to
 * read. Currencies and branch groups are added first, then companies whose branches point at those
 * groups, then report rows. The report rows refer back to companies and branches by their names as
 * text, so those names must stay in step. The amounts are chosen to agree with each other: branch
 * totals, management-unit totals and per-employee totals reconcile as traced below.
 */
using System;
using System.Data;
using System.Linq;
using MileLio.Common.BL;
using MileLio.Entities;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Gadgets.Ejemplo
{
    /// <summary>
    /// A little data of the example's own for the facades to answer from.
    /// </summary>
    public static class DatosEjemplo
    {
        public static void Cargar(CommonFacade datos)
        {
            // Each company below takes one of these currencies: the southern company reports in
            // pesos and the northern one in dollars.
            Moneda pesos = new Moneda { Codigo = "UYU", Simbolo = "$" };
            Moneda dolares = new Moneda { Codigo = "USD", Simbolo = "US$" };
            datos.Monedas.AddRange(new[] { pesos, dolares });

            GrupoSucursales montevideo = new GrupoSucursales { ID = 1, Nombre = "Montevideo" };
            GrupoSucursales interior = new GrupoSucursales { ID = 2, Nombre = "Interior" };
            datos.GruposSucursales.AddRange(new[] { montevideo, interior });

            // Branch IDs 1 to 4 are unique across both companies, and NuevaSucursal puts each
            // branch in exactly one group.
            Empresa sur = new Empresa { ID = 1, Nombre = "Tiendas del Sur", Moneda = pesos };
            Empresa norte = new Empresa { ID = 2, Nombre = "Tiendas del Norte", Moneda = dolares };
            sur.Sucursales.Add(NuevaSucursal(1, "Centro", montevideo));
            sur.Sucursales.Add(NuevaSucursal(2, "Pocitos", montevideo));
            norte.Sucursales.Add(NuevaSucursal(3, "Salto", interior));
            norte.Sucursales.Add(NuevaSucursal(4, "Rivera", interior));
            datos.Empresas.AddRange(new[] { sur, norte });
            datos.Usuarios.Add(new Usuario { ID = 1, Nombre = "Administrador" });

            // EmpresaNombre reuses the company's Nombre, but SucursalNombre repeats the branch
            // name as a literal, so renaming a branch above means changing it here too. The
            // southern company's rows sum to 152300 + 98750 = 251050, which equals the
            // management-unit total further down (180400 + 70650).
            datos.ResumenVentas.Add(new RptResumenVentas { EmpresaNombre = sur.Nombre, SucursalNombre = "Centro", Importe = 152300m, Unidades = 410 });
            datos.ResumenVentas.Add(new RptResumenVentas { EmpresaNombre = sur.Nombre, SucursalNombre = "Pocitos", Importe = 98750m, Unidades = 265 });
            datos.ResumenVentas.Add(new RptResumenVentas { EmpresaNombre = norte.Nombre, SucursalNombre = "Salto", Importe = 4100m, Unidades = 120 });
            datos.ResumenVentas.Add(new RptResumenVentas { EmpresaNombre = norte.Nombre, SucursalNombre = "Rivera", Importe = 3650m, Unidades = 98 });

            // These rows add up to the Centro row: 61200 + 54800 + 36300 = 152300 and 170 + 142 +
            // 98 = 410 units.
            datos.VentasEmpleados.Add(new RptVentasEmpleado { NombreApellidoEmpleado = "Ana Pérez", VentaMonto = 61200m, VentaUnidades = 170 });
            datos.VentasEmpleados.Add(new RptVentasEmpleado { NombreApellidoEmpleado = "Luis Gómez", VentaMonto = 54800m, VentaUnidades = 142 });
            datos.VentasEmpleados.Add(new RptVentasEmpleado { NombreApellidoEmpleado = "Marta Silva", VentaMonto = 36300m, VentaUnidades = 98 });

            // The tree has two levels: top units 1 and 2 each have two leaf units, and the leaves
            // get an empty child list from the params array.
            UnidadGestion vestimenta = NuevaUnidad(1, "Vestimenta", NuevaUnidad(11, "Camisas"), NuevaUnidad(12, "Pantalones"));
            UnidadGestion calzado = NuevaUnidad(2, "Calzado", NuevaUnidad(21, "Zapatos"), NuevaUnidad(22, "Sandalias"));
            datos.UnidadesGestion.AddRange(new[] { vestimenta, calzado });
            // Key -1 holds the top-level breakdown, and keys 1 and 2 match the top units'
            // IDUnidadGestion. Each parent row equals the sum of its children, e.g. 96100 + 84300
            // = 180400 and 310 + 210 = 520. Leaf IDs 11, 12, 21 and 22 get no entry.
            datos.VentasPorUnidadGestion.Add(-1, new[] { NuevaVenta("Vestimenta", 180400m, 520), NuevaVenta("Calzado", 70650m, 155) }.ToList());
            datos.VentasPorUnidadGestion.Add(1, new[] { NuevaVenta("Camisas", 96100m, 310), NuevaVenta("Pantalones", 84300m, 210) }.ToList());
            datos.VentasPorUnidadGestion.Add(2, new[] { NuevaVenta("Zapatos", 51200m, 98), NuevaVenta("Sandalias", 19450m, 57) }.ToList());

            // Every branch of both companies gets one current objective and two in the full list.
            // That gives 4 entries in ObjetivosActuales and 8 in Objetivos, and the "Diciembre"
            // entry is the same in both lists.
            foreach (Empresa empresa in datos.Empresas)
            {
                foreach (Sucursal sucursal in empresa.Sucursales)
                {
                    datos.ObjetivosActuales.Add(NuevoObjetivo("Diciembre", sucursal.Nombre, 180000m, 500m, 155000m, 420m));
                    datos.Objetivos.Add(NuevoObjetivo("Navidad", sucursal.Nombre, 60000m, 160m, 41000m, 120m));
                    datos.Objetivos.Add(NuevoObjetivo("Diciembre", sucursal.Nombre, 180000m, 500m, 155000m, 420m));
                }
            }

            // The views' IDConsultaSQL and the key under which the result table is stored both
            // equal consulta.ID, 1, which ties them to this query.
            ConsultaSQL consulta = new ConsultaSQL { ID = 1, Nombre = "Ventas del día", Descripcion = "Ventas de hoy de una sucursal" };
            consulta.Views.Add(new ConsultaSQLView { ID = 1, IDConsultaSQL = 1, Nombre = "Grilla", TipoView = TipoViewConsultaSQL.Grid });
            consulta.Views.Add(new ConsultaSQLView { ID = 2, IDConsultaSQL = 1, Nombre = "Tabla dinámica", TipoView = TipoViewConsultaSQL.Pivot });
            // The only parameter picks a branch entity and may be left empty.
            consulta.Parametros.Add(new ConsultaSQLParam { Nombre = "Sucursal", Tipo = TipoParametroConsultaSQL.Entidad, Entidad = "Sucursal", IsNulleable = true });
            datos.ConsultasSQL.Add(consulta);
            DataTable resultado = new DataTable();
            resultado.Columns.Add("Sucursal", typeof(string));
            resultado.Columns.Add("Fecha", typeof(DateTime));
            resultado.Columns.Add("Importe", typeof(decimal));
            // Rows.Add takes values by position, in the column order just defined. The times are
            // today at 10:00, 11:30 and 12:00, and Centro's two rows total 2080.
            resultado.Rows.Add("Centro", DateTime.Today.AddHours(10), 1250m);
            resultado.Rows.Add("Centro", DateTime.Today.AddHours(11.5), 830m);
            resultado.Rows.Add("Pocitos", DateTime.Today.AddHours(12), 2140m);
            datos.ResultadosConsultas.Add(consulta.ID, resultado);
        }

        private static Sucursal NuevaSucursal(long id, string nombre, GrupoSucursales grupo)
        {
            Sucursal sucursal = new Sucursal { ID = id, Nombre = nombre };
            sucursal.GruposSucursales.Add(grupo);
            return sucursal;
        }

        private static UnidadGestion NuevaUnidad(long id, string nombre, params UnidadGestion[] subUnidades)
        {
            UnidadGestion unidad = new UnidadGestion { IDUnidadGestion = id, Nombre = nombre };
            unidad.SubUnidadesGestion.AddRange(subUnidades);
            return unidad;
        }

        /// <summary>
        /// Unidades is a double here, while the amount stays a decimal.
        /// </summary>
        private static RptVentasPorAtributo NuevaVenta(string nombre, decimal importe, double unidades)
        {
            return new RptVentasPorAtributo { NombreValor = nombre, Importe = importe, Unidades = unidades };
        }

        /// <summary>
        /// Daily figures divide the period figures by fixed counts: targets by 30 and actual sales
        /// by 14. For the Diciembre call, 180000 / 30 = 6000 and 500 / 30 ≈ 16.67 per day, while
        /// 155000 / 14 ≈ 11071.43 and 420 / 14 = 30.
        /// </summary>
        private static RptObjetivoSucursal NuevoObjetivo(string codigo, string sucursal, decimal objetivoMonto, decimal objetivoUnidades, decimal ventasMonto, decimal ventasUnidades)
        {
            return new RptObjetivoSucursal
            {
                Codigo = codigo,
                Sucursal = sucursal,
                Dato1 = 1,
                ObjetivoPeriodoMonto = objetivoMonto,
                ObjetivoPeriodoUnidades = objetivoUnidades,
                ObjetivoDiaMonto = objetivoMonto / 30,
                ObjetivoDiaUnidades = objetivoUnidades / 30,
                ValorPeriodoMonto = ventasMonto,
                ValorPeriodoUnidades = ventasUnidades,
                ValorDiaMonto = ventasMonto / 14,
                ValorDiaUnidades = ventasUnidades / 14
            };
        }
    }
}
