/*
 * Opens a solution from a connection each time ProjectOpenedEvent is published, and shows the
 * result in the shell. OpenProjectButtonClicked runs the open on a task while the GUI is locked,
 * then calls DisplayOpenedProject on the GUI thread with the project data the task produced. The
 * open switches the database and reads the read-only status. When the schema is out of date it may
 * make a writable copy, ask for confirmation, write a backup and then migrate. It repairs a faulty
 * file extension and loads the projects. IO and NHibernate failures show a warning and publish an
 * empty Sqlite connection, which brings control back here with an empty path.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using NHibernate.Exceptions;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Model.FileExportImport;
using Ralsalor.Business.Properties;
using Ralsalor.Business.Service;
using Ralsalor.Business.Service.Connections;
using Ralsalor.Business.Views;
using Ralsalor.Core.Interaction;
using Ralsalor.Core.Registry;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces.Models;
using CancelableConfirmation = Ralsalor.Core.Interaction.CancelableConfirmation;

namespace Ralsalor.Business.Controller
{
    /// <summary>
    /// Invokes requested actions on the currently loaded solution.
    /// </summary>
    [PublicAPI]
    [CLSCompliant(false)]
    public class SolutionController
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IShellViewModel _shellViewModel;
        private readonly IDispatcherWrapper _dispatcherWrapper;
        private readonly ITaskFactoryWrapper _taskFactoryWrapper;
        private readonly IFileServiceFacade _fileServiceFacade;
        private readonly IProjectsAccessService _projectsAccessService;
        private readonly IFaultSqliteFileExtensionRepairService _faultSqliteFileExtensionRepairService;
        private readonly ILogger<SolutionController> _logger;

        /// <summary>
        /// Inits a new instance of the SolutionController class.
        /// </summary>
        /// <param name="logger">For logging.</param>
        /// <param name="eventAggregator">Application-wide event Aggregator.</param>
        /// <param name="shellViewModel">For displaying messages.</param>
        /// <param name="dispatcherWrapper">To run an operation in the GUI thread.</param>
        /// <param name="taskFactoryWrapper">To run a task on the thread pool.</param>
        public SolutionController(ILogger<SolutionController> logger, IEventAggregator eventAggregator,
                                  IShellViewModel shellViewModel,
                                  IDispatcherWrapper dispatcherWrapper,
                                  ITaskFactoryWrapper taskFactoryWrapper,
                                  IFileServiceFacade fileServiceFacade,
                                  IProjectsAccessService projectsAccessService,
                                  IFaultSqliteFileExtensionRepairService faultSqliteFileExtensionRepairService)
        {
            _logger = logger;
            _eventAggregator = eventAggregator;
            _shellViewModel = shellViewModel;
            _dispatcherWrapper = dispatcherWrapper;
            _taskFactoryWrapper = taskFactoryWrapper;
            _fileServiceFacade = fileServiceFacade;
            _projectsAccessService = projectsAccessService;
            _faultSqliteFileExtensionRepairService = faultSqliteFileExtensionRepairService;

            // The second argument keeps a strong reference to this subscriber, so the event holds
            // the controller alive for as long as the subscription lasts.
            eventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OpenProjectButtonClicked, true);
        }

        /// <summary>
        /// Both error paths return ProjectData with null projects, so DisplayOpenedProject stops
        /// early and leaves the backstage open.
        /// </summary>
        private async Task<ProjectData> OpenSolution(IConnectionData e)
        {
            try
            {
                return await ExecuteOpenSolution(e);
            }
            catch (IOException ex)
            {
                ShowMessageBoxAndClearOpenedProject(Resources.UnableToOpenSolutionPopupTitle, Resources.UnableToOpenSolutionPopupContent);
                _logger.LogWarning(ex.Message, ex);

                return new ProjectData(null, false);
            }
            catch (GenericADOException ex)
            {
                ShowMessageBoxAndClearOpenedProject(Resources.BrokenSolutionFilePopupTitle, Resources.BrokenSolutionFilePopupContent);

                // Only the inner SqliteException is logged; other causes of the NHibernate
                // exception are not logged.
                if (ex.InnerException is SqliteException sqliteException)
                {
                    _logger.LogWarning(sqliteException.Message);
                }

                return new ProjectData(null, false);
            }
        }

        private void OpenProjectButtonClicked(IConnectionData e)
        {
            // Set inside the task and read by the continuation, which runs in the GUI thread after
            // the task finishes.
            ProjectData data = null;

            _taskFactoryWrapper.AwaitTaskWithLockedGuiAndContinueInGuiThread(async () => { data = await OpenSolution(e); },
                                                                             () => DisplayOpenedProject(data, e),
                                                                             Resources.OpenFileBusyContent);
        }

        private async Task<ProjectData> ExecuteOpenSolution(IConnectionData e)
        {
            ProjectData result;
            // Must come before the read-only check, which reads the connection that is switched in
            // here.
            _projectsAccessService.SwitchDatabase(e);

            bool isSolutionReadOnly = _projectsAccessService.OpenProjectAndCheckReadonlyStatus(e);

            // An empty or blank path, such as the one ClearOpenedProject publishes, loads nothing
            // and returns a default ProjectData.
            if (string.IsNullOrWhiteSpace(e.FilePath))
            {
                result = new ProjectData();
            }
            else
            {
                IMigrationInfo migrationInfo = _projectsAccessService.GetMigrationInfo();

                if (migrationInfo.IsMigrationNeeded)
                {
                    if (isSolutionReadOnly)
                    {
                        ShowMessageBox(Resources.ReadonlySolutionMigrationNeededPopupTitle, Resources.ReadonlySolutionMigrationNeededPopupContent);

                        string filePath = null;

                        // The copy runs through the dispatcher on the GUI thread; the path it
                        // returns replaces the connection's FilePath, so the later backup,
                        // migration and recent-file entry all use the copy.
                        _dispatcherWrapper.Invoke(() => { filePath = _fileServiceFacade.CopyWithoutReadOnlyAttribute(e.FilePath); });

                        // If no copy is made, the method goes on with the read-only file.
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            e.FilePath = filePath;
                            _projectsAccessService.SwitchDatabase(e);
                            isSolutionReadOnly = _projectsAccessService.OpenProjectAndCheckReadonlyStatus(e);
                        }
                    }

                    // Declining the dialog or failing the backup returns an empty project array
                    // instead of null, so DisplayOpenedProject still shows an empty solution and
                    // closes the backstage.
                    if (migrationInfo.IsConfirmationNeeded)
                    {
                        bool confirmed = ShowConfirmationDialog(Resources.MigrationConfirmationPopupTitle, Resources.MigrationConfirmationPopupContent);

                        if (!confirmed)
                        {
                            return new ProjectData(Array.Empty<Domain.Entities.IProject>(), isSolutionReadOnly);
                        }

                        try
                        {
                            // The backup sits next to the solution, named by adding the
                            // Consts.MigrationBackupFileFormat suffix to the full path.
                            _fileServiceFacade.Copy(e.FilePath, $"{e.FilePath}{Consts.MigrationBackupFileFormat}");
                        }
                        catch (UnauthorizedAccessException)
                        {
                            ShowMessageBox(Resources.UnauthorizedAccessExceptionPopupTitle, string.Format(Resources.UnauthorizedAccessExceptionPopupMessageFormat, e.FilePath));

                            return new ProjectData(Array.Empty<Domain.Entities.IProject>(), isSolutionReadOnly);
                        }
                    }

                    // Reached only when a confirmation was not needed, or it was given and the
                    // backup succeeded.
                    _projectsAccessService.MigrateToLatestSchema();
                }

                // A project saved under the faulty extension moves to the right one once it can be
                // read, that is after its conversion; an unsupported one opens as it is. Its lock
                // is released before the move and taken again on the moved file.
                if (_faultSqliteFileExtensionRepairService.Validate(e) == SqliteConnectionDataValidatorResult.FileExtensionChangeRequired)
                {
                    _projectsAccessService.OpenProjectAndCheckReadonlyStatus(new SqliteConnectionData(string.Empty));
                    _faultSqliteFileExtensionRepairService.Repair(e);
                    isSolutionReadOnly = _projectsAccessService.OpenProjectAndCheckReadonlyStatus(e);
                }

                // Uses the read-only status from the last open, which may have been refreshed
                // after the copy or the extension repair.
                result = await _projectsAccessService.GetProjectData(isSolutionReadOnly);
            }

            return result;
        }

        private void DisplayOpenedProject(ProjectData data, IConnectionData connection)
        {
            // Null projects mark a failed open; an empty array still goes on and replaces the
            // shown solution.
            if (data.Projects == null)
            {
                return;
            }

            _shellViewModel.OpenedProject = new ObservableCollection<Domain.Entities.IProject>(data.Projects);

            // In-memory connections never show the read-only warning.
            if (data.IsReadOnly && connection.Type != ConnectionType.InMemory)
            {
                ShowMessageBox(Resources.ReadonlySolutionPopupTitle, Resources.ReadonlySolutionPopupContent);
            }

            if (data.Projects.Any())
            {
                // Opening the first document view for convenience.
                IMarkingDocument markingDocument = data.Projects.First().Documents.FirstOrDefault(o => o.IsLoadable);

                _eventAggregator.GetEvent<MarkingDocumentAddedEvent>().Publish(markingDocument);
                _eventAggregator.GetEvent<ReadOnlySolutionEvent>().Publish(data.IsReadOnly);

                // Only Sqlite connections go into the recent file list, under the path that may
                // have been changed to the writable copy.
                if (connection.Type == ConnectionType.Sqlite)
                {
                    _faultSqliteFileExtensionRepairService.AddRecentFile(connection.FilePath);
                }
            }

            // Closing the backstage.
            _shellViewModel.IsBackstageOpen = false;
        }

        private void ShowMessageBoxAndClearOpenedProject(string title, string message)
        {
            ShowMessageBox(title, message);
            // Runs on the GUI thread through the dispatcher, because this path is reached from the
            // background open.
            _dispatcherWrapper.Invoke(ClearOpenedProject);
        }

        private void ShowMessageBox(string title, string message)
        {
            // Shows a single OK button and ignores the answer.
            CancelableConfirmation notification = new CancelableConfirmation { Title = title, Buttons = System.Windows.MessageBoxButton.OK, Icon = System.Windows.MessageBoxImage.Warning, Content = message };
            _shellViewModel.Interactions.ShowConfirmationDialog(notification);
        }

        private bool ShowConfirmationDialog(string title, string message)
        {
            bool confirmed = false;

            CancelableConfirmation notification = new CancelableConfirmation
                                                  {
                                                      Title = title,
                                                      Buttons = System.Windows.MessageBoxButton.OKCancel,
                                                      Icon = System.Windows.MessageBoxImage.Warning,
                                                      Content = message
                                                  };

            // The result is read right after this call, so it holds the callback's answer only if
            // the callback ran by then; otherwise it stays false.
            _shellViewModel.Interactions.ShowConfirmationDialog(notification, confirmation => { confirmed = confirmation.Confirmed; });

            return confirmed;
        }

        private void ClearOpenedProject()
        {
            // Publishing an empty Sqlite connection starts this controller's own handler again,
            // which opens with an empty path.
            _eventAggregator.GetEvent<ProjectOpenedEvent>()?.Publish(new SqliteConnectionData(string.Empty));
        }
    }
}
