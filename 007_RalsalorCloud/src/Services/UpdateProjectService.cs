/*
 * Fits a marking document into a project. One method swaps it in for a document with the same id.
 * The others give the document's settings, markers and marker templates new ids above the largest
 * already used in the project when an id is zero or clashes.
 */
using Ralsalor.Domain.Entities;
using System.Linq;

namespace Ralsalor.Cloud.Services
{
    /// <inheritdoc />
    public class UpdateProjectService : IUpdateProjectService
    {
        private const int IncrementStep = 1;

        /// <inheritdoc />
        public IProject ReplaceMarkingDocumentInProject(IProject project, IMarkingDocument markingDocument)
        {
            // Only the first document with a matching id is removed; a new document with id 0
            // replaces a stored one with id 0.
            var existingDocument = project.Documents.FirstOrDefault(x => x.Id == markingDocument.Id);
            if (existingDocument != null)
            {
                project.Documents.Remove(existingDocument);
            }

            if (markingDocument.Id == 0)
            {
                // The maximum is taken after the removal; for example, ids 1 and 4 give 5, and an
                // empty list gives 1.
                var maxId = project.Documents.Count > 0 ? project.Documents.Max(x => x.Id) : 0;
                markingDocument.Id = maxId + IncrementStep;
            }

            project.Documents.Add(markingDocument);
            return project;
        }

        /// <inheritdoc />
        public void InitializeIdInMarkers(IProject project, IMarkingDocument markingDocument)
        {
            var projectMarkers = project.Documents.SelectMany(x => x.Markers).ToList();

            // When the project has no markers, numbering of zero Ids in the new document starts
            // from 1.
            var maxMarkerId = 0;
            if (projectMarkers.Count != 0)
            {
                maxMarkerId = projectMarkers.Max(x => x.Id);
            }
            // Example: a highest project marker id of 7 and new markers 0, 3, 0 become 8, 3, 9;
            // nonzero ids stay as they are.
            foreach (var marker in markingDocument.Markers)
            {
                if (marker.Id == 0)
                {
                    maxMarkerId++;
                    marker.Id = maxMarkerId;
                }
            }
        }

        /// <inheritdoc />
        public void InitializeIdInDocumentSettings(IProject project, IMarkingDocument markingDocument)
        {
            if (markingDocument.DocumentSettings.Id != 0)
            {
                return;
            }

            // Max on an empty document list throws InvalidOperationException, so this needs at
            // least one document in the project.
            var maxDocumentSettingsId = project.Documents.Select(x => x.DocumentSettings).Max(x => x.Id);
            markingDocument.DocumentSettings.Id = maxDocumentSettingsId + IncrementStep;
        }

        /// <inheritdoc />
        public void InitializeIdInTemplates(IProject project, IMarkingDocument markingDocument)
        {
            var maxTemplateId = project.Documents.Select(document => document.MarkerTemplate).Max(template => template.Id);

            var markerTemplateIds = project.Documents
                .SelectMany(document => document.Markers).Where(marker => marker.MarkerTemplate != null).Select(marker => marker.MarkerTemplate.Id).ToList();
            var maxMarkerTemplateId = markerTemplateIds.Any() ? markerTemplateIds.Max(id => id) : 0;
            // Example: document templates up to 3 and marker templates up to 5 give a starting
            // maxId of 5.
            var maxId = System.Math.Max(maxMarkerTemplateId, maxTemplateId);

            // The clash check looks only at templates referenced by markers, not at the documents'
            // own templates.
            var hasTemplateWithEqualId = markerTemplateIds.Contains(markingDocument.MarkerTemplate.Id);
            if ((markingDocument.MarkerTemplate.Id == 0) || hasTemplateWithEqualId)
            {
                maxId++;
                markingDocument.MarkerTemplate.Id = maxId;
            }

            // After a clash every non-null marker template is renumbered; otherwise only those
            // with id 0 are, continuing from maxId, e.g. 6 then 7.
            foreach (var marker in markingDocument.Markers.Select(x => x.MarkerTemplate))
            {
                if ((marker != null) && (hasTemplateWithEqualId || (marker.Id == 0)))
                {
                    maxId++;
                    marker.Id = maxId;
                }
            }
        }
    }
}
