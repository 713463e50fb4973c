using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using MileLio.Common.BL;
using MileLio.Commons.UI.Interfaces;
using MileLio.Entities;

namespace MileLio.Gadgets.Ejemplo
{
    /// <summary>
    /// The host's part: creates each gadget for the company, branch, POS and user that are logged
    /// in, gets its control and shows it.
    /// </summary>
    public partial class MainWindow : Window, IGadgetWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            DatosEjemplo.Cargar(CommonFacade.Current);

            Empresa empresa = CommonFacade.Current.Empresas[0];
            Sucursal sucursal = empresa.Sucursales[0];
            POS pos = new POS { ID = 1, Nombre = "Caja 1" };
            Usuario usuario = CommonFacade.Current.Usuarios[0];
            GadgetBase[] gadgets =
            {
                new BCU(empresa, sucursal, pos, usuario, true),
                new ConsultaSQLViewer(empresa, sucursal, pos, usuario, true),
                new Favoritos(empresa, sucursal, pos, usuario, true),
                new ObjetivosSucursal(empresa, sucursal, pos, usuario, true),
                new ObjetivosSucursal2(empresa, sucursal, pos, usuario, true),
                new RessReader(empresa, sucursal, pos, usuario, true),
                new VentasPorEmpleado(empresa, sucursal, pos, usuario, true),
                new VentasPorSucursal(empresa, sucursal, pos, usuario, true),
                new VentasPorUnidadGestion(empresa, sucursal, pos, usuario, true)
            };
            foreach (GadgetBase gadget in gadgets)
            {
                UserControl control = gadget.GetGadgetControl(new GadgetUsuario { ID = gadget.GadgetID });
                PanelGadgets.Children.Add(new GroupBox { Header = gadget.GadgetName, Width = 380, Height = 320, Margin = new Thickness(4), Content = control });
            }
        }

        public BarManager PrincipalBarManager
        {
            get { return BarManagerPrincipal; }
        }
    }
}
