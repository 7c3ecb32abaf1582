/*
 * Combines storable print dialog settings, a template name and stored device settings with the
 * matrix grid: start row and column, row and column limits, and layout.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Printing.Services;

namespace Ralsalor.Printing.EngravingDevices.Model;
public interface IFalconPrintDialogPrinterSettings: IStorablePrintDialogPrinterSettings, IDataTemplateNameProvider, IFalconStorablePrinterSettings
{
    int PrintStartRow { get; set; }
    int PrintStartColumn { get; set; }
    int MaxRow { get; set; }
    int MaxColumn { get; set; }
    MatrixLayouts MatrixLayout { get; set; }   
}
