/*
 * Builds a domain project from a cloud project that carries explicit document records. Templates
 * are converted once, then each cloud document becomes a marking document holding its markers, and
 * template ids are finally renumbered across the whole project. IsSupported accepts only projects
 * with at least one document, the exact opposite of the legacy factory's test, so for a given
 * project just one of the two applies.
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
    public class RalsalorComponentsFactory : IRalsalorComponentsFactory
    {
        private readonly IDocumentSettingsConverter _documentSettingsConverter;
        private readonly ICloudSettingsConverter _cloudSettingsConverter;
        private readonly IRalsalorVersionService _ralsalorVersionService;

        public RalsalorComponentsFactory(IDocumentSettingsConverter documentSettingsConverter, ICloudSettingsConverter cloudSettingsConverter,
        IRalsalorVersionService ralsalorVersionService)
        {
            _documentSettingsConverter = documentSettingsConverter;
            _cloudSettingsConverter = cloudSettingsConverter;
            _ralsalorVersionService = ralsalorVersionService;
        }

        public bool IsSupported(ICloudProject cloudProject)
            => cloudProject.Documents != null && cloudProject.Documents.Any();

        public IProject CreateProject(ICloudProject cloudProject)
        {
            var project = new Project
            {
                Id = 1,
                Name = cloudProject.Name
            };

            // Templates whose content list holds a null entry are dropped here, so markers
            // pointing at them are skipped later; the rest are converted once and found by their
            // cloud template id.
            var templates = cloudProject.Templates.Where(template => !template.Content.Contains((ICloudComponentSettings) null))
                .Select(template => CreateTemplate(template, cloudProject.Images)).ToList();

            foreach (var document in cloudProject.Documents)
            {
                // Only this document's markers, in ascending id order, which fixes both the marker
                // order and the later template numbering.
                var markers =
                    cloudProject.Markers.Where(marker => marker.DocumentId == document.Id)
                        .OrderBy(marker => marker.Id)
                        .ToList();

                var markerTemplatesIds = markers.Select(marker => marker.MarkerTemplateId).ToArray();

                var defaultRalsalorTemplates = templates.Where(template => markerTemplatesIds.Contains(template.Id)).ToList();

                // The document's own template wins, otherwise the first converted template used by
                // any of its markers; SingleOrDefault throws if two templates share the id, and
                // First throws if neither source yields one.
                var currentTemplate = templates.SingleOrDefault(template => template.Id == document.TemplateId) ?? defaultRalsalorTemplates.First();

                // Version falls back to a fixed string when the cloud document has none; the
                // template content is copied into a new object, so the renumbering below leaves
                // the entries in templates untouched.
                var ralsalorDocument = new MarkingDocument
                {
                    Id = document.Id,
                    Name = document.Name,
                    Version = document.Version ?? "2.17",
                    DeviceId = document.DeviceId,
                    MediaId = document.MediaId,
                    DocumentSettings = _documentSettingsConverter.ConvertFromMask(document.Settings),
                    Project = project,
                    MarkingModeId = document.MarkingModeId,
                    MarkerTemplate = new MarkerTemplate
                    {
                        Content = currentTemplate.Content,
                    },
                    TextBoundingBoxRendering = cloudProject.TextBoundingBoxRendering
                };

                var markersList = new List<IMarker>();

                foreach (var cloudMarker in markers)
                {
                    // A marker whose template id matches no converted template is left out of the
                    // document rather than failing the build.
                    var template = templates.FirstOrDefault(markerTemplate => markerTemplate.Id == cloudMarker.MarkerTemplateId);

                    if (template == null)
                    {
                        continue;
                    }

                    var marker = CreateMarker(cloudMarker, template);
                    marker.MarkingDocument = ralsalorDocument;
                    markersList.Add(marker);
                }

                ralsalorDocument.Markers.AddRange(markersList);
                project.Documents.Add(ralsalorDocument);
                // Set to the same service value on every pass; if the loop never runs, the project
                // keeps its initial version.
                project.Version = _ralsalorVersionService.Version;
            }

            // Template ids restart at 1 in walk order: each document template, then each marker's
            // own template. With two documents, the first having one marker with its own template,
            // the ids are 1, 2 and then 3 for the second document.
            var id = 1;

            foreach (var ralsalorDocument in project.Documents)
            {
                ralsalorDocument.MarkerTemplate.Id = id++;

                foreach (var marker in ralsalorDocument.Markers)
                {
                    if (marker.MarkerTemplate != null)
                    {
                        marker.MarkerTemplate.Id = id++;
                    }
                }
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

        private static IMarker CreateMarker(ICloudMarker cloudMarker, IMarkerTemplate template)
        {
            // A marker flagged as using the document template gets no template of its own;
            // otherwise it gets a fresh content-only copy whose id is set by the renumbering in
            // CreateProject.
            var marker = new Marker
            {
                Id = cloudMarker.Id,
                LengthInMillimeters = cloudMarker.LengthInMillimeters,
                NumberOfCopies = cloudMarker.NumberOfCopies,
                OrderingNumber = cloudMarker.OrderingNumber,
                Position = cloudMarker.Position,
                MarkerTemplate = cloudMarker.IsDocumentTemplate
                    ? null
                    : new MarkerTemplate { Content = template.Content }
            };

            marker.Data.AddRange(cloudMarker.Data.Select(CreateMarkerData));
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
