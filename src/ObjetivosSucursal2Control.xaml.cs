/*
 * Draws the branch-objectives chart as two bar series, sales and objective, with one point per
 * branch. Settings arrive through the Set* methods followed by SettingsSetted. RefreshData turns
 * the chosen company and branch-group names into branch IDs and queries the objectives for the
 * current year. RefreshUI then rebuilds both series from that list. Each point carries its source
 * record in Tag, which the mouse handler reads back for the tooltip, and ShowMonto and ShowPeriodo
 * decide which figure every point and tooltip shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Charts;
using MileLio.Commons.Utils;
using MileLio.Entities;
using MileLio.Gadgets.Properties;
using MileLio.Server.BL;
using MileLio.Server.BL.Model.ReportsDTO;

namespace MileLio.Gadgets
{
	public partial class ObjetivosSucursal2Control
	{
		private GadgetServerFacade GadgetFacade;
		private string _SelectedObjetivo;
		private string _GruposSucursales;
		private string _Empresas;
		/// <summary>
		/// Last list received by RefreshUI.
		/// </summary>
		private List<RptObjetivoSucursal> Objetivos;
		private bool ShowMonto;
		private bool ShowPeriodo;
		/// <summary>
		/// Setting this also rewrites the title label once the XAML element exists.
		/// </summary>
		public string SelectedObjetivo { get { return _SelectedObjetivo; } set { _SelectedObjetivo = value; if (TitleObjetivo != null) TitleObjetivo.Content = $"{Labels.ObjetivosSucursal2_GadgetName} - {_SelectedObjetivo}"; } }
		/// <summary>
		/// This property and Empresas both write the same label as "Empresas - Grupos", so
		/// whichever is set last shows both current values.
		/// </summary>
		public string GruposSucursales { get { return _GruposSucursales; } set { _GruposSucursales = value; if (TitleSucursales != null) TitleSucursales.Content = $"{Empresas} - {GruposSucursales}"; } }
		public string Empresas { get { return _Empresas; } set { _Empresas = value; if (TitleSucursales != null) TitleSucursales.Content = $"{Empresas} - {GruposSucursales}"; } }

		public ObjetivosSucursal2Control(ObjetivosSucursal2 gadget, GadgetServerFacade facade, GadgetUsuario gadgetUsuario)
			: base(gadget)
		{
			GadgetFacade = facade;
			InitializeComponent();
			// Bars are narrowed to 0.3 only when the facade has a Sucursal.
			if (GadgetFacade.Sucursal != null)
			{
				this.SeriesObjetivo.BarWidth = 0.3;
				this.SeriesVentas.BarWidth = 0.3;
			}
			// Makes XAML bindings resolve against this control's own properties.
			DataContext = this;
			UpdateTimerInterval(gadget.GetSetting(ObjetivosSucursal2Settings.SETTING_TIMER_INTERVAL));
		}

		private void Chart_MouseMove(object sender, MouseEventArgs e)
		{
			ChartHitInfo hitInfo = chart.CalcHitInfo(e.GetPosition(this.chart));
			// A tooltip appears only over a point whose Tag holds an RptObjetivoSucursal, as
			// placed by RefreshUI.
			if (hitInfo != null && hitInfo.SeriesPoint != null && hitInfo.SeriesPoint.Tag is RptObjetivoSucursal)
			{
				RptObjetivoSucursal rpt = hitInfo.SeriesPoint.Tag as RptObjetivoSucursal;
				decimal valor = rpt.GetValor(ShowMonto, ShowPeriodo);
				decimal objetivo = rpt.GetObjetivo(ShowMonto, ShowPeriodo);
				// The last argument is the remaining gap: an objective of 1000 and sales of 750
				// give 250, and it turns negative once sales pass the objective.
				this.ttContent.Text = StringUtils.FormatString(Labels.ObjetivosSucursal2_Tooltip, rpt.Sucursal, objetivo, valor, objetivo - valor);
				pointTooltip.Placement = PlacementMode.Mouse;
				pointTooltip.IsOpen = true;
				this.Cursor = Cursors.Hand;
			}
			else
			{
				// Any area that is not a tagged point hides the tooltip and restores the arrow
				// cursor.
				this.pointTooltip.IsOpen = false;
				this.Cursor = Cursors.Arrow;
			}
		}
		private void Chart_MouseLeave(object sender, MouseEventArgs e)
		{
			pointTooltip.IsOpen = false;
		}

		public override void SettingsSetted()
		{
			base.SettingsSetted();
			// Chooses the title from ShowMonto, so SetShowMonto must run first; in monto mode
			// RefreshUI later appends the IVA text.
			if (ShowMonto)
				AxisYTitle.Content = Labels.ObjetivosSucursal2_EjeY_Monto;
			else
				AxisYTitle.Content = Labels.ObjetivosSucursal2_EjeY_Unidades;
		}
		public void SetShowMonto(bool value)
		{
			ShowMonto = value;
		}
		public void SetShowPeriodo(bool value)
		{
			ShowPeriodo = value;
		}
		public void SetObjetivo(string obj)
		{
			SelectedObjetivo = obj;
		}
		public void SetGruposSucursales(string grupos)
		{
			GruposSucursales = grupos;
		}
		public void SetEmpresas(string empresas)
		{
			// When the facade is tied to a company, that company's name replaces the saved value,
			// so both the title and the RefreshData filter follow it.
			if (GadgetFacade.Empresa != null)
				empresas = GadgetFacade.Empresa.Nombre;
			Empresas = empresas;
		}

		public object RefreshData()
		{
			// Returns an empty list without querying when no groups or no company text is set;
			// Any() is true for any non-empty string.
			if (this.GruposSucursales == null || this.Empresas == null || !this.Empresas.Any())
				return new List<RptObjetivoSucursal>();

			/********** Empresa  **********/
			List<Empresa> FilteredEmpresas = new List<Empresa>();
			List<Empresa> empresas = GadgetFacade.GetEmpresas();
			if (GadgetFacade.Empresa == null)
			{
				// Names are comma-separated and compared exactly against Nombre; names with no
				// match are skipped.
				foreach (string empresa in this.Empresas.Split(','))
				{
					Empresa empr = empresas.Where(x => x.Nombre == empresa).FirstOrDefault();
					if (empr != null)
						FilteredEmpresas.Add(empr);
				}
			}
			else
			{
				// With a fixed company, only that company is used, looked up by ID in the full
				// list.
				FilteredEmpresas.Add(empresas.First(x => x.ID == GadgetFacade.Empresa.ID));
			}


			/****************** Grupos de Sucursales ********************/
			List<GrupoSucursales> gruposSelec = new List<GrupoSucursales>();
			List<GrupoSucursales> grupos = GadgetFacade.GetGruposSucursales();
			// Group names follow the same rule: comma-separated, exact match, and unknown names
			// are dropped.
			foreach (var gs in this.GruposSucursales.Split(','))
			{
				var seleccionado = grupos.Where(x => x.Nombre == gs).FirstOrDefault();
				if (seleccionado != null)
					gruposSelec.Add(seleccionado);
			}

			List<EntityID<Sucursal>> sucursales = new List<EntityID<Sucursal>>();
			// Each branch of the chosen companies is added once if any of its groups is selected;
			// after adding it, break stops scanning that branch's remaining groups.
			foreach (Empresa empresa in FilteredEmpresas)
				foreach (Sucursal sucursal in empresa.Sucursales)
					foreach (GrupoSucursales gs in sucursal.GruposSucursales)
						if (gruposSelec.Contains(gs))
							if (!sucursales.Contains(sucursal.GetEntityID()))
							{
								sucursales.Add(sucursal.GetEntityID());
								break;
							}

			// Queries the current calendar year as text and passes the inverse of ShowPeriodo as
			// the last argument.
			return GadgetFacade.GetObjetivosSucursales(SelectedObjetivo, DateTime.Now.Year.ToString(), sucursales.ToArray(), !ShowPeriodo);
		}
		/// <summary>
		/// Null or 1 maps to "IVA Inc" and any other value to "Sin IVA", so 0 gives "Sin IVA".
		/// </summary>
		private string ConvertIvaIncBoolToString(double? iva) { return (iva == null || iva == 1) ? "IVA Inc" : "Sin IVA"; }
		public void RefreshUI(object data)
		{
			Objetivos = data as List<RptObjetivoSucursal>;
			// Only the first record's Dato1 decides; an empty list yields null and therefore "IVA
			// Inc".
			string iva = ConvertIvaIncBoolToString(Objetivos.FirstOrDefault()?.Dato1);
			if (ShowMonto)
				AxisYTitle.Content = $"{Labels.ObjetivosSucursal2_EjeY_Monto} {iva}";

			// Both series are cleared first so repeated refreshes replace points instead of adding
			// to them.
			SeriesVentas.Points.Clear();
			SeriesObjetivo.Points.Clear();
			foreach (var Objetivo in Objetivos)
			{
				// Tag keeps the record so Chart_MouseMove can recompute values and the gap for the
				// tooltip.
				SeriesVentas.Points.Add(new SeriesPoint(Objetivo.Sucursal, (double)Objetivo.GetValor(ShowMonto, ShowPeriodo)) { Tag = Objetivo });
				SeriesObjetivo.Points.Add(new SeriesPoint(Objetivo.Sucursal, (double)Objetivo.GetObjetivo(ShowMonto, ShowPeriodo)) { Tag = Objetivo });
			}
		}
	}
}
