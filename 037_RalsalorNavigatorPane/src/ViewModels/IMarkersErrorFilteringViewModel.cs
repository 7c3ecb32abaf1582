/*
 * Contract for filtering markers by errors through a popup tree of filter nodes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Ralsalor.Core.ViewModels;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public interface IMarkersErrorFilteringViewModel
    {
        ObservableCollection<Core.IFilteringTreeNode> FilteringTreeNodes { get; }

        bool IsFilteringPopupOpen { get; set; }

        DelegateCommand ShowMarkersFilterBoxCommand { get; }

        bool FilteringActive { get; }

        bool FilteringEffective { get; set; }

        void UpdateFilteringTreeErrorQuantites(IList<IMarkerViewModel> markers);

        /// <summary>
        /// Its bool-of-object shape fits a Predicate&lt;object&gt;, the form WPF collection views
        /// take as a filter.
        /// </summary>
        bool MarkersErrorFilter(object item);

        void RefreshErrors();

        void RefreshFilteringIsActive();
    }
}
