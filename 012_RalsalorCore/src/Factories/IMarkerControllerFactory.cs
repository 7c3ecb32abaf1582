/*
 * Creates marker controllers, either as a list for a marking document or singly for one marker
 * with its template. Every overload also takes the medium and the marker list with settings, and
 * one adds a refresh flag.
 */
using System.Collections.Generic;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;

namespace Ralsalor.Core.Factories
{
    public interface IMarkerControllerFactory
    {
        IList<IMarkerController> CreateFor(IMarkingDocument document, IMedia media, IMarkerListWithSettings markerListWithSettings);
        IMarkerController CreateFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings);
        IMarkerController CreateFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, bool refresh);
    }
}
