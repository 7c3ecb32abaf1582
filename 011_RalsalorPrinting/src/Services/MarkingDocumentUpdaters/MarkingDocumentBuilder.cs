/*
 * Builds a marking document from a navigator view model. The opened document and its project are
 * first copied into DTOs. If the navigator has document settings, the media, device, template
 * content, line and cut settings are then filled in, along with a rebuilt marker list. Markers are
 * copied as DTOs and numbered from 1 in the order of the navigator's marker controllers.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Business.DataTransferObjects;
using Ralsalor.Core.Views;
using Ralsalor.Domain.Entities;


namespace Ralsalor.Printing.Services.MarkingDocumentUpdaters
{
    public class MarkingDocumentBuilder : IMarkingDocumentBuilder
    {
        public IMarkingDocument BuildFromNavigator(INavigatorViewModelCore navigator)
        {
            // A null navigator or opened document passes null into the DTO constructors.
            // AddMarkingDocumentData then does nothing, because the settings come out null.
            var markingDocument = navigator?.OpenedDocument;
            var project = new ProjectDto(markingDocument?.Project);

            var document = new MarkingDocumentDto(markingDocument) {Project = project};
               
            AddMarkingDocumentData(navigator, document);

            return document;
        }

        private static void AddMarkingDocumentData(INavigatorViewModelCore navigator, IMarkingDocument document)
        {
            var documentSettings = navigator?.DocumentSettings;

            if (document != null && documentSettings != null)
            {
                document.MediaId = navigator.DocumentMedia.Id;
                document.DeviceId = navigator.PrinterId;
                document.MarkerTemplate.Content = navigator.DocumentTemplateContent;
                document.DocumentSettings.CenterLine = documentSettings.CenterLine;
                document.DocumentSettings.UnderLine = documentSettings.UnderLine;
                // The cut and orientation settings are held as ints on the document side.
                document.DocumentSettings.FullCutSettings = (int) documentSettings.FullCutSettings;
                document.DocumentSettings.HalfCutSettings = (int) documentSettings.HalfCutSettings;
                document.DocumentSettings.MarkerOrientation = (int) documentSettings.MarkerOrientation;

                // Markers are rebuilt only when settings exist. Otherwise Markers stays as the DTO
                // constructor left it.
                AddMarkers(navigator, document);
            }
        }

        private static void AddMarkers(ISelectableMarkersList markersViewModel, IMarkingDocument document)
        {
            // Clearing first leaves the list holding only the navigator's current markers, in
            // order.
            document.Markers.Clear();

            foreach (var marker in GetMarkers(markersViewModel))
            {
                // A marker that already names a document keeps it; only unattached markers are
                // linked to the document being built.
                if (marker.MarkingDocument == null)
                {
                    marker.MarkingDocument = document;
                }
                document.Markers.Add(marker);
            }
        }

        private static IEnumerable<IMarker> GetMarkers(ISelectableMarkersList markersViewModel)
        {
            var markerControllers = markersViewModel.MarkerControllers;

            if (markerControllers == null || markerControllers.Count == 0)
            {
                return new List<IMarker>();
            }
            
            // Numbering is 1-based by position, so three controllers give OrderingNumber 1, 2 and
            // 3. The Select is lazy and is enumerated once, by AddMarkers.
            return
                markerControllers.Select(
                    (controller, i) => new MarkerDto(controller.ViewModel.Marker) {OrderingNumber = i + 1});
        }
    }
}
