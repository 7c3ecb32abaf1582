/*
 * Builds a copy of a marking document and its markers. The document, its marker template, its
 * settings object, a log entry, each marker, each marker template and each data entry are new
 * objects, while the values inside them are assigned as they are. The copy joins either the given
 * project or the source's project, and gets a Created log with the machine name, user name and
 * local time. Markers are copied one by one through DuplicateMarker, which points every new marker
 * and data entry at its new owner.
 */
using Ralsalor.Business.Wrappers;
using Ralsalor.Core;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using System;
using System.Globalization;

namespace Ralsalor.ProjectExplorerPane.Service
{
    /// <summary>
    /// Duplicates a document.
    /// </summary>
    /// <seealso cref="Ralsalor.Core.Services.IDuplicateDocumentService" />
    public class DuplicateDocumentService : IDuplicateDocumentService
    {
        /// <summary>
        /// Example: a source named "Front" gives "Front(2)"; copying "Front(2)" gives
        /// "Front(2)(2)", because no existing names are checked.
        /// </summary>
        private const string DuplicateDocName = "{0}(2)";
        private readonly IEnvironmentWrapper _environmentWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateDocumentService"/> class.
        /// </summary>
        /// <param name="environmentWrapper">The environment wrapper.</param>
        public DuplicateDocumentService(IEnvironmentWrapper environmentWrapper)
        {
            _environmentWrapper = environmentWrapper;
        }

        /// <summary>
        /// Duplicates the document entity.
        /// </summary>
        /// <param name="markingDocument">The marking document.</param>
        /// <returns></returns>
        public IMarkingDocument DuplicateDocumentEntity(IMarkingDocument markingDocument)
        {
            // This overload keeps the source's project and applies the "(2)" suffix.
            return DuplicateDocumentEntity(markingDocument, null, false);
        }
        /// <summary>
        /// Duplicates the document entity.
        /// </summary>
        /// <param name="markingDocument">The marking document.</param>
        /// <param name="documentProject">The target project of the new document</param>
        /// <param name="useTheSameName">If true, the duplicated document will have the same name the the original document.</param>
        /// <returns></returns>
        public IMarkingDocument DuplicateDocumentEntity(IMarkingDocument markingDocument, IProject documentProject, bool useTheSameName)
        {
            // A null target project falls back to the source's project; if both are null the copy
            // stays detached.
            var project = documentProject ?? markingDocument.Project;
            var markingDocumentName = markingDocument.Name;
            // The marker template is rebuilt with the same content instead of assigned, so the
            // copy does not hold the source's template object.
            var newMarkingDocument = new MarkingDocument()
            {
                DeviceId = markingDocument.DeviceId,
                MediaId = markingDocument.MediaId,
                Name = useTheSameName ? markingDocumentName : string.Format(CultureInfo.CurrentCulture, DuplicateDocName, markingDocumentName),
                MarkingModeId = markingDocument.MarkingModeId,
                MarkerTemplate = new MarkerTemplate()
                {
                    Content = markingDocument.MarkerTemplate.Content
                },
                Project = project,
                Version = markingDocument.Version,
                TextBoundingBoxRendering = markingDocument.TextBoundingBoxRendering
            };

            // Adding to the project only when there is one; the copy still carries the project
            // reference set above.
            project?.Documents.Add(newMarkingDocument);

            // The log entry points back at the new document and records the time of duplication,
            // not the source's creation time.
            newMarkingDocument.Logs.Add(new MarkingDocumentLog()
            {
                MachineName = _environmentWrapper.MachineName,
                Description = LogAction.Created,
                Document = newMarkingDocument,
                CreationDate = DateTime.Now,
                UserName = _environmentWrapper.UserName
            });

            // A new settings object is built, and each of its five properties is copied from the
            // source's settings.
            newMarkingDocument.DocumentSettings = new DocumentSettings()
            {
                CenterLine = markingDocument.DocumentSettings.CenterLine,
                UnderLine = markingDocument.DocumentSettings.UnderLine,
                FullCutSettings = markingDocument.DocumentSettings.FullCutSettings,
                HalfCutSettings = markingDocument.DocumentSettings.HalfCutSettings,
                MarkerOrientation = markingDocument.DocumentSettings.MarkerOrientation
            };

            // Markers are copied in the source's order, and each keeps its OrderingNumber.
            foreach (var marker in markingDocument.Markers)
            {
                newMarkingDocument.Markers.Add(DuplicateMarker(marker, newMarkingDocument));
            }


            return newMarkingDocument;
        }
        /// <summary>
        /// Duplicates the marker.
        /// </summary>
        /// <param name="marker">The marker.</param>
        /// <param name="markingDocument">The marking document.</param>
        /// <returns></returns>
        public IMarker DuplicateMarker(IMarker marker, IMarkingDocument markingDocument)
        {
            var newMarker = new Marker()
            {
                MarkingDocument = markingDocument,
                OrderingNumber = marker.OrderingNumber,
                NumberOfCopies = marker.NumberOfCopies,
                Position = marker.Position,
                LengthInMillimeters = marker.LengthInMillimeters
            };

            // When the source marker has no template, the new marker's template is left unset.
            var markerTemplate = marker.MarkerTemplate;
            if (markerTemplate != null)
            {
                newMarker.MarkerTemplate = new MarkerTemplate()
                {
                    Content = markerTemplate.Content
                };
            }

            // Each data entry is copied by the local function declared below, which C# allows to
            // be called before its declaration.
            marker.Data.ForEach(d => DuplicateMarkerData(d, newMarker));
            void DuplicateMarkerData(IMarkerData data, IMarker targetMarker)
            {
                // MetaData is assigned as it is, not rebuilt like the templates.
                var newData = new MarkerData()
                {
                    Key = data.Key,
                    Value = data.Value,
                    Marker = targetMarker,
                    MetaData = data.MetaData
                };
                targetMarker.Data.Add(newData);
            }

            return newMarker;
        }
    }
}
