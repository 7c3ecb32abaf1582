/*
 * Copy handler, with a check for whether copying is supported.
 */
namespace Ralsalor.Core.Services
{
    public interface IClipboardCopyService
    {
        bool IsSupported();
        void Copy();
    }
}
