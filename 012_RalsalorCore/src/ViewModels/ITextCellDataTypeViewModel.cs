using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels.MarkerComponents;

namespace Ralsalor.Core.ViewModels
{
    public interface ITextCellDataTypeViewModel : ICellDataTypeViewModel, ICustomRichTextBoxViewModel
    {
        /// <summary>
        /// Model that contains actual text rendered in the designer.
        /// </summary>
        ITextViewModel PreviewText { get; }

        /// <summary>
        /// Model that contains text that will the CellDataType set when CellDataType.UpdateFromComponent
        /// is called.
        /// Will be set after CellDataType.UpdateFromComponent is called.
        /// </summary>
        ITextViewModel NewValue { get; set; }
    }
}
