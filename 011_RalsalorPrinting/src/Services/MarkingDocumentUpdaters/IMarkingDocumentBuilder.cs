/*
 * Builds a marking document from the state of a navigator view model.
 */
namespace Ralsalor.Printing.Services.MarkingDocumentUpdaters
{
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;

    public interface IMarkingDocumentBuilder
    {
        IMarkingDocument BuildFromNavigator(INavigatorViewModelCore navigator);
    }
}
