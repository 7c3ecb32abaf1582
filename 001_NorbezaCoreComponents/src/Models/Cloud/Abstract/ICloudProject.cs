/*
 * Root of a cloud project: its name, a text bounding box flag, and lists of markers, templates,
 * images and document records.
 */
using System.Collections.Generic;

namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudProject
    {
        string Name { get; set; }
        bool TextBoundingBoxRendering { get; set; }
        IList<ICloudMarker> Markers { get; set; }
        IList<ICloudMarkerTemplate> Templates { get; set; }
        IList<ICloudImage> Images { get; set; }
        IList<ICloudDocumentInfo> Documents { get; set; }
    }
}
