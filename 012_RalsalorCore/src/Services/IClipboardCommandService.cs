/*
 * Copy, paste and cut commands for binding to the user interface.
 */
using Prism.Commands;

namespace Ralsalor.Core.Services
{
    public interface IClipboardCommandService
    {
        DelegateCommand CopyCommand { get; }
        DelegateCommand PasteCommand { get; }
        DelegateCommand CutCommand { get; }
    }
}
