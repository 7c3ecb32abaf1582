/*
 * Saves, deletes and creates SQLite projects and marking documents by calling the repositories
 * directly and returning completed tasks. A marking document is saved before its project. A
 * RollbackException from either save goes to the error processor and is published as a
 * ReportExceptionEvent, and the save then returns false instead of throwing. Every project save
 * stamps the current application version, and a new project gets its solution created first. The
 * three save-behaviour flags always report false.
 */
using System;
using System.Threading.Tasks;
using Norbeza.Database.Core;
using Prism.Events;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Core.Events;
using Ralsalor.Core.Services;
using Ralsalor.Database.Core;
using Ralsalor.Domain.Entities;
using Ralsalor.Domain.Interfaces;
using Ralsalor.ErrorReporter;

namespace Ralsalor.Business.Service.Connections
{
    public class SqliteProjectDatabaseConnector : IProjectDatabaseConnector
    {
        /// <summary>
        /// The name the connector is registered under among the other connectors.
        /// </summary>
        public const string Name = nameof(SqliteProjectDatabaseConnector);

        private readonly ISolutionBuilder _SolutionBuilder;

        private readonly IProjectRepository _ProjectRepository;

        private readonly IMarkingDocumentRepository _MarkingDocumentRepository;

        private readonly IEventAggregator _EventAggregator;

        private readonly IErrorProcessor _ErrorProcessor;

        private readonly _AppDomain _AppDomain;

        private readonly IRalsalorVersionService _RalsalorVersionService;

        public SqliteProjectDatabaseConnector(IMarkingDocumentRepository markingDocumentRepository, IProjectRepository projectRepository,
            ISolutionBuilder solutionBuilder,
            IEventAggregator eventAggregator, IErrorProcessor errorProcessor, _AppDomain appDomain, IRalsalorVersionService ralsalorVersionService)
        {
            _MarkingDocumentRepository = markingDocumentRepository;
            _ProjectRepository = projectRepository;
            _SolutionBuilder = solutionBuilder;
            _EventAggregator = eventAggregator;
            _ErrorProcessor = errorProcessor;
            _AppDomain = appDomain;
            _RalsalorVersionService = ralsalorVersionService;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.Sqlite == type;

        /// <summary>
        /// Passing a null project saves only the document.
        /// </summary>
        public async Task<bool> SaveMarkerSetAsync(IMarkingDocument markingDocument) => await SaveDataAsync(markingDocument, null);

        public async Task<bool> SaveDataAsync(IMarkingDocument markingDocument, IProject project)
        {
            try
            {
                _MarkingDocumentRepository.Save(markingDocument);

                // The project is saved only after the document save returned, and its result
                // becomes the overall result.
                if (null != project)
                {
                    return await SaveProjectAsync(project);
                }

                return true;
            }
            catch (RollbackException ex)
            {
                _ErrorProcessor.Process(_AppDomain, ex, false);
                _EventAggregator.GetEvent<ReportExceptionEvent>().Publish(ex);

                return false;
            }
        }

        /// <summary>
        /// There is no error handling here; once the repository call returns, the result is always
        /// true.
        /// </summary>
        public Task<bool> DeleteMarkerSet(IMarkingDocument markingDocument)
        {
            _MarkingDocumentRepository.Delete(markingDocument);
            return Task.FromResult(true);
        }

        /// <summary>
        /// Version is set before saving, so the stored project carries the running application
        /// version.
        /// </summary>
        public Task<bool> SaveProjectAsync(IProject project)
        {
            project.Version = _RalsalorVersionService.Version;
            _ProjectRepository.Save(project);
            return Task.FromResult(true);
        }

        public bool IsLongRunningSave(bool hasUnsavedChanges) => false;

        public bool IsQuietSave(IConnectionData connectionData) => false;

        public bool IsBackstageSaveAsRequired => false;

        /// <summary>
        /// The solution is created at filePath first, and only then is the project saved with its
        /// version stamped.
        /// </summary>
        public async Task CreateNewProject(string filePath, IProject project)
        {
            _SolutionBuilder.CreateSolution(filePath);
            await SaveProjectAsync(project);
        }
    }
}
