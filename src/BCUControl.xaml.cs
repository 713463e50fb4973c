using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using MileLio.Commons.Utils;
using System.Drawing;
using System.Windows.Interop;
using System.IO;
using System.Diagnostics.CodeAnalysis;
namespace MileLio.Gadgets
{
    /// <summary>
    /// Interaction logic for BCUControl.xaml
    /// </summary>
    public partial class BCUControl : UserControl
    {
        /// <summary>
        /// Loads the exchange-rate page as soon as the control is built, so the widget shows rates
        /// without waiting for a refresh.
        /// </summary>
        public BCUControl()
        {
            this.InitializeComponent();
            Navigate();
        }

        /// <summary>
        /// Reloads the page; any failure goes to the shared exception handler so a broken
        /// connection does not bring down the dashboard.
        /// </summary>
        public void Refresh()
        {
            try
            {
                Navigate();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex, this);
            }
        }

        /// <summary>
        /// The page is composed locally and pulls its stylesheet and rate script from the central
        /// bank's site over HTTPS, so the widget shows whatever that script renders when it runs.
        /// </summary>
        private void Navigate()
        {
            Browser.NavigateToString("<html Background='Transparent'>\r\n" +
                                     "                                         <head>\r\n" +
                                     "                                          <link href='https://www3.bcu.gub.uy/estilosimple.css' rel='stylesheet' type='text/css'>\r\n" +
                                     "                                         </head>\r\n" +
                                     "                                         <body scroll='no' Background='Transparent'>\r\n" +
                                     "                                             <script language='javascript' src='https://www3.bcu.gub.uy/autoriza/opinme/cotiz.js'></script>\r\n" +
                                     "                                         </body>\r\n" +
                                     "                                       </html>");
        }

        /// <summary>
        /// Captures the on-screen pixels of the browser area into a bitmap, so the control must be
        /// visible and not covered by other windows. Returns null when no control is given.
        /// </summary>
        private Bitmap CreateBitmapFromVisual(WebBrowser target)
        {
            if (target == null)
            {
                return null;
            }

            // Bounds are in device-independent units while the capture works in screen pixels; at
            // 100% scaling they match.
            var bounds = VisualTreeHelper.GetDescendantBounds(target);
            var screenPoint = target.PointToScreen(bounds.TopLeft);
            var screenLeft = (int)(screenPoint.X);
            var screenTop = (int)(screenPoint.Y);

            // create image that will hold capture
            var bitmapCapture = new Bitmap((int)bounds.Width, (int)bounds.Height);

            // create graphics object that allows use to actually take capture
            Graphics g = Graphics.FromImage(bitmapCapture);

            // set capture area from size of our sender control
            g.CopyFromScreen(screenLeft, screenTop, 0, 0, new System.Drawing.Size((int)bounds.Width, (int)bounds.Height));

            // Convert the captured image into a stream
            MemoryStream ms = new MemoryStream();
            // The bitmap is also written as PNG to a memory stream, but the bitmap itself is what
            // the method returns.
            bitmapCapture.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            return bitmapCapture;
        }
    }
}
