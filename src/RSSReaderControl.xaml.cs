/*
 * Shows an RSS feed backed by an XmlDataProvider resource named rssData, reloaded on demand by
 * Refresh, and opens feed links outside the application.
 */
using System;
using System.Windows;
using System.Windows.Navigation;

namespace MileLio.Gadgets
{
	public partial class RSSReaderControl
	{
		public System.Drawing.Bitmap RssImage { get; set; }
		public RSSReaderControl()
		{
			RssImage = Properties.Resources.RSS;
			InitializeComponent();
		}
		public void Refresh()
		{
			try
			{
				// Errors while finding or reloading the resource are passed to the shared
				// exception handler instead of propagating.
				System.Windows.Data.XmlDataProvider data = (System.Windows.Data.XmlDataProvider)this.FindResource("rssData");
				data.Refresh();
			}
			catch (Exception ex)
			{
				MileLio.Commons.Utils.ExceptionHandler.HandleException(ex, this);
			}
		}
		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// Only http and https links are launched; other schemes are ignored, and Handled is
			// set in both cases so the hyperlink does not navigate by itself.
			if (e.Uri.Scheme == Uri.UriSchemeHttp || e.Uri.Scheme == Uri.UriSchemeHttps)
				System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}
	}
}
