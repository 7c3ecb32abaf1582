/*
 * Declares a builder of raw printer command bytes for a media dimension, with a support check, an
 * initialization step, per-marker command output and the choice of which document markers get
 * printed.
 */
using System.Collections.Generic;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Navigator;

namespace Ralsalor.Printing.GridReliant.Thermo.Services
{
    public interface IPrinterCommandBuilder
    {
        bool IsSupported(IMediaDimension mediaDimension, int printerId);

        void Initialize(IMediaDimension mediaDimension);

        /// <summary>
        /// Returns the command bytes for one marker, built from its marker data, media, template
        /// result, print settings and navigator media settings.
        /// </summary>
        byte[] AddMarkerCommand(
            IMarker marker,
            IList<IMarkerData> markerData,
            IMedia media,
            TemplateResult templateResult,
            IPrintSettings printSettings,
            INavigatorMediaSettings navigatorMediaSettings);

        /// <summary>
        /// Picks the markers to print from the document's marker list, using the marking document,
        /// print settings and media dimension.
        /// </summary>
        IEnumerable<IMarker> CreateMarkersListToPrint(
            IList<IMarker> fromDocument,
            IMarkingDocument markingDocument,
            IPrintSettings printSettings,
            IMediaDimension dimension);
    }
}
