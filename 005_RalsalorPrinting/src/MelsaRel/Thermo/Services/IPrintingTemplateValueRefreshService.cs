/*
 * Declares one refresh operation that takes a marker data list, component settings, an ordering
 * number and a marking document, and returns a marker data list.
 */
using System.Collections.Generic;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Printing.MelsaRel.Thermo.Services
{
    public interface IPrintingTemplateValueRefreshService
    {
        IList<IMarkerData> Refresh(
            IList<IMarkerData> markerData,
            IEnumerable<IComponentSettings> componentSettings,
            int orderingNumber,
            IMarkingDocument document);
    }
}
