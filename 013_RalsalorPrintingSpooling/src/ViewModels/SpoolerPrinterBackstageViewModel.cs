using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.Properties;
using Ralsalor.Printing.Spooling.Services;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.Spooling.ViewModels;

/// <summary>
/// Backstage page of a spooler printer: the print queues are searched in the background, the
/// driver settings of the chosen queue can be edited, and printing sends the queue and its DEVMODE
/// with the print settings to the print server.
/// </summary>
public abstract class SpoolerPrinterBackstageViewModel : PrinterBackstageViewModelBase, IPrinterBackstageViewModel
{
    #region Vars

    private readonly IEventAggregator _eventAggregator;
    private readonly ITaskFactoryWrapper _taskFactoryWrapper;
    private readonly IPrintPreviewViewModel _printPreview;
    private readonly ISpoolerPrintingService _printingService;
    private readonly IPrintSummaryViewModel _printSummary;

    private IMedia _media;
    private string _documentTemplate;
    private IPrintRelatedBackstageViewModel _backstage;
    private bool _isBusy;
    private bool _isPrinterToMediaAssignmentRequested;

    #endregion

    #region Constructor

    protected SpoolerPrinterBackstageViewModel(IEventAggregator eventAggregator, ITaskFactoryWrapper taskFactoryWrapper,
        IPrintPreviewViewModel printPreviewViewModel, ISpoolerPrintingService printingService, IPrintSummaryViewModel printSummaryViewModel)
    {
        _eventAggregator = eventAggregator;
        _taskFactoryWrapper = taskFactoryWrapper;
        _printPreview = printPreviewViewModel;
        _printingService = printingService;
        _printSummary = printSummaryViewModel;
        PrinterPropertiesCommand = new DelegateCommand(OnPrinterPropertiesExecute, OnPrinterPropertiesCanExecute);
    }

    #endregion

    #region Properties

    /// <summary>
    /// The printer code of the documents this backstage prints.
    /// </summary>
    protected abstract int SupportedPrinter { get; }

    protected IMedia Media => _media;

    public IPrintPreviewViewModel PrintPreview => _printPreview;

    public IPrintSummaryViewModel PrintSummary => _printSummary;

    public bool IsBusy
    {
        get => _isBusy;
        private set => SetProperty(ref _isBusy, value);
    }

    public string BusyContent => Resources.SearchingPrintersBusyContent;

    public bool IsPrinterPropertiesChangeEnabled => true;

    public DelegateCommand PrinterPropertiesCommand { get; }

    public bool IsPrinterToMediaAssignmentRequested
    {
        get => _isPrinterToMediaAssignmentRequested;
        set => SetProperty(ref _isPrinterToMediaAssignmentRequested, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// The DEVMODE sent with the job, made from the queue's DEVMODE for the current media.
    /// </summary>
    protected abstract byte[] ProcessDevMode(byte[] devMode);

    /// <summary>
    /// The queue search runs in the background; preview and summary are set up meanwhile.
    /// </summary>
    public void Initialize(int deviceId, IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
    {
        _media = media;
        _documentTemplate = documentTemplate;
        _backstage = backstage;
        IsPrinterToMediaAssignmentRequested = false;
        SelectedDevice = null;

        IsBusy = true;
        _taskFactoryWrapper.CreateTaskContinuation(_printingService.FindDevices(), OnDevicesFound);

        PrintPreview.Initialize(media, documentTemplate, backstage);
        PrintSummary.Initialize(media, backstage.PrinterSettings, backstage.DocumentSettings);
    }

    public bool IsSupported(int deviceId)
    {
        return deviceId == SupportedPrinter;
    }

    /// <summary>
    /// Stops showing the queues found.
    /// </summary>
    public void UnsubscribeEvents()
    {
        Devices.Clear();
    }

    /// <summary>
    /// The job carries the selected queue and its DEVMODE; the print server hands it to the
    /// spooling processor.
    /// </summary>
    public void Print(IMarkingDocument document, bool printFirst, IPrintSettings settings)
    {
        var device = (ISpoolerDeviceViewModel)SelectedDevice;
        var spoolerPrintSettings = new SpoolerPrintSettings(_backstage, _documentTemplate)
        {
            Device = device,
            DevMode = ProcessDevMode(device.Queue.DevMode)
        };
        spoolerPrintSettings.Rewrite(settings);

        _eventAggregator.GetEvent<PrintDocumentRequestEvent>().Publish(new PrintDocumentRequest(document, device, spoolerPrintSettings));
        // When only the first marker is printed the backstage stays open for the rest.
        if (printFirst)
        {
            return;
        }
        _eventAggregator.GetEvent<CloseBackstageEvent>().Publish(true);
        _eventAggregator.GetEvent<ActivateSpecificPaneEvent>().Publish(3);
    }

    protected override void OnSelectedDeviceChanged()
    {
        _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Publish(true);
        PrinterPropertiesCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// The list is replaced, not filled, and the first queue is selected.
    /// </summary>
    private void OnDevicesFound(Task<IList<IDeviceViewModel>> task)
    {
        Devices = new ObservableCollection<IDeviceViewModel>(task.Result);
        RaisePropertyChanged(nameof(Devices));
        if (Devices.Count > 0)
        {
            SelectedDevice = Devices[0];
        }
        IsBusy = false;
    }

    /// <summary>
    /// The driver dialog edits the queue's DEVMODE; it is kept for the next print.
    /// </summary>
    private void OnPrinterPropertiesExecute()
    {
        var device = (ISpoolerDeviceViewModel)SelectedDevice;
        var devMode = device.Queue.DevMode;
        _printingService.OpenPrinterProperties(device.ModelName, ref devMode);
        device.Queue.DevMode = devMode;
    }

    private bool OnPrinterPropertiesCanExecute()
    {
        return SelectedDevice is ISpoolerDeviceViewModel;
    }

    #endregion
}
