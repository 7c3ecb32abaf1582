using Ralsalor.Core.ViewModels;
using Norbeza.Core.Components.Models.Ralsalor.Abstract;

namespace Ralsalor.Printing.GridReliant.Factories
{
    /// <summary>
    /// Builds the view model of a text box's laid-out lines, each line placed by its alignment.
    /// </summary>
    public interface ITextLinesInformationViewModelFactory
    {
        ITextLinesInformationViewModel CreateFor(Common.Models.ITextLinesInformation textLinesInformation, ITextBoxSettings settings);
    }
}
