/*
 * Preview that pairs a marker view with its view model and the width used for that view model.
 */
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.Core.Printing
{
    public interface IMarkerPreviewViewModel : IDataTemplateNameProvider
    {
        IMarkerView View { get; }
        IMarkerViewModel ViewModel { get; }
        int ViewModelWidth { get; }
    }
}
