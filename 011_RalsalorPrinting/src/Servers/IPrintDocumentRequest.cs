using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// What to print, on which device and with which settings.
    /// </summary>
    public interface IPrintDocumentRequest
    {
        IMarkingDocument MarkingDocument { get; }

        IDeviceViewModel Printer { get; }

        IPrintSettings Settings { get; }
    }
}
