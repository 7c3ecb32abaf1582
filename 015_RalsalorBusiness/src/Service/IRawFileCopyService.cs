/*
 * Copies a file without its read-only attribute and returns a string.
 */
namespace Ralsalor.Business.Service
{
    public interface IRawFileCopyService
    {
        string CopyWithoutReadOnlyAttribute(string fileName);
    }
}
