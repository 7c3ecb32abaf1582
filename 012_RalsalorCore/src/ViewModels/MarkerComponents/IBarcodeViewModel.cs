using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.TemplateSelectors;

namespace Ralsalor.Core.ViewModels.MarkerComponents
{
    public interface IBarcodeViewModel : IVariableSequenceComponentViewModel
    {
        /// <summary>
        /// Contains the model of the content with it's original variable parts.
        /// </summary>
        ITextViewModel EncodedTextModel { get; set; }

        /// <summary>
        /// Contains the textual representation of this content with variables evaluated.
        /// Can be used for getting information.
        /// Modifying this value does not affect the content in the designer.
        /// </summary>
        string EncodedText { get; set; }

        string BarcodeColor { get; set; }
    }
}
