/*
 * Translation text linked back to the marking mode it describes.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public class MarkingModeTranslation : Translation, IMarkingModeTranslation
    {
        public IMarkingMode MarkingMode { get; set; }
    }
}
