/*
 * Paste, copy and cut operations that each act on an editable grid component; only paste also
 * takes the text to insert.
 */
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Services
{
    public interface IStandardStringOperationService
    {
        void PasteText(IEditableGridComponentViewModel component, string text);

        void CopyText(IEditableGridComponentViewModel component);

        void CutText(IEditableGridComponentViewModel component);
    }
}
