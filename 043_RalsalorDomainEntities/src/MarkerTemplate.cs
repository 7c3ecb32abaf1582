/*
 * Marker template with an id and its content stored as a string.
 */
namespace Ralsalor.Domain.Entities
{
    public class MarkerTemplate : IMarkerTemplate
    {
        public int Id { get; set; }

        public string Content { get; set; }
    }
}
