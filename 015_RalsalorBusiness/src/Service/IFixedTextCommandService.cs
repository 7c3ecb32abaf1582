/*
 * Builds a command that sets or clears fixed text on an editable grid component, and tells whether
 * a printer id allows fixed text.
 */
using Ralsalor.Business.Command;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Business.Service
{
    public interface IFixedTextCommandService
    {
        ISetFixedTextCommand CreateSetFixedTextCommand(IEditableGridComponentViewModel componentViewModel, bool @fixed);
        bool CanUseFixedText(int printerId);
    }
}
