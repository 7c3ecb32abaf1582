/*
 * View model for a dialog that prints a marking document or sends only its first marker, and shows
 * a paged preview of what will go out. Setting DocumentToPrint loads the media and document
 * settings. From then on, every change to copies, range, order or sorting cancels the preview run
 * in flight and starts a new one through the task wrapper. That run turns the chosen ranges into a
 * flat marker list and computes the marker count and media length, and its continuation fills
 * MarkerControllersPreview. Validation errors from the IDataErrorInfo indexer and from printer
 * settings events collect in one dictionary under a shared lock, and any entry disables both print
 * commands. The event subscriptions made in the constructor stay until UnsubscribeEvents is
 * called.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Servers;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Properties;
using Resources = Ralsalor.Printing.Properties.Resources;

#endregion

namespace Ralsalor.Printing.ViewModel
{
    public class PrintDialogViewModel : NotificationObject, IPrintDialogViewModel, IDataErrorInfo, IMarkerListWithSettings
    {
        #region fields

        /// <summary>
        /// Guards _errors, _cancellableTask and _previewMarkers between UI handlers and the preview
        /// run; it is also passed into PreviewSettings. Monitor locks are re-entrant, so
        /// DoPreviewChange can be called from inside the indexer's lock.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Accepts comma-separated items of digits with an optional hyphen and optional second
        /// number, with no spaces: "1-3,5" and "7-" match, while "" and "1, 2" do not.
        /// </summary>
        private readonly Regex _rangeRegex = new Regex("^(?:[0-9]+\\-?(?:[0-9]+)?,)*(?:[0-9]+\\-?(?:[0-9]+)?)$");
        /// <summary>
        /// Keyed by property name ("CustomRangeText") or "Settings"; the value is never read, only
        /// presence counts, and any entry makes ValidatePrintDialogSettings return false.
        /// </summary>
        private readonly Dictionary<string, bool> _errors = new Dictionary<string, bool>();
        private readonly IEventAggregator _eventAggregator;
        private readonly IPrintRangeService _printRangeService;
        private readonly ISaveDocumentService _saveDocumentService;
        private readonly IPrintManagementService _printManagementService;
        private readonly IMediaRepository _mediaRepository;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IPrintPreviewService _printPreviewService;
        private readonly ObservableCollection<IDeviceViewModel> _devices = new ObservableCollection<IDeviceViewModel>();
        private readonly ObservableCollection<IMarkerController> _markerControllers = new ObservableCollection<IMarkerController>();
        private readonly ObservableCollection<IMarkerPreviewViewModel> _markerPrewieControllers = new ObservableCollection<IMarkerPreviewViewModel>();
        private readonly List<SortingComboModel> _sortingModes;
        private readonly IList<IMarker> _selectedMarkers;
        private readonly DelegateCommand _doPrintDelegateCommand;
        private readonly DelegateCommand _prevPreviewDelegateCommand;
        private readonly DelegateCommand _nextPreviewDelegateCommand;
        private readonly DelegateCommand _lastpagePreviewDelegateCommand;
        private readonly DelegateCommand _firstpagePreviewDelegateCommand;
        private readonly DelegateCommand _printFirstDelegateCommand;
        private IDeviceViewModel _selectedDevice;
        private int _copies;
        private bool _rangeAll;
        private bool _rangeSelected;
        private bool _rangeCustom;
        private string _customRangeText;
        private bool _reverseOrder;
        private bool _printMode = false;
        private string _mediaWarning;
        private IMarkingDocument _documentToPrint;
        private IMedia _media;
        private decimal _mediaLengthInCentimeters;
        private int _markersCount;
        private decimal _autoSize;
        private string _markerTemplate;
        private int _maximumMarkerWidth;
        /// <summary>
        /// The preview run most recently started; it is set to null once its result has been
        /// applied, so a later DoPreviewChange has nothing to cancel.
        /// </summary>
        private CancellableTask _cancellableTask;
        private string _busyContent;
        /// <summary>
        /// Starts true, so the dialog shows as busy until a LockGuiEvent reports otherwise.
        /// </summary>
        private bool _isBusy = true;
        private int _maxCopies;
        private Visibility _showPreviewNavigation;
        private int _markersPage;
        private int _firstMarkerOnPreview;
        private int _lastMarkerOnPreview;
        private bool _isContinousMedia;
        private bool _isReadOnly = true;
        /// <summary>
        /// Flattened marker list from the last run with recalculatePages true; paging reuses it
        /// without rebuilding ranges.
        /// </summary>
        private List<IMarker> _previewMarkers;
        private int _markersPerPageOnPreview = 500;
        private SortingComboModel _selectedSortingMode;
        private IDocumentSettingsViewModel _documentSettings;
        private int _printerId;
        private IPrintDialogPrinterSettings _printerSettings;
        private bool _doNotSaveInLog;

        #endregion
        #region constructors

        public PrintDialogViewModel(IEventAggregator eventAggregator,
                IPrintRangeService printRangeService,
                ISaveDocumentService saveDocumentService,
                IPrintManagementService printManagementService,
                IMediaRepository mediaRepository,
            ITaskFactoryWrapper taskFactoryWrapper, IPrintPreviewService printPreviewService)
        {
            _eventAggregator = eventAggregator;
            _printRangeService = printRangeService;
            _saveDocumentService = saveDocumentService;
            _printManagementService = printManagementService;
            _mediaRepository = mediaRepository;
            _taskFactoryWrapper = taskFactoryWrapper;
            _printPreviewService = printPreviewService;
            _errors = new Dictionary<string, bool>();
            // The Copies and RangeAll setters run before the commands exist. With DocumentToPrint
            // still null, DoPreviewChange only sets MarkersCount and media length to 0. Those
            // already hold 0, so their setters return before touching the commands.
            Copies = 1;
            RangeAll = true;
            _devices = new ObservableCollection<IDeviceViewModel>();
            // Both commands share one can-execute check; DoPrint sends the full job, PrintFirst
            // calls ExecutePrint with oneOnly true.
            _doPrintDelegateCommand = new DelegateCommand(DoPrintMethod, ValidatePrintDialogSettings);
            _printFirstDelegateCommand = new DelegateCommand(DoSaveMethod, ValidatePrintDialogSettings);
            _firstpagePreviewDelegateCommand = new DelegateCommand(OnShowFirstPagePreview, () => MarkersPageOnPreview > 0);
            // Example: 1203 markers give 3 pages, so next and last stay enabled while the page
            // index is 0 or 1; with 0 markers, 0 < -1 is false and both are disabled.
            _nextPreviewDelegateCommand = new DelegateCommand(OnNextPagePreview, () => MarkersPageOnPreview < PageCountOnPreviev - 1);
            _prevPreviewDelegateCommand = new DelegateCommand(OnPrevPagePreview, () => MarkersPageOnPreview > 0);
            _lastpagePreviewDelegateCommand = new DelegateCommand(OnShowLastPagePreview, () => MarkersPageOnPreview < PageCountOnPreviev - 1);
            _selectedMarkers = new List<IMarker>();

            // Device status arrives on the UI thread; publishing the request right after
            // subscribing asks the device side to send the current list.
            _eventAggregator.GetEvent<DevicesStatusEvent>()?.Subscribe(ChangeDeviceList, ThreadOption.UIThread);
            _eventAggregator.GetEvent<DeviceStatusRequestEvent>()?.Publish(true);
            _eventAggregator.GetEvent<PrintDialogPrinterSettingsValidationInfoEvent>()?.Subscribe(OnPrinterSettingsValidated);
            _eventAggregator.GetEvent<LockGuiEvent>()?.Subscribe(SetBusyIndicator);
            _eventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Subscribe(ChangePrintPreview);
            // Must follow the command creation above, because this setter raises CanExecuteChanged
            // on all four navigation commands.
            MarkersPageOnPreview = 0;
            _sortingModes = new List<SortingComboModel>() {
                new SortingComboModel(){ Key = Properties.Resources.SortingModeCollated, Value = SortingMode.Collated },
                new SortingComboModel(){ Key = Properties.Resources.SortingModeUncollated, Value = SortingMode.Uncollated },
            };
            // Collated is the first entry, so it is the default; this also runs DoPreviewChange,
            // which with no document only clears counts.
            SelectedSortingMode = SortingModes[0];
        }

        #endregion
        #region properties

        public IList<SortingComboModel> SortingModes
        {
            get { return _sortingModes; }
        }


        /// <summary>
        /// The event's bool payload is ignored; any printer settings change triggers a full
        /// recalculation.
        /// </summary>
        private void ChangePrintPreview(bool value)
        {
            DoPreviewChange(true);
        }

        /// <summary>
        /// The paging handlers move only the page index and pass false, so the cached
        /// _previewMarkers is reused. The commands' can-execute checks keep the index within 0 to
        /// page count minus 1.
        /// </summary>
        private void OnPrevPagePreview()
        {
            MarkersPageOnPreview -= 1;
            DoPreviewChange(false);
        }

        private void OnShowFirstPagePreview()
        {
            MarkersPageOnPreview = 0;
            DoPreviewChange(false);
        }

        private void OnNextPagePreview()
        {
            MarkersPageOnPreview += 1;
            DoPreviewChange(false);
        }

        private void OnShowLastPagePreview()
        {
            MarkersPageOnPreview = PageCountOnPreviev - 1;
            DoPreviewChange(false);
        }

        /// <summary>
        /// Printing is allowed only with a device, a document, no stored errors and a non-zero
        /// marker count. Since DoPreviewChange zeroes the count on a range error or a missing
        /// document, an invalid range disables printing twice over.
        /// </summary>
        private bool ValidatePrintDialogSettings()
        {
            lock (_lock)
            {
                return SelectedDevice != null && DocumentToPrint != null && _errors.Count == 0 && MarkersCount != 0;
            }
        }
        public int MarkersPerPageOnPreview => _markersPerPageOnPreview;

        public int MarkersPageOnPreview
        {
            get { return _markersPage; }
            private set
            {
                _markersPage = value;
                _firstpagePreviewDelegateCommand.RaiseCanExecuteChanged();
                _lastpagePreviewDelegateCommand.RaiseCanExecuteChanged();
                _prevPreviewDelegateCommand.RaiseCanExecuteChanged();
                _nextPreviewDelegateCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Pages are counted over MarkersCount, which already includes copies: 1203 / 500 = 2.406,
        /// rounded up to 3.
        /// </summary>
        private int PageCountOnPreviev => (int)Math.Ceiling(MarkersCount / (double)MarkersPerPageOnPreview);

        /// <summary>
        /// Mirrors external printer-settings validation as a "Settings" entry in _errors.
        /// CanExecuteChanged is raised only when the entry is actually added or removed, not on
        /// repeated identical reports.
        /// </summary>
        private void OnPrinterSettingsValidated(bool settingsValid)
        {
            lock (_lock)
            {
                if (settingsValid && _errors.ContainsKey("Settings"))
                {
                    _errors.Remove("Settings");
                    _doPrintDelegateCommand.RaiseCanExecuteChanged();
                    _printFirstDelegateCommand.RaiseCanExecuteChanged();
                }
                else if (!settingsValid && !_errors.ContainsKey("Settings"))
                {
                    _errors.Add("Settings", true);

                    _doPrintDelegateCommand.RaiseCanExecuteChanged();
                    _printFirstDelegateCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void DoPrintMethod()
        {
            ExecutePrint(false);
        }

        public bool PrintMode
        {
            get { return _printMode; }
            private set{ _printMode = value; }
        }

        private void DoSaveMethod()
        {
            ExecutePrint(true);
        }

        /// <summary>
        /// With oneOnly true the job is not logged in the document and the dialog stays open, so
        /// the user can check the first marker and then print the full job.
        /// </summary>
        private void ExecutePrint(bool oneOnly)
        {
            if (!DoNotSaveInLog && !oneOnly)
            {
                _saveDocumentService.AddAndSaveLogToDocument(DocumentToPrint, LogAction.Print);
            }
            
            // The range is rebuilt from the current range options at print time rather than reused
            // from the preview; sorting falls back to Collated when none is selected.
            var request = new PrintDocumentRequest(
                this.DocumentToPrint,
                this.SelectedDevice, 
                new PrintSettings(
                    this.Copies,
                    this.ReverseOrder,
                    _printRangeService.CreateRangeFor(
                        this.RangeAll, 
                        this.RangeSelected,
                        this.CustomRangeText,
                        this.DocumentToPrint,
                        this.SelectedMarkers), oneOnly)
                {
                    PrinterSettings = PrinterSettings,
                    SortingMode = SelectedSortingMode?.Value ?? SortingMode.Collated

                }
            );

            _eventAggregator.GetEvent<PrintDocumentRequestEvent>().Publish(request);

            // Only a full print closes the modal dialog and switches to the printers panel.
            if (!oneOnly)
            {
                _eventAggregator.GetEvent<CloseModalEvent>().Publish(true);
                _eventAggregator.GetEvent<ShowPrintersPanelEvent>().Publish(true);
            }
        }

        /// <summary>
        /// Reads DocumentToPrint.DeviceId, so the document must be set before a device status event
        /// is handled. The first device is picked only when nothing is selected yet.
        /// </summary>
        private void ChangeDeviceList(DevicesModel devices)
        {
            devices.Apply(this.Devices, DocumentToPrint.DeviceId);
            if (SelectedDevice == null && Devices.Count > 0)
            {
                this.SelectedDevice = this.Devices[0];
            }
        }

        public void PrintSaveMode(bool print)
        {
            PrintMode = print;
        }

        /// <summary>
        /// Computed from PrintMode on every read; PrintMode itself raises no change notification.
        /// </summary>
        public Visibility CopiesVisibility => PrintMode ? Visibility.Visible : Visibility.Collapsed;

        public IPrintDialogPrinterSettings PrinterSettings
        {
            get { return _printerSettings; }
            set{ _printerSettings = value; }
        }

        public int MaxCopies 
        {
            set
            {
                if(value == _maxCopies) return;

                _maxCopies = value;
                RaisePropertyChanged(() => MaxCopies);
                
            }
            get { return _maxCopies; }
        }

        /// <summary>
        /// FirstMarkerOnPreview and LastMarkerOnPreview are 1-based positions on the current
        /// preview page, written by RefreshPreview.
        /// </summary>
        public int FirstMarkerOnPreview 
        {
            set
            {
                if (value == _firstMarkerOnPreview) return;

                _firstMarkerOnPreview = value;
                RaisePropertyChanged(() => FirstMarkerOnPreview);
  
            }
            get { return _firstMarkerOnPreview; }
        }

        public int LastMarkerOnPreview
        {
            set
            {
                if (value == _lastMarkerOnPreview) return;

                _lastMarkerOnPreview = value;
                RaisePropertyChanged(() => LastMarkerOnPreview);
                
            }
            get { return _lastMarkerOnPreview; }
        }

        /// <summary>
        /// Each change to this option, RangeSelected, ReverseOrder, Copies or the sorting mode
        /// cancels any preview run in flight and starts a full recalculation.
        /// </summary>
        public bool RangeAll
        {
            get { return _rangeAll; }
            set
            {
                if (value == _rangeAll)
                {
                    return;
                }

                _rangeAll = value;
                DoPreviewChange(true);
                RaisePropertyChanged(() => RangeAll);
            }
        }

        public bool RangeSelected
        {
            get { return _rangeSelected; }
            set
            {
                if (value == _rangeSelected)
                {
                    return;
                }
                _rangeSelected = value;
                DoPreviewChange(true);
                

                RaisePropertyChanged(() => RangeSelected);
            }
        }

        /// <summary>
        /// This setter does not refresh the preview itself. Raising change for CustomRangeText
        /// makes data-error bindings re-query the indexer, which revalidates the range and
        /// refreshes the preview from there.
        /// </summary>
        public bool RangeCustom
        {
            get { return _rangeCustom; }
            set
            {
                if (value == _rangeCustom)
                {
                    return;
                }
                _rangeCustom = value;
                RaisePropertyChanged(() => RangeCustom);
                RaisePropertyChanged(() => CustomRangeText);
            }
        }

        public bool ReverseOrder
        {
            get { return _reverseOrder; }
            set
            {
                if (value == _reverseOrder)
                {
                    return;
                }

                _reverseOrder = value;
                RaisePropertyChanged(() => ReverseOrder);
                DoPreviewChange(true);
            }
        }

        /// <summary>
        /// As with RangeCustom, the preview and error state follow through the indexer when a
        /// validating binding re-reads this property.
        /// </summary>
        public string CustomRangeText
        {
            get { return _customRangeText; }
            set
            {
                if (value == _customRangeText)
                {
                    return;
                }

                _customRangeText = value;
                RaisePropertyChanged(() => CustomRangeText);
            }
        }

        public string PrintButtonLabel => PrintMode ? Resources.PrintDialogPrintButtonLabel : Resources.PrintDialogSaveButtonLabel;

        public Visibility PrintFirstButtonVisibility => PrintMode ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Must equal the indexer's key for the custom range, so DoPreviewChange can see a stored
        /// range error.
        /// </summary>
        private const string ErrorCategoryRange = "CustomRangeText";
        private const string ErrorCategorySettings = "SettingsValidation";

        public Visibility ShowPreviewNavigation
        {
            get { return _showPreviewNavigation; }
            set
            {
                if (value == _showPreviewNavigation)
                {
                    return;
                }
                _showPreviewNavigation = value;
                RaisePropertyChanged(() => ShowPreviewNavigation);
            }
        }

        /// <summary>
        /// The value must not be null, because its members are read straight away. Printer id,
        /// settings snapshot, template text, media and continuous flag are taken from it before the
        /// preview is recalculated.
        /// </summary>
        public IMarkingDocument DocumentToPrint
        {
            get { return _documentToPrint; }
            set
            {
                _documentToPrint = value;
                PrinterId = DocumentToPrint.DeviceId;
                DocumentSettings = new DocumentSettingsViewModelFromEntity(_documentToPrint.DocumentSettings);
                _markerTemplate = _documentToPrint.MarkerTemplate?.Content;
                _media = _mediaRepository.GetById(this._documentToPrint.MediaId);
                IsContinousMedia = _media.MediaDimension.MediaType.IsContinous;
                DoPreviewChange(true);
            }
        }

        public bool IsContinousMedia
        {
            get { return _isContinousMedia; }
            set
            {
                if (value == _isContinousMedia)
                {
                    return;
                }

                _isContinousMedia = value;
                RaisePropertyChanged(() => IsContinousMedia);
            }
        }

        public IList<IMarker> SelectedMarkers => _selectedMarkers;

        /// <summary>
        /// Multiplies both MarkersCount and the expected media length in RefreshPreview.
        /// </summary>
        public int Copies
        {
            get { return _copies; }
            set
            {
                if (value == _copies)
                {
                    return;
                }
                _copies = value;
                DoPreviewChange(true);
                RaisePropertyChanged(() => Copies);
            }
        }
        /// <summary>
        /// Unlike the other setters there is no equality check, so assigning the same mode again
        /// still recalculates the preview.
        /// </summary>
        public SortingComboModel SelectedSortingMode
        {
            get { return _selectedSortingMode; }
            set
            {
                _selectedSortingMode = value;
                DoPreviewChange(true);
                RaisePropertyChanged(() => SelectedSortingMode);
            }
        }

        /// <summary>
        /// Zero disables printing, so the print commands re-query their can-execute check on every
        /// change.
        /// </summary>
        public int MarkersCount
        {
            get { return _markersCount; }
            set
            {
                if (value == _markersCount)
                {
                    return;
                }
                _markersCount = value;
                this.RaisePropertyChanged(() => this.MarkersCount);
                _doPrintDelegateCommand.RaiseCanExecuteChanged();
                _printFirstDelegateCommand.RaiseCanExecuteChanged();
            }
        }

        public string MediaWarning
        {
            get { return _mediaWarning; }
            set
            {
                if (value == _mediaWarning)
                {
                    return;
                }
                _mediaWarning = value;
                this.RaisePropertyChanged(() => this.MediaWarning);
            }
        }

        public decimal MediaLengthInCentimeters
        {
            get { return _mediaLengthInCentimeters; }
            set
            {
                if (value == _mediaLengthInCentimeters)
                {
                    return;
                }
                _mediaLengthInCentimeters = value;
                this.RaisePropertyChanged(() => this.MediaLengthInCentimeters);
                this.RaisePropertyChanged(() => this.MediaLengthText);
            }
        }


        /// <summary>
        /// Example: 250 cm shows as "2.5 m" and 12500 cm as "125.0 m"; 42.3 cm is rounded up to 43
        /// and passed into the resource's centimetre format.
        /// </summary>
        public string MediaLengthText => MediaLengthInCentimeters >= 100
                    ? string.Format(CultureInfo.InvariantCulture, "{0:N1} m", MediaLengthInCentimeters / 100)
                    : string.Format(CultureInfo.InvariantCulture, Resources.PrintDialogViewModelMediaLengthTextCm, Math.Ceiling(MediaLengthInCentimeters));

        public DelegateCommand DoPrint => _doPrintDelegateCommand;

        public DelegateCommand ShowFirstPagePreview => _firstpagePreviewDelegateCommand;

        public DelegateCommand ShowLastPagePreview => _lastpagePreviewDelegateCommand;

        public DelegateCommand ShowPrevPagePreview => _prevPreviewDelegateCommand;

        public DelegateCommand ShowNextPagePreview => _nextPreviewDelegateCommand;

        public DelegateCommand PrintFirst => _printFirstDelegateCommand;

        /// <summary>
        /// Besides updating the commands, a new selection is broadcast on
        /// SelectedDeviceChangedEvent; Equals avoids re-broadcasting the same device.
        /// </summary>
        public IDeviceViewModel SelectedDevice
        {
            get { return _selectedDevice; }
            set
            {
                if (Equals(value, _selectedDevice))
                {
                    return;
                }

                _selectedDevice = value;
                _doPrintDelegateCommand.RaiseCanExecuteChanged();
                _printFirstDelegateCommand.RaiseCanExecuteChanged();
                _eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?.Publish(SelectedDevice);
                RaisePropertyChanged(() => this.SelectedDevice);
            }
        }

        public ObservableCollection<IDeviceViewModel> Devices => _devices;

        #endregion
        #region methods

        /// <summary>
        /// WPF calls this IDataErrorInfo indexer for each bound property. Only CustomRangeText is
        /// validated; any other name yields an empty result, which also removes a stored entry of
        /// that name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var result = string.Empty;

                if (columnName == "CustomRangeText")
                {
                    result = ValidateCustomRange();
                }

                lock (_lock)
                {
                    var noErrors = string.IsNullOrEmpty(result);
                    var noStoredErrors = !_errors.ContainsKey(columnName);

                    // The error state has not changed. While a custom range is active the preview
                    // is still refreshed, since the text may have changed to another valid range.
                    if (noErrors == noStoredErrors)
                    {
                        if (columnName == "CustomRangeText" && this.RangeCustom)
                        {
                            DoPreviewChange(true);
                        }
                        return result;
                    }
                    // The error state flipped: update _errors, refresh the preview, which zeroes
                    // counts if the range is now invalid, and let the print commands re-evaluate.
                    if (noErrors)
                    {
                        _errors.Remove(columnName);
                    }
                    else
                    {
                        _errors.Add(columnName, true);
                    }
                    if (columnName == "CustomRangeText")
                    {
                        DoPreviewChange(true);
                    }
                    _doPrintDelegateCommand.RaiseCanExecuteChanged();
                    _printFirstDelegateCommand.RaiseCanExecuteChanged();
                }
                return result;
            }
        }

        /// <summary>
        /// Starts a preview run for the current settings; recalculatePages false only moves the
        /// page window over the cached marker list.
        /// </summary>
        private void DoPreviewChange(bool recalculatePages)
        {
            lock (_lock)
            {
                // With an invalid custom range or no document there is nothing to preview: counts
                // and length drop to zero and the preview is emptied, which also disables
                // printing.
                if (_errors.ContainsKey(ErrorCategoryRange) || DocumentToPrint == null || SelectedMarkers == null)
                {
                    MarkersCount = 0;
                    MediaLengthInCentimeters = 0;
                    MarkerControllersPreview.Clear();
                    return;
                }

                // Flags the previous run so its background work and its result are dropped. Only
                // the latest request is ever applied.
                if (_cancellableTask != null)
                {
                    _cancellableTask.Cancelled = true;
                }
                _cancellableTask = new CancellableTask();
                // Captured locally so the continuation checks this run's task, not whatever
                // _cancellableTask holds by the time it runs.
                var task = _cancellableTask;
                _taskFactoryWrapper.StartNewTaskWithLockedGuiAndContinueInGuiThread(
                    () => { RefreshPreview(this._media, task, recalculatePages); },
                    () =>
                    {
                        this.EndTaskSettings(task);
                        this.ChangeDevice(this._media);
                    },
                Properties.Resources.PrintDialogLoadingPreviewMessage);
                
            }
        }

        /// <summary>
        /// Applies a finished run's markers to the preview unless it was cancelled meanwhile.
        /// MaximumMarkerWidth only grows here, so the layout never shrinks back.
        /// </summary>
        private void EndTaskSettings(CancellableTask task)
        {
            lock (_lock)
            {
                if (task.Cancelled)
                {
                    return;
                }

                MarkerControllersPreview.Clear();
                foreach (var i in task.Result)
                {
                    MarkerControllersPreview.Add(i);
                }
                if (MarkerControllersPreview.Count > 0)
                {
                    // Widest marker scaled by Scale percent plus 4: a ViewModelWidth of 201 gives
                    // 201 * 50 / 100 + 4 = 104 in integer arithmetic.
                    int markerWidth = MarkerControllersPreview.Max(i => i.ViewModelWidth) * Scale / 100 + 4;
                    if (markerWidth > MaximumMarkerWidth)
                    {
                        MaximumMarkerWidth = markerWidth;
                    }
                }

                _cancellableTask = null;
            }
        }

        /// <summary>
        /// Runs on a background task. With recalculatePages false, only the window into the cached
        /// _previewMarkers moves. That requires an earlier run with recalculatePages true.
        /// </summary>
        private void RefreshPreview(IMedia media, CancellableTask task, bool recalculatePages)
        {
            PreviewSettings pSettings;
            if (recalculatePages)
            {
                lock (_lock)
                {
                    // A newer request may already have cancelled this run; returning leaves
                    // _previewMarkers as it was.
                    if (task.Cancelled)
                    {
                        return;
                    }
                    var forPrintMarkers = new List<Ralsalor.Domain.Entities.IMarker>();
                    var ranges = _printRangeService.CreateRangeFor(this.RangeAll, this.RangeSelected, this.CustomRangeText, this.DocumentToPrint, this.SelectedMarkers);
                    foreach (var r in ranges)
                    {
                        // Each range contributes a contiguous slice in document order: StartIndex
                        // 2 with Length 3 takes the markers at indices 2, 3 and 4.
                        forPrintMarkers.AddRange(this.DocumentToPrint.Markers.Skip(r.StartIndex).Take(r.Length));
                    }
                    // Reverses the whole concatenated list, not each range separately.
                    if (this.ReverseOrder)
                    {
                        forPrintMarkers.Reverse();
                    }

                    this._previewMarkers = forPrintMarkers;
                }
                // Each marker counts its own NumberOfCopies, times the dialog's Copies: markers
                // with copies 1, 2 and 1 at Copies 3 give 12.
                this.MarkersCount = this._previewMarkers.Sum(i => i.NumberOfCopies) * this.Copies;
                this.MediaLengthInCentimeters = this._printManagementService.CalculateExpectedMediaLengthInCentimeters(
                    this._printerId, 
                    media.MediaDimension,
                    this._previewMarkers,
                    this.Copies,
                    this.SelectedSortingMode.Value);
                // Navigation is shown only when the count exceeds one page of 500; a new
                // calculation always returns to the first page.
                ShowPreviewNavigation = MarkersCount > MarkersPerPageOnPreview ? Visibility.Visible : Visibility.Collapsed;
                MarkersPageOnPreview = 0;
            }
            // Example: page 2 of 1203 markers shows positions 1001 to min(1203, 1500) = 1203.
            FirstMarkerOnPreview = MarkersPageOnPreview * MarkersPerPageOnPreview + 1;
            LastMarkerOnPreview = Math.Min(MarkersCount, (MarkersPageOnPreview + 1) * MarkersPerPageOnPreview);
            pSettings = new PreviewSettings(media, task, this._lock, _markerTemplate, this);
            task.Result = _printPreviewService.CreateMarkersControllersPreview(_previewMarkers, pSettings);
        }

        /// <summary>
        /// Runs in every preview continuation, including cancelled ones. It warns when the document
        /// uses half-cut separators and the media code starts with one of the four listed prefixes;
        /// a null code never matches.
        /// </summary>
        private void ChangeDevice(IMedia media)
        {
            var mediaCode = media.Code ?? string.Empty;
            var newSep = this.DocumentSettings.HalfCutSettings;
            var halfCutNotSupportFlag = mediaCode.StartsWith("JDR") || mediaCode.StartsWith("JSR") || mediaCode.StartsWith("JDC") || mediaCode.StartsWith("JSC");
            this.MediaWarning = newSep == MarkerSeparator.halfCut && halfCutNotSupportFlag 
                ? Properties.Resources.HalfCutNotSupportedForSelectedMedia 
                : string.Empty;
        }
        /// <summary>
        /// Checks in order: empty text, then pattern, then whether the resulting ranges fit the
        /// document. The first failure's message is returned, and an empty string means valid.
        /// </summary>
        private string ValidateCustomRange()
        {
            if (RangeCustom && string.IsNullOrEmpty(CustomRangeText))
            {
                return Resources.PrintDialogCustomRangeValidationEmpty;
            }
            if (RangeCustom && !_rangeRegex.IsMatch(CustomRangeText))
            {
                return Resources.PrintDialogCustomRangeValidationInvalid;
            }

            var forPrintRanges = this._printRangeService.CreateRangeFor(
                this.RangeAll, this.RangeSelected,
                this.CustomRangeText, this.DocumentToPrint,
                this.SelectedMarkers);

            var itemsCount = this.DocumentToPrint.Markers.Count;
            // Out of scope means no ranges at all, or a range ending past the last marker: with 10
            // markers, StartIndex 8 and Length 5 end at 13 > 10.
            bool rangeOutOfScope = forPrintRanges.Count == 0 || forPrintRanges.Any(i => i.StartIndex + i.Length > itemsCount);

            // The scope error is reported only for a custom range; the all and selected options
            // return valid even when they produce no ranges.
            if (RangeCustom && !RangeSelected && rangeOutOfScope)
            {
                return Resources.PrintDialogCustomRangeValidationOutOfScope;
            }
            return string.Empty;
        }

        public int MaximumMarkerWidth
        {
            get { return _maximumMarkerWidth; }
            set
            {
                _maximumMarkerWidth = value;
                RaisePropertyChanged(() => MaximumMarkerWidth);
            }
        }

        /// <summary>
        /// Removes the four subscriptions made in the constructor; the device status request was
        /// only published, so there is nothing to undo for it.
        /// </summary>
        public void UnsubscribeEvents()
        {
            _eventAggregator.GetEvent<DevicesStatusEvent>()?.Unsubscribe(ChangeDeviceList);
            _eventAggregator.GetEvent<PrintDialogPrinterSettingsValidationInfoEvent>()?.Unsubscribe(OnPrinterSettingsValidated);
            _eventAggregator.GetEvent<LockGuiEvent>()?.Unsubscribe(SetBusyIndicator);
            _eventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Unsubscribe(ChangePrintPreview);
        }

        /// <summary>
        /// Drives the busy overlay from LockGuiEvent, both flag and message.
        /// </summary>
        private void SetBusyIndicator(LockGuiArgs value)
        {
            IsBusy = value.Lock;
            BusyContent = value.Message;
        }

        public string BusyContent
        {
            get { return _busyContent; }
            set
            {
                if (value == _busyContent)
                {
                    return;
                }
                _busyContent = value;
                RaisePropertyChanged(() => BusyContent);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (value == _isBusy)
                {
                    return;
                }
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// No object-level error is reported; all errors come per property through the indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Each read returns a new empty collection, so nothing added to it is kept.
        /// </summary>
        public ObservableRangeCollection<IMarkerController> SelectedMarkerControllers => new ObservableRangeCollection<IMarkerController>();

        public ObservableCollection<IMarkerController> MarkerControllers => _markerControllers;

        public ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview => _markerPrewieControllers;

        public IDocumentSettingsViewModel DocumentSettings
        {
            get { return _documentSettings; }
            private set { _documentSettings = value; }
        }

        public int PrinterId
        {
            get { return _printerId; }
            private set { _printerId = value; }
        }

        /// <summary>
        /// Percentage applied to marker widths when sizing the preview; see EndTaskSettings.
        /// </summary>
        public int Scale => 50;

        public decimal AutoSize
        {
            get { return _autoSize; }
            set{ _autoSize = value; }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set{ _isReadOnly = value; }
        }

        public bool DoNotSaveInLog
        {
            get { return _doNotSaveInLog; }
            set{ _doNotSaveInLog = value; }
        }

        /// <summary>
        /// Copies the four cut and line options of the document's settings entity into a standalone
        /// object. A null entity leaves every option at its default value.
        /// </summary>
        class DocumentSettingsViewModelFromEntity : IDocumentSettingsViewModel
        {
            private FullCut _fullCut;
            private MarkerSeparator _halfCut;
            private bool _centerLine;
            private bool _underLine;

            public DocumentSettingsViewModelFromEntity(IDocumentSettings ent)
            {
                if (ent == null)
                {
                    return;
                }

                this.CenterLine = ent.CenterLine;
                this.UnderLine = ent.UnderLine;
                // The entity's values are cast to the FullCut and MarkerSeparator enums;
                // ChangeDevice compares HalfCutSettings with MarkerSeparator.halfCut.
                this.FullCutSettings = (FullCut)ent.FullCutSettings;
                this.HalfCutSettings = (MarkerSeparator)ent.HalfCutSettings;
            }

            public FullCut FullCutSettings
            {
                get { return _fullCut; }
                set { _fullCut = value; }
            }

            public MarkerSeparator HalfCutSettings
            {
                get { return _halfCut; }
                set { _halfCut = value; }
            }

            public bool CenterLine
            {
                get { return _centerLine; }
                set { _centerLine = value; }
            }

            public bool UnderLine
            {
                get { return _underLine; }
                set { _underLine = value; }
            }
        }
        #endregion
    }
}
