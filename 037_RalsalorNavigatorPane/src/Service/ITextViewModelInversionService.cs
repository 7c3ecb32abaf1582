/*
 * Declares inverting a text view model around an indicator and occurrence under the given options,
 * returning a text view model.
 */
using Ralsalor.Core.MarkerComponents;
using Ralsalor.NavigatorPane.Command.Args;

namespace Ralsalor.NavigatorPane.Service
{
    public interface ITextViewModelInversionService
    {
        ITextViewModel Inverse(ITextViewModel viewModel, string indicator, int occurence, InversionIndicatorOptions options);
    }
}
