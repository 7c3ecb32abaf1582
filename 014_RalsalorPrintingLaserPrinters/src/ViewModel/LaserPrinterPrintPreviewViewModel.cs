/*
 * Drives the laser print preview inside the print backstage. Initialize takes the media, template
 * and backstage and sets the grid from the sheet. Update, which is also handed to the navigation,
 * cancels the previous build and starts a background one. That build gathers the markers of the
 * chosen ranges, counts the cells, asks the preview service for marker controllers, places them in
 * the grid and adds them one by one through the dispatcher. One lock guards the current task, the
 * marker list and every cancel check, and the busy state follows backstage lock events except
 * while a build is still running.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.LaserPrinters.Model;
using Ralsalor.Printing.LaserPrinters.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Events;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.LaserPrinters.ViewModel
{
    /// <summary>
    /// Preview of a laser print: the markers of the chosen range placed in the label grid of the
    /// sheet, built on a background task page by page. The grid and the unprintable margin follow
    /// the selected print queue, as the printed document does.
    /// </summary>
    public class LaserPrinterPrintPreviewViewModel : BindableBase, ILaserPrinterPrintPreviewViewModel
    {
        /// <summary>
        /// Device units (1/96 inch) to tenths of a millimetre: 25.4 / 96 * 10.
        /// </summary>
        private const double DeviceUnitToSheetUnit = 0.26458333333333334 * 10;

        private readonly IPrintRangeService _printRangeService;
        private readonly IPrintManagementService _printManagementService;
        private readonly IPrintPreviewService _printPreviewService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IDispatcherWrapper _dispatcherWrapper;
        private readonly IPrinterHardwareMarginService _printerHardwareMarginService;
        private readonly ObservableCollection<IMarkerPreviewViewModel> _markerControllersPreview;
        private readonly IPreviewNavigationViewModel _navigation;
        private readonly IPrintPreviewZoomViewModel _zoomViewModel;
        /// <summary>
        /// Guards _prevTask, _markersToPrint and each task's Cancelled flag; it is also passed to
        /// the preview service with every build.
        /// </summary>
        private readonly object _locker = new object();
        private IPrintRelatedBackstageViewModel _backstage;
        /// <summary>
        /// Markers of the last refresh; a build without refresh reuses this list, which is empty
        /// before the first refresh.
        /// </summary>
        private List<IMarker> _markersToPrint = new List<IMarker>();
        /// <summary>
        /// Holds the newest build, or null once that build has finished; cancelled builds stay here
        /// until replaced, which lets an unlock through in OnLockedState.
        /// </summary>
        private CancellableTask _prevTask;
        private IMedia _media;
        private string _documentTemplate;
        private int _markersCount;
        private bool _isBusy;
        private string _busyContent;
        private IGridDescription _gridDescription;
        private int _headerWidth;
        private int _headerHeight;
        private Thickness _headerPosition;
        private string _headerContent;
        /// <summary>
        /// Outline geometry of the unprintable margin; null while no print queue is selected.
        /// </summary>
        private string _printerHardwareMarginConstraint;

        public LaserPrinterPrintPreviewViewModel(IPrintRangeService printRangeService,
            IPrintManagementService printManagementService,
            IPrintPreviewService printPreviewService,
            ITaskFactoryWrapper taskFactoryWrapper,
            IEventAggregator eventAggregator,
            IDispatcherWrapper dispatcherWrapper,
            IPrinterHardwareMarginService printerHardwareMarginService)
        {
            _printRangeService = printRangeService;
            _printManagementService = printManagementService;
            _printPreviewService = printPreviewService;
            _taskFactoryWrapper = taskFactoryWrapper;
            _dispatcherWrapper = dispatcherWrapper;
            _printerHardwareMarginService = printerHardwareMarginService;
            _markerControllersPreview = new ObservableCollection<IMarkerPreviewViewModel>();
            _zoomViewModel = printPreviewService.CreateZoomViewModel(PrintoutTypes.Sheet);
            // Update is handed to the navigation as its callback for rebuilding the preview.
            _navigation = printPreviewService.CreateNavigation(Update);

            // The null-conditional calls skip any event that the aggregator does not return.
            eventAggregator.GetEvent<LockBackstageEvent>()?.Subscribe(OnLockedState);
            eventAggregator.GetEvent<BackstageOpenedEvent>()?.Subscribe(OnBackstageOpened);
            eventAggregator.GetEvent<PageHeaderContentChangedEvent>()?.Subscribe(e => HeaderContent = e);
            eventAggregator.GetEvent<SelectedDeviceChangedEvent>()?.Subscribe(OnSelectedDeviceChanged);
        }

        public string DataTemplateName => "LaserPrintPreviewTemplate";

        public IPrintRelatedBackstageViewModel Backstage => _backstage;

        public ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview => _markerControllersPreview;

        /// <summary>
        /// Forwarded to the summary and the navigation; Initialize must have set the backstage.
        /// </summary>
        public int MarkersCount
        {
            get { return _markersCount; }
            set
            {
                // The count is forwarded even when SetProperty finds it unchanged.
                SetProperty(ref _markersCount, value);
                Backstage.PrinterBackstageViewModel.PrintSummary.MarkersCount = _markersCount;
                Navigation.MarkersCount = _markersCount;
            }
        }

        public IPreviewNavigationViewModel Navigation => _navigation;

        public IPrintPreviewZoomViewModel ZoomViewModel => _zoomViewModel;

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public string BusyContent
        {
            get { return _busyContent; }
            set { SetProperty(ref _busyContent, value); }
        }

        public IGridDescription GridDescription
        {
            get { return _gridDescription; }
            private set { SetProperty(ref _gridDescription, value); }
        }

        public int HeaderWidth
        {
            get { return _headerWidth; }
            private set { SetProperty(ref _headerWidth, value); }
        }

        public int HeaderHeight
        {
            get { return _headerHeight; }
            private set { SetProperty(ref _headerHeight, value); }
        }

        public Thickness HeaderPosition
        {
            get { return _headerPosition; }
            private set { SetProperty(ref _headerPosition, value); }
        }

        public string HeaderContent
        {
            get { return _headerContent; }
            set { SetProperty(ref _headerContent, value); }
        }

        public string PrinterHardwareMarginConstraint
        {
            get { return _printerHardwareMarginConstraint; }
            set { SetProperty(ref _printerHardwareMarginConstraint, value); }
        }

        /// <summary>
        /// Until a queue is selected the grid is the sheet's own; the header is shown for Acm
        /// sheets only.
        /// </summary>
        public void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            _media = media;
            _documentTemplate = documentTemplate;
            _backstage = backstage;
            MarkerControllersPreview.Clear();
            ZoomViewModel?.Initialize(media.MediaDimension);
            // No margin outline is shown until a device is selected.
            PrinterHardwareMarginConstraint = null;

            // Non-sheet media throw InvalidCastException here.
            var sheet = (IPaperSheetMediaDimension)media.MediaDimension;
            SetGridDescription(_printerHardwareMarginService.InitiateGridDescription(sheet));

            var acm = sheet as IAcmMediaDimension;
            // Sheets that are not Acm get a zero-sized header at zero offset.
            HeaderWidth = acm?.HeaderWidth ?? 0;
            HeaderHeight = acm?.HeaderHeight ?? 0;
            HeaderPosition = acm == null ? new Thickness(0) : new Thickness(acm.HeaderLeftMargin, acm.HeaderTopMargin, 0, 0);
        }

        /// <summary>
        /// Starts a new build and cancels the one still running, so only the newest build fills
        /// the preview.
        /// </summary>
        public void Update(bool refresh)
        {
            lock (_locker)
            {
                if (_prevTask != null)
                {
                    // Cancelling only sets a flag; the old build stops at its next check of that
                    // flag under the lock.
                    _prevTask.Cancelled = true;
                }

                // Each build owns its task object, so its checks see only its own cancellation,
                // even after _prevTask has moved on.
                var task = new CancellableTask();
                _prevTask = task;
                // Both steps run in one delegate, so controllers are appended only after this same
                // build has created them.
                _taskFactoryWrapper.StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(() =>
                {
                    CreateControllers(task, refresh);
                    AppendControllers(task);
                }, Ralsalor.Printing.Properties.Resources.PrintDialogLoadingPreviewMessage);
            }
        }

        public void CancelPreview()
        {
            lock (_locker)
            {
                if (_prevTask != null)
                {
                    _prevTask.Cancelled = true;
                }
            }

            // Clearing goes through the dispatcher, like every other change to the collection, and
            // runs outside the lock.
            _dispatcherWrapper.Invoke(() => MarkerControllersPreview.Clear());
        }

        private void SetGridDescription(IGridDescription gridDescription)
        {
            GridDescription = gridDescription;
            // A grid of 5 rows and 4 columns gives 20 markers per preview page.
            Navigation.MarkersPerPageOnPreview = gridDescription.Rows * gridDescription.Columns;
        }

        /// <summary>
        /// With refresh the markers are taken again from the ranges and counted; without it only
        /// the current page of the last markers is built.
        /// </summary>
        private void CreateControllers(CancellableTask task, bool refresh)
        {
            if (!(Backstage.PrinterSettings is ILaserPrintDialogPrinterSettings printerSettings))
            {
                // Settings of any other kind mark the task cancelled, so AppendControllers adds
                // nothing.
                task.Cancelled = true;
                return;
            }

            if (refresh)
            {
                var markers = new List<IMarker>();
                lock (_locker)
                {
                    if (task.Cancelled)
                    {
                        // A build cancelled before it gathers markers returns with no Result,
                        // which AppendControllers treats as nothing to add.
                        return;
                    }

                    foreach (var range in _printRangeService.CreateRangeFor(Backstage.RangeAll, Backstage.RangeSelected, Backstage.CustomRangeText, Backstage.DocumentToPrint, Backstage.SelectedMarkers))
                    {
                        // Each range is a start index and a length in the document's markers; for
                        // example, start 3 with length 2 takes the fourth and fifth markers.
                        markers.AddRange(Backstage.DocumentToPrint.Markers.Skip(range.StartIndex).Take(range.Length));
                    }

                    if (Backstage.ReverseOrder)
                    {
                        // Reversing happens after all ranges are joined, so the whole print order
                        // is reversed.
                        markers.Reverse();
                    }

                    // The new list replaces the old one under the lock, so no build ever sees it
                    // half filled.
                    _markersToPrint = markers;
                }

                // Labels plus the cells skipped before the start position: 5 markers of 2 copies
                // printed once from row 2, column 3 of a 4-column sheet give 10 + 4 + 2 = 16.
                MarkersCount = _markersToPrint.Sum(e => e.NumberOfCopies) * Backstage.Copies
                               + (printerSettings.PrintStartRow - 1) * GridDescription.Columns + printerSettings.PrintStartColumn - 1;
                // This is set after MarkersCount, so it is the last amount the summary receives;
                // when no sorting mode is chosen, collated is used.
                Backstage.PrinterBackstageViewModel.PrintSummary.ExpectedMaterialAmount = _printManagementService.CalculateExpectedMediaLengthInCentimeters(
                    Backstage.PrinterId,
                    _media.MediaDimension,
                    _markersToPrint,
                    Backstage.Copies,
                    Backstage.SelectedSortingMode?.Value ?? SortingMode.Collated);
                // With refresh the navigation is updated twice: first with the second argument
                // true, then as it would be without refresh.
                Navigation.Update(MarkersCount, true, false);
            }

            Navigation.Update(MarkersCount, false, false);
            // The task and the shared lock are passed to the preview service along with the
            // settings.
            var previewSettings = new PreviewSettings(_media, task, _locker, _documentTemplate, Backstage);
            var result = _printPreviewService.CreateMarkersControllersPreview(_markersToPrint, previewSettings);
            PlaceMarkersInRows(result);
            // Result is what AppendControllers adds; it stays null when a build returns early.
            task.Result = result;
        }

        /// <summary>
        /// Fills the grid left to right, top to bottom, as the printed sheet is filled. The preview
        /// grid alternates marker and gap rows and columns, so the indices are doubled.
        /// </summary>
        private void PlaceMarkersInRows(IList<IMarkerPreviewViewModel> items)
        {
            int row = 0;
            int column = 0;
            foreach (var item in items.OfType<IMarkerInGridPreviewViewModel>())
            {
                // Non-grid items are skipped and take no cell; with 4 columns the fifth marker
                // goes to row 1, column 0, which is grid Row 2, Column 0.
                item.Row = 2 * row;
                item.Column = 2 * column++;
                if (column >= GridDescription.Columns)
                {
                    row++;
                    column = 0;
                }
            }
        }

        private void AppendControllers(CancellableTask task)
        {
            lock (_locker)
            {
                // A cancelled build, or one with no result, leaves the current preview as it is.
                if (task.Cancelled || task.Result == null)
                {
                    return;
                }
            }

            // The old preview is cleared only once this build has its controllers ready.
            _dispatcherWrapper.Invoke(() => MarkerControllersPreview.Clear());
            foreach (var controller in task.Result)
            {
                lock (_locker)
                {
                    // This is checked before every add, so a newer Update or CancelPreview stops
                    // an older build partway through.
                    if (task.Cancelled)
                    {
                        return;
                    }
                }

                _dispatcherWrapper.Invoke(() => MarkerControllersPreview.Add(controller));
            }

            lock (_locker)
            {
                // Only the build that is finishing clears the field; a newer task set in the
                // meantime is kept.
                if (_prevTask == task)
                {
                    _prevTask = null;
                }
            }
        }

        /// <summary>
        /// The grid is fitted to the queue's unprintable margin, and that margin is outlined on
        /// the sheet (in the sheet's tenths of a millimetre).
        /// </summary>
        private void OnSelectedDeviceChanged(IDeviceViewModel device)
        {
            // Before Initialize, or with non-sheet media, a device change does nothing.
            if (!(_media?.MediaDimension is IPaperSheetMediaDimension sheet))
            {
                return;
            }

            // Other devices than print queues leave the sheet's own grid.
            var spoolerDevice = device as ISpoolerDeviceViewModel;
            SetGridDescription(_printerHardwareMarginService.CalculateGridDescription(sheet, spoolerDevice));
            // The printer origin is in device units, so an origin of 24 becomes 24 × 2.6458 ≈ 63.5
            // tenths of a millimetre before the geometry is built.
            PrinterHardwareMarginConstraint = spoolerDevice != null
                ? _printerHardwareMarginService.CreateMarginGeometry(sheet.SheetWidth, sheet.SheetHeight,
                    spoolerDevice.PrinterOriginHorizontal * DeviceUnitToSheetUnit, spoolerDevice.PrinterOriginVertical * DeviceUnitToSheetUnit)
                : null;
        }

        private void OnLockedState(LockGuiArgs args)
        {
            lock (_locker)
            {
                // A running build keeps the busy state until it is done.
                if (_prevTask != null && !_prevTask.Cancelled && !args.Lock)
                {
                    return;
                }
            }

            // Lock events always apply; an unlock applies only once no live build remains.
            IsBusy = args.Lock;
            BusyContent = args.Message;
        }

        private void OnBackstageOpened(bool isOpened)
        {
            if (!isOpened)
            {
                // Closing the backstage cancels any running build and empties the preview.
                CancelPreview();
            }
        }
    }
}
