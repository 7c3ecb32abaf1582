/*
 * Document settings holding integer full-cut, half-cut and marker-orientation values, plus
 * center-line and underline flags.
 */
namespace Ralsalor.Domain.Entities
{
    public interface IDocumentSettings
    {
        int Id { get; set; }
        int FullCutSettings { get; set; }
        int HalfCutSettings { get; set; }
        bool CenterLine { get; set; }
        bool UnderLine { get; set; }
        int MarkerOrientation { get; set; }
    }
}
