/*
 * Contract for preparing print output from markers: it builds preview and per-marker view models
 * from a template, media and settings, and supplies two planning calculations keyed by a printer
 * id.
 */
namespace Ralsalor.Printing.Services
{
    using System.Collections.Generic;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;

    public interface IPrintManagementService
    {
        IMarkerPreviewViewModel CreateFor(IList<IMarker> markers, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings);

        IMarkerViewModel CreateViewModelFor(IMarker marker, string markerTemplate, IMedia media, IMarkerListWithSettings markerListWithSettings, IPrintDialogPrinterSettings printerSettings);

        /// <summary>
        /// Returns the expected media use for the job in centimeters, taking the copy count and
        /// sorting mode into account.
        /// </summary>
        decimal CalculateExpectedMediaLengthInCentimeters(int printerId, IMediaDimension mediaDimension, IList<IMarker> markers, int copies, SortingMode sortingMode);

        IList<IList<IMarker>> SplitToParallelMarkers(int printerId, IList<IMarker> markers, IMediaDimension mediaDimension);
    }
}
