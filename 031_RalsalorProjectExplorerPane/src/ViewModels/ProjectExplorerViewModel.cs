/*
 * Backs a project explorer pane that shows opened projects as a tree of project, device and
 * marking-document nodes built by the tree factory, and keeps that tree in step with events from
 * the event aggregator. Those events add, save and move documents between printers, and apply
 * validation reports and marker counts. A user's selection passes through
 * OnPreviewSelectionChanged, which blocks nodes that are not enabled documents and asks about
 * unsaved changes; the SelectedItem setter then publishes the chosen document. A shared lock and
 * the _ignoreOnSelectionChanged flag let code-driven moves change the selection without publishing
 * or prompting. Filter commands hide documents by a wildcard pattern, and the share command is
 * enabled only for an owned cloud project.
 */
using Ralsalor.Business.Events;
using Ralsalor.Business.Helpers;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.ViewModel;
using Ralsalor.Cloud.Models.Connection;
using Ralsalor.Cloud.Services;
using Ralsalor.Core;
using Ralsalor.Core.Events;
using Ralsalor.Core.Helpers;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Services;
using Ralsalor.Core.ViewModels;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Entities.AppSettings;
using Ralsalor.Domain.Interfaces.AppSettings;
using Ralsalor.ProjectExplorerPane.Factories;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace Ralsalor.ProjectExplorerPane.ViewModels
{
    public class ProjectExplorerViewModel : BindableBase, IProjectExplorerViewModel, IActivablePaneViewModel
    {
        #region private fields
        public DelegateCommand FilterDocumentsCommand { get; }
        public DelegateCommand ClearFilterCommand { get; }
        public DelegateCommand ShareFileCommand { get; }
        private readonly IProjectTreeFactory _projectTreeFactory;
        private readonly IEventAggregator _eventAggregator;
        private readonly IProjectDatabaseFacade _projectDatabaseFacade;
        private readonly IUnsavedChangesService _unsavedChangesService;
        private readonly IDeviceRepository _deviceRepository;
        private readonly IShareCloudFileService _shareCloudFileService;
        /// <summary>
        /// Shared by the SelectedItem setter, OnPreviewSelectionChanged and the printer-move
        /// handler; Monitor is reentrant, so the move handler can set SelectedItem while already
        /// holding it.
        /// </summary>
        private readonly object _lockObj;
        /// <summary>
        /// While true, the preview handler skips its checks and the SelectedItem setter stores the
        /// value without publishing SelectedMarkingDocumentEvent or refreshing ProjectInfo.
        /// </summary>
        private bool _ignoreOnSelectionChanged = false;
        private ObservableCollection<IProject> _openedProject = new ObservableCollection<IProject>();
        private string _filterText;
        private object _selectedItem;
        private bool _isActive;
        private IProjectNodeViewModel _currentProject;
        private bool _isOwnedCloudProjectSelected;
        private ObservableCollection<IProjectNodeViewModel> _projectTreeView;
        /// <summary>
        /// Set only by ProjectOpenedEvent; ShareFile and CanShareFile read it.
        /// </summary>
        private IConnectionData _connectionData;
        #endregion

        public ProjectExplorerViewModel(IProjectTreeFactory projectTreeFactory, IEventAggregator eventAggregator, IProjectDatabaseFacade projectDatabaseFacade, IUnsavedChangesService unsavedChangesService, IDeviceRepository deviceRepository, IShareCloudFileService shareCloudFileService)
        {
            _projectTreeFactory = projectTreeFactory;
            _eventAggregator = eventAggregator;
            _projectDatabaseFacade = projectDatabaseFacade;
            _unsavedChangesService = unsavedChangesService;
            _deviceRepository = deviceRepository;
            _shareCloudFileService = shareCloudFileService;
            // No thread option is passed, so Prism runs each handler on the thread that publishes
            // the event.
            _eventAggregator.GetEvent<SavedMarkingDocumentEvent>().Subscribe(doc => SetProjectInfo(doc));
            _eventAggregator.GetEvent<MarkingDocumentAddedEvent>().Subscribe(doc => CreateAndSelectDocument(doc));
            _eventAggregator.GetEvent<PrinterChangedEvent>().Subscribe(x => MoveDocumentToAnotherPrintingDeviceChildNode(x));
            _eventAggregator.GetEvent<MarkersCollectionChangedEvent>().Subscribe(x => ChangeMarkersCountProperty(x));
            _eventAggregator.GetEvent<ValidationReportChangedEvent>()?.Subscribe(x => ApplyValidationReport(x));
            _eventAggregator.GetEvent<ActivateSpecificPaneEvent>()?.Subscribe(x => IsActive = x == PaneId);
            _eventAggregator.GetEvent<ProjectOpenedEvent>()?.Subscribe(x =>
            {
                _connectionData = x;
                // Becomes true only for cloud connection data of type Cloud with ownership; any
                // other connection resets it to false.
                IsOwnedCloudProjectSelected = _connectionData is CloudConnectionData cloudData
                                              && cloudData.Type == ConnectionType.Cloud
                                              && cloudData.HasOwnership;
                // The share command's enabled state depends on the values just set, so it is
                // re-queried here.
                ShareFileCommand.RaiseCanExecuteChanged();
            });
            ProjectTreeView = new ObservableCollection<IProjectNodeViewModel>();
            FilterDocumentsCommand = new DelegateCommand(FilterDocuments, CanFilterDocuments);
            ClearFilterCommand = new DelegateCommand(ClearFilter, CanClearFilter);
            ShareFileCommand = new DelegateCommand(() => ShareFile(), CanShareFile);
            _lockObj = new object();
        }

        #region public properties
        public string FilterText
        {
            get => _filterText;
            set
            {
                // Skipping equal values avoids raising change notifications and re-querying both
                // commands when nothing changed.
                if (value == _filterText)
                {
                    return;
                }

                _filterText = value;
                RaisePropertyChanged();
                // Both commands are enabled only while the text is non-empty, so each change must
                // re-query them.
                FilterDocumentsCommand.RaiseCanExecuteChanged();
                ClearFilterCommand.RaiseCanExecuteChanged();
            }
        }
        public ObservableCollection<IProject> OpenedProject
        {
            get => _openedProject;
            set
            {
                if (Equals(value, _openedProject))
                {
                    return;
                }

                // Assigning a new collection rebuilds the whole tree and makes the first root the
                // current project, or null when the collection is empty.
                _openedProject = value;
                ProjectTreeView = _projectTreeFactory.CreateForAll(_openedProject);
                CurrentProject = ProjectTreeView.FirstOrDefault();
                RaisePropertyChanged(nameof(OpenedProject));
                // The ProjectTreeView setter raises no notification, so it is raised here by hand.
                RaisePropertyChanged(nameof(ProjectTreeView));
            }
        }
        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Before switching, the previously selected document node records its last saved
                // marker quantity.
                lock (_lockObj)
                {
                    (_selectedItem as IMarkingDocumentNodeViewModel)?.SetLastSavedMarkersQty();
                    _selectedItem = value;
                    RaisePropertyChanged(nameof(SelectedItem));
                    if (_ignoreOnSelectionChanged)
                    {
                        return;
                    }
                    // Publishes null when the new value is not a document node, such as a device
                    // or project node.
                    _eventAggregator.GetEvent<SelectedMarkingDocumentEvent>().Publish((value as IMarkingDocumentNodeViewModel)?.Document);
                    RaisePropertyChanged(nameof(ProjectInfo));
                    RaisePropertyChanged(nameof(ProjectInfoVisibility));
                }
            }
        }
        public Visibility ProjectInfoVisibility
        {
            get
            {
                if (!(SelectedItem is IMarkingDocumentNodeViewModel))
                {
                    // Hidden rather than Collapsed keeps the info area's layout space when no
                    // document is selected.
                    return Visibility.Hidden;
                }

                return Visibility.Visible;
            }
        }

        public IMarkingDocumentNodeViewModel ProjectInfo =>
            SelectedItem as IMarkingDocumentNodeViewModel;

        /// <summary>
        /// The private setter raises no change notification; code that replaces the tree raises it
        /// separately.
        /// </summary>
        public ObservableCollection<IProjectNodeViewModel> ProjectTreeView
        {
            get => _projectTreeView;
            private set => _projectTreeView = value;
        }

        public IProjectNodeViewModel CurrentProject
        {
            get => _currentProject;
            set => SetProperty(ref _currentProject, value);
        }

        public bool IsOwnedCloudProjectSelected
        {
            get => _isOwnedCloudProjectSelected;
            set => SetProperty(ref _isOwnedCloudProjectSelected, value);
        }
        #endregion

        #region events
        /// <summary>
        /// Cancels a selection change by setting Handled; for example, clicking a device node makes
        /// the Any test true, so the change is blocked and no confirmation is shown.
        /// </summary>
        public async void OnPreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var lockTaken = false;
            try
            {
                // Monitor.Enter is used instead of a lock statement because the body must release
                // the lock before the await below, and await is not allowed inside lock.
                Monitor.Enter(_lockObj, ref lockTaken);
                if (_ignoreOnSelectionChanged)
                {
                    return;
                }
                e.Handled = e.AddedItems.Cast<object>().Any(x => !(x is IMarkingDocumentNodeViewModel node) || !node.IsEnabled);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObj);
                }
            }

            if (!e.Handled)
            {
                var unsavedChangesConfirmed = await _unsavedChangesService.ShowUnsavedChangesConfirmation(false);
                // A negative answer from the confirmation marks the event handled so the selection
                // stays where it was.
                if (!unsavedChangesConfirmed)
                {
                    e.Handled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// After an inline rename, the node decides which object to persist; documents and projects
        /// go to their own save methods, other objects are not saved, and the name-changed event is
        /// published in every case.
        /// </summary>
        public async void OnEdited(object sender, RadTreeViewItemEditedEventArgs e)
        {
            var objToSave = (e.NewValue as ITreeNode)?.ObjectForSave();
            if (objToSave is IMarkingDocument markingDocument)
            {
                await _projectDatabaseFacade.SaveMarkerSetAsync(markingDocument);
            }

            if (objToSave is IProject project)
            {
                await _projectDatabaseFacade.SaveProjectAsync(project);
            }

            _eventAggregator.GetEvent<ProjectExplorerItemNameChangedEvent>()?.Publish(false);
        }

        private async void ShareFile()
        {
            // The command runs only when CanShareFile is true, and that requires
            // IsOwnedCloudProjectSelected, which is set only for CloudConnectionData, so the cast
            // matches; the progress callback ignores its messages.
            var cloudData = (CloudConnectionData)_connectionData;
            await _shareCloudFileService.Share(cloudData.FileId, cloudData.FileName,
                message => { });
        }

        private bool CanShareFile() =>
            _connectionData?.Type == ConnectionType.Cloud && IsOwnedCloudProjectSelected;

        private void FilterDocuments()
        {
            // Wildcards become regex: "lab*" escapes to "lab\*" and becomes "lab.*", and "?"
            // becomes one "."; the pattern is unanchored and case-insensitive, so "Label" and
            // "my-lab-2" both match "lab*".
            var filterRegex = new Regex(Regex.Escape(FilterText).Replace(@"\*", ".*").Replace(@"\?", "."), RegexOptions.IgnoreCase);
            // Tree levels are project root, then device nodes, then document nodes; only documents
            // are tested against the pattern.
            foreach (var device in ProjectTreeView.SelectMany(t => t.Children).ToList())
            {
                foreach (var doc in device.Children)
                {
                    doc.FilterVisibility = filterRegex.IsMatch(doc.Name) ? Visibility.Visible : Visibility.Collapsed;
                }
                // A device stays visible only if at least one of its documents matched, so a
                // device with no documents is collapsed.
                device.FilterVisibility = device.Children.Any(t => t.FilterVisibility == Visibility.Visible) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        private bool CanFilterDocuments()
        {
            return !string.IsNullOrEmpty(FilterText);
        }
        private void ClearFilter()
        {
            // Setting the text to empty also disables both filter commands through the FilterText
            // setter.
            FilterText = string.Empty;
            foreach (var device in ProjectTreeView.SelectMany(t => t.Children).ToList())
            {
                device.FilterVisibility = Visibility.Visible;
                device.Children.ForEach(x => x.FilterVisibility = Visibility.Visible);
            }
        }
        private bool CanClearFilter()
        {
            return !string.IsNullOrEmpty(FilterText);
        }
        /// <summary>
        /// Moves a document node to the device node for its new printer within the first root
        /// project, creating that device node from the repository when it is missing.
        /// </summary>
        private void MoveDocumentToAnotherPrintingDeviceChildNode(PrinterChangedData printerChangedData)
        {
            lock (_lockObj)
            {
                // Set under the lock so that the SelectedItem assignment below stores the node
                // without publishing or prompting.
                _ignoreOnSelectionChanged = true;
                var printingDeviceChildNodes = ProjectTreeView.First().Children;
                var destinationPrintingDeviceNode = printingDeviceChildNodes.FirstOrDefault(t => t.Id == printerChangedData.PrinterId);
                if (destinationPrintingDeviceNode == null)
                {
                    var destinationPrinter = _deviceRepository.GetById(printerChangedData.PrinterId);
                    destinationPrintingDeviceNode = new DeviceNodeViewModel(destinationPrinter);
                    printingDeviceChildNodes.Add(destinationPrintingDeviceNode);
                }
                // Finds the device that currently holds the document by matching the document id
                // across all device nodes.
                var sourcePrintingDeviceNode = printingDeviceChildNodes.FirstOrDefault(t => t.Children.Any(x => x.Document.Id == printerChangedData.MarkingDocumentId));
                var docNode = sourcePrintingDeviceNode.Children.FirstOrDefault(t => t.Document.Id == printerChangedData.MarkingDocumentId);
                sourcePrintingDeviceNode.Children.Remove(docNode);
                destinationPrintingDeviceNode.Children.Add(docNode);
                // A device left empty is removed; for example, moving the only document off a
                // printer drops that printer's node from the tree.
                if (sourcePrintingDeviceNode.Children.Count == 0)
                {
                    ProjectTreeView.First().Children.Remove(sourcePrintingDeviceNode);
                }
                SelectedItem = docNode;
                _ignoreOnSelectionChanged = false;
            }
        }

        private void ApplyValidationReport(IValidationReport report)
        {
            // Searches document nodes under every root and device; a report whose document id
            // matches no node is ignored.
            ProjectTreeView.SelectMany(t => t.Children).SelectMany(t => t.Children).FirstOrDefault(t => t.Document.Id == report.MarkingDocumentId)?.SetValidationReport(report);
        }
        private void ChangeMarkersCountProperty(int markersCount)
        {
            // Marker counts apply only to the selected document; with no document selected, the
            // count is dropped.
            if (!(SelectedItem is IMarkingDocumentNodeViewModel document))
            {
                return;
            }
            document.MarkersCount = markersCount;
        }
        private void CreateAndSelectDocument(IMarkingDocument document)
        {
            // Rebuilds the entire tree from the opened projects, so node instances held from the
            // old tree no longer belong to the view.
            ProjectTreeView = _projectTreeFactory.CreateForAll(_openedProject);
            RaisePropertyChanged(nameof(ProjectTreeView));
            var filterMarkingDocuments = ProjectTreeView.SelectMany(t => t.Children).SelectMany(t => t.Children);
            // Selects the node holding this exact document instance when its device id is a
            // supported printer; otherwise the selection is cleared. Either way the setter
            // publishes the change.
            SelectedItem = document != null && PrintersCodes.SupportedPrinters().Contains(document.DeviceId)
                ? filterMarkingDocuments.FirstOrDefault(t => t.Document == document)
                : null;
        }
        private void SetProjectInfo(IMarkingDocument document)
        {
            // Only the document currently shown in the info area gets its last log updated; the
            // value is null when the document has no logs.
            if (ProjectInfo?.Document?.Id == document.Id)
            {
                ProjectInfo.LastLog = document.Logs.LastOrDefault();
            }
        }

        /// <summary>
        /// Compared with the ActivateSpecificPaneEvent payload to decide whether this pane becomes
        /// active.
        /// </summary>
        public int PaneId => 1;

        public bool IsActive
        {
            get => _isActive;
            set
            {
                // Returning early on an equal value avoids a change notification when the
                // activation event repeats the same state.
                if (value == _isActive)
                    return;

                _isActive = value;
                RaisePropertyChanged(nameof(IsActive));
            }
        }
        #endregion
    }
}
