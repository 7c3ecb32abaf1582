/*
 * Per-document settings: full-cut and half-cut values, center-line and underline flags, and a
 * marker orientation, stored as integers and booleans.
 */
namespace Ralsalor.Domain.Entities
{
    public class DocumentSettings : IDocumentSettings
    {
        public int Id { get; set; }
        public int FullCutSettings { get; set; }
        public int HalfCutSettings { get; set; }
        public bool CenterLine { get; set; }
        public bool UnderLine { get; set; }
        public int MarkerOrientation { get; set; }
    }
}
