/*
 * Declares how marker data is refreshed for one ordering number from component settings and a
 * document; PrintingTemplateValueRefreshService implements it.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.MkSeriesDevices.Services
{
    public interface IPrintingTemplateValueRefreshService
    {
        IList<IMarkerData> Refresh(IList<IMarkerData> markerData, IEnumerable<IComponentSettings> componentSettings, int orderingNumber, IMarkingDocument document);
    }
}
