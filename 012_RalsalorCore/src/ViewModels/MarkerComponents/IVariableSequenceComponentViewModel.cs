using Ralsalor.Domain.Entities;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    /// <summary>
    /// An editable component whose content can come from a variable sequence of the document.
    /// </summary>
    public interface IVariableSequenceComponentViewModel : IEditableGridComponentViewModel
    {
        /// <summary>
        /// Binds the component to the document whose sequences feed its content.
        /// </summary>
        void Init(IMarkingDocument document);
    }
}
