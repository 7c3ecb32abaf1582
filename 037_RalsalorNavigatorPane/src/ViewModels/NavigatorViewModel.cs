/*
 * Drives a navigator pane that lists the marker controllers of one opened marking document and
 * keeps the pane's shared state in step with events from a Prism event aggregator. Setting
 * OpenedDocument copies the document's settings, media, printer and template. It then loads
 * controllers through the factory on a task that locks the UI. Every later change to
 * MarkerControllers goes through MarkerControllers_OnCollectionChanged, which recomputes AutoSize,
 * publishes the marker count and refreshes command state. Event handlers ignore media and printer
 * changes for other documents, and Dispose disposes the controllers and drops every subscription
 * token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using Norbeza.Core.Components.Enums;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Ralsalor.Business.Command;
using Ralsalor.Business.Events;
using Ralsalor.Business.MarkerComponents;
using Ralsalor.Core;
using Ralsalor.Core.Controller;
using Ralsalor.Core.Events;
using Ralsalor.Core.Factories;
using Ralsalor.Core.MarkerComponents;
using Ralsalor.Core.ViewModels;
using Ralsalor.Core.Views;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.NavigatorPane.Command;
using Ralsalor.NavigatorPane.Events;
using Ralsalor.NavigatorPane.Facades;
using Ralsalor.NavigatorPane.Properties;
using FullCut = Norbeza.Core.Components.Enums.FullCut;
using MarkerSeparator = Norbeza.Core.Components.Enums.MarkerSeparator;

namespace Ralsalor.NavigatorPane.ViewModels {
    /// <summary>
    /// This is an VM of view with edit controls
    /// </summary>
    public class NavigatorViewModel : BindableBase, INavigatorViewModel, IDisposable {
        private readonly IMarkerControllerFactory _markerControllerFactory;
        private readonly IMediaRepository _mediaRepository;
        private readonly IEventAggregator _eventAggregator;
        private readonly ITaskFactoryWrapper _taskWrapper;
        private readonly IDefaultSettingsWrapper _settingsWrapper;

        /// <summary>
        /// Replaced only through the OpenedDocument setter, which also starts the controller load
        /// for the new document.
        /// </summary>
        private IMarkingDocument _openedDocument;

        /// <summary>
        /// The setter moves the CollectionChanged handler from the old collection to the new one,
        /// so only the current collection drives the handler.
        /// </summary>
        private RapidRangeObservableCollection<IMarkerController> _markerControllers;

        private bool _isBusy;

        /// <summary>
        /// Set only while ApplyStartLoadingOfMarkerControllers swaps in a new collection, so
        /// ApplyNotifyAutoSizeUpdated skips work during that window.
        /// </summary>
        private bool _isLoading;
        private string _busyContent;

        /// <summary>
        /// Updated from UnsavedChangesEvent; when true, HeaderText gains a trailing asterisk.
        /// </summary>
        private bool _unsavedChanges;

        /// <summary>
        /// Created lazily by the SelectedMarkerControllers getter, so it is never read as null.
        /// </summary>
        private ObservableRangeCollection<IMarkerController> _selectedMarkerControllers;

        /// <summary>
        /// Each token is kept so Unsubscribe can remove its subscription and dispose it.
        /// </summary>
        private SubscriptionToken _selectedMarkerToken;
        private SubscriptionToken _scaleChangedToken;
        private SubscriptionToken _validationInfoChangedToken;
        private SubscriptionToken _unsavedChangesToken;
        private SubscriptionToken _changedMediaToken;
        private SubscriptionToken _changedPrinterToken;
        private SubscriptionToken _markersCollectionChangedToken;
        private SubscriptionToken _validationReportChangedToken;
        private SubscriptionToken _markerLengthChangedToken;
        private SubscriptionToken _isReadOnlyChangedToken;
        private SubscriptionToken _undoCommandToken;
        private SubscriptionToken _markerRefreshDoneToken;

        private bool _isDisposed;
        private IMarkerController _scrollTargetMarkerController;

        private readonly IMarkersErrorFilteringViewModel _errorFilteringViewModel;
        private readonly IMarkerSearchComponentViewModel _searchViewModel;
        private readonly DelegateCommand _applyMarkerCollectionFilteringCommand;

        private readonly DelegateCommand _copyMarkersCommand;
        private readonly DelegateCommand _pasteMarkersCommand;
        private readonly DelegateCommand _cutMarkersCommand;

        private int _printerId;
        private readonly DelegateCommand _startEditCommand;
        private string _documentTemplateContent;
        private readonly DelegateCommand _removeSelectedCommand;
        private readonly DelegateCommand _refreshMarkersCommand;
        private readonly IDocumentSettingsViewModel _documentSettings;
        private IMedia _documentMedia;
        private IRulerViewModel _rulerViewModel;

        public NavigatorViewModel(
            IMarkerControllerFactory markerControllerFactory,
            IMediaRepository mediaRepository,
            IEventAggregator eventAggregator,
            ITaskFactoryWrapper taskWrapper,
            INavigatorViewModelsFacade navigatorViewModelsFacade,
            INavigatorCommandsFacade navigatorCommandsFacade,
            IDefaultSettingsWrapper defaultSettingsWrapper) {
            // Clipboard and removal commands come from the facade; start-edit and refresh are
            // built here around this view model's own methods.
            _copyMarkersCommand = navigatorCommandsFacade.CopyCommand;
            _cutMarkersCommand = navigatorCommandsFacade.CutCommand;
            _pasteMarkersCommand = navigatorCommandsFacade.PasteCommand;
            _startEditCommand = new DelegateCommand(StartEditExecute);
            _removeSelectedCommand = navigatorCommandsFacade.RemoveSelected;
            // The CanExecute delegate is re-evaluated whenever
            // MarkerControllers_OnCollectionChanged calls RaiseCanExecuteChanged.
            _refreshMarkersCommand = new DelegateCommand(RefreshSelectedMarkers, RefreshSelectedMarkersCanExecute);

            _eventAggregator = eventAggregator;
            _markerControllerFactory = markerControllerFactory;
            _mediaRepository = mediaRepository;
            _taskWrapper = taskWrapper;
            _settingsWrapper = defaultSettingsWrapper;
            _documentSettings = new DocumentSettingsViewModel();

            _errorFilteringViewModel = navigatorViewModelsFacade.MarkersErrorFilteringViewModel;
            _searchViewModel = navigatorViewModelsFacade.MarkerSearchComponentViewModel;

            // Must be set before anything calls MarkerLengthChanged, which writes
            // LongestMarkerWidth on this object.
            RulerViewModel = navigatorViewModelsFacade.RulerViewModel;

            // Assigned through the property setter so the CollectionChanged handler is attached
            // before any controller is added.
            MarkerControllers = new RapidRangeObservableCollection<IMarkerController>();

            _applyMarkerCollectionFilteringCommand = new DelegateCommand(FilterMarkersExecute);

            // The null-conditional leaves the token null if no event instance is returned;
            // Unsubscribe also tolerates null tokens through token?.Dispose.
            _unsavedChangesToken = _eventAggregator.GetEvent<UnsavedChangesEvent>()?.Subscribe(ApplyHeaderUnsaved);
            IsReadOnly = false;
            SubscribeToEvents();
        }

        private bool RefreshSelectedMarkersCanExecute() {
            // A null collection gives a null comparison, which counts as false, so the command is
            // disabled both when empty and when not yet created.
            return MarkerControllers?.Count > 0;
        }

        private void RefreshSelectedMarkers() {
            // Calls Refresh(false) on every controller's view model, whatever the current
            // selection.
            foreach (var markerViewModel in MarkerControllers.Select(e => e.ViewModel)) {
                markerViewModel.Refresh(false);
            }
        }

        private void SubscribeToEvents() {
            _selectedMarkerToken = Subscribe<SelectedMarkerEvent, IMarkerViewModel>(ApplySelectedMarker);
            _scaleChangedToken = Subscribe<ScaleChangedEvent, int>(ApplyScaleChanged);
            _validationInfoChangedToken = Subscribe<ValidationInfosChangedEvent, bool>(ApplyValidationInfosChanged);
            _changedMediaToken = Subscribe<ChangedMediaEvent, ChangedMediaData>(ApplyChangedMediaData);
            _changedPrinterToken = Subscribe<PrinterChangedEvent, PrinterChangedData>(ApplyChangedPrinterData);
            _markersCollectionChangedToken = Subscribe<MarkersCollectionChangedEvent, int>(ApplyMarkerCollectionChanged);
            _validationReportChangedToken = Subscribe<ValidationReportChangedEvent, IValidationReport>(ApplyValidationReportChanged);
            _markerLengthChangedToken = Subscribe<SettingsChangedEvent<MarkerLength>, MarkerLength>(ApplyMarkerLengthChanged);
            _isReadOnlyChangedToken = Subscribe<ReadOnlySolutionEvent, bool>(ApplyReadOnlyMarkingDocument);
            _markerRefreshDoneToken = Subscribe<MarkerRefreshDoneEvent, bool>(ApplyNotifyAutoSizeUpdated);

            // The undo handler runs on the publishing thread, keeps only a weak reference to this
            // subscriber, and runs only while the filter predicate reports error filtering as
            // active.
            _undoCommandToken = _eventAggregator.GetEvent<ExecutedUndoCommandEvent>()?.Subscribe(ApplyUndoHandled,
                ThreadOption.PublisherThread, false, FilterRunUndoRedoCommandEventFilteringActive);
        }

        /// <summary>
        /// Generic helper that pairs an event type with its payload; it returns null when the
        /// aggregator yields no event.
        /// </summary>
        private SubscriptionToken Subscribe<TEvent, TPayload>(Action<TPayload> action) where TEvent : PubSubEvent<TPayload>, new() {
            return _eventAggregator.GetEvent<TEvent>()?.Subscribe(action);
        }

        private void ApplyUndoHandled(ITrackableCommand e) {
            // After an undo, re-raising the collection view property makes the view reinstall the
            // error filter on the restored markers.
            RefreshFilteredMarkerCollection();
        }

        private void ApplyReadOnlyMarkingDocument(bool e) {
            IsReadOnly = e;
        }

        private void StartEditExecute() {
            // Editing starts only for exactly one selected marker; no selection or several does
            // nothing.
            if (SelectedMarkerControllers.Count == 1) {
                SelectedMarkerControllers[0].ViewModel.StartEdit.Execute();
            }
        }

        private void ApplyMarkerLengthChanged(MarkerLength e) {
            MarkerLengthChanged();
        }

        private void ApplyChangedPrinterData(PrinterChangedData e) {
            // Printer changes for other documents are ignored; for this one, every marker view
            // model is refreshed to reflect the new device.
            if (e.MarkingDocumentId != OpenedDocument.Id) {
                return;
            }
            PrinterId = e.PrinterId;
            foreach (var markerController in MarkerControllers) {
                markerController.ViewModel.Refresh(false);
            }
        }

        private void ApplyChangedMediaData(ChangedMediaData e) {
            // Media changes for other documents are ignored; for this one, the stored media is
            // replaced and the ruler width recomputed.
            if (e.MarkingDocumentId != OpenedDocument.Id) {
                return;
            }
            DocumentMedia = e.Media;
            MarkerLengthChanged();
        }

        public IMarkersErrorFilteringViewModel ErrorFilteringViewModel => _errorFilteringViewModel;
        public IMarkerSearchComponentViewModel SearchViewModel => _searchViewModel;

        private void ApplyMarkerCollectionChanged(int e) {
            // Recounts the error filter tree from the current view models; the handler for
            // ValidationReportChangedEvent does the same.
            ErrorFilteringViewModel.UpdateFilteringTreeErrorQuantites(
                MarkerControllers.Select(controller => controller.ViewModel).ToList());
        }

        private void ApplyValidationReportChanged(IValidationReport e) {
            ErrorFilteringViewModel.UpdateFilteringTreeErrorQuantites(
                MarkerControllers.Select(controller => controller.ViewModel).ToList());
        }

        /// <summary>
        /// Removes every subscription, including the one made in the constructor, then nulls the
        /// tokens so a later call passes only nulls.
        /// </summary>
        public void Unsubscribe() {
            Unsubscribe<SelectedMarkerEvent>(_selectedMarkerToken);
            Unsubscribe<ScaleChangedEvent>(_scaleChangedToken);
            Unsubscribe<ValidationInfosChangedEvent>(_validationInfoChangedToken);
            Unsubscribe<UnsavedChangesEvent>(_unsavedChangesToken);
            Unsubscribe<MarkersCollectionChangedEvent>(_markersCollectionChangedToken);
            Unsubscribe<ValidationReportChangedEvent>(_validationReportChangedToken);
            Unsubscribe<ChangedMediaEvent>(_changedMediaToken);
            Unsubscribe<PrinterChangedEvent>(_changedPrinterToken);
            Unsubscribe<SettingsChangedEvent<MarkerLength>>(_markerLengthChangedToken);
            Unsubscribe<ReadOnlySolutionEvent>(_isReadOnlyChangedToken);
            Unsubscribe<ExecutedUndoCommandEvent>(_undoCommandToken);
            Unsubscribe<MarkerRefreshDoneEvent>(_markerRefreshDoneToken);

            _selectedMarkerToken = null;
            _scaleChangedToken = null;
            _validationInfoChangedToken = null;
            _unsavedChangesToken = null;
            _markersCollectionChangedToken = null;
            _validationReportChangedToken = null;
            _changedMediaToken = null;
            _changedPrinterToken = null;
            _markerLengthChangedToken = null;
            _isReadOnlyChangedToken = null;
            _undoCommandToken = null;
            _markerRefreshDoneToken = null;
        }

        private void Unsubscribe<TEvent>(SubscriptionToken token) where TEvent : EventBase, new() {
            // The token is unsubscribed from its event and then disposed.
            _eventAggregator.GetEvent<TEvent>()?.Unsubscribe(token);
            token?.Dispose();
        }

        private void ApplyValidationInfosChanged(bool e) {
            // Only markers with at least one validation info are kept, so the reference count is
            // markers with findings, not findings.
            var validationInfoCollections = MarkerControllers
                .Select(controller => controller.ViewModel.ValidationInfos)
                .Where(infos => infos.Count != 0)
                .ToList();

            int markerReferenceCount = validationInfoCollections.Count;

            List<IValidationInfo> allInfos = validationInfoCollections
                .SelectMany(infos => infos).ToList();

            // Example: infos [Error, Warning], [], [Error] give markerReferenceCount 2, errorCount
            // 2, warningCount 1.
            int errorCount = allInfos.Count(info => info.Status == ValidationInfoStatus.Error);
            int warningCount = allInfos.Count(info => info.Status == ValidationInfoStatus.Warning);

            // This instance is also subscribed to ValidationReportChangedEvent with Prism's
            // default publisher-thread option, so publishing here also recounts its own filter
            // tree.
            _eventAggregator.GetEvent<ValidationReportChangedEvent>().Publish(
                new ValidationReport(markerReferenceCount, errorCount, warningCount, OpenedDocument.Id));
        }

        private void MarkerControllers_OnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            // Every collection change recomputes AutoSize, publishes the new count (which this
            // instance also handles to recount errors), and updates the refresh command.
            ApplyNotifyAutoSizeUpdated(true);
            _eventAggregator.GetEvent<MarkersCollectionChangedEvent>().Publish(MarkerControllers.Count);
            _refreshMarkersCommand.RaiseCanExecuteChanged();
            // Added markers have not yet passed through the active error filter, so the filter is
            // marked as no longer effective.
            if (_errorFilteringViewModel.FilteringActive && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add) {
                _errorFilteringViewModel.FilteringEffective = false;
            }
        }

        public int PrinterId {
            get => _printerId;
            private set => _printerId = value;
        }

        public string DocumentTemplateContent { get => _documentTemplateContent; set => _documentTemplateContent = value; }

        private void ApplyScaleChanged(int e) {
            // The new scale is written to default settings and saved at once; Scale reads it back
            // from there.
            _settingsWrapper.MarkerScale = e;
            _settingsWrapper.Save();
        }

        public int Scale => _settingsWrapper.MarkerScale;
        private decimal _autoSize;

        private bool _isReadOnly;

        /// <summary>
        /// Get the longest marker lenght in current document
        /// </summary>
        public decimal AutoSize { get => _autoSize; set => _autoSize = value; }

        public bool IsReadOnly { get => _isReadOnly; set => _isReadOnly = value; }

        public bool IsPreviewOnly => false;

        private void ApplySelectedMarker(IMarkerViewModel e) {
            // If the selected view model is already the only selected controller, the selection is
            // kept; in every other case, including an unknown view model, it is cleared.
            IMarkerController selectedController = MarkerControllers.FirstOrDefault(controller => controller.ViewModel == e);
            if (selectedController != null && SelectedMarkerControllers.Contains(selectedController) && SelectedMarkerControllers.Count == 1) {
                return;
            }

            SelectedMarkerControllers.Clear();
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public ObservableRangeCollection<IMarkerController> SelectedMarkerControllers =>
            _selectedMarkerControllers ?? (_selectedMarkerControllers = new ObservableRangeCollection<IMarkerController>());

        public IDocumentSettingsViewModel DocumentSettings => _documentSettings;
        public IMedia DocumentMedia { get => _documentMedia; private set => _documentMedia = value; }

        public IMarkingDocument OpenedDocument {
            get { return _openedDocument; }
            set {
                // Setting the same document again does nothing, so no reload is started.
                if (Equals(value, _openedDocument)) {
                    return;
                }

                // Runs before the field changes, so the ruler width is computed from the
                // controllers still loaded for the previous document.
                MarkerLengthChanged();

                _openedDocument = value;

                ApplyMarkingDocumentSettings();

                RaisePropertyChanged(nameof(HeaderText));

                // Media is looked up by the document's MediaId before loading starts, because the
                // factory receives DocumentMedia.
                DocumentMedia = _mediaRepository.GetById(_openedDocument.MediaId);

                PrinterId = OpenedDocument.DeviceId;
                DocumentTemplateContent = OpenedDocument.MarkerTemplate?.Content;
                // Loading runs through the task wrapper with the UI locked and a loading message
                // shown.
                _taskWrapper.StartNewTaskWithLockedUi(ApplyStartLoadingOfMarkerControllers, Resources.LoadingOverlayMessage);
            }
        }

        private void ApplyNotifyAutoSizeUpdated(bool e) {
            // Skipped while a new collection is being loaded; the loader calls this method itself
            // once loading ends.
            if (_isLoading) {
                return;
            }

            // Example: auto markers with MinSize 12.5 and 8 plus a non-auto marker give AutoSize
            // 12.5; an empty or null collection gives zero.
            decimal currentLongestControl = MarkerControllers == null || MarkerControllers.Count == 0
                ? decimal.Zero
                : CalculateLongestMarkerWithScale();

            // AutoSizeUpdatedEvent is published and the ruler recomputed only when the value
            // actually changes.
            if (currentLongestControl != AutoSize) {
                AutoSize = currentLongestControl;
                _eventAggregator.GetEvent<AutoSizeUpdatedEvent>().Publish(true);
                MarkerLengthChanged();
            }
        }

        private void ApplyMarkingDocumentSettings() {
            // Without document settings the previous values in DocumentSettings stay in place.
            if (OpenedDocument.DocumentSettings == null) {
                return;
            }

            DocumentSettings.CenterLine = OpenedDocument.DocumentSettings.CenterLine;
            DocumentSettings.UnderLine = OpenedDocument.DocumentSettings.UnderLine;
            // Numeric settings from the document are cast into the Norbeza enum types that
            // DocumentSettings uses.
            DocumentSettings.HalfCutSettings = (MarkerSeparator)OpenedDocument.DocumentSettings.HalfCutSettings;
            DocumentSettings.FullCutSettings = (FullCut)OpenedDocument.DocumentSettings.FullCutSettings;
            DocumentSettings.MarkerOrientation = (MarkerOrientation)OpenedDocument.DocumentSettings.MarkerOrientation;
        }

        public ListCollectionView MarkerControllersCollectionView {
            get {
                // Each read fetches the default view of the current collection, refreshes error
                // data and reinstalls the filter, so raising this property's change is what
                // re-filters the list.
                var markerView = (ListCollectionView)CollectionViewSource.GetDefaultView(MarkerControllers);
                _errorFilteringViewModel.RefreshErrors();
                markerView.Filter = _errorFilteringViewModel.MarkersErrorFilter;
                // Reinstalling the filter marks filtering as effective again after an Add cleared
                // that flag.
                _errorFilteringViewModel.FilteringEffective = true;

                return markerView;
            }
        }

        public DelegateCommand ApplyMarkerCollectionFilteringCommand => _applyMarkerCollectionFilteringCommand;

        public IMarkerController ScrollTargetMarkerController {
            get => _scrollTargetMarkerController;
            private set => SetProperty(ref _scrollTargetMarkerController, value);
        }

        public void ScrollToMarkerController(IMarkerController markerController) {
            // Setting and then clearing raises two notifications, so scrolling to the same
            // controller twice still notifies the view.
            ScrollTargetMarkerController = markerController;
            ScrollTargetMarkerController = null;
        }

        private void FilterMarkersExecute() {
            // The popup is closed, and the filtering is published as a RunUndoRedoCommandEvent
            // carrying this view model instead of being applied here.
            _errorFilteringViewModel.IsFilteringPopupOpen = false;

            var filteringCommand = new ErrorsFilteringCommand(this);
            _eventAggregator.GetEvent<RunUndoRedoCommandEvent>().Publish(filteringCommand);
        }

        public void RefreshFilteredMarkerCollection() {
            // Uses the interface's property name, which names the same property as this class.
            RaisePropertyChanged(nameof(IMarkerListWithSettings.MarkerControllersCollectionView));
        }

        public DelegateCommand CopyCommand => _copyMarkersCommand;

        public DelegateCommand PasteCommand => _pasteMarkersCommand;

        public DelegateCommand CutCommand => _cutMarkersCommand;

        public DelegateCommand StartEdit => _startEditCommand;
        public DelegateCommand RemoveSelected => _removeSelectedCommand;
        public DelegateCommand RefreshMarkers => _refreshMarkersCommand;

        public RapidRangeObservableCollection<IMarkerController> MarkerControllers {
            get { return _markerControllers; }
            private set {
                // Reassigning the same collection does nothing, so the handler is never attached
                // twice.
                if (Equals(value, _markerControllers)) {
                    return;
                }

                if (_markerControllers != null) {
                    _markerControllers.CollectionChanged -= MarkerControllers_OnCollectionChanged;
                }
                _markerControllers = value;
                _markerControllers.CollectionChanged += MarkerControllers_OnCollectionChanged;
                // Both the list and its filtered view are announced, because the view wraps
                // whichever collection is current.
                RaisePropertyChanged(nameof(IMarkerListWithSettings.MarkerControllers));
                RaisePropertyChanged(nameof(IMarkerListWithSettings.MarkerControllersCollectionView));
            }
        }

        /// <summary>
        /// Example: a document named Doc with unsaved changes shows Doc*.
        /// </summary>
        public string HeaderText => string.Format(CultureInfo.InvariantCulture, "{0}{1}", OpenedDocument.Name, _unsavedChanges ? "*" : "");

        public bool IsBusy {
            get { return _isBusy; }
            set {
                if (_isBusy == value) {
                    return;
                }

                _isBusy = value;
                RaisePropertyChanged();
            }
        }

        public string BusyContent {
            get { return _busyContent; }
            set {
                if (value == _busyContent) {
                    return;
                }

                _busyContent = value;
                RaisePropertyChanged();
            }
        }

        public IRulerViewModel RulerViewModel {
            get { return _rulerViewModel; }
            set {
                _rulerViewModel = value;
            }
        }

        public void MarkerLengthChanged() {
            // The ruler receives the widest marker Width, or 0 when there are no controllers.
            int value = MarkerControllers.Count == 0
                ? 0
                : MarkerControllers.Max(e => e.ViewModel.Width);

            RulerViewModel.LongestMarkerWidth = value;
        }

        private decimal CalculateLongestMarkerWithScale() {
            // Non-auto markers count as zero. Callers check for an empty collection first, because
            // LINQ Max throws on an empty sequence.
            return MarkerControllers.Max(e => e.ViewModel.IsAuto ? e.ViewModel.MinSize : decimal.Zero);
        }

        protected virtual void Dispose(bool disposing) {
            // Repeated calls return early, so controllers are disposed at most once.
            if (_isDisposed) {
                return;
            }

            if (disposing) {
                // Controllers are disposed before the collections are cleared; clearing still
                // raises CollectionChanged, so the handler runs while subscriptions are still
                // active.
                foreach (IMarkerController markerController in MarkerControllers) {
                    markerController.Dispose();
                }

                SelectedMarkerControllers.Clear();
                MarkerControllers.Clear();
                // Unsubscribe comes last, after the clears have published through the aggregator.
                Unsubscribe();
            }

            _isDisposed = true;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void ApplyHeaderUnsaved(bool e) {
            // Stores the flag and re-raises HeaderText so the asterisk appears or disappears.
            _unsavedChanges = e;
            RaisePropertyChanged(nameof(HeaderText));
        }

        private bool FilterRunUndoRedoCommandEventFilteringActive(ITrackableCommand e) {
            // Prism filter for the undo subscription: undo results are handled only while error
            // filtering is active.
            return _errorFilteringViewModel.FilteringActive;
        }

        private void ApplyStartLoadingOfMarkerControllers() {
            // The flag suppresses auto-size work while the new collection is assigned through the
            // setter.
            _isLoading = true;
            IList<IMarkerController> controllers =
                _markerControllerFactory.CreateFor(_openedDocument, DocumentMedia, this);
            // The setter attaches the collection-changed handler to the loaded collection and
            // raises both list properties.
            MarkerControllers = new RapidRangeObservableCollection<IMarkerController>(controllers);
            _isLoading = false;
            // The setter raises no collection event for the initial items, so a Reset is sent here
            // by hand to publish the count, update the refresh command and recompute AutoSize.
            MarkerControllers_OnCollectionChanged(this, new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
            RaisePropertyChanged(nameof(IMarkerListWithSettings.MarkerControllers));
            MarkerLengthChanged();
            // Publishes a fresh validation report for the loaded markers; the direct auto-size
            // call after it publishes only if the value still differs.
            ApplyValidationInfosChanged(true);
            ApplyNotifyAutoSizeUpdated(true);
        }
    }
}
