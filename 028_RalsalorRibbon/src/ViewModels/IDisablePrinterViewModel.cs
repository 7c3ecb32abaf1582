/*
 * Lists printer info view models in an observable collection, with refresh and save commands, a
 * busy flag and OnLoaded.
 */
using System.Collections.ObjectModel;
using Prism.Commands;

namespace Ralsalor.Ribbon.ViewModels
{
    public interface IDisablePrinterViewModel
    {
        ObservableCollection<IPrinterInfoViewModel> Printers { get; }

        DelegateCommand RefreshCommand { get; }
        DelegateCommand SaveCommand { get; }

        void OnLoaded();

        bool IsBusy { get; set; }

    }
}
