/*
 * Returns a physical hash as a string.
 */
namespace Ralsalor.Core.Services
{
    public interface IPhysicalReader
    {
        string GetPhysicalHash();
    }
}
