/*
 * Top-level project holding its name and lists of markers, templates, images and document infos,
 * plus a bounding-box rendering flag. Every list starts empty, so callers can add items without
 * checking for null.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudProject : Abstract.ICloudProject
    {
        public string Name { get; set; }
        public IList<Abstract.ICloudMarker> Markers { get; set; } = new List<Abstract.ICloudMarker>();
        public IList<Abstract.ICloudMarkerTemplate> Templates { get; set; } = new List<Abstract.ICloudMarkerTemplate>();
        public IList<Abstract.ICloudImage> Images { get; set; } = new List<Abstract.ICloudImage>();
        public IList<Abstract.ICloudDocumentInfo> Documents { get; set; } = new List<Abstract.ICloudDocumentInfo>();
        public bool TextBoundingBoxRendering { get; set; }
    }
}
