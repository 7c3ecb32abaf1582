/*
 * Builds the print preview for the Epson device. Initialize stores the media, document template
 * and backstage, and sets zoom and markers per page from a matrix strip media dimension. Update,
 * which the navigation view model also calls back, then runs the preview work through the task
 * factory wrapper. That work picks markers from the backstage print ranges, computes the marker
 * count and expected material length, asks the print preview service for marker controllers, and
 * renders them into one bitmap shown as PreviewImage. Each Update marks the previous PrevTask
 * cancelled and replaces it, and Locker guards PrevTask and the marker list against overlapping
 * runs and the lock and backstage-opened events.
 */
using Prism.Mvvm;
using Prism.Events;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.EpsonDevices.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Events;
using Ralsalor.Core.ViewModels;
using System.Windows.Media.Imaging;
using Ralsalor.Core.Wrappers;
using Ralsalor.Printing.EpsonDevices.Services;
using System.Drawing;
using System.IO;
using System.Linq;
using Ralsalor.Core.TemplateSelectors;
using Ralsalor.Domain.Entities;
using System.Drawing.Imaging;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.GridReliant.Services;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.ViewModel;

namespace Ralsalor.Printing.EpsonDevices.ViewModel
{
    /// <summary>
    /// Print Preview view model
    /// </summary>
    public class EpsonPrinterPrintPreviewViewModel : BindableBase, IPrintPreviewViewModel
    {
        private readonly IEpsonPrintPreviewImageRenderer _epsonPrintPreviewImageRenderer;
        private readonly IPrintRangeService _printRangeService;
        private readonly IPrintManagementService _printManagementService;
        private readonly IPrintPreviewService _printPreviewService;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        /// <summary>
        /// Markers chosen by the last refresh in CreateControllers; runs without a refresh reuse
        /// this list.
        /// </summary>
        private List<IMarker> _markers;
        private List<IMarkerViewModel> _markerControllersPreview;
        /// <summary>
        /// Task of the latest Update or Initialize. Update marks it cancelled before replacing it
        /// so an older background run drops its result, and LockGui reads it to decide whether an
        /// unlock may clear the busy state.
        /// </summary>
        protected CancellableTask PrevTask;
        /// <summary>
        /// Starts true, so the preview shows as busy until the first Update run finishes or LockGui
        /// accepts an unlock.
        /// </summary>
        private bool _isBusy = true;
        private IMedia _media;
        private string _documentTemplate;
        private string _busyContent;
        private BitmapImage _previewImage;
        private int _markersCount;
        private IPrintRelatedBackstageViewModel _backstage;
        private readonly ObservableCollection<IMarkerPreviewViewModel> _markerControllersPreviewView;
        private readonly IPreviewNavigationViewModel _navigation;
        private readonly IPrintPreviewZoomViewModel _zoomViewModel;

        /// <summary>
        /// Gets name of data template used to render the instance.
        /// </summary>
        public string DataTemplateName => "EpsonPrinterPrintPreviewTemplate";

        /// <summary>
        /// Gets or sets lock object.
        /// </summary>
        public object Locker { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EpsonPrinterPrintPreviewViewModel"/> class.
        /// </summary>
        public EpsonPrinterPrintPreviewViewModel(
            IPrintRangeService printRangeService,
            IPrintManagementService printManagementService,
            IPrintPreviewService printPreviewService,
            ITaskFactoryWrapper taskFactoryWrapper,
            IEventAggregator eventAggregator,
            IEpsonPrintPreviewImageRenderer epsonPrintPreviewImageRenderer)
        {
            _printRangeService = printRangeService;
            _printManagementService = printManagementService;
            _printPreviewService = printPreviewService;
            _taskFactoryWrapper = taskFactoryWrapper;
            // Created before anything else here so that Update, Initialize and the event handlers
            // all lock the same object.
            Locker = new object();
            _zoomViewModel = _printPreviewService.CreateZoomViewModel(PrintoutTypes.Epson);
            // The navigation view model gets Update as its callback, so navigating reruns the
            // preview work.
            _navigation = _printPreviewService.CreateNavigation(Update);
            _markerControllersPreviewView = new ObservableCollection<IMarkerPreviewViewModel>();
            eventAggregator.GetEvent<LockBackstageEvent>()?.Subscribe(LockGui);
            // A true payload is ignored; false, meaning the backstage closed, cancels the running
            // preview so SetPreview drops its result.
            eventAggregator.GetEvent<BackstageOpenedEvent>()?.Subscribe(t =>
            {
                if (t)
                    return;
                CancelPreview();
            });
            _epsonPrintPreviewImageRenderer = epsonPrintPreviewImageRenderer;
        }

        /// <summary>
        /// Gets or sets document to print.
        /// </summary>
        public IPrintRelatedBackstageViewModel Backstage
        {
            get => _backstage;
            private set => _backstage = value;
        }

        /// <summary>
        /// Gets markers controllers collection
        /// </summary>
        public ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview => _markerControllersPreviewView;

        /// <summary>
        /// Gets or sets markers count
        /// </summary>
        public int MarkersCount
        {
            get => _markersCount;
            set
            {
                // An unchanged count returns here and is not passed on.
                if (!SetProperty(ref _markersCount, value))
                    return;

                // Needs Backstage, so the count may only change after Initialize. The same count
                // goes to the backstage preview, the print summary and the navigation.
                Backstage.PrinterBackstageViewModel.PrintPreview.MarkersCount = _markersCount;
                Backstage.PrinterBackstageViewModel.PrintSummary.MarkersCount = _markersCount;
                Navigation.MarkersCount = _markersCount;
            }
        }

        /// <summary>
        /// Gets preview navigation view model
        /// </summary>
        public IPreviewNavigationViewModel Navigation => _navigation;

        /// <summary>
        /// Gets print preview zoom view model
        /// </summary>
        public IPrintPreviewZoomViewModel ZoomViewModel => _zoomViewModel;

        public BitmapImage PreviewImage
        {
            get => _previewImage;
            set
            {
                SetProperty(ref _previewImage, value);
            }
        }

        /// <summary>
        /// Update preview images, also re-create markers
        /// </summary>
        /// <param name="refresh">Indicate whether refresh markers or only regenerate</param>
        public void Update(bool refresh)
        {
            lock (Locker)
            {
                // Cancelling under the lock means a run already in progress sees Cancelled the
                // next time it checks, in CreateControllers or SetPreview.
                if (PrevTask != null)
                    PrevTask.Cancelled = true;

                PrevTask = new CancellableTask();
                var task = PrevTask;

                // The delegate runs through the task factory wrapper with BusyContent as the busy
                // text. IsBusy is cleared at its end even when the run was cancelled.
                _taskFactoryWrapper.StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(() =>
                    {
                        // The task is captured when Update runs, so a newer Update replacing
                        // PrevTask does not change the task this run works with.
                        CreateControllers(_media, task, refresh);
                        SetPreview(task);
                        IsBusy = false;
                    },
                    BusyContent);
            }
        }

        private void SetPreview(CancellableTask e)
        {
            lock (Locker)
            {
                // A cancelled run, or one without controllers, clears the image instead of showing
                // a stale or partial one.
                if (e.Cancelled || e?.Result == null)
                {
                    PreviewImage = null;
                    return;
                }
            }

            // Rendering happens outside the lock. The view models of the returned controllers are
            // kept and drawn with a zero first argument, zero margins and the backstage printer
            // settings.
            _markerControllersPreview = e.Result.Select(x => x.ViewModel).ToList();
            var printSettings = new PrintMediaSettings(0, new Margin(0,0), Backstage.PrinterSettings);
            Bitmap bitmap = _epsonPrintPreviewImageRenderer.CreateDocumentFor(_markerControllersPreview,
                _media, printSettings);

            PreviewImage = ToBitmapImage(bitmap);            
        }

        public BitmapImage ToBitmapImage(Bitmap bitmap)
        {
            using (var memory = new MemoryStream())
            {
                // Encodes to PNG in memory and rewinds to position 0 so the decoder reads from the
                // start of the data.
                bitmap.Save(memory, ImageFormat.Png);
                memory.Position = 0;
                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = memory;
                // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                // when the using block ends. Freeze makes the image unchangeable so threads other
                // than its creator can use it.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        /// <summary>
        /// Initialize ViewModel
        /// </summary>
        /// <param name="media">Media to use</param>
        /// <param name="documentTemplate">Document template</param>
        /// <param name="backstage">Parent backstage view</param>
        public void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            lock (Locker)
            {
                // A fresh, uncancelled task replaces any earlier one without marking the earlier
                // one cancelled.
                PrevTask = new CancellableTask();
                _media = media;
                _documentTemplate = documentTemplate;
                Backstage = backstage;
                // Only a matrix strip dimension sets zoom and page capacity; other dimensions
                // leave both as they were. Example: 4 rows, 3 columns and 2 row sectors give 24
                // markers per preview page.
                if (media.MediaDimension is IMatrixStripMediaDimension mediaDimension)
                {
                    ZoomViewModel.Initialize(media.MediaDimension);
                    Navigation.MarkersPerPageOnPreview = mediaDimension.Rows * mediaDimension.Columns * mediaDimension.RowSectorsCount;
                }
            }
        }

        /// <summary>
        /// Runs without the lock, from the backstage-closed handler, and only flags the current
        /// task.
        /// </summary>
        public void CancelPreview()
        {
            if (PrevTask != null)
                PrevTask.Cancelled = true;
        }

        /// <summary>
        /// Gets or sets busy state text
        /// </summary>
        public string BusyContent
        {
            get => _busyContent;
            set => SetProperty(ref _busyContent, value);
        }

        /// <summary>
        /// Gets or sets value indicating whether preview is busy
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private void LockGui(LockGuiArgs e)
        {
            lock (Locker)
            {
                // While a live task exists, unlock requests are ignored so the busy indicator
                // stays until the Update run clears IsBusy. Lock requests always pass, as do
                // unlocks when there is no task or it was cancelled.
                if (PrevTask != null && !PrevTask.Cancelled && !e.Lock)
                    return;
            }

            IsBusy = e.Lock;
            BusyContent = e.Message;
        }

        protected internal virtual void CreateControllers(IMedia media, CancellableTask task, bool refreshMarkers)
        {
            // A missing backstage, or printer settings of another kind, cancels the task so
            // SetPreview clears the image.
            if (!(Backstage?.PrinterSettings is IEpsonPrintDialogPrinterSettings printerSettings))
            {
                task.Cancelled = true;
                return;
            }

            PreviewSettings settings;
            if (refreshMarkers)
            {
                lock (Locker)
                {
                    // Returns early if a newer Update has already cancelled this run, before the
                    // marker list is rebuilt.
                    if (task.Cancelled)
                        return;
                    var markersList = new List<IMarker>();
                    var ranges = _printRangeService.CreateRangeFor(
                        Backstage.RangeAll,
                        Backstage.RangeSelected,
                        Backstage.CustomRangeText,
                        Backstage.DocumentToPrint,
                        Backstage.SelectedMarkers);
                    // Each range appends its slice of the document markers in range order;
                    // reversal, when asked, applies to the combined list.
                    foreach (var range in ranges)
                    {
                        markersList.AddRange(Backstage.DocumentToPrint.Markers.Skip(range.StartIndex).Take(range.Length));
                    }

                    if (Backstage.ReverseOrder)
                    {
                        markersList.Reverse();
                    }

                    _markers = markersList;
                }
                // The cast requires a matrix strip media dimension and throws otherwise. The count
                // adds the positions before the start row. Example: markers with 3 and 1 copies
                // printed twice give 8, and 2 row sectors times 3 columns times (start row 3 minus
                // 1) add 12, for 20.
                var mediaDimension = (IMatrixStripMediaDimension)media.MediaDimension;
                MarkersCount = _markers.Sum(e => e.NumberOfCopies) * Backstage.Copies
                    + mediaDimension.RowSectorsCount * mediaDimension.Columns * (printerSettings.PrintStartRow - 1);

                // Expected material length in centimetres for the chosen markers and copies, shown
                // through the print summary.
                Backstage.PrinterBackstageViewModel.PrintSummary.ExpectedMaterialAmount =
                    _printManagementService.CalculateExpectedMediaLengthInCentimeters(
                        Backstage.PrinterId,
                        media.MediaDimension,
                        _markers,
                        Backstage.Copies,
                        Backstage.SelectedSortingMode.Value);

                Navigation.Update(MarkersCount, true, false);
            }

            // Runs on both paths, so a regenerate without refresh still updates navigation with
            // the current count.
            Navigation.Update(MarkersCount, false, false);
            settings = new PreviewSettings(media, task, Locker, _documentTemplate, Backstage);
            // The result is stored on the task, and SetPreview reads it after this returns. The
            // settings carry the task and Locker.
            task.Result = _printPreviewService.CreateMarkersControllersPreview(_markers, settings);
        }
    }
}
