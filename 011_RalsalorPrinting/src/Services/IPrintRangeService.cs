/*
 * Turns the print dialog's range choice (all, selected or custom text) into a list of print ranges
 * over a marking document.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using Ralsalor.Core.Printing;
    using Ralsalor.Domain.Entities;

    public interface IPrintRangeService
    {
        IList<IPrintRange> CreateRangeFor(bool all, bool selected, string customText, IMarkingDocument document, IList<IMarker> selectedMarkers);
    }
}
