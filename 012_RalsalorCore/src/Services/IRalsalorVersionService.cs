/*
 * Exposes the application version as a read-only string.
 */
namespace Ralsalor.Core.Services
{
    public interface IRalsalorVersionService
    {
        string Version { get; }
    }
}
