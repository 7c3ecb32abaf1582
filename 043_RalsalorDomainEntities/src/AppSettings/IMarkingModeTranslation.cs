/*
 * A translated description, in one language, for a marking mode.
 */
namespace Ralsalor.Domain.Entities.AppSettings
{
    public interface IMarkingModeTranslation : ITranslation
    {
        IMarkingMode MarkingMode { get; set; }
    }
}
