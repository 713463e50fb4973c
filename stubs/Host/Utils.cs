// Stand-in for the host program's utilities, with their plain behaviour, and for its gadget kinds,
// gadget IDs and permission codes.
using System;
using System.Windows;
using System.Windows.Input;

namespace MileLio.Commons.Utils
{
    public static class DateTimeUtil
    {
        public static DateTime GetDateFloor(DateTime fecha)
        {
            return fecha.Date;
        }

        /// <summary>
        /// The last instant of that day.
        /// </summary>
        public static DateTime GetDateCeiling(DateTime fecha)
        {
            return fecha.Date.AddDays(1).AddTicks(-1);
        }

        /// <summary>
        /// This week's Sunday at 00:00; weeks run from Sunday to Saturday.
        /// </summary>
        public static DateTime GetStartOfCurrentWeek()
        {
            return DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
        }

        public static DateTime GetFirstDayOfCurrentMonth()
        {
            return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        }
    }

    public static class StringUtils
    {
        public static string FormatString(string format, params object[] args)
        {
            return string.Format(format, args);
        }

        public static bool IsNullOrWhiteSpace(string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }

    /// <summary>
    /// Shows the wait cursor over an element until disposed.
    /// </summary>
    public class WaitCursorHelper : IDisposable
    {
        private readonly FrameworkElement Element;
        private readonly Cursor PreviousCursor;

        public WaitCursorHelper(FrameworkElement element)
        {
            Element = element;
            PreviousCursor = element.Cursor;
            element.Cursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Element.Cursor = PreviousCursor;
        }
    }

    public static class WindowExtensions
    {
        /// <summary>
        /// Shows the window modally and returns its DialogResult.
        /// </summary>
        public static bool? ShowWindowDialog(this Window window, WaitCursorHelper wait)
        {
            return window.ShowDialog();
        }
    }

    public static class ExceptionHandler
    {
        public static void HandleException(Exception ex, DependencyObject source)
        {
            MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    public static class MessageHandler
    {
        public static void ShowErrorMessage(Window owner, string message, WaitCursorHelper wait)
        {
            MessageBox.Show(owner, message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

namespace MileLio.Commons.Interfaces
{
    /// <summary>
    /// Where the dashboard places a gadget and how large it makes it.
    /// </summary>
    public enum GadgetType { Gadget, Medium, Informative, Report, Task, NoFilter, Size2Square, SumaPiso }

    /// <summary>
    /// The IDs of gadgets that the host knows by name.
    /// </summary>
    public enum GadgetIDs : long { ObjetivosSucursal = 10003, RssReader = 10008 }
}

namespace MileLio.Commons.Properties
{
    public static class FuncionesSeguridadCodes
    {
        public const string PUEDE_VER_VENTAS = "PUEDE_VER_VENTAS";
    }
}
