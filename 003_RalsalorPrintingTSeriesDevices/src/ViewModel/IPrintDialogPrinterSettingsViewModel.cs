/*
 * Print dialog contract that joins two storable settings interfaces with speed, density, file,
 * folder and override fields and save-on-printer controls.
 */
using System.Windows;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.TSeriesDevices.ViewModel
{
    public interface IPrintDialogPrinterSettingsViewModel : ITSeriesStorablePrinterSettings, IStorablePrintDialogPrinterSettings
    {
        int PrintSpeed { get; set; }
        int PrintDensity { get; set; }
        string FileName { get; set; }
        /// <summary>
        /// FolderName is typed as an int, not a string.
        /// </summary>
        int FolderName { get; set; }
        bool OverridePrinterSettings { get; set; }
        bool SaveOnPrinter { get; set; }
        /// <summary>
        /// Both Visibility values are get-only, so views can read them but not set them.
        /// </summary>
        Visibility SaveOnPrinterVisibility { get; }
        Visibility PrinterSettingsVisibility { get; }
    }
}
