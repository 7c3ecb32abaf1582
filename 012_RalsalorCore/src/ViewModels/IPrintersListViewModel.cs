/*
 * Observable list of device view models with a settable selected device, a busy state and busy
 * text, plus an UnsubscribeEvents call.
 */
using Ralsalor.Core.Printing;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Ralsalor.Core.ViewModels
{
    public interface IPrintersListViewModel : INotifyPropertyChanged
    {
        ObservableCollection<IDeviceViewModel> Devices { get; }
        IDeviceViewModel SelectedDevice { get; set; }
        bool IsBusy { get; }
        string BusyContent { get; }

        void UnsubscribeEvents();
    }
}
