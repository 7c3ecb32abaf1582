/*
 * Declares a single step that builds a TemplateResult from a marking document, one marker, the
 * media, Zebra print-dialog settings and device options together.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Thermo.Services;
using Ralsalor.Printing.ZebraSeriesDevices.Model;

namespace Ralsalor.Printing.ZebraSeriesDevices.Services
{
    public interface IZebraPrintingTemplateService
    {
        TemplateResult CreateTemplateCommandsSet(IMarkingDocument markingDocument, IMarker marker, IMedia media, IZebraPrintDialogPrinterSettings printerSettings, DeviceOptions options);
    }
}
