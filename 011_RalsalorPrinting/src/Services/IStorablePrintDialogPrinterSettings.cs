/*
 * Print dialog settings that can be stored for a device: Init binds them to a device and media
 * dimension, and Finish takes the device and media dimension ids.
 */
namespace Ralsalor.Printing.Services
{
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Domain.Entities.AppSettings;

    public interface IStorablePrintDialogPrinterSettings : IPrintDialogPrinterSettings, IDataTemplateNameProvider
    {
        void Init(int deviceId, IMediaDimension mediaDimension);

        void Finish(int deviceId, int mediaDimensionId);
    }
}
