using Ralsalor.Core.Controller;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Ralsalor.Core.Views
{
    /// <summary>
    /// Raises PropertyChanged so bound WPF views can react when these members change.
    /// </summary>
    public interface ISelectebleMarkersList:INotifyPropertyChanged
    {
        decimal AutoSize { get; set; }
        /// <summary>
        /// Range collection, so selection changes can be applied as a batch.
        /// </summary>
        ObservableRangeCollection<IMarkerController> SelectedMarkerControllers { get; }
        ObservableCollection<IMarkerController> MarkerControllers { get; }
    }
}
