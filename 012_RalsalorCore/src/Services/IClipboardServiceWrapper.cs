/*
 * Pairs each clipboard action with its Can check, and adds a paste of given text into an editable
 * grid component.
 */
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.Services
{
    public interface IClipboardServiceWrapper
    {
        bool CanCopy();
        void Copy();
        bool CanPaste();
        void Paste();
        void Paste(IEditableGridComponentViewModel component, string text);
        bool CanCut();
        void Cut();
    }
}
