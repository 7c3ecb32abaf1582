/*
 * Builds the card print preview in the backstage. Initialize stores the media, template and
 * backstage and picks the grid description. Update then cancels any pending build and starts a
 * background task. That task runs CreateControllers to compute markers, counts and preview view
 * models, then AppendControllers to move them into the observable collection on the dispatcher.
 * Pending work is tracked by a CancellableTask whose Cancelled flag is checked under Locker
 * between steps. Event subscriptions drive the busy overlay, cancel the preview when the backstage
 * closes, and copy header text and the page-number flag. Initialize must run before Update,
 * because the build reads Backstage and GridDescription.
 */
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Printing;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Views;
using Ralsalor.Database.Core.Printing;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Printing.ViewModel;
using Ralsalor.Printing.Events;
using Ralsalor.Printing.CardPrinters.Events;
using Ralsalor.Printing.CardPrinters.Models;
using Ralsalor.Printing.Models;
using Ralsalor.Printing.Services;
using Ralsalor.Printing.Spooling.Events;
using Ralsalor.Printing.Spooling.Factories;
using Ralsalor.Printing.Spooling.Models;
using Ralsalor.Printing.Spooling.ViewModels;
using Ralsalor.Core.Wrappers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Ralsalor.Printing.CardPrinters.ViewModels
{
    public class CardPrinterPrintPreviewViewModel : BindableBase, ICardPrinterPrintPreviewViewModel
    {
        private readonly IDispatcherWrapper dispatcherWrapper;
        private readonly IGridDescriptionFactory[] gridDescriptionFactories;
        private readonly IPrintRangeService printRangeService;
        private readonly IPrintManagementService printManagementService;
        private readonly IPrintPreviewService printPreviewService;
        private readonly ITaskFactoryWrapper taskFactoryWrapper;
        /// <summary>
        /// Markers chosen by the last refreshing build; builds with refresh false reuse this list.
        /// </summary>
        private List<IMarker> listToPrint;
        /// <summary>
        /// The build currently in flight, or null once AppendControllers finishes; read and
        /// replaced under Locker.
        /// </summary>
        protected CancellableTask PrevTask;
        private IMedia media;
        private string documentTemplate;
        /// <summary>
        /// Starts busy, so the overlay shows until a lock event or a finished build changes it.
        /// </summary>
        private bool isBusy = true;
        private int markersCount;
        private string busyContent;
        private IGridDescription gridDescription;
        private string headerContent;
        private int headerWidth;
        private int headerHeight;
        private IPrintRelatedBackstageViewModel backstage;
        private ObservableCollection<IMarkerPreviewViewModel> markerControllersPreview;
        private readonly IPreviewNavigationViewModel navigation;
        private readonly IPrintPreviewZoomViewModel zoomViewModel;
        /// <summary>
        /// Guards PrevTask and the Cancelled checks shared by the UI thread, event handlers and the
        /// background build.
        /// </summary>
        private object locker;
        private Thickness headerPosition;
        private int headerRotationAngle;
        private bool pageNumber;

        public CardPrinterPrintPreviewViewModel(
          IPrintRangeService printRangeService,
          IPrintManagementService printManagementService,
          IPrintPreviewService printPreviewService,
          ITaskFactoryWrapper taskFactoryWrapper,
          IEventAggregator eventAggregator,
          IDispatcherWrapper dispatcherWrapper,
          IGridDescriptionFactory[] gridDescriptionFactories)
        {
            this.printRangeService = printRangeService;
            this.printManagementService = printManagementService;
            this.printPreviewService = printPreviewService;
            this.taskFactoryWrapper = taskFactoryWrapper;
            this.Locker = new object();
            this.zoomViewModel = this.printPreviewService.CreateZoomViewModel(PrintoutTypes.Detailed);
            // Navigation calls Update back, so paging or other navigation changes rebuild the
            // preview.
            this.navigation = this.printPreviewService.CreateNavigation(new Action<bool>(this.Update));
            this.Navigation.MarkersPageOnPreview = 0;
            this.MarkerControllersPreview = new ObservableCollection<IMarkerPreviewViewModel>();
            // While a live build is pending, unlock messages are ignored so the busy overlay stays
            // up; lock messages always apply.
            eventAggregator.GetEvent<LockBackstageEvent>()?.Subscribe(args 
                => {
                    lock (this.Locker)
                    {
                        if (this.PrevTask != null && !this.PrevTask.Cancelled && !args.Lock)
                            return;
                    }
                    this.IsBusy = args.Lock;
                    this.BusyContent = args.Message;
                });
            // A false payload means the backstage closed, which cancels any build and empties the
            // preview.
            eventAggregator.GetEvent<BackstageOpenedEvent>()?.Subscribe(e =>
            {
                if (e)
                    return;
                this.CancelPreview();
            });
            this.dispatcherWrapper = dispatcherWrapper;
            this.gridDescriptionFactories = gridDescriptionFactories;
            // Stays null until Initialize picks a factory for the media.
            this.GridDescription = null;
            eventAggregator.GetEvent<PageHeaderContentChangedEvent>()?.Subscribe(e => this.HeaderContent = e);
            eventAggregator.GetEvent<PrintPageNumberChangedEvent>()?.Subscribe(e => this.PrintPageNumber = e);
        }

        public string BusyContent
        {
            get
            {
                return this.busyContent;
            }
            set
            {
                this.SetProperty<string>(ref this.busyContent, value, nameof(BusyContent));
            }
        }

        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                this.SetProperty<bool>(ref this.isBusy, value, nameof(IsBusy));
            }
        }
        public bool PrintPageNumber
        {
            get
            {
                return this.pageNumber;
            }
            set
            {
                this.SetProperty<bool>(ref this.pageNumber, value, nameof(PrintPageNumber));
            }
        }
        public IPrintRelatedBackstageViewModel Backstage
        {
            get
            {
                return this.backstage;
            }
            private set
            {
                this.backstage = value;
            }
        }

        public ObservableCollection<IMarkerPreviewViewModel> MarkerControllersPreview
        {
            get
            {
                return this.markerControllersPreview;
            }
            private set
            {
                this.markerControllersPreview = value;
            }
        }

        public int MarkersCount
        {
            get
            {
                return this.markersCount;
            }
            set
            {
                this.SetProperty<int>(ref this.markersCount, value, "MarkersCount");
                // Pushes the count to the summary, which recomputes its card estimate, and to
                // navigation; Backstage must already be set by Initialize.
                this.Backstage.PrinterBackstageViewModel.PrintSummary.MarkersCount = this.markersCount;
                this.Navigation.MarkersCount = this.markersCount;
            }
        }

        public IPreviewNavigationViewModel Navigation
        {
            get
            {
                return this.navigation;
            }
        }

        public IPrintPreviewZoomViewModel ZoomViewModel
        {
            get
            {
                return this.zoomViewModel;
            }
        }

        public void Update(bool refresh)
        {
            // The old build is flagged cancelled before the new one replaces it, so both its
            // remaining steps stop at their next check.
            lock (this.Locker)
            {
                if (this.PrevTask != null)
                    this.PrevTask.Cancelled = true;
                this.PrevTask = new CancellableTask();
                // The lambda captures this local, not PrevTask, so each build checks its own flag
                // even after a later Update replaces PrevTask.
                CancellableTask onPreview = this.PrevTask;
                this.taskFactoryWrapper.StartNewTaskWithLockedBackstageAndContinueInBackstageStaThread(() =>
                {
                    this.CreateControllers(this.media, onPreview, refresh);
                    this.AppendControllers(onPreview);
                }, Ralsalor.Printing.Properties.Resources.PrintDialogLoadingPreviewMessage);
            }
        }

        public object Locker
        {
            get
            {
                return this.locker;
            }
            set
            {
                this.locker = value;
            }
        }

        public void Initialize(IMedia media, string documentTemplate, IPrintRelatedBackstageViewModel backstage)
        {
            this.media = media;
            this.documentTemplate = documentTemplate;
            this.Backstage = backstage;
            this.MarkerControllersPreview.Clear();
            this.ZoomViewModel.Initialize(media.MediaDimension);
            // Single throws unless exactly one injected factory supports the media dimension.
            IGridDescriptionFactory descriptionFactory = this.gridDescriptionFactories.Single<IGridDescriptionFactory>(fact => fact.IsSupported(media.MediaDimension));
            this.GridDescription = descriptionFactory.CreateFor(media.MediaDimension);
            IPfcMediaDimension pfcDimension = media.MediaDimension as IPfcMediaDimension;
            if (pfcDimension != null)
            {
                this.HeaderWidth = pfcDimension.HeaderWidth;
                this.HeaderHeight = pfcDimension.HeaderHeight;
                this.HeaderPosition = new Thickness(Convert.ToDouble(pfcDimension.HeaderLeftMargin), Convert.ToDouble(pfcDimension.HeaderTopMargin), 0.0, 0.0);
                // A wider-than-high header stays upright and any other is turned -90 degrees; for
                // example, 100×40 gives 0, while 40×100 or 50×50 gives -90.
                this.HeaderRotationAngle = this.HeaderWidth > this.HeaderHeight ? 0 : -90;
            }
            // Example: a grid with 2 rows and 3 columns shows 6 markers per preview page.
            this.Navigation.MarkersPerPageOnPreview = this.GridDescription.Rows * this.GridDescription.Columns;
            ICardPrinterStorablePrinterSettings printerSettings = this.Backstage.PrinterSettings as ICardPrinterStorablePrinterSettings;
            if (printerSettings != null)
                this.PrintPageNumber = printerSettings.IncludePageNumber;
        }

        public void CancelPreview()
        {
            // The flag is set outside the lock, so a build between checks may run one more step
            // before it sees the cancellation.
            if (this.PrevTask != null)
                this.PrevTask.Cancelled = true;
            lock (this.Locker)
                this.dispatcherWrapper.Invoke(() => this.MarkerControllersPreview.Clear());
        }

        public IGridDescription GridDescription
        {
            get
            {
                return this.gridDescription;
            }
            private set
            {
                this.SetProperty<IGridDescription>(ref this.gridDescription, value, nameof(GridDescription));
            }
        }

        public int HeaderWidth
        {
            get
            {
                return this.headerWidth;
            }
            private set
            {
                this.SetProperty<int>(ref this.headerWidth, value, nameof(HeaderWidth));
            }
        }

        public int HeaderHeight
        {
            get
            {
                return this.headerHeight;
            }
            private set
            {
                this.SetProperty<int>(ref this.headerHeight, value, nameof(HeaderHeight));
            }
        }

        public Thickness HeaderPosition
        {
            get
            {
                return this.headerPosition;
            }
            set
            {
                this.SetProperty<Thickness>(ref this.headerPosition, value, nameof(HeaderPosition));
            }
        }

        public int HeaderRotationAngle
        {
            get
            {
                return this.headerRotationAngle;
            }
            set
            {
                this.SetProperty<int>(ref this.headerRotationAngle, value, nameof(HeaderRotationAngle));
            }
        }

        public string HeaderContent
        {
            get
            {
                return this.headerContent;
            }
            set
            {
                this.SetProperty<string>(ref this.headerContent, value, nameof(HeaderContent));
            }
        }

        protected void CreateControllers(IMedia media, CancellableTask task, bool refreshMarkers)
        {
            // Without card dialog settings the task is flagged cancelled, so AppendControllers
            // leaves the preview as it is.
            ICardPrintDialogPrinterSettings printerSettings = this.Backstage.PrinterSettings as ICardPrintDialogPrinterSettings;
            if (printerSettings == null)
            {
                task.Cancelled = true;
            }
            else
            {
                if (refreshMarkers)
                {
                    lock (this.Locker)
                    {
                        // Checked before the range work so a superseded build skips collecting
                        // markers.
                        if (task.Cancelled)
                            return;
                    }
                    List<IMarker> markerList = new List<IMarker>();
                    // Each range copies Length markers starting at StartIndex of the document's
                    // marker list; overlapping ranges would add markers twice.
                    foreach (IPrintRange range in this.printRangeService.CreateRangeFor(this.Backstage.RangeAll, this.Backstage.RangeSelected, this.Backstage.CustomRangeText, this.Backstage.DocumentToPrint, this.Backstage.SelectedMarkers))
                        markerList.AddRange(this.Backstage.DocumentToPrint.Markers.Skip<IMarker>(range.StartIndex).Take<IMarker>(range.Length));
                    if (this.Backstage.ReverseOrder)
                        markerList.Reverse();
                    this.listToPrint = markerList;
                    // Blank cells before the start position count as used; for example, 5 copies
                    // in total × 2 job copies, start row 2, start column 3 and 4 columns give 10 +
                    // 4 + 2 = 16.
                    this.MarkersCount = this.listToPrint.Sum<IMarker>(m => m.NumberOfCopies) * this.Backstage.Copies + (printerSettings.PrintStartRow-1) * this.GridDescription.Columns + (printerSettings.PrintStartColumn - 1);
                    // Replaces the card estimate that the MarkersCount setter just caused the
                    // summary to compute with the print management service's media length.
                    this.Backstage.PrinterBackstageViewModel.PrintSummary.ExpectedMaterialAmount = this.printManagementService.CalculateExpectedMediaLengthInCentimeters(this.Backstage.PrinterId, media.MediaDimension, this.listToPrint, this.Backstage.Copies, this.Backstage.SelectedSortingMode.Value);
                    this.Navigation.Update(this.MarkersCount, true, false);
                }
                PreviewSettings previewSettings = new PreviewSettings(media, task, this.Locker, this.documentTemplate, this.Backstage);
                // Uses listToPrint from the last refreshing build when refreshMarkers is false.
                IList<IMarkerPreviewViewModel> markerPreviewViewModelList = this.printPreviewService.CreateMarkersControllersPreview(this.listToPrint, previewSettings);
                ICardMediaDimension cardMediaDimension = media.MediaDimension as ICardMediaDimension;
                if (cardMediaDimension != null)
                {
                    if (cardMediaDimension.IsColumnPlacement)
                        this.PlacePagesColumnWise(markerPreviewViewModelList);
                    else
                        this.PlacePagesRowWise(markerPreviewViewModelList);
                }
                // All is true for an empty list, so an empty preview also takes this second
                // navigation update.
                if (markerPreviewViewModelList.All<IMarkerPreviewViewModel>(e => e is IMarkerInGridPreviewViewModel))
                    this.Navigation.Update(this.MarkersCount, false, true);
                // Stored on the task so AppendControllers, running next in the same build, can
                // read it.
                task.Result = markerPreviewViewModelList;
            }
        }

        /// <summary>
        /// Fills each column top to bottom, then moves right, using even indices only; with 2 rows,
        /// the cells are (0,0), (2,0), (0,2), (2,2). Previews that are not grid previews get no
        /// cell.
        /// </summary>
        private void PlacePagesColumnWise(IList<IMarkerPreviewViewModel> markerControllersPreview)
        {
            int row = 0;
            int column = 0;
            foreach (IMarkerInGridPreviewViewModel controllerPreview in markerControllersPreview.OfType<IMarkerInGridPreviewViewModel>())
            {
                controllerPreview.Row = 2 * row++;
                controllerPreview.Column = 2 * column;
                if (row >= this.GridDescription.Rows)
                {
                    ++column;
                    row = 0;
                }
            }
        }

        /// <summary>
        /// Fills each row left to right, then moves down, using even indices only; with 3 columns,
        /// the cells are (0,0), (0,2), (0,4), (2,0).
        /// </summary>
        private void PlacePagesRowWise(IList<IMarkerPreviewViewModel> markerControllersPreview)
        {
            int row = 0;
            int column = 0;
            foreach (IMarkerInGridPreviewViewModel controllerPreview in markerControllersPreview.OfType<IMarkerInGridPreviewViewModel>())
            {
                controllerPreview.Row = 2 * row;
                controllerPreview.Column = 2 * column++;
                if (column >= this.GridDescription.Columns)
                {
                    ++row;
                    column = 0;
                }
            }
        }

        protected void AppendControllers(CancellableTask task)
        {
            lock (this.Locker)
            {
                if (task.Cancelled)
                    return;
            }
            // The old previews are removed only once this build is known to be live, so a
            // cancelled build leaves the previous preview on screen.
            this.dispatcherWrapper.Invoke(() => this.MarkerControllersPreview.Clear());
            foreach (IMarkerPreviewViewModel markerPreview in task.Result)
            {
                // Checked before every add, so a cancellation mid-way leaves a partly filled
                // preview for the newer build to clear.
                lock (this.Locker)
                {
                    if (task.Cancelled)
                        return;
                }
                this.dispatcherWrapper.Invoke(() => this.MarkerControllersPreview.Add(markerPreview), 20);
            }
            if (this.MarkerControllersPreview.Count > 0)
            {
                // Widest preview scaled by the backstage percentage plus 4, using integer
                // division; for example, width 200 at scale 50 gives 104. The backstage maximum
                // only grows.
                int markerWidth = this.MarkerControllersPreview.Max<IMarkerPreviewViewModel>(preview => preview.ViewModelWidth) * this.Backstage.Scale / 100 + 4;
                if (markerWidth > this.Backstage.MaximumMarkerWidth)
                    this.Backstage.MaximumMarkerWidth = markerWidth;
            }
            // Clearing PrevTask lets the LockBackstage handler accept unlock messages again.
            lock (this.Locker)
                this.PrevTask = null;
            this.RaisePropertyChanged("MonitorPreview");
        }

        public string DataTemplateName
        {
            get
            {
                return "CardPreview";
            }
        }
    }
}
