/*
 * Groups the ruler, error-filtering and search view models behind one object, so callers can take
 * them as a single dependency.
 */
namespace Ralsalor.NavigatorPane.ViewModels
{
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;


    public interface INavigatorViewModelsFacade
    {
        IRulerViewModel RulerViewModel { get; }
        IMarkersErrorFilteringViewModel MarkersErrorFilteringViewModel { get; }
        IMarkerSearchComponentViewModel MarkerSearchComponentViewModel { get; }
    }
}
