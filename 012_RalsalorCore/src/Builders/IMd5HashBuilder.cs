/*
 * Two overloads that each build a string for a byte array or for a string.
 */
namespace Ralsalor.Core.Builders
{
    public interface IMd5HashBuilder
    {
        string BuildFor(byte[] data);
        string BuildFor(string data);
    }
}
