/*
 * Gives project access for SQLite connections, where the project is a file on disk. Opening guards
 * that file with a lock file, which is held open exclusively and marked hidden. The lock stream is
 * kept on the connection data, so RemoveConnectionLock can close it and delete the file. The
 * project counts as read-only when the file has the read-only attribute or when no file can be
 * created in its directory. Project data, migration checks and schema repair all go through the
 * project repository.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Ralsalor.Business.Model;
using Ralsalor.Business.Model.Connection;
using Ralsalor.Business.Properties;
using Ralsalor.Core.Wrappers;
using Ralsalor.Domain.Interfaces;
using Ralsalor.Domain.Interfaces.Models;

namespace Ralsalor.Business.Service.Connections
{
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    public class SqliteProjectAccessService : IProjectAccessService
    {
        private readonly IProjectRepository _ProjectRepository;

        private readonly IFileServiceFacade _FileServiceFacade;

        private readonly IFileWrapper _FileWrapper;

        public SqliteProjectAccessService(IProjectRepository projectRepository, IFileServiceFacade fileServiceFacade,
            IFileWrapper fileWrapper)
        {
            _ProjectRepository = projectRepository;
            _FileServiceFacade = fileServiceFacade;
            _FileWrapper = fileWrapper;
        }

        public bool IsSupported(ConnectionType type) => ConnectionType.Sqlite == type;

        public string GetProjectDbFilePath(IConnectionData connectionData) => connectionData.FilePath;

        public bool SetConnectionLock(IConnectionData connectionData)
        {
            // A blank path has nothing to lock, so it counts as success.
            if (string.IsNullOrWhiteSpace(connectionData.FilePath))
            {
                return true;
            }

            // The lock file path is built by formatting a resource pattern with the project file
            // path.
            string lockFilePath = CreateLockFilePath(connectionData);

            try
            {
                // FileShare.None keeps the stream exclusive while it stays open; only
                // UnauthorizedAccessException is turned into false, and any other exception
                // propagates to the caller.
                var lockFile = _FileWrapper.OpenStream(lockFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                var attributes = _FileWrapper.GetAttributes(lockFilePath);
                _FileWrapper.SetAttributes(lockFilePath, attributes | FileAttributes.Hidden);
                connectionData.Lock = lockFile;
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static string CreateLockFilePath(IConnectionData e) => string.Format(CultureInfo.CurrentCulture, Resources.ProjectLockFileNamePatternProper, e.FilePath);

        public bool RemoveConnectionLock(IConnectionData connectionData)
        {
            // Without a held stream there is nothing to release, and this is reported as success.
            if (connectionData.Lock == null)
            {
                return true;
            }

            // The stream is closed and cleared before the file is deleted, because the open
            // exclusive handle would otherwise block the delete.
            connectionData.Lock.Close();
            connectionData.Lock.Dispose();
            connectionData.Lock = null;

            var lockFilePath = CreateLockFilePath(connectionData);
            if (_FileWrapper.Exists(lockFilePath))
            {
                _FileWrapper.Delete(lockFilePath);
            }

            return true;
        }

        /// <summary>
        /// Tests whether the directory is writable by creating a randomly named file with
        /// FileOptions.DeleteOnClose, so the file disappears on dispose; only
        /// UnauthorizedAccessException yields false.
        /// </summary>
        private bool CheckIsDirectoryWritable(string directory)
        {
            try
            {
                var testFilePath = Path.Combine(directory, Path.GetRandomFileName());
                using (_FileServiceFacade.Create(testFilePath, 1, FileOptions.DeleteOnClose))
                {
                    return true;
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the project is read-only. For example, a writable file in a directory
        /// that refuses new files gives false || true, which is true. A blank path returns false.
        /// </summary>
        public bool OpenProjectAndCheckReadonlyStatus(IConnectionData connectionData)
        {
            if (string.IsNullOrWhiteSpace(connectionData.FilePath))
            {
                return false;
            }

            var projectFileInfo = new FileInfo(connectionData.FilePath);
            var fileIsReadOnly = projectFileInfo.IsReadOnly;
            return fileIsReadOnly || !CheckIsDirectoryWritable(projectFileInfo.DirectoryName);
        }

        /// <summary>
        /// Wraps the synchronous repository fetch in a completed task and passes the read-only flag
        /// through unchanged.
        /// </summary>
        public Task<ProjectData> GetProjectDataAsync(bool isReadonly) => Task.FromResult(new ProjectData(_ProjectRepository.GetAllFetch(), isReadonly));

        public IMigrationInfo GetMigrationInfo() => _ProjectRepository.IsMigrationNeeded();

        public void MigrateToLatestSchema() => _ProjectRepository.RepairSchema();
    }
}
