/*
 * Commands that invert marker content and open its settings dialog.
 */
using Prism.Commands;

namespace Ralsalor.Core.Services
{
    public interface IMarkerContentInverseService
    {
        DelegateCommand InverseCommand { get; }
        DelegateCommand ShowSettingsDialogCommand { get; }
    }
}
