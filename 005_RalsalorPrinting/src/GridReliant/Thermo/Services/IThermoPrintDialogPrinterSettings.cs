/*
 * Merges storable print-dialog printer settings with a data template name and adds a settable
 * decimal auto-size value.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public interface IThermoPrintDialogPrinterSettings: IStorablePrintDialogPrinterSettings, IPrintDialogPrinterSettings, IDataTemplateNameProvider
    {
        decimal AutoSize { get; set; }
    }
}
