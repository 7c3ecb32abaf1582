/*
 * Builds the preview of the markers to be printed for a backstage set by Initialize. Update
 * cancels the previous CancellableTask and starts a new one through the task factory wrapper; the
 * new task runs CreateControllers and then AppendControllers. With refresh, CreateControllers
 * collects the markers of the chosen ranges in print order, counts the labels, passes the count
 * and the expected tape length to the summary and resets the navigation. In every case it then
 * asks the preview service for the previews of the current page. AppendControllers swaps those
 * previews into the observable collection on the dispatcher unless its task was cancelled. _locker
 * guards the cancel flags, _prevTask and _markersToPrint, and is also handed to the preview
 * service. Busy state follows LockBackstageEvent, and closing the backstage cancels any build.
 */
namespace Ralsalor.Printing.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Core.Events;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.Registry;
    using Ralsalor.Core.Wrappers;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Models;
    using Ralsalor.Printing.Properties;
    using Ralsalor.Printing.Services;

    /// <summary>
    /// Preview of a thermal label print: the markers of the chosen range in print order, built on
    /// a background task page by page, with the label count and tape length for the summary.
    /// </summary>
    public class PrintPreviewViewModel : BindableBase, IPrintPreviewViewModel
    {
        private readonly IPrintRangeService _printRangeService;
        private readonly IPrintManagementService _printManagementService;
        private readonly IPrintPreviewService _printPreviewService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IDispatcherWrapper _dispatcherWrapper;
        /// <summary>
        /// Bound list of previews; AppendControllers and CancelPreview change it only through the
        /// dispatcher.
        /// </summary>
        private readonly ObservableCollection<IMarkerPreviewViewModel> _markerControllersPreview;
        /// <summary>
        /// Given Update as its page-change callback.
        /// </summary>
        private readonly IPreviewNavigationViewModel _navigation;
        /// <summary>
        /// The zoom is always created for strip printouts.
        /// </summary>
        private readonly IPrintPreviewZoomViewModel _zoomViewModel;
        /// <summary>
        /// Shared with the preview service through PreviewSettings, so the same lock covers cancel
        /// checks made there.
        /// </summary>
        private readonly object _locker = new object();
        private IPrintRelatedBackstageViewModel _backstage;
        /// <summary>
        /// The markers of the last refresh in print order; updates without refresh reuse them for
        /// another page.
        /// </summary>
        private List<IMarker> _markersToPrint = new List<IMarker>();
        /// <summary>
        /// The newest build. AppendControllers clears it when that build ends, if no newer build
        /// has replaced it.
        /// </summary>
        private CancellableTask _prevTask;
        private IMedia _media;
        private string _documentTemplate;
        private int _markersCount;
        private bool _isBusy;
        private string _busyContent;

        public PrintPreviewViewModel(IPrintRangeService printRangeService,
            IPrintManagementService printManagementService,
            IPrintPreviewService printPreviewService,
            ITaskFactoryWrapper taskFactoryWrapper,
            IEventAggregator eventAggregator,
            IDispatcherWrapper dispatcherWrapper)
        {
            _printRangeService = printRangeService;
            _printManagementService = printManagementService;
            _printPreviewService = printPreviewService;
            _taskFactoryWrapper = taskFactoryWrapper;
            _dispatcherWrapper = dispatcherWrapper;
            _markerControllersPreview = new ObservableCollection<IMarkerPreviewViewModel>();
            _zoomViewModel = printPreviewService.CreateZoomViewModel(PrintoutTypes.Strip);
            _navigation = printPreviewService.CreateNavigation(Update);

            eventAggregator.GetEvent<LockBackstageEvent>()?.Subscribe(OnLockedState);
            eventAggregator.GetEvent<BackstageOpenedEvent>()?.Subscribe(OnBackstageOpened);
        }

        public string DataTemplateName => "ThermoPrintPreview";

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

        public void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            _media = media;
            _documentTemplate = documentTemplate;
            _backstage = backstage;
            // Previews of an earlier document are cleared at once.
            MarkerControllersPreview.Clear();
            // Null-checked because the service may return no zoom view model.
            ZoomViewModel?.Initialize(media.MediaDimension);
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
                    // The older build keeps running, but its flag stops it from filling the
                    // preview.
                    _prevTask.Cancelled = true;
                }

                // Each closure captures its own task, so each build checks its own cancel flag.
                var task = new CancellableTask();
                _prevTask = task;
                _taskFactoryWrapper.StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(() =>
                {
                    CreateControllers(task, refresh);
                    AppendControllers(task);
                }, Resources.PrintDialogLoadingPreviewMessage);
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

            // Cancelled builds never clear the list themselves, so the list is cleared here.
            _dispatcherWrapper.Invoke(() => MarkerControllersPreview.Clear());
        }

        /// <summary>
        /// With refresh the markers are taken again from the ranges and counted; without it only
        /// the current page of the last markers is built.
        /// </summary>
        private void CreateControllers(CancellableTask task, bool refresh)
        {
            if (refresh)
            {
                var markers = new List<IMarker>();
                lock (_locker)
                {
                    // A build cancelled before it starts does nothing, not even recounting.
                    if (task.Cancelled)
                    {
                        return;
                    }

                    foreach (var range in _printRangeService.CreateRangeFor(Backstage.RangeAll, Backstage.RangeSelected, Backstage.CustomRangeText, Backstage.DocumentToPrint, Backstage.SelectedMarkers))
                    {
                        // Each range adds the slice of the document's markers from StartIndex of
                        // length Length, in range order.
                        markers.AddRange(Backstage.DocumentToPrint.Markers.Skip(range.StartIndex).Take(range.Length));
                    }

                    if (Backstage.ReverseOrder)
                    {
                        // The whole list is reversed after all ranges are joined.
                        markers.Reverse();
                    }

                    _markersToPrint = markers;
                }

                // Labels, not markers: markers with 2, 1 and 1 copies printed twice give 8.
                MarkersCount = _markersToPrint.Sum(e => e.NumberOfCopies) * Backstage.Copies;
                // The tape length depends on the printer, the media, the markers, the copies and
                // the sorting mode, which falls back to collated.
                Backstage.PrinterBackstageViewModel.PrintSummary.ExpectedMaterialAmount = _printManagementService.CalculateExpectedMediaLengthInCentimeters(
                    Backstage.PrinterId,
                    _media.MediaDimension,
                    _markersToPrint,
                    Backstage.Copies,
                    Backstage.SelectedSortingMode?.Value ?? SortingMode.Collated);
                // Refresh sets the navigation to page 0 and shows or hides it for the new count.
                Navigation.Update(MarkersCount, true, false);
            }

            // Computes the shown marker range for the current page. The commands are not
            // re-queried here.
            Navigation.Update(MarkersCount, false, false);
            var previewSettings = new PreviewSettings(_media, task, _locker, _documentTemplate, Backstage);
            // The page's previews are stored on the task for AppendControllers.
            task.Result = _printPreviewService.CreateMarkersControllersPreview(_markersToPrint, previewSettings);
        }

        private void AppendControllers(CancellableTask task)
        {
            lock (_locker)
            {
                // Nothing is shown for a cancelled build or when the service returned no previews.
                if (task.Cancelled || task.Result == null)
                {
                    return;
                }
            }

            _dispatcherWrapper.Invoke(() =>
            {
                // The list is replaced, not merged, so each page shows only its own previews.
                MarkerControllersPreview.Clear();
                foreach (var preview in task.Result)
                {
                    MarkerControllersPreview.Add(preview);
                }
            });

            if (MarkerControllersPreview.Count > 0)
            {
                // The widest preview at Scale percent plus 4: 300 at 50 gives 154. The width only
                // grows, so the layout does not jump when a narrower page is shown.
                var markerWidth = MarkerControllersPreview.Max(e => e.ViewModelWidth) * Backstage.Scale / 100 + 4;
                if (markerWidth > Backstage.MaximumMarkerWidth)
                {
                    Backstage.MaximumMarkerWidth = markerWidth;
                }
            }

            lock (_locker)
            {
                // A newer build has replaced _prevTask, so it is left in place.
                if (_prevTask == task)
                {
                    _prevTask = null;
                }
            }
        }

        /// <summary>
        /// An unlock is ignored while a build is running, so the busy state lasts until it ends.
        /// </summary>
        private void OnLockedState(LockGuiArgs args)
        {
            lock (_locker)
            {
                if (_prevTask != null && !_prevTask.Cancelled && !args.Lock)
                {
                    return;
                }
            }

            // A lock always applies; an unlock applies once no build is running.
            IsBusy = args.Lock;
            BusyContent = args.Message;
        }

        private void OnBackstageOpened(bool isOpened)
        {
            // Opening needs no action; closing cancels any build and clears the previews.
            if (isOpened)
            {
                return;
            }

            CancelPreview();
        }
    }
}
