/*
 * Print dialog settings contract that combines the storable, thermo and template-name settings
 * contracts. It adds settable cut compensation and back-side rotation flags, plus a read-only WPF
 * Visibility for the double-head properties.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.Services;
using System.Windows;

namespace Ralsalor.Printing.MkSeriesDevices.Model
{
    public interface IMkPrintDialogPrinterSettings : IMkStorablePrinterSettings, IStorablePrinterSettings, IThermoPrintDialogPrinterSettings, IStorablePrintDialogPrinterSettings, IPrintDialogPrinterSettings, IDataTemplateNameProvider
    {
        bool CutCompensation { get; set; }

        bool RotateBackSide { get; set; }

        Visibility DoubleHeadPropertiesVisibility { get; }
    }
}
