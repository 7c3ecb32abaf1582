/*
 * Shows the markers of the opened document in MarkersList and keeps the list's selection and the
 * view model's SelectedMarkerControllers in step through a MultiSelectHelper. A new helper is made
 * each time a view model is set.
 */
using System.Windows.Controls;
using Ralsalor.Business.Views;
using Ralsalor.Core.Views;
using Ralsalor.NavigatorPane.Helpers;

namespace Ralsalor.NavigatorPane.Views
{
    /// <summary>
    /// The navigator of the opened document: its markers in a list, with the list selection kept
    /// in step with the navigator's selected markers.
    /// </summary>
    public partial class NavigatorView : UserControl, INavigatorView
    {
        private MultiSelectHelper _multiSelectHelper;

        public NavigatorView()
        {
            InitializeComponent();
            MarkersList.SelectionChanged += MarkersListSelectionChanged;
        }

        public INavigatorViewModelCore ViewModel
        {
            get => DataContext as INavigatorViewModelCore;
            set
            {
                DataContext = value;
                // The old helper is dropped first, so with a null view model the list's selection
                // changes update nothing.
                _multiSelectHelper = null;
                if (value == null)
                {
                    return;
                }

                // Both callbacks do nothing, so the view needs no work around selection updates.
                _multiSelectHelper = new MultiSelectHelper
                {
                    ViewSelectedItems = MarkersList.SelectedItems,
                    BeginUpdateSelectionInView = () => { },
                    EndUpdateSelectionInView = () => { }
                };
                // Set last, once the helper already holds the list's SelectedItems.
                _multiSelectHelper.SelectedItems = value.SelectedMarkerControllers;
            }
        }

        private void MarkersListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Passes only what the list added and removed, not the whole selection.
            _multiSelectHelper?.ViewSelectionChanged(e.AddedItems, e.RemovedItems);
        }
    }
}
