/*
 * Closes the open project and keeps the close command enabled only while a real project is open.
 * Every ProjectOpenedEvent updates that state, including the one that this service publishes to
 * close the project. Closing stops when the unsaved-changes prompt returns false.
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Ralsalor.Business.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Service;
using Ralsalor.Core.Services;

namespace Ralsalor.CompositePresentation.Services
{
    /// <summary>
    /// Closes the open project: after its unsaved changes are dealt with, the empty project (no
    /// file) is opened in its place.
    /// </summary>
    public class CloseProjectService : ICloseProjectService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IUnsavedChangesService _unsavedChangesService;
        /// <summary>
        /// False until the first ProjectOpenedEvent arrives, so the command starts disabled.
        /// </summary>
        private bool _isProjectOpen;

        public CloseProjectService(IEventAggregator eventAggregator, IUnsavedChangesService unsavedChangesService)
        {
            _eventAggregator = eventAggregator;
            _unsavedChangesService = unsavedChangesService;

            CloseProjectCommand = new DelegateCommand(async () => await CloseProject(), () => _isProjectOpen);
            // The true flag keeps a strong reference, so the subscription lasts as long as the
            // aggregator does.
            eventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OnProjectOpened, true);
        }

        public DelegateCommand CloseProjectCommand { get; set; }

        public async Task CloseProjectOnLogout()
        {
            if (_isProjectOpen)
            {
                await CloseProject();
            }
        }

        private async Task CloseProject()
        {
            // A false result leaves the project open.
            if (!await _unsavedChangesService.ShowUnsavedChangesConfirmation(true))
            {
                return;
            }

            // An empty SQLite path stands for no project, so OnProjectOpened turns _isProjectOpen
            // false.
            _eventAggregator.GetEvent<ProjectOpenedEvent>().Publish(new SqliteConnectionData(string.Empty));
        }

        /// <summary>
        /// The empty SQLite project is what is open when no project is.
        /// </summary>
        private void OnProjectOpened(IConnectionData connectionData)
        {
            // SQLite with an empty path gives false. SQLite with a path gives true, and any other
            // connection type gives true whatever its path.
            _isProjectOpen = connectionData.Type != ConnectionType.Sqlite || !string.IsNullOrEmpty(connectionData.FilePath);
            CloseProjectCommand.RaiseCanExecuteChanged();
        }
    }
}
