/*
 * Describes a document by the ids of its device, media, marking mode and template, plus a name, an
 * integer settings value, a version string and a bounding-box rendering flag.
 */
namespace Norbeza.Core.Components.Models.Cloud.Concrete
{
    public class CloudDocumentInfo : Abstract.ICloudDocumentInfo
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public int MediaId { get; set; }
        public int MarkingModeId {
            get;
            set;
        }
        public string Name { get; set; }
        public int Settings { get; set; }
        public int TemplateId { get; set; }
        public string Version { get; set; }
        public bool TextBoundingBoxRendering { get; set; }
    }
}
