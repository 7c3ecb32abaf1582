using System;
using System.Runtime.InteropServices;

namespace Ralsalor.Printing.Spooling.Services
{
    /// <summary>
    /// Print spooler calls that open a printer driver's own settings dialog.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int DM_OUT_BUFFER = 2;
        internal const int DM_IN_PROMPT = 4;
        internal const int DM_IN_BUFFER = 8;
        internal const int IDOK = 1;

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", SetLastError = true)]
        internal static extern bool ClosePrinter(IntPtr hPrinter);

        /// <summary>
        /// With fMode 0 it returns the size of the driver's DEVMODE; otherwise IDOK when the user
        /// confirmed the dialog.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern int DocumentProperties(IntPtr hWnd, IntPtr hPrinter, string pDeviceName, IntPtr pDevModeOutput, IntPtr pDevModeInput, int fMode);
    }
}
