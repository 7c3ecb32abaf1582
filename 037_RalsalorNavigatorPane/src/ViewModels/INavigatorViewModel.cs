/*
 * Contract for the navigator pane's main view model. It joins the core navigator, marker list and
 * selection contracts with disposal. It adds error-filtering and search sub view models plus copy,
 * paste, cut, edit, remove and refresh commands.
 */
using System;
using System.ComponentModel;
using Prism.Commands;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;

namespace Ralsalor.NavigatorPane.ViewModels
{
    public interface INavigatorViewModel : INavigatorViewModelCore, IMarkerListWithSettings, ISelectableMarkersList, INotifyPropertyChanged, IDisposable
    {
        IMarkersErrorFilteringViewModel ErrorFilteringViewModel { get; }

        IMarkerSearchComponentViewModel SearchViewModel { get; }

        void RefreshFilteredMarkerCollection();

        DelegateCommand CopyCommand { get; }

        DelegateCommand PasteCommand { get; }

        DelegateCommand CutCommand { get;}

        DelegateCommand StartEdit { get; }

        DelegateCommand RemoveSelected { get; }

        DelegateCommand RefreshMarkers { get; }
    }
}
