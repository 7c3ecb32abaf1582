/*
 * Holds the document, target device and settings of one print request in read-only fields set once
 * by the constructor; the properties only hand them back.
 */
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.Servers
{
    /// <summary>
    /// The payload of PrintDocumentRequestEvent; fixed at construction.
    /// </summary>
    public class PrintDocumentRequest : IPrintDocumentRequest
    {
        private readonly IMarkingDocument _markingDocument;
        private readonly IDeviceViewModel _printer;
        private readonly IPrintSettings _settings;

        /// <summary>
        /// Arguments are stored as given, without null checks, so a null comes back out of the
        /// matching property.
        /// </summary>
        public PrintDocumentRequest(IMarkingDocument markingDocument, IDeviceViewModel printer, IPrintSettings settings)
        {
            _markingDocument = markingDocument;
            _printer = printer;
            _settings = settings;
        }

        public IMarkingDocument MarkingDocument => _markingDocument;

        public IDeviceViewModel Printer => _printer;

        public IPrintSettings Settings => _settings;
    }
}
