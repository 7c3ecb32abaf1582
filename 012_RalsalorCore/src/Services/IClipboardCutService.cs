/*
 * Cut handler, with a check for whether cutting is supported.
 */
namespace Ralsalor.Core.Services
{
    public interface IClipboardCutService
    {
        bool IsSupported();
        void Cut();
    }
}
