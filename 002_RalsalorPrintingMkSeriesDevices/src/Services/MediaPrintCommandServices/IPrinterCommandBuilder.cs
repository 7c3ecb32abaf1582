/*
 * Declares a builder for one kind of media. IsSupported tells whether it handles a dimension and
 * Initialize prepares it for one. AddMarkerCommand returns the bytes for a single marker.
 * CreateMarkersListToPrint selects the markers to print from the document, using the print
 * settings and dimension.
 */
using System.Collections.Generic;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Entities.Media;
using Ralsalor.Markers.Navigator;
using Ralsalor.Printing.GridReliant.Services;

namespace Ralsalor.Printing.MkSeriesDevices.Services.MediaPrintCommandServices
{
    public interface IPrinterCommandBuilder
    {
        bool IsSupported(IMediaDimension mediaDimension);
        void Initialize(IMediaDimension mediaDimension);
        byte[] AddMarkerCommand(IMarker marker, IList<IMarkerData> markerData, IMedia media, IList<IComponentSettings> templateComponents, IMarkerGridDimension templateDimension, IPrintSettings printSettings, bool duplicateFrontOnBackSide);
        IEnumerable<IMarker> CreateMarkersListToPrint(IList<IMarker> fromDocument, IMarkingDocument markingDocument, IPrintSettings printSettings, IMediaDimension dimension);
    }
}
