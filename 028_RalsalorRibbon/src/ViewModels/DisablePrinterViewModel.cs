/*
 * Lists installed printers for the user and saves the ones marked as disabled. Refresh and
 * OnLoaded start LoadPrinters without awaiting it; it clears the list, runs the provider's printer
 * search through the task factory wrapper, and wraps each result in a PrinterInfoViewModel. IsBusy
 * is set while loading, and each change re-evaluates whether RefreshCommand can run. Save reads
 * each row back with GetInfo and passes only the disabled entries to the provider.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Ralsalor.Core.Services;
using Ralsalor.Core.Wrappers;
using Ralsalor.Database.Core.Printing;
using Prism.Commands;
using Prism.Mvvm;
using Ralsalor.Core.Helpers;

namespace Ralsalor.Ribbon.ViewModels;

public class DisablePrinterViewModel : BindableBase, IDisablePrinterViewModel
{
    private readonly IPrinterInfoProvider printerInfoProvider;
    private readonly ITaskFactoryWrapper taskFactoryWrapper;

    private bool isBusy;
    private readonly ObservableCollection<IPrinterInfoViewModel> printers;
    private readonly DelegateCommand refreshCommand;
    private readonly DelegateCommand saveCommand;

    public ObservableCollection<IPrinterInfoViewModel> Printers => printers;

    public DelegateCommand RefreshCommand => refreshCommand;
    public DelegateCommand SaveCommand => saveCommand;

    
    public DisablePrinterViewModel(IPrinterInfoProvider printerInfoProvider, ITaskFactoryWrapper taskFactoryWrapper)
    {
        this.printerInfoProvider = printerInfoProvider;
        this.taskFactoryWrapper = taskFactoryWrapper;

        printers = new ObservableCollection<IPrinterInfoViewModel>();
        // Only Refresh gets a can-execute check; Save has none, so it stays enabled while a load
        // is running.
        refreshCommand = new DelegateCommand(Refresh, CanRefresh);
        saveCommand = new DelegateCommand(Save);
    }

    private void Refresh()
    {
        // The task is discarded, so Refresh returns before loading finishes and nothing here
        // awaits its outcome.
        _ = LoadPrinters();
    }

    private bool CanRefresh()
    {
        return !IsBusy;
    }

    private void Save()
    {
        // The LINQ query is deferred, so GetInfo and the IsDisabled filter run only when
        // SavePrintersInfo enumerates the sequence.
        var printerInfos = Printers
            .Select(e => e.GetInfo())
            .Where(e => e.IsDisabled);
        printerInfoProvider.SavePrintersInfo(printerInfos);
    }

    private async Task LoadPrinters()
    {
        try
        {
            IsBusy = true;
            // Clearing before the await empties the list at once rather than when the search
            // completes.
            Printers.Clear();
                
            var printerInfos = await taskFactoryWrapper.CreateTaskWithReturnValue(GetInfo);
            // A null result or null entries are skipped, leaving the list empty or partial instead
            // of throwing.
            if (printerInfos != null)
            {
                Printers.AddRange(
                    printerInfos
                        .Where(e => e != null)
                        .Select(e => new PrinterInfoViewModel(e)));
            }
        }
        finally
        {
            // Runs even if the search throws, so RefreshCommand cannot stay disabled.
            IsBusy = false;
        }
    }

    public void OnLoaded()
    {
        Refresh();
    }

    public bool IsBusy
    {
        get => isBusy;
        // SetProperty calls the callback only when the value really changes, so repeated
        // assignments raise no extra events.
        set => SetProperty(ref isBusy, value, RaiseAllCommandsCanExecuteChanged);
    }

    private IList<IPrinterInfo> GetInfo()
    {
        return printerInfoProvider.SearchForInstalledPrinters();
    }

    private void RaiseAllCommandsCanExecuteChanged()
    {
        RefreshCommand.RaiseCanExecuteChanged();
    }
}
