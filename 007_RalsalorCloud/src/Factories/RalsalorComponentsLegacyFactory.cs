/*
 * Builds a domain project from a cloud project with no document records, rebuilding documents from
 * the markers. Sorted markers are grouped by device, media, document name and document id, and
 * each group becomes one marking document whose fields come from its document-template marker or,
 * failing that, its first marker. Marker template ids come from a counter shared by all groups
 * that skips ids reserved by each group's first marker. Documents still at id 0 get fresh ids
 * after the largest one.
 */
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Ralsalor.Cloud.Converters;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Services;
using Ralsalor.Domain.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Ralsalor.Cloud.Factories
{
    public class RalsalorComponentsLegacyFactory : IRalsalorComponentsFactory
    {
        private readonly IDocumentSettingsConverter _documentSettingsConverter;
        private readonly ICloudSettingsConverter _cloudSettingsConverter;
        private readonly IRalsalorVersionService _ralsalorVersionService;

        public RalsalorComponentsLegacyFactory(IDocumentSettingsConverter documentSettingsConverter, ICloudSettingsConverter cloudSettingsConverter,
        IRalsalorVersionService ralsalorVersionService)
        {
            _documentSettingsConverter = documentSettingsConverter;
            _cloudSettingsConverter = cloudSettingsConverter;
            _ralsalorVersionService = ralsalorVersionService;
        }

        /// <summary>
        /// Exact complement of the other factory's test: chosen when the documents list is null or
        /// empty.
        /// </summary>
        public bool IsSupported(ICloudProject cloudProject)
            => cloudProject.Documents == null || !cloudProject.Documents.Any();

        public IProject CreateProject(ICloudProject cloudProject)
        {
            var project = new Project
            {
                Id = 1,
                Name = cloudProject.Name
            };

            var templates = cloudProject.Templates.Where(template => !template.Content.Contains((ICloudComponentSettings) null))
                .Select(template => CreateTemplate(template, cloudProject.Images)).ToList();

            // GroupBy keeps the order in which keys first appear and the order inside each group,
            // so groups follow this sort and markers within a group run by id. For device 3, media
            // 5, name A and document id 0, the key is D3M5NAI0.
            var markers = cloudProject.Markers
                .OrderBy(marker => marker.DeviceId)
                .ThenBy(marker => marker.DocumentId)
                .ThenBy(marker => marker.MediaId)
                .ThenBy(marker => marker.DocumentName)
                .ThenBy(marker => marker.Id)
                .GroupBy(marker => $"D{marker.DeviceId}M{marker.MediaId}N{marker.DocumentName}I{marker.DocumentId}")
                .ToList();

            // Converted a second time into separate objects; these serve only for each marker's
            // template lookup, while templates supplies the document template.
            var defaultTemplates = cloudProject.Templates.Where(template => !template.Content.Contains((ICloudComponentSettings) null))
                .Select(template => CreateTemplate(template, cloudProject.Images)).ToList();

            // One id per group, read from its first marker after sorting, so these ids are
            // reserved before any marker template is numbered.
            var defaultTemplateIds = markers.Select(grouping => grouping.First().MarkerTemplateId).ToList();

            // Passed by ref, so numbering continues across groups instead of restarting for each
            // document.
            int defaultTemplateIterator = 0;

            foreach (var grouping in markers)
            {
                var groupingMarkersList = grouping.AsEnumerable().ToList();

                var documentTemplateMarker = groupingMarkersList.FirstOrDefault(marker => marker.IsDocumentTemplate);
                // A marker flagged as the document template supplies the document fields; without
                // one, the group's lowest-id marker does.
                var currentCloudMarker = documentTemplateMarker ?? groupingMarkersList.FirstOrDefault();

                if (currentCloudMarker != null)
                {
                    // The document template is the entry in templates with this marker's template
                    // id, or null if that id was filtered out or is unknown; documents using the
                    // same id share that one object.
                    var document = new MarkingDocument
                    {
                        Id = currentCloudMarker.DocumentId,
                        Name = currentCloudMarker.DocumentName,
                        DeviceId = currentCloudMarker.DeviceId,
                        MediaId = currentCloudMarker.MediaId,
                        DocumentSettings = _documentSettingsConverter.ConvertFromMask(currentCloudMarker.DocumentSettings),
                        Project = project,
                        MarkingModeId = currentCloudMarker.MarkingModeId,
                        MarkerTemplate = templates.FirstOrDefault(template => template.Id == currentCloudMarker.MarkerTemplateId),
                        TextBoundingBoxRendering = cloudProject.TextBoundingBoxRendering
                    };

                    var markersList = new List<IMarker>();

                    foreach (var cloudMarker in groupingMarkersList)
                    {
                        var template = defaultTemplates.FirstOrDefault(defaultTemplate => defaultTemplate.Id == cloudMarker.MarkerTemplateId);

                        if (template == null)
                        {
                            continue;
                        }

                        // A marker gets its own template only when it is not the document-template
                        // marker and its template differs from the document's; otherwise null is
                        // passed and it relies on the document template.
                        var currentTemplate = !cloudMarker.IsDocumentTemplate && template.Id != document.MarkerTemplate?.Id ? template : null;
                        var marker = CreateMarker(cloudMarker, currentTemplate, ref defaultTemplateIterator, defaultTemplateIds);
                        marker.MarkingDocument = document;
                        markersList.Add(marker);
                    }

                    document.Markers.AddRange(markersList);
                    document.Version = "2.17";
                    project.Documents.Add(document);
                    project.Version = _ralsalorVersionService.Version;
                }
            }

            // Max falls back to 0 when there are no documents; ids 4, 0 and 0 become 4, 5 and 6.
            var maxId = project.Documents.Any() ? project.Documents.Max(document => document.Id) : 0;

            foreach (var document in project.Documents.Where(document => document.Id == 0))
            {
                document.Id = ++maxId;
            }

            return project;
        }

        private IMarkerTemplate CreateTemplate(ICloudMarkerTemplate cloudTemplate, IList<ICloudImage> images)
        {
            var content = _cloudSettingsConverter.ConvertToRalsalorTemplate(cloudTemplate.Content, images);

            return new MarkerTemplate
            {
                Id = cloudTemplate.Id,
                Content = content
            };
        }

        private static IMarker CreateMarker(ICloudMarker cloudMarker, IMarkerTemplate template, ref int iterator, IList<int> defaultTemplateIds)
        {
            // A marker with its own template takes the next id; document-template markers and
            // markers without their own template leave the iterator unchanged.
            if (!cloudMarker.IsDocumentTemplate && template != null)
            {
                iterator++;
            }

            // Ids already claimed as a group's first-marker template are then skipped and removed
            // from the list, so a marker's copied template never reuses one; this mutates the
            // caller's list, so later calls see fewer reserved ids.
            while (defaultTemplateIds.Contains(iterator))
            {
                defaultTemplateIds.Remove(iterator);
                iterator++;
            }

            // The new template takes the counter's current value: with reserved ids 1 and 2 and
            // the counter at 0, a marker with its own template moves to 1, skips 1 and 2, and gets
            // id 3.
            var marker = new Marker
            {
                Id = cloudMarker.Id,
                LengthInMillimeters = cloudMarker.LengthInMillimeters,
                NumberOfCopies = cloudMarker.NumberOfCopies,
                OrderingNumber = cloudMarker.OrderingNumber,
                Position = cloudMarker.Position,
                MarkerTemplate = cloudMarker.IsDocumentTemplate || template == null
                    ? null
                    : new MarkerTemplate
                    {
                        Id = iterator,
                        Content = template.Content
                    }
            };

            marker.Data.AddRange(cloudMarker.Data.Select(CreateMarkerData));
            // Each data entry is linked back to the new marker before it is returned.
            marker.Data.ForEach(data => data.Marker = marker);

            return marker;
        }

        private static IMarkerData CreateMarkerData(ICloudMarkerData cloudMarkerData) => new MarkerData
        {
            Key = cloudMarkerData.Key,
            Value = cloudMarkerData.Value,
            MetaData = cloudMarkerData.MetaData
        };
    }
}
