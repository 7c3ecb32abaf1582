using Ralsalor.Core.Controller;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Raises PropertyChanged so bound WPF views can react when these members change.
    /// </summary>
    public interface ISelectableMarkersList:INotifyPropertyChanged
    {
        decimal AutoSize { get; set; }
        /// <summary>
        /// Range collection, so selection changes can be applied as a batch.
        /// </summary>
        ObservableRangeCollection<IMarkerController> SelectedMarkerControllers { get; }
        RapidRangeObservableCollection<IMarkerController> MarkerControllers { get; }

        /// <summary>
        /// Call after markers are added, removed or edited so sizes and read-only states are
        /// recalculated.
        /// </summary>
        void MarkerLengthChanged();
    }
}
