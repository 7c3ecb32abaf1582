/*
 * Builds the print preview image for Falcon markers in the backstage. Initialize stores the media,
 * template and backstage and sets the zoom, markers per page and media name. Update, which is also
 * handed to the navigation, cancels the previous preview task and starts a new one. That task
 * gathers markers from the backstage ranges, updates the counts and expected material, asks the
 * preview service for marker controllers and renders them into a frozen image. Locker guards the
 * task switch and the marker list and is passed on with the preview settings. Closing the
 * backstage cancels the running preview.
 */
namespace Ralsalor.Printing.EngravingDevices.ViewModel
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Windows.Media.Imaging;
    using Model;
    using Prism.Events;
    using Prism.Mvvm;
    using Ralsalor.Core.Events;
    using Ralsalor.Core.Printing;
    using Ralsalor.Core.TemplateSelectors;
    using Ralsalor.Core.ViewModels;
    using Ralsalor.Core.Wrappers;
    using Ralsalor.Domain.Entities;
    using Ralsalor.Domain.Entities.AppSettings;
    using Ralsalor.Printing.Models;
    using Ralsalor.Printing.Services;
    using Ralsalor.Printing.ViewModel;
    using Services;

    public class FalconPrinterPrintPreviewViewModel : BindableBase, IPrintPreviewViewModel, IDataTemplateNameProvider
    {
        #region Private members
        private readonly IFalconMarkersPageImageRenderer renderer;
        private readonly IPrintRangeService printRangeService;
        private readonly IPrintManagementService printManagementService;
        private readonly IPrintPreviewService printPreviewService;
        private readonly ITaskFactoryWrapper taskFactoryWrapper;
        /// <summary>
        /// Markers chosen by the last refreshing update; later updates without a refresh reuse this
        /// list.
        /// </summary>
        private List<IMarker> markers;
        private List<IMarkerViewModel> markerControllers;
        /// <summary>
        /// The newest preview task. Starting another one marks this one cancelled, and its
        /// Cancelled flag also decides whether unlock events are ignored.
        /// </summary>
        protected CancellableTask PrevTask;
        private IMedia media;
        private string documentTemplate;
        private string busyContent;
        /// <summary>
        /// Starts true so the view stays busy until the first preview finishes.
        /// </summary>
        private bool isBusy = true;
        private BitmapImage previewImage;
        private int markersCount;
        private string mediaName;
        /// <summary>
        /// A single lock object that is also handed to PreviewSettings, so the preview service
        /// receives the same object.
        /// </summary>
        private object locker;
        private IPrintRelatedBackstageViewModel backstage;
        private readonly ObservableCollection<IMarkerPreviewViewModel> markerControllersPreview;
        private readonly IPreviewNavigationViewModel navigation;
        private readonly IPrintPreviewZoomViewModel zoomViewModel;
        #endregion

        /// <inheritdoc/>
        public string DataTemplateName => "PidPrintPreviewCommonViewTemplate";

        /// <inheritdoc/>
        public object Locker { get => locker; set => locker = value; }
        #region Public members

        public FalconPrinterPrintPreviewViewModel(
            IPrintRangeService printRangeService,
            IPrintManagementService printManagementService,
            IPrintPreviewService printPreviewService,
            ITaskFactoryWrapper taskFactoryWrapper,
            IEventAggregator eventAggregator,
            IEnumerable<IFalconMarkersPageImageRenderer> falconMarkersPageImageRenderers)
        {
            this.printRangeService = printRangeService;
            this.printManagementService = printManagementService;
            this.printPreviewService = printPreviewService;
            this.taskFactoryWrapper = taskFactoryWrapper;
            Locker = new object();

            this.zoomViewModel = printPreviewService.CreateZoomViewModel(PrintoutTypes.Matrix);

            // Update is handed to the navigation as its callback.
            this.navigation = printPreviewService.CreateNavigation(Update);
            this.markerControllersPreview = new ObservableCollection<IMarkerPreviewViewModel>();

            eventAggregator.GetEvent<LockBackstageEvent>()?.Subscribe(OnLockedState);
            eventAggregator.GetEvent<BackstageOpenedEvent>()?.Subscribe(OnBackstageOpened);

            // Single throws unless exactly one renderer reports support for printer output.
            this.renderer = falconMarkersPageImageRenderers.Single(e => e.IsSupported(RenderingOutputs.Printer));
        }

        public IPrintRelatedBackstageViewModel Backstage { get => backstage; private set => backstage = value; }

        public ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview => markerControllersPreview;

        public int MarkersCount
        {
            get => markersCount;
            set
            {
                // Backstage must already be set by Initialize. An unchanged value skips the pushes
                // to the backstage preview, the summary and the navigation.
                if (!SetProperty(ref markersCount, value))
                {
                    return;
                }

                Backstage.PrinterBackstageViewModel.PrintPreview.MarkersCount = markersCount;
                Backstage.PrinterBackstageViewModel.PrintSummary.MarkersCount = markersCount;
                Navigation.MarkersCount = markersCount;
            }
        }

        public IPreviewNavigationViewModel Navigation => this.navigation;

        public IPrintPreviewZoomViewModel ZoomViewModel => this.zoomViewModel;

        public BitmapImage PreviewImage
        {
            get => previewImage;
            set => SetProperty(ref previewImage, value);
        }

        public void Update(bool refresh)
        {
            lock (Locker)
            {
                if (PrevTask != null)
                {
                    PrevTask.Cancelled = true;
                }

                // Each call swaps PrevTask under the lock and marks the old task cancelled;
                // PreviewCreated checks that flag before rendering.
                var task = PrevTask = new CancellableTask();
                this.taskFactoryWrapper.StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(
                    () =>
                    {
                        // The task created by this call is captured, so a later Update that swaps
                        // PrevTask does not change which task this body works on.
                        CreateControllers(media, task, refresh);
                        PreviewCreated(task);
                        // IsBusy is cleared after each run that completes, because OnLockedState
                        // does not clear it while the current task is live.
                        IsBusy = false;
                    },
                    BusyContent);
            }
        }

        private void PreviewCreated(CancellableTask task)
        {
            lock (Locker)
            {
                // A cancelled task, or one with no result, clears the image instead of rendering.
                if (task.Cancelled || task?.Result == null)
                {
                    PreviewImage = null;
                    return;
                }
            }

            // Rendering runs outside the lock, using the controllers' view models and the stored
            // media.
            markerControllers = task.Result.Select(p => p.ViewModel).ToList();

            // The settings passed to the renderer carry zero values and a zero margin together
            // with the backstage printer settings.
            var media = new PrintMediaSettings(0, new GridReliant.Services.Margin(0, 0), this.Backstage.PrinterSettings);
            var printImage = this.renderer.CreateDocumentFor(markerControllers, this.media, media);
            this.PreviewImage = this.CreateBitmapFromPrintPreviewImage(printImage);
        }

        private BitmapImage CreateBitmapFromPrintPreviewImage(Bitmap printImage)
        {
            // The page is encoded as PNG into memory. OnLoad reads the stream fully during
            // EndInit, so the stream can be disposed on return. Freeze lets the image be used from
            // threads other than the one that created it.
            using var memory = new MemoryStream();
            printImage.Save(memory, ImageFormat.Png);

            memory.Position = 0;
            var bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memory;
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            bitmapImage.Freeze();
            return bitmapImage;
        }

        public void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            lock (Locker)
            {
                // A fresh task that is not cancelled makes OnLockedState ignore unlock events
                // until a later update replaces it or it is cancelled.
                PrevTask = new CancellableTask();

                this.media = media;
                this.documentTemplate = documentTemplate;

                this.Backstage = backstage;

                // Media without a grid dimension stop here, keeping the zoom, markers per page and
                // name from before.
                if (media.MediaDimension is not IPglMediaDimension pglMediaDimension)
                {
                    return;
                }

                this.ZoomViewModel.Initialize(media.MediaDimension);

                // A preview page holds one cell per grid slot, so 3 rows by 4 columns gives 12.
                this.Navigation.MarkersPerPageOnPreview = pglMediaDimension.Rows * pglMediaDimension.Columns;
                // Sizes are divided by 10 for the centimetre label, so 500 by 300 reads
                // "(50x30cm)" after the type code.
                this.MediaName = $"{media.MediaDimension.MediaType.Code} ({media.MediaDimension.MediaWidth / 10}x{media.MediaDimension.MediaHeight / 10}cm)";
            }
        }

        public void CancelPreview()
        {
            // Sets the flag without taking the lock.
            if (PrevTask != null)
            {
                PrevTask.Cancelled = true;
            }
        }

        public string BusyContent { get => busyContent; set => SetProperty(ref busyContent, value); }

        public bool IsBusy { get => isBusy; set => SetProperty(ref isBusy, value); }
        public string MediaName
        {
            get => mediaName;
            set => SetProperty(ref mediaName, value);
        }

        private void OnLockedState(LockGuiArgs args)
        {
            lock (Locker)
            {
                // While the current task is live and not cancelled, unlock events are ignored, so
                // the busy state stays until the task itself clears it. Lock events always apply.
                if (PrevTask != null && !PrevTask.Cancelled && !args.Lock)
                {
                    return;
                }
            }

            IsBusy = args.Lock;
            BusyContent = args.Message;
        }

        private void OnBackstageOpened(bool isOpened)
        {
            // Opening does nothing; only closing cancels the preview.
            if (isOpened)
            {
                return;
            }

            CancelPreview();
        }

        #endregion

        #region Protected members

        protected virtual void CreateControllers(IMedia media, CancellableTask task, bool refreshMarkers)
        {
            // Without Falcon printer settings the task is cancelled, so PreviewCreated clears the
            // image.
            if (Backstage?.PrinterSettings is not IFalconPrintDialogPrinterSettings settings)
            {
                task.Cancelled = true;
                return;
            }
            if (refreshMarkers)
            {
                lock (Locker)
                {
                    // A task already cancelled by a newer update leaves the marker list as it was.
                    if (task.Cancelled)
                    {
                        return;
                    }

                    var markerList = new List<IMarker>();
                    foreach (var printRange in printRangeService.CreateRangeFor(Backstage.RangeAll, Backstage.RangeSelected, Backstage.CustomRangeText, Backstage.DocumentToPrint, Backstage.SelectedMarkers))
                    {
                        // Each range takes Length markers starting at StartIndex, in the
                        // document's order.
                        markerList.AddRange(Backstage.DocumentToPrint.Markers.Skip(printRange.StartIndex).Take(printRange.Length));
                    }

                    if (Backstage.ReverseOrder)
                    {
                        markerList.Reverse();
                    }

                    this.markers = markerList;
                }
                // The explicit cast throws if the media dimension is not a grid dimension.
                var productSize = (IPglMediaDimension)media.MediaDimension;
                // The count is the copies of all markers times the backstage copies, plus one
                // empty slot per column for each skipped start row. Three markers with 2 copies
                // each, Copies 2, 4 columns and PrintStartRow 3 give 12 + 8 = 20.
                this.MarkersCount = this.markers.Sum(m => m.NumberOfCopies) * this.Backstage.Copies + productSize.Columns * (settings.PrintStartRow - 1);
                this.Backstage.PrinterBackstageViewModel.PrintSummary
                    .ExpectedMaterialAmount = printManagementService.CalculateExpectedMediaLengthInCentimeters(
                        this.Backstage.PrinterId,
                        media.MediaDimension,
                        markers,
                        Backstage.Copies,
                        Backstage.SelectedSortingMode.Value);
                navigation.Update(MarkersCount, true, false);
            }

            // Without a refresh this reuses the stored markers, so an earlier refreshing update
            // must have filled them.
            navigation.Update(MarkersCount, false, false);
            var range = new PreviewSettings(media, task, Locker, documentTemplate, Backstage);
            // The result is stored on the task, where PreviewCreated reads it.
            task.Result = printPreviewService.CreateMarkersControllersPreview(this.markers, range);
        }

        #endregion
    }
}
