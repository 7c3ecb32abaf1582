/*
 * Recomputes marker data values from component settings, an ordering number and the document, and
 * returns the refreshed marker data list.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using Norbeza.Core.Components.Models.Ralsalor.Abstract;
    using Ralsalor.Domain.Entities;

    public interface IPrintingTemplateValueRefreshService
    {
        IList<IMarkerData> Refresh(IList<IMarkerData> markerData, IEnumerable<IComponentSettings> componentSettings, int orderingNumber, IMarkingDocument document);
    }
}
