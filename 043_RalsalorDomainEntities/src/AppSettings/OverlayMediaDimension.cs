/*
 * Extends the shared media dimension with a settable overlay description string.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class OverlayMediaDimension : MediaDimension, IOverlayMediaDimension
    {
        public string OverlayDescription { get; set; }
    }
}
