// Stand-in for the host program's report rows: the fields that the gadgets and the example read.
namespace MileLio.Server.BL.Model.ReportsDTO
{
    public class RptResumenVentas
    {
        public string EmpresaNombre { get; set; }
        public string SucursalNombre { get; set; }
        public decimal Importe { get; set; }
        public long Unidades { get; set; }
    }

    public class RptVentasEmpleado
    {
        public string NombreApellidoEmpleado { get; set; }
        public decimal VentaMonto { get; set; }
        public long VentaUnidades { get; set; }
    }

    public class RptVentasPorAtributo
    {
        public string NombreValor { get; set; }
        public decimal Importe { get; set; }
        public double Unidades { get; set; }
    }

    /// <summary>
    /// A branch's target and sales, for the whole period and for the day, in amount and in units.
    /// </summary>
    public class RptObjetivoSucursal
    {
        public string Codigo { get; set; }
        public string Sucursal { get; set; }
        /// <summary>
        /// The tax factor of the amounts: 1 or none when they include IVA.
        /// </summary>
        public double? Dato1 { get; set; }
        public decimal ObjetivoPeriodoMonto { get; set; }
        public decimal ObjetivoDiaMonto { get; set; }
        public decimal ObjetivoPeriodoUnidades { get; set; }
        public decimal ObjetivoDiaUnidades { get; set; }
        public decimal ValorPeriodoMonto { get; set; }
        public decimal ValorDiaMonto { get; set; }
        public decimal ValorPeriodoUnidades { get; set; }
        public decimal ValorDiaUnidades { get; set; }

        public decimal GetValor(bool monto, bool periodo)
        {
            if (monto) return periodo ? ValorPeriodoMonto : ValorDiaMonto;
            return periodo ? ValorPeriodoUnidades : ValorDiaUnidades;
        }

        public decimal GetObjetivo(bool monto, bool periodo)
        {
            if (monto) return periodo ? ObjetivoPeriodoMonto : ObjetivoDiaMonto;
            return periodo ? ObjetivoPeriodoUnidades : ObjetivoDiaUnidades;
        }
    }
}
