/*
 * Cloud document record: its id; the ids of its device, media, marking mode and template; its
 * name; a version string; a Settings integer; and a text bounding box flag.
 */
namespace Norbeza.Core.Components.Models.Cloud.Abstract
{
    public interface ICloudDocumentInfo
    {
        int Id { get; set; }
        int DeviceId { get; set; }
        int MediaId { get; set; }
        int MarkingModeId { get; set; }
        string Name { get; set; }
        int Settings { get; set; }
        int TemplateId { get; set; }
        string Version { get; set; }
        bool TextBoundingBoxRendering { get; set; }
    }
}
