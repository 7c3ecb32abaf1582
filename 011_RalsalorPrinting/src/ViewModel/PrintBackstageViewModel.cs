/*
 * The backstage print page model. When shown, it builds a printable copy of the navigator's open
 * document and chooses the first printer backstage whose IsSupported accepts the document's
 * device. It initializes that backstage with the media, the template and itself. Changes to range,
 * order, copies, sorting or marker length call RefreshPreview, which asks that backstage's
 * PrintPreview to rebuild and recount, or cancels it while the custom range is invalid. A
 * dictionary of errors guarded by _lock holds the custom range and printer settings validity.
 * Printing needs that dictionary empty, a selected device, a document and a preview count above
 * zero. Print optionally logs the document and passes PrintSettings built from the current choices
 * to the printer backstage.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Data;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Business.Events;
    using Ralsalor.Core;
    using Ralsalor.Core.Controller;
    using Ralsalor.Core.Events;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Services;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Views;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Interfaces.AppSettings;
    using Ralsalor.Printing.Events;
    using Ralsalor.Printing.Properties;
    using Ralsalor.Printing.Servers;
    using Ralsalor.Printing.Services;
    using Ralsalor.Printing.Services.MarkingDocumentUpdaters;

    /// <summary>
    /// The print page of the backstage: it takes the open document from the navigator, offers the
    /// range, copies, order and sorting choices, and hands the print to the backstage of the
    /// document's printer family, which also shows the devices, the preview and the summary.
    /// </summary>
    public class PrintBackstageViewModel : BindableBase, IPrintBackstageViewModel, IPrintRelatedBackstageViewModel
    {
        /// <summary>
        /// Error key for the custom range, equal to the property name so the IDataErrorInfo column
        /// name matches it.
        /// </summary>
        private const string CustomRangeTextColumn = nameof(CustomRangeText);
        /// <summary>
        /// Error key for invalid printer settings. The indexer never returns it, but CanPrint
        /// counts it.
        /// </summary>
        private const string SettingsColumn = "Settings";

        /// <summary>
        /// Comma-separated numbers or number-dash-number items without spaces, such as "1-3,5".
        /// </summary>
        private static readonly Regex RangeRegex = new Regex("^(?:[0-9]+\\-?(?:[0-9]+)?,)*(?:[0-9]+\\-?(?:[0-9]+)?)$");

        /// <summary>
        /// Guards _errors, which the indexer and the settings validation handler write and which
        /// RefreshPreview and CanPrint read.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IEventAggregator _eventAggregator;
        private readonly IPrintRangeService _printRangeService;
        private readonly ISaveDocumentService _saveDocumentService;
        private readonly IMediaRepository _mediaRepository;
        private readonly IPrintService _printService;
        private readonly IMarkingDocumentBuilder _markingDocumentBuilder;
        /// <summary>
        /// Candidate printer backstages; OnLoaded takes the first one that supports the document's
        /// device id.
        /// </summary>
        private readonly IPrinterBackstageViewModel[] _printerBackstageViewModels;
        /// <summary>
        /// Only the presence of a key matters; the bool value is never read.
        /// </summary>
        private readonly Dictionary<string, bool> _errors = new Dictionary<string, bool>();
        /// <summary>
        /// Markers of the built document at the positions of the navigator's selection, filled by
        /// SetSelectedMarkers.
        /// </summary>
        private readonly List<IMarker> _selectedMarkers = new List<IMarker>();
        private readonly RapidRangeObservableCollection<IMarkerController> _markerControllers = new RapidRangeObservableCollection<IMarkerController>();
        private readonly ObservableRangeCollection<IMarkerController> _selectedMarkerControllers = new ObservableRangeCollection<IMarkerController>();
        private readonly List<ComboModel<SortingMode>> _sortingModes;
        private readonly DelegateCommand _doPrint;
        private readonly DelegateCommand _printFirst;
        /// <summary>
        /// Set by NavigatorViewModelCreatedEvent; OnLoaded does nothing while it is null.
        /// </summary>
        private INavigatorViewModelCore _navigator;
        private IPrinterBackstageViewModel _printerBackstageViewModel;
        private IPrintDialogPrinterSettings _printerSettings;
        private IMarkingDocument _documentToPrint;
        private IDocumentSettingsViewModel _documentSettings;
        private ListCollectionView _markerControllersCollectionView;
        private ComboModel<SortingMode> _selectedSortingMode;
        /// <summary>
        /// Stays null until Initialize gives it the print command.
        /// </summary>
        private DelegateCommand _command;
        private bool _isEnabled = true;
        private bool _isReadOnly = true;
        private bool _rangeAll = true;
        private bool _rangeSelected;
        private bool _rangeCustom;
        private bool _reverseOrder;
        private bool _doNotSaveInLog;
        private string _customRangeText;
        /// <summary>
        /// Starts at one copy; MaxCopies is taken from the print service in OnLoaded.
        /// </summary>
        private int _copies = 1;
        private int _maxCopies;
        private int _maximumMarkerWidth;
        private decimal _autoSize;

        public PrintBackstageViewModel(IEventAggregator eventAggregator,
            IPrintRangeService printRangeService,
            ISaveDocumentService saveDocumentService,
            IMediaRepository mediaRepository,
            IPrintService printService,
            IMarkingDocumentBuilder markingDocumentBuilder,
            IPrinterBackstageViewModel[] printerBackstageViewModels)
        {
            _eventAggregator = eventAggregator;
            _printRangeService = printRangeService;
            _saveDocumentService = saveDocumentService;
            _mediaRepository = mediaRepository;
            _printService = printService;
            _markingDocumentBuilder = markingDocumentBuilder;
            _printerBackstageViewModels = printerBackstageViewModels;

            // A full print, enabled by CanPrint.
            _doPrint = new DelegateCommand(() => Print(false), CanPrint);
            // Printing the first marker only is offered in print mode, not in save mode.
            _printFirst = new DelegateCommand(() => Print(true), () => IsPrintMode && CanPrint());
            _sortingModes = new List<ComboModel<SortingMode>>
            {
                new ComboModel<SortingMode>(Resources.SortingModeCollated, SortingMode.Collated),
                new ComboModel<SortingMode>(Resources.SortingModeUncollated, SortingMode.Uncollated)
            };
            // Collated is chosen until the user picks another mode.
            _selectedSortingMode = _sortingModes[0];

            // The true argument is Prism's keepSubscriberReferenceAlive, so the handlers stay
            // subscribed for the life of this object. The ?. skips the subscription if no event is
            // returned.
            _eventAggregator.GetEvent<NavigatorViewModelCreatedEvent>()?.Subscribe(e => _navigator = e, true);
            _eventAggregator.GetEvent<PrintBackstageRefreshEvent>()?.Subscribe(OnPrintBackstageRefresh, true);
            _eventAggregator.GetEvent<PrintDialogPrinterSettingsValidationInfoEvent>()?.Subscribe(OnPrinterSettingsValidation, true);
            // Any print settings change rebuilds the preview.
            _eventAggregator.GetEvent<PrintSettingsChangedEvent>()?.Subscribe(e => RefreshPreview(), true);
        }

        /// <summary>
        /// Print, or with false save to the printer; it decides which printer settings the device
        /// gives.
        /// </summary>
        protected virtual bool IsPrintMode => true;

        #region IRibbonBackstageItemViewModel

        public virtual byte Priority => PrintingConstants.PrintBackstageItemPriority;

        public bool CloseOnClick => false;

        public DelegateCommand Command => _command;

        public virtual string Header => Resources.PrintDialogTitle;

        public bool IsSelectable => true;

        public bool IsGroupSeparator => false;

        #endregion

        public DelegateCommand DoPrint => _doPrint;

        public DelegateCommand PrintFirst => _printFirst;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public IList<ComboModel<SortingMode>> SortingModes => _sortingModes;

        public IPrinterBackstageViewModel PrinterBackstageViewModel
        {
            get { return _printerBackstageViewModel; }
            private set { SetProperty(ref _printerBackstageViewModel, value); }
        }

        public IPrintDialogPrinterSettings PrinterSettings
        {
            get { return _printerSettings; }
            set { SetProperty(ref _printerSettings, value); }
        }

        public IMarkingDocument DocumentToPrint
        {
            get { return _documentToPrint; }
            set
            {
                // PrinterId is read from the document, so bindings to it are told as well.
                SetProperty(ref _documentToPrint, value);
                RaisePropertyChanged(nameof(PrinterId));
            }
        }

        public IList<IMarker> SelectedMarkers => _selectedMarkers;

        public bool RangeAll
        {
            get { return _rangeAll; }
            set
            {
                // The preview is rebuilt only when the value actually changes; the same holds for
                // the other range, order, copies and sorting setters.
                if (SetProperty(ref _rangeAll, value))
                {
                    RefreshPreview();
                }
            }
        }

        public bool RangeSelected
        {
            get { return _rangeSelected; }
            set
            {
                if (SetProperty(ref _rangeSelected, value))
                {
                    RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Raising CustomRangeText makes the binding validate the text again, and the validation
        /// refreshes the preview.
        /// </summary>
        public bool RangeCustom
        {
            get { return _rangeCustom; }
            set
            {
                if (SetProperty(ref _rangeCustom, value))
                {
                    RaisePropertyChanged(nameof(CustomRangeText));
                }
            }
        }

        public string CustomRangeText
        {
            get { return _customRangeText; }
            // No refresh here: the preview follows the new text through the indexer's validation
            // of this column.
            set { SetProperty(ref _customRangeText, value); }
        }

        public bool ReverseOrder
        {
            get { return _reverseOrder; }
            set
            {
                if (SetProperty(ref _reverseOrder, value))
                {
                    RefreshPreview();
                }
            }
        }

        public bool DoNotSaveInLog
        {
            get { return _doNotSaveInLog; }
            // Only Print reads this, to skip the log entry.
            set { SetProperty(ref _doNotSaveInLog, value); }
        }

        public int Copies
        {
            get { return _copies; }
            set
            {
                if (SetProperty(ref _copies, value))
                {
                    RefreshPreview();
                }
            }
        }

        public int MaxCopies
        {
            get { return _maxCopies; }
            private set { SetProperty(ref _maxCopies, value); }
        }

        public ComboModel<SortingMode> SelectedSortingMode
        {
            get { return _selectedSortingMode; }
            set
            {
                if (SetProperty(ref _selectedSortingMode, value))
                {
                    RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Save mode labels the button as saving.
        /// </summary>
        public string PrintButtonLabel => IsPrintMode ? Resources.PrintDialogPrintButtonLabel : Resources.PrintDialogSaveButtonLabel;

        public int MaximumMarkerWidth
        {
            get { return _maximumMarkerWidth; }
            // The preview's AppendControllers raises this to its widest marker; OnLoaded resets it
            // to 0.
            set { SetProperty(ref _maximumMarkerWidth, value); }
        }

        #region IMarkerListWithSettings

        public IDocumentSettingsViewModel DocumentSettings => _documentSettings;

        /// <summary>
        /// 0 while no document is loaded.
        /// </summary>
        public int PrinterId => DocumentToPrint?.DeviceId ?? 0;

        /// <summary>
        /// Percent used for preview marker widths: a 300-wide marker at 50 counts as 150.
        /// </summary>
        public int Scale => 50;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Set without a change notification.
            set { _isReadOnly = value; }
        }

        public bool IsPreviewOnly => true;

        /// <summary>
        /// Created on first access over _markerControllers and kept afterwards.
        /// </summary>
        public ListCollectionView MarkerControllersCollectionView => _markerControllersCollectionView ?? (_markerControllersCollectionView = new ListCollectionView(_markerControllers));

        public decimal AutoSize
        {
            get { return _autoSize; }
            // Set without a change notification; OnLoaded copies it from the navigator before
            // asking for device settings.
            set { _autoSize = value; }
        }

        public ObservableRangeCollection<IMarkerController> SelectedMarkerControllers => _selectedMarkerControllers;

        public RapidRangeObservableCollection<IMarkerController> MarkerControllers => _markerControllers;

        /// <summary>
        /// Marker sizes count in the media length, so the preview is counted again.
        /// </summary>
        public void MarkerLengthChanged()
        {
            RefreshPreview();
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// No object-level error; only the indexer reports errors.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Validating the custom range keeps the error list in step, refreshes the preview and,
        /// when the validity changed, re-queries the print commands.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Only the custom range is validated; every other column is valid.
                if (columnName != CustomRangeTextColumn)
                {
                    return string.Empty;
                }

                var result = ValidateCustomRange();
                var isValid = string.IsNullOrEmpty(result);
                bool wasValid;
                lock (_lock)
                {
                    // Validity before this check, taken from the presence of the key, so that
                    // changes can be detected.
                    wasValid = !_errors.ContainsKey(columnName);
                    if (isValid)
                    {
                        _errors.Remove(columnName);
                    }
                    else
                    {
                        _errors[columnName] = true;
                    }
                }

                // A custom range may have new text even when its validity stays the same.
                if (RangeCustom || isValid != wasValid)
                {
                    // A range error also cancels the preview, because RefreshPreview checks the
                    // error list updated above.
                    RefreshPreview();
                }

                if (isValid != wasValid)
                {
                    // The print commands depend on an empty error list, so they are re-queried
                    // only when validity flips.
                    RaisePrintCanExecuteChanged();
                }

                return result;
            }
        }

        #endregion

        public void Initialize(DelegateCommand printCommand)
        {
            // Must be called for Command to be non-null.
            _command = printCommand;
        }

        /// <summary>
        /// Showing the page takes the document as it is now in the navigator.
        /// </summary>
        public void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Read once, so the null check and the build use the same navigator.
            var navigator = _navigator;
            if (navigator?.OpenedDocument == null)
            {
                return;
            }

            // The document is built fresh on each showing, so changes made in the navigator since
            // the last print are included.
            var document = _markingDocumentBuilder.BuildFromNavigator(navigator);
            var media = _mediaRepository.GetById(document.MediaId);

            _documentSettings = navigator.DocumentSettings;
            AutoSize = navigator.AutoSize;
            DocumentToPrint = document;
            SetSelectedMarkers(navigator, document);
            MaxCopies = _printService.GetMaxCopiesLimit(document);
            // Reset so the width can grow again from zero for the new document's previews.
            MaximumMarkerWidth = 0;
            // Device settings depend on print or save mode and on the auto size copied just above.
            PrinterSettings = _printService.GetDeviceSettings(document, IsPrintMode, AutoSize, null);

            // The previously chosen printer backstage is told to unsubscribe before it is
            // replaced.
            PrinterBackstageViewModel?.UnsubscribeEvents();
            // Null when no printer backstage supports the device. RefreshPreview then returns
            // early and CanPrint stays false.
            PrinterBackstageViewModel = _printerBackstageViewModels.FirstOrDefault(p => p.IsSupported(document.DeviceId));
            // Passing this lets the preview read the range, order and copies choices back from
            // this page.
            PrinterBackstageViewModel?.Initialize(document.DeviceId, media, document.MarkerTemplate?.Content, this);

            // The preview is built first, then the commands are re-queried against its count.
            RefreshPreview();
            RaisePrintCanExecuteChanged();
        }

        /// <summary>
        /// The document's markers are copies, so the navigator's selection is matched by position.
        /// </summary>
        private void SetSelectedMarkers(INavigatorViewModelCore navigator, IMarkingDocument document)
        {
            _selectedMarkers.Clear();
            foreach (var controller in navigator.SelectedMarkerControllers)
            {
                // A controller missing from the list (index -1), or one beyond the document's
                // markers, is skipped.
                var index = navigator.MarkerControllers.IndexOf(controller);
                if (index >= 0 && index < document.Markers.Count)
                {
                    _selectedMarkers.Add(document.Markers[index]);
                }
            }
        }

        private void RefreshPreview()
        {
            // Nothing to preview before OnLoaded has found a document and a printer backstage.
            if (DocumentToPrint == null || PrinterBackstageViewModel == null)
            {
                return;
            }

            bool hasRangeError;
            lock (_lock)
            {
                // Only the range error stops the preview; invalid printer settings block printing
                // but not the preview.
                hasRangeError = _errors.ContainsKey(CustomRangeTextColumn);
            }

            if (hasRangeError)
            {
                PrinterBackstageViewModel.PrintPreview.CancelPreview();
                // A zero count also keeps CanPrint false.
                PrinterBackstageViewModel.PrintPreview.MarkersCount = 0;
                return;
            }

            // True makes the preview take the markers from the ranges again and recount them.
            PrinterBackstageViewModel.PrintPreview.Update(true);
        }

        private bool CanPrint()
        {
            lock (_lock)
            {
                // The error list must be empty, so a range error or invalid printer settings both
                // block printing. An empty preview blocks it too.
                return PrinterBackstageViewModel?.SelectedDevice != null
                       && DocumentToPrint != null
                       && _errors.Count == 0
                       && PrinterBackstageViewModel.PrintPreview.MarkersCount > 0;
            }
        }

        /// <summary>
        /// A full print is logged in the document unless DoNotSaveInLog is set; printing only the
        /// first marker is not.
        /// </summary>
        private void Print(bool firstOnly)
        {
            // The log entry is saved before the print settings are built and before the print is
            // handed on.
            if (!DoNotSaveInLog && !firstOnly)
            {
                _saveDocumentService.AddAndSaveLogToDocument(DocumentToPrint, LogAction.Printed);
            }

            var settings = new PrintSettings(
                Copies,
                ReverseOrder,
                _printRangeService.CreateRangeFor(RangeAll, RangeSelected, CustomRangeText, DocumentToPrint, SelectedMarkers),
                firstOnly)
            {
                PrinterSettings = PrinterSettings,
                SortingMode = SelectedSortingMode?.Value ?? SortingMode.Collated
            };

            PrinterBackstageViewModel.Print(DocumentToPrint, firstOnly, settings);
        }

        /// <summary>
        /// True comes with a change of the selected device, which the printer settings follow;
        /// either way whether printing is possible is checked again.
        /// </summary>
        private void OnPrintBackstageRefresh(bool deviceChanged)
        {
            if (deviceChanged)
            {
                // Publishes the newly selected device, which may be null, so subscribers can
                // follow it.
                _eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?.Publish(PrinterBackstageViewModel?.SelectedDevice);
            }

            // Whatever the cause of the refresh, the selected device may have changed, and
            // CanPrint depends on it.
            RaisePrintCanExecuteChanged();
        }

        /// <summary>
        /// Invalid printer settings block printing until they are valid again.
        /// </summary>
        private void OnPrinterSettingsValidation(bool isValid)
        {
            lock (_lock)
            {
                if (isValid)
                {
                    // Removing an absent key does nothing, so repeated valid reports are harmless.
                    _errors.Remove(SettingsColumn);
                }
                else
                {
                    _errors[SettingsColumn] = true;
                }
            }

            RaisePrintCanExecuteChanged();
        }

        /// <summary>
        /// An empty string means valid. The checks apply to a custom range only: not empty, the
        /// form of "1-3,5", and within the document's markers.
        /// </summary>
        private string ValidateCustomRange()
        {
            // With all or selected range chosen, the custom text is ignored and is always valid.
            if (!RangeCustom)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(CustomRangeText))
            {
                return Resources.PrintDialogCustomRangeValidationEmpty;
            }

            // Catches spaces, letters or a trailing comma, as in "1-3,".
            if (!RangeRegex.IsMatch(CustomRangeText))
            {
                return Resources.PrintDialogCustomRangeValidationInvalid;
            }

            // Without a document only the form can be checked.
            if (DocumentToPrint == null)
            {
                return string.Empty;
            }

            // Both flags are false, so only the custom text decides the ranges.
            var ranges = _printRangeService.CreateRangeFor(false, false, CustomRangeText, DocumentToPrint, SelectedMarkers);
            var itemsCount = DocumentToPrint.Markers.Count;

            // For example start 8 with length 3 over 10 markers ends at 11, past the last marker.
            return ranges.Count == 0 || ranges.Any(e => e.StartIndex < 0 || e.Length < 1 || e.StartIndex + e.Length > itemsCount)
                ? Resources.PrintDialogCustomRangeValidationOutOfScope
                : string.Empty;
        }

        /// <summary>
        /// Both print commands share CanPrint, so both are re-queried.
        /// </summary>
        private void RaisePrintCanExecuteChanged()
        {
            _doPrint.RaiseCanExecuteChanged();
            _printFirst.RaiseCanExecuteChanged();
        }
    }
}
