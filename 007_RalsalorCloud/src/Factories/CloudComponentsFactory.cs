/*
 * Turns a domain project into a cloud project. Documents are ordered, their markers are flattened,
 * and marker templates are deduplicated by a hash of their content, so every document and marker
 * points at one canonical template id. PopulateMaps fills a shared map from template id to
 * canonical id, which CreateDocumentInfo and CreateMarker then read, so the map must be complete
 * before either of them runs. Template contents go through the cloud settings converter. Image
 * settings inside them are given hash ids and collected once each into the project's image list.
 */
using System.Collections.Generic;
using System.Linq;
using Norbeza.Core.Components.Models.Cloud.Abstract;
using Norbeza.Core.Components.Models.Cloud.Concrete;
using Ralsalor.Cloud.Converters;
using Ralsalor.Core.Builders;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Cloud.Factories
{
    public class CloudComponentsFactory : ICloudComponentsFactory
    {
        private readonly IDocumentSettingsConverter _documentSettingsConverter;
        private readonly ICloudSettingsConverter _cloudSettingsConverter;
        /// <summary>
        /// Hashes both template content, for deduplication, and image data, for image ids.
        /// </summary>
        private readonly IMd5HashBuilder _hashBuilder;

        public CloudComponentsFactory(IDocumentSettingsConverter documentSettingsConverter, ICloudSettingsConverter cloudSettingsConverter, IMd5HashBuilder hashBuilder)
        {
            _documentSettingsConverter = documentSettingsConverter;
            _cloudSettingsConverter = cloudSettingsConverter;
            _hashBuilder = hashBuilder;
        }

        /// <summary>
        /// Uses the marker's own template if it has one, otherwise its document's template, then
        /// looks up the canonical id. The map must already hold that id, or the indexer throws
        /// KeyNotFoundException. IsDocumentTemplate records which of the two templates was used.
        /// </summary>
        public ICloudMarker CreateMarker(IMarker marker, IDictionary<int, int> templateMap)
        {
            var templateId = marker.MarkerTemplate?.Id ?? marker.MarkingDocument.MarkerTemplate.Id;
            var mappedTemplateId = templateMap[templateId];

            return new CloudMarker()
            {
                Id = marker.Id,
                OrderingNumber = marker.OrderingNumber,
                Position = marker.Position,
                LengthInMillimeters = marker.LengthInMillimeters,
                NumberOfCopies = marker.NumberOfCopies,
                MarkerTemplateId = mappedTemplateId,
                DocumentId = marker.MarkingDocument.Id,
                DocumentName = marker.MarkingDocument.Name,
                DeviceId = marker.MarkingDocument.DeviceId,
                MediaId = marker.MarkingDocument.MediaId,
                MarkingModeId = marker.MarkingDocument.MarkingModeId,
                DocumentSettings = _documentSettingsConverter.ConvertToMask(marker.MarkingDocument.DocumentSettings),
                IsDocumentTemplate = marker.MarkerTemplate == null,
                Data = marker.Data.Select(CreateData).ToList(),
            };
        }

        /// <summary>
        /// Copies the key, value and metadata of one marker data entry; CreateMarker calls it for
        /// each element.
        /// </summary>
        private static ICloudMarkerData CreateData(IMarkerData data)
        {
            return new CloudMarkerData()
            {
                Key = data.Key,
                Value = data.Value,
                MetaData = data.MetaData,
            };
        }

        /// <summary>
        /// TemplateId is the canonical id, so templateMap must already contain the id of the
        /// document's template.
        /// </summary>
        private ICloudDocumentInfo CreateDocumentInfo(IMarkingDocument document, IDictionary<int, int> templateMap)
        {
            return new CloudDocumentInfo
            {
                Id = document.Id,
                Name = document.Name,
                Version = document.Version,
                DeviceId = document.DeviceId,
                MediaId = document.MediaId,
                MarkingModeId = document.MarkingModeId,
                TemplateId = templateMap[document.MarkerTemplate.Id],
                Settings = _documentSettingsConverter.ConvertToMask(document.DocumentSettings)
            };
        }

        /// <summary>
        /// Records one template in the dedupe maps. The hash set and dictionary are keyed by
        /// content hash, and templateMap maps each template id to the id of the first template seen
        /// with the same content.
        /// </summary>
        private void PopulateMaps(IMarkerTemplate template, ISet<string> templateHashSet, IDictionary<string, IMarkerTemplate> templateDictionary, IDictionary<int, int> templateMap)
        {
            // An id that is already mapped keeps its first mapping, so a template shared by many
            // documents is hashed only once.
            if (templateMap.ContainsKey(template.Id))
            {
                return;
            }

            var templateHash = _hashBuilder.BuildFor(template.Content);
            // Example: templates 5 and 9 have the same content and 5 is seen first. Then 5 maps to
            // 5 and owns the hash, and 9 finds the hash taken and maps to 5.
            if (templateHashSet.Add(templateHash))
            {
                templateMap.Add(template.Id, template.Id);
                templateDictionary.Add(templateHash, template);
            }
            else
            {
                templateMap.Add(template.Id, templateDictionary[templateHash].Id);
            }
        }

        /// <summary>
        /// Without a custom ordering, documents are sorted by DeviceId, then Name, then MediaId.
        /// The order decides which template id becomes canonical for shared content, and also the
        /// order of the document list.
        /// </summary>
        public ICloudProject CreateProject(IProject project, System.Func<IList<IMarkingDocument>, IOrderedEnumerable<IMarkingDocument>> orderingFunction = null)
        {
            var orderedDocuments = orderingFunction == null ? project.Documents.OrderBy(document => document.DeviceId).ThenBy(document => document.Name).ThenBy(document => document.MediaId).ToList() : orderingFunction(project.Documents).ToList();

            return CreateProjectForOrderedDocuments(project.Name, orderedDocuments);
        }

        private ICloudProject CreateProjectForOrderedDocuments(string projectName, IList<IMarkingDocument> orderedDocuments)
        {
            // Document templates come first in this list and marker templates are appended later,
            // so the emission loop sees them in that order.
            var templates = orderedDocuments.Select(document => document.MarkerTemplate).ToList();

            var markers = orderedDocuments.SelectMany(document => document.Markers).ToList();

            var templateHashSet = new HashSet<string>();
            var templateDictionary = new Dictionary<string, IMarkerTemplate>();
            var templateMap = new Dictionary<int, int>();

            // Document templates are mapped before marker templates, so when content is equal a
            // document template's id wins as canonical.
            foreach (var document in orderedDocuments)
            {
                PopulateMaps(document.MarkerTemplate, templateHashSet, templateDictionary, templateMap);
            }

            foreach (var marker in markers.Where(x => x.MarkerTemplate != null))
            {
                PopulateMaps(marker.MarkerTemplate, templateHashSet, templateDictionary, templateMap);
            }

            // Marker templates are appended only after mapping is done; any duplicates are
            // filtered by the emission loop.
            var markerTemplatesFromMarkers = markers.Where(marker => marker.MarkerTemplate != null).Select(marker => marker.MarkerTemplate).Distinct().ToList();

            templates.AddRange(markerTemplatesFromMarkers);

            var cloudDocuments = orderedDocuments.Select(x => CreateDocumentInfo(x, templateMap)).ToList();

            // Markers are emitted ordered by document id, then OrderingNumber, regardless of the
            // document ordering.
            var cloudMarkers = markers.OrderBy(marker => marker.MarkingDocument.Id).ThenBy(marker => marker.OrderingNumber).Select(marker => CreateMarker(marker, templateMap)).ToList();

            // These are the canonical ids; only templates whose own id is among them are emitted.
            var mappedTemplates = templateMap.Values.Distinct().ToList();

            var cloudTemplates = new List<ICloudMarkerTemplate>();
            var processedPairs = new HashSet<(int,string)>();

            foreach (var template in templates)
            {
                // A template is skipped when its id was mapped to another id, meaning the same
                // content exists under a different id. It is also skipped when the same id and
                // content pair was already emitted, for example a template shared by two
                // documents.
                if (mappedTemplates.Contains(template.Id) && processedPairs.Add((template.Id, template.Content)))
                {
                    var cloudTemplate = new CloudMarkerTemplate
                    {
                        Id = template.Id,
                        Content = _cloudSettingsConverter.ConvertToCloud(template.Content)
                    };

                    cloudTemplates.Add(cloudTemplate);
                }
            }

            var cloudProject = new CloudProject
            {
                Name = projectName,
                Markers = cloudMarkers,
                Templates = cloudTemplates,
                Documents = cloudDocuments,
            };

            var addedImageIds = new List<string>();
            // Image settings are read from the converted template contents, which is why the
            // templates are built first.
            var images = cloudProject.Templates.SelectMany(template => template.Content.OfType<ICloudImageSettings>());
            foreach (var templateImage in images)
            {
                // The image id is the hash of the image data and is written back into the
                // template's settings, so templates refer to the project-level image. Identical
                // data in several templates is stored once.
                templateImage.ImageId = _hashBuilder.BuildFor(templateImage.ImageData);
                if (!addedImageIds.Contains(templateImage.ImageId))
                {
                    cloudProject.Images.Add(new CloudImage { Id = templateImage.ImageId, ImageData = templateImage.ImageData });
                    addedImageIds.Add(templateImage.ImageId);
                }
            }

            return cloudProject;
        }

        /// <summary>
        /// Converts a single template as is, with no hashing, deduplication or id mapping.
        /// </summary>
        public ICloudMarkerTemplate CreateTemplate(IMarkerTemplate template)
        {
            return new CloudMarkerTemplate
            {
                Id = template.Id,
                Content = _cloudSettingsConverter.ConvertToCloud(template.Content)
            };
        }
    }
}
