/*
 * Builds a detached copy of a marking document and turns its settings, template and markers into
 * DTOs. Scalar fields are copied directly. Each marker is rebuilt as a MarkerDto and linked back
 * to this copy, so the new graph points at itself rather than at the source document. Project is
 * not copied here; ProjectDto assigns it after construction.
 */
using System.Collections.Generic;
using System.Linq;
using Ralsalor.Core.Helpers;
using Ralsalor.Domain.Entities;

namespace Ralsalor.Business.DataTransferObjects
{
    public class MarkingDocumentDto : IMarkingDocument
    {
        public int Id { get; set; }

        public IProject Project { get; set; }

        public string Name { get; set; }

        public int DeviceId { get; set; }

        public int MarkingModeId { get; set; }

        public int MediaId { get; set; }

        public IDocumentSettings DocumentSettings { get; set; }

        public IMarkerTemplate MarkerTemplate { get; set; }

        public IList<IMarker> Markers { get; }

        public IList<IMarkingDocumentLog> Logs { get; }

        public string Version { get; set; }

        public bool IsLoadable { get; set; }

        public bool TextBoundingBoxRendering { get; set; }

        public MarkingDocumentDto()
        {
            Markers = new List<IMarker>();
            Logs = new List<IMarkingDocumentLog>();
        }

        public MarkingDocumentDto(IMarkingDocument document)
        {
            if (document == null) return;
            
            Id = document.Id;
            Name = document.Name;
            DeviceId = document.DeviceId;
            MarkingModeId = document.MarkingModeId;
            MediaId = document.MediaId;
            Version = document.Version;
            IsLoadable = document.IsLoadable;
            TextBoundingBoxRendering = document.TextBoundingBoxRendering;

            // A DTO is created even when the source has no settings or template, which gives
            // default-valued objects instead of null.
            DocumentSettings = new DocumentSettingsDto(document.DocumentSettings);
            MarkerTemplate = new MarkerTemplateDto(document.MarkerTemplate);
            Markers = document.Markers?.Select(e => new MarkerDto(e)).ToList<IMarker>() ?? new List<IMarker>();
            // This runs after the list is built, so every wrapped marker points at this copy and
            // not at the source document.
            Markers.ForEach(e => e.MarkingDocument = this);

            Logs = new List<IMarkingDocumentLog>();
        }
    }
}
