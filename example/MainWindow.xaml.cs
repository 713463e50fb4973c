/*
 * Shows every gadget side by side, each bound to the same company, branch, POS and user taken from
 * the sample data. For each gadget the window asks for its control and wraps it in a titled box
 * with a top row of buttons. It then adds the box to its panel. The settings button runs the
 * gadget's edit, save and apply steps in that order. The window also implements IGadgetWindow by
 * handing out its bar manager.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using MileLio.Common.BL;
using MileLio.Commons.UI.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Entities;

namespace MileLio.Gadgets.Ejemplo
{
    /// <summary>
    /// The host's part: creates each gadget for the company, branch, POS and user that are logged
    /// in, gets its control and shows it, with a button for its settings and one for its refresh
    /// where the gadget offers them.
    /// </summary>
    public partial class MainWindow : Window, IGadgetWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            // The sample data must be loaded before the next lines, which read the first company,
            // its first branch and the first user from what Cargar just added. That is the Centro
            // branch of the southern company, whose figures the employee rows reconcile with.
            DatosEjemplo.Cargar(CommonFacade.Current);

            Empresa empresa = CommonFacade.Current.Empresas[0];
            Sucursal sucursal = empresa.Sucursales[0];
            POS pos = new POS { ID = 1, Nombre = "Caja 1" };
            Usuario usuario = CommonFacade.Current.Usuarios[0];
            // Every gadget receives the same four context values and the same true flag.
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
                // The GadgetUsuario passed in carries only the gadget's own GadgetID.
                UserControl control = gadget.GetGadgetControl(new GadgetUsuario { ID = gadget.GadgetID });
                StackPanel botones = new StackPanel { Orientation = Orientation.Horizontal };
                if (gadget.HasGadgetSettings)
                {
                    Button configurar = new Button { Content = "Configurar", Margin = new Thickness(0, 0, 4, 4) };
                    // Each loop iteration captures its own gadget, so each button acts on the
                    // gadget in its own box.
                    configurar.Click += (sender, e) => Configurar(gadget);
                    botones.Children.Add(configurar);
                }
                if (gadget.AllowRefresh)
                {
                    Button actualizar = new Button { Content = "Actualizar", Margin = new Thickness(0, 0, 4, 4) };
                    actualizar.Click += (sender, e) => gadget.RefreshGadget();
                    botones.Children.Add(actualizar);
                }
                // The buttons dock to the top, and the control, added last, fills the rest of the
                // panel.
                DockPanel.SetDock(botones, Dock.Top);
                DockPanel panel = new DockPanel { Children = { botones, control } };
                PanelGadgets.Children.Add(new GroupBox { Header = gadget.GadgetName, Width = 380, Height = 320, Margin = new Thickness(4), Content = panel });
            }
        }

        /// <summary>
        /// Opens the gadget's settings dialog; what was accepted is saved and applied to its control.
        /// </summary>
        private void Configurar(GadgetBase gadget)
        {
            // The wait helper is passed to the settings dialog and disposed when this block ends,
            // whether the edit was accepted or not. Nothing is saved or applied when
            // EditGadgetSettings returns false.
            using (WaitCursorHelper wait = new WaitCursorHelper(this))
            {
                if (gadget.EditGadgetSettings(wait))
                {
                    gadget.SaveGadgetSettings();
                    gadget.SetControlSettings();
                }
            }
        }

        /// <summary>
        /// Gadgets reach the host's bar manager through IGadgetWindow, and this returns the
        /// window's BarManagerPrincipal.
        /// </summary>
        public BarManager PrincipalBarManager
        {
            get { return BarManagerPrincipal; }
        }
    }
}
