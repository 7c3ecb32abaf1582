/*
 * Publishes a new settings value of any type.
 */
namespace Ralsalor.Core.Services
{
    public interface IMarkerSettingsService
    {
        void PublishNewSettingsValue<T>(T value);
    }
}
