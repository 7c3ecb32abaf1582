/*
 * Builds preview pieces: picks a zoom view model for a printout type, wraps an update callback in
 * page navigation, and creates the marker previews of one preview page. Marker previews take the
 * markers of that page, ask the management service to group the ones printed side by side, and
 * create one preview per group, checking the task's cancelled flag under the settings' lock before
 * each group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.Services
{
    public class PrintPreviewService : IPrintPreviewService
    {
        private readonly IPrintManagementService _printManagementService;
        private readonly IPrintPreviewZoomViewModel[] _zoomViewModels;

        public PrintPreviewService(IPrintManagementService printManagementService, IPrintPreviewZoomViewModel[] zoomViewModels)
        {
            _printManagementService = printManagementService;
            _zoomViewModels = zoomViewModels;
        }

        public IPrintPreviewZoomViewModel CreateZoomViewModel(PrintoutTypes printoutType)
        {
            // Returns null when no registered zoom view model supports the type; with several,
            // array order decides.
            return _zoomViewModels.FirstOrDefault(e => e.IsSupported(printoutType));
        }

        public IPreviewNavigationViewModel CreateNavigation(Action<bool> update)
        {
            return new PreviewNavigationViewModel(update);
        }

        public IList<IMarkerPreviewViewModel> CreateMarkersControllersPreview(IEnumerable<IMarker> markers, PreviewSettings settings)
        {
            var result = new List<IMarkerPreviewViewModel>();
            if (markers == null)
            {
                return result;
            }

            var backstage = settings.PrintRelatedBackstageViewModel;
            var printerId = backstage.PrinterId;

            // Only the markers of the current page are built, for example page 1 with 500 per page
            // takes markers 501 to 1000.
            var pageMarkers = markers
                .Skip(settings.MarkersPageOnPreview * settings.MarkersPerPageOnPreview)
                .Take(settings.MarkersPerPageOnPreview)
                .ToList();

            // Markers the printer puts side by side across the media share one preview.
            foreach (var parallelMarkers in _printManagementService.SplitToParallelMarkers(printerId, pageMarkers, settings.Media.MediaDimension))
            {
                // Checking before each group means a build cancelled midway stops before creating
                // the next preview and returns the previews already built.
                lock (settings.Locker)
                {
                    if (settings.Task.Cancelled)
                    {
                        return result;
                    }
                }

                result.Add(_printManagementService.CreateFor(parallelMarkers, settings.DocumentTemplate, settings.Media, backstage, backstage.PrinterSettings));
            }

            return result;
        }
    }
}
