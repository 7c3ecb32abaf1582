/*
 * Printer settings shown in the print dialog: a tear-off warning flag and a resolution that can be
 * set.
 */
using Ralsalor.Common.Models;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Core.Printing
{
    public interface IPrintDialogPrinterSettings : IDataTemplateNameProvider
    {
        bool TearOffWarning { get; }
        IResolution Resolution { get; set; }
    }
}
